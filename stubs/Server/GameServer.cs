// Stands in for the game's server: the lobby and room listeners on 127.0.0.1, the sessions, the data file
// (data.json) with each account's state kept in memory, and a plain HTTP server for the placeholder asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public partial class GameServer
{
    public int LobbyPort;
    public int RoomPort;
    public int HttpPort;
    /// <summary>
    /// Length of one countdown second of the rounds, in milliseconds; tests may shorten it.
    /// </summary>
    public int TickMilliseconds = 1000;
    /// <summary>
    /// Address the listeners bind to and the join reply and bundle URL name.
    /// </summary>
    public string Host = Setting("GAME_SERVER_HOST", "127.0.0.1");

    public static string DefaultDataPath { get { return Path.Combine(AppContext.BaseDirectory, "data.json"); } }

    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };

    // Every packet is handled, and every round ticks, under this one lock.
    readonly object gate = new object();
    readonly Random random = new Random();
    readonly List<TcpListener> listeners = new List<TcpListener>();
    readonly List<Session> sessions = new List<Session>();
    readonly List<Room> rooms = new List<Room>();
    Data data;
    volatile bool running;

    public static void Main(string[] args)
    {
        GameServer server = new GameServer();
        server.Start(args.Length > 0 ? args[0] : DefaultDataPath, Setting("GAME_LOBBY_PORT", 7001), Setting("GAME_ROOM_PORT", 7002), Setting("GAME_HTTP_PORT", 7003));
        Console.WriteLine("Game server stand-in: lobby " + server.LobbyPort + ", rooms " + server.RoomPort + ", bundles http://" + server.Host + ":" + server.HttpPort + "/bundles");
        Thread.Sleep(Timeout.Infinite);
    }

    static int Setting(string name, int fallback)
    {
        int value;
        return int.TryParse(Environment.GetEnvironmentVariable(name), out value) ? value : fallback;
    }

    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }

    /// <summary>
    /// Reads the data file and starts listening; a port of 0 picks a free one (see LobbyPort, RoomPort, HttpPort).
    /// </summary>
    public void Start(string dataPath, int lobbyPort, int roomPort, int httpPort = 0)
    {
        data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataPath), jsonOptions);
        foreach (RoomDef def in data.rooms)
            rooms.Add(new Room(def, false));
        foreach (RoomDef def in data.hostRooms)
            rooms.Add(new Room(def, true));
        running = true;
        LobbyPort = Listen(lobbyPort, client => Serve(client, false));
        RoomPort = Listen(roomPort, client => Serve(client, true));
        HttpPort = Listen(httpPort, ServeBundle);
        new Thread(Ticker) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        running = false;
        lock (gate)
        {
            foreach (TcpListener listener in listeners)
                listener.Stop();
            foreach (Session s in sessions)
                s.client.Close();
        }
    }

    int Listen(int port, Action<TcpClient> serve)
    {
        TcpListener listener = new TcpListener(IPAddress.Parse(Host), port);
        listener.Start();
        listeners.Add(listener);
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    void Serve(TcpClient client, bool roomSide)
    {
        Session s = new Session { client = client, stream = client.GetStream() };
        lock (gate)
            sessions.Add(s);
        try
        {
            PacketReader pr;
            while ((pr = PacketReader.ReadFrom(s.stream)) != null)
            {
                lock (gate)
                {
                    if (roomSide)
                        OnRoomPacket(s, pr);
                    else
                        OnLobbyPacket(s, pr);
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        catch (Exception e)
        {
            Console.WriteLine("server: " + e);
        }
        lock (gate)
        {
            sessions.Remove(s);
            if (s.room != null)
                LeaveRoom(s);
        }
        client.Close();
    }

    void Ticker()
    {
        while (running)
        {
            Thread.Sleep(TickMilliseconds);
            lock (gate)
            {
                foreach (Room r in rooms.ToArray())
                    Tick(r);
            }
        }
    }

    /// <summary>
    /// Answers GET /bundles/PLATFORM/NAME in the text format of the engine stand-in's AssetBundle: the manifest
    /// (NAME = PLATFORM) lists every bundle as a line "bundle NAME HASH"; a bundle file is its own such line.
    /// GET /news/NAME gives a placeholder news image; GET /config/AdsPriority the ad networks' order (adsConfig).
    /// </summary>
    void ServeBundle(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string[] path = (request.Length > 1 ? request[1] : "").Split(new[] { '/' }, 3, StringSplitOptions.RemoveEmptyEntries);
                string body = null;
                if (path.Length == 3 && path[0] == "bundles" && path[1] == path[2])
                {
                    body = "";
                    foreach (string name in data.bundles)
                        body += BundleLine(name);
                }
                else if (path.Length == 3 && path[0] == "bundles" && data.bundles.Contains(path[2]))
                {
                    body = BundleLine(path[2]);
                }
                else if (path.Length == 2 && path[0] == "news")
                {
                    body = "placeholder image " + path[1];
                }
                else if (path.Length == 2 && path[0] == "config" && path[1] == "AdsPriority")
                {
                    body = data.adsConfig.GetRawText();
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException) { }
        }
    }

    /// <summary>
    /// The line naming a bundle in the engine stand-in's bundle format; the hash follows the bundle version.
    /// </summary>
    string BundleLine(string name)
    {
        return "bundle " + name + " " + Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(name + " " + data.bundleVersion))) + "\n";
    }

    // ---- shared by the lobby and the rooms ----

    static string Now()
    {
        return Date(DateTime.Now);
    }

    static string Date(DateTime time)
    {
        return time.ToString("yyyy-MM-dd HH:mm:ss");
    }

    Account FindAccount(int uid)
    {
        return data.accounts.Find(x => x.uid == uid);
    }

    /// <summary>
    /// The account with this account id (or, without one, this name); an unknown one is made from newAccount.
    /// Null when neither is given.
    /// </summary>
    Account FindOrCreateAccount(string accountId, string name, int sex, string avatar, int platform)
    {
        if (accountId == "" && name == "")
            return null;
        Account a = data.accounts.Find(x => accountId != "" ? x.accountId == accountId : x.name == name);
        if (a == null)
        {
            a = JsonSerializer.Deserialize<Account>(JsonSerializer.Serialize(data.newAccount, jsonOptions), jsonOptions);
            a.uid = 1;
            foreach (Account other in data.accounts)
                a.uid = Math.Max(a.uid, other.uid + 1);
            a.accountId = accountId;
            a.name = name;
            a.sex = sex;
            a.avatar = avatar;
            a.platform = platform;
            a.firstLogin = Now();
            data.accounts.Add(a);
        }
        return a;
    }

    void Notify(Session s, int id, string type, string message)
    {
        PacketWriter w = new PacketWriter(50000);
        w.WriteUInt8(id);
        w.WriteString(type);
        w.WriteString(message);
        s.Send(w);
    }

    void Grant(Account a, Reward r)
    {
        if (r == null)
            return;
        if (r.type == "CHIP")
            a.chips += r.qty;
        else if (r.type == "GOLD")
            a.gold += r.qty;
        else if (r.type == "ITEM")
            AddItem(a, r.item, r.qty, data.shop.Find(x => x.id == r.item)?.lifeTime ?? 0);
    }

    void AddItem(Account a, int itemId, int amount, int days)
    {
        Item item = a.items.Find(x => x.id == itemId);
        if (item == null)
            a.items.Add(item = new Item { id = itemId, expire = "" });
        item.amount += amount;
        if (days > 0)
            item.expire = RunOn(item.expire, days);
    }

    // A held expiry plus days: they run on from that expiry when it is later than now, else from now.
    static string RunOn(string expire, int days)
    {
        DateTime from;
        if (!DateTime.TryParse(expire, out from) || from < DateTime.Now)
            from = DateTime.Now;
        return Date(from.AddDays(days));
    }

    /// <summary>
    /// Buys a shop item: 1 = short of chips, 2 = short of diamonds, 3 = bought, 58 = VIP granted, 0 = no such item.
    /// </summary>
    int Buy(Account a, int itemId)
    {
        ShopItem item = data.shop.Find(x => x.id == itemId);
        if (item == null || !item.available)
            return 0;
        int paid = Charge(a, item, item.price * (100 - item.discount) / 100);
        if (paid != 3)
            return paid;
        if (item.type == "VIP")
        {
            a.vip = 1;
            a.vipExpire = RunOn(a.vipExpire, Math.Max(1, item.lifeTime));
            return 58;
        }
        Pack pack = data.packs.Find(x => x.id == itemId);
        if (pack != null)
            pack.items.ForEach(r => Grant(a, r));
        else if (item.type == "GCHIP" || item.type == "GOLD")
            Grant(a, new Reward { type = item.type == "GOLD" ? "GOLD" : "CHIP", qty = item.amount });
        else
            AddItem(a, itemId, item.amount, item.lifeTime);
        return 3;
    }

    /// <summary>
    /// Takes a price in the item's currency: 3 = paid, 1 = short of chips, 2 = short of diamonds.
    /// </summary>
    static int Charge(Account a, ShopItem item, int price)
    {
        if (item.priceType == "GOLD")
        {
            if (a.gold < price)
                return 2;
            a.gold -= price;
        }
        else
        {
            if (a.chips < price)
                return 1;
            a.chips -= price;
        }
        return 3;
    }

    void NotifyBuy(Session s, int result)
    {
        string[] texts = { "Item not found", "Not enough chips", "Not enough diamonds", "Bought" };
        Notify(s, result, result == 3 || result == 58 ? "SUCCESS" : "ERROR", result < 4 ? texts[result] : "VIP until " + s.acc.vipExpire);
    }

    /// <summary>
    /// The in-app purchase answers from its receipt: a known product with a receipt is paid in diamonds.
    /// </summary>
    void BuyInapp(Session s, PacketReader pr, int replyId)
    {
        pr.ReadUInt8();
        int productId = pr.ReadUInt16();
        Inapp product = data.inapps.Find(x => x.id == productId);
        bool paid = product != null && pr.ReadString() != "";
        if (paid)
            s.acc.gold += product.qty;
        PacketWriter w = new PacketWriter(replyId);
        w.WriteUInt8(paid ? 1 : 0);
        w.WriteString(paid ? "Purchase complete" : "Purchase refused");
        s.Send(w);
    }

    /// <summary>
    /// The profile as the login, reload and by-uid readers take it; the lobby reads the VJ sums as like, view,
    /// follow and the rooms as view, like, follow; full adds favourites, items, achievements and letters.
    /// </summary>
    void WriteProfile(PacketWriter w, Account a, bool room, bool full)
    {
        w.WriteUInt32(a.uid);
        w.WriteUInt8(a.userType);
        w.WriteString(a.name);
        w.WriteUInt8(a.sex);
        w.WriteString(a.avatar);
        w.WriteUInt8(a.platform);
        w.WriteUInt8(a.vip);
        w.WriteString(a.vipExpire);
        w.WriteInt32(a.vjChips);
        w.WriteUInt32(a.vjGold);
        w.WriteUInt32(a.chips);
        w.WriteUInt32(Math.Max(a.highest, a.chips));
        w.WriteUInt32(a.gold);
        w.WriteUInt8(a.level);
        w.WriteUInt16(a.exp);
        w.WriteString(a.firstLogin);
        w.WriteString(a.lastLogin);
        w.WriteString(a.lastDaily);
        w.WriteUInt16(a.dailyStack);
        w.WriteUInt32(a.logins);
        w.WriteUInt8(a.tutorial);
        w.WriteUInt8(1);
        // total games, as dealer, in host rooms, wins, wins in host rooms, then the six hand kinds (no such
        // scoring here), then the highest win
        foreach (int n in new[] { a.games, a.dealerGames, a.hostGames, a.wins, a.hostWins, 0, 0, 0, 0, 0, 0, a.highestWin })
            w.WriteUInt32(n);
        foreach (int e in a.equips)
            w.WriteUInt16(e);
        // ad buffs exp, chip, reward: expiry in seconds, day of the last claim, claims that day
        for (int i = 0; i < 3; i++)
        {
            w.WriteString("0");
            w.WriteString(a.adsDates[i] ?? Now());
            w.WriteUInt8(a.adsCounts[i]);
        }
        foreach (int n in room ? new[] { a.views, a.likes, a.follows } : new[] { a.likes, a.views, a.follows })
            w.WriteUInt32(n);
        if (!full)
            return;
        w.WriteUInt16(a.favorites.Count);
        a.favorites.ForEach(uid => w.WriteUInt32(uid));
        w.WriteUInt16(a.items.Count);
        foreach (Item item in a.items)
        {
            w.WriteUInt16(item.id);
            w.WriteUInt16(item.amount);
            w.WriteString(item.expire);
        }
        w.WriteUInt16(a.achievements.Count);
        a.achievements.ForEach(id => w.WriteUInt16(id));
        w.WriteUInt16(a.letters.Count);
        a.letters.ForEach(letter => WriteLetter(w, letter));
    }

    static void WriteLetter(PacketWriter w, Letter letter)
    {
        w.WriteUInt32(letter.id);
        w.WriteString(letter.type);
        w.WriteString(letter.title);
        w.WriteString(letter.description);
        w.WriteString(letter.expire);
        if (letter.type == "GIFT")
            WriteReward(w, letter.gift);
    }

    /// <summary>
    /// A reward as every reader of one takes it: type, item id, quantity.
    /// </summary>
    static void WriteReward(PacketWriter w, Reward r)
    {
        w.WriteString(r.type);
        w.WriteUInt16(r.item);
        w.WriteUInt32(r.qty);
    }

    class Session
    {
        public TcpClient client;
        public Stream stream;
        public Account acc;
        public Room room;

        public void Send(PacketWriter w)
        {
            byte[] bytes = w.ToArray();
            try
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }
    }

    // ---- data.json ----

    class Data
    {
        public string gameVersion;
        public string downloadUrl;
        public string bundleVersion;
        public List<string> bundles;
        public Timers timers;
        public CreatedRoom createdRoom;
        public Account newAccount;
        public List<Account> accounts;
        public List<ShopItem> shop;
        public List<Pack> boxes;
        public List<Pack> packs;
        public List<Inapp> inapps;
        public List<Group> roomGroups;
        public List<RoomDef> rooms;
        public List<RoomDef> hostRooms;
        public List<Reward> dailyRewards;
        public List<Achievement> achievements;
        public List<Level> expTable;
        public List<News> news;
        public List<Reward> ads;
        public List<int> wheel;
        public int roundExp;    // exp for each round played at a table
        public System.Text.Json.JsonElement adsConfig;
    }

    class Timers
    {
        public int waitStart, bet, callCard, end, lives;
    }

    /// <summary>
    /// Limits of a room made by a player, as multiples of its min bet.
    /// </summary>
    class CreatedRoom
    {
        public int minBuyin, maxBuyin, maxBet, maxSeat, hostSeats;
    }

    class Account
    {
        public int uid, userType = 1, sex, platform, vip, vjChips, vjGold, chips, highest, gold, level = 1, exp, dailyStack, logins, tutorial;
        public int games, dealerGames, hostGames, wins, hostWins, highestWin, likes, views, follows;
        public bool banned;
        public string accountId = "", name = "", avatar = "", vipExpire = "", firstLogin = "", lastLogin = "", lastDaily = "";
        public int[] equips = new int[4];       // charm, icon, label, chip
        public int[] adsCounts = new int[3];    // exp buff, chip buff, reward
        public string[] adsDates = new string[3];
        public List<int> favorites = new List<int>();
        public List<Item> items = new List<Item>();
        public List<int> achievements = new List<int>();
        public List<Letter> letters = new List<Letter>();
    }

    class Item
    {
        public int id, amount;
        public string expire = "";
    }

    class Letter
    {
        public int id;
        public string type, title, description, expire;
        public Reward gift;
    }

    /// <summary>
    /// A reward, a box or pack content, a gift: type CHIP, GOLD or ITEM (item id), and a quantity.
    /// </summary>
    class Reward
    {
        public int id, item, qty;
        public string type;
    }

    class ShopItem
    {
        public int id, price, amount, lifeTime, unlockLv, discount;
        public string name, type, priceType, asset, description;
        public bool available = true;
    }

    class Pack
    {
        public int id;
        public List<Reward> items;
    }

    class Inapp
    {
        public int id, qty, cost;
        public string name, asset, appleId, googleId;
        public bool available = true;
    }

    class Group
    {
        public string title;
        public int limit;
    }

    class RoomDef
    {
        public int id, group, minBuyin, maxBuyin, minBet, maxBet, maxSeat, hostUid, watch, play;
        public string password = "-", title = "", pic = "", stream = "", created = "";
    }

    class Achievement
    {
        public int id, target;
        public string asset, title, property;
        public Reward reward;
    }

    class Level
    {
        public int level, exp;
        public Reward reward;
    }

    class News
    {
        public int id;
        public string image, url;
    }
}

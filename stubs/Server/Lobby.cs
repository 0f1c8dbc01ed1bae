// Stands in for the game's lobby server: answers each CLS_* request with the LSC_* reply the client maps for it,
// fields in the order and widths of FENRARIXLobbyPacket's Recv* readers.
using System;
using System.Collections.Generic;

public partial class GameServer
{
    void OnLobbyPacket(Session s, PacketReader pr)
    {
        int id = pr.PacketId;
        if (id == 10001)
        {
            Login(s, pr);
            return;
        }
        Account a = s.acc;
        if (a == null)
            return;
        // Most replies carry the request id + 10000.
        PacketWriter w = new PacketWriter(id + 10000);
        switch (id)
        {
            case 10000: // ping
                break;
            case 10002: // room groups
                w.WriteUInt8(data.roomGroups.Count);
                foreach (Group g in data.roomGroups)
                {
                    w.WriteString(g.title);
                    w.WriteUInt32(g.limit);
                }
                break;
            case 10003: // rooms of a group
                {
                    int group = pr.ReadUInt8();
                    List<Room> list = rooms.FindAll(r => !r.vj && r.def.group == group);
                    w.WriteUInt8(group);
                    w.WriteUInt16(list.Count);
                    foreach (Room r in list)
                    {
                        w.WriteUInt16(r.def.id);
                        w.WriteUInt8(HasPassword(r) ? 1 : 0);
                        w.WriteUInt32(r.def.minBuyin);
                        w.WriteUInt32(r.def.maxBuyin);
                        w.WriteUInt32(r.def.minBet);
                        w.WriteUInt8(Seated(r).Count);
                        w.WriteUInt8(r.seats.Length);
                    }
                    break;
                }
            case 10004: // quick play: the first open normal room with a free seat the wallet can buy into
                {
                    Room room = rooms.Find(r => !r.vj && !HasPassword(r) && r.def.minBuyin <= a.chips && Seated(r).Count < r.seats.Length);
                    if (room == null)
                        Notify(s, 0, "ERROR", "No room to play in");
                    else
                        JoinReply(s, room);
                    return;
                }
            case 10005: // join a room by id and password
                {
                    int roomId = pr.ReadUInt16();
                    string password = pr.ReadString();
                    Room room = rooms.Find(r => r.def.id == roomId);
                    if (room == null)
                        Notify(s, 0, "ERROR", "Room not found");
                    else if (HasPassword(room) && room.def.password != password)
                        Notify(s, 0, "ERROR", "Wrong password");
                    else
                        JoinReply(s, room);
                    return;
                }
            case 10006:
                WriteShop(w);
                break;
            case 10007:
                {
                    int result = Buy(a, pr.ReadUInt16());
                    // A VIP grant reloads the player's data first: its notice shows the new expiry from it.
                    if (result == 58)
                    {
                        w = new PacketWriter(20010);
                        WriteProfile(w, a, false, true);
                        s.Send(w);
                    }
                    NotifyBuy(s, result);
                    return;
                }
            case 10008: // create a normal room
                {
                    int minBet = pr.ReadUInt32();
                    string password = pr.ReadString();
                    RoomDef def = NewRoomDef(minBet);
                    Room same = rooms.Find(r => !r.vj && r.def.minBet == minBet);
                    def.group = same != null ? same.def.group : 0;
                    def.password = password;
                    Room room = new Room(def, false);
                    rooms.Add(room);
                    JoinReply(s, room);
                    return;
                }
            case 10009: // create (or reopen) the host's own room
                {
                    Room room = rooms.Find(r => r.vj && r.def.hostUid == a.uid);
                    if (room == null)
                    {
                        RoomDef def = NewRoomDef(pr.ReadUInt32());
                        def.watch = pr.ReadUInt8();
                        def.play = pr.ReadUInt8();
                        def.hostUid = a.uid;
                        def.title = a.name;
                        def.maxSeat = data.createdRoom.hostSeats;
                        def.created = Now();
                        rooms.Add(room = new Room(def, true));
                    }
                    JoinReply(s, room);
                    return;
                }
            case 10010: // reload own data
                WriteProfile(w, a, false, true);
                break;
            case 10012: // host rooms
                {
                    List<Room> list = rooms.FindAll(r => r.vj);
                    w.WriteUInt16(list.Count);
                    foreach (Room r in list)
                    {
                        w.WriteUInt16(r.def.id);
                        w.WriteString(r.def.created);
                        w.WriteUInt32(r.def.hostUid);
                        w.WriteString(r.def.pic);
                        w.WriteString(r.def.title);
                        w.WriteUInt32(r.def.minBet);
                        w.WriteUInt32(r.def.maxBet);
                        w.WriteUInt32(r.sessions.Count);
                        w.WriteUInt32(r.likes);
                        w.WriteUInt32(r.def.play);
                        w.WriteUInt32(r.def.watch);
                        w.WriteUInt8(r.open ? 0 : 1);
                    }
                    break;
                }
            case 10013: // achievements
                w.WriteUInt16(data.achievements.Count);
                data.achievements.ForEach(x => WriteAchievement(w, x));
                break;
            case 10014: // claim an achievement, answered as 20025
                {
                    int achievementId = pr.ReadUInt16();
                    Achievement x = data.achievements.Find(y => y.id == achievementId);
                    if (x == null || a.achievements.Contains(achievementId))
                    {
                        Notify(s, 0, "ERROR", "Achievement already claimed");
                        return;
                    }
                    a.achievements.Add(achievementId);
                    Grant(a, x.reward);
                    w = new PacketWriter(20025);
                    WriteAchievement(w, x);
                    break;
                }
            case 10015: // daily rewards
                w.WriteUInt8(data.dailyRewards.Count);
                foreach (Reward r in data.dailyRewards)
                {
                    w.WriteUInt8(r.id);
                    WriteReward(w, r);
                }
                break;
            case 10016: // claim today's daily reward
                {
                    if (a.lastDaily.StartsWith(Now().Substring(0, 10)))
                    {
                        Notify(s, 0, "ERROR", "Daily reward already claimed today");
                        return;
                    }
                    Reward r = data.dailyRewards[random.Next(data.dailyRewards.Count)];
                    Grant(a, r);
                    a.lastDaily = Now();
                    a.dailyStack++;
                    w.WriteUInt16(r.id);
                    WriteReward(w, r);
                    break;
                }
            case 10018: // claim a letter
                {
                    int letterId = pr.ReadUInt32();
                    Letter letter = a.letters.Find(x => x.id == letterId);
                    if (letter == null)
                    {
                        Notify(s, 0, "ERROR", "Letter not found");
                        return;
                    }
                    a.letters.Remove(letter);
                    Grant(a, letter.gift);
                    WriteLetter(w, letter);
                    break;
                }
            case 10019: // exp table
                w.WriteUInt8(data.expTable.Count);
                foreach (Level level in data.expTable)
                {
                    w.WriteUInt8(level.level);
                    w.WriteUInt32(level.exp);
                    w.WriteUInt8(level.reward != null ? 1 : 0);
                    if (level.reward != null)
                        WriteReward(w, level.reward);
                }
                break;
            case 10020: // open an owned item box: one of its contents at random
                {
                    int boxId = pr.ReadUInt16();
                    Item owned = a.items.Find(x => x.id == boxId && x.amount > 0);
                    Pack box = data.boxes.Find(x => x.id == boxId);
                    if (owned == null || box == null)
                    {
                        Notify(s, 0, "ERROR", "No such box");
                        return;
                    }
                    if (--owned.amount == 0)
                        a.items.Remove(owned);
                    Reward r = box.items[random.Next(box.items.Count)];
                    Grant(a, r);
                    w.WriteUInt16(boxId);
                    WriteReward(w, r);
                    break;
                }
            case 10021:
                WritePacks(w, data.boxes);
                break;
            case 10022:
                WritePacks(w, data.packs);
                break;
            case 10023: // in-app products
                w.WriteUInt8(data.inapps.Count);
                foreach (Inapp x in data.inapps)
                {
                    w.WriteUInt16(x.id);
                    w.WriteString(x.name);
                    w.WriteUInt32(x.qty);
                    w.WriteString(x.asset);
                    w.WriteString(x.appleId);
                    w.WriteString(x.googleId);
                    w.WriteUInt32(x.cost);
                    w.WriteUInt8(x.available ? 1 : 0);
                }
                break;
            case 10024: // game info: game version, asset-bundle version, asset-bundle URL
                w.WriteString(data.gameVersion);
                w.WriteString(data.bundleVersion);
                w.WriteString("http://" + Host + ":" + HttpPort + "/bundles");
                break;
            case 10025: // ad rewards: exp buff, chip buff, reward, all answered as 20027
            case 10026:
            case 10027:
                {
                    Reward r = data.ads[id - 10025];
                    Grant(a, r);
                    a.adsDates[id - 10025] = Now();
                    a.adsCounts[id - 10025]++;
                    w = new PacketWriter(20027);
                    w.WriteString(r.type);
                    w.WriteInt32(r.qty);
                    break;
                }
            case 10028: // equip, use VIP, unequip: answered with the reloaded own data (20010)
            case 10029:
            case 10030:
            case 10031:
            case 10032:
            case 10033:
                {
                    string refused = id <= 10029 ? UseItem(a, pr.ReadUInt16()) : null;
                    if (id >= 10030)
                        a.equips[id - 10030] = 0;
                    if (refused != null)
                    {
                        Notify(s, 0, "ERROR", refused);
                        return;
                    }
                    w = new PacketWriter(20010);
                    WriteProfile(w, a, false, true);
                    break;
                }
            case 10034: // claim every letter: chips, diamonds, then the items
                {
                    int chips = 0, gold = 0;
                    List<Reward> items = new List<Reward>();
                    foreach (Letter letter in a.letters)
                    {
                        Reward r = letter.gift;
                        if (r == null)
                            continue;
                        Grant(a, r);
                        if (r.type == "CHIP")
                            chips += r.qty;
                        else if (r.type == "GOLD")
                            gold += r.qty;
                        else
                            items.Add(r);
                    }
                    a.letters.Clear();
                    w.WriteUInt32(chips);
                    w.WriteUInt32(gold);
                    w.WriteUInt16(items.Count);
                    foreach (Reward r in items)
                    {
                        w.WriteUInt16(r.item);
                        w.WriteUInt16(r.qty);
                    }
                    break;
                }
            case 10035: // news
                w.WriteUInt16(data.news.Count);
                foreach (News n in data.news)
                {
                    w.WriteUInt16(n.id);
                    w.WriteString("http://" + Host + ":" + HttpPort + "/news/" + n.image);
                    w.WriteString(n.url);
                }
                break;
            case 10036: // chip ranking
                {
                    List<Account> list = new List<Account>(data.accounts);
                    list.Sort((x, y) => y.chips.CompareTo(x.chips));
                    list = list.GetRange(0, Math.Min(200, list.Count));
                    w.WriteUInt16(list.Count);
                    foreach (Account x in list)
                    {
                        w.WriteUInt16(x.uid);
                        w.WriteString(x.name);
                        w.WriteString(x.avatar);
                        w.WriteUInt8(x.level);
                        w.WriteUInt32(x.chips);
                    }
                    break;
                }
            case 10037:
                BuyInapp(s, pr, 20037);
                return;
            default: // chunk packets and anything unknown
                return;
        }
        s.Send(w);
    }

    /// <summary>
    /// A known account gets its data; an unknown one is made. Refused: another game version, a banned
    /// account, or neither account id nor name.
    /// </summary>
    void Login(Session s, PacketReader pr)
    {
        string version = pr.ReadString();
        string accountId = pr.ReadString();
        pr.ReadUInt8();
        string name = pr.ReadString();
        int sex = pr.ReadUInt8();
        string avatar = pr.ReadString();
        pr.ReadString();
        int platform = pr.ReadUInt8();
        Account a = FindOrCreateAccount(accountId, name, sex, avatar, platform);
        if (version != data.gameVersion || a == null || a.banned)
        {
            PacketWriter f = new PacketWriter(20038);
            f.WriteUInt8(1);
            f.WriteString(version != data.gameVersion ? "Please update the game" : "Login refused");
            f.WriteString(version != data.gameVersion ? data.downloadUrl : "");
            s.Send(f);
            return;
        }
        s.acc = a;
        a.logins++;
        a.lastLogin = Now();
        PacketWriter w = new PacketWriter(20001);
        WriteProfile(w, a, false, true);
        s.Send(w);
    }

    /// <summary>
    /// Equips an owned cosmetic in the slot of its type, or turns an owned VIP item into VIP days;
    /// the reason when refused.
    /// </summary>
    string UseItem(Account a, int itemId)
    {
        Item owned = a.items.Find(x => x.id == itemId && x.amount > 0);
        ShopItem item = data.shop.Find(x => x.id == itemId);
        if (owned == null || item == null)
            return "Item not owned";
        int slot = Array.IndexOf(new[] { "CHARM", "ICON", "LABEL", "CHIP" }, item.type);
        if (item.type == "VIP")
        {
            a.vip = 1;
            a.vipExpire = RunOn(a.vipExpire, Math.Max(1, item.lifeTime));
            if (--owned.amount == 0)
                a.items.Remove(owned);
        }
        else if (slot >= 0)
            a.equips[slot] = itemId;
        else
            return "Item cannot be used";
        return null;
    }

    void JoinReply(Session s, Room r)
    {
        PacketWriter w = new PacketWriter(20005);
        w.WriteUInt16(r.def.id);
        w.WriteString(Host);
        w.WriteString(RoomPort.ToString());
        s.Send(w);
    }

    RoomDef NewRoomDef(int minBet)
    {
        int id = 1;
        foreach (Room r in rooms)
            id = Math.Max(id, r.def.id + 1);
        return new RoomDef
        {
            id = id,
            minBet = minBet,
            maxBet = minBet * data.createdRoom.maxBet,
            minBuyin = minBet * data.createdRoom.minBuyin,
            maxBuyin = minBet * data.createdRoom.maxBuyin,
            maxSeat = data.createdRoom.maxSeat,
        };
    }

    static bool HasPassword(Room r)
    {
        return r.def.password != "" && r.def.password != "-";
    }

    void WriteShop(PacketWriter w)
    {
        w.WriteUInt16(data.shop.Count);
        foreach (ShopItem x in data.shop)
        {
            w.WriteUInt16(x.id);
            w.WriteString(x.name);
            w.WriteString(x.type);
            w.WriteString(x.priceType);
            w.WriteUInt32(x.price);
            w.WriteUInt32(x.amount);
            w.WriteString(x.asset);
            w.WriteString(x.description);
            w.WriteUInt16(x.lifeTime);
            w.WriteUInt8(x.unlockLv);
            w.WriteUInt8(x.discount);
            w.WriteUInt8(x.available ? 1 : 0);
        }
    }

    static void WritePacks(PacketWriter w, List<Pack> packs)
    {
        w.WriteUInt8(packs.Count);
        foreach (Pack p in packs)
        {
            w.WriteUInt16(p.id);
            w.WriteUInt8(p.items.Count);
            for (int i = 0; i < p.items.Count; i++)
            {
                w.WriteUInt16(i);
                WriteReward(w, p.items[i]);
            }
        }
    }

    static void WriteAchievement(PacketWriter w, Achievement x)
    {
        w.WriteUInt16(x.id);
        w.WriteString(x.asset);
        w.WriteString(x.title);
        w.WriteString(x.property);
        w.WriteUInt32(x.target);
        WriteReward(w, x.reward);
    }
}

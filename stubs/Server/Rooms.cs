// Stands in for the game's room server: answers each CRS_* request with its RSC_* reply, pushes to every client
// in the room what FENRARIXRoomPacket's readers handle, and runs the rounds. A round: countdowns (wait start, bet,
// call card), two cards each from a shuffled deck, a third on draw, then points = sum of card values mod 10 and the
// higher hand wins its bet from the dealer. No further game rules.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    class Room
    {
        public RoomDef def;
        public bool vj;                 // a host room: the host sits at seat 0 and deals, viewers queue to play
        public Seat[] seats;
        public List<Session> sessions = new List<Session>();
        public List<Session> queue = new List<Session>();
        // table state as StateGame reads it: 1 wait player, 2 wait start, 3 init, 4 bet, 5 ready, 6 deal,
        // 7 call card, 8 result, 9 end, 10 a host room waits for the host's summary
        public int state = 1;
        public int timer, dealer, turn;
        public List<int> turns = new List<int>();
        public List<int> deck = new List<int>();
        public bool open = true, queueOpen = true, started, autoSummary;
        public int views, likes, follows, giftCount;
        public Dictionary<int, int> donors = new Dictionary<int, int>();

        public Room(RoomDef def, bool vj)
        {
            this.def = def;
            this.vj = vj;
            seats = new Seat[Math.Max(2, def.maxSeat)];
        }
    }

    class Seat
    {
        public Session s;
        public Account a { get { return s.acc; } }
        public int index, buyin, bet, receive, life, wins;
        public bool playing, leaving;
        public List<int> cards = new List<int>();   // 0..51: card id = c % 13 + 1, suit = c / 13 + 1
    }

    void OnRoomPacket(Session s, PacketReader pr)
    {
        int id = pr.PacketId;
        if (id == 30001)
        {
            RoomLogin(s, pr);
            return;
        }
        Room r = s.room;
        Account a = s.acc;
        if (r == null && (id != 45004 || a == null)) // a follow is still answered after the host has closed the room
            return;
        Seat me = r != null ? SeatOf(r, s) : null;
        Account host = r != null ? FindAccount(r.def.hostUid) : null;
        if (id >= 45001 && id <= 45014 && id != 45003 && id != 45004 && id != 45005 && a != host)
        {
            Notify(s, 0, "ERROR", "Only the host can do that");
            return;
        }
        PacketWriter w = new PacketWriter(id + 10000);
        switch (id)
        {
            case 30000: // ping
                w.WriteUInt8(1);
                break;
            case 30002:
                SendJoin(r, s);
                return;
            case 30003:
                WriteProfile(w, a, true, true);
                break;
            case 30004:
                {
                    Account x = FindAccount(pr.ReadUInt32());
                    if (x == null)
                    {
                        Notify(s, 0, "ERROR", "Player not found");
                        return;
                    }
                    WriteProfile(w, x, true, false);
                    break;
                }
            case 30005:
                WriteShop(w);
                break;
            case 30006: // a purchase; the own data (as 40003) brings the wallet after it before the notice
                {
                    int bought = Buy(a, pr.ReadUInt16());
                    WriteProfile(w = new PacketWriter(40003), a, true, true);
                    s.Send(w);
                    NotifyBuy(s, bought);
                    return;
                }
            case 30007: // throw action items at a seated player
                {
                    int item = pr.ReadUInt16();
                    Seat to = SeatOfUid(r, pr.ReadUInt32());
                    int amount = pr.ReadUInt16();
                    int paid = me == null || to == null ? 0 : Pay(a, item, amount);
                    if (paid != 3)
                    {
                        NotifyBuy(s, paid);
                        return;
                    }
                    w.WriteUInt8(me.index);
                    w.WriteUInt8(to.index);
                    w.WriteUInt16(item);
                    w.WriteUInt16(amount);
                    Broadcast(r, w);
                    return;
                }
            case 30008: // buy a charm for a seated player, who wears it at once
                {
                    int item = pr.ReadUInt16();
                    Seat to = SeatOfUid(r, pr.ReadUInt32());
                    int paid = me == null || to == null ? 0 : Pay(a, item, 1);
                    if (paid == 3)
                    {
                        to.a.equips[0] = item;
                        w.WriteUInt8(me.index);
                        w.WriteUInt8(to.index);
                        w.WriteUInt16(item);
                        Broadcast(r, w);
                        Broadcast(r, ChangeItem(r, to.s));
                    }
                    NotifyBuy(s, paid);
                    return;
                }
            case 30015: // a gift to the host
                {
                    int item = pr.ReadUInt16();
                    int qty = pr.ReadUInt8();
                    int paid = host == null ? 0 : Pay(a, item, qty);
                    if (paid != 3)
                    {
                        NotifyBuy(s, paid);
                        return;
                    }
                    ShopItem gift = data.shop.Find(x => x.id == item);
                    int value = gift.price * qty;
                    if (gift.priceType == "GOLD")
                        host.vjGold += value;
                    else
                        host.vjChips += value;
                    r.giftCount += qty;
                    int given;
                    r.donors.TryGetValue(a.uid, out given);
                    r.donors[a.uid] = given + value;
                    w = new PacketWriter(46004);
                    w.WriteUInt32(a.uid);
                    w.WriteString(a.name);
                    w.WriteString(a.avatar);
                    w.WriteUInt32(a.equips[1]);
                    w.WriteUInt16(item);
                    w.WriteUInt8(qty);
                    Broadcast(r, w);
                    return;
                }
            case 30016: // auto buy: condition, currency, item
                {
                    int condition = pr.ReadUInt8();
                    pr.ReadUInt8();
                    int bought = Buy(a, pr.ReadUInt16());
                    WriteProfile(w = new PacketWriter(40003), a, true, true);
                    s.Send(w);
                    w = new PacketWriter(40036);
                    w.WriteUInt8(bought == 3 || bought == 58 ? 1 : 0);
                    w.WriteUInt8(condition);
                    break;
                }
            case 30037:
                BuyInapp(s, pr, 40037);
                return;
            case 30009: // sit with a buy-in
                {
                    int index = pr.ReadUInt8();
                    int buyin = pr.ReadInt32();
                    string refused = r.vj ? "Seats here are given by the queue"
                        : me != null ? "Already seated"
                        : index >= r.seats.Length || r.seats[index] != null ? "Seat taken"
                        : buyin < r.def.minBuyin || buyin > r.def.maxBuyin ? "Buy-in out of range"
                        : buyin > a.chips ? "Not enough chips" : null;
                    if (refused == "Not enough chips")
                    {
                        AutoBuyPrompt(s, 7, 70); // chips to buy as an item (AutoBuyBO.ConditionType.BUY_ITEM); GamePlayManager shows 70 (SERVICE_AUTO_BUY)
                        return;
                    }
                    if (refused != null)
                    {
                        Notify(s, 0, "ERROR", refused);
                        return;
                    }
                    a.chips -= buyin;
                    Seat x = new Seat { s = s, index = index, buyin = buyin };
                    r.seats[index] = x;
                    w.WriteUInt32(a.uid);
                    w.WriteInt32(buyin);
                    w.WriteUInt8(index);
                    foreach (int e in a.equips)
                        w.WriteUInt16(e);
                    s.Send(w);
                    BroadcastSit(r, x, s);
                    return;
                }
            case 30010: // stand up; a player in a round stands when it ends, told so with stand state 0
                if (me != null && Running(r) && me.playing)
                {
                    me.leaving = true;
                    w.WriteUInt8(0);
                    w.WriteUInt32(a.chips);
                    s.Send(w);
                }
                else if (me != null)
                    StandUp(r, me);
                return;
            case 30011:
                LeaveRoom(s);
                s.Send(w);
                return;
            case 30012: // chat
                w.WriteUInt32(a.uid);
                w.WriteString(a.name);
                w.WriteString(pr.ReadString());
                w.WriteString(DateTime.Now.ToString("HH:mm"));
                Broadcast(r, w);
                return;
            case 30013: // bet, answered to the room as 40024; a table's player is not told a max bet, a host room's is
                {
                    int bet = pr.ReadUInt32();
                    string refused = me == null || r.state != 4 || !me.playing || me.index == r.dealer || me.bet > 0 ? "Not your bet now"
                        : bet < Math.Min(r.def.minBet, me.buyin) || bet > me.buyin || (r.vj && r.def.maxBet > 0 && bet > r.def.maxBet) ? "Bet out of range" : null;
                    if (refused != null)
                    {
                        Notify(s, 0, "ERROR", refused);
                        return;
                    }
                    me.bet = bet;
                    BroadcastBet(r, me);
                    return;
                }
            case 30014: // draw (1) or pass (0) on one's turn
                if (r.state != 7 || me == null || r.turns[r.turn] != me.index)
                    Notify(s, 0, "ERROR", "Not your turn");
                else
                    Call(r, me, pr.ReadUInt8() == 1);
                return;
            case 45000: // queue to play against the host
                if (!r.vj || !r.queueOpen || me != null || r.queue.Contains(s))
                {
                    Notify(s, 19, "ERROR", "The queue is closed");
                    return;
                }
                if (a.chips < r.def.minBet)
                {
                    AutoBuyPrompt(s, 4, 69); // need to buy chips (AutoBuyBO.ConditionType.NEED_TO_BUY_COIN), as notice 69 says
                    return;
                }
                r.queue.Add(s);
                w = new PacketWriter(46001);
                w.WriteUInt32(r.queue.Count);
                s.Send(w);
                QueueUpdate(r);
                return;
            case 45001: // host opens (1) or closes (0) the room
                r.open = pr.ReadUInt8() == 1;
                Panel(r);
                return;
            case 45002: // host starts (1) or stops (0) the rounds
                r.started = pr.ReadUInt8() == 1;
                Panel(r);
                return;
            case 45003: // like, no reply of its own
                r.likes++;
                if (host != null)
                    host.likes++;
                Panel(r);
                return;
            case 45004: // follow (1) or unfollow (2) a host
                {
                    int uid = pr.ReadUInt32();
                    bool follow = pr.ReadUInt8() == 1;
                    Account followed = FindAccount(uid);
                    if (followed != null && follow != a.favorites.Contains(uid))
                    {
                        if (follow)
                            a.favorites.Add(uid);
                        else
                            a.favorites.Remove(uid);
                        followed.follows += follow ? 1 : -1;
                        if (r != null && uid == r.def.hostUid)
                            r.follows += follow ? 1 : -1;
                    }
                    w = new PacketWriter(46014);
                    w.WriteUInt32(uid);
                    w.WriteUInt8(follow ? 1 : 0);
                    break;
                }
            case 45005: // wheel of fortune: pays the min bet, wins it times a multiplier of the data's wheel
                {
                    if (me == null || a.chips < r.def.minBet)
                    {
                        NotifyBuy(s, 1);
                        return;
                    }
                    int times = data.wheel[random.Next(data.wheel.Count)];
                    a.chips += r.def.minBet * (times - 1);
                    w = new PacketWriter(46005);
                    w.WriteUInt32(a.uid);
                    w.WriteUInt8(times);
                    w.WriteUInt32(r.def.minBet * times);
                    w.WriteInt32(a.chips);
                    Broadcast(r, w);
                    return;
                }
            case 45011: // host shuts the room down: every stack goes back, the host gets the room's totals
                {
                    foreach (Seat x in Seated(r))
                        ReturnStack(r, x);
                    Broadcast(r, new PacketWriter(46011));
                    w = new PacketWriter(46020);
                    w.WriteInt32(a.vjChips);
                    foreach (int n in new[] { a.vjGold, a.views, a.follows, a.likes, r.views, r.likes, r.follows, r.donors.Values.Sum(), r.giftCount })
                        w.WriteUInt32(n);
                    s.Send(w);
                    foreach (Session o in r.sessions)
                        o.room = null;
                    rooms.Remove(r);
                    return;
                }
            case 45012: // host opens (1) or closes (0) the queue
                r.queueOpen = pr.ReadUInt8() == 1;
                w = new PacketWriter(46007);
                w.WriteUInt32(r.queue.Count);
                w.WriteUInt8(r.queueOpen ? 1 : 0);
                Broadcast(r, w);
                Panel(r);
                return;
            case 45013: // summary of the last round; the room then goes on to the end of the round
                Broadcast(r, ResultPacket(r, 40034, 11, Seated(r)));
                if (r.state == 10)
                    SetState(r, 9);
                return;
            case 45014: // host sets auto summary (1) or not (0)
                r.autoSummary = pr.ReadUInt8() == 1;
                Panel(r);
                return;
            case 45018: // host room detail
                w = new PacketWriter(46018);
                WriteRoomHead(w, r, host != null ? host.views : 0);
                w.WriteUInt32(host != null ? host.follows : 0);
                w.WriteUInt32(r.queue.Count);
                w.WriteUInt8(r.queueOpen ? 1 : 0);
                w.WriteUInt8(r.def.watch);
                w.WriteUInt8(r.def.play);
                w.WriteUInt32(r.def.minBet);
                w.WriteUInt32(r.def.maxBet);
                WriteDonors(w, r);
                break;
            case 45019: // equip an owned item; the room sees the change, the player's own data follows (40003)
                {
                    string refused = UseItem(a, pr.ReadUInt16());
                    if (refused != null)
                    {
                        Notify(s, 0, "ERROR", refused);
                        return;
                    }
                    Broadcast(r, ChangeItem(r, s));
                    WriteProfile(w = new PacketWriter(40003), a, true, true);
                    break;
                }
            case 45020: // unequip charm, icon, label, chip, answered as an equip
            case 45021:
            case 45022:
            case 45023:
                a.equips[id - 45020] = 0;
                Broadcast(r, ChangeItem(r, s));
                WriteProfile(w = new PacketWriter(40003), a, true, true);
                break;
            case 45024: // a host's data with the room's counters and donors
                {
                    Account x = FindAccount(pr.ReadUInt32()) ?? host ?? a;
                    w = new PacketWriter(46019);
                    WriteRoomHead(w, r, x.views);
                    WriteDonors(w, r);
                    w.WriteUInt32(x.uid);
                    w.WriteString(x.name);
                    w.WriteString(x.avatar);
                    foreach (int n in new[] { x.vjChips, x.vjGold, x.chips, Math.Max(x.highest, x.chips), x.gold })
                        w.WriteUInt32(n);
                    w.WriteUInt8(x.level);
                    w.WriteUInt16(x.exp);
                    foreach (int e in x.equips)
                        w.WriteUInt16(e);
                    w.WriteUInt32(x.likes);
                    w.WriteUInt32(x.views);
                    w.WriteUInt32(x.follows);
                    break;
                }
            default: // say-OK answers and anything unknown
                return;
        }
        s.Send(w);
    }

    /// <summary>
    /// Enters the room named in the login: the room state with the seated players; the host of a host room
    /// takes seat 0 with the host's chips.
    /// </summary>
    void RoomLogin(Session s, PacketReader pr)
    {
        string accountId = pr.ReadString();
        pr.ReadUInt8();
        string name = pr.ReadString();
        int sex = pr.ReadUInt8();
        string avatar = pr.ReadString();
        pr.ReadString();
        int platform = pr.ReadUInt8();
        int roomId = pr.ReadUInt16();
        Account a = FindOrCreateAccount(accountId, name, sex, avatar, platform);
        Room r = rooms.Find(x => x.def.id == roomId);
        if (a == null || r == null)
        {
            Notify(s, 0, "ERROR", "Room not found");
            return;
        }
        if (s.room != null)
            LeaveRoom(s);
        s.acc = a;
        s.room = r;
        r.sessions.Add(s);
        r.views++;
        Account host = FindAccount(r.def.hostUid);
        if (host != null && host != a)
            host.views++;
        Seat hostSeat = null;
        if (r.vj && a == host && r.seats[0] == null)
            r.seats[0] = hostSeat = new Seat { s = s, index = 0, buyin = a.vjChips };
        // the panel comes before the room state: the host's login scene keeps it for the host scene it loads
        if (r.vj)
            Panel(r);
        SendJoin(r, s);
        if (hostSeat != null)
            BroadcastSit(r, hostSeat, s);
    }

    void LeaveRoom(Session s)
    {
        Room r = s.room;
        Seat x = SeatOf(r, s);
        r.sessions.Remove(s);
        r.queue.Remove(s);
        s.room = null;
        if (x != null)
        {
            ReturnStack(r, x);
            r.seats[x.index] = null;
            if (r.state == 10 && x.index == 0)
                SetState(r, 9);
            PacketWriter w = new PacketWriter(40020);
            w.WriteUInt32(x.a.uid);
            Broadcast(r, w);
        }
        if (r.vj)
            Panel(r);
    }

    void StandUp(Room r, Seat x)
    {
        ReturnStack(r, x);
        r.seats[x.index] = null;
        // read as the stand state (1 = stood up) and the wallet after it
        PacketWriter w = new PacketWriter(40010);
        w.WriteUInt8(1);
        w.WriteUInt32(x.a.chips);
        x.s.Send(w);
        // the room, the player too, frees the chair (the clients' handlers pass over or handle their own uid)
        PacketWriter others = new PacketWriter(40019);
        others.WriteUInt8(x.index);
        others.WriteUInt32(x.a.uid);
        Broadcast(r, others);
    }

    /// <summary>
    /// A seat's chips go back to the wallet. In a host room the seats play straight from the accounts (the
    /// host's host chips, a challenger's wallet), so nothing is held there.
    /// </summary>
    static void ReturnStack(Room r, Seat x)
    {
        if (!r.vj)
            x.a.chips += x.buyin;
        x.buyin = 0;
    }

    // ---- rounds ----

    static bool Running(Room r)
    {
        return r.state >= 3 && r.state <= 8;
    }

    bool CanPlay(Room r)
    {
        return Seated(r).Count >= 2 && (!r.vj || (r.started && r.open && r.seats[0] != null));
    }

    /// <summary>
    /// One countdown second of a room.
    /// </summary>
    void Tick(Room r)
    {
        List<Seat> playing = Seated(r).FindAll(x => x.playing);
        if (Running(r) && (r.seats[r.dealer] == null || playing.Count < 2))
        {
            Abort(r);
            return;
        }
        switch (r.state)
        {
            case 8:
                SetState(r, 9);
                return;
            case 1:
            case 9:
                if (r.state == 9 && r.timer-- > 0)
                    return;
                if (r.state == 9)
                    EndRound(r);
                if (r.vj)
                    SeatFromQueue(r);
                if (CanPlay(r))
                {
                    SetState(r, 2);
                    r.timer = data.timers.waitStart;
                }
                else if (r.state != 1)
                    SetState(r, 1);
                return;
            case 2:
                Broadcast(r, Packet(40026, r.timer));
                if (r.timer-- > 0)
                    return;
                if (CanPlay(r))
                    StartRound(r);
                else
                    SetState(r, 1);
                return;
            case 4:
                if (playing.TrueForAll(x => x.index == r.dealer || x.bet > 0))
                    r.timer = 0;
                Broadcast(r, Packet(40027, r.timer));
                if (r.timer-- > 0)
                    return;
                foreach (Seat x in playing)
                {
                    if (x.index != r.dealer && x.bet == 0)
                    {
                        x.bet = Math.Min(r.def.minBet, x.buyin);
                        BroadcastBet(r, x);
                    }
                }
                Deal(r);
                return;
            case 7:
                {
                    Seat t = r.seats[r.turns[r.turn]];
                    if (t == null)
                    {
                        NextTurn(r);
                        return;
                    }
                    PacketWriter w = new PacketWriter(40028);
                    w.WriteUInt32(t.a.uid);
                    w.WriteUInt8(t.index);
                    w.WriteUInt8(r.timer);
                    Broadcast(r, w);
                    if (r.timer-- > 0)
                        return;
                    Call(r, t, false);
                    return;
                }
        }
    }

    void Abort(Room r)
    {
        foreach (Seat x in Seated(r))
        {
            x.playing = false;
            x.bet = 0;
            x.cards.Clear();
        }
        SetState(r, 1);
    }

    void StartRound(Room r)
    {
        List<Seat> seated = Seated(r);
        if (r.vj)
            r.dealer = 0;
        else if (r.seats[r.dealer] == null)
            r.dealer = seated[0].index;
        foreach (Seat x in seated)
        {
            if (r.vj)
                x.buyin = x.index == 0 ? x.a.vjChips : x.a.chips;
            x.playing = true;
            x.bet = 0;
            x.receive = 0;
            x.cards.Clear();
        }
        SetState(r, 3);
        PacketWriter w = new PacketWriter(r.vj ? 46006 : 40015);
        w.WriteUInt16(r.def.id);
        w.WriteUInt8(r.dealer);
        w.WriteUInt8(seated.Count);
        foreach (Seat x in seated)
        {
            w.WriteUInt8(x.index);
            w.WriteUInt32(x.a.uid);
            w.WriteUInt32(x.buyin);
            if (r.vj)
                w.WriteUInt8(x.life);
            w.WriteUInt8(1);
        }
        Broadcast(r, w);
        SetState(r, 4);
        r.timer = data.timers.bet;
    }

    /// <summary>
    /// Two cards each from a shuffled deck; each client sees its own hand, then the call-card turns start
    /// with the dealer last.
    /// </summary>
    void Deal(Room r)
    {
        SetState(r, 5);
        SetState(r, 6);
        r.deck.Clear();
        for (int c = 0; c < 52; c++)
            r.deck.Insert(random.Next(r.deck.Count + 1), c);
        List<Seat> playing = Seated(r).FindAll(x => x.playing);
        foreach (Seat x in playing)
        {
            x.cards.Add(Draw(r));
            x.cards.Add(Draw(r));
        }
        foreach (Session o in r.sessions)
        {
            PacketWriter w = new PacketWriter(40016);
            w.WriteUInt16(r.def.id);
            w.WriteUInt8(playing.Count);
            foreach (Seat x in playing)
            {
                w.WriteUInt8(x.index);
                w.WriteUInt32(x.a.uid);
                w.WriteUInt8(x.cards.Count);
                w.WriteUInt8(0);
                w.WriteUInt8(x.s == o ? 1 : 0);
                if (x.s == o)
                    WriteHand(w, x);
            }
            o.Send(w);
        }
        SetState(r, 7);
        r.turns = playing.ConvertAll(x => x.index);
        r.turns.Remove(r.dealer);
        r.turns.Add(r.dealer);
        r.turn = -1;
        NextTurn(r);
    }

    int Draw(Room r)
    {
        int card = r.deck[r.deck.Count - 1];
        r.deck.RemoveAt(r.deck.Count - 1);
        return card;
    }

    void Call(Room r, Seat x, bool draw)
    {
        if (draw && x.cards.Count < 3)
        {
            x.cards.Add(Draw(r));
            foreach (Session o in r.sessions)
            {
                PacketWriter w = new PacketWriter(40017);
                w.WriteUInt8(x.index);
                w.WriteUInt32(x.a.uid);
                w.WriteUInt8(x.cards.Count);
                w.WriteUInt8(x.s == o ? 1 : 0);
                if (x.s == o)
                    WriteHand(w, x);
                o.Send(w);
            }
        }
        else
            Broadcast(r, Packet(40031, x.index));
        NextTurn(r);
    }

    void NextTurn(Room r)
    {
        while (++r.turn < r.turns.Count && r.seats[r.turns[r.turn]] == null) { }
        if (r.turn >= r.turns.Count)
        {
            Result(r);
            return;
        }
        Broadcast(r, Packet(40022, r.turns[r.turn]));
        r.timer = data.timers.callCard;
    }

    /// <summary>
    /// Each player's hand against the dealer's: the higher wins the player's bet from the other. The chips
    /// move on the seats (host rooms: on the accounts; others: on the wallets when they stand); the result
    /// packet carries them.
    /// </summary>
    void Result(Room r)
    {
        Seat d = r.seats[r.dealer];
        List<Seat> playing = Seated(r).FindAll(x => x.playing);
        if (d == null || playing.Count < 2)
        {
            Abort(r);
            return;
        }
        foreach (Seat x in playing)
        {
            if (x == d)
                continue;
            x.receive = Math.Sign(Points(x) - Points(d)) * x.bet;
            d.receive -= x.receive;
        }
        foreach (Seat x in playing)
        {
            x.buyin += x.receive;
            if (r.vj && x == d)
                x.a.vjChips += x.receive;
            else if (r.vj)
                x.a.chips += x.receive;
            x.a.games++;
            if (!r.vj || x != d) // a host room's challenger too (its result asks for the level); not the host
                GainExp(x.a);
            if (x == d)
                x.a.dealerGames++;
            if (r.vj)
                x.a.hostGames++;
            if (x.receive > 0)
            {
                x.a.wins++;
                if (r.vj)
                    x.a.hostWins++;
                x.a.highestWin = Math.Max(x.a.highestWin, x.receive);
                x.wins++;
                // host rooms: the rewards for 3, 5 and 10 wins that the challenger's result shows (items 901-903)
                if (r.vj && x != d && (x.wins == 3 || x.wins == 5 || x.wins == 10))
                    AddItem(x.a, x.wins == 3 ? 901 : x.wins == 5 ? 902 : 903, 1, 0);
            }
            // a loss costs a challenger (not the dealer) a life; the wins count on while seated, as the
            // client's win count only grows until the player stands
            else if (x.receive < 0 && x != d)
                x.life--;
        }
        SetState(r, 8);
        Broadcast(r, ResultPacket(r, r.vj ? 46013 : 40025, 8, playing));
        // a host room waits (10) for the host's summary, or shows it at once with auto summary; a table's
        // end state follows on the next tick, so the wallet and level asked for after the result see state 8
        if (r.vj)
            SetState(r, !r.autoSummary ? 10 : 9);
        r.timer = data.timers.end;
        if (r.vj && !r.autoSummary)
            Broadcast(r, new PacketWriter(40033));
        else if (r.vj)
            Broadcast(r, ResultPacket(r, 40034, 11, playing));
    }

    /// <summary>
    /// After the pause that shows the result: stands who asked to, who is out of chips, and (host rooms)
    /// who is out of lives; clears the hands.
    /// </summary>
    void EndRound(Room r)
    {
        foreach (Seat x in Seated(r))
        {
            bool host = r.vj && x.index == 0;
            if (x.leaving || (!host && (x.buyin < r.def.minBet || (r.vj && x.life <= 0))))
                StandUp(r, x);
            x.playing = false;
            x.bet = 0;
            x.receive = 0;
            x.cards.Clear();
        }
    }

    void SeatFromQueue(Room r)
    {
        for (int i = 1; i < r.seats.Length && r.queue.Count > 0; i++)
        {
            if (r.seats[i] != null)
                continue;
            Session q = r.queue[0];
            r.queue.RemoveAt(0);
            Seat x = new Seat { s = q, index = i, buyin = q.acc.chips, life = data.timers.lives };
            r.seats[i] = x;
            SendJoin(r, q);
            BroadcastSit(r, x, null);
            QueueUpdate(r);
        }
    }

    /// <summary>
    /// A round played, but for a host room's host, gives the data's roundExp; reaching the next level of the exp
    /// table grants its reward.
    /// </summary>
    void GainExp(Account a)
    {
        a.exp += data.roundExp;
        Level next = data.expTable.Find(l => l.level == a.level + 1);
        if (next != null && a.exp >= next.exp)
        {
            a.level = next.level;
            Grant(a, next.reward);
        }
    }

    static int Points(Seat x)
    {
        int points = 0;
        foreach (int c in x.cards)
            points += c % 13 + 1 < 10 ? c % 13 + 1 : 0;
        return points % 10;
    }

    // ---- packets ----

    void SetState(Room r, int state)
    {
        r.state = state;
        Broadcast(r, Packet(40023, state));
    }

    static PacketWriter Packet(int id, int value)
    {
        PacketWriter w = new PacketWriter(id);
        w.WriteUInt8(value);
        return w;
    }

    static void Broadcast(Room r, PacketWriter w)
    {
        foreach (Session s in r.sessions)
            s.Send(w);
    }

    static List<Seat> Seated(Room r)
    {
        return new List<Seat>(r.seats).FindAll(x => x != null);
    }

    static Seat SeatOf(Room r, Session s)
    {
        return Array.Find(r.seats, x => x != null && x.s == s);
    }

    static Seat SeatOfUid(Room r, int uid)
    {
        return Array.Find(r.seats, x => x != null && x.a.uid == uid);
    }

    /// <summary>
    /// Takes the price of count shop items: 3 = paid, 1 = short of chips, 2 = short of diamonds, 0 = no such item.
    /// </summary>
    int Pay(Account a, int itemId, int count)
    {
        ShopItem item = data.shop.Find(x => x.id == itemId);
        return item == null ? 0 : Charge(a, item, item.price * count);
    }

    /// <summary>
    /// The room state with the seated players (40002, or 46003 in a host room); hands are shown once the
    /// round has ended.
    /// </summary>
    void SendJoin(Room r, Session s)
    {
        Seat me = SeatOf(r, s);
        List<Seat> seated = Seated(r);
        PacketWriter w = new PacketWriter(r.vj ? 46003 : 40002);
        w.WriteUInt16(r.def.id);
        if (r.vj)
        {
            w.WriteString(r.def.stream);
            w.WriteUInt8(1);
            w.WriteUInt32(r.def.minBet);
            w.WriteUInt32(r.def.maxBet);
            w.WriteUInt8(r.state);
            w.WriteUInt8(r.dealer);
            w.WriteUInt8(me != null ? me.index : 255);
            w.WriteUInt8(r.seats.Length);
            w.WriteUInt8(seated.Count);
        }
        else
        {
            w.WriteUInt8(1);
            w.WriteUInt32(r.def.group < data.roomGroups.Count ? data.roomGroups[r.def.group].limit : 0);
            w.WriteUInt32(r.def.maxBuyin);
            w.WriteUInt32(r.def.minBuyin);
            w.WriteUInt32(r.def.minBet);
            w.WriteUInt8(r.seats.Length);
            w.WriteUInt8(seated.Count);
            w.WriteUInt8(2);
            w.WriteUInt8(r.dealer);
            w.WriteUInt8(me != null ? me.index : 255);
            w.WriteUInt8(r.state);
        }
        foreach (Seat x in seated)
        {
            w.WriteUInt8(x.index);
            w.WriteUInt32(x.a.uid);
            w.WriteString(x.a.avatar);
            w.WriteString(x.a.name);
            foreach (int e in x.a.equips)
                w.WriteUInt16(e);
            w.WriteInt32(x.buyin);
            if (r.vj)
                w.WriteUInt8(x.life);
            w.WriteUInt32(x.bet);
            w.WriteUInt8(x.playing ? 1 : 0);
            w.WriteInt32(x.receive);
            w.WriteInt32(0);
            w.WriteInt32(x.receive);
            w.WriteUInt8(x.receive > 0 ? 1 : 0);
            w.WriteUInt8(x.cards.Count);
            w.WriteUInt8(0);
            if (r.state == 9)
                WriteHand(w, x);
        }
        s.Send(w);
    }

    void BroadcastSit(Room r, Seat x, Session except)
    {
        PacketWriter w = new PacketWriter(r.vj ? 46016 : 40018);
        w.WriteUInt8(x.index);
        if (r.vj)
            w.WriteUInt8(x.life);
        w.WriteUInt32(x.a.uid);
        w.WriteString(x.a.avatar);
        w.WriteString(x.a.name);
        foreach (int e in x.a.equips)
            w.WriteUInt16(e);
        w.WriteUInt32(x.buyin);
        foreach (Session o in r.sessions)
            if (o != except)
                o.Send(w);
    }

    static void BroadcastBet(Room r, Seat x)
    {
        PacketWriter w = new PacketWriter(40024);
        w.WriteUInt8(x.index);
        w.WriteUInt32(x.a.uid);
        w.WriteUInt32(x.buyin);
        w.WriteUInt32(x.bet);
        Broadcast(r, w);
    }

    /// <summary>
    /// The result (40025), host-room result (46013) and summary (40034) share this layout; the host-room
    /// ones add lives and the win streak between the hand's points and its cards.
    /// </summary>
    static PacketWriter ResultPacket(Room r, int id, int state, List<Seat> list)
    {
        PacketWriter w = new PacketWriter(id);
        w.WriteUInt16(r.def.id);
        w.WriteUInt8(list.Count);
        w.WriteUInt8(state);
        foreach (Seat x in list)
        {
            w.WriteUInt8(x.index);
            w.WriteUInt32(x.a.uid);
            w.WriteUInt8(x.a.vip);
            w.WriteUInt32(x.bet);
            w.WriteInt32(x.receive);
            w.WriteInt32(0);
            w.WriteInt32(x.receive);
            w.WriteInt32(x.buyin);
            w.WriteUInt8(x.receive > 0 ? 1 : 0);
            w.WriteUInt8(x.cards.Count);
            WriteHandHeader(w, x);
            if (id != 40025)
            {
                w.WriteUInt8(x.life);
                w.WriteUInt16(x.wins);
            }
            WriteCards(w, x);
        }
        return w;
    }

    static void WriteHand(PacketWriter w, Seat x)
    {
        WriteHandHeader(w, x);
        WriteCards(w, x);
    }

    /// <summary>
    /// Points, suit points, double reward, type (1 = a normal hand).
    /// </summary>
    static void WriteHandHeader(PacketWriter w, Seat x)
    {
        w.WriteUInt8(Points(x));
        w.WriteUInt8(0);
        w.WriteUInt8(0);
        w.WriteUInt8(1);
    }

    static void WriteCards(PacketWriter w, Seat x)
    {
        foreach (int c in x.cards)
        {
            w.WriteUInt8(c % 13 + 1);
            w.WriteUInt8(c / 13 + 1);
            w.WriteString((c % 13 == 0 ? "A" : c % 13 >= 10 ? "JQK"[c % 13 - 10].ToString() : (c % 13 + 1).ToString()) + "_" + "CDHS"[c / 13]);
        }
    }

    PacketWriter ChangeItem(Room r, Session s)
    {
        Seat x = SeatOf(r, s);
        PacketWriter w = new PacketWriter(40030);
        w.WriteUInt8(x != null ? x.index : 255);
        w.WriteUInt32(s.acc.uid);
        foreach (int e in s.acc.equips)
            w.WriteUInt16(e);
        return w;
    }

    /// <summary>
    /// The host-room status panel, pushed to the room on each change.
    /// </summary>
    void Panel(Room r)
    {
        Account host = FindAccount(r.def.hostUid) ?? new Account();
        PacketWriter w = new PacketWriter(46012);
        w.WriteUInt8(r.queueOpen ? 1 : 0);
        w.WriteUInt8(r.open ? 0 : 1);
        w.WriteUInt8(r.started ? 1 : 0);
        w.WriteUInt8(r.autoSummary ? 1 : 0);
        w.WriteUInt8(0);
        w.WriteUInt8(0);
        foreach (int n in new[] { host.vjChips, host.vjGold, r.queue.Count, r.sessions.Count, host.likes, host.follows })
            w.WriteUInt32(n);
        w.WriteUInt16(r.def.id);
        w.WriteString(r.def.title);
        w.WriteUInt8(1);
        w.WriteUInt32(host.views);
        w.WriteUInt32(r.likes);
        w.WriteInt32(r.follows);
        w.WriteUInt8(r.queueOpen ? 1 : 0);
        w.WriteUInt8(r.def.watch);
        w.WriteUInt8(r.def.play);
        w.WriteUInt32(r.def.minBet);
        w.WriteUInt32(r.def.maxBet);
        WriteDonors(w, r);
        Broadcast(r, w);
    }

    /// <summary>
    /// The start of the host-room detail (46018) and host data (46019): room, watchers, views, likes, follows.
    /// </summary>
    static void WriteRoomHead(PacketWriter w, Room r, int views)
    {
        w.WriteUInt16(r.def.id);
        w.WriteString(r.def.title);
        w.WriteUInt8(1);
        w.WriteUInt32(r.sessions.Count);
        w.WriteUInt32(views);
        w.WriteUInt32(r.likes);
        w.WriteInt32(r.follows);
    }

    void WriteDonors(PacketWriter w, Room r)
    {
        List<int> uids = new List<int>(r.donors.Keys);
        uids.Sort((x, y) => r.donors[y].CompareTo(r.donors[x]));
        w.WriteUInt32(uids.Count);
        foreach (int uid in uids)
        {
            Account donor = FindAccount(uid);
            w.WriteUInt32(uid);
            w.WriteString(donor.name);
            w.WriteString(donor.avatar);
            w.WriteUInt32(r.donors[uid]);
        }
    }

    void QueueUpdate(Room r)
    {
        PacketWriter w = new PacketWriter(46002);
        w.WriteUInt32(r.queue.Count);
        Broadcast(r, w);
        Panel(r);
    }

    /// <summary>
    /// Too few chips to queue or to sit: the auto-buy prompt with a chip offer from the shop, and the notice
    /// that tells of it.
    /// </summary>
    void AutoBuyPrompt(Session s, int condition, int notice)
    {
        ShopItem offer = data.shop.Find(x => x.type == "GCHIP");
        PacketWriter w = new PacketWriter(40035);
        w.WriteUInt8(condition);
        w.WriteUInt32(s.acc.chips);
        w.WriteUInt32(s.acc.gold);
        w.WriteUInt8(offer != null ? 1 : 0);
        w.WriteUInt8(0);
        w.WriteUInt8(0);
        if (offer != null)
        {
            w.WriteUInt16(offer.id);
            w.WriteString(offer.name);
            w.WriteUInt32(offer.amount);
            w.WriteString(offer.asset);
            w.WriteString(offer.description);
            w.WriteString(offer.type);
            w.WriteString(offer.priceType);
            w.WriteUInt32(offer.price);
        }
        s.Send(w);
        Notify(s, notice, "ERROR", "Not enough chips to play");
    }
}

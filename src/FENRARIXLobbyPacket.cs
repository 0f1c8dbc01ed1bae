/*
 * Encodes lobby requests to the server and decodes its replies for a FENRARIXGameLobbyState. The
 * constructor fills PacketManager's _Mapper table so each server packet id reaches one Recv
 * method. That method reads fields off a PacketReader strictly in order, builds BO objects and
 * lists, and hands them to the matching _gameState method. Each Request method writes its fields
 * between BeginSend and EndSend under a client id from the private PacketId enum. Connection
 * events from the base class go to the same game state, which is the only state the handlers
 * share.
 */
using UnityEngine;

/// <summary>
/// Keeps no state besides _gameState. Every decoded result leaves through it, so the handlers
/// return nothing and hold no objects after they finish.
/// </summary>
class FENRARIXLobbyPacket : PacketManager
{
    /// <summary>
    /// Receives all decoded results and connection events. It is set once in the constructor and
    /// read by every Recv method and lifecycle override.
    /// </summary>
    FENRARIXGameLobbyState _gameState;

    /// <summary>
    /// The game state is stored before PacketMapper runs, and both happen during construction. The
    /// table is therefore filled, and every handler has a target, before the object can be used.
    /// </summary>
    public FENRARIXLobbyPacket(FENRARIXGameLobbyState gameState)
    {
        _gameState = gameState;
        // The handlers must be registered here; an incoming id with no _Mapper entry has nothing
        // in this class to decode it.
        PacketMapper();
    }
    /// <summary>
    /// OnConnected, OnDisconnected and OnFailed override the base connection hooks. Each only
    /// relays the event to the game state, with no arguments and no local bookkeeping.
    /// </summary>
    protected override void OnConnected()
    {
        _gameState.OnConnected();
    }

    protected override void OnDisconnected()
    {
        _gameState.OnDisconnected();
    }

    protected override void OnFailed()
    {
        _gameState.OnFailed();
    }

    /// <summary>
    /// Each entry indexes _Mapper by the integer value of a server-to-client id, so a handler runs
    /// only for the id it is stored under. Only LSC ids are mapped. A reply id does not always
    /// mirror its request: CLS_PLAYER_CLAIM_ACHIEVEMENT is 10014 but its reply is 20025. Look each
    /// pair up in the enum rather than adding 10000.
    /// </summary>
    void PacketMapper()
    {
        _Mapper[(int)PacketId.LSC_PLAYER_PING] = RecvPingSuccess;
        _Mapper[(int)PacketId.LSC_PLAYER_LOGGED_IN] = RecvLogin;
        _Mapper[(int)PacketId.LSC_PLAYER_LOGIN_FAIL] = RecvLoginFail;
        _Mapper[(int)PacketId.LSC_PLAYER_RELOAD_OWN_DATA] = RecvGetMyUserData;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_DATA_BY_UID] = RecvGetUserData;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_ITEM_SHOP] = RecvGetShopData;
        _Mapper[(int)PacketId.LSC__PLAYER_JOIN_ROOM] = RecvOnJoinLobbyRoom;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_ROOM_GROUP] = RecvGetRoomGroup;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_ROOM_LIST] = RecvRoomData;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_VJ_ROOM_LIST] = RecvVJRoomData;
        _Mapper[(int)PacketId.LSC_CLIENT_NOTIFICATION] = RecvNotification;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_DAILY_REWARD] = RecvGetDailyReward;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_EXP_TABLE] = RecvGetExpTable;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_ACHIEVEMENT] = RecvGetAchievement;
        _Mapper[(int)PacketId.LSC_PLAYER_CLAIM_ACHIEVEMENT] = RecvClaimAchievement;
        _Mapper[(int)PacketId.LSC_PLAYER_CLAIM_INBOX] = RecvClaimInbox;
        _Mapper[(int)PacketId.LSC_PLAYER_CLAIM_INBOX_ALL] = RecvClaimAllinbox;
        _Mapper[(int)PacketId.LSC_PLAYER_USE_ITEM_BOX] = RecvUseItembox;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_ITEM_BOX] = RecvGetItembox;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_ITEM_PACK] = RecvGetItempack;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_INAPP] = RecvGetItemInapperchase;
        _Mapper[(int)PacketId.LSC_PLAYER_CLAIM_ADS_REWARD] = RecvClaimAdsReward;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_GAME_INFO] = RecvGetGameinfo;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_NEWS] = RecvGetNews;
        _Mapper[(int)PacketId.LSC_PLAYER_GET_RANKING] = RecvGetRank;
        _Mapper[(int)PacketId.LSC_PLAYER_CLAIM_DAILY_REWARD] = RecvClaimDialyReward;
        _Mapper[(int)PacketId.LSC_PLAYER_INAPP_PURCHASE_RESPONSE] = RecvBuyItemInapperchase;

    }
    /// <summary>
    /// Sends the length as a four-byte unsigned field under CLS_CHUNK_LENGTH, so callers are
    /// expected to pass a non-negative count.
    /// </summary>
    public void RequestChunkLength(int length)
    {
        PacketWriter pw = BeginSend((int)PacketId.CLS_CHUNK_LENGTH);
        pw.WriteUInt32(length);
        EndSend();
    }
    public void RequestBoardcastChunk(string chunk)
    {
        PacketWriter pw = BeginSend((int)PacketId.CLS_CHUNK_SEND);
        EndSend();
    }
    /// <summary>
    /// The ping carries only its id. Its reply, LSC_PLAYER_PING, goes to RecvPingSuccess, which
    /// reads nothing.
    /// </summary>
    public void RequestPing()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_PING);
        EndSend();
    }


    /// <summary>
    /// The write order and widths form the login layout: version, account id, account type (one
    /// byte), name, sex (one byte), avatar, birthday and platform (one byte). Reordering any write
    /// shifts every later field for the reader on the other end. The mapped replies are
    /// LSC_PLAYER_LOGGED_IN, handled by RecvLogin, and LSC_PLAYER_LOGIN_FAIL, handled by
    /// RecvLoginFail.
    /// </summary>
    public void RequestLogin(string version, string acountID, int accountType, string name, int sex, string avatar_string, string birthday, int platform)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_LOGIN);
        packet.WriteString(version);
        packet.WriteString(acountID);
        // accountType, sex and platform are ints, but each is sent as a single byte, so values are
        // expected to fit 0..255.
        packet.WriteUInt8(accountType);
        packet.WriteString(name);
        packet.WriteUInt8(sex);
        packet.WriteString(avatar_string);
        packet.WriteString(birthday);
        packet.WriteUInt8(platform);//platform
        EndSend();
    }
    /// <summary>
    /// Sends only the packet id. No room id or password goes with it, unlike RequestJoinRoom.
    /// </summary>
    public void RequestQuickJoinLobbyRoom()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_JOIN_ROOM_FAST);
        EndSend();
    }
    /// <summary>
    /// The room id goes out as two bytes (0..65535), followed by the password string.
    /// </summary>
    public void RequestJoinRoom(int roomdId, string password)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_JOIN_ROOM);
        packet.WriteUInt16(roomdId);
        packet.WriteString(password);
        EndSend();

    }
    /// <summary>
    /// The reply arrives as LSC_PLAYER_GET_ITEM_SHOP and is decoded by RecvGetShopData.
    /// </summary>
    public void RequestGetShopData()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_ITEM_SHOP);
        EndSend();
    }
    /// <summary>
    /// Logs the id first, then sends it as a two-byte field.
    /// </summary>
    public void RequestBuyItem(int item_id)
    {
        FENRARIXUnityDebug.Log("BUY ITEM ID : " + item_id);
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_BUY_ITEM);
        packet.WriteUInt16(item_id);
        EndSend();
    }
    /// <summary>
    /// Sends platform_type as one byte, product_id as two bytes, then the payload string. The
    /// outcome comes back as LSC_PLAYER_INAPP_PURCHASE_RESPONSE and is decoded by
    /// RecvBuyItemInapperchase.
    /// </summary>
    public void RequestBuyItemInapp(int platform_type, int product_id, string payload)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_IN_APP_PURCHASE);
        packet.WriteUInt8(platform_type);
        packet.WriteUInt16(product_id);
        packet.WriteString(payload);
        EndSend();
    }
    /// <summary>
    /// Asks for the reward list that RecvGetDailyReward decodes. Claiming is the separate
    /// RequestClaimDialyReward call, answered through RecvClaimDialyReward.
    /// </summary>
    public void RequestDialyReward()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_DAILY_REWARD);
        EndSend();
    }
    public void RequestClaimDialyReward()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_DAILY_REWARD);
        EndSend();
    }
    /// <summary>
    /// inbox_id is sent as four bytes, matching the four-byte id that RecvLogin, RecvGetMyUserData
    /// and RecvClaimInbox read for each inbox entry.
    /// </summary>
    public void RequestClaimInbox(int inbox_id)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_INBOX);
        packet.WriteUInt32(inbox_id);
        EndSend();
    }
    /// <summary>
    /// Sends no body and names no entry. The reply is decoded by RecvClaimAllinbox.
    /// </summary>
    public void RequestClaimAllinbox()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_INBOX_ALL);
        EndSend();
    }
    /// <summary>
    /// The reply is decoded by RecvGetExpTable.
    /// </summary>
    public void RequestGetExpTable()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_EXP_TABLE);
        EndSend();
    }
    /// <summary>
    /// Sends minBet as four bytes, then the password string. The VJ variant below sends two
    /// one-byte permission values instead of a password.
    /// </summary>
    public void RequestCreateRoom(int minBet, string password)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CREATE_NM_ROOM);
        packet.WriteUInt32(minBet);
        packet.WriteString(password);
        EndSend();
    }
    /// <summary>
    /// veiwer_permission and player_permission are single bytes each, so values are expected in
    /// 0..255.
    /// </summary>
    public void RequestCreateVJRoom(int minBet, int veiwer_permission, int player_permission)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CREATE_VJ_ROOM);
        packet.WriteUInt32(minBet);
        packet.WriteUInt8(veiwer_permission);
        packet.WriteUInt8(player_permission);
        EndSend();
    }
    /// <summary>
    /// Room listing takes two steps. This call fetches the groups (RecvGetRoomGroup);
    /// RequestGetRoomData then asks for the rooms of one group by its id.
    /// </summary>
    public void RequestGetRoomGroup()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_ROOM_GROUP);
        EndSend();
    }
    /// <summary>
    /// groupId is sent as one byte, so only ids 0..255 can be requested. The reply goes to
    /// RecvRoomData.
    /// </summary>
    public void RequestGetRoomData(int groupId)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_ROOM_LIST);
        packet.WriteUInt8(groupId);
        EndSend();
    }
    /// <summary>
    /// The reply is decoded by RecvVJRoomData.
    /// </summary>
    public void RequestVJRoomData()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_VJ_ROOM_LIST);
        EndSend();
    }
    /// <summary>
    /// The full achievement list comes back through RecvGetAchievement.
    /// </summary>
    public void RequestGetAchievement()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_ACHIEVEMENT);
        EndSend();
    }
    /// <summary>
    /// The id goes out as two bytes. The reply, id 20025, is decoded by RecvClaimAchievement.
    /// </summary>
    public void RequestClaimAchievement(int achievement_id)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_ACHIEVEMENT);
        packet.WriteUInt16(achievement_id);
        EndSend();
    }

    /// <summary>
    /// RequestUseItembox, RequestUseItemVIP and RequestEquipItem share one layout, a two-byte item
    /// id, and differ only in packet id. The box result is decoded by RecvUseItembox.
    /// </summary>
    public void RequestUseItembox(int item_id)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_USE_ITEM_BOX);
        packet.WriteUInt16(item_id);

        EndSend();
    }

    public void RequestUseItemVIP(int item_id)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_USE_ITEM_VIP);
        packet.WriteUInt16(item_id);

        EndSend();
    }


    public void RequestEquipItem(int item_id)
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_EQUIP_ITEM);
        packet.WriteUInt16(item_id);

        EndSend();
    }
    /// <summary>
    /// The four unequip requests have no body. The slot (charm, chip, icon or label) is selected by
    /// the packet id alone.
    /// </summary>
    public void RequestUnequipCharm()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_UNEQUIP_ITEM_CHARM);

        EndSend();
    }
    public void RequestUnequipChip()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_UNEQUIP_ITEM_CHIP);

        EndSend();
    }
    public void RequestUnequipIcon()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_UNEQUIP_ITEM_ICON);

        EndSend();
    }
    public void RequestUnequipLabel()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_UNEQUIP_ITEM_LABEL);

        EndSend();
    }
    /// <summary>
    /// The reply is decoded by RecvGetItembox.
    /// </summary>
    public void RequestGetItembox()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_ITEM_BOX);
        EndSend();
    }
    /// <summary>
    /// The reply is decoded by RecvGetItempack.
    /// </summary>
    public void RequestGetItemPack()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_ITEM_PACK);
        EndSend();
    }

    /// <summary>
    /// The ads claims carry no body. The kind of claim is given only by the packet id.
    /// </summary>
    public void RequestClaimAdsEXP()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_ADS_BUFF_EXP);
        EndSend();
    }
    public void RequestClaimAdsChip()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_ADS_BUFF_CHIP);
        EndSend();
    }

    /// <summary>
    /// The reply is decoded by RecvClaimAdsReward.
    /// </summary>
    public void RequestClaimAdsReward()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_CLAIM_ADS_REWARD);
        EndSend();
    }
    /// <summary>
    /// The product list comes back through RecvGetItemInapperchase.
    /// </summary>
    public void RequestGetItemInapperchase()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_INAPP);
        EndSend();
    }
    /// <summary>
    /// The reply, three strings, is decoded by RecvGetGameinfo.
    /// </summary>
    public void RequestGetGameInfo()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_GAME_INFO);
        EndSend();
    }
    /// <summary>
    /// The reply is decoded by RecvGetNews.
    /// </summary>
    public void RequestGetNews()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_NEWS);
        EndSend();
    }
    /// <summary>
    /// The reply is decoded by RecvGetRank.
    /// </summary>
    public void RequesGetRank()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_GET_RANKING);
        EndSend();
    }
    /// <summary>
    /// The reply uses the same layout as the login success packet and is decoded by
    /// RecvGetMyUserData.
    /// </summary>
    public void RequestGetMyUserData()
    {
        PacketWriter packet = BeginSend((int)PacketId.CLS_PLAYER_RELOAD_OWN_DATA);
        EndSend();
    }

    /// <summary>
    /// The ping reply has no body to read, and nothing is passed to the game state.
    /// </summary>
    void RecvPingSuccess(int packet_id, PacketReader pr)
    {
    }
    /// <summary>
    /// Reads a two-byte item count, then that many fixed-order records; a count of 0 passes an
    /// empty list on. life_time is the only signed field. is_available is true only when its byte
    /// is exactly 1, so 0, 2 or any other value gives false.
    /// </summary>
    void RecvGetShopData(int packet_id,PacketReader pr)
    {
        System.Collections.Generic.List<ItemBO> list = new System.Collections.Generic.List<ItemBO>();
        ItemBO itemBo = new ItemBO();
        int size = pr.ReadUInt16();
        for (int i = 0; i < size; i++)
        {
            // A new ItemBO on each pass keeps every list entry a distinct object. Reusing one
            // instance would leave the list holding the same reference repeated, with only the
            // last record's values.
            itemBo = new ItemBO();
            itemBo.item_id = pr.ReadUInt16();
            itemBo.name = pr.ReadString();
            itemBo.type = pr.ReadString();
            itemBo.price_type = pr.ReadString();
            itemBo.price = pr.ReadUInt32();
            itemBo.amount = pr.ReadUInt32();
            itemBo.asset_name = pr.ReadString();
            itemBo.description = pr.ReadString();
            itemBo.life_time = pr.ReadInt16();
            itemBo.unlock_lv = pr.ReadUInt8();
            itemBo.discount = pr.ReadUInt8();
            itemBo.is_available = pr.ReadUInt8() == 1 ? true : false;
            list.Add(itemBo);
        }

        LitJson.JsonData json;
        json = LitJson.JsonMapper.ToJson(list);

        _gameState.RecvGetShopData(list);
    }
    /// <summary>
    /// The count is a single byte here, so at most 255 rewards. Each reward id is also one byte.
    /// </summary>
    void RecvGetDailyReward(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<DailyRewardBO> list = new System.Collections.Generic.List<DailyRewardBO>();
        DailyRewardBO dailyRewardBO = new DailyRewardBO();
        int size = pr.ReadUInt8();
        for (int i = 0; i < size; i++)
        {
            dailyRewardBO = new DailyRewardBO();
            dailyRewardBO.id = pr.ReadUInt8();
            dailyRewardBO.type = pr.ReadString();
            dailyRewardBO.item_id = pr.ReadUInt16();
            dailyRewardBO.reward_qty = pr.ReadUInt32();
            list.Add(dailyRewardBO);
        }

        LitJson.JsonData json;
        json = LitJson.JsonMapper.ToJson(list);
        _gameState.RecvGetDialyReward(list);
    }
    /// <summary>
    /// Reads one reward with the same fields as the entries in RecvGetDailyReward, but id is read
    /// as two bytes here instead of one. The single and list layouts are therefore not
    /// interchangeable.
    /// </summary>
    void RecvClaimDialyReward(int packet_id, PacketReader pr)
    {
        DailyRewardBO dailyRewardBO = new DailyRewardBO(); 
        dailyRewardBO.id = pr.ReadUInt16();
        dailyRewardBO.type = pr.ReadString();
        dailyRewardBO.item_id = pr.ReadUInt16();
        dailyRewardBO.reward_qty = pr.ReadUInt32();
        _gameState.RecvClaimDialyReward(dailyRewardBO);
    }


    /// <summary>
    /// Fixed layout: a one-byte error code, then an action message and a failure message. They are
    /// passed on unchanged, and the code is not interpreted here.
    /// </summary>
    void RecvLoginFail(int packet_id, PacketReader pr)
    {
        int error_code;
        string action_message;
        string fail_message;

        error_code = pr.ReadUInt8();
        action_message = pr.ReadString();
        fail_message = pr.ReadString();
        _gameState.ReceiveLoginFail(error_code, action_message, fail_message);
    }
    /// <summary>
    /// Decodes the full profile in one pass. The scalar fields come first, then four
    /// length-prefixed sections in fixed order: favorite uids, owned items, achievement ids and
    /// inbox entries. RecvGetMyUserData reads the same layout, so a field added, moved or resized
    /// in one must be mirrored in the other. Owned items go into a separate list passed beside the
    /// UserDataBO.
    /// </summary>
    void RecvLogin(int packet_id,PacketReader pr)
    {
        UserDataBO userDataBO = new UserDataBO();
        System.Collections.Generic.List<ItemBO> itemBOList = new System.Collections.Generic.List<ItemBO>();

            userDataBO.uid = pr.ReadUInt32();
            userDataBO.user_type = pr.ReadUInt8();
            userDataBO.name = pr.ReadString();
            userDataBO.sex = pr.ReadUInt8();
            userDataBO.avatar = pr.ReadString();
            userDataBO.platform = pr.ReadUInt8();
            userDataBO.is_vip = pr.ReadUInt8();
            userDataBO.vip_expire_date = pr.ReadString();
            // vj_wallet is read as a signed four-byte value; the other four-byte counters in this
            // block are read unsigned.
            userDataBO.vj_wallet= pr.ReadInt32();
            userDataBO.vj_gold = pr.ReadUInt32();
            userDataBO.wallet = pr.ReadUInt32();
            userDataBO.highest_chip = pr.ReadUInt32();
            userDataBO.gold = pr.ReadUInt32();
            userDataBO.level = pr.ReadUInt8();
            userDataBO.current_exp = pr.ReadUInt16();
            userDataBO.first_login = pr.ReadString();
            userDataBO.latest_login = pr.ReadString();
            userDataBO.last_dialy_reward = pr.ReadString();
            userDataBO.dialy_reward_stack = pr.ReadUInt16();
            userDataBO.login_count = pr.ReadUInt32();
            // Both flags follow the exact-1 rule: only a byte of 1 gives true.
            userDataBO.is_tutorial = pr.ReadUInt8() == 1 ? true : false;
            userDataBO.is_online = pr.ReadUInt8() == 1 ? true : false;
            userDataBO.total_game = pr.ReadUInt32();
            userDataBO.total_dealer = pr.ReadUInt32();
            userDataBO.total_game_vj = pr.ReadUInt32();
            userDataBO.total_win= pr.ReadUInt32();
            userDataBO.total_win_vj= pr.ReadUInt32();
            userDataBO.win_with_p9 = pr.ReadUInt32();
            userDataBO.win_with_p8 = pr.ReadUInt32();
            userDataBO.win_with_3kind = pr.ReadUInt32();
            userDataBO.win_with_royal= pr.ReadUInt32();
            userDataBO.win_with_straight = pr.ReadUInt32();
            userDataBO.win_with_straight_flush = pr.ReadUInt32();
            userDataBO.hightest_win_chip = pr.ReadUInt32();
            userDataBO.equip_charm = pr.ReadUInt16();
            userDataBO.equip_icon = pr.ReadUInt16();
            userDataBO.equip_label = pr.ReadUInt16();
            userDataBO.equip_chip = pr.ReadUInt16();
            userDataBO.ads_buff_exp_expire_date = pr.ReadString();
            userDataBO.ads_buff_exp_current_date = pr.ReadString();
            userDataBO.ads_buff_exp_count = pr.ReadUInt8();
            userDataBO.ads_buff_chip_expire_date = pr.ReadString();
            userDataBO.ads_buff_chip_current_date = pr.ReadString();
            userDataBO.ads_buff_chip_count = pr.ReadUInt8();
             userDataBO.ads_buff_reward_expire_date = pr.ReadString();
            userDataBO.ads_buff_reward_current_date = pr.ReadString();
            userDataBO.ads_buff_reward_count = pr.ReadUInt8();
            userDataBO.sum_like_vj = pr.ReadUInt32();
             userDataBO.sum_view_vj = pr.ReadUInt32();
             userDataBO.sum_follow_vj = pr.ReadUInt32();
             // favorite_length is kept on the object and also drives the loop. For example, 3
             // means three four-byte uids follow before the two-byte item count.
             userDataBO.favorite_length = pr.ReadUInt16();
             userDataBO.favorite_uidList = new System.Collections.Generic.List<int>();
             for (int i = 0; i < userDataBO.favorite_length; i++)
             {
                 userDataBO.favorite_uidList.Add(pr.ReadUInt32());
             }
             // Each owned item carries only a two-byte id, a two-byte amount and an expiry string.
             // The other ItemBO fields keep their defaults.
             ItemBO itemBO = new ItemBO();
            int size = pr.ReadUInt16();
            for (int i = 0; i < size;i++ )
            {
                itemBO = new ItemBO();

                itemBO.item_id = pr.ReadUInt16();
                itemBO.amount = pr.ReadUInt16();
                itemBO.expire_date = pr.ReadString();
                itemBOList.Add(itemBO);
            }
            // Only the achievement id is sent per entry. Title, target and reward fields stay at
            // their defaults, unlike the full records RecvGetAchievement reads.
            userDataBO.achievements = new System.Collections.Generic.List<AchievementBO>();
            AchievementBO achievementBo;
            size = pr.ReadUInt16();
            for (int i = 0; i < size; i++)
            {
                achievementBo = new AchievementBO();
                achievementBo.id = pr.ReadUInt16();
                userDataBO.achievements.Add(achievementBo);
            }

            // The inbox count is read before the list is created. A count of 0 still leaves an
            // empty, non-null list on the profile.
            size = pr.ReadUInt16();
            userDataBO.inboxs = new System.Collections.Generic.List<InboxBO>();
            InboxBO inboxBO ;
            for (int i = 0; i < size; i++)
            {
                inboxBO = new InboxBO();
                inboxBO.id = pr.ReadUInt32();
                inboxBO.type = pr.ReadString();
                inboxBO.title = pr.ReadString();
                inboxBO.description = pr.ReadString();
                inboxBO.expire = pr.ReadString();
                // The gift block exists only when type equals "GIFT", an exact case-sensitive
                // match. Take two entries where the first is "GIFT": the reader takes id, type,
                // title, description and expire, then gift type, a two-byte reward and a four-byte
                // qty, and the second entry starts right after. If the second has any other type,
                // its record ends at expire and giftBO stays unset.
                if (inboxBO.type == "GIFT")
                {
                    inboxBO.giftBO = new GiftBO();
                    inboxBO.giftBO.type = pr.ReadString();
                    inboxBO.giftBO.reward = pr.ReadUInt16();
                    inboxBO.giftBO.qty = pr.ReadUInt32();
                }
                userDataBO.inboxs.Add(inboxBO);
            }

        _gameState.ReceiveLoginSuccess(userDataBO, itemBOList);
    }
    /// <summary>
    /// Decodes the player's own data with the same layout as RecvLogin. It then logs JSON of the
    /// profile, the inbox and an item before passing the profile and item list to the game state.
    /// </summary>
    void RecvGetMyUserData(int PacketId, PacketReader pr)
    {
        UserDataBO userDataBO = new UserDataBO();
        System.Collections.Generic.List<ItemBO> itemBOList = new System.Collections.Generic.List<ItemBO>();

        userDataBO.uid = pr.ReadUInt32();
        userDataBO.user_type = pr.ReadUInt8();
        userDataBO.name = pr.ReadString();
        userDataBO.sex = pr.ReadUInt8();
        userDataBO.avatar = pr.ReadString();
        userDataBO.platform = pr.ReadUInt8();
        userDataBO.is_vip = pr.ReadUInt8();
        userDataBO.vip_expire_date = pr.ReadString();
        userDataBO.vj_wallet = pr.ReadInt32();
        userDataBO.vj_gold = pr.ReadUInt32();
        userDataBO.wallet = pr.ReadUInt32();
        userDataBO.highest_chip = pr.ReadUInt32();
        userDataBO.gold = pr.ReadUInt32();
        userDataBO.level = pr.ReadUInt8();
        userDataBO.current_exp = pr.ReadUInt16();
        userDataBO.first_login = pr.ReadString();
        userDataBO.latest_login = pr.ReadString();
        userDataBO.last_dialy_reward = pr.ReadString();
        userDataBO.dialy_reward_stack = pr.ReadUInt16();
        userDataBO.login_count = pr.ReadUInt32();
        userDataBO.is_tutorial = pr.ReadUInt8() == 1 ? true : false;
        userDataBO.is_online = pr.ReadUInt8() == 1 ? true : false;
        userDataBO.total_game = pr.ReadUInt32();
        userDataBO.total_dealer = pr.ReadUInt32();
        userDataBO.total_game_vj = pr.ReadUInt32();
        userDataBO.total_win = pr.ReadUInt32();
        userDataBO.total_win_vj = pr.ReadUInt32();
        userDataBO.win_with_p9 = pr.ReadUInt32();
        userDataBO.win_with_p8 = pr.ReadUInt32();
        userDataBO.win_with_3kind = pr.ReadUInt32();
                     userDataBO.win_with_royal = pr.ReadUInt32();
        userDataBO.win_with_straight = pr.ReadUInt32();
        userDataBO.win_with_straight_flush = pr.ReadUInt32();
        userDataBO.hightest_win_chip = pr.ReadUInt32();
        userDataBO.equip_charm = pr.ReadUInt16();
        userDataBO.equip_icon = pr.ReadUInt16();
        userDataBO.equip_label = pr.ReadUInt16();
        userDataBO.equip_chip = pr.ReadUInt16();
        userDataBO.ads_buff_exp_expire_date = pr.ReadString();
        userDataBO.ads_buff_exp_current_date = pr.ReadString();
        userDataBO.ads_buff_exp_count = pr.ReadUInt8();
        userDataBO.ads_buff_chip_expire_date = pr.ReadString();
        userDataBO.ads_buff_chip_current_date = pr.ReadString();
        userDataBO.ads_buff_chip_count = pr.ReadUInt8();
        userDataBO.ads_buff_reward_expire_date = pr.ReadString();
        userDataBO.ads_buff_reward_current_date = pr.ReadString();
        userDataBO.ads_buff_reward_count = pr.ReadUInt8();
        userDataBO.sum_like_vj = pr.ReadUInt32();
        userDataBO.sum_view_vj = pr.ReadUInt32();
        userDataBO.sum_follow_vj = pr.ReadUInt32();
        // Same favorites section as in RecvLogin: a two-byte count, then four-byte uids.
        userDataBO.favorite_length = pr.ReadUInt16();
        userDataBO.favorite_uidList = new System.Collections.Generic.List<int>();
        for (int i = 0; i < userDataBO.favorite_length; i++)
        {
            userDataBO.favorite_uidList.Add(pr.ReadUInt32());
        }
        ItemBO itemBO = new ItemBO();
        int size = pr.ReadUInt16();
        for (int i = 0; i < size; i++)
        {
            itemBO = new ItemBO();

            itemBO.item_id = pr.ReadUInt16();
            itemBO.amount = pr.ReadUInt16();
            itemBO.expire_date = pr.ReadString();
            itemBOList.Add(itemBO);
        }
        userDataBO.achievements = new System.Collections.Generic.List<AchievementBO>();
        AchievementBO achievementBo;
        size = pr.ReadUInt16();
        for (int i = 0; i < size; i++)
        {
            achievementBo = new AchievementBO();
            achievementBo.id = pr.ReadUInt16();
            userDataBO.achievements.Add(achievementBo);
        }

        size = pr.ReadUInt16();

        userDataBO.inboxs = new System.Collections.Generic.List<InboxBO>();
        InboxBO inboxBO;
        for (int i = 0; i < size; i++)
        {
            inboxBO = new InboxBO();
            inboxBO.id = pr.ReadUInt32();
            inboxBO.type = pr.ReadString();
            inboxBO.title = pr.ReadString();
            inboxBO.description = pr.ReadString();
            inboxBO.expire = pr.ReadString();
            // Same GIFT rule as in RecvLogin: other inbox types carry no gift fields.
            if (inboxBO.type == "GIFT")
            {
                inboxBO.giftBO = new GiftBO();
                inboxBO.giftBO.type = pr.ReadString();
                inboxBO.giftBO.reward = pr.ReadUInt16();
                inboxBO.giftBO.qty = pr.ReadUInt32();
            }
            userDataBO.inboxs.Add(inboxBO);
        }

        // Every reload serializes the whole profile with LitJson just for these log lines.
        LitJson.JsonData json;
        json = LitJson.JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("Reresh my data : " + json);
        json = LitJson.JsonMapper.ToJson(userDataBO.inboxs);
        FENRARIXUnityDebug.Log("Reresh inbox : " + json);
        json = LitJson.JsonMapper.ToJson(itemBO);
        FENRARIXUnityDebug.Log("Reresh Item data : " + json);
        _gameState.RecvGetMyUserData(userDataBO,itemBOList);
    }
    /// <summary>
    /// Decodes another player's profile. It reads the leading scalar fields in the same order as
    /// RecvLogin and stops after ads_buff_reward_count. This reply fills no favorites, items,
    /// achievements or inbox, and no separate item list is passed on.
    /// </summary>
    void RecvGetUserData(int PacketId, PacketReader pr)
    {
        UserDataBO userDataBO = new UserDataBO();


        userDataBO.uid = pr.ReadUInt32();
        userDataBO.user_type = pr.ReadUInt8();
        userDataBO.name = pr.ReadString();
        userDataBO.sex = pr.ReadUInt8();
        userDataBO.avatar = pr.ReadString();
        userDataBO.platform = pr.ReadUInt8();
        userDataBO.is_vip = pr.ReadUInt8();
        userDataBO.vip_expire_date = pr.ReadString();
        userDataBO.vj_wallet = pr.ReadUInt32();
        userDataBO.vj_gold = pr.ReadUInt32();
        userDataBO.wallet = pr.ReadUInt32();
        userDataBO.highest_chip = pr.ReadUInt32();
        userDataBO.gold = pr.ReadUInt32();
        userDataBO.level = pr.ReadUInt8();
        userDataBO.current_exp = pr.ReadUInt16();
        userDataBO.first_login = pr.ReadString();
        userDataBO.latest_login = pr.ReadString();
        userDataBO.last_dialy_reward = pr.ReadString();
        userDataBO.dialy_reward_stack = pr.ReadUInt16();
        userDataBO.login_count = pr.ReadUInt32();
        userDataBO.is_tutorial = pr.ReadUInt8() == 1 ? true : false;
        userDataBO.is_online = pr.ReadUInt8() == 1 ? true : false;
        userDataBO.total_game = pr.ReadUInt32();
        userDataBO.total_dealer = pr.ReadUInt32();
        userDataBO.total_game_vj = pr.ReadUInt32();
        userDataBO.total_win = pr.ReadUInt32();
        userDataBO.total_win_vj = pr.ReadUInt32();
        userDataBO.win_with_p9 = pr.ReadUInt32();
        userDataBO.win_with_p8 = pr.ReadUInt32();
        userDataBO.win_with_3kind = pr.ReadUInt32();
                     userDataBO.win_with_royal= pr.ReadUInt32();
        userDataBO.win_with_straight = pr.ReadUInt32();
        userDataBO.win_with_straight_flush = pr.ReadUInt32();
        userDataBO.hightest_win_chip = pr.ReadUInt32();
        userDataBO.equip_charm = pr.ReadUInt16();
        userDataBO.equip_icon = pr.ReadUInt16();
        userDataBO.equip_label = pr.ReadUInt16();
        userDataBO.equip_chip = pr.ReadUInt16();
        userDataBO.ads_buff_exp_expire_date = pr.ReadString();
        userDataBO.ads_buff_exp_current_date = pr.ReadString();
        userDataBO.ads_buff_exp_count = pr.ReadUInt8();
        userDataBO.ads_buff_chip_expire_date = pr.ReadString();
        userDataBO.ads_buff_chip_current_date = pr.ReadString();
        userDataBO.ads_buff_chip_count = pr.ReadUInt8();
        userDataBO.ads_buff_reward_expire_date = pr.ReadString();
        userDataBO.ads_buff_reward_current_date = pr.ReadString();
        userDataBO.ads_buff_reward_count = pr.ReadUInt8();
       

        _gameState.RecvGetUserData(userDataBO);
    }

    /// <summary>
    /// Three fields passed on as-is: a two-byte id, then a start time string and a venue name
    /// string.
    /// </summary>
    void RecvOnJoinLobbyRoom(int packet_id,PacketReader pr)
    {
        int itemid = pr.ReadUInt16();
        string start_time = pr.ReadString();
        string venueName = pr.ReadString();

        _gameState.RecvJoinLobby(itemid, start_time, venueName);
    }
    /// <summary>
    /// group_size is one byte. Each group entry gives a title and a four-byte chip limit and is
    /// appended to roomDataBOList. That list is not created here, so RoomGroupBO must provide it.
    /// </summary>
    void RecvGetRoomGroup(int packet_id, PacketReader pr)
    {
        RoomGroupBO roomGroupBO = new RoomGroupBO();
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();

        // group_size is stored on the object as well as bounding the loop, so the consumer can
        // read the count without measuring the list.
        roomGroupBO.group_size = pr.ReadUInt8();

        for (int i = 0; i < roomGroupBO.group_size; i++)
        {
            gameRoomDataBO = new GameRoomDataBO();

            gameRoomDataBO.title = pr.ReadString();
            gameRoomDataBO.limit_player_chip = pr.ReadUInt32();
            roomGroupBO.roomDataBOList.Add(gameRoomDataBO);
        }

        _gameState.RecvGetRoomGroup(roomGroupBO);
    }
    /// <summary>
    /// The first byte lands in room_id, and a two-byte room count follows. Each room record has
    /// seven fields, and password is a one-byte value here, not a string. roomDataBOList must
    /// already exist on RoomBO, because it is only appended to.
    /// </summary>
    void RecvRoomData(int packet_id, PacketReader pr)
    {
        RoomBO roomBo = new RoomBO();
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();

        roomBo.room_id = pr.ReadUInt8();
        roomBo.size = pr.ReadUInt16();

        for(int i = 0;i <roomBo.size;i++)
        { 
            gameRoomDataBO = new GameRoomDataBO();
        
            gameRoomDataBO.room_id = pr.ReadUInt16();
            gameRoomDataBO.password = pr.ReadUInt8();
            gameRoomDataBO.min_buyin = pr.ReadUInt32();
            gameRoomDataBO.max_buyin = pr.ReadUInt32();
            gameRoomDataBO.min_bet_chip = pr.ReadUInt32();
            gameRoomDataBO.current_player_sitting = pr.ReadUInt8();
            gameRoomDataBO.max_seat = pr.ReadUInt8();
            roomBo.roomDataBOList.Add(gameRoomDataBO);
        }
        _gameState.RecvGetRoomData(roomBo);
    }
    /// <summary>
    /// Reads a two-byte count, then twelve fields per VJ room. is_room_close stays a raw byte
    /// instead of becoming a bool. vjRoomBOList must already exist on VJRoomGroupBO. The whole
    /// result is logged as JSON before it is passed on.
    /// </summary>
    void RecvVJRoomData(int packet_id, PacketReader pr)
    {
        VJRoomGroupBO vjRoomBO = new VJRoomGroupBO();
        VJRoomBO roomVJRoomBO = new VJRoomBO();

        vjRoomBO.size = pr.ReadUInt16();

        for (int i = 0; i < vjRoomBO.size; i++)
        {
            roomVJRoomBO = new VJRoomBO();

            roomVJRoomBO.room_id = pr.ReadUInt16();
            roomVJRoomBO.create_time = pr.ReadString();
            roomVJRoomBO.vj_uid = pr.ReadUInt32();
            roomVJRoomBO.room_pic = pr.ReadString();
            roomVJRoomBO.title = pr.ReadString();
            roomVJRoomBO.min_bet_chip = pr.ReadUInt32();
            roomVJRoomBO.max_bet_chip = pr.ReadUInt32();
            roomVJRoomBO.current_room_view = pr.ReadUInt32();
            roomVJRoomBO.current_room_like = pr.ReadUInt32();
            roomVJRoomBO.room_play_condition = pr.ReadUInt32();
            roomVJRoomBO.room_watch_condition = pr.ReadUInt32();
            roomVJRoomBO.is_room_close = pr.ReadUInt8();
            vjRoomBO.vjRoomBOList.Add(roomVJRoomBO);
        }

        LitJson.JsonData json;
        json = LitJson.JsonMapper.ToJson(vjRoomBO);
        FENRARIXUnityDebug.Log("GET VJ ROOM DATA : " + json);

        _gameState.RecvVJRoomData(vjRoomBO);
    }
    /// <summary>
    /// The count is one byte, so at most 255 products. Both store identifiers, apple_id and
    /// google_id, are read for every product, whatever platform the client runs on.
    /// </summary>
    void RecvGetItemInapperchase(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<InapperchaseBO> inapperchaseBOList = new System.Collections.Generic.List<InapperchaseBO>();
        InapperchaseBO inapperchaseBO;
        int size = pr.ReadUInt8();
        for (int i = 0; i < size;i++ )
        {
            inapperchaseBO = new InapperchaseBO();
            inapperchaseBO.id = pr.ReadUInt16();
            inapperchaseBO.name = pr.ReadString();
            inapperchaseBO.qty = pr.ReadUInt32();
            inapperchaseBO.asset_name = pr.ReadString();
            inapperchaseBO.apple_id = pr.ReadString();
            inapperchaseBO.google_id = pr.ReadString();
            inapperchaseBO.cost = pr.ReadUInt32();
            // Same exact-1 rule as the shop: only a byte of 1 marks a product available.
            inapperchaseBO.is_available = pr.ReadUInt8()==1?true:false;
            inapperchaseBOList.Add(inapperchaseBO);
        }

        LitJson.JsonData json;
        json = LitJson.JsonMapper.ToJson(inapperchaseBOList);
        FENRARIXUnityDebug.Log("GET INAPP SHOP DATA : " + json);

        _gameState.RecvGetInapperchase(inapperchaseBOList);
    }

    /// <summary>
    /// Reads a two-byte count of full achievement records. RecvClaimAchievement reads exactly one
    /// record of this same layout.
    /// </summary>
    void RecvGetAchievement(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<AchievementBO> achievementBOList = new System.Collections.Generic.List<AchievementBO>();

        AchievementBO achievementBO ;

        int size = pr.ReadUInt16();

        for (int i = 0; i < size; i++)
        {
            achievementBO = new AchievementBO();
            achievementBO.id = pr.ReadUInt16();
            achievementBO.assetName = pr.ReadString();
            achievementBO.title = pr.ReadString();
            achievementBO.property = pr.ReadString();
            achievementBO.target = pr.ReadUInt32();
            achievementBO.reward_type = pr.ReadString();
            achievementBO.item_id = pr.ReadUInt16();
            achievementBO.reward_quantity = pr.ReadUInt32();
            achievementBOList.Add(achievementBO);
        }

        _gameState.RecvGetAchievement(achievementBOList);
    }
    /// <summary>
    /// Reads a single record in the same field order as each entry in RecvGetAchievement.
    /// </summary>
    void RecvClaimAchievement(int packet_id, PacketReader pr)
    {
        AchievementBO achievementBO = new AchievementBO();

        achievementBO.id = pr.ReadUInt16();
        achievementBO.assetName = pr.ReadString();
        achievementBO.title = pr.ReadString();
        achievementBO.property = pr.ReadString();
        achievementBO.target = pr.ReadUInt32();
        achievementBO.reward_type = pr.ReadString();
        achievementBO.item_id = pr.ReadUInt16();
        achievementBO.reward_quantity = pr.ReadUInt32();
        _gameState.RecvClaimAchievement(achievementBO);
    }
     /// <summary>
     /// Uses the same inbox record layout as the login and reload loops, including the tail that
     /// exists only for GIFT.
     /// </summary>
     void RecvClaimInbox(int packet_id, PacketReader pr)
    {
        
        InboxBO inboxBO = new InboxBO();
        inboxBO.id = pr.ReadUInt32();
        inboxBO.type = pr.ReadString();
        inboxBO.title = pr.ReadString();
        inboxBO.description = pr.ReadString();
        inboxBO.expire = pr.ReadString();
        if (inboxBO.type == "GIFT")
        {
            inboxBO.giftBO = new GiftBO();
            inboxBO.giftBO.type = pr.ReadString();
            inboxBO.giftBO.reward = pr.ReadUInt16();
            inboxBO.giftBO.qty = pr.ReadUInt32();
        }

        _gameState.RecvClaimInbox(inboxBO);
        
    }
    /// <summary>
    /// Reads two four-byte values, then a two-byte item count. Each item is a two-byte id and a
    /// two-byte amount, with no type or expiry. The type, the minutes value and the list reach the
    /// game state as separate arguments.
    /// </summary>
    void RecvClaimAllinbox(int packet_id, PacketReader pr)
    {
       int _type= pr.ReadUInt32();
       int expire_minute = pr.ReadUInt32();
       int size = pr.ReadUInt16();
       System.Collections.Generic.List<ItemBO> itemBOList = new System.Collections.Generic.List<ItemBO>();
        ItemBO itemBO = new ItemBO();
       for (int i = 0; i < size; i++)
       {
           itemBO = new ItemBO();
           itemBO.item_id = pr.ReadUInt16();
           itemBO.amount = pr.ReadUInt16();
           itemBOList.Add(itemBO);
       }
       _gameState.RecvClaimAllInbox(_type,expire_minute,itemBOList);
    }
     /// <summary>
     /// Decodes a single box result: box id, reward type, one two-byte item id and a four-byte
     /// quantity. The item id becomes the only entry of itemBOList, while the quantity is stored on
     /// the box object, not on that ItemBO.
     /// </summary>
     void RecvUseItembox(int packet_id, PacketReader pr)
    {
        ItemboxBO itemBO = new ItemboxBO();
        ItemBO itemB = new ItemBO();
        itemBO.id = pr.ReadUInt16();
        itemBO.reward_type = pr.ReadString();
        int item_id = pr.ReadUInt16();
        itemBO.itemBOList = new System.Collections.Generic.List<ItemBO>();
        itemB.item_id = item_id;
       
        itemBO.reward_qty = pr.ReadUInt32();
        itemBO.itemBOList.Add(itemB);

        _gameState.RecvUseItembox(itemBO);
    }

    /// <summary>
    /// Two levels of counts, both single bytes: up to 255 boxes, each with up to 255 entries. For
    /// example, temSize 2 with inner sizes 1 and 3 reads a box id, one entry, a second box id, then
    /// three entries. Each entry is a two-byte index, a type string, a two-byte id and a four-byte
    /// amount.
    /// </summary>
    void RecvGetItembox(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<ItemboxBO> list = new System.Collections.Generic.List<ItemboxBO>();
        ItemBO itemBO  = new ItemBO();
        int temSize = pr.ReadUInt8();
        int size = 0;
        for (int j = 0; j < temSize;j++ )
        {
            ItemboxBO pBO = new ItemboxBO ();
            pBO.id = pr.ReadUInt16(); 
            size = pr.ReadUInt8();
            pBO.itemBOList = new System.Collections.Generic.List<ItemBO>();
            for (int i = 0; i < size; i++)
            {
                itemBO = new ItemBO();
                // The index must still be read so the type, id and amount after it line up. It is
                // not stored on the ItemBO.
                int index = pr.ReadUInt16();
                itemBO.type = pr.ReadString();
                itemBO.item_id = pr.ReadUInt16();
                itemBO.amount = pr.ReadUInt32(); 
                pBO.itemBOList.Add(itemBO);
            }
            list.Add(pBO);
        }
       
        _gameState.RecvGetItembox(list);
    }
    /// <summary>
    /// Same nesting and entry layout as RecvGetItembox, with pack_id in place of the box id and
    /// ItempackBO as the container.
    /// </summary>
    void RecvGetItempack(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<ItempackBO> list = new System.Collections.Generic.List<ItempackBO>(); 
        ItempackBO pBO;
         ItemBO itemBO  = new ItemBO();
 
        int temSize = pr.ReadUInt8();
        int size = 0;
        for (int j = 0; j < temSize; j++)
        {
            pBO = new ItempackBO();
            pBO.pack_id = pr.ReadUInt16();
            size = pr.ReadUInt8();
            pBO.itemBOList = new System.Collections.Generic.List<ItemBO>();
            for (int i = 0; i < size; i++)
            {
                itemBO = new ItemBO();
                // Read only to advance past the index, as in RecvGetItembox.
                int index = pr.ReadUInt16();
                itemBO.type = pr.ReadString();
                itemBO.item_id = pr.ReadUInt16();
                itemBO.amount = pr.ReadUInt32();
                pBO.itemBOList.Add(itemBO);
            }
            list.Add(pBO);
        }
    
        _gameState.RecvGetItempack(list);
    }
    /// <summary>
    /// Three strings in fixed order, passed on without parsing.
    /// </summary>
    void RecvGetGameinfo(int packet_id, PacketReader pr)
    {
        string version_ios = pr.ReadString();
        string version_android = pr.ReadString();
        string link_url = pr.ReadString();
        _gameState.RecvGetGameinfo(version_ios, version_android, link_url);
    }
    /// <summary>
    /// Reads a one-byte row count. The reward tail is present only when the flag byte is exactly 1.
    /// For a row with flag 0, the next row's level byte follows at once, so reading the tail every
    /// time would shift all later rows.
    /// </summary>
    void RecvGetExpTable(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<ExpTableBO> expTableBOList = new System.Collections.Generic.List<ExpTableBO>();
        ExpTableBO expTableBO;

        int size = pr.ReadUInt8();

        for (int i = 0; i < size; i++)
        {
            expTableBO = new ExpTableBO();

            expTableBO.level = pr.ReadUInt8();
            expTableBO.exp_require = pr.ReadUInt32();
            expTableBO.haveReward = pr.ReadUInt8() == 1 ? true : false;
            if (expTableBO.haveReward)
            {
                expTableBO.reward_type = pr.ReadString();
               

                expTableBO.item_id = pr.ReadUInt16();
                expTableBO.reward_quanlity = pr.ReadUInt32();
            }


            expTableBOList.Add(expTableBO);
        }

        _gameState.RecvGetExpTable(expTableBOList);
    }

    /// <summary>
    /// Reads a two-byte count. Each entry is a two-byte id, an image path string and a url string.
    /// </summary>
    void RecvGetNews(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<NewsBO> list = new System.Collections.Generic.List<NewsBO>();
        int size = pr.ReadUInt16();
        for (int i = 0; i < size; i++)
        {
            NewsBO newsBO = new NewsBO();
            newsBO.id = pr.ReadUInt16();
            newsBO.imagePath = pr.ReadString();
            newsBO.url = pr.ReadString();
            list.Add(newsBO);
        }
        _gameState.RecvGetNews(list);
    }

    /// <summary>
    /// Builds light UserDataBO entries holding only uid, name, avatar, level and wallet. All other
    /// profile fields stay at their defaults. The list is logged as JSON before it is passed on.
    /// </summary>
    void RecvGetRank(int packet_id, PacketReader pr)
    {
        System.Collections.Generic.List<UserDataBO> list = new System.Collections.Generic.List<UserDataBO>();
        UserDataBO userDataBO = new UserDataBO();
        int size = pr.ReadUInt16();
        for (int i = 0; i < size; i++)
        {
            userDataBO = new UserDataBO();
            userDataBO.uid = pr.ReadUInt16();
            userDataBO.name = pr.ReadString();
            userDataBO.avatar = pr.ReadString();
            userDataBO.level = pr.ReadUInt8();
            userDataBO.wallet = pr.ReadUInt32();
            list.Add(userDataBO);
        }

        LitJson.JsonData json;
        json = LitJson.JsonMapper.ToJson(list);
        FENRARIXUnityDebug.Log("RANK : " + json);
        _gameState.RecvGetRank(list);
    }

    /// <summary>
    /// A reward type string followed by a signed four-byte amount.
    /// </summary>
    void RecvClaimAdsReward(int packet_id, PacketReader pr)
    {
        string reward_type = pr.ReadString();

        int amount = pr.ReadInt32();

        _gameState.RecvClaimAdsReward(reward_type, amount);
    }
    /// <summary>
    /// Success is true only for a status byte of exactly 1. The message is logged inside
    /// MessageData's color markers and passed on with the flag.
    /// </summary>
    void RecvBuyItemInapperchase(int packet_id, PacketReader pr)
    {
        int isSuccess = pr.ReadUInt8();

        bool _isSuccess = isSuccess == 1 ? true : false;
        string msg = pr.ReadString();
        FENRARIXUnityDebug.Log(MessageData.RED_HEX_COLOR + "isSuccess : " + _isSuccess + " message : " + msg + MessageData.END_COLOR);
        _gameState.RecvBuyItemInapperchase(_isSuccess, msg);
    }
    /// <summary>
    /// The status byte, event code and message are passed on without interpretation. The log line
    /// only wraps them in MessageData's color markers.
    /// </summary>
    void RecvNotification(int packet_id, PacketReader pr)
    {
        int notificationStatus = pr.ReadUInt8();
        string eventCode = pr.ReadString();
        string msg = pr.ReadString();

        string tag = MessageData.RED_HEX_COLOR;
        FENRARIXUnityDebug.Log(tag + "ID : " + notificationStatus + " type : " + eventCode + "  msg : " + msg + MessageData.END_COLOR);

        _gameState.RecvNotification(notificationStatus, eventCode, msg);
    }

    /// <summary>
    /// Plain holder for a host and port. The constructor copies both as given, with no checks.
    /// </summary>
    public class Config
    {
        public string host;
        public int port;

        public Config(string h, int p)
        {
            host = h;
            port = p;
        }
    }

    /// <summary>
    /// The values are the wire ids, so each must equal what the server uses. Client requests sit
    /// from 10000 up, server replies from 20000 up, and notifications and broadcasts from 50000 up;
    /// the chunk ids use 10 to 21. The enum is private, so code outside this class cannot name
    /// these ids.
    /// </summary>
    private enum PacketId
    {
        CLS_CHUNK_LENGTH = 10,
        CLS_CHUNK_SEND = 11,

        LCS_CHUNK_LENGTH = 20,
        LCS_CHUNK_SEND = 21,

        //CLIENT
        CLS_PLAYER_PING = 10000,
        CLS_PLAYER_LOGIN = 10001,
        CLS_PLAYER_GET_ROOM_GROUP = 10002,
        CLS_PLAYER_GET_ROOM_LIST = 10003,
        CLS_PLAYER_JOIN_ROOM_FAST = 10004,
        CLS_PLAYER_JOIN_ROOM = 10005,
        CLS_PLAYER_GET_ITEM_SHOP = 10006,
        CLS_PLAYER_BUY_ITEM = 10007,
        CLS_PLAYER_CREATE_NM_ROOM = 10008,
        CLS_PLAYER_CREATE_VJ_ROOM = 10009,
        CLS_PLAYER_RELOAD_OWN_DATA = 10010,
        CLS_PLAYER_GET_DATA_BY_UID = 10011,
        CLS_PLAYER_GET_VJ_ROOM_LIST = 10012,
        CLS_PLAYER_GET_ACHIEVEMENT = 10013,
        CLS_PLAYER_CLAIM_ACHIEVEMENT = 10014,
        CLS_PLAYER_GET_DAILY_REWARD = 10015,
        CLS_PLAYER_CLAIM_DAILY_REWARD = 10016,
        CLS_PLAYER_CLAIM_INBOX = 10018,
        CLS_PLAYER_GET_EXP_TABLE = 10019,
        CLS_PLAYER_USE_ITEM_BOX = 10020,
        CLS_PLAYER_GET_ITEM_BOX = 10021,
        CLS_PLAYER_GET_ITEM_PACK = 10022,
        CLS_PLAYER_GET_INAPP = 10023,
        CLS_PLAYER_GET_GAME_INFO = 10024,
        CLS_PLAYER_CLAIM_ADS_BUFF_EXP = 10025,
        CLS_PLAYER_CLAIM_ADS_BUFF_CHIP = 10026,
        CLS_PLAYER_CLAIM_ADS_REWARD = 10027,
        CLS_PLAYER_EQUIP_ITEM = 10028,
        CLS_PLAYER_USE_ITEM_VIP = 10029,
        CLS_PLAYER_UNEQUIP_ITEM_CHARM = 10030,
        CLS_PLAYER_UNEQUIP_ITEM_ICON = 10031,
        CLS_PLAYER_UNEQUIP_ITEM_LABEL = 10032,
        CLS_PLAYER_UNEQUIP_ITEM_CHIP = 10033,
        CLS_PLAYER_CLAIM_INBOX_ALL = 10034,
        CLS_PLAYER_GET_NEWS = 10035,
        CLS_PLAYER_GET_RANKING = 10036,
        CLS_PLAYER_IN_APP_PURCHASE = 10037,
        //SERVER
        LSC_PLAYER_PING = 20000,
        LSC_PLAYER_LOGGED_IN = 20001,
        /// <summary>
        /// 20038 is out of sequence with the other replies. Ids are matched by value, so their
        /// order in the enum does not matter.
        /// </summary>
        LSC_PLAYER_LOGIN_FAIL = 20038,
        LSC_PLAYER_GET_ROOM_GROUP = 20002,
        LSC_PLAYER_GET_ROOM_LIST = 20003,
        LSC__PLAYER_JOIN_ROOM = 20005,
        LSC_PLAYER_RELOAD_OWN_DATA = 20010,
        LSC_PLAYER_GET_DATA_BY_UID = 20011,
        LSC_PLAYER_GET_VJ_ROOM_LIST = 20012,
        LSC_PLAYER_GET_ITEM_SHOP = 20006,
        LSC_PLAYER_BUY_ITEM = 20007,
        LSC_PLAYER_GET_ACHIEVEMENT = 20013,
        LSC_PLAYER_CLAIM_ACHIEVEMENT = 20025,
        LSC_PLAYER_GET_DAILY_REWARD = 20015,
        LSC_PLAYER_CLAIM_DAILY_REWARD = 20016,
        LSC_PLAYER_CLAIM_INBOX = 20018,
        LSC_PLAYER_GET_EXP_TABLE = 20019,
        LSC_PLAYER_USE_ITEM_BOX = 20020,
        LSC_PLAYER_GET_ITEM_BOX = 20021,
        LSC_PLAYER_GET_ITEM_PACK = 20022,
        LSC_PLAYER_GET_INAPP = 20023,
        LSC_PLAYER_GET_GAME_INFO = 20024,
        LSC_PLAYER_CLAIM_ADS_REWARD = 20027,
        LSC_PLAYER_CLAIM_INBOX_ALL = 20034,
        LSC_PLAYER_GET_NEWS = 20035,
        LSC_PLAYER_GET_RANKING = 20036,
        LSC_PLAYER_INAPP_PURCHASE_RESPONSE = 20037,

        /// <summary>
        /// Notifications use a separate range. LSC_CLIENT_NOTIFICATION is routed to
        /// RecvNotification.
        /// </summary>
        LSC_CLIENT_NOTIFICATION = 50000,
        LSC_SERVER_BROADCAST = 50001,
    }
}

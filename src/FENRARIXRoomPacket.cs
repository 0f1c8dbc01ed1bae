using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using Random = System.Random;
using LitJson;
/// <summary>
/// Room-server protocol for one game room: the Request methods write packets, and the Recv methods
/// parse replies in strict wire order and hand the resulting objects to the room's game state.
/// </summary>
class FENRARIXRoomPacket : PacketManager {

    FENRARIXGameRoomState _gameState;
    public class Config
    {
        public Config(string h, int p)
        {
            host = h;
            port = p;
        }
        public string host;
        public int port;
    }

    /// <summary>
    /// The mapping must be set up at construction so replies that arrive as soon as the socket
    /// connects already have handlers.
    /// </summary>
    public FENRARIXRoomPacket(FENRARIXGameRoomState gameState)
    {
        _gameState = gameState;
        PacketMapper();
    }
    
    /// <summary>
    /// Connection events are passed straight through to the game state.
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
    /// Binds each server reply id to its reader. Reply ids with no entry here (for example
    /// logged-in, call-card, AI, broadcast) are not handled by this class.
    /// </summary>
    void PacketMapper()
    {
        _Mapper[(int)PacketId.RSC_PLAYER_JOIN_ROOM] = new RecvCallback(RecvJoinRoom);
        _Mapper[(int)PacketId.RSC_PLAYER_RELOAD_OWN_DATA] = new RecvCallback(RecvGetMyUserData);
        _Mapper[(int)PacketId.RSC_PLAYER_GET_DATA_BY_UID] = new RecvCallback(RecvGetUserData);
        _Mapper[(int)PacketId.RSC_PLAYER_PLAY_ROULETTE] = new RecvCallback(RecvWheelofFortune);
        _Mapper[(int)PacketId.RSC_PLAYER_GET_ITEM_SHOP] = new RecvCallback(RecvGetShopData);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_STATE] = new RecvCallback(RecvRoomGameState);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_START_UPDATE] = new RecvCallback(RecvRoomUpdatePlayerInGame);
        _Mapper[(int)PacketId.RSC_ROOM_PLAYER_FIRST_DRAW_CARD] = new RecvCallback(RecvRoomFirstDraw);
        _Mapper[(int)PacketId.RSC_ROOM_PLAYER_SECOND_DRAW_CARD] = new RecvCallback(RecvRoomSecondDraw);
        _Mapper[(int)PacketId.RSC_ROOM_PLAYER_PASS] = new RecvCallback(RecvRoomPassCard);
        _Mapper[(int)PacketId.RSC_PLAYER_PING_SUCCESS] = new RecvCallback(RecvPingSuccess);
        _Mapper[(int)PacketId.RSC_PLAYER_SIT] = new RecvCallback(RecvPlayerSit);
        _Mapper[(int)PacketId.RSC_PLAYER_STANDUP] = new RecvCallback(RecvStandUp);
        _Mapper[(int)PacketId.RSC_PLAYER_CHAT] = new RecvCallback(RecvChatRoom);
        _Mapper[(int)PacketId.RSC_PLAYER_LEAVE_ROOM] = new RecvCallback(RecvLeaveRoom);
        _Mapper[(int)PacketId.RSC_ROOM_OTHER_PLAYER_LEAVE] = new RecvCallback(RecvRoomOtherPlayerLeave);
        _Mapper[(int)PacketId.RSC_ROOM_CURRENT_POSITION] = new RecvCallback(RecvRoomCurrentPos);
        _Mapper[(int)PacketId.RSC_ROOM_PLAYER_PLAYING] = new RecvCallback(RecvRoomPlayerPlaying);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_COUNTDOWN_WAIT_START] = new RecvCallback(RecvCountdownWaitStart);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_COUNTDOWN_BET_CHIP] = new RecvCallback(RecvCountdownStartGame);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_COUNTDOWN_CALL_CARD] = new RecvCallback(RecvCountdownCallCard);
        _Mapper[(int)PacketId.RSC_ROOM_OTHER_PLAYER_SIT] = new RecvCallback(RecvRoomOtherPlayerSit);
        _Mapper[(int)PacketId.RSC_ROOM_OTHER_PLAYER_STANDUP] = new RecvCallback(RecvRoomOtherPlayerStand);
        _Mapper[(int)PacketId.RSC_ROOM_PLAYER_BET_CHIP] = new RecvCallback(RecvBetChip);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_WAIT_VJ_SUMMARY_TOTAL] = new RecvCallback(RecvWaitVJSummaryTotal);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_SHOW_SUMMARY_TOTAL] = new RecvCallback(RecvGameAlreadySummaryTotal);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_RESULT] = new RecvCallback(RecvRoomGameResult);
        _Mapper[(int)PacketId.RSC_PLAYER_BUY_ITEM_THROW_ACTION] = new RecvCallback(RecvThrowAction);
        _Mapper[(int)PacketId.RSC_PLAYER_BUY_ITEM_THROW_EQUIP] = new RecvCallback(RecvThrowCharm);
        _Mapper[(int)PacketId.RSC_PLAYER_BUY_ITEM_GIFT_VJ] = new RecvCallback(RecvThrowGift);
        _Mapper[(int)PacketId.RSC_PLAYER_CHANGE_ITEM] = new RecvCallback(RecvChangeItem);
        _Mapper[(int)PacketId.RSC_DESTROY_ROOM] = new RecvCallback(RecvDestroyRoom);
        _Mapper[(int)PacketId.RSC_POPUP_AUTO_BUY] = new RecvCallback(RecvPopupAutoBuy);
        _Mapper[(int)PacketId.RSC_PLAYER_AUTO_BUY] = new RecvCallback(RecvPlayerAutoBuy);
        _Mapper[(int)PacketId.RSC_PLAYER_IN_APP_PURCHASE_RESPONSE] = new RecvCallback(RecvBuyItemInapperchase);
        _Mapper[(int)PacketId.RSC_ROOM_SAY_OK] = new RecvCallback(RecvConfirmSayOK);
        _Mapper[(int)PacketId.RSC_PLAYER_JOIN_ROOM_VJ] = new RecvCallback(RecvJoinPlayVJRoom);
        _Mapper[(int)PacketId.RSC_PLAYER_GET_ROOM_VJ_USER_DATA] = new RecvCallback(RecvGetVJUseData);
        _Mapper[(int)PacketId.RSC_PLAYER_FAVORITE] = new RecvCallback(RecvFollowVJ);
        _Mapper[(int)PacketId.RSC_PLAYER_GET_ROOM_VJ_DETAIL] = new RecvCallback(RecvGetVJRoomDetail);
        _Mapper[(int)PacketId.RSC_ROOM_VJ_STATUS_PANEL] = new RecvCallback(RecvVJRoomStatusPanel);
        _Mapper[(int)PacketId.RSC_ROOM_OTHER_PLAYER_SIT_VJ] = new RecvCallback(RecvVJRoomOtherPlayerSit);
        _Mapper[(int)PacketId.RSC_PLAYER_QUEUE] = new RecvCallback(RecvRequestQueue);
        _Mapper[(int)PacketId.RSC_UPDATE_QUEUE] = new RecvCallback(RecvUpdateQueue);
        _Mapper[(int)PacketId.RSC_VJ_OPEN_CLOSE_QUEUE] = new RecvCallback(RecvOpenAndCloseQueue);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_START_UPDATE_VJ] = new RecvCallback(RecvRoomUpdateVJInGame);
        _Mapper[(int)PacketId.RSC_ROOM_GAME_RESULT_VJ] = new RecvCallback(RecvRoomGameResultVJ);
        _Mapper[(int)PacketId.RSC_PLAYER_VJ_DESTROY_ROOM] = new RecvCallback(RecvVJShutdownRoom);
        _Mapper[(int)PacketId.RSC_ROOM_VJ_RESULT] = new RecvCallback(RecvVJTotalShutdownRoom);
        _Mapper[(int)PacketId.RSC_CLIENT_NOTIFICATION] = new RecvCallback(RecvNotification);
    }

    #region ENUM PACKET ID

    /// <summary>
    /// Client-to-server ids start with CRS/CLS and server-to-client ids with RSC. The values must
    /// match the server exactly, and the order of the entries here has no effect.
    /// </summary>
    enum PacketId
    {
        CRS_PLAYER_PING = 30000,
        CRS_PLAYER_LOGIN = 30001,
        CRS_PLAYER_JOIN_ROOM = 30002,
        CRS_PLAYER_RELOAD_OWN_DATA = 30003,
        CRS_PLAYER_GET_DATA_BY_UID = 30004,
        CRS_PLAYER_GET_ITEM_SHOP = 30005,
        CRS_PLAYER_BUY_ITEM = 30006,
        CRS_PLAYER_BUY_ITEM_THROW_ACTION = 30007,
        CRS_PLAYER_BUY_ITEM_THROW_EQUIP = 30008,
        CRS_PLAYER_BUY_ITEM_GIFT_VJ = 30015,
        CLS_PLAYER_AUTO_BUY = 30016,
        CRS_PLAYER_IN_APP_PURCHASE = 30037,
        CRS_PLAYER_SIT = 30009,
        CRS_PLAYER_STANDUP = 30010,
        CRS_PLAYER_LEAVE_ROOM = 30011,
        CRS_PLAYER_CHAT = 30012,
        CRS_PLAYER_BET_CHIP = 30013,
        CRS_PLAYER_CALL_CARD = 30014,
        CRS_PLAYER_VJ_SUMMARY_TOTAL = 45013,
        CRS_PLAYER_VJ_AUTO_SUMMARY = 45014,
        CRS_PLAYER_QUEUE = 45000,
        CRS_PLAYER_VJ_OPEN_CLOSE_ROOM = 45001,
        CRS_PLAYER_VJ_START_STOP_ROUND = 45002,
        CRS_PLAYER_LIKE_VJ = 45003,
        CRS_PLAYER_FAVORITE = 45004,
        CRS_PLAYER_PLAY_ROULETTE = 45005,
        CRS_PLAYER_VJ_DESTROY_ROOM = 45011,
        CRS_PLAYER_VJ_OPEN_CLOSE_QUEUE = 45012,
        CRS_PLAYER_GET_ROOM_VJ_DETAIL = 45018,
        CRS_PLAYER_EQUIP_ITEM = 45019,
        CRS_PLAYER_UNEQUIP_ITEM_CHARM = 45020,
        CRS_PLAYER_UNEQUIP_ITEM_ICON = 45021,
        CRS_PLAYER_UNEQUIP_ITEM_LABEL = 45022,
        CRS_PLAYER_UNEQUIP_ITEM_CHIP = 45023,
        CRS_PLAYER_GET_ROOM_VJ_USER_DATA = 45024,
        CRS_SAY_OK = 60000,

        RSC_PLAYER_PING_SUCCESS = 40000,
        RSC_PLAYER_LOGGED_IN = 40001,
        RSC_PLAYER_JOIN_ROOM = 40002,
        RSC_PLAYER_RELOAD_OWN_DATA = 40003,
        RSC_PLAYER_GET_DATA_BY_UID = 40004,
        RSC_PLAYER_GET_ITEM_SHOP = 40005,
        RSC_PlAYER_BUY_ITEM = 40006,
        RSC_PLAYER_BUY_ITEM_THROW_ACTION = 40007,
        RSC_PLAYER_BUY_ITEM_THROW_EQUIP = 40008,
        RSC_PLAYER_BUY_ITEM_GIFT_VJ = 46004,
        RSC_PLAYER_SIT = 40009,
        RSC_PLAYER_STANDUP = 40010,
        RSC_PLAYER_LEAVE_ROOM = 40011,
        RSC_PLAYER_CHAT = 40012,
        RSC_PLAYER_BET_CHIP = 40013,
        RSC_PLAYER_CALL_CARD = 40014,
        RSC_ROOM_GAME_START_UPDATE = 40015,
        RSC_ROOM_PLAYER_FIRST_DRAW_CARD = 40016,
        RSC_ROOM_PLAYER_SECOND_DRAW_CARD = 40017,
        RSC_ROOM_OTHER_PLAYER_SIT = 40018,
        RSC_ROOM_OTHER_PLAYER_STANDUP = 40019,
        RSC_ROOM_OTHER_PLAYER_LEAVE = 40020,
        RSC_ROOM_OTHER_PLAYER_IS_AI = 40021,
        RSC_ROOM_CURRENT_POSITION = 40022,
        RSC_ROOM_GAME_STATE = 40023,
        RSC_ROOM_PLAYER_BET_CHIP = 40024,
        RSC_ROOM_GAME_RESULT = 40025,
        RSC_ROOM_GAME_RESULT_VJ = 46013,
        RSC_ROOM_GAME_WAIT_VJ_SUMMARY_TOTAL = 40033,
        RSC_ROOM_GAME_SHOW_SUMMARY_TOTAL = 40034,
        RSC_ROOM_GAME_COUNTDOWN_WAIT_START = 40026,
        RSC_ROOM_GAME_COUNTDOWN_BET_CHIP = 40027,
        RSC_ROOM_GAME_COUNTDOWN_CALL_CARD = 40028,
        RSC_ROOM_PLAYER_PLAYING = 40029,
        RSC_PLAYER_CHANGE_ITEM = 40030,
        RSC_ROOM_PLAYER_PASS = 40031,
        RSC_DESTROY_ROOM = 40032,
        RSC_POPUP_AUTO_BUY = 40035,
        RSC_PLAYER_AUTO_BUY = 40036,
        RSC_PLAYER_IN_APP_PURCHASE_RESPONSE = 40037,

        RSC_PLAYER_QUEUE = 46001,
        RSC_UPDATE_QUEUE = 46002,
        RSC_PLAYER_JOIN_ROOM_VJ = 46003,
        RSC_PLAYER_PLAY_ROULETTE = 46005,
        RSC_ROOM_GAME_START_UPDATE_VJ = 46006,
        RSC_VJ_OPEN_CLOSE_QUEUE = 46007,
        RSC_PLAYER_VJ_DESTROY_ROOM = 46011,
        RSC_ROOM_VJ_STATUS_PANEL = 46012,
        RSC_PLAYER_FAVORITE = 46014,
        RSC_ROOM_OTHER_PLAYER_SIT_VJ = 46016,
        RSC_PLAYER_GET_ROOM_VJ_DETAIL = 46018,
        RSC_PLAYER_GET_ROOM_VJ_USER_DATA = 46019,
        RSC_ROOM_VJ_RESULT = 46020,
        RSC_ROOM_SAY_OK = 60001,
        RSC_CLIENT_NOTIFICATION = 50000,
        RSC_SERVER_BROADCAST = 50001,
    }

    #endregion ENUM PACKET ID

    #region REQUEST

    /// <summary>
    /// Request
    /// int16 Room ID
    /// </summary>
    /// <param name="roomd_id"></param>
    public void RequestJoinRoom(int roomd_id)
    {
        // The room id is sent as UInt16, so ids above 65535 do not fit.
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_JOIN_ROOM);
        p.WriteUInt16(roomd_id);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Get my user data
    /// </summary>
    public void RequestGetMyUserData()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_RELOAD_OWN_DATA);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Get user data
    /// </summary>
    public void RequestGetUserData(int uid)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_GET_DATA_BY_UID);
        p.WriteUInt32(uid);
        EndSend();
    }
    /// <summary>
    /// Request
    /// String accountId
    /// Uint8 accounttype
    /// String name
    /// Uint8 sex
    /// String avatar
    /// String birthday
    /// Uint8 platform
    /// Uint16 room_id
    /// String password
    /// </summary>
    public void RequestLoginRoomServer(string acountID ,int accountType,string name,int sex,string avatar_string,string birthday,int platform,int room_id,string password)
    {
        // Logs the login fields except the password.
        FENRARIXUnityDebug.Log("acountID : "+acountID+" accountType : "+accountType+" name : "+name+" sex : "+sex+" avatar_string : "+avatar_string+" platform : "+platform+" room_id : "+room_id);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_LOGIN);
        p.WriteString(acountID);
        p.WriteUInt8(accountType);
        p.WriteString(name);
        p.WriteUInt8(sex);
        p.WriteString(avatar_string);
        p.WriteString(birthday);
        p.WriteUInt8(platform);
        // The room id is sent as UInt16, the same as in RequestJoinRoom.
        p.WriteUInt16(room_id);
        p.WriteString(password);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Get shop data
    /// </summary>
    public void RequestGetShopData()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_GET_ITEM_SHOP);
        EndSend();
    }
    public void RequestSpinWheelofFortune()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_PLAY_ROULETTE);
        EndSend();
    }

    /// <summary>
    /// Request
    /// Uint16 item_id
    /// Uint32 uid
    /// Uint16 amount
    /// </summary>
    /// <param name="item_id"></param>
    /// <param name="uid"></param>
    /// <param name="amount"></param>
    public void RequestThrowAction(int item_id, int uid, int amount)
    {
        FENRARIXUnityDebug.Log("RequestGiftAction item id : "+ item_id +"  uid : "+ uid +" amount : "+amount);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_BUY_ITEM_THROW_ACTION);
        p.WriteUInt16(item_id);
        p.WriteUInt32(uid);
        p.WriteUInt16(amount);
        EndSend();
    }

    /// <summary>
    /// Request
    /// uint8 consumable item type 1 = chip 2 = gold 3 = inapperchase
    /// uint8 currency type 1 = chip 2 = gold
    /// uint16 item id 
    /// </summary>
    /// <param name="condition_type"></param>
    /// <param name="item_id"></param>
    public void RequestAutoBuy(int condition_type , int currency_type , int item_id,string inappurchase_json = "")
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CLS_PLAYER_AUTO_BUY);
        p.WriteUInt8(condition_type);
        p.WriteUInt8(currency_type);
        p.WriteUInt16(item_id);
        EndSend();
    }

    /// <summary>
    /// Request
    /// uint8 platform_type
    /// uint16 product_id
    /// string json 
    /// </summary>
    public void RequestBuyItemInapp(int platform_type , int product_id,string payload)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_IN_APP_PURCHASE);
        p.WriteUInt8(platform_type);
        p.WriteUInt16(product_id);
        p.WriteString(payload);
        EndSend();
    }

    /// <summary>
    /// request
    /// use for throw icon string
    /// Uint16 item_id
    /// Uint32 uid
    /// </summary>
    /// <param name="item_id"></param>
    /// <param name="uid"></param>
    public void RequestCharm(int item_id, int uid)
    {
        FENRARIXUnityDebug.Log("Request CHARM item id : " + item_id + "  uid : " + uid );
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_BUY_ITEM_THROW_EQUIP);
        p.WriteUInt16(item_id);
        p.WriteUInt32(uid);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Uint16 item id 
    /// by shop
    /// </summary>
    /// <param name="item_id"></param>
    public void RequestEquipItem(int item_id)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_EQUIP_ITEM);
        p.WriteUInt16(item_id);
        EndSend();
    }
    /// <summary>
    /// Request
    /// No data.
    /// By item type Eqiupped Bubble = 1 means Speech Bubble
    /// </summary>
    /// <param name="item_type"></param>
    public void RequestUnequip(int item_type)
    {
        // Only item type 1 sends anything; any other type is silently ignored.
        switch(item_type)
        {
            case 1:
                PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_UNEQUIP_ITEM_CHARM);
                EndSend();
                break;
        }
    }
    /// <summary>
    /// Request
    /// Uint16 item id
    /// Uint8 quantity
    /// </summary>
    public void RequestThrowGift(int item_id , int qty)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_BUY_ITEM_GIFT_VJ);
        p.WriteUInt16(item_id);
        // Quantity is one byte, so 0 to 255.
        p.WriteUInt8(qty);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Uint16 item_id
    /// </summary>
    /// <param name="item_id"></param>
    public void RequestBuyItem(int item_id)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_BUY_ITEM);
        p.WriteUInt16(item_id);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Update RECEIVE 40013
    /// Uint32 bet_chip
    /// </summary>
    /// <param name="bet_chip"></param>
    public void RequestBetChip(int bet_chip)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_BET_CHIP);
        // The bet is a UInt32.
        p.WriteUInt32(bet_chip);
        EndSend();

    }
    /// <summary>
    /// Request
    /// Update RECEIVE 40014
    /// Uin8 1 is call card
    /// </summary>
    public void RequestCallCard()
    {
        // The call-card packet also serves for passing: 1 means call and 0 means pass.
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_CALL_CARD);
        p.WriteUInt8(1);
        EndSend();
    }
    public void RequestPassTurn()
    {
        // Passing reuses the call-card packet id with value 0.
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_CALL_CARD);
        p.WriteUInt8(0); 
        EndSend();
    }
    /// <summary>
    /// Request packet 30009
    /// Uint8 chairNumberIndex [0,1,2,3,4,5,6,7]
    /// int32 buyin number of chip
    /// </summary>
    /// <param name="chairNumber"></param>
    public void RequestSit(int chairNumber, int buyin)
    {
        // The caller passes a 1-based chair number, but the wire wants a 0-based index; for
        // example, chair 3 is sent as 2. Passing 0 here gives -1, which is out of range for a
        // UInt8.
        chairNumber --;
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_SIT);
        p.WriteUInt8(chairNumber);
        // Buy-in is a signed Int32, unlike the unsigned chip fields.
        p.WriteInt32(buyin);
        EndSend();
    }
    /// <summary>
    /// Request
    /// chat string
    /// </summary>
    /// <param name="message"></param>
    public void RequestChat(string message)
    {

        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_CHAT);
        p.WriteString(message);
        EndSend();
    }
    public void RequestStandUP()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_STANDUP);
        EndSend();
    }

    /// <summary>
    /// Request
    /// use for open close dealer dashboard
    /// uint8 0||1 close||open
    /// </summary>
    public void RequestOpenCloseVJRoom(int condition)
    {
        FENRARIXUnityDebug.Log("RequestOpenCloseVJRoom : "+condition);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_VJ_OPEN_CLOSE_ROOM);
        p.WriteUInt8(condition);
        EndSend();
    }
    /// <summary>
    /// Request
    /// 1 = start
    /// O = stop 
    /// </summary>
    /// <param name="value"></param>
    public void RequestStartAndStopVJGame(int value)
    {
        FENRARIXUnityDebug.Log("RequestStartAndStopVJGame "+ value);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_VJ_START_STOP_ROUND);
        p.WriteUInt8(value);
        EndSend();
    }
    /// <summary>
    /// Request
    /// uint8 Condition
    /// 0 = not summary
    /// 1 = summary
    /// </summary>
    /// <param name="value"></param>
    public void RequestVJAutoSummary(int value)
    {
        FENRARIXUnityDebug.Log("RequestVJAutoSummary " + value);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_VJ_AUTO_SUMMARY);
        p.WriteUInt8(value);
        EndSend();
    }
    /// <summary>
    /// request
    /// not recieve
    /// </summary>
    public void RequestVJSummaryTotal()
    {
        FENRARIXUnityDebug.Log("REQUEST :  RequestVJSummaryTotal" ,Color.cyan);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_VJ_SUMMARY_TOTAL);
        EndSend();
    }
    /// <summary>
    /// Request
    /// uint8 0 = close queue
    /// uint8 1 open queue
    /// </summary>
    /// <param name="value"></param>
    public void RequestOpenAndCloseJoinQueue(int value)
    {
        FENRARIXUnityDebug.Log("Request Open and Close Queue "+ value);
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_VJ_OPEN_CLOSE_QUEUE);
        p.WriteUInt8(value);
        EndSend();
    }
    /// <summary>
    /// Request
    /// no data 
    /// </summary>
    public void RequestVJRoomDetail()
    {
        FENRARIXUnityDebug.Log("CRS_PLAYER_GET_ROOM_VJ_DETAIL");
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_GET_ROOM_VJ_DETAIL);
        EndSend();
    }
    /// <summary>
    /// Request
    /// Packet designate to request queue , it will send back to only source client if success
    /// Title : Enter Queue
    /// </summary>
    public void RequestQueue()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_QUEUE);
        EndSend();
    }
    /// <summary>
    /// Request
    /// No Data
    /// </summary>
    public void RequestLikeVJ()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_LIKE_VJ);
        EndSend();
    }
    /// <summary>
    /// Request
    /// uint32 uid
    /// uint8 1 flollow
    /// uint8 2 unflollow
    /// </summary>
    public void RequestFollowVJ(int uid , bool request_follow)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_FAVORITE);
        p.WriteUInt32(uid);
        // On the wire, 1 means follow and 2 means unfollow; 0 is never sent.
        int value = request_follow ? 1 : 2;
        p.WriteUInt8(value);
        EndSend();
    }
    /// <summary>
    /// Request
    /// No Data
    /// </summary>
    public void RequestDestroyVJRoom()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_VJ_DESTROY_ROOM);
        EndSend();
    }
    /// <summary>
    /// request
    /// uint32 uid
    /// </summary>
    /// <param name="vj_uid"></param>
    public void RequestGetVJUserData(int vj_uid)
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_PLAYER_GET_ROOM_VJ_USER_DATA);
        p.WriteUInt32(vj_uid);
        EndSend();
    }
    /// <summary>
    /// Request
    /// no data
    /// </summary>
    public void RequestConfirmSayOK()
    {
        PacketWriter p = BeginSend((int)FENRARIXRoomPacket.PacketId.CRS_SAY_OK);
        EndSend();
    }
    #endregion  REQUEST

    #region RECIEVE 
    /// <summary>
    /// Receive
    /// Uint32 uid
    /// Uint8 user_type : normal user = 1 vj = 2 admin = 3
    /// String Name
    /// Uint8 sex
    /// String Avatar
    /// Uint8 platform
    /// Uint8 is_vip
    /// String vip_expire_date
    /// Int32 vj_wallet
    /// Uint32 vj_gold
    /// Uint32 wallet
    /// Uint32 highest_chip
    /// Uint32 gold
    /// Uint8 Level
    /// Uint16 current_exp
    /// String first_login
    /// String latest_login
    /// String last_dialy_reward
    /// Uint16 dialy_reward_stack
    /// Uint32 login_count
    /// Uint8 is_tutorial
    /// Uint8 is_online
    /// Uint32 total_game
    /// Uint32 total_dealer
    /// Uint32 total_game_vj
    /// Uint32 total_win
    /// Uint32 total_win_vj
    /// Uint32 win_with_p9
    /// Uint32 win_with_p8
    /// Uint32 win_with_3kind
    /// Uint32 win_with_royal
    /// Uint32 win_with_straight
    /// Uint32 win_with_straight_flush
    /// Uint32 hightest_win_chip
    /// Uint16 equip_charm
    /// Uint16 equip_icon
    /// Uint16 equip_label
    /// Uint16 equip_chip
    /// String ads_buff_exp_expire_date
    /// String ads_buff_exp_current_date
    /// Uint8 ads_buff_exp_count
    /// String ads_buff_chip_expire_date
    /// String ads_buff_chip_current_date
    /// Uint8 ads_buff_chip_count
    /// String ads_buff_reward_expire_date
    /// String ads_buff_reward_current_date
    /// Uint8 ads_buff_reward_count
    /// Uint32 sum_view_vj
    /// Uint32 sum_like_vj
    /// Uint32 sum_follow_vj
    /// Uint16 favorite_length
    /// --> repeat
    ///Uint32 favorite_uid
    /// //repeat
    /// Uint16 item_length
    /// --> repeat
    ///Uint16 item_id
    ///Uint16 amount
    ///String expire_date
    /// --> repeat
    /// Uint16 achievements_length
    /// --> repeat
    ///Uint16 achievement_id
    /// --> repeat
    /// Uint16 inbox_length
    /// --> repeat
    ///Uint32 id
    ///String type
    ///String title
    ///String description
    ///String expire
    ///if type is GIFT : String gift_type , Uint16 reward , Uint32 qty
    /// --> repeat
    /// </summary>
    /// <param name="PacketId"></param>
    /// <param name="pr"></param>
    void RecvGetMyUserData(int PacketId, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.uid = pr.ReadUInt32(); 
        _userDataBO.user_type = pr.ReadUInt8(); 
        _userDataBO.name = pr.ReadString();
        _userDataBO.sex = pr.ReadUInt8(); 
        _userDataBO.avatar = pr.ReadString();
        _userDataBO.platform = pr.ReadUInt8(); 
        _userDataBO.is_vip = pr.ReadUInt8(); 
        _userDataBO.vip_expire_date = pr.ReadString(); 
        // vj_wallet is signed in the own-data packet but read unsigned in RecvGetUserData; the two
        // layouts differ here.
        _userDataBO.vj_wallet = pr.ReadInt32(); 
        _userDataBO.vj_gold = pr.ReadUInt32(); 
        _userDataBO.wallet = pr.ReadUInt32(); 
        _userDataBO.highest_chip = pr.ReadUInt32(); 
        _userDataBO.gold = pr.ReadUInt32(); 
        _userDataBO.level = pr.ReadUInt8(); 
        _userDataBO.current_exp = pr.ReadUInt16(); 
        _userDataBO.first_login = pr.ReadString();
        _userDataBO.latest_login = pr.ReadString(); 
        _userDataBO.last_dialy_reward = pr.ReadString(); 
        _userDataBO.dialy_reward_stack = pr.ReadUInt16(); 
        _userDataBO.login_count = pr.ReadUInt32(); 
        _userDataBO.is_tutorial = pr.ReadUInt8() == 1 ? true : false; 
        _userDataBO.is_online = pr.ReadUInt8() == 1 ? true : false; 
        _userDataBO.total_game = pr.ReadUInt32(); 
        _userDataBO.total_dealer = pr.ReadUInt32(); 
        _userDataBO.total_game_vj = pr.ReadUInt32(); 
        _userDataBO.total_win = pr.ReadUInt32(); 
        _userDataBO.total_win_vj = pr.ReadUInt32(); 
        _userDataBO.win_with_p9 = pr.ReadUInt32(); 
        _userDataBO.win_with_p8 = pr.ReadUInt32(); 
        _userDataBO.win_with_3kind = pr.ReadUInt32(); 
        _userDataBO.win_with_royal = pr.ReadUInt32(); 
        _userDataBO.win_with_straight = pr.ReadUInt32(); 
        _userDataBO.win_with_straight_flush = pr.ReadUInt32(); 
        _userDataBO.hightest_win_chip = pr.ReadUInt32(); 
        _userDataBO.equip_charm = pr.ReadUInt16();
        _userDataBO.equip_icon = pr.ReadUInt16();
        _userDataBO.equip_label = pr.ReadUInt16();
        _userDataBO.equip_chip = pr.ReadUInt16(); 
        _userDataBO.ads_buff_exp_expire_date = pr.ReadString(); 
        _userDataBO.ads_buff_exp_current_date = pr.ReadString(); 
        _userDataBO.ads_buff_exp_count = pr.ReadUInt8(); 
        _userDataBO.ads_buff_chip_expire_date = pr.ReadString(); 
        _userDataBO.ads_buff_chip_current_date = pr.ReadString(); 
        _userDataBO.ads_buff_chip_count = pr.ReadUInt8(); 
        _userDataBO.ads_buff_reward_expire_date = pr.ReadString(); 
        _userDataBO.ads_buff_reward_current_date = pr.ReadString(); 
        _userDataBO.ads_buff_reward_count = pr.ReadUInt8(); 
        _userDataBO.sum_view_vj = pr.ReadUInt32(); 
        _userDataBO.sum_like_vj = pr.ReadUInt32(); 
        _userDataBO.sum_follow_vj = pr.ReadUInt32();
        _userDataBO.favorite_length = pr.ReadUInt16();
        _userDataBO.favorite_uidList = new List<int>();
        // favorite_length drives the loop; a length of 0 still leaves an empty list rather than
        // null.
        for (int i = 0 ; i < _userDataBO.favorite_length ; i ++)
        {
            _userDataBO.favorite_uidList.Add(pr.ReadUInt32());
        }
        // The owned items are kept in a separate list and passed beside the user data, not stored
        // on it.
        int item_length = pr.ReadUInt16();
        List<ItemBO> itemBOList = new List<ItemBO>();
        ItemBO itemBO = new ItemBO();
        for(int i  = 0 ; i < item_length ; i ++)
        {
            itemBO = new ItemBO();  
            itemBO.item_id = pr.ReadUInt16();
            itemBO.amount = pr.ReadUInt16();
            itemBO.expire_date = pr.ReadString();
            itemBOList.Add(itemBO);
        }

        int achievements_length = pr.ReadUInt16();
        _userDataBO.achievements = new List<AchievementBO>();
        AchievementBO achievementBO;
        for(int i = 0 ; i< achievements_length ; i ++)
        {
            achievementBO = new AchievementBO();
            achievementBO.id = pr.ReadUInt16();
            _userDataBO.achievements.Add(achievementBO);
        }

        int inbox_length = pr.ReadUInt16();
        _userDataBO.inboxs = new List<InboxBO>();
        InboxBO inboxBO;
        for(int i = 0 ; i < inbox_length ; i ++)
        {
            inboxBO = new InboxBO();
            inboxBO.id = pr.ReadUInt32();
            inboxBO.type = pr.ReadString();
            inboxBO.title = pr.ReadString();
            inboxBO.description = pr.ReadString();
            inboxBO.expire = pr.ReadString();
            // Only inbox entries whose type is exactly "GIFT" (case-sensitive) carry the extra
            // gift fields; any other type is followed directly by the next entry.
            if(inboxBO.type == "GIFT")
            {
                inboxBO.giftBO = new GiftBO();
                inboxBO.giftBO.type = pr.ReadString();
                inboxBO.giftBO.reward = pr.ReadUInt16();
                inboxBO.giftBO.qty = pr.ReadUInt32();
            }
            _userDataBO.inboxs.Add(inboxBO);
        }
        JsonData friend = JsonMapper.ToJson(_userDataBO);
        _gameState.RecvGetMyUserData(_userDataBO , itemBOList);
    }
    /// <summary>
    /// Receive
    /// Uint32 uid
    /// Uint8 user_type : normal user = 1 vj = 2 admin = 3
    /// String Name
    /// Uint8 sex
    /// String Avatar
    /// Uint8 platform
    /// Uint8 is_vip
    /// String vip_expire_date
    /// Uint32 vj_wallet
    /// Uint32 vj_gold
    /// Uint32 wallet
    /// Uint32 highest_chip
    /// Uint32 gold
    /// Uint8 Level
    /// Uint16 current_exp
    /// String first_login
    /// String latest_login
    /// String last_dialy_reward
    /// Uint16 dialy_reward_stack
    /// Uint32 login_count
    /// Uint8 is_tutorial
    /// Uint8 is_online
    /// Uint32 total_game
    /// Uint32 total_dealer
    /// Uint32 total_game_vj
    /// Uint32 total_win
    /// Uint32 total_win_vj
    /// Uint32 win_with_p9
    /// Uint32 win_with_p8
    /// Uint32 win_with_3kind
    /// Uint32 win_with_royal
    /// Uint32 win_with_straight
    /// Uint32 win_with_straight_flush
    /// Uint32 hightest_win_chip
    /// Uint16 equip_charm
    /// Uint16 equip_icon
    /// Uint16 equip_label
    /// Uint16 equip_chip
    /// String ads_buff_exp_expire_date
    /// String ads_buff_exp_current_date
    /// Uint8 ads_buff_exp_count
    /// String ads_buff_chip_expire_date
    /// String ads_buff_chip_current_date
    /// Uint8 ads_buff_chip_count
    /// String ads_buff_reward_expire_date
    /// String ads_buff_reward_current_date
    /// Uint8 ads_buff_reward_count
    /// Uint32 sum_view_vj
    /// Uint32 sum_like_vj
    /// Uint32 sum_follow_vj
    /// </summary>
    /// <param name="PacketId"></param>
    /// <param name="pr"></param>
    void RecvGetUserData(int PacketId, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.uid = pr.ReadUInt32();
        _userDataBO.user_type = pr.ReadUInt8();
        _userDataBO.name = pr.ReadString();
        _userDataBO.sex = pr.ReadUInt8();
        _userDataBO.avatar = pr.ReadString();
        _userDataBO.platform = pr.ReadUInt8();
        _userDataBO.is_vip = pr.ReadUInt8();
        _userDataBO.vip_expire_date = pr.ReadString();

        // This packet has no favorite, item, achievement or inbox lists; it ends after
        // sum_follow_vj.
        _userDataBO.vj_wallet = pr.ReadUInt32();
        _userDataBO.vj_gold = pr.ReadUInt32();

        _userDataBO.wallet = pr.ReadUInt32();
        _userDataBO.highest_chip = pr.ReadUInt32();
        _userDataBO.gold = pr.ReadUInt32();
        _userDataBO.level = pr.ReadUInt8();
        _userDataBO.current_exp = pr.ReadUInt16();
        _userDataBO.first_login = pr.ReadString();
        _userDataBO.latest_login = pr.ReadString();
        _userDataBO.last_dialy_reward = pr.ReadString();
        _userDataBO.dialy_reward_stack = pr.ReadUInt16();
        _userDataBO.login_count = pr.ReadUInt32();
        _userDataBO.is_tutorial = pr.ReadUInt8() == 1 ? true : false;
        _userDataBO.is_online = pr.ReadUInt8() == 1 ? true : false;
        _userDataBO.total_game = pr.ReadUInt32();
        _userDataBO.total_dealer = pr.ReadUInt32();
        _userDataBO.total_game_vj = pr.ReadUInt32();
        _userDataBO.total_win = pr.ReadUInt32();
        _userDataBO.total_win_vj = pr.ReadUInt32();
        _userDataBO.win_with_p9 = pr.ReadUInt32();
        _userDataBO.win_with_p8 = pr.ReadUInt32();
        _userDataBO.win_with_3kind = pr.ReadUInt32();
        _userDataBO.win_with_royal = pr.ReadUInt32();
        _userDataBO.win_with_straight = pr.ReadUInt32();
        _userDataBO.win_with_straight_flush = pr.ReadUInt32();
        _userDataBO.hightest_win_chip = pr.ReadUInt32();
        _userDataBO.equip_charm = pr.ReadUInt16();
        _userDataBO.equip_icon = pr.ReadUInt16();
        _userDataBO.equip_label = pr.ReadUInt16();
        _userDataBO.equip_chip = pr.ReadUInt16();
        _userDataBO.ads_buff_exp_expire_date = pr.ReadString();
        _userDataBO.ads_buff_exp_current_date = pr.ReadString();
        _userDataBO.ads_buff_exp_count = pr.ReadUInt8();
        _userDataBO.ads_buff_chip_expire_date = pr.ReadString();
        _userDataBO.ads_buff_chip_current_date = pr.ReadString();
        _userDataBO.ads_buff_chip_count = pr.ReadUInt8();
        _userDataBO.ads_buff_reward_expire_date = pr.ReadString();
        _userDataBO.ads_buff_reward_current_date = pr.ReadString();
        _userDataBO.ads_buff_reward_count = pr.ReadUInt8();
        _userDataBO.sum_view_vj = pr.ReadUInt32();
        _userDataBO.sum_like_vj = pr.ReadUInt32();
        _userDataBO.sum_follow_vj = pr.ReadUInt32();

        JsonData friend = JsonMapper.ToJson(_userDataBO);

        _gameState.RecvGetUserData(_userDataBO);
    }

    /// <summary>
    /// Response
    /// Uint32 uid
    /// Uint8 double reward
    /// Uint32 reward
    /// Int32 user current chip
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvWheelofFortune(int packet_id, PacketReader pr)
    {
        WheelofFortuneBO wheel_of_fortune = new WheelofFortuneBO();
        wheel_of_fortune.uid = pr.ReadUInt32();
        // double_reward is a raw byte, passed on without conversion.
        wheel_of_fortune.double_reward = pr.ReadUInt8();
        wheel_of_fortune.reward = pr.ReadUInt32();
        // Current chips are signed here.
        wheel_of_fortune.user_current_chip = pr.ReadInt32();
        _gameState.RecvWheelofFortune(wheel_of_fortune);
    }
    /// <summary>
    /// Recieve 40005
    /// Uint16 item length
    /// Uint16 item id
    /// String item name
    /// String Type : Recieve from
    /// String Price Type : Chip or gold
    /// Uint32 Price
    /// Uint32 amount
    /// String asset_name : asset in resource
    /// String Description
    /// Int16 life_time
    /// Uint8 unlock_lv
    /// Uint8 discount
    /// Uint8 is_available
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvGetShopData(int packet_id , PacketReader pr)
    {
        // Each shop entry has a fixed field order; the item count (UInt16) is read first.
        int list_item_length = pr.ReadUInt16();
        List<ItemBO> itemBOList = new List<ItemBO>();
        ItemBO itemBO = new ItemBO();
        for(int i = 0 ; i < list_item_length ; i ++)
        {
            itemBO = new ItemBO();
            itemBO.item_id = pr.ReadUInt16();
            itemBO.name = pr.ReadString();
            itemBO.type = pr.ReadString();
            itemBO.price_type = pr.ReadString();
            itemBO.price = pr.ReadUInt32();
            itemBO.amount = pr.ReadUInt32();
            itemBO.asset_name = pr.ReadString();
            itemBO.description = pr.ReadString();
            // life_time is signed Int16.
            itemBO.life_time = pr.ReadInt16();
            itemBO.unlock_lv = pr.ReadUInt8();
            itemBO.discount = pr.ReadUInt8();
            // Any byte other than 1 means the item is unavailable.
            itemBO.is_available = pr.ReadUInt8() == 1 ? true : false;
            itemBOList.Add(itemBO);
        }
        _gameState.RecvGetShopData(itemBOList);
    }
    /// <summary>
    /// Recieve
    /// Uint8 condition type -> 1 chip 2 gold 3 inapperchase
    /// Uint32 current_chip
    /// Uint32 current_gold
    /// boolean is_condition_chip 
    /// boolean is_condition_gold
    /// boolean is_condition_inapperchase
    /// if is_condition_inapperchase is true
    /// inapperchase Bo
    /// Uint16 id
    /// String name
    /// String asset_name
    /// Uint32 qty
    /// String id_for_apple
    /// String id_for_google
    /// Uint32 cost -> dollar in cent assume that 10.00 => 1000
    /// Uint8 type -> 1 normal 2 discount
    /// if is_condition_chip is true
    /// chip Bo
    /// Uint16 item_id
    /// String name
    /// Uint32 amount
    /// String asset_name
    /// String description
    /// String type
    /// String price_type
    /// Uint32 price
    /// if is_condition_gold is true
    /// gold Bo 
    /// Uint16 item_id
    /// String name
    /// Uint32 amount
    /// String asset_name
    /// String description
    /// String type
    /// String price_type
    /// Uint32 price
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvPopupAutoBuy(int packet_id , PacketReader pr)
    {
        AutoBuyBO auto_buyBO = new AutoBuyBO();
        bool is_condition_chip = false;
        bool is_condition_gold = false;
        bool is_condition_inappchase = false;
        auto_buyBO.condition_type = pr.ReadUInt8();
        auto_buyBO.current_chip = pr.ReadUInt32();
        auto_buyBO.current_gold = pr.ReadUInt32();
        is_condition_chip = pr.ReadUInt8() == 1 ? true : false;
        is_condition_gold = pr.ReadUInt8() == 1 ? true : false;
        is_condition_inappchase = pr.ReadUInt8() == 1 ? true : false;
        // The three optional blocks come in the order in-app, chip, gold, which is not the order
        // of their flags; each is read only when its flag is 1, and otherwise that field stays
        // null.
        if(is_condition_inappchase)
        {
            auto_buyBO.item_price_perchase = new InapperchaseBO();
            auto_buyBO.item_price_perchase.id = pr.ReadUInt16();
            auto_buyBO.item_price_perchase.name = pr.ReadString();
            auto_buyBO.item_price_perchase.asset_name = pr.ReadString();
            auto_buyBO.item_price_perchase.qty = pr.ReadUInt32();
            auto_buyBO.item_price_perchase.apple_id = pr.ReadString();
            auto_buyBO.item_price_perchase.google_id = pr.ReadString();
            // cost is in cents; for example, 1000 means 10.00.
            auto_buyBO.item_price_perchase.cost = pr.ReadUInt32();
            auto_buyBO.item_price_perchase.type = pr.ReadUInt8();
        }

        if(is_condition_chip)
        {
            auto_buyBO.item_price_chip = new ItemBO();
            auto_buyBO.item_price_chip.item_id = pr.ReadUInt16();
            auto_buyBO.item_price_chip.name = pr.ReadString();
            auto_buyBO.item_price_chip.amount = pr.ReadUInt32();
            auto_buyBO.item_price_chip.asset_name = pr.ReadString();
            auto_buyBO.item_price_chip.description = pr.ReadString();
            auto_buyBO.item_price_chip.type = pr.ReadString();
            auto_buyBO.item_price_chip.price_type = pr.ReadString();
            auto_buyBO.item_price_chip.price = pr.ReadUInt32();
        }

        if(is_condition_gold)
        {
            auto_buyBO.item_price_gold = new ItemBO();
            auto_buyBO.item_price_gold.item_id = pr.ReadUInt16();
            auto_buyBO.item_price_gold.name = pr.ReadString();
            auto_buyBO.item_price_gold.amount = pr.ReadUInt32();
            auto_buyBO.item_price_gold.asset_name = pr.ReadString();
            auto_buyBO.item_price_gold.description = pr.ReadString();
            auto_buyBO.item_price_gold.type = pr.ReadString();
            auto_buyBO.item_price_gold.price_type = pr.ReadString();
            auto_buyBO.item_price_gold.price = pr.ReadUInt32();
        }

        JsonData potential = JsonMapper.ToJson(auto_buyBO);
        FENRARIXUnityDebug.Log("POPUP AUTO BUY : " +potential);
        _gameState.RecvPopupAutoBuy(auto_buyBO);
    }
    /// <summary>
    /// Recieve
    /// Boolean Is Success
    /// Uint8 condition 
    /// if is success message from server => sucess 
    /// if is not success message from server => can not buy
    /// </summary>
    void RecvPlayerAutoBuy(int packet_id , PacketReader pr)
    {
        // Any byte other than 1 counts as failure.
        bool isSuccess = pr.ReadUInt8() == 1 ? true : false;
        int condition = pr.ReadUInt8();
        _gameState.RecvResponseAutoBuy(isSuccess,condition);
    }
    /// <summary>
    /// Recieve
    /// uint8 is_success
    /// string message 
    /// </summary>
    void RecvBuyItemInapperchase(int packet_id , PacketReader pr)
    {
        // Only 1 counts as success; the message string follows either way.
        int is_success = pr.ReadUInt8();
        bool isSuccess = is_success == 1 ? true : false;
        string message = pr.ReadString();
        FENRARIXUnityDebug.Log(MessageData.RED_HEX_COLOR + "isSuccess : " + isSuccess + " message : "+message + MessageData.END_COLOR);
        _gameState.RecvBuyItemInapperchase(isSuccess , message);
    }
    /// <summary>
    /// Receive
    /// Uint8 Position 0 - 7
    /// Uint8 Receiver 0 - 7 index
    /// Uint16 item id
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvThrowCharm(int packet_id, PacketReader pr)
    {
        // The wire sends 0-based seat indexes (0 to 7); the + 1 turns them into the 1-based seat
        // numbers used on the client, matching the - 1 in RequestSit.
        int posotin = pr.ReadUInt8() + 1;
        int receiver_index = pr.ReadUInt8() + 1;
        int item_id = pr.ReadUInt16();
        _gameState.RecvThrowCharm(posotin, receiver_index, item_id);
    }
    /// <summary>
    /// Receive
    /// Uint8 seat_position 
    /// Uint32 uid
    /// Uint16 equip_charm
    /// Uint16 equip_icon
    /// Uint16 equip_label
    /// Uint16 equip_chip
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvChangeItem(int packet_id, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        // This packet starts with the seat, unlike most user packets.
        _userDataBO.seat_position = pr.ReadUInt8();
        _userDataBO.uid = pr.ReadUInt32();
        _userDataBO.equip_charm = pr.ReadUInt16();
        _userDataBO.equip_icon = pr.ReadUInt16();
        _userDataBO.equip_label = pr.ReadUInt16();
        _userDataBO.equip_chip = pr.ReadUInt16();
        _gameState.RecvChangeItem(_userDataBO);
    }
    /// <summary>
    /// Receive
    /// Uint8 Position 0 - 7
    /// Uint8 Receiver 0 - 7 index
    /// Uint16 item id
    /// Uint16 amount
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvThrowAction(int packet_id , PacketReader pr)
    {
        // Seat indexes come in 0-based and are moved to 1-based here; for example, wire seat 0
        // becomes seat 1.
        int position = pr.ReadUInt8()+1;
        int receiver_index = pr.ReadUInt8()+1;
        int item_id = pr.ReadUInt16();
        int amount = pr.ReadUInt16();
        _gameState.RecvThrowAction(position , receiver_index , item_id , amount);
    }

    /// <summary>
    /// Receive
    /// uint32 reciever
    /// string reciever_name
    /// string reciever_pic_url
    /// uint32 reciever_icon
    /// uint16 item_id
    /// uint8 amount
    /// </summary>
    void RecvThrowGift(int packet_id , PacketReader pr)
    {
        UserDataBO reciever_data = new UserDataBO();
        reciever_data.uid = pr.ReadUInt32();
        reciever_data.name = pr.ReadString();
        reciever_data.avatar = pr.ReadString();
        // The receiver icon is read as UInt32 here, while every other equip field is read as
        // UInt16.
        reciever_data.equip_icon = pr.ReadUInt32();
        ItemBO itemBO = new ItemBO();
        itemBO.item_id = pr.ReadUInt16();
        // The gift amount is one byte, so it can be at most 255, matching the UInt8 quantity sent
        // by RequestThrowGift.
        itemBO.amount = pr.ReadUInt8();
        _gameState.RecvThrowGift(reciever_data , itemBO);
    }
    /// <summary>
    /// Receive
    /// Update
    /// Uint16 room_id
    /// Uint8 dealer_seat_position
    /// Uint8 seat_length
    /// repeat
    /// Uint8 seat_position
    /// Uint32 uid
    /// Uint32 buy_in_chip
    /// Uin8 is_playing
    /// repeat
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvRoomUpdatePlayerInGame(int packet_id, PacketReader pr)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        // The seat list length is one byte, so at most 255 entries.
        _gameRoomDataBO.room_id = pr.ReadUInt16();
        _gameRoomDataBO.dealer_seat_position = pr.ReadUInt8();
        _gameRoomDataBO.seat_length = pr.ReadUInt8();
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        // A fresh UserDataBO is made for each seat so the list entries stay separate.
        UserDataBO userData = new UserDataBO();
        // seat_length drives the loop; a value of 0 gives an empty list.
        for (int i = 0; i < _gameRoomDataBO.seat_length; i++)
        {
            userData = new UserDataBO();
            userData.seat_position = pr.ReadUInt8();
            userData.uid = pr.ReadUInt32();
            userData.buy_in_chip = pr.ReadUInt32();
            userData.is_playing = pr.ReadUInt8();
            _gameRoomDataBO.userDatas.Add(userData);
        }
        JsonData potential = JsonMapper.ToJson(_gameRoomDataBO);
        _gameState.RecvRoomUpdatePlayerInGame(_gameRoomDataBO);
    }

    /// <summary>
    /// Dealer-room version of the in-game seat update, with one extra byte per seat.
    /// </summary>
    void RecvRoomUpdateVJInGame(int packet_id, PacketReader pr)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        _gameRoomDataBO.room_id = pr.ReadUInt16();
        _gameRoomDataBO.dealer_seat_position = pr.ReadUInt8();
        _gameRoomDataBO.seat_length = pr.ReadUInt8();
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        UserDataBO userData = new UserDataBO();
        for (int i = 0; i < _gameRoomDataBO.seat_length; i++)
        {
            userData = new UserDataBO();
            userData.seat_position = pr.ReadUInt8();
            userData.uid = pr.ReadUInt32();
            userData.buy_in_chip = pr.ReadUInt32();
            // The dealer-room variant has an extra play_life byte before is_playing; otherwise it
            // matches RecvRoomUpdatePlayerInGame and is handed to the same game-state method.
            userData.play_life = pr.ReadUInt8();
            userData.is_playing = pr.ReadUInt8();
            _gameRoomDataBO.userDatas.Add(userData);
        }
        JsonData potential = JsonMapper.ToJson(_gameRoomDataBO);
        _gameState.RecvRoomUpdatePlayerInGame(_gameRoomDataBO);
    }
    /// <summary>
    /// Receive First Draw 
    /// uint16 room_id
    /// uint8 seat length
    ///repaet 
    /// uint8 seat position
    /// uint32 uid
    /// uint8 card length
    /// uint8 is pok
    /// uint8 is_me
    /// if is pok or is me
    /// uint8 score point
    /// uint8 suit point
    /// uint8 double reward
    /// uint8 type
    /// repaet card length
    /// uint8 card id
    /// uint8 suit id
    /// string name
    /// repaet
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvRoomFirstDraw(int packet_id, PacketReader pr)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        UserDataBO userDataBO = new UserDataBO();
        CardBO cardBO = new CardBO();
        _gameRoomDataBO.room_id = pr.ReadUInt16();
        // There is no dealer field in the draw packet; the seat count follows the room id
        // directly.
        _gameRoomDataBO.seat_length = pr.ReadUInt8();
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        for (int i = 0; i < _gameRoomDataBO.seat_length; i++)
        {
            userDataBO = new UserDataBO();
            userDataBO.seat_position = pr.ReadUInt8();
            userDataBO.uid = pr.ReadUInt32();
            userDataBO.cards_on_hands_length = pr.ReadUInt8();
            userDataBO.is_pok = pr.ReadUInt8();
            userDataBO.is_me = pr.ReadUInt8();
            // A hand block is present for pok seats and for the local player's own seat; the other
            // seats send only the card count, so their handcard stays null.
            if (userDataBO.is_pok == 1 || userDataBO.is_me == 1)
            {
                userDataBO.handcard = new HandCardBO();
                userDataBO.handcard.card_length = userDataBO.cards_on_hands_length;
                userDataBO.handcard.score_point = pr.ReadUInt8();
                userDataBO.handcard.suit_point = pr.ReadUInt8();
                userDataBO.handcard.double_reward = pr.ReadUInt8();
                userDataBO.handcard.type = pr.ReadUInt8();
                userDataBO.handcard.cardsBO = new List<CardBO>();
                for (int j = 0; j < userDataBO.handcard.card_length; j++)
                {
                    cardBO = new CardBO();
                    cardBO.card_id = pr.ReadUInt8();
                    cardBO.card_suit = pr.ReadUInt8();
                    cardBO.name = pr.ReadString();
                    userDataBO.handcard.cardsBO.Add(cardBO);
                }
            }
            _gameRoomDataBO.userDatas.Add(userDataBO);
        }
        _gameState.RecvRoomFirstDraw(_gameRoomDataBO);
    }
    /// <summary>
    /// Receive Second Draw 
    /// uint8 seat position
    /// uint32 uid
    /// uint8 card length
    /// uint8 is me  
    /// if is me
    /// uint8 score point
    /// uint8 suit point
    /// uint8 double reward
    /// uint8 type 
    /// repaet card length
    /// uint8 card id
    /// uint8 suit id
    /// string name
    /// repaet
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvRoomSecondDraw(int packet_id , PacketReader pr)
    {
        UserDataBO userDataBO = new UserDataBO();
        CardBO cardBO = new CardBO();
        userDataBO = new UserDataBO();
        userDataBO.seat_position = pr.ReadUInt8();
        userDataBO.uid = pr.ReadUInt32();
        userDataBO.cards_on_hands_length = pr.ReadUInt8();
        userDataBO.is_me = pr.ReadUInt8();
        // Only the local player's own draw carries the hand block; for other seats the card count
        // is the only thing known, and handcard stays null.
        if (userDataBO.is_me == 1)
        {
            userDataBO.handcard = new HandCardBO();
            userDataBO.handcard.card_length = userDataBO.cards_on_hands_length;
            userDataBO.handcard.score_point = pr.ReadUInt8();
            userDataBO.handcard.suit_point = pr.ReadUInt8();
            userDataBO.handcard.double_reward = pr.ReadUInt8();
            userDataBO.handcard.type = pr.ReadUInt8();
            userDataBO.handcard.cardsBO = new List<CardBO>();
            for (int j = 0; j < userDataBO.handcard.card_length; j++)
            {
                cardBO = new CardBO();
                cardBO.card_id = pr.ReadUInt8();
                cardBO.card_suit = pr.ReadUInt8();
                cardBO.name = pr.ReadString();
                userDataBO.handcard.cardsBO.Add(cardBO);
            }
        }
        _gameState.RecvRoomSecondDraw(userDataBO);
    }

    /// <summary>
    /// Only the seat is read from this packet; nothing is forwarded to the game state.
    /// </summary>
    void RecvRoomPassCard(int packet_id, PacketReader pr)
    {
        int seat_position = pr.ReadUInt8();
    }

    /// <summary>
    /// Recieve
    /// int8 Seat position
    /// uint32 uid
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvStandUp(int packet_id, PacketReader pr)
    {

        // The seat is read before the uid.
        int seat_position = pr.ReadUInt8();
        int uid = pr.ReadUInt32();
        _gameState.RecvStandUp(seat_position, uid);
    }

    void RecvLeaveRoom(int packet_id, PacketReader pr)
    {
        _gameState.RecvLeaveRoom();
    }
    /// <summary>
    /// Receive
    /// 
    /// Uint16 room_id
    /// 
    /// Uint8 mode 
    /// 1 is  casual
    /// 2 is  luck
    /// 
    /// Uint32 limit_player_chip
    /// Uint32 max_buyin
    /// Uint32 min_buyin
    /// Uint32 min_bet_chip
    /// Uint8 max_seat
    /// Uint8 seat_length
    /// Uint8 min_player
    /// Uint8 dealer_seat_position
    /// Uint8 current_seat_position
    /// Uint8 game_state
    /// repeat 
    /// Uint8 seat_position[0,1,2,3,4,5,6,7]
    /// Uint32 uid
    /// string avatar 
    /// string name 
    /// uint16 equip_charm
    /// uint16 equip_icon
    /// uint16 equip_label
    /// uint16 equip_chip
    /// Int32 buy_in_chip
    /// Uint32 bet_chip
    /// Uint8 is_playing
    /// Int32 receive_chip
    /// Uint32 receive_chip_double
    /// Uint32 receive_chip_tax
    /// Uint8 isWin
    /// uint8 card_length
    /// uint8 is_pok
    /// if game ended or is_pok
    /// uint8 score_point
    /// uint8 suit_point
    /// uint8 double_reward
    /// uint8 type
    /// repeat
    /// uint8 cardId => index at 0
    /// uint8 suit id
    /// string name
    /// repeat
    /// </summary>
    void RecvJoinRoom(int packet_id, PacketReader pr)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        _gameRoomDataBO.room_id = pr.ReadUInt16();
        _gameRoomDataBO.mode = pr.ReadUInt8();
        _gameRoomDataBO.limit_player_chip = pr.ReadUInt32();
        _gameRoomDataBO.max_buyin = pr.ReadUInt32();
        _gameRoomDataBO.min_buyin = pr.ReadUInt32();
        _gameRoomDataBO.min_bet_chip = pr.ReadUInt32();
        _gameRoomDataBO.max_seat = pr.ReadUInt8();
        _gameRoomDataBO.seat_length = pr.ReadUInt8();
        _gameRoomDataBO.min_player = pr.ReadUInt8();
        _gameRoomDataBO.dealer_seat_position = pr.ReadUInt8();
        _gameRoomDataBO.current_seat_position = pr.ReadUInt8();
        // game_state decides below whether hand blocks follow, so it must be read before the seat
        // loop.
        _gameRoomDataBO.game_state = pr.ReadUInt8();
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        CardBO cardBO;
        UserDataBO userData = new UserDataBO();
        for (int i = 0; i < _gameRoomDataBO.seat_length; i++)
        {
            userData = new UserDataBO();
            userData.seat_position = pr.ReadUInt8();
            userData.uid = pr.ReadUInt32();
            userData.avatar = pr.ReadString();
            userData.name = pr.ReadString();
            userData.equip_charm = pr.ReadUInt16();
            userData.equip_icon = pr.ReadUInt16();
            userData.equip_label = pr.ReadUInt16();
            userData.equip_chip = pr.ReadUInt16();
            userData.buy_in_chip = pr.ReadInt32();
            userData.bet_chip = pr.ReadUInt32();
            userData.is_playing = pr.ReadUInt8();
            userData.receive_chip = pr.ReadInt32();
            userData.receive_chip_double = pr.ReadUInt32();
            userData.receive_chip_tax = pr.ReadUInt32();
            userData.isWin = pr.ReadUInt8();
            userData.cards_on_hands_length = pr.ReadUInt8();
            userData.is_pok = pr.ReadUInt8();
            // While the room is in the end state every seat carries a hand block whatever is_pok
            // says; otherwise only pok seats do. The block must be read exactly when the server
            // wrote it, or every later seat is read from the wrong offset.
            if (_gameRoomDataBO.game_state == (int)FENRARIXGameRoomState.States.GAME_END_STATE)
            {
                userData.handcard = new HandCardBO();
                userData.handcard.card_length = userData.cards_on_hands_length;
                userData.handcard.score_point = pr.ReadUInt8();
                userData.handcard.suit_point = pr.ReadUInt8();
                userData.handcard.double_reward = pr.ReadUInt8();
                userData.handcard.type = pr.ReadUInt8();
                userData.handcard.cardsBO = new List<CardBO>();
                for (int v = 0; v < userData.handcard.card_length; v++)
                {
                    cardBO = new CardBO();
                    cardBO.card_id = pr.ReadUInt8();
                    cardBO.card_suit = pr.ReadUInt8();
                    cardBO.name = pr.ReadString();
                    userData.handcard.cardsBO.Add(cardBO);

                }
            }
            else if (userData.is_pok == 1)
            {
                userData.handcard = new HandCardBO();
                userData.handcard.card_length = userData.cards_on_hands_length;
                userData.handcard.score_point = pr.ReadUInt8();
                userData.handcard.suit_point = pr.ReadUInt8();
                userData.handcard.double_reward = pr.ReadUInt8();
                userData.handcard.type = pr.ReadUInt8();
                userData.handcard.cardsBO = new List<CardBO>();
                for (int v = 0; v < userData.handcard.card_length; v++)
                {
                    cardBO = new CardBO();
                    cardBO.card_id = pr.ReadUInt8();
                    cardBO.card_suit = pr.ReadUInt8();
                    cardBO.name = pr.ReadString();
                    userData.handcard.cardsBO.Add(cardBO);
                }
            }
            _gameRoomDataBO.userDatas.Add(userData);
        }
        _gameState.ReceiveJoinRoom(_gameRoomDataBO);
    }

    void RecvVJShutdownRoom(int packet_id, PacketReader pr)
    {
        _gameState.RecvVJDestroyRoom();
    }

    void RecvVJTotalShutdownRoom(int packet_id, PacketReader pr)
    {
        VJRoomBO vj_room = new VJRoomBO();
        // The shutdown totals begin with a signed chip balance followed by unsigned counters.
        vj_room.vj_current_chip = pr.ReadInt32();
        vj_room.vj_current_diamond = pr.ReadUInt32();
        vj_room.sum_vj_view = pr.ReadUInt32();
        vj_room.sum_vj_follow = pr.ReadUInt32();
        vj_room.sum_vj_like = pr.ReadUInt32();
        vj_room.room_vj_view = pr.ReadUInt32();
        vj_room.room_vj_like = pr.ReadUInt32();
        vj_room.room_vj_follow = pr.ReadUInt32();
        vj_room.room_vj_gift_total = pr.ReadUInt32();
        vj_room.room_vj_gift_count = pr.ReadUInt32();
        _gameState.RecvVJResultShutdownRoom(vj_room);
    }

    void RecvRoomPlayerPlaying(int packet_id, PacketReader pr)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        _gameRoomDataBO.room_id = pr.ReadUInt16();
        _gameRoomDataBO.seat_length = pr.ReadUInt8();
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        // A single UserDataBO is created before the loop and reused, so every list entry refers to
        // the same object and ends up holding the last seat's values. The result is not passed on
        // to the game state.
        UserDataBO userData = new UserDataBO();
        for (int i = 0; i < _gameRoomDataBO.seat_length; i++)
        {
            // Fields are read in wire order: seat first, then uid.
            userData.seat_position = pr.ReadUInt8();
            userData.uid = pr.ReadUInt32();
            userData.is_playing = 1;
            _gameRoomDataBO.userDatas.Add(userData);
        }
        JsonData potential = JsonMapper.ToJson(_gameRoomDataBO);
    }

    void RecvRoomOtherPlayerLeave(int packet_id, PacketReader pr)
    {
        // Only the uid arrives; the seat is looked up by the game state.
        int uid = pr.ReadUInt32();
        _gameState.RecvRoomOtherPlayerLeave(uid);
    }

    void RecvRoomGameState(int packet_id, PacketReader pr)
    {
        // The raw state byte is handed on as is; the game state interprets it.
        int state = pr.ReadUInt8(); ;
        _gameState.ReceiveGameRoomState(state);
    }
    /// <summary>
    /// Receive
    /// Uint32 uid
    /// string player_name
    /// string message
    /// string time 
    /// </summary>
    void RecvChatRoom(int packet_id, PacketReader pr)
    {
        ChatBO chatBO = new ChatBO();
        chatBO.uid = pr.ReadUInt32();
        chatBO.player_name = pr.ReadString();
        chatBO.message = pr.ReadString();
        chatBO.time = pr.ReadString();
        _gameState.RecvChatRoom(chatBO);
    }
    /// <summary>
    /// Recieve
    /// uint32 uid
    /// int32 buy_in_chip
    /// uint8  position 
    /// uint16 equip_charm
    /// uint16 equip_icon
    /// uint16 equip_label
    /// uint16 equip_chip
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvPlayerSit(int packet_id, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.uid = pr.ReadUInt32();
        _userDataBO.buy_in_chip = pr.ReadInt32();
        // In the own-sit reply the uid and buy-in come before the seat, which is the reverse of
        // the other-player sit order.
        _userDataBO.seat_position = pr.ReadUInt8();
        _userDataBO.equip_charm = pr.ReadUInt16();
        _userDataBO.equip_icon = pr.ReadUInt16();
        _userDataBO.equip_label = pr.ReadUInt16();
        _userDataBO.equip_chip = pr.ReadUInt16();
        _gameState.RecvPlayerSit(_userDataBO);
    }
    /// <summary>
    /// Receive
    /// int8 Seat Posotion [0 .. 7]
    /// uint32 uid
    /// string avatar
    /// string name
    /// uint16 equip_charm
    /// uint16 equip_icon
    /// uint16 equip_label
    /// uint16 equip_chip
    /// uint32 buy_in_chip
    /// </summary>
    void RecvRoomOtherPlayerSit(int packet_id, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.seat_position = pr.ReadUInt8();
        _userDataBO.uid = pr.ReadUInt32();
        _userDataBO.avatar = pr.ReadString();
        _userDataBO.name = pr.ReadString();
        _userDataBO.equip_charm = pr.ReadUInt16();
        _userDataBO.equip_icon = pr.ReadUInt16();
        _userDataBO.equip_label = pr.ReadUInt16();
        _userDataBO.equip_chip = pr.ReadUInt16();
        // Buy-in is read unsigned here but as signed Int32 in the own-sit reply.
        _userDataBO.buy_in_chip = pr.ReadUInt32();
        JsonData data = JsonMapper.ToJson(_userDataBO);
        FENRARIXUnityDebug.Log(MessageData.BLUE_HEX_COLOR+"OTHER PLAYER : "+data + MessageData.END_COLOR);
        _gameState.RecvRoomOtherPlayerSitted(_userDataBO);
    }
    /// <summary>
    /// Recieve
    /// uint8 seat position 0 => 7
    /// uint8 vj life
    /// uint32 uid
    /// string avatar
    /// string name
    /// uint16 equip_charm
    /// uint16 equip_icon
    /// uint16 equip_label
    /// uint16 equip_chip
    /// uint32 buy_in_chip
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    public void RecvVJRoomOtherPlayerSit(int packet_id, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.seat_position = pr.ReadUInt8();
        // The dealer-room sit puts a life byte between the seat and the uid; otherwise it matches
        // RecvRoomOtherPlayerSit and is sent to the same handler.
        _userDataBO.life = pr.ReadUInt8();
        _userDataBO.uid = pr.ReadUInt32();
        _userDataBO.avatar = pr.ReadString();
        _userDataBO.name = pr.ReadString();
        _userDataBO.equip_charm = pr.ReadUInt16();
        _userDataBO.equip_icon = pr.ReadUInt16();
        _userDataBO.equip_label = pr.ReadUInt16();
        _userDataBO.equip_chip = pr.ReadUInt16();
        _userDataBO.buy_in_chip = pr.ReadUInt32();
        JsonData data = JsonMapper.ToJson(_userDataBO);
        FENRARIXUnityDebug.Log(MessageData.BLUE_HEX_COLOR + "VJ OTHER PLAYER : " + data + MessageData.END_COLOR);
        _gameState.RecvRoomOtherPlayerSitted(_userDataBO);
    }
    /// <summary>
    /// Receive
    /// int8 Seat Position[0 .. 7] 
    /// uint32 uid
    /// </summary>
    void RecvRoomOtherPlayerStand(int packet_id, PacketReader pr)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.seat_position = pr.ReadUInt8();
        _userDataBO.uid = pr.ReadUInt32();
        _gameState.RecvRoomOtherPlayerStand(_userDataBO);
    }
    /// <summary>
    /// Receive
    /// UserDataBo
    /// Uint8 seat_position
    /// Uint32 uid
    /// 
    /// Uint32 buyin
    /// Uint32 bet_chip
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvBetChip(int packet_id, PacketReader pr)
    {
        UserDataBO userData = new UserDataBO();
        userData.seat_position = pr.ReadUInt8();
        userData.uid = pr.ReadUInt32();
        // The bet reply carries the updated buy-in along with the bet.
        userData.buy_in_chip = pr.ReadUInt32();
        userData.bet_chip = pr.ReadUInt32();
        _gameState.RecvBetChip(userData);
    }

    void RecvCountdownWaitStart(int packet_id, PacketReader pr)
    {
        // Countdown values are single bytes, so 0 to 255.
        int timer = pr.ReadUInt8();
        _gameState.RecvCountdownWaitStart(timer);
    }

    void RecvCountdownStartGame(int packet_id, PacketReader pr)
    {
        int timer = pr.ReadUInt8();
        _gameState.RecvCountdownStartGame(timer);
    }

    void RecvCountdownCallCard(int packer_id, PacketReader pr)
    {
        int timer = 0;
        UserDataBO userBO = new UserDataBO();
        // Wire order is uid, then seat, then timer, unlike most seat packets, which put the seat
        // first.
        userBO.uid = pr.ReadUInt32();
        userBO.seat_position = pr.ReadUInt8();
        timer = pr.ReadUInt8();
        _gameState.RecvCountdownCallCard(userBO, timer);
    }

    void RecvWaitVJSummaryTotal(int packer_id, PacketReader pr)
    {
        _gameState.RecvWaitVJSummaryTotal();
    }

    /// <summary>
    /// Room ID, Seat 8, Game State, 8 x UserData
    /// Uint16 room_id
    /// uint8 seat_length
    /// uint8 game_state
    /// array of 8 user_info 
    /// uint8 seat_position
    /// uint32 uid
    /// uint8 isVip
    /// uint32 betting_chip
    /// uint32 receive_chip
    /// uint32 receive_chip_double
    /// uint32 receive_chip_tax
    /// int32 buy_in_chip
    /// uint8 isWin
    /// uint8 card_length
    /// uint8 score_point
    /// uint8 suit_point
    /// uit8 double_reward
    /// uint8 type 
    /// uint8 life
    /// uint16 win_stack
    /// repaet
    /// uint8 cardId( < 52)
    /// uint8 suitId
    /// string name
    /// repaet
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvGameAlreadySummaryTotal(int packet_id, PacketReader pr)
    {
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        UserDataBO gameUserData = new UserDataBO();
        CardBO cardBO = new CardBO();
        gameRoomDataBO.room_id = pr.ReadUInt16();
        gameRoomDataBO.seat_length = pr.ReadUInt8();
        gameRoomDataBO.game_state = pr.ReadUInt8();
        gameRoomDataBO.userDatas = new List<UserDataBO>();
        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            gameUserData = new UserDataBO();
            gameUserData.seat_position = pr.ReadUInt8();
            gameUserData.uid = pr.ReadUInt32();
            gameUserData.is_vip = pr.ReadUInt8();
            gameUserData.bet_chip = pr.ReadUInt32();
            // These amounts are read unsigned here, while the normal room result reads the same
            // fields as signed.
            gameUserData.receive_chip = pr.ReadUInt32();
            gameUserData.receive_chip_double = pr.ReadUInt32();
            gameUserData.receive_chip_tax = pr.ReadUInt32();
            gameUserData.buy_in_chip = pr.ReadInt32();
            gameUserData.isWin = pr.ReadUInt8();
            // The summary packet always carries a hand header, even when card_length is 0; in that
            // case the card loop simply does not run.
            gameUserData.handcard = new HandCardBO();
            gameUserData.handcard.card_length = pr.ReadUInt8();
            gameUserData.handcard.score_point = pr.ReadUInt8();
            gameUserData.handcard.suit_point = pr.ReadUInt8();
            gameUserData.handcard.double_reward = pr.ReadUInt8();
            gameUserData.handcard.type = pr.ReadUInt8();
            // life and win_stack come after the hand header and before the cards; moving these
            // reads would misalign the card list.
            gameUserData.life = pr.ReadUInt8();
            gameUserData.win_stack = pr.ReadUInt16();
            gameUserData.handcard.cardsBO = new List<CardBO>();
            for (int j = 0; j < gameUserData.handcard.card_length; j++)
            {
                cardBO = new CardBO();
                cardBO.card_id = pr.ReadUInt8();
                cardBO.card_suit = pr.ReadUInt8();
                cardBO.name = pr.ReadString();
                gameUserData.handcard.cardsBO.Add(cardBO);
            }
            gameRoomDataBO.userDatas.Add(gameUserData);
        }
        JsonData datamoredata = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("ALREADY SUMMARY TOTAL  : " + datamoredata, Color.red);
        _gameState.RecvGameShowSummaryTotal(gameRoomDataBO);
    }

    /// <summary>
    /// Receive
    /// uint8 seat position
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvRoomCurrentPos(int packet_id, PacketReader pr)
    {
        int seat_position = pr.ReadUInt8();
        _gameState.RecvRoomCurrentPosition(seat_position);
    }

    /// <summary>
    /// Receive
    /// Room ID, Seat 8, Game State
    /// uint16 room_id
    /// uint8 seat_length
    /// uint8 game_state
    /// array of 8 user_info 
    /// uint8 seat_position
    /// uint32 uid
    /// uint8 isVip
    /// uint32 betting_chip
    /// int32 receive_chip
    /// int32 receive_chip_double
    /// int32 receive_chip_tax
    /// int32 buy_in_chip
    /// uint8 isWin
    /// uint8 card_length
    /// uint8 score_point
    /// uint8 suit_point
    /// uit8 double_reward
    /// uint8 type 
    /// repaet
    /// uint8 cardId( <52)
    /// uint8 suitId
    /// string name
    /// repaet
    /// </summary>
    void RecvRoomGameResult(int packet_id, PacketReader pr)
    {
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        UserDataBO gameUserData = new UserDataBO();
        CardBO cardBO = new CardBO();
        gameRoomDataBO.room_id = pr.ReadUInt16();
        gameRoomDataBO.seat_length = pr.ReadUInt8();
        gameRoomDataBO.game_state = pr.ReadUInt8();
        gameRoomDataBO.userDatas = new List<UserDataBO>();
        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            gameUserData = new UserDataBO();
            gameUserData.seat_position = pr.ReadUInt8();
            gameUserData.uid = pr.ReadUInt32();
            gameUserData.is_vip = pr.ReadUInt8();
            gameUserData.bet_chip = pr.ReadUInt32();
            // In the normal result, the received amounts are signed Int32, so negative values
            // (losses) come through intact; the dealer and summary variants read these as UInt32.
            gameUserData.receive_chip = pr.ReadInt32();
            gameUserData.receive_chip_double = pr.ReadInt32();
            gameUserData.receive_chip_tax = pr.ReadInt32();
            gameUserData.buy_in_chip = pr.ReadInt32();
            gameUserData.isWin = pr.ReadUInt8();
            gameUserData.handcard = new HandCardBO();
            gameUserData.handcard.card_length = pr.ReadUInt8();
            gameUserData.handcard.score_point = pr.ReadUInt8();
            gameUserData.handcard.suit_point = pr.ReadUInt8();
            gameUserData.handcard.double_reward = pr.ReadUInt8();
            gameUserData.handcard.type = pr.ReadUInt8();
            gameUserData.handcard.cardsBO = new List<CardBO>();
            for (int j = 0; j < gameUserData.handcard.card_length; j++)
            {
                cardBO = new CardBO();
                cardBO.card_id = pr.ReadUInt8();
                cardBO.card_suit = pr.ReadUInt8();
                cardBO.name = pr.ReadString();
                gameUserData.handcard.cardsBO.Add(cardBO);
            }
            gameRoomDataBO.userDatas.Add(gameUserData);
        }
        JsonData datamoredata = JsonMapper.ToJson(gameRoomDataBO);
        _gameState.RecvRoomGameResult(gameRoomDataBO);
    }
    void RecvDestroyRoom(int packet_id, PacketReader pr)
    {
        _gameState.RecvDestroyRoom();
    }
    /// <summary>
    /// Recieve
    /// uint16 room_id
    /// string flv_string
    /// uint8 mode 1 = casual , 2 = lucky
    /// uint32 min_chip
    /// uint32 max_chip
    /// uint8 game_state
    /// uint8 dealer position -> 0 - 7
    /// uint8 current seat position -> 0 - 7 else 255 is not
    /// uint8 max_seat -> default 7
    /// uint8 seat size 
    /// repaet
    /// uint8 seat_position
    /// uint32 uid
    /// string avatar
    /// string name
    /// uint16 equip_charm
    /// uint16 equip_icon
    /// uint16 equip_label
    /// uint16 equip_chip
    /// int32 buy_in_chip
    /// uint8 life
    /// uint32 bet_chip
    /// uint8 is_playing
    /// int32 receive_chip
    /// int32 receive_chip_double
    /// int32 receive_chip_tax
    /// uint8 isWin
    /// uint8 card_length
    /// uint8 is_pok
    /// if game ended , summary shown , waiting summary or is_pok
    /// uint8 score_point
    /// uint8 suit_point
    /// uint8 double_reward
    /// uint8 type
    /// repaet card_length
    /// uint8 card_id
    /// uint8 card_suit
    /// string name
    /// repaet
    /// </summary>
    void RecvJoinPlayVJRoom(int packet_id, PacketReader pr)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        _gameRoomDataBO.room_id = pr.ReadUInt16();
        _gameRoomDataBO.stream_url = pr.ReadString();
        _gameRoomDataBO.mode = pr.ReadUInt8();
        _gameRoomDataBO.min_bet_chip = pr.ReadUInt32();
        _gameRoomDataBO.max_bet_chip = pr.ReadUInt32();
        // game_state is read early because it controls how each seat is parsed.
        _gameRoomDataBO.game_state = pr.ReadUInt8();
        _gameRoomDataBO.dealer_seat_position = pr.ReadUInt8();
        // 255 here means the local player has no seat.
        _gameRoomDataBO.current_seat_position = pr.ReadUInt8();
        _gameRoomDataBO.max_seat = pr.ReadUInt8();
        _gameRoomDataBO.seat_length = pr.ReadUInt8();
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        CardBO cardBO;
        UserDataBO userData = new UserDataBO();
        for (int i = 0; i < _gameRoomDataBO.seat_length; i++)
        {
            userData = new UserDataBO();
            userData.seat_position = pr.ReadUInt8();
            userData.uid = pr.ReadUInt32();
            userData.avatar = pr.ReadString();
            userData.name = pr.ReadString();
            userData.equip_charm = pr.ReadUInt16();
            userData.equip_icon = pr.ReadUInt16();
            userData.equip_label = pr.ReadUInt16();
            userData.equip_chip = pr.ReadUInt16();
            userData.buy_in_chip = pr.ReadInt32();
            userData.life = pr.ReadUInt8();
            userData.bet_chip = pr.ReadUInt32();
            userData.is_playing = pr.ReadUInt8();
            userData.receive_chip = pr.ReadInt32();
            userData.receive_chip_double = pr.ReadInt32();
            userData.receive_chip_tax = pr.ReadInt32();
            userData.isWin = pr.ReadUInt8();
            userData.cards_on_hands_length = pr.ReadUInt8();
            userData.is_pok = pr.ReadUInt8();
            // A hand block follows each seat in any of these three finished states, and otherwise
            // only when is_pok is 1. This list must match the server's rule exactly, since one
            // missed block shifts every field that follows it.
            if (_gameRoomDataBO.game_state == (int)FENRARIXGameRoomState.States.GAME_END_STATE 
            || _gameRoomDataBO.game_state == (int)FENRARIXGameRoomState.States.GAME_SHOW_SUMMARY_TOTAL 
            || _gameRoomDataBO.game_state == (int)FENRARIXGameRoomState.States.WAIT_VJ_SUMMARY_TOTAL)
            {
                userData.handcard = new HandCardBO();
                userData.handcard.card_length = userData.cards_on_hands_length;
                userData.handcard.score_point = pr.ReadUInt8();
                userData.handcard.suit_point = pr.ReadUInt8();
                userData.handcard.double_reward = pr.ReadUInt8();
                userData.handcard.type = pr.ReadUInt8();
                userData.handcard.cardsBO = new List<CardBO>();
                for (int v = 0; v < userData.handcard.card_length; v++)
                {
                    cardBO = new CardBO();
                    cardBO.card_id = pr.ReadUInt8();
                    cardBO.card_suit = pr.ReadUInt8();
                    cardBO.name = pr.ReadString();
                    userData.handcard.cardsBO.Add(cardBO);

                }
            }
            else if (userData.is_pok == 1)
            {
                userData.handcard = new HandCardBO();
                userData.handcard.card_length = userData.cards_on_hands_length;
                userData.handcard.score_point = pr.ReadUInt8();
                userData.handcard.suit_point = pr.ReadUInt8();
                userData.handcard.double_reward = pr.ReadUInt8();
                userData.handcard.type = pr.ReadUInt8();
                userData.handcard.cardsBO = new List<CardBO>();
                for (int v = 0; v < userData.handcard.card_length; v++)
                {
                    cardBO = new CardBO();
                    cardBO.card_id = pr.ReadUInt8();
                    cardBO.card_suit = pr.ReadUInt8();
                    cardBO.name = pr.ReadString();
                    userData.handcard.cardsBO.Add(cardBO);
                }
            }
            _gameRoomDataBO.userDatas.Add(userData);
        }
        JsonData potential = JsonMapper.ToJson(_gameRoomDataBO);
        FENRARIXUnityDebug.Log(MessageData.BLUE_HEX_COLOR + "JOIN VJ ROOM : "+potential + MessageData.END_COLOR);
        _gameState.RecvJoinVJRoom(_gameRoomDataBO);
    }
    /// <summary>
    /// Receive
    /// uint16 room_id
    /// string title
    /// uint8 mode
    /// uint32 current_room_view
    /// uint32 sum_view
    /// uint32 currnt_room_like
    /// int32 currnt_room_following
    /// uint32 sum_following
    /// uint32 current _queue
    /// uin8 is_open queue 1-> open
    /// uint8 room_watch_condition
    /// uint8 room_play_condition
    /// uint32 min_bet_chip
    /// uint32 max_bet_chip
    /// uint32 donate size
    /// list size 
    /// repaet 
    /// uint32 uid
    /// string name
    /// string avatar
    /// uint32 gift value 
    /// </summary>
    void RecvGetVJRoomDetail(int packet_id, PacketReader pr)
    {
        VJRoomBO vjRoomBO = new VJRoomBO();
        TopDonateBO topDonateBO = new TopDonateBO();
        vjRoomBO.room_id = pr.ReadUInt16();
        vjRoomBO.title = pr.ReadString();
        vjRoomBO.mode = pr.ReadUInt8();
        vjRoomBO.current_room_view = pr.ReadUInt32();
        vjRoomBO.sum_vj_view = pr.ReadUInt32();
        vjRoomBO.current_room_like = pr.ReadUInt32();
        // Follow counts are signed in this packet.
        vjRoomBO.current_room_follow = pr.ReadInt32();
        vjRoomBO.sum_vj_follow = pr.ReadUInt32();
        vjRoomBO.current_queue = pr.ReadUInt32();
        vjRoomBO.is_open_queue = pr.ReadUInt8();
        vjRoomBO.room_watch_condition = pr.ReadUInt8();
        vjRoomBO.room_play_condition = pr.ReadUInt8();
        vjRoomBO.min_bet_chip = pr.ReadUInt32();
        vjRoomBO.max_bet_chip = pr.ReadUInt32();
        vjRoomBO.donateBOs = new List<TopDonateBO>();
        // The donor count is a UInt32; a count of 0 leaves an empty list rather than null.
        int size_donate = pr.ReadUInt32();
        for (int i = 0; i < size_donate; i++)
        {
            topDonateBO = new TopDonateBO();
            topDonateBO.uid = pr.ReadUInt32();
            topDonateBO.name = pr.ReadString();
            topDonateBO.avatar = pr.ReadString();
            topDonateBO.gift_value = pr.ReadUInt32();
            vjRoomBO.donateBOs.Add(topDonateBO);
        }
        JsonData jsonData = JsonMapper.ToJson(vjRoomBO);
        FENRARIXUnityDebug.Log(MessageData.BLUE_HEX_COLOR + "VJ ROOM DETAIL : "+ jsonData+MessageData.END_COLOR);
        _gameState.RecvGetVJRoomDetail(vjRoomBO);
    }
    /// <summary>
    /// Receive
    /// uint32 current queue
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvRequestQueue(int packet_id, PacketReader pr)
    {
        // Queue size is sent as UInt32 but stored as int.
        int current_queue = pr.ReadUInt32();
        _gameState.RecvRequestQueue(current_queue);
    }
    /// <summary>
    /// Receive
    /// uint32 current queue
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvUpdateQueue(int packet_id, PacketReader pr)
    {
        int current_queue = pr.ReadUInt32();
        _gameState.RecvUpdateQueueVJ(current_queue);
    }
    /// <summary>
    /// Recieve
    /// uint32 current queue
    /// uint8 is_open_queue 1 => open
    /// </summary>
    void RecvOpenAndCloseQueue(int packet_id, PacketReader pr)
    {
        int current_queue = pr.ReadUInt32();
        // Any byte other than 1 means the queue is closed.
        bool is_open_queue = pr.ReadUInt8() == 1 ? true : false;
        FENRARIXUnityDebug.Log("OPEN AND CLOSE QUEUE : " + is_open_queue + " QUEUE STACK : " + current_queue);
        _gameState.RecvOpenAndCloseQueue(is_open_queue, current_queue);
    }
    /// <summary>
    /// Recieve
    /// uint16 room_id
    /// string title
    /// uint8 mode
    /// uint32 current_view
    /// uint32 sum_vj_view
    /// uint32 current_like
    /// int32 current_follow
    /// uint32 donatesize
    /// repaet 
    /// uint32 uid
    /// string name
    /// string avatar
    /// uint32 gift_value
    /// repaet
    /// user data
    /// uint32 uid
    /// string name
    /// string pic_url
    /// uint32 vj_current_chip
    /// uint32 vj_current_diamond
    /// uint32 current_chip
    /// uint32 highest_chip
    /// uint32 current_diamond
    /// uint8 level
    /// uint16 current_exp
    /// uint16 charm_equip
    /// uint16 seat_equip
    /// uint16 special_label_equip
    /// uint16 chip_equip
    /// uint32 sum_vj_like
    /// uint32 sum_vj_view
    /// uint32 sum_vj_follow
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvGetVJUseData(int packet_id, PacketReader pr)
    {
        TopDonateBO topDonateBO = new TopDonateBO();
        VJPlayerData vjPlayerData = new VJPlayerData();
        vjPlayerData.room_id = pr.ReadUInt16();
        vjPlayerData.title = pr.ReadString();
        vjPlayerData.mode = pr.ReadUInt8();
        vjPlayerData.current_view = pr.ReadUInt32();
        vjPlayerData.sum_vj_view = pr.ReadUInt32();
        vjPlayerData.current_like = pr.ReadUInt32();
        vjPlayerData.current_follow = pr.ReadInt32();
        // The donor list sits between the room fields and the dealer's user fields, so it has to
        // be read fully before the user block starts.
        int donate_size = pr.ReadUInt32();
        vjPlayerData.donateBOList = new List<TopDonateBO>();
        for (int i = 0; i < donate_size; i++)
        {
            topDonateBO = new TopDonateBO();
            topDonateBO.uid = pr.ReadUInt32();
            topDonateBO.name = pr.ReadString();
            topDonateBO.avatar = pr.ReadString();
            topDonateBO.gift_value = pr.ReadUInt32();
            vjPlayerData.donateBOList.Add(topDonateBO);
        }
        vjPlayerData.uid = pr.ReadUInt32();
        vjPlayerData.name = pr.ReadString();
        vjPlayerData.pic_url = pr.ReadString();
        vjPlayerData.vj_current_chip = pr.ReadUInt32();
        vjPlayerData.vj_current_diamond = pr.ReadUInt32();
        vjPlayerData.currentChip = pr.ReadUInt32();
        vjPlayerData.highest_wallet = pr.ReadUInt32();
        vjPlayerData.current_diamond = pr.ReadUInt32();
        vjPlayerData.level = pr.ReadUInt8();
        vjPlayerData.currentExp = pr.ReadUInt16();
        // The equipped slots arrive as bare ids; each is wrapped in an ItemBO with only item_id
        // set.
        vjPlayerData.charm_equip = new ItemBO();
        vjPlayerData.charm_equip.item_id = pr.ReadUInt16();
        vjPlayerData.seat_equip = new ItemBO();
        vjPlayerData.seat_equip.item_id = pr.ReadUInt16();
        vjPlayerData.special_label_equip = new ItemBO();
        vjPlayerData.special_label_equip.item_id = pr.ReadUInt16();
        vjPlayerData.chip_equip = new ItemBO();
        vjPlayerData.chip_equip.item_id = pr.ReadUInt16();
        vjPlayerData.sum_vj_like = pr.ReadUInt32();
        vjPlayerData.sum_vj_view = pr.ReadUInt32();
        vjPlayerData.sum_vj_follow = pr.ReadUInt32();
        _gameState.RecvGetVJUserData(vjPlayerData);
    }
    /// <summary>
    /// Recieve
    /// uint32 vj_uid
    /// uint8 is_follow = true
    /// </summary>
    /// <param name="packet_id"></param>
    /// <param name="pr"></param>
    void RecvFollowVJ(int packet_id, PacketReader pr)
    {
        int vj_uid = pr.ReadUInt32();
        // Any byte other than 1 is treated as unfollowed.
        bool is_follow = pr.ReadUInt8() == 1 ? true : false;
        _gameState.RecvFollowVJ(vj_uid, is_follow);
    }
    /// <summary>
    /// Recieve
    /// uin8 is_open_queue = 1 =>open
    /// uint8 is_room_close = 1 => close
    /// uint8 is_start_game = 1 => game started
    /// uint8 is_auto_summary => 1 => auto summary
    /// uint8 is_vj_terminate_room => 1 = terminate
    /// uint8 vote_progress
    /// uint32 vj current chip
    /// uint32 vj current_diamond
    /// uint32 current queue 
    /// uint32 current_view
    /// uint32 sum vj like
    /// uint32 sum vj follow
    /// uint16 room id
    /// string title
    /// uint8 mode
    /// uint32 sum_vj_view
    /// uint32 current_room_like
    /// int32 current_room_follow
    /// uint8 is_open_qeuue
    /// uint8 room_watch_conditon
    /// uint8 room_play_condition
    /// uint32 min_bet_chip
    /// uint32 max_bet_chip
    /// uint32 donates size
    /// list [size]
    /// uint32 uid
    /// string name
    /// string avatar
    /// uint32 gift_value
    /// list
    /// </summary>
    void RecvVJRoomStatusPanel(int packet_id, PacketReader pr)
    {
        VJRoomBO VJ_Room = new VJRoomBO();
        // Fields must be read in exactly the server's byte order; reordering any read shifts all
        // the values after it.
        VJ_Room.is_open_queue = pr.ReadUInt8();
        VJ_Room.is_room_close = pr.ReadUInt8();
        VJ_Room.is_start_game = pr.ReadUInt8();
        VJ_Room.is_auto_summary = pr.ReadUInt8();
        VJ_Room.is_vj_terminate_room = pr.ReadUInt8();

        VJ_Room.vote_progress = pr.ReadUInt8();
        VJ_Room.vj_current_chip = pr.ReadUInt32();
        VJ_Room.vj_current_diamond = pr.ReadUInt32();
        VJ_Room.current_queue = pr.ReadUInt32();
        VJ_Room.current_room_view = pr.ReadUInt32();
        VJ_Room.sum_vj_like = pr.ReadUInt32();
        VJ_Room.sum_vj_follow = pr.ReadUInt32();
        VJ_Room.room_id = pr.ReadUInt16();
        VJ_Room.title = pr.ReadString();
        VJ_Room.mode = pr.ReadUInt8();
        VJ_Room.sum_vj_view = pr.ReadUInt32();
        VJ_Room.current_room_like = pr.ReadUInt32();
        VJ_Room.current_room_follow = pr.ReadInt32();
        // is_open_queue appears twice in this packet; this second read overwrites the value taken
        // at the top.
        VJ_Room.is_open_queue = pr.ReadUInt8();
        VJ_Room.room_watch_condition = pr.ReadUInt8();
        VJ_Room.room_play_condition = pr.ReadUInt8();
        VJ_Room.min_bet_chip = pr.ReadUInt32();
        VJ_Room.max_bet_chip = pr.ReadUInt32();
        VJ_Room.donateBOs = new List<TopDonateBO>();
        int size_donate = pr.ReadUInt32();

        TopDonateBO topDonateBO;
        for (int i = 0; i < size_donate; i++)
        {
            topDonateBO = new TopDonateBO();
            topDonateBO.uid = pr.ReadUInt32();
            topDonateBO.name = pr.ReadString();
            topDonateBO.avatar = pr.ReadString();
            topDonateBO.gift_value = pr.ReadUInt32();
            VJ_Room.donateBOs.Add(topDonateBO);
        }
        JsonData data = JsonMapper.ToJson(VJ_Room);
        FENRARIXUnityDebug.Log("VJ PANEL : "+ data);
        _gameState.RecvVJRoomStatusPanel(VJ_Room);
    }

    void RecvRoomGameResultVJ(int packet_id, PacketReader pr)
    {
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        UserDataBO gameUserData = new UserDataBO();
        CardBO cardBO = new CardBO();
        gameRoomDataBO.room_id = pr.ReadUInt16();
        gameRoomDataBO.seat_length = pr.ReadUInt8();
        gameRoomDataBO.game_state = pr.ReadUInt8();
        gameRoomDataBO.userDatas = new List<UserDataBO>();
        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            gameUserData = new UserDataBO();
            gameUserData.seat_position = pr.ReadUInt8();
            gameUserData.uid = pr.ReadUInt32();
            gameUserData.is_vip = pr.ReadUInt8();
            gameUserData.bet_chip = pr.ReadUInt32();
            gameUserData.receive_chip = pr.ReadUInt32();
            gameUserData.receive_chip_double = pr.ReadUInt32();
            gameUserData.receive_chip_tax = pr.ReadUInt32();
            gameUserData.buy_in_chip = pr.ReadInt32();
            gameUserData.isWin = pr.ReadUInt8();
            gameUserData.handcard = new HandCardBO();
            gameUserData.handcard.card_length = pr.ReadUInt8();
            gameUserData.handcard.score_point = pr.ReadUInt8();
            gameUserData.handcard.suit_point = pr.ReadUInt8();
            gameUserData.handcard.double_reward = pr.ReadUInt8();
            gameUserData.handcard.type = pr.ReadUInt8();
            // In the dealer-room result, life and win_stack sit between the hand header and the
            // card list, unlike the normal room result.
            gameUserData.life = pr.ReadUInt8();
            gameUserData.win_stack = pr.ReadUInt16();
            gameUserData.handcard.cardsBO = new List<CardBO>();
            for (int j = 0; j < gameUserData.handcard.card_length; j++)
            {
                cardBO = new CardBO();
                cardBO.card_id = pr.ReadUInt8();
                cardBO.card_suit = pr.ReadUInt8();
                cardBO.name = pr.ReadString();
                gameUserData.handcard.cardsBO.Add(cardBO);
            }
            gameRoomDataBO.userDatas.Add(gameUserData);
        }
        JsonData datamoredata = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("VJ RESULT : " + datamoredata);
        _gameState.RecvRoomGameResult(gameRoomDataBO);
    }

    void RecvPingSuccess(int packet_id , PacketReader pr)
    {
        // The ping byte is only logged.
        int ping = pr.ReadUInt8();
        FENRARIXUnityDebug.Log("ping : " + ping );
    }

    void RecvNotification(int packet_id , PacketReader pr)
    {
        // The notification id is one byte.
        int id = pr.ReadUInt8();
        string notification_type = pr.ReadString();
        string notification = pr.ReadString();
        FENRARIXUnityDebug.Log(MessageData.RED_HEX_COLOR+"ID : "+ id+" type : "+notification_type+"  msg : "+notification+MessageData.END_COLOR);
        _gameState.RecvNotification(id , notification_type , notification);
    }

    /// <summary>
    /// Each say-OK packet from the server is answered at once with a say-OK request; sending it
    /// from anywhere else adds extra replies.
    /// </summary>
    void RecvConfirmSayOK(int packet_id , PacketReader pr)
    {
        // Replies using the same request method that the game can also call directly.
        RequestConfirmSayOK();
    }
    #endregion RECIEVE

}

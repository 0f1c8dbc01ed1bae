/*
 * Keeps one room-server connection alive across scenes and routes traffic between the game and the
 * room server. It follows the same lifecycle as the lobby state: a lazily created singleton that
 * survives scene loads, a private phase that gates Connect and Disconnect, and a
 * FENRARIXRoomPacket built in Awake. Room requests are handed unchanged to the packet. Server
 * results for seating, betting, drawing, countdowns, results, chat, gifts and VJ rooms come back
 * through the Recv methods, which call the matching FENRARIXCoreManager handler. The owner must
 * call ProcessEvents for the packet's events to be processed.
 */
using System.Collections.Generic;
using UnityEngine;

public class FENRARIXGameRoomState : MonoBehaviour
{
    /// <summary>
    /// Connection phase checked by Connect and Disconnect.
    /// </summary>
    private enum State { DISCONNECTED, DISCONNECTING, CONNECTED, CONNECTING }
    private State _State;

    /// <summary>
    /// Server table state codes, as StateGame.GetTableType reads them (9 END, 10 WAIT_VJ_SUMMARY,
    /// 11 SHOW_VJ_SUMMARY_TOTAL).
    /// </summary>
    public enum States { GAME_END_STATE = 9, WAIT_VJ_SUMMARY_TOTAL = 10, GAME_SHOW_SUMMARY_TOTAL = 11 }
    /// <summary>
    /// Built in Awake with this component as its owner.
    /// </summary>
    private FENRARIXRoomPacket _Packet;
    private FENRARIXCoreManager _CoreManager;

    /// <summary>
    /// Host object that resetGameState destroys.
    /// </summary>
    private static GameObject gameObjectState;
    private static FENRARIXGameRoomState instance = null;

    /// <summary>
    /// The first call creates the host object and adds this component, which runs Awake before the
    /// instance is returned. Later calls return the same instance until resetGameState runs.
    /// </summary>
    public static FENRARIXGameRoomState GetInstance()
    {
        if (instance == null)
        {
            gameObjectState = new GameObject("FENRARIXGameRoomState");
            instance = gameObjectState.AddComponent<FENRARIXGameRoomState>();
            GameObject.DontDestroyOnLoad(gameObjectState);
        }

        return instance;
    }

    /// <summary>
    /// Clears the static reference so the next GetInstance creates a fresh component. Destroy takes
    /// effect at the end of the frame, so the old host object can still exist briefly.
    /// </summary>
    public static void resetGameState()
    {
        GameObject.Destroy(gameObjectState);
        instance = null;
    }

    public static FENRARIXGameRoomState Instance
    {
        get { return GetInstance(); }
    }

    /// <summary>
    /// Only acts from DISCONNECTED. The phase becomes CONNECTING before the packet call, so a
    /// result reported from inside Connect is not overwritten afterwards.
    /// </summary>
    public void Connect(string host, int port)
    {
        if (_State != State.DISCONNECTED)
            return;

        _State = State.CONNECTING;
        _Packet.Connect(host, port);
    }

    /// <summary>
    /// Only acts from CONNECTED. The phase is cleared first, and the packet's later OnDisconnected
    /// then tells the core manager.
    /// </summary>
    public void Disconnect()
    {
        if (_State != State.CONNECTED)
            return;

        _State = State.DISCONNECTED;
        _Packet.Disconnect();
    }
    /// <summary>
    /// Sets CONNECTED without checking the current phase.
    /// </summary>
    public void OnConnected()
    {
        _State = State.CONNECTED;
    }

    /// <summary>
    /// Reported by the packet layer both for a drop and after a local Disconnect(), and passed on
    /// to the core manager.
    /// </summary>
    public void OnDisconnected()
    {
        _State = State.DISCONNECTED;

        _CoreManager.OnRoomDisconnected();
    }

    /// <summary>
    /// Resets the phase so Connect can be retried. Unlike OnDisconnected, it does not notify the
    /// core manager.
    /// </summary>
    public void OnFailed()
    {
        _State = State.DISCONNECTED;
    }

    /// <summary>
    /// Needs both the packet's flag and the CONNECTED phase to be true.
    /// </summary>
    public bool Connected()
    {
        return _Packet.Connected && _State == State.CONNECTED;
    }

    public bool ConnectFailed()
    {
        return _Packet.Failed;
    }

    public void ProcessEvents()
    {
        _Packet.ProcessEvents();
    }

    /// <summary>
    /// Unity runs Awake during AddComponent, so the core manager and packet are set before
    /// GetInstance returns.
    /// </summary>
    void Awake()
    {
        _CoreManager = FENRARIXCoreManager.Instance;
        _Packet = new FENRARIXRoomPacket(this);
        _State = State.DISCONNECTED;
    }

    #region ReqeustAPI
    /// <summary>
    /// Sends the room id and password along with the login profile in a single request. A success
    /// arrives with no data through RecvLoginRoomServer.
    /// </summary>
    public void RequestLoginRoomServer(string acountID, int accountType, string name, int sex, string avatar_string, string birthday, int platform, int room_id, string password)
    {
        _Packet.RequestLoginRoomServer(acountID, accountType, name, sex, avatar_string, birthday, platform,room_id,password);
    }

    public void RequestJoinRoom(int roomd_id)
    {
        _Packet.RequestJoinRoom(roomd_id);
    }

    public void RequestGetMyUserData()
    {
        _Packet.RequestGetMyUserData();
    }

    public void RequestGetUserData(int accountID)
    {
        _Packet.RequestGetUserData(accountID);
    }

    public void RequestSpinWheelofFortune()
    {
        _Packet.RequestSpinWheelofFortune();
    }

    public void RequestGetShopData()
    {
        _Packet.RequestGetShopData();
    }

    public void RequestBuyItem(int item_id)
    {
        _Packet.RequestBuyItem(item_id);
    }

    public void RequestThrowAction(int item_id, int uid, int qty)
    {
        _Packet.RequestThrowAction(item_id, uid, qty);
    }

    public void RequestCharm(int item_id,int uid)
    {
        _Packet.RequestCharm(item_id, uid);
    }

    /// <summary>
    /// When no in-app purchase JSON is given, the default empty string is forwarded as it is.
    /// </summary>
    public void RequestAutoBuy(int condition_type, int buy_price_type, int item_id,string inappurchase_json="")
    {
        _Packet.RequestAutoBuy(condition_type, buy_price_type, item_id, inappurchase_json);
    }

    public void RequestBuyItemInapp(int platform_type, int product_id, string payload)
    {
        _Packet.RequestBuyItemInapp(platform_type, product_id, payload);
    }

    public void RequestEquipItem(int item_id)
    {
        _Packet.RequestEquipItem(item_id);
    }

    /// <summary>
    /// Takes an item type and forwards it as given.
    /// </summary>
    public void RequestUnequip(int item_type)
    {
        _Packet.RequestUnequip(item_type);
    }

    public void RequestThrowGift(int item_id, int qty)
    {
        _Packet.RequestThrowGift(item_id, qty);
    }

    public void RequestSit(int chairNumber,int buyin)
    {
        _Packet.RequestSit(chairNumber,buyin);
    }

    public void RequestChat(string message)
    {
        _Packet.RequestChat(message);
    }

    public void RequestStandUp()
    {
        _Packet.RequestStandUP();
    }

    public void RequestBetChip(int bet_chip)
    {
        _Packet.RequestBetChip(bet_chip);
    }

    /// <summary>
    /// Forwards to the packet's RequestCallCard, the packet-side name for drawing a card.
    /// </summary>
    public void RequestDraw()
    {
        _Packet.RequestCallCard();
    }

    public void RequestPassTurn()
    {
        _Packet.RequestPassTurn();
    }

    public void RequestOpenCloseVJRoom(int condition)
    {
        _Packet.RequestOpenCloseVJRoom(condition);
    }

    public void RequestStartAndStopVJGame(int value)
    {
        _Packet.RequestStartAndStopVJGame(value);
    }

    /// <summary>
    /// Forwards to the packet's RequestOpenAndCloseJoinQueue; the value is passed through
    /// uninterpreted.
    /// </summary>
    public void RequestOpenAndCloseQueue(int value)
    {
        _Packet.RequestOpenAndCloseJoinQueue(value);
    }

    public void RequestVJAutoSummary(int value)
    {
        _Packet.RequestVJAutoSummary(value);
    }

    public void RequestVJSummaryTotal()
    {
        _Packet.RequestVJSummaryTotal();
    }

    public void RequestGetVJUserData(int vj_uid)
    {
        _Packet.RequestGetVJUserData(vj_uid);
    }

    public void RequestVJRoomDetail()
    {
        _Packet.RequestVJRoomDetail();
    }

    public void RequestQueue()
    {
        _Packet.RequestQueue();
    }

    public void RequestLikeVJ() 
    {
        _Packet.RequestLikeVJ();
    }

    public void RequestFollowVJ(int uid, bool request_follow)
    {
        _Packet.RequestFollowVJ(uid, request_follow);
    }

    public void RequestDestroyVJRoom()
    {
        _Packet.RequestDestroyVJRoom();
    }

    /// <summary>
    /// Forwards to the packet's RequestConfirmSayOK; the public name keeps its own spelling.
    /// </summary>
    public void RequestComfirmSayOK()
    {
        _Packet.RequestConfirmSayOK();
    }

    #endregion ReqeustAPI

    #region ReceiveAPI

    /// <summary>
    /// Each receive method forwards its arguments directly to a core manager handler and leaves the
    /// phase untouched.
    /// </summary>
    public void RecvGetShopData(List<ItemBO> itemBOList)
    {
        _CoreManager.OnGetShopData(itemBOList);
    }

    /// <summary>
    /// Carries no data; reaching this method is itself the success signal.
    /// </summary>
    public void RecvLoginRoomServer()
    {
        _CoreManager.OnLoginRoomSuccess();
    }

    public void ReceiveJoinRoom(GameRoomDataBO gameRoomData)
    {
        _CoreManager.OnJoinRoom(gameRoomData);
    }

    public void RecvGetMyUserData(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        _CoreManager.OnMyGetUserData(userDataBO,itemBOList);
    }

    public void RecvGetUserData(UserDataBO userDataBO)
    {
        _CoreManager.OnGetUserData(userDataBO);
    }

    /// <summary>
    /// Calls the core manager's OnSpingWheelofFortune; the name is used as it stands.
    /// </summary>
    public void RecvWheelofFortune(WheelofFortuneBO wheelBO)
    {
        _CoreManager.OnSpingWheelofFortune(wheelBO);
    }

    public void RecvThrowAction(int startChairNumber, int targetChairNumber, int item_id, int amount)
    {
        _CoreManager.OnGiftActionThrow(startChairNumber, targetChairNumber,item_id, amount);
    }

    public void RecvThrowCharm(int startChairNumber, int targetChairNumber, int item_id)
    {
        _CoreManager.OnCharmThrow(startChairNumber, targetChairNumber, item_id);
    }

   public void RecvThrowGift(UserDataBO userDataBO, ItemBO itemBO)
    {
        _CoreManager.OnGiftThrow(userDataBO,itemBO);
    }

    public void RecvChangeItem(UserDataBO userDataBO)
    {
        _CoreManager.OnChangeItem(userDataBO);
    }

    public void RecvPopupAutoBuy(AutoBuyBO autoBuyBO)
    {
        _CoreManager.OnPopupAutoBuy(autoBuyBO);
    }
    public void RecvResponseAutoBuy(bool is_success, int condition_type)
    {
        _CoreManager.OnResponseAutoBuy(is_success,condition_type);
    }
    public void RecvBuyItemInapperchase(bool is_success, string message)
    {
        _CoreManager.OnBuyItemInapp(is_success,message);
    }
    #endregion ReceiveAPI

    #region RecvGameRoomAPI

    public void RecvRoomUpdatePlayerInGame(GameRoomDataBO gameRoomData)
    {
        _CoreManager.OnRoomUpdatePlayerStatus(gameRoomData);
    }

    public void RecvRoomFirstDraw(GameRoomDataBO gameRoomData)
    {
        _CoreManager.OnFirstDraw(gameRoomData);
    }

    public void RecvRoomSecondDraw(UserDataBO userDataBO)
    {
        _CoreManager.OnSecondDraw(userDataBO);
    }

    /// <summary>
    /// Only the uid is passed on, so the object must not be null or this line throws.
    /// </summary>
    public void RecvRoomOtherPlayerStand(UserDataBO userDataBO)
    {
        _CoreManager.OnOtherPlayerStand(userDataBO.uid);
    }

    public void RecvRoomOtherPlayerLeave( int uid)
    {
        _CoreManager.OnOtherPlayerLeave(uid);
    }

    /// <summary>
    /// The state arrives as a raw int and is not converted to the States enum here. For example, 9
    /// reaches the core manager unchanged, not as GAME_END_STATE.
    /// </summary>
    public void ReceiveGameRoomState(int state)
    {
        _CoreManager.OnGameRoomState(state);
    }

    public void RecvRoomOtherPlayerSitted(UserDataBO user)
    {
        _CoreManager.OnOtherPlayerSitted(user);
    }

    public void RecvBetChip(UserDataBO userDataBO)
    {
        _CoreManager.OnBetChip(userDataBO);
    }

    public void RecvCountdownWaitStart(int secondTime)
    {
        _CoreManager.OnCountdownWaitStart(secondTime);
    }

    public void RecvCountdownStartGame(int secondTime)
    {
        _CoreManager.OnCountdownStartGame(secondTime);
    }

    public void RecvCountdownCallCard(UserDataBO userDataBO, int secTime)
    {
        _CoreManager.OnCountdownCallCard(userDataBO,secTime);
    }

    /// <summary>
    /// The seat position is passed to OnPlayerTurn; the receiving handler names it as the player
    /// whose turn it is.
    /// </summary>
    public void RecvRoomCurrentPosition(int seat_position)
    {
        _CoreManager.OnPlayerTurn(seat_position);
    }

    public void RecvGameShowSummaryTotal(GameRoomDataBO gameRoomData)
    {
        _CoreManager.OnGameShowSummaryTotal(gameRoomData);
    }

    public void RecvRoomGameResult(GameRoomDataBO gameRoomData)
    {
        _CoreManager.OnGameResult(gameRoomData);
    }

    

    public void RecvChatRoom(ChatBO chat)
    {
        _CoreManager.OnChatRoom(chat);
    }

    /// <summary>
    /// Calls OnMeSitted; the other-player sit event goes through RecvRoomOtherPlayerSitted instead.
    /// </summary>
    public void RecvPlayerSit(UserDataBO userDataBO)
    {
        _CoreManager.OnMeSitted(userDataBO);
    }
    
    /// <summary>
    /// Both values are forwarded as plain ints for the core manager to interpret.
    /// </summary>
    public void RecvStandUp(int stand_state, int current_chip)
    {
        _CoreManager.OnMeStandUp(stand_state, current_chip);
    }
    
    public void RecvLeaveRoom()
    {
        _CoreManager.OnPlayerLeaveRoom();
    }

    public void RecvDestroyRoom()
    {
        _CoreManager.OnDestroyRoom();
    }       
    
    public void RecvNotification(int id, string type, string message)
    {
        _CoreManager.OnAlertEvent(id, type,message);
    }
    #endregion RecvGameRoomAPI

    #region RecvVJLobbyAPI
    /// <summary>
    /// Carries no data and simply tells the core manager to wait for the VJ summary.
    /// </summary>
    public void RecvWaitVJSummaryTotal()
    {
        _CoreManager.OnWaitVJSummaryTotal();
    }

    public void RecvGetVJUserData(VJPlayerData vjPlayerData)
    {
        _CoreManager.OnGetVJUserData(vjPlayerData);
    }

    public void RecvFollowVJ(int vj_uid,bool isFollow)
    {
        _CoreManager.OnFollowVJ(vj_uid, isFollow);
    }

    #endregion RecvVJLobbyAPI

    #region RecvVJGameRoomAPI
    public void RecvJoinVJRoom(GameRoomDataBO gameRoomDataBO)
    {
        _CoreManager.OnJoinVJRoom(gameRoomDataBO);
    }

    public void RecvGetVJRoomDetail(VJRoomBO vjRoomBO)
    {
        _CoreManager.OnGetVJRoomDetail(vjRoomBO);
    }

    /// <summary>
    /// Forwards to OnBroadcastQueueStatus with the open flag and the queue order.
    /// </summary>
    public void RecvOpenAndCloseQueue(bool isOpenQueue,int queueOrder)
    {
        _CoreManager.OnBroadcastQueueStatus(isOpenQueue,queueOrder);
    }

    public void RecvUpdateQueueVJ(int queue)
    {
        _CoreManager.OnUpdateQueueVJ(queue);
    }

    /// <summary>
    /// The queue number received is forwarded to OnYouGotQueue.
    /// </summary>
    public void RecvRequestQueue(int you_got_queue)
    {
        _CoreManager.OnYouGotQueue(you_got_queue);
    }

    public void RecvVJRoomStatusPanel(VJRoomBO vjRoomBO)
    {
        _CoreManager.OnVJStatusPanel(vjRoomBO);
    }


    public void RecvVJDestroyRoom()
    {
        _CoreManager.OnVJDestroyRoom();
    }

    /// <summary>
    /// Forwards the room data that comes with a VJ room shutdown; RecvVJDestroyRoom above signals
    /// destruction without data.
    /// </summary>
    public void RecvVJResultShutdownRoom(VJRoomBO roomBO)
    {
        _CoreManager.OnVJResultShutdownRoom(roomBO);
    }

    #endregion RecvVJGameRoomAPI
}

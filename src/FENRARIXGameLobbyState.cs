/*
 * Keeps one lobby connection alive across scenes and routes traffic between the game and the lobby
 * server. Outgoing calls are handed unchanged to the FENRARIXLobbyPacket this component owns.
 * Incoming results come back through the Receive/Recv methods, which forward them straight to
 * FENRARIXCoreManager. A private phase value gates connecting. Connect moves it from DISCONNECTED
 * to CONNECTING. The packet, which is given this component when it is built, can report back
 * through OnConnected, OnDisconnected or OnFailed. Packet events are only processed when the owner
 * calls ProcessEvents.
 */
using System.Collections.Generic;
using UnityEngine;

public class FENRARIXGameLobbyState : MonoBehaviour
{
    /// <summary>
    /// Connection phase that Connect and Disconnect check before acting.
    /// </summary>
    private enum State { DISCONNECTED, DISCONNECTING, CONNECTED, CONNECTING }
    private State _State;
    /// <summary>
    /// Built in Awake with this component as its owner, so the packet always has a reference back
    /// to this instance.
    /// </summary>
    private FENRARIXLobbyPacket _Packet;
    /// <summary>
    /// Cached once in Awake. Every receive method and OnDisconnected go through this reference.
    /// </summary>
    private FENRARIXCoreManager _CoreManager;

    /// <summary>
    /// Host object of the singleton. It is kept so that resetGameState can destroy it.
    /// </summary>
    private static GameObject gameObjectState;
    private static FENRARIXGameLobbyState instance = null;

    /// <summary>
    /// On the first call this creates a host object and adds this component to it. Adding the
    /// component runs Awake, so the packet and core manager are ready by the time the instance is
    /// returned. Later calls return the same instance until resetGameState clears it.
    /// </summary>
    public static FENRARIXGameLobbyState GetInstance()
    {
        if (instance == null)
        {
            gameObjectState = new GameObject("FENRARIXGameLobbyState");
            instance = gameObjectState.AddComponent<FENRARIXGameLobbyState>();
            // Without this, loading a scene would destroy the component, and the packet reference
            // and phase would go with it.
            GameObject.DontDestroyOnLoad(gameObjectState);
        }

        return instance;
    }

    /// <summary>
    /// Clears the static reference, so the next GetInstance builds a fresh component with a new
    /// packet in the DISCONNECTED phase. Unity's Destroy is deferred to the end of the frame, so
    /// the old object can briefly coexist with a new one.
    /// </summary>
    public static void resetGameState()
    {
        GameObject.Destroy(gameObjectState);
        instance = null;
    }

    public static FENRARIXGameLobbyState Instance
    {
        get { return GetInstance(); }
    }

    /// <summary>
    /// Only acts from DISCONNECTED, so repeated calls while CONNECTING or CONNECTED do nothing. The
    /// phase is set before the packet call. If the packet reports success or failure from inside
    /// Connect, that result is therefore not overwritten afterwards.
    /// </summary>
    public void Connect(string host, int port)
    {
        if (_State != State.DISCONNECTED)
            return;

        _State = State.CONNECTING;
        _Packet.Connect(host, port);
    }

    /// <summary>
    /// Only acts from CONNECTED, so a call made while still CONNECTING is ignored. The phase is
    /// cleared before the packet is told, so the later OnDisconnected only repeats the value and
    /// then notifies the core manager.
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
    /// Unlike Disconnect() and OnFailed(), this path notifies the core manager. The packet layer
    /// calls it for a server-side drop and after a local Disconnect().
    /// </summary>
    public void OnDisconnected()
    {
        _State = State.DISCONNECTED;

        _CoreManager.OnLobbyDisconnected();
    }

    /// <summary>
    /// Returns to DISCONNECTED so Connect can be tried again. The core manager is not notified
    /// here. ConnectFailed exposes the packet's own failure flag instead.
    /// </summary>
    public void OnFailed()
    {
        _State = State.DISCONNECTED;
    }

    /// <summary>
    /// Both the packet's flag and this component's phase must agree. For example, right after
    /// Disconnect the phase is DISCONNECTED, so this returns false whatever the packet reports.
    /// </summary>
    public bool Connected()
    {
        return _Packet.Connected && _State == State.CONNECTED;
    }

    /// <summary>
    /// Reads only the packet's Failed flag and ignores the phase.
    /// </summary>
    public bool ConnectFailed()
    {
        return _Packet.Failed;
    }

    /// <summary>
    /// Nothing in this component calls this. The owner must call it for the packet to process its
    /// events.
    /// </summary>
    public void ProcessEvents()
    {
        _Packet.ProcessEvents();
    }

    /// <summary>
    /// Unity runs Awake while AddComponent is executing, before GetInstance stores and returns the
    /// instance.
    /// </summary>
    void Awake()
    {
        _CoreManager = FENRARIXCoreManager.Instance;
        _Packet = new FENRARIXLobbyPacket(this);
        _State = State.DISCONNECTED;
    }

    public void RequestChunkLength(int length)
    {
        _Packet.RequestChunkLength(length);
    }

    /// <summary>
    /// Forwards to the packet's RequestBoardcastChunk, whose name has its words in a different
    /// order.
    /// </summary>
    public void RequestChunkBoardcast(string chunk)
    {
        _Packet.RequestBoardcastChunk(chunk);
    }

    public void RequestPing()
    {
        _Packet.RequestPing();
    }

    #region ReqeustAPI

    /// <summary>
    /// Each request method in this region passes its arguments unchanged to a packet method and
    /// checks no phase. Whether a request sent while not connected is dropped or queued is up to
    /// the packet.
    /// </summary>
    public void RequestLogin(string version, string acountID, int accountType, string name, int sex, string avatar_string, string birthday, int platform)
    {
        _Packet.RequestLogin(version, acountID, accountType, name, sex, avatar_string, birthday, platform);
    }

    public void RequestQuickJoinLobbyRoom()
    {
        _Packet.RequestQuickJoinLobbyRoom();
    }

    public void RequestGetShopData()
    {
        _Packet.RequestGetShopData();
    }

    public void RequestBuyItemInapp(int platform_type, int product_id, string payload)
    {
        _Packet.RequestBuyItemInapp(platform_type, product_id, payload);
    }

    public void RequestBuyItem(int item_id)
    {
        _Packet.RequestBuyItem(item_id);
    }

    /// <summary>
    /// Forwards to the packet's RequestDialyReward. The Get prefix exists only on this side.
    /// </summary>
    public void RequestGetDialyReward()
    {
        _Packet.RequestDialyReward();
    }

    public void RequestClaimDialyReward()
    {
        _Packet.RequestClaimDialyReward();
    }

    public void RequestGetExpTable()
    {
        _Packet.RequestGetExpTable();
    }

    public void RequestCreateRoom(int minBet, string password)
    {
        _Packet.RequestCreateRoom(minBet, password);
    }

    public void RequestCreateVJRoom(int minBet, int veiwer_permission, int player_permission)
    {
        _Packet.RequestCreateVJRoom(minBet, veiwer_permission, player_permission);
    }

    /// <summary>
    /// Despite the Get name, this sends the packet's RequestJoinRoom with the room id and password.
    /// </summary>
    public void RequestGetJoinRoomData(int roomId, string password)
    {
        _Packet.RequestJoinRoom(roomId, password);      
    }

    public void RequestGetRoomGroup()
    {
        _Packet.RequestGetRoomGroup();
    }

    public void RequestRoomData(int groupId)
    {
        _Packet.RequestGetRoomData(groupId);
    }

    public void RequestVJRoomData()
    {
        _Packet.RequestVJRoomData();
    }

    public void RequestGetItembox()
    {
        _Packet.RequestGetItembox();
    }

    public void RequestGetItempack()
    {
        _Packet.RequestGetItemPack();
    }

    public void RequestUseItembox(int item_id)
    {
        _Packet.RequestUseItembox(item_id);
    }

    public void RequestUseItemVIP(int item_id)
    {
        _Packet.RequestUseItemVIP(item_id);
    }

    public void RequestEquipItem(int item_id)
    {
        _Packet.RequestEquipItem(item_id);
    }

    public void RequestUnequipCharm()
    {
        _Packet.RequestUnequipCharm();
    }

    public void RequestUnequipChip()
    {
        _Packet.RequestUnequipChip();
    }

    public void RequestUnequipIcon()
    {
        _Packet.RequestUnequipIcon();
    }

    public void RequestUnequipLabel()
    {
        _Packet.RequestUnequipLabel();
    }

    public void RequestClaimInbox(int inbox_id)
    {
        _Packet.RequestClaimInbox(inbox_id);
    }

    public void RequestClaimAllInbox()
    {
        _Packet.RequestClaimAllinbox();
    }

    public void RequestGetAchievement()
    {
        _Packet.RequestGetAchievement();
    }

    public void RequestClaimAchievement(int achievement_id)
    {
        _Packet.RequestClaimAchievement(achievement_id);
    }

    public void RequestGetGameinfo()
    {
        _Packet.RequestGetGameInfo();
    }

    public void RequestGetNews()
    {
        _Packet.RequestGetNews();
    }

    /// <summary>
    /// Forwards to the packet's RequesGetRank; the name is used as it stands on both sides.
    /// </summary>
    public void RequesGetRank()
    {
        _Packet.RequesGetRank();
    }

    public void RequestClaimAdsEXP()
    {
        _Packet.RequestClaimAdsEXP();
    }

    public void RequestClaimAdsChip()
    {
        _Packet.RequestClaimAdsChip();
    }

    public void RequestClaimAdsReward()
    {
        _Packet.RequestClaimAdsReward();
    }

    public void RequestGetItemInapperchase()
    {
        _Packet.RequestGetItemInapperchase();
    }

    public void RequestGetMyUserData()
    {
        _Packet.RequestGetMyUserData();
    }
    #endregion ReqeustAPI

    #region ReceiveAPI
    /// <summary>
    /// Each method in this region passes its arguments straight to the matching core manager
    /// handler and leaves the connection phase untouched.
    /// </summary>
    public void ReceiveLoginFail(int id, string message, string url)
    {
        _CoreManager.OnLoginLobbyFail(id, message, url);
    }

    public void ReceiveLoginSuccess(UserDataBO userBO, List<ItemBO> itemBOList)
    {
        _CoreManager.OnLoginLobbySuccess(userBO, itemBOList);
    }

    public void RecvGetMyUserData(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        _CoreManager.OnMyGetUserData(userDataBO, itemBOList);
    }

    public void RecvGetUserData(UserDataBO userDataBO)
    {
        _CoreManager.OnGetUserData(userDataBO);
    }

    /// <summary>
    /// The ip and port arrive as strings and are forwarded as received, without parsing.
    /// </summary>
    public void RecvJoinLobby(int room_id, string ip, string port)
    {
        _CoreManager.OnJoinLobbyRoom(room_id, ip, port);
    }

    public void RecvGetRoomGroup(RoomGroupBO groupRoomBO)
    {       
        _CoreManager.OnGetRoomGroupData(groupRoomBO);
    }

    public void RecvGetRoomData(RoomBO roomBO)
    {      
        _CoreManager.OnGetRoomData(roomBO);
    }

    public void RecvGetShopData(List<ItemBO> itemBOList)
    {
        _CoreManager.OnGetShopData(itemBOList);
    }

    public void RecvGetDialyReward(List<DailyRewardBO> dialyRewardBOList)
    {
        _CoreManager.OnGetDialyReward(dialyRewardBOList);
    }

    public void RecvClaimDialyReward(DailyRewardBO dialyRewardBO)
    {
        _CoreManager.OnClaimDialyReward(dialyRewardBO);
    }

    public void RecvVJRoomData(VJRoomGroupBO vjRoomGroupBO)
    {
        _CoreManager.OnGetVJRoomData(vjRoomGroupBO);
    }

    public void RecvUseItembox(ItemboxBO itemboxBO)
    {
        _CoreManager.OnUseItembox(itemboxBO);
    }

    public void RecvGetItembox(List<ItemboxBO> itemboxBOList)
    {
        _CoreManager.OnGetItembox(itemboxBOList);
    }

    public void RecvGetItempack(List<ItempackBO> itempackBOList)
    {
        _CoreManager.OnGetItempack(itempackBOList);
    }

    public void RecvGetInapperchase(List<InapperchaseBO> inapperchaseBOList)
    {
        _CoreManager.OnGetInapperchaseData(inapperchaseBOList);
    }

    /// <summary>
    /// Public name differs from the core manager handler it calls, OnBuyItemInapp.
    /// </summary>
    public void RecvBuyItemInapperchase(bool is_success,string message)
    {
        _CoreManager.OnBuyItemInapp(is_success, message);
    }

    public void RecvClaimAdsReward(string rewardType,int rewardAmount)
    {
        _CoreManager.OnClaimAdsReward(rewardType, rewardAmount);
    }

    public void RecvGetAchievement(List<AchievementBO> achievementBOList)
    {
        _CoreManager.OnGetAchievement(achievementBOList);
    }

    public void RecvClaimAchievement(AchievementBO achievementBO)
    {
        _CoreManager.OnClaimAchievement(achievementBO);
    }

    public void RecvClaimInbox(InboxBO inboxBO)
    {
        _CoreManager.OnClaimInbox(inboxBO);
    }

    public void RecvClaimAllInbox(int recieve_chip, int recieve_gold, List<ItemBO> itemBOList)
    {
        _CoreManager.OnClaimAllInbox(recieve_chip, recieve_gold, itemBOList);
    }

    public void RecvGetGameinfo(string game_version, string assetbundle_version, string assetBundleUrl)
    {
        _CoreManager.OnGetGameinfo(game_version, assetbundle_version, assetBundleUrl);
    }

    public void RecvGetNews(List<NewsBO> newsBOList)
    {
        _CoreManager.OnGetNews(newsBOList);
    }

    public void RecvGetExpTable(List<ExpTableBO> expTableBOList)
    {
        _CoreManager.OnGetExpTable(expTableBOList);
    }

    public void RecvGetRank(List<UserDataBO> rankList)
    {
        _CoreManager.OnGetRank(rankList);
    }
    /// <summary>
    /// Also reachable from the room state, which forwards to the same OnAlertEvent handler.
    /// </summary>
    public void RecvNotification(int id, string type, string message)
    {
        _CoreManager.OnAlertEvent(id, type, message);
    }
    #endregion ReceiveAPI


}

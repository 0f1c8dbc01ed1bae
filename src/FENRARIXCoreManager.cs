/*
 * Turns screen calls into requests on one of two connection states, and turns their replies back
 * into calls to whatever listeners the screens have registered. Each listener list is one
 * multicast delegate field. Most lists have an Add and a Remove method, some have only an Add. The
 * On* method fires the list through a null check, so a reply that nobody listens to is simply
 * dropped. Connection failures are the one case the states do not report through an On* call:
 * Update finds them by reading ConnectFailed() before and after pumping. RemoveAllRoomEvent clears
 * every room-fed list in one step, so screens must add their listeners again after calling it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Joins the screens to the two server connections. Screens register listeners with the Add*
/// methods and send requests through the request methods; FENRARIXGameLobbyState and
/// FENRARIXGameRoomState report every server reply through the On* methods, which fire the
/// listeners. Update pumps both connections once a frame, so every listener runs on the frame loop.
/// Kept across scene loads.
/// </summary>
public class FENRARIXCoreManager : MonoBehaviour
{
    /// <summary>
    /// Only the Instance getter assigns this field. A FENRARIXCoreManager component added any other
    /// way is never seen through Instance.
    /// </summary>
    private static FENRARIXCoreManager instance;

    /// <summary>
    /// Lazy singleton. The field is set before the states are touched, because each state's Awake
    /// asks for this instance.
    /// </summary>
    public static FENRARIXCoreManager Instance
    {
        // The first access on any frame creates the object. Later accesses return the same
        // component for as long as it exists.
        get
        {
            if (instance == null)
            {
                // The name only labels the object in the scene hierarchy; nothing looks it up by
                // name.
                GameObject gameObjectManager = new GameObject("FENRARIXCoreManager");
                instance = gameObjectManager.AddComponent<FENRARIXCoreManager>();
                // The manager lives through scene loads, and so do its delegate fields. A listener
                // whose screen was destroyed stays attached until it is removed, or until
                // RemoveAllRoomEvent clears its list.
                DontDestroyOnLoad(gameObjectManager);
            }
            return instance;
        }
    }

    /// <summary>
    /// The lobby and room states are fetched on each use, not cached, so every call goes through
    /// their own Instance getters.
    /// </summary>
    FENRARIXGameLobbyState Lobby { get { return FENRARIXGameLobbyState.Instance; } }
    /// <summary>
    /// Same lookup as Lobby, for the room connection.
    /// </summary>
    FENRARIXGameRoomState Room { get { return FENRARIXGameRoomState.Instance; } }

    /// <summary>
    /// Runs once a frame. Every reply a state reports during ProcessEvents calls the On* methods
    /// here on the same frame, inside this Update.
    /// </summary>
    void Update()
    {
        // ConnectFailed() stays true until the next Connect, so a failure is reported only on the
        // frame it turns true.
        bool lobbyFailed = Lobby.ConnectFailed();
        // Both failure flags are read before either connection is pumped. A failure that
        // ProcessEvents sets on this frame then shows up as a change from false to true.
        bool roomFailed = Room.ConnectFailed();
        // The lobby is pumped before the room, so on a frame where both deliver, the lobby's
        // listeners run first.
        Lobby.ProcessEvents();
        Room.ProcessEvents();
        // Example: on frame 10 lobbyFailed is false and ConnectFailed() turns true during
        // ProcessEvents, so the listeners fire once. On frame 11 lobbyFailed is already true, so
        // they do not fire again until a later Connect clears the flag.
        if (!lobbyFailed && Lobby.ConnectFailed())
        {
            onLobbyConnectionFail?.Invoke();
        }
        // Same before-and-after check for the room. This and the room state are the only sources
        // of onRoomConnectionFail, which has no On* method.
        if (!roomFailed && Room.ConnectFailed())
        {
            onRoomConnectionFail?.Invoke();
        }
    }

    /// <summary>
    /// Decides where the shared requests below go: true only while the room state itself reports
    /// Connected().
    /// </summary>
    public bool IsRoomConnected
    {
        get { return Room.Connected(); }
    }

    /// <summary>
    /// Only disconnects the connection; the lobby listener lists are left as they are.
    /// </summary>
    public void DisconnectLobby()
    {
        Lobby.Disconnect();
    }

    /// <summary>
    /// Only disconnects the connection; the room lists stay until RemoveAllRoomEvent runs.
    /// </summary>
    public void DisconnectRoom()
    {
        Room.Disconnect();
    }

    #region Request
    // Only one server is connected at a time, so a request that both servers take goes to the room
    // while it is connected and to the lobby otherwise.
    public void GetShopData() { if (IsRoomConnected) Room.RequestGetShopData(); else Lobby.RequestGetShopData(); }
    /// <summary>
    /// Like GetShopData, the reply arrives through the same listener list whichever server answers.
    /// </summary>
    public void GetMyUserData() { if (IsRoomConnected) Room.RequestGetMyUserData(); else Lobby.RequestGetMyUserData(); }
    /// <summary>
    /// itemId is passed unchanged to the chosen server; the purchase result comes back as a server
    /// reply, not from this call.
    /// </summary>
    public void BuyItem(int itemId) { if (IsRoomConnected) Room.RequestBuyItem(itemId); else Lobby.RequestBuyItem(itemId); }
    /// <summary>
    /// Routed the same way as BuyItem.
    /// </summary>
    public void EquipItem(int itemId) { if (IsRoomConnected) Room.RequestEquipItem(itemId); else Lobby.RequestEquipItem(itemId); }
    // The room takes an item type; 1 is the charm.
    public void UnequipCharm() { if (IsRoomConnected) Room.RequestUnequip(1); else Lobby.RequestUnequipCharm(); }
    /// <summary>
    /// All three values are forwarded unchanged to whichever server takes the request; this method
    /// does no checking.
    /// </summary>
    public void BuyItemInapp(int platformType, int productId, string payload) { if (IsRoomConnected) Room.RequestBuyItemInapp(platformType, productId, payload); else Lobby.RequestBuyItemInapp(platformType, productId, payload); }

    /// <summary>
    /// From here to CreateVJRoom, each request always goes to the lobby state, whatever
    /// IsRoomConnected says.
    /// </summary>
    public void GetRoomGroup() { Lobby.RequestGetRoomGroup(); }
    /// <summary>
    /// groupId is one of the groups that GetRoomGroup's reply lists.
    /// </summary>
    public void GetRoomData(int groupId) { Lobby.RequestRoomData(groupId); }
    public void GetVJRoomData() { Lobby.RequestVJRoomData(); }
    public void GetItemInapperchase() { Lobby.RequestGetItemInapperchase(); }
    public void GetDialyReward() { Lobby.RequestGetDialyReward(); }
    public void GetGameinfo() { Lobby.RequestGetGameinfo(); }
    public void GetNews() { Lobby.RequestGetNews(); }
    public void GetExpTable() { Lobby.RequestGetExpTable(); }
    public void GetItemboxData() { Lobby.RequestGetItembox(); }
    public void GetItempackData() { Lobby.RequestGetItempack(); }
    public void GetAchievementData() { Lobby.RequestGetAchievement(); }
    /// <summary>
    /// achievementId is forwarded unchanged to the lobby.
    /// </summary>
    public void ClaimAchievement(int achievementId) { Lobby.RequestClaimAchievement(achievementId); }
    /// <summary>
    /// inboxId is forwarded unchanged to the lobby.
    /// </summary>
    public void ClaimInbox(int inboxId) { Lobby.RequestClaimInbox(inboxId); }
    // "-" is the project's value for no password.
    public void GetJoinRoomData(int roomId, string password = "-") { Lobby.RequestGetJoinRoomData(roomId, password); }
    /// <summary>
    /// The three values go to the lobby unchanged, in this order.
    /// </summary>
    public void CreateVJRoom(int minBet, int viewerPermission, int playerPermission) { Lobby.RequestCreateVJRoom(minBet, viewerPermission, playerPermission); }

    /// <summary>
    /// From here to the end of the region, each request always goes to the room state, so it only
    /// makes sense while a room is connected.
    /// </summary>
    public void GetUserData(int uid) { Room.RequestGetUserData(uid); }
    /// <summary>
    /// conditionType takes an AutoBuyBO.ConditionType value and currencyType takes the currency
    /// byte described on CurrencyType (1 chip, 2 gold). All four values are forwarded unchanged.
    /// </summary>
    public void SendRequestAutoBuy(int conditionType, int currencyType, int itemId, string inappJson) { Room.RequestAutoBuy(conditionType, currencyType, itemId, inappJson); }
    /// <summary>
    /// Throws itemId at the player uid, amount times, as the room server reads those fields; the
    /// animation data returns through OnGiftActionThrow.
    /// </summary>
    public void SendThrowAction(int itemId, int uid, int amount) { Room.RequestThrowAction(itemId, uid, amount); }
    public void SendCharm(int itemId, int uid) { Room.RequestCharm(itemId, uid); }
    public void SendThrowGift(int itemId, int amount) { Room.RequestThrowGift(itemId, amount); }
    /// <summary>
    /// chairNumber and buyin are sent as given; the seat is confirmed only when the server answers
    /// through OnMeSitted.
    /// </summary>
    public void Sit(int chairNumber, int buyin) { Room.RequestSit(chairNumber, buyin); }
    public void StandUp() { Room.RequestStandUp(); }
    /// <summary>
    /// chips is forwarded unchanged; the resulting player state comes back through OnBetChip.
    /// </summary>
    public void BetChip(int chips) { Room.RequestBetChip(chips); }
    public void DrawCard() { Room.RequestDraw(); }
    public void PassTurn() { Room.RequestPassTurn(); }
    public void ChatRoom(string message) { Room.RequestChat(message); }
    public void SpinWheelofFortune() { Room.RequestSpinWheelofFortune(); }
    public void GetVJRoomDetail() { Room.RequestVJRoomDetail(); }
    public void GetVJUserData(int uid) { Room.RequestGetVJUserData(uid); }
    public void RequestQueue() { Room.RequestQueue(); }
    /// <summary>
    /// follow is true to follow and false to unfollow; the server's answer comes back through
    /// OnFollowVJ.
    /// </summary>
    public void FollowVJ(int uid, bool follow) { Room.RequestFollowVJ(uid, follow); }
    public void LikeVJ() { Room.RequestLikeVJ(); }
    public void DestroyVJRoom() { Room.RequestDestroyVJRoom(); }
    /// <summary>
    /// condition, like the integer values of the next three requests, is forwarded as is; this
    /// class gives those codes no meaning.
    /// </summary>
    public void OpenCloseVJRoom(int condition) { Room.RequestOpenCloseVJRoom(condition); }
    public void StartAndStopVJGame(int value) { Room.RequestStartAndStopVJGame(value); }
    public void OpenAndCloseQueue(int value) { Room.RequestOpenAndCloseQueue(value); }
    public void VJRequestAutoSummary(int value) { Room.RequestVJAutoSummary(value); }
    public void VJRequestSummaryTotal() { Room.RequestVJSummaryTotal(); }
    #endregion Request

    #region Listener
    // Each On* fires its listeners. A delegate does not change while it is invoked, so a listener
    // may remove itself (or another) while firing.

    private UnityAction<int, string, string> onAlertEvent;
    /// <summary>
    /// Both servers feed this list, and the id is a NotificationType value, for example 66 for a
    /// duplicate login.
    /// </summary>
    public void AddAlertEvent(UnityAction<int, string, string> action) { onAlertEvent += action; }
    public void RemoveAlertEvent(UnityAction<int, string, string> action) { onAlertEvent -= action; }
    public void OnAlertEvent(int id, string type, string message) { onAlertEvent?.Invoke(id, type, message); }

    /// <summary>
    /// Fired from Update when the lobby connect fails, and from OnLobbyConnectionFail further down.
    /// </summary>
    private UnityAction onLobbyConnectionFail;
    public void AddLobbyConnectionFail(UnityAction action) { onLobbyConnectionFail += action; }
    /// <summary>
    /// Removes from the lobby failure list only, despite the general name; the room failure list
    /// has no Remove.
    /// </summary>
    public void RemoveConnectionFail(UnityAction action) { onLobbyConnectionFail -= action; }

    private UnityAction onLobbyDisconnected;
    public void AddLobbyDisconnected(UnityAction action) { onLobbyDisconnected += action; }
    public void RemoveLobbyDisconnected(UnityAction action) { onLobbyDisconnected -= action; }
    public void OnLobbyDisconnected() { onLobbyDisconnected?.Invoke(); }

    /// <summary>
    /// The reply's id, message and url are passed through unchanged.
    /// </summary>
    private UnityAction<int, string, string> onLobbyLoginFail;
    public void AddLobbyLoginFail(UnityAction<int, string, string> action) { onLobbyLoginFail += action; }
    public void RemoveLobbyLoginFail(UnityAction<int, string, string> action) { onLobbyLoginFail -= action; }
    public void OnLoginLobbyFail(int id, string message, string url) { onLobbyLoginFail?.Invoke(id, message, url); }

    private UnityAction<UserDataBO, List<ItemBO>> onLobbyLoginSuccess;
    public void AddLobbyLoginSuccess(UnityAction<UserDataBO, List<ItemBO>> action) { onLobbyLoginSuccess += action; }
    public void RemoveLobbyLoginSuccess(UnityAction<UserDataBO, List<ItemBO>> action) { onLobbyLoginSuccess -= action; }
    /// <summary>
    /// Gives the player's own data and their item list in one call.
    /// </summary>
    public void OnLoginLobbySuccess(UserDataBO userDataBO, List<ItemBO> itemBOList) { onLobbyLoginSuccess?.Invoke(userDataBO, itemBOList); }

    private UnityAction<UserDataBO, List<ItemBO>> onGetMyUserData;
    public void AddGetMyUserData(UnityAction<UserDataBO, List<ItemBO>> action) { onGetMyUserData += action; }
    public void RemoveGetMyUserData(UnityAction<UserDataBO, List<ItemBO>> action) { onGetMyUserData -= action; }
    public void OnMyGetUserData(UserDataBO userDataBO, List<ItemBO> itemBOList) { onGetMyUserData?.Invoke(userDataBO, itemBOList); }

    /// <summary>
    /// Has no Remove method, so a listener added here stays until RemoveAllRoomEvent clears the
    /// list.
    /// </summary>
    private UnityAction<UserDataBO> onGetUserData;
    public void AddGetUserData(UnityAction<UserDataBO> action) { onGetUserData += action; }
    public void OnGetUserData(UserDataBO userDataBO) { onGetUserData?.Invoke(userDataBO); }

    /// <summary>
    /// The join reply's address, which a listener hands to
    /// FENRARIXConnectionManager.ConnectToRoomServer.
    /// </summary>
    private UnityAction<int, string, string> onJoinLobby;
    public void AddJoinLobby(UnityAction<int, string, string> action) { onJoinLobby += action; }
    public void RemoveJoinLobby(UnityAction<int, string, string> action) { onJoinLobby -= action; }
    /// <summary>
    /// port arrives as a string, while ConnectToRoomServer takes an int, so a listener has to parse
    /// it first.
    /// </summary>
    public void OnJoinLobbyRoom(int room_id, string ip, string port) { onJoinLobby?.Invoke(room_id, ip, port); }

    private UnityAction<RoomGroupBO> onGetRoomGroup;
    public void AddGetRoomGroupData(UnityAction<RoomGroupBO> action) { onGetRoomGroup += action; }
    public void RemoveGetRoomGroup(UnityAction<RoomGroupBO> action) { onGetRoomGroup -= action; }
    public void OnGetRoomGroupData(RoomGroupBO roomGroupBO) { onGetRoomGroup?.Invoke(roomGroupBO); }

    private UnityAction<RoomBO> onGetRoomData;
    public void AddGetRoomData(UnityAction<RoomBO> action) { onGetRoomData += action; }
    public void RemoveGetRoomData(UnityAction<RoomBO> action) { onGetRoomData -= action; }
    public void OnGetRoomData(RoomBO roomBO) { onGetRoomData?.Invoke(roomBO); }

    private UnityAction<VJRoomGroupBO> onGetVJRoomData;
    public void AddGetVJRoomData(UnityAction<VJRoomGroupBO> action) { onGetVJRoomData += action; }
    public void RemoveGetVJRoomData(UnityAction<VJRoomGroupBO> action) { onGetVJRoomData -= action; }
    public void OnGetVJRoomData(VJRoomGroupBO vjRoomGroupBO) { onGetVJRoomData?.Invoke(vjRoomGroupBO); }

    /// <summary>
    /// Both servers feed this list, yet RemoveAllRoomEvent keeps it.
    /// </summary>
    private UnityAction<List<ItemBO>> onGetShopData;
    public void AddGetShopData(UnityAction<List<ItemBO>> action) { onGetShopData += action; }
    public void RemoveGetShopData(UnityAction<List<ItemBO>> action) { onGetShopData -= action; }
    public void OnGetShopData(List<ItemBO> itemBOList) { onGetShopData?.Invoke(itemBOList); }

    private UnityAction<List<DailyRewardBO>> onGetDialyReward;
    public void AddGetDialyReward(UnityAction<List<DailyRewardBO>> action) { onGetDialyReward += action; }
    public void RemoveGetDialyReward(UnityAction<List<DailyRewardBO>> action) { onGetDialyReward -= action; }
    public void OnGetDialyReward(List<DailyRewardBO> dialyRewardBOList) { onGetDialyReward?.Invoke(dialyRewardBOList); }

    private UnityAction<List<ItemboxBO>> onGetItembox;
    public void AddGetItemBox(UnityAction<List<ItemboxBO>> action) { onGetItembox += action; }
    public void RemoveGetItembox(UnityAction<List<ItemboxBO>> action) { onGetItembox -= action; }
    public void OnGetItembox(List<ItemboxBO> itemboxBOList) { onGetItembox?.Invoke(itemboxBOList); }

    private UnityAction<List<ItempackBO>> onGetItempack;
    public void AddGetItemPack(UnityAction<List<ItempackBO>> action) { onGetItempack += action; }
    public void RemoveGetItempack(UnityAction<List<ItempackBO>> action) { onGetItempack -= action; }
    public void OnGetItempack(List<ItempackBO> itempackBOList) { onGetItempack?.Invoke(itempackBOList); }

    private UnityAction<List<InapperchaseBO>> onGetInapperchase;
    public void AddGetInapperchaseData(UnityAction<List<InapperchaseBO>> action) { onGetInapperchase += action; }
    public void RemoveGetInapperchase(UnityAction<List<InapperchaseBO>> action) { onGetInapperchase -= action; }
    public void OnGetInapperchaseData(List<InapperchaseBO> inapperchaseBOList) { onGetInapperchase?.Invoke(inapperchaseBOList); }

    /// <summary>
    /// Has no Remove method and is not cleared by RemoveAllRoomEvent, so every listener added here
    /// stays for the life of the manager.
    /// </summary>
    private UnityAction<bool, string> onBuyInapp;
    public void AddBuyInappEvent(UnityAction<bool, string> action) { onBuyInapp += action; }
    /// <summary>
    /// is_success reports the purchase outcome; message is passed on unchanged for display.
    /// </summary>
    public void OnBuyItemInapp(bool is_success, string message) { onBuyInapp?.Invoke(is_success, message); }

    private UnityAction<List<AchievementBO>> onGetAchievement;
    public void AddGetAchievementData(UnityAction<List<AchievementBO>> action) { onGetAchievement += action; }
    public void RemoveGetAchievement(UnityAction<List<AchievementBO>> action) { onGetAchievement -= action; }
    public void OnGetAchievement(List<AchievementBO> achievementBOList) { onGetAchievement?.Invoke(achievementBOList); }

    private UnityAction<AchievementBO> onClaimAchievement;
    public void AddClaimAchievement(UnityAction<AchievementBO> action) { onClaimAchievement += action; }
    public void RemoveClaimAchievement(UnityAction<AchievementBO> action) { onClaimAchievement -= action; }
    public void OnClaimAchievement(AchievementBO achievementBO) { onClaimAchievement?.Invoke(achievementBO); }

    private UnityAction<string, string, string> onGetGameinfo;
    public void AddGetGameinfo(UnityAction<string, string, string> action) { onGetGameinfo += action; }
    public void RemoveGetGameinfo(UnityAction<string, string, string> action) { onGetGameinfo -= action; }
    /// <summary>
    /// Passes the game version, the asset bundle version and the bundle's address, in that order.
    /// </summary>
    public void OnGetGameinfo(string game_version, string assetbundle_version, string assetBundleUrl) { onGetGameinfo?.Invoke(game_version, assetbundle_version, assetBundleUrl); }

    private UnityAction<List<NewsBO>> onGetNews;
    public void AddGetNewsEvent(UnityAction<List<NewsBO>> action) { onGetNews += action; }
    public void RemoveGetNews(UnityAction<List<NewsBO>> action) { onGetNews -= action; }
    public void OnGetNews(List<NewsBO> newsBOList) { onGetNews?.Invoke(newsBOList); }

    private UnityAction<List<ExpTableBO>> onGetExpTable;
    public void AddGetExpTable(UnityAction<List<ExpTableBO>> action) { onGetExpTable += action; }
    public void RemoveGetExpTable(UnityAction<List<ExpTableBO>> action) { onGetExpTable -= action; }
    public void OnGetExpTable(List<ExpTableBO> expTableBOList) { onGetExpTable?.Invoke(expTableBOList); }

    /// <summary>
    /// Has no Remove and no On* method; only Update fires it, and only RemoveAllRoomEvent empties
    /// it.
    /// </summary>
    private UnityAction onRoomConnectionFail;
    public void AddRoomConnectionFail(UnityAction action) { onRoomConnectionFail += action; }

    private UnityAction onRoomDisconnected;
    /// <summary>
    /// Has no Remove method; a screen drops its listener only through RemoveAllRoomEvent.
    /// </summary>
    public void AddRoomDisconnected(UnityAction action) { onRoomDisconnected += action; }
    public void OnRoomDisconnected() { onRoomDisconnected?.Invoke(); }

    private UnityAction<GameRoomDataBO> onJoinRoom;
    public void AddJoinRoom(UnityAction<GameRoomDataBO> action) { onJoinRoom += action; }
    /// <summary>
    /// Carries the full room snapshot on joining a normal room; VJ rooms use OnJoinVJRoom instead.
    /// </summary>
    public void OnJoinRoom(GameRoomDataBO gameRoomData) { onJoinRoom?.Invoke(gameRoomData); }

    private UnityAction<WheelofFortuneBO> onSpinWheelofFortune;
    public void AddSpinWheelofFortune(UnityAction<WheelofFortuneBO> action) { onSpinWheelofFortune += action; }
    public void OnSpingWheelofFortune(WheelofFortuneBO wheelBO) { onSpinWheelofFortune?.Invoke(wheelBO); }

    private UnityAction<int, int, int, int> onGiftActionThrow;
    public void AddGiftActionThrow(UnityAction<int, int, int, int> action) { onGiftActionThrow += action; }
    /// <summary>
    /// Chair numbers, not uids, identify the thrower and the target.
    /// </summary>
    public void OnGiftActionThrow(int startChairNumber, int targetChairNumber, int item_id, int amount) { onGiftActionThrow?.Invoke(startChairNumber, targetChairNumber, item_id, amount); }

    private UnityAction<int, int, int> onCharmThrow;
    public void AddCharmThrow(UnityAction<int, int, int> action) { onCharmThrow += action; }
    /// <summary>
    /// Like OnGiftActionThrow, but with no amount.
    /// </summary>
    public void OnCharmThrow(int startChairNumber, int targetChairNumber, int item_id) { onCharmThrow?.Invoke(startChairNumber, targetChairNumber, item_id); }

    private UnityAction<UserDataBO, ItemBO> onGiftThrow;
    public void AddGiftThrow(UnityAction<UserDataBO, ItemBO> action) { onGiftThrow += action; }
    public void OnGiftThrow(UserDataBO userDataBO, ItemBO itemBO) { onGiftThrow?.Invoke(userDataBO, itemBO); }

    private UnityAction<UserDataBO> onChangeItem;
    public void AddChangeItem(UnityAction<UserDataBO> action) { onChangeItem += action; }
    public void OnChangeItem(UserDataBO userDataBO) { onChangeItem?.Invoke(userDataBO); }

    private UnityAction<AutoBuyBO> onPopupAutoBuy;
    public void AddPopupAutoBuy(UnityAction<AutoBuyBO> action) { onPopupAutoBuy += action; }
    /// <summary>
    /// Carries the offer the room server sends when the player is short of chips or gold; blocks
    /// that were not sent stay null.
    /// </summary>
    public void OnPopupAutoBuy(AutoBuyBO autoBuyBO) { onPopupAutoBuy?.Invoke(autoBuyBO); }

    private UnityAction<bool, int> onResponseAutoBuy;
    public void AddResponseAutoBuyEvent(UnityAction<bool, int> action) { onResponseAutoBuy += action; }
    /// <summary>
    /// condition_type echoes the AutoBuyBO.ConditionType of the request, so a listener can tell
    /// which offer was answered.
    /// </summary>
    public void OnResponseAutoBuy(bool is_success, int condition_type) { onResponseAutoBuy?.Invoke(is_success, condition_type); }

    private UnityAction<GameRoomDataBO> onRoomUpdatePlayerStatus;
    public void AddRoomUpdatePlayerStatus(UnityAction<GameRoomDataBO> action) { onRoomUpdatePlayerStatus += action; }
    public void OnRoomUpdatePlayerStatus(GameRoomDataBO gameRoomData) { onRoomUpdatePlayerStatus?.Invoke(gameRoomData); }

    private UnityAction<GameRoomDataBO> onRoomFirstDrawCard;
    public void AddRoomFirstDrawCard(UnityAction<GameRoomDataBO> action) { onRoomFirstDrawCard += action; }
    public void OnFirstDraw(GameRoomDataBO gameRoomData) { onRoomFirstDrawCard?.Invoke(gameRoomData); }

    private UnityAction<UserDataBO> onRoomSecondDrawCard;
    public void AddRoomSecondDrawCard(UnityAction<UserDataBO> action) { onRoomSecondDrawCard += action; }
    public void OnSecondDraw(UserDataBO userDataBO) { onRoomSecondDrawCard?.Invoke(userDataBO); }

    private UnityAction<int> onOtherPlayerStand;
    public void AddOtherPlayerStand(UnityAction<int> action) { onOtherPlayerStand += action; }
    public void OnOtherPlayerStand(int uid) { onOtherPlayerStand?.Invoke(uid); }

    private UnityAction<int> onOtherPlayerLeave;
    public void AddOtherPlayerLeave(UnityAction<int> action) { onOtherPlayerLeave += action; }
    public void OnOtherPlayerLeave(int uid) { onOtherPlayerLeave?.Invoke(uid); }

    private UnityAction<StateGameType> onGameRoomState;
    /// <summary>
    /// Has no On* method beside it; OnGameRoomState near the end of the class fires it after
    /// converting the server code.
    /// </summary>
    public void AddGameRoomState(UnityAction<StateGameType> action) { onGameRoomState += action; }

    private UnityAction<UserDataBO> onOtherPlayerSitted;
    public void AddOtherPlayerSitted(UnityAction<UserDataBO> action) { onOtherPlayerSitted += action; }
    public void OnOtherPlayerSitted(UserDataBO userDataBO) { onOtherPlayerSitted?.Invoke(userDataBO); }

    private UnityAction<UserDataBO> onBetChip;
    public void AddBetChipEvent(UnityAction<UserDataBO> action) { onBetChip += action; }
    public void OnBetChip(UserDataBO userDataBO) { onBetChip?.Invoke(userDataBO); }

    private UnityAction<int> onCountdownWaitStart;
    public void AddCountdownWaitStartEvent(UnityAction<int> action) { onCountdownWaitStart += action; }
    public void OnCountdownWaitStart(int secondTime) { onCountdownWaitStart?.Invoke(secondTime); }

    private UnityAction<int> onCountdownStartGame;
    public void AddCountdownStartGameEvent(UnityAction<int> action) { onCountdownStartGame += action; }
    public void OnCountdownStartGame(int secondTime) { onCountdownStartGame?.Invoke(secondTime); }

    private UnityAction<UserDataBO, int> onCountdownCallCard;
    public void AddCountdownCallCardEvent(UnityAction<UserDataBO, int> action) { onCountdownCallCard += action; }
    /// <summary>
    /// Gives the player whose call-card countdown runs, and the seconds it lasts.
    /// </summary>
    public void OnCountdownCallCard(UserDataBO userDataBO, int secTime) { onCountdownCallCard?.Invoke(userDataBO, secTime); }

    private UnityAction<int> onPlayerTurn;
    public void AddPlayerTurnEvent(UnityAction<int> action) { onPlayerTurn += action; }
    /// <summary>
    /// Takes a seat position, not a uid.
    /// </summary>
    public void OnPlayerTurn(int seat_position) { onPlayerTurn?.Invoke(seat_position); }

    private UnityAction<GameRoomDataBO> onGameShowSummaryTotal;
    public void AddGameShowSummaryTotalEvent(UnityAction<GameRoomDataBO> action) { onGameShowSummaryTotal += action; }
    public void OnGameShowSummaryTotal(GameRoomDataBO gameRoomData) { onGameShowSummaryTotal?.Invoke(gameRoomData); }

    private UnityAction<GameRoomDataBO> onGameResult;
    public void AddGameResultEvent(UnityAction<GameRoomDataBO> action) { onGameResult += action; }
    public void OnGameResult(GameRoomDataBO gameRoomData) { onGameResult?.Invoke(gameRoomData); }

    private UnityAction<ChatBO> onChatRoom;
    public void AddChatRoom(UnityAction<ChatBO> action) { onChatRoom += action; }
    public void OnChatRoom(ChatBO chat) { onChatRoom?.Invoke(chat); }

    private UnityAction<UserDataBO> onMeSit;
    public void AddMeSit(UnityAction<UserDataBO> action) { onMeSit += action; }
    public void OnMeSitted(UserDataBO userDataBO) { onMeSit?.Invoke(userDataBO); }

    private UnityAction<int, int> onMeStandUp;
    public void AddMeStandUp(UnityAction<int, int> action) { onMeStandUp += action; }
    /// <summary>
    /// Passes the stand result code and the player's chip count after standing, both unchanged.
    /// </summary>
    public void OnMeStandUp(int stand_state, int current_chip) { onMeStandUp?.Invoke(stand_state, current_chip); }

    private UnityAction onMeLeaveRoom;
    public void AddMeLeaveRoom(UnityAction action) { onMeLeaveRoom += action; }
    public void OnPlayerLeaveRoom() { onMeLeaveRoom?.Invoke(); }

    private UnityAction onDestroyRoom;
    public void AddDestroyRoom(UnityAction action) { onDestroyRoom += action; }
    public void OnDestroyRoom() { onDestroyRoom?.Invoke(); }

    private UnityAction onWaitVJSummaryTotal;
    public void AddWaitVJSummaryTotal(UnityAction action) { onWaitVJSummaryTotal += action; }
    public void OnWaitVJSummaryTotal() { onWaitVJSummaryTotal?.Invoke(); }

    private UnityAction<VJPlayerData> onGetVJUserData;
    public void AddGetVJUserData(UnityAction<VJPlayerData> action) { onGetVJUserData += action; }
    public void OnGetVJUserData(VJPlayerData vjPlayerData) { onGetVJUserData?.Invoke(vjPlayerData); }

    private UnityAction<int, bool> onFollowVJ;
    public void AddFollowVJ(UnityAction<int, bool> action) { onFollowVJ += action; }
    public void OnFollowVJ(int vj_uid, bool isFollow) { onFollowVJ?.Invoke(vj_uid, isFollow); }

    private UnityAction<GameRoomDataBO> onJoinVJRoom;
    public void AddJoinVJRoom(UnityAction<GameRoomDataBO> action) { onJoinVJRoom += action; }
    public void OnJoinVJRoom(GameRoomDataBO gameRoomDataBO) { onJoinVJRoom?.Invoke(gameRoomDataBO); }

    private UnityAction<VJRoomBO> onGetVJRoomDetail;
    public void AddGetVJRoomDetail(UnityAction<VJRoomBO> action) { onGetVJRoomDetail += action; }
    public void OnGetVJRoomDetail(VJRoomBO vjRoomBO) { onGetVJRoomDetail?.Invoke(vjRoomBO); }

    private UnityAction<bool, int> onBroadcastQueueStatus;
    public void AddBroadcastQueueStatus(UnityAction<bool, int> action) { onBroadcastQueueStatus += action; }
    /// <summary>
    /// isOpenQueue tells whether the queue is open; queueOrder is passed unchanged.
    /// </summary>
    public void OnBroadcastQueueStatus(bool isOpenQueue, int queueOrder) { onBroadcastQueueStatus?.Invoke(isOpenQueue, queueOrder); }

    private UnityAction<int> onUpdateQueueVJ;
    public void AddUpdateQueueVJ(UnityAction<int> action) { onUpdateQueueVJ += action; }
    public void OnUpdateQueueVJ(int queue) { onUpdateQueueVJ?.Invoke(queue); }

    private UnityAction<int> onYouGotQueue;
    public void AddYouGotQueue(UnityAction<int> action) { onYouGotQueue += action; }
    /// <summary>
    /// Passes the server's value unchanged.
    /// </summary>
    public void OnYouGotQueue(int you_got_queue) { onYouGotQueue?.Invoke(you_got_queue); }

    private UnityAction<VJRoomBO> onVJRoomStatusPanel;
    public void AddVJRoomStatusPanel(UnityAction<VJRoomBO> action) { onVJRoomStatusPanel += action; }
    public void OnVJStatusPanel(VJRoomBO vjRoomBO) { onVJRoomStatusPanel?.Invoke(vjRoomBO); }

    private UnityAction onVJDestroyRoom;
    public void AddVJDestroyRoomEvent(UnityAction action) { onVJDestroyRoom += action; }
    public void OnVJDestroyRoom() { onVJDestroyRoom?.Invoke(); }

    private UnityAction<VJRoomBO> onResultVJCloseRoom;
    public void AddResultVJCloseRoomEvent(UnityAction<VJRoomBO> action) { onResultVJCloseRoom += action; }
    /// <summary>
    /// Fired when a VJ room shuts down, with the room's final data for the listener.
    /// </summary>
    public void OnVJResultShutdownRoom(VJRoomBO roomBO) { onResultVJCloseRoom?.Invoke(roomBO); }

    // Fed by the room state, which passes the server's table state code.
    public void OnGameRoomState(int state) { onGameRoomState?.Invoke(StateGame.GetTableType(state)); }

    // The timeout of the loading page counts as a failed lobby connection; listeners take no
    // message.
    public void OnLobbyConnectionFail(string message) { onLobbyConnectionFail?.Invoke(); }

    // The room login reply that no screen listens to.
    public void OnLoginRoomSuccess() { }

    /// <summary>
    /// This list and every list after it are lobby-fed and not cleared by RemoveAllRoomEvent, so
    /// screens must remove their own listeners.
    /// </summary>
    private UnityAction<DailyRewardBO> onClaimDialyReward;
    public void AddClaimDialyReward(UnityAction<DailyRewardBO> action) { onClaimDialyReward += action; }
    public void RemoveClaimDialyReward(UnityAction<DailyRewardBO> action) { onClaimDialyReward -= action; }
    public void OnClaimDialyReward(DailyRewardBO dailyRewardBO) { onClaimDialyReward?.Invoke(dailyRewardBO); }

    private UnityAction<ItemboxBO> onUseItembox;
    public void AddUseItembox(UnityAction<ItemboxBO> action) { onUseItembox += action; }
    public void RemoveUseItembox(UnityAction<ItemboxBO> action) { onUseItembox -= action; }
    public void OnUseItembox(ItemboxBO itemboxBO) { onUseItembox?.Invoke(itemboxBO); }

    private UnityAction<string, int> onClaimAdsReward;
    public void AddClaimAdsReward(UnityAction<string, int> action) { onClaimAdsReward += action; }
    public void RemoveClaimAdsReward(UnityAction<string, int> action) { onClaimAdsReward -= action; }
    /// <summary>
    /// rewardType is a string type name and rewardAmount the quantity, both as the server sent
    /// them.
    /// </summary>
    public void OnClaimAdsReward(string rewardType, int rewardAmount) { onClaimAdsReward?.Invoke(rewardType, rewardAmount); }

    private UnityAction<InboxBO> onClaimInbox;
    public void AddClaimInbox(UnityAction<InboxBO> action) { onClaimInbox += action; }
    public void RemoveClaimInbox(UnityAction<InboxBO> action) { onClaimInbox -= action; }
    public void OnClaimInbox(InboxBO inboxBO) { onClaimInbox?.Invoke(inboxBO); }

    private UnityAction<int, int, List<ItemBO>> onClaimAllInbox;
    public void AddClaimAllInbox(UnityAction<int, int, List<ItemBO>> action) { onClaimAllInbox += action; }
    public void RemoveClaimAllInbox(UnityAction<int, int, List<ItemBO>> action) { onClaimAllInbox -= action; }
    /// <summary>
    /// Reports the totals claimed at once: the chips, the gold and the items received.
    /// </summary>
    public void OnClaimAllInbox(int recieve_chip, int recieve_gold, List<ItemBO> itemBOList) { onClaimAllInbox?.Invoke(recieve_chip, recieve_gold, itemBOList); }

    private UnityAction<List<UserDataBO>> onGetRank;
    public void AddGetRank(UnityAction<List<UserDataBO>> action) { onGetRank += action; }
    public void RemoveGetRank(UnityAction<List<UserDataBO>> action) { onGetRank -= action; }
    /// <summary>
    /// The rank list arrives as user records, in the order the server sent them.
    /// </summary>
    public void OnGetRank(List<UserDataBO> rankList) { onGetRank?.Invoke(rankList); }
    #endregion Listener

    /// <summary>
    /// Drops every listener that the room server feeds (normal and VJ rooms, with the alert and
    /// user data lists that both servers feed). Lobby-only lists, the shop list and the in-app
    /// purchase list are kept.
    /// </summary>
    public void RemoveAllRoomEvent()
    {
        // Clears the alert, own-user-data and user-data lists as well. Lobby screens lose those
        // listeners too and must add them again.
        onAlertEvent = null; onGetMyUserData = null; onGetUserData = null; onRoomConnectionFail = null;
        // Emptying onRoomDisconnected here is the only way to remove its listeners, since it has
        // no Remove method.
        onRoomDisconnected = null; onJoinRoom = null; onSpinWheelofFortune = null; onGiftActionThrow = null;
        onCharmThrow = null; onGiftThrow = null; onChangeItem = null; onPopupAutoBuy = null;
        onResponseAutoBuy = null; onRoomUpdatePlayerStatus = null; onRoomFirstDrawCard = null; onRoomSecondDrawCard = null;
        // onGameRoomState is cleared too, so OnGameRoomState does nothing until a listener is
        // added again.
        onOtherPlayerStand = null; onOtherPlayerLeave = null; onGameRoomState = null; onOtherPlayerSitted = null;
        onBetChip = null; onCountdownWaitStart = null; onCountdownStartGame = null; onCountdownCallCard = null;
        onPlayerTurn = null; onGameShowSummaryTotal = null; onGameResult = null; onChatRoom = null;
        // Clears the lists for the player's own seat, stand and leave events in one step.
        onMeSit = null; onMeStandUp = null; onMeLeaveRoom = null; onDestroyRoom = null;
        // The VJ lists are cleared here as well, so this one method covers both kinds of room.
        onWaitVJSummaryTotal = null; onGetVJUserData = null; onFollowVJ = null; onJoinVJRoom = null;
        onGetVJRoomDetail = null; onBroadcastQueueStatus = null; onUpdateQueueVJ = null; onYouGotQueue = null;
        // onResultVJCloseRoom is the last room-fed list; everything declared after it, from
        // onClaimDialyReward on, keeps its listeners.
        onVJRoomStatusPanel = null; onVJDestroyRoom = null; onResultVJCloseRoom = null;
    }

    /// <summary>
    /// Does exactly what RemoveAllRoomEvent does, so it clears the normal-room lists along with the
    /// VJ ones.
    /// </summary>
    public void RemoveAllVJRoomEvent()
    {
        // Simply calls RemoveAllRoomEvent, with nothing added.
        RemoveAllRoomEvent();
    }
}

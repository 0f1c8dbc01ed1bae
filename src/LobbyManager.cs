using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lobby screen controller: fetches the room lists, hands them to the lobby pages, runs the pages'
/// Initialize coroutines, opens the start-up menus once per login, sends the lobby requests of the
/// pages and routes their replies back, and hands over to a room scene when a join is answered.
/// It outlives scene loads until a room scene or the way to login calls DestroyLobby.
/// </summary>
public class LobbyManager : FENRARIXBase
{
    private static LobbyManager instance;

    /// <summary>
    /// Cleared by LoginManager.GoToLobby, so the start-up menus open once per login.
    /// </summary>
    public static bool isFinishGetDailyReward = false;
    public static bool isOpenStartUpMenu = false;

    [Header("Canvas")]
    public Canvas canvas;

    [Header("Player")]
    public Text playerName_txt;
    public Text chip_txt;
    public Text diamond_txt;
    public Image achievement_Mark;

    [Header("Pages")]
    public UIShop uiShop;
    public UI_ItemPack ui_ItemPack;
    [SerializeField] private UI_Lobby ui_Lobby;
    [SerializeField] private UILobbyChannel ui_LobbyChannel;
    [SerializeField] private UI_TopRightMenu ui_TopRightMenu;

    /// <summary>
    /// Set while an equip, unequip or VIP use waits for the user data sent after it.
    /// </summary>
    private bool isWaitingInventory = false;
    private bool isWaitingVIP = false;
    private string password = "-";

    /// <summary>
    /// Null when there is no lobby; it is never created on demand.
    /// </summary>
    public static LobbyManager Instance
    {
        get { return instance; }
    }

    public static LobbyManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Safe to call when there is no lobby.
    /// </summary>
    public static void DestroyLobby()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        // A lobby kept from before a failed room join gives way to the one of the new lobby scene.
        if (instance != null && instance != this)
        {
            DestroyLobby();
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // IAPManager keeps only the object its instance names, so it is named before its Start.
        if (FindObjectOfType<IAPManager>() != null)
        {
            StartCoroutine(IAPManager.instance.Initialize());
        }

        AddAllEventlistener();

        TextManager.LoadAllSceneText();
    }

    protected override void Start()
    {
        base.Start();

        GM.inLobby = true;
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;

        StartCoroutine(LoadLobby());
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        RemoveAllEventlistener();
    }

    void AddAllEventlistener()
    {
        CNM.AddFacebookLogoutEvent(OnFacebookLogoutHandle);
        CNM.AddInternetConnectionLostEvent(OnInternetConnectionLost);
        CNM.AddLeaveTimeout(OnLeaveTimeout);

        CM.AddGetRoomGroupData(OnGetRoomGroupData);
        CM.AddGetRoomData(OnGetRoomData);
        CM.AddGetVJRoomData(OnGetVJRoomData);
        CM.AddGetMyUserData(OnGetMyUserData);
        CM.AddJoinLobby(OnJoinRoomInLobby);
        CM.AddLobbyDisconnected(OnLobbyDisconnected);
        CM.AddJoinVJRoom(OnJoinVJRoom);
        CM.AddAlertEvent(OnAlertHandle);
        CM.AddClaimAchievement(OnClaimAchievement);
        CM.AddClaimInbox(OnClaimInbox);
        CM.AddClaimAllInbox(OnClaimAllInbox);
        CM.AddClaimDialyReward(OnClaimDialyReward);
        CM.AddUseItembox(OnUseItembox);
        CM.AddClaimAdsReward(OnClaimAdsReward);
        CM.AddGetRank(OnGetRank);
    }

    /// <summary>
    /// The JoinVJRoom listener has no single remove; the hand-over and the way to login drop it with
    /// RemoveAllVJRoomEvent, which OnDestroy must not call, since a room scene's own VJ listeners are
    /// already added when it destroys the lobby.
    /// </summary>
    void RemoveAllEventlistener()
    {
        CNM.RemoveFacebookLogoutHandle(OnFacebookLogoutHandle);
        CNM.RemoveInternetConnectionLost(OnInternetConnectionLost);
        CNM.RemoveLeaveTimeout(OnLeaveTimeout);

        CM.RemoveGetRoomGroup(OnGetRoomGroupData);
        CM.RemoveGetRoomData(OnGetRoomData);
        CM.RemoveGetVJRoomData(OnGetVJRoomData);
        CM.RemoveGetMyUserData(OnGetMyUserData);
        CM.RemoveJoinLobby(OnJoinRoomInLobby);
        CM.RemoveLobbyDisconnected(OnLobbyDisconnected);
        CM.RemoveAlertEvent(OnAlertHandle);
        CM.RemoveClaimAchievement(OnClaimAchievement);
        CM.RemoveClaimInbox(OnClaimInbox);
        CM.RemoveClaimAllInbox(OnClaimAllInbox);
        CM.RemoveClaimDialyReward(OnClaimDialyReward);
        CM.RemoveUseItembox(OnUseItembox);
        CM.RemoveClaimAdsReward(OnClaimAdsReward);
        CM.RemoveGetRank(OnGetRank);
    }

    /// <summary>
    /// Waits one frame so the pages have run their Start, fetches the lists that GamePlayManager
    /// clears on its way back, then initialises the pages in turn and opens the start-up menus.
    /// </summary>
    IEnumerator LoadLobby()
    {
        yield return null;

        if (GM.roomGroupBO == null)
        {
            CM.GetRoomGroup();
        }
        if (GM.roomDataList == null)
        {
            CM.GetRoomData(0);
        }
        if (GM.vjRoomDataList == null)
        {
            CM.GetVJRoomData();
        }
        while (GM.roomGroupBO == null || GM.roomDataList == null || GM.vjRoomDataList == null)
        {
            yield return null;
        }

        // The room groups' config (create-room bets, each group's chip limit) ships with the game.
        AssetGameManager.Instance.LoadRoomGroupConfig();
        UI_Page<UI_CreateRoom>.instance.Init(GM.roomGroupConfigList);
        UI_Page<UI_VJLobby>.instance.SetData(GM.vjRoomDataList);

        yield return StartCoroutine(ui_Lobby.Initialize());
        yield return StartCoroutine(UI_Page<UIInbox>.instance.Initialize());
        yield return StartCoroutine(UI_Page<UIAchievement>.instance.Initialize());
        // The ad networks start with the ads page, on the kept AdsManager.
        AdsManager.Instance.StartCoroutine(AdsManager.Instance.Initialize());
        yield return StartCoroutine(UI_Page<UIAds>.instance.Initialize());
        yield return StartCoroutine(UI_Page<UILobbyPlayerProfile>.instance.Initialize());
        yield return StartCoroutine(UI_Page<UIDailyMission>.instance.Initialize());

        RefreshLobbyUI();
        UI_LoadingPage.ClosePage();

        // A first play goes on signed in to the tutorial, whose end loads the lobby again.
        if (PlayerPrefs.GetInt(GameManager.KEYACCOUNT_FIRST_PLAY) == 1)
        {
            GM.inTutorial = true;
            FENRARIXScene.LoadTutorialLobby();
            yield break;
        }

        OpenStartUpMenu();
    }

    /// <summary>
    /// Once per login: the daily reward when today's is not claimed yet (its claim then opens the
    /// news), else the news unless "don't show today" was set today.
    /// </summary>
    void OpenStartUpMenu()
    {
        if (isOpenStartUpMenu)
        {
            return;
        }
        isOpenStartUpMenu = true;

        DateTime lastReward;
        if (!isFinishGetDailyReward && (!DateTime.TryParse(GM.Me.last_daily_reward, out lastReward) || lastReward.Date < DateTime.Now.Date))
        {
            UI_Page<UI_DailyReward>.OpenPage();
        }
        else if (GM.News.Count > 0 && PlayerPrefs.GetString(GameManager.KEYNEWSDATE) != DateTime.Now.ToShortDateString())
        {
            UIInbox.OpenFromNews();
        }
    }

    /// <summary>
    /// Clears a room join that never reached its room; the lobby scene loaded next fetches the lists
    /// again.
    /// </summary>
    public void Reset()
    {
        GM.isJoiningGameplayRoom = false;
        GM.isJoiningVJVeiwRoom = false;
    }

    #region Lobby UI
    /// <summary>
    /// Redraws the lobby from GM; the requests that change the player send GetMyUserData after
    /// them, whose reply brings GM up to date.
    /// </summary>
    public void RefreshLobbyUI()
    {
        playerName_txt.text = GM.Me.name;
        chip_txt.text = FENRARIXHelper.ConvertCurrency(GM.Me.currentChip);
        diamond_txt.text = FENRARIXHelper.ConvertCurrency(GM.Me.current_diamond);
        ui_TopRightMenu.Refresh();
    }

    public void RefreshMyUserData()
    {
        CM.GetMyUserData();
    }

    public void OnClickedRefreshRoom()
    {
        CM.GetRoomData(ui_LobbyChannel.CurrentTab);
        CM.GetVJRoomData();
    }

    public void LoadRoomData(int groupId)
    {
        CM.GetRoomData(groupId);
    }

    void OnGetRoomGroupData(RoomGroupBO roomGroupBO)
    {
        GM.roomGroupBO = roomGroupBO;
    }

    /// <summary>
    /// The channel was hidden by UI_PlayerLobby while its group loads; it shows again sorted by
    /// the channel's current sort type.
    /// </summary>
    void OnGetRoomData(RoomBO roomBO)
    {
        GM.roomDataList = new List<RoomData>();
        RoomData roomData;
        for (int i = 0; i < roomBO.size; i++)
        {
            roomData = new RoomData();
            roomData.roomId = roomBO.roomDataBOList[i].room_id;
            roomData.minBet = roomBO.roomDataBOList[i].min_bet_chip;
            roomData.minBuyin = roomBO.roomDataBOList[i].min_buyin;
            roomData.maxBuyin = roomBO.roomDataBOList[i].max_buyin;
            roomData.currentSittedSize = roomBO.roomDataBOList[i].current_player_sitting;
            roomData.maxPlayerSize = roomBO.roomDataBOList[i].max_seat;
            roomData.hasPassword = roomBO.roomDataBOList[i].password == 1;
            GM.roomDataList.Add(roomData);
        }

        ui_LobbyChannel.gameObject.SetActive(true);
        ui_LobbyChannel.SetRoomData(GM.roomDataList);
        ui_LobbyChannel.RefreshSort();
    }

    void OnGetVJRoomData(VJRoomGroupBO vjRoomGroupBO)
    {
        GM.vjRoomDataList = new List<VJRoomData>();
        VJRoomData vjRoomData;
        for (int i = 0; i < vjRoomGroupBO.size; i++)
        {
            VJRoomBO vjRoomBO = vjRoomGroupBO.vjRoomBOList[i];
            vjRoomData = new VJRoomData();
            vjRoomData.roomId = vjRoomBO.room_id;
            vjRoomData.create_time = vjRoomBO.create_time;
            vjRoomData.vj_uid = vjRoomBO.vj_uid;
            vjRoomData.room_pic = vjRoomBO.room_pic;
            vjRoomData.title = vjRoomBO.title;
            vjRoomData.minBet = vjRoomBO.min_bet_chip;
            vjRoomData.maxBet = vjRoomBO.max_bet_chip;
            vjRoomData.room_view = vjRoomBO.current_room_view;
            vjRoomData.room_like = vjRoomBO.current_room_like;
            vjRoomData.play_condition = vjRoomBO.room_play_condition;
            vjRoomData.wacth_condition = vjRoomBO.room_watch_condition;
            vjRoomData.isOpen = vjRoomBO.is_room_close == 0;
            GM.vjRoomDataList.Add(vjRoomData);
        }

        UI_Page<UI_VJLobby>.instance.SetData(GM.vjRoomDataList);
    }

    /// <summary>
    /// Copies the player's profile, items, letters and claimed achievements, as the login does,
    /// then answers a pending inventory request.
    /// </summary>
    void OnGetMyUserData(UserDataBO userBO, List<ItemBO> itemBOList)
    {
        GM.Me.name = userBO.name;
        GM.Me.level = userBO.level;
        GM.Me.currentExp = userBO.current_exp;
        GM.Me.pic_url = userBO.avatar;
        GM.Me.current_diamond = userBO.gold;
        GM.Me.currentChip = userBO.wallet;
        GM.Me.isVip = userBO.is_vip == 1;
        GM.Me.vip_expire_date = userBO.vip_expire_date;
        GM.Me.last_daily_reward = userBO.last_dialy_reward;
        GM.Me.daily_reward_stack = userBO.dialy_reward_stack;
        GM.Me.total_dealer = userBO.total_dealer;
        GM.Me.total_game = userBO.total_game;
        GM.Me.total_game_vj = userBO.total_game_vj;
        GM.Me.total_win_vj = userBO.total_win_vj;
        GM.Me.total_win = userBO.total_win;
        GM.Me.sum_pok8 = userBO.win_with_p8;
        GM.Me.sum_pok9 = userBO.win_with_p9;
        GM.Me.sum_straight = userBO.win_with_straight;
        GM.Me.sum_straight_flush = userBO.win_with_straight_flush;
        GM.Me.sum_royal = userBO.win_with_royal;
        GM.Me.sum_kind = userBO.win_with_3kind;
        GM.Me.ads_BuffChip_ExpireDate = userBO.ads_buff_chip_expire_date;
        GM.Me.ads_BuffChip_CurrentDate = userBO.ads_buff_chip_current_date;
        GM.Me.ads_BuffChip_Count = userBO.ads_buff_chip_count;
        GM.Me.ads_BuffExp_ExpireDate = userBO.ads_buff_exp_expire_date;
        GM.Me.ads_BuffExp_CurrentDate = userBO.ads_buff_exp_current_date;
        GM.Me.ads_BuffExp_Count = userBO.ads_buff_exp_count;
        GM.Me.ads_Chip_ExpireDate = userBO.ads_buff_reward_expire_date;
        GM.Me.ads_Chip_CurrentDate = userBO.ads_buff_reward_current_date;
        GM.Me.ads_Chip_Count = userBO.ads_buff_reward_count;
        GM.Me.achievements = userBO.achievements;
        GM.Me.favoriteVJId = userBO.favorite_uidList;
        GM.Inboxs = userBO.inboxs;

        // Inventory items carry only ids and amounts; the shop gives their names, types and art.
        GM.Inventory = itemBOList;
        foreach (ItemBO inventoryItem in GM.Inventory)
        {
            ItemBO shopItem = GM.GetItemShop(inventoryItem.item_id);
            if (shopItem != null)
            {
                inventoryItem.name = shopItem.name;
                inventoryItem.type = shopItem.type;
                inventoryItem.price_type = shopItem.price_type;
                inventoryItem.price = shopItem.price;
                inventoryItem.asset_name = shopItem.asset_name;
                inventoryItem.description = shopItem.description;
            }
        }
        GM.Me.charm_equip = GetEquipItem(userBO.equip_charm);
        GM.Me.seat_equip = GetEquipItem(userBO.equip_icon);
        GM.Me.chip_equip = GetEquipItem(userBO.equip_chip);
        GM.Me.special_label_equip = GetEquipItem(userBO.equip_label);

        RefreshLobbyUI();

        if (UI_Page<UIInbox>.isOpen)
        {
            UI_Page<UIInbox>.instance.RefreshPage();
        }
        if (isWaitingInventory)
        {
            isWaitingInventory = false;
            UI_Page<UIInventory>.instance.OnGetResponse();
        }
        if (isWaitingVIP)
        {
            isWaitingVIP = false;
            UI_Page<UIInventory>.instance.RefreshPage();
            UI_Page<UIInventory>.instance.OnGetResponseVIP(GM.Me.vip_expire_date);
        }
    }

    /// <summary>
    /// The shop item with that id, or a bare item holding only the id when the shop has none.
    /// </summary>
    ItemBO GetEquipItem(int itemId)
    {
        ItemBO item = GM.GetItemShop(itemId);
        if (item == null)
        {
            item = new ItemBO();
            item.item_id = itemId;
        }
        return item;
    }
    #endregion

    #region Requests of the lobby pages
    /// <summary>
    /// The lobby-only requests that no other screen sends go to the lobby connection directly.
    /// </summary>
    FENRARIXGameLobbyState Lobby
    {
        get { return FENRARIXGameLobbyState.Instance; }
    }

    public void RequestBuyItem(int itemId)
    {
        CM.BuyItem(itemId);
        CM.GetMyUserData();
    }

    public void EquipItem(int itemId)
    {
        isWaitingInventory = true;
        CM.EquipItem(itemId);
        CM.GetMyUserData();
    }

    public void Unequip(ItemType itemType)
    {
        isWaitingInventory = true;
        switch (itemType)
        {
            case ItemType.Icon:
                Lobby.RequestUnequipIcon();
                break;
            case ItemType.Label:
                Lobby.RequestUnequipLabel();
                break;
            case ItemType.Chip:
                Lobby.RequestUnequipChip();
                break;
            case ItemType.Charm:
                CM.UnequipCharm();
                break;
        }
        CM.GetMyUserData();
    }

    public void UseItemBox(int itemId)
    {
        Lobby.RequestUseItembox(itemId);
        CM.GetMyUserData();
    }

    public void UseItemVIP(int itemId)
    {
        isWaitingVIP = true;
        Lobby.RequestUseItemVIP(itemId);
        CM.GetMyUserData();
    }

    public void ClaimInbox(int inboxId)
    {
        CM.ClaimInbox(inboxId);
        CM.GetMyUserData();
    }

    public void ClaimAllInbox()
    {
        Lobby.RequestClaimAllInbox();
        CM.GetMyUserData();
    }

    public void ClaimAchievement(int id)
    {
        CM.ClaimAchievement(id);
        CM.GetMyUserData();
    }

    public void ClaimDailyRewardData()
    {
        Lobby.RequestClaimDialyReward();
        CM.GetMyUserData();
    }

    /// <summary>
    /// 1 = chip or gold reward, 2 = chip buff, 3 = exp buff. Only the reward has a reply, so a buff
    /// is complete once it is sent.
    /// </summary>
    public void ClaimAds(int type)
    {
        switch (type)
        {
            case 1:
                Lobby.RequestClaimAdsReward();
                break;
            case 2:
                Lobby.RequestClaimAdsChip();
                break;
            case 3:
                Lobby.RequestClaimAdsEXP();
                break;
        }
        CM.GetMyUserData();

        if (type != 1)
        {
            UI_Page<UIAds>.instance.Server_Response_Complete();
        }
    }

    public void RequestRanking()
    {
        Lobby.RequesGetRank();
    }

    void OnClaimAchievement(AchievementBO achievementBO)
    {
        // UIAchievement marks an achievement claimed when it is among the player's own.
        GM.Me.achievements.Add(achievementBO);
        UI_Page<UIAchievement>.instance.OnClaimSuccess();
    }

    void OnClaimInbox(InboxBO inboxBO)
    {
        UI_Page<UIInbox>.instance.OnRecieveClaimInbox(inboxBO);
    }

    void OnClaimAllInbox(int chip, int gold, List<ItemBO> itemBOList)
    {
        UI_Page<UIInbox>.instance.OnRecieveClaimAll(chip, gold, itemBOList);
    }

    void OnClaimDialyReward(DailyRewardBO dailyRewardBO)
    {
        isFinishGetDailyReward = true;
        UI_Page<UI_DailyReward>.instance.ServerConnect_CallBack(dailyRewardBO.id);
    }

    void OnUseItembox(ItemboxBO itemboxBO)
    {
        UI_Page<UIInventory>.instance.OnGetBoxListResponse(itemboxBO);
    }

    void OnClaimAdsReward(string rewardType, int amount)
    {
        UI_Page<UIAds>.instance.Server_SetReward(rewardType, amount);
        UI_Page<UIAds>.instance.Server_Response_Complete();
    }

    void OnGetRank(List<UserDataBO> userDataBOList)
    {
        UI_Page<UILobbyPlayerProfile>.instance.CallBackRanking(userDataBOList);
    }
    #endregion

    #region Joining a room
    /// <summary>
    /// One join at a time: the flag stays set until the room scene loads or an error alert clears it.
    /// </summary>
    bool BeginJoin(bool vjView)
    {
        if (GM.isJoiningGameplayRoom || GM.isJoiningVJVeiwRoom)
        {
            return false;
        }
        GM.isJoiningGameplayRoom = !vjView;
        GM.isJoiningVJVeiwRoom = vjView;
        UI_LoadingPage.OpenPage(false);
        return true;
    }

    public void JoinRoom(int roomId)
    {
        JoinRoom(roomId, "-");
    }

    /// <summary>
    /// The search page's join, with the password typed there.
    /// </summary>
    public void JoinRoom(int roomId, string password)
    {
        if (BeginJoin(false))
        {
            this.password = password;
            CM.GetJoinRoomData(roomId, password);
        }
    }

    public void JoinVJRoom(int roomId)
    {
        if (BeginJoin(true))
        {
            password = "-";
            CM.GetJoinRoomData(roomId);
        }
    }

    public void OnClickedQuickPlay()
    {
        if (BeginJoin(false))
        {
            password = "-";
            Lobby.RequestQuickJoinLobbyRoom();
        }
    }

    public void OnClickedCreateRoom()
    {
        UI_Page<UI_CreateRoom>.OpenPage();
    }

    public void CreateRoom(int minBet, string password)
    {
        if (BeginJoin(false))
        {
            this.password = password;
            Lobby.RequestCreateRoom(minBet, password);
        }
    }

    /// <summary>
    /// As in VJGameplayManager; the host's room is entered once the room server answers.
    /// </summary>
    public void VJCreateRoom(int minBet, int viewerPermission, int playerPermission)
    {
        GM.isCreateVJRoom = true;
        CM.CreateVJRoom(minBet, viewerPermission, playerPermission);
    }

    /// <summary>
    /// The join reply gives the room server; isConnectingRoom is set before the lobby disconnect, so
    /// OnLobbyDisconnected goes on to the room instead of treating it as a drop.
    /// </summary>
    void OnJoinRoomInLobby(int room_id, string ip, string port)
    {
        GM.roomConnectionData = new ConnectionData(ip, int.Parse(port), room_id, password);
        GM.isConnectingRoom = true;
        CM.DisconnectLobby();
    }

    /// <summary>
    /// A normal room is entered by GamePlayManager, which connects on its Start; a host room is
    /// connected here, and its join reply loads the scene.
    /// </summary>
    void OnLobbyDisconnected()
    {
        GM.inLobby = false;

        if (!GM.isConnectingRoom)
        {
            UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), Callback_GoToLogin, false, UI_PopupResultPage.PopupHeaderType.Summary);
            return;
        }

        if (GM.isJoiningGameplayRoom)
        {
            GM.isJoiningGameplayRoom = false;
            LeaveLobbyScene();
            FENRARIXScene.LoadGameplay();
        }
        else
        {
            GM.isCreateVJRoom = false;
            CNM.ConnectToRoomServer(GM.roomConnectionData.IP, GM.roomConnectionData.Port, GM.roomConnectionData.RoomID, GM.roomConnectionData.Password);
        }
    }

    /// <summary>
    /// A viewer goes to the viewer scene (ViewerManager clears isJoiningVJVeiwRoom); the host of a
    /// room created here goes to host gameplay, which replays GM.gameplayRoomBO.
    /// </summary>
    void OnJoinVJRoom(GameRoomDataBO gameRoomBO)
    {
        GM.gameplayRoomBO = gameRoomBO;
        LeaveLobbyScene();

        if (GM.isJoiningVJVeiwRoom)
        {
            FENRARIXScene.LoadVeiwerVJ();
        }
        else
        {
            FENRARIXScene.LoadVJGameplay();
        }
    }

    /// <summary>
    /// The lobby stays until the room scene destroys it, but no reply reaches it after this.
    /// </summary>
    void LeaveLobbyScene()
    {
        RemoveAllEventlistener();
        CM.RemoveAllVJRoomEvent();
    }
    #endregion

    #region Leaving to login
    public void GoToLogin()
    {
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.isJoiningGameplayRoom = false;
        GM.isJoiningVJVeiwRoom = false;
        GM.inLobby = false;
        GM.inRoomGamePlay = false;

        LeaveLobbyScene();
        CM.DisconnectLobby();
        DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene");
    }

    /// <summary>
    /// A Facebook account goes to login through the Facebook logout event.
    /// </summary>
    public void Logout()
    {
        GM.isLogout = true;
        if (CNM.IsFBLogged)
        {
            CNM.LogoutFacebook();
        }
        else
        {
            GoToLogin();
        }
    }

    public void OnLeaveTimeout()
    {
        UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), Callback_GoToLogin, false, UI_PopupResultPage.PopupHeaderType.Summary);
    }

    void OnInternetConnectionLost()
    {
        OnLeaveTimeout();
    }

    void OnFacebookLogoutHandle()
    {
        GoToLogin();
    }

    int Callback_GoToLogin()
    {
        GoToLogin();
        return 0;
    }

    int Callback_Logout()
    {
        Logout();
        return 0;
    }

    /// <summary>
    /// Buy results arrive as alerts and go to the shop or item pack that waits for them. A duplicate
    /// login logs out; any other error ends a pending join and is shown as a popup or a banner.
    /// </summary>
    void OnAlertHandle(int id, string type, string message)
    {
        if (UI_Page<UIShop>.isOpen || UI_Page<UI_ItemPack>.isOpen)
        {
            if (UI_Page<UIShop>.isOpen)
            {
                uiShop.OnPurchaseFinish(id);
            }
            if (UI_Page<UI_ItemPack>.isOpen)
            {
                ui_ItemPack.CallBack_BuyItem(id);
            }
            return;
        }

        if (id == (int)GameConstants.ALERT_TYPE.MEMBER_NOT_PLAYING_OTHER_ROOM)
        {
            UI_LoadingPage.ClosePage();
            UI_PopupResultPage.OpenTextResult(message, Callback_Logout, false, UI_PopupResultPage.PopupHeaderType.Summary);
            return;
        }

        if (type != "ERROR")
        {
            return;
        }
        // A refused VIP use is answered by this banner alone.
        isWaitingVIP = false;
        if (GM.isJoiningGameplayRoom || GM.isJoiningVJVeiwRoom)
        {
            GM.isJoiningGameplayRoom = false;
            GM.isJoiningVJVeiwRoom = false;
            UI_LoadingPage.ClosePage();
        }
        if (FENRARIXVerifyNotification.IsPopup(id))
        {
            UI_PopupResultPage.OpenTextResult(message, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
        }
        else
        {
            AlertManager.Instance.ShowTopNotification(message, 2f);
        }
    }
    #endregion
}

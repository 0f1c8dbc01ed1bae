/*
 * Drives the login scene. Awake registers reply and failure handlers with CM and CNM, and Start
 * prepares text, music, the command-line run mode and a state counter; the button or command-line
 * methods then start a guest, Facebook, manual or bot login. A successful lobby login copies the
 * user record into GM.Me, then a Firebase initialize listener logs analytics and requests game
 * info, which starts asset bundle loading and after that a batch of data requests whose replies
 * fill GM. Each reply handler, asset bundle success and the first Firebase listener call
 * CheckPoint on m_counterGoToLobby, whose callback GoToLobby leaves for the lobby or a VJ room.
 * Failure handlers close the loading page and show popups that bring back the login buttons, and
 * most of them stay quiet once a duplicated-login alert has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Stores;
using LitJson;
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Firebase.Messaging;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Firebase.Analytics;

public class LoginManager : FENRARIXBase {

	/// <summary>
	/// Static, so the value outlives this component and a scene reload; AutoLogin_Check returns
	/// false while it is true. It is set by the Facebook-cancel, connection-fail and
	/// lobby-login-fail popup paths and cleared only by OnLobbyLoginSuccess.
	/// </summary>
	public static bool isLoginFail = false;
	/// <summary>
	/// Set whenever a Facebook login failure is handled while no duplicated login has been seen,
	/// and cleared by OnLobbyLoginSuccess.
	/// </summary>
	public static bool isFBLoginFail = false;

	[Header ("Initial Assets")]
	[SerializeField] Local_Localize_Data local_Localize_Data;

	private Version version;

	[Header ("Menu")]
    public Text uid_txt;
    
    [SerializeField]
    private GameObject ui_LoginButtonCanvasGameObject;

	[Header ("Asset Bundle Loader")]
	public AssetBundleLoader assetBundleLoader;
	/// <summary>
	/// Created in Start with 13 and GoToLobby. Thirteen methods here call its CheckPoint: the first
	/// Firebase initialize listener, asset bundle success, and the eleven data reply handlers.
	/// </summary>
	private FENRARIXStateCounter m_counterGoToLobby;
    private FENRARIXStateCounter m_counterConnectionRoom;

    /// <summary>
    /// Guards JoinVJRoom so repeated calls send a single join request; it is cleared only in
    /// OnJoinRoomInLobby.
    /// </summary>
    private bool isRequesting = false;
    /// <summary>
    /// Set once by the duplicated-login alert and never cleared in this class. While it is true,
    /// the Facebook, lobby-login and non-command-line connection failure handlers and the room
    /// connect in OnLobbyDisconnected are skipped, so only the duplicated-login popup shows.
    /// </summary>
    private bool isDuplicatedLogin = false;

    private int minNameLength = 6;
    private int maxNameLength = 10;

    /// <summary>
    /// Holds the last game info reply so Callback_PopupLoadAssetBundleFail can rerun OnGetGameinfo
    /// with the same values after an asset bundle failure.
    /// </summary>
    private string m_game_version = string.Empty;
    private string m_assetbundle_version = string.Empty;
    private string m_assetbundle_url = string.Empty;
    /// <summary>
    /// Download link from the latest lobby login failure; Callback_LobbyLoginFail opens it when it
    /// is not empty.
    /// </summary>
    private string m_download_game_link = string.Empty;
	/// <summary>
	/// Registration happens in Awake, ahead of Start and of any login request that Start or the
	/// buttons can send; RemoveAllEventlistner undoes these registrations before a scene load.
	/// </summary>
	protected override void Awake ()
    {
        base.Awake ();

		CM.AddLobbyConnectionFail (OnLobbyConnectionFail);
		CM.AddGetGameinfo (OnGetGameinfo);
		CM.AddLobbyLoginSuccess (OnLobbyLoginSuccess);
		CM.AddLobbyLoginFail (OnLobbyLoginFail);
        CM.AddLobbyDisconnected(OnLobbyDisconnected);
        CNM.AddFacebookLoginFailHandle (OnFacebookLoginFail);
        CM.AddGetRoomGroupData (OnGetGroupRoomData);
		CM.AddGetRoomData (OnGetRoomData);
		CM.AddGetVJRoomData (OnGetVJRoomData);
		CM.AddGetShopData (OnGetShopData);
		CM.AddGetItemBox(OnGetItemboxData);
		CM.AddGetItemPack (OnGetItempackData);
		CM.AddGetDialyReward (OnGetDailyRewardData);
		CM.AddGetExpTable (OnGetExpTable);
		CM.AddGetAchievementData (OnGetAchievementData);
		CM.AddGetInapperchaseData (OnGetInappData);
		CM.AddGetNewsEvent (OnGetNews);
		CM.AddClaimAchievement (OnClaimAchievement);
        CM.AddAlertEvent(OnAlertHandle);
        CM.AddJoinLobby(OnJoinRoomInLobby);
        CM.AddVJRoomStatusPanel(OnVJStatusPanel);
        CM.AddJoinVJRoom(OnJoinVJRoom);
	}

	/// <summary>
	/// Before asset bundles are loaded, localized strings come from the serialized local data,
	/// using its "key" entry and the entry for TextManager.currentLanguage; scene text is applied
	/// in both cases.
	/// </summary>
	void LoadLocalText(){
        if (!GM.haveLoadedAssetBundle) {
            TextManager.LoadLocalizeText(local_Localize_Data.Get("key"), local_Localize_Data.Get(TextManager.currentLanguage));
        }

		TextManager.LoadAllSceneText();

	}

	private void ClaimAchievement(int achievement_id){
		CM.ClaimAchievement (achievement_id);
	}

	private void ClaimInbox(int inbox_id){
		CM.ClaimInbox (inbox_id);
	}

	private void OnClaimAchievement(AchievementBO achievementBO){
		FENRARIXUnityDebug.Log ("GET CLAIM ACHIEVEMENT DATA : " + JsonMapper.ToJson (achievementBO));
	}

	protected override void Start ()
    {
        base.Start ();

		// Text is loaded first so popups and labels opened later in this scene read localized
		// strings.
		LoadLocalText ();

        if(UI_CreateCharacter.isOpen)
        {
            UI_CreateCharacter.ClosePage();
        }
		// PlayMusicTitle waits two seconds before starting the title music.
		StartCoroutine (PlayMusicTitle());

        GM.isStartGame = true;

        FENRARIXUnityDebug.Log("Login Manager Start : "+GM.isStartGame,Color.magenta);

		version = FindObjectOfType<Version> ();
		version.SetVersion (GM.version);

        // The counter must exist before the Firebase listener below is added, because
        // OnInitializedAnalytic calls CheckPoint on it.
        m_counterGoToLobby = new FENRARIXStateCounter(13, GoToLobby);
        
        FirebaseManager.Instance.AddInitializeListener(OnInitializedAnalytic);

        // Runs before the run mode check below because it can switch GM.runMode from the config
        // mode argument.
        ProcessCommandline();

        if (GM.runMode == GameManager.RunModeType.COMMANDLINE)
        {
            AutoLogin_ComandLogin();
        }

        // Shows the UID saved by an earlier successful login; OnLobbyLoginSuccess writes this key.
        if (PlayerPrefs.HasKey ("GAMEACCOUNTUID")) 
		{
			uid_txt.text = "UID : " + PlayerPrefs.GetInt ("GAMEACCOUNTUID");
		} 
		else 
		{
			uid_txt.text = string.Empty;
		}
    }

    /// <summary>
    /// Arguments already in GM.commandline are handed to CommandlineManager only in command-line
    /// run mode; otherwise GM.commandline is replaced by whatever RunAutoCommandLine returns.
    /// </summary>
    void ProcessCommandline()
    {
        if (GM.commandline != null && GM.commandline.Length > 0)
        {
            if (GM.runMode == GameManager.RunModeType.COMMANDLINE)
            {
                FENRARIXUnityDebug.Log("Manual command in editor");
                CommandlineManager.commandLineArgs = GM.commandline;
            }
            else
            {
                FENRARIXUnityDebug.Log("Platform Android or IOS or PC or Other platform");
                GM.commandline = CommandlineManager.RunAutoCommandLine();
            }
        }
        else
        {
            FENRARIXUnityDebug.Log("Platform PC of Other platform");
            GM.commandline = CommandlineManager.RunAutoCommandLine();
        }

        // When arguments exist, the config mode argument sets the run mode: "command" selects
        // COMMANDLINE, while "defualt" or any other value, null included, selects NORMAL. With no
        // arguments the run mode is left unchanged. Example: a config mode of "command" leads
        // Start to call AutoLogin_ComandLogin.
        if (GM.commandline != null && GM.commandline.Length > 0)
        {
            GM.command_configMode = CommandlineManager.GetArg(GameManager.COMMAND_CONFIGMODE);
            if (GM.command_configMode == "defualt")
            {
                DebugController.Instance.SetMessage("GM.command_configMode : " + GM.command_configMode);
                GM.runMode = GameManager.RunModeType.NORMAL;
            }
            else if (GM.command_configMode == "command")
            {
                DebugController.Instance.SetMessage("GM.command_configMode : " + GM.command_configMode);
                GM.runMode = GameManager.RunModeType.COMMANDLINE;
            }
            else
            {
                DebugController.Instance.SetMessage("GM.command_configMode : " + GM.command_configMode);
                GM.runMode = GameManager.RunModeType.NORMAL;
            }
        }
    }

    void GetRoomGroup()
    {
        CM.GetRoomGroup();
    }

    /// <summary>
    /// Passes 0 to CM.GetRoomData; it is called from OnGetGroupRoomData, so room data is requested
    /// only after the room group reply.
    /// </summary>
    void GetRoomData()
    {
        CM.GetRoomData(0);
    }

	void GetVJRoomData()
    {
		CM.GetVJRoomData ();
    }

	void GetShopData()
	{
		CM.GetShopData ();
	}

	void GetInAppData()
	{
		CM.GetItemInapperchase ();
	}

    void GetDialyRewardData()
    {
		CM.GetDialyReward ();
    }

    void GetGameinfo()
    {
        CM.GetGameinfo();
    }

    void GetNewsData()
    {
        CM.GetNews();
    }

    void GetExpTable()
    {
		CM.GetExpTable ();
    }

	void GetItembox()
	{
		CM.GetItemboxData ();
	}

	void GetItempack()
	{
		CM.GetItempackData ();
	}

    void GetAchievementData()
    {
        CM.GetAchievementData();
    }

    /// <summary>
    /// Starts a VJ room join. The request goes out, OnJoinRoomInLobby stores the connection data
    /// and disconnects the lobby, and OnLobbyDisconnected then connects to the room server because
    /// isJoiningVJGameplayRoom was set here. Calls made while a join is pending do nothing.
    /// </summary>
    public void JoinVJRoom(int roomId)
    {
        if (!isRequesting)
        {
            isRequesting = true;
            UI_LoadingPage.OpenPage(false);
            GM.isJoiningVJGameplayRoom = true;
            Debug.Log("ROOM ID > " + roomId);
			CM.GetJoinRoomData(roomId);
        }
    }

    /// <summary>
    /// Counts as one of the thirteen checkpoints and then removes itself, so a later initialize
    /// event does not count it again.
    /// </summary>
    void OnInitializedAnalytic()
    {
        FirebaseManager.Instance.AnalyticsSetCurrentScene(FirebaseAnalyticsDefine.screen_name_login, FirebaseAnalyticsDefine.screen_class_default);
        m_counterGoToLobby.CheckPoint();
        //unregis eventlisner
        FirebaseManager.Instance.RemoveInitializeListener(OnInitializedAnalytic);
    }

    /// <summary>
    /// A cancelled login closes the loading page and then shows a cancel popup, setting isLoginFail
    /// only once the page has closed. Any other failure goes through Callback_OnConnectionFail.
    /// Both paths bring the login buttons back through CallBackShowMenu.
    /// </summary>
    void OnFacebookLoginFail(bool cancelled)
    {
        FENRARIXUnityDebug.Log("Facebook cancelled login : "+cancelled);
        if (!isDuplicatedLogin)
        {
            if (cancelled)
            {
                UI_LoadingPage.ClosePage(delegate
                {
                    UI_PopupResultPage.OpenTextResult("ยกเลิกการล็อกอิน", CallBackShowMenu);
                    isLoginFail = true;
                });
            }
            else
            {
                UI_LoadingPage.ClosePage(Callback_OnConnectionFail);
            }

            isFBLoginFail = true;
            
        }
    }

    /// <summary>
    /// In command-line mode a failure never shows a popup. The loading page is reopened if needed
    /// and the command-line login is retried at once, even after a duplicated login.
    /// </summary>
    void OnLobbyConnectionFail()
    {
        if (GM.runMode == GameManager.RunModeType.COMMANDLINE)
        {
            if (!UI_LoadingPage.isOpen)
            {
                UI_LoadingPage.OpenPage(false);
            }
            AutoLogin_ComandLogin();
            return;
        }

        if (!isDuplicatedLogin)
        {
            UI_LoadingPage.ClosePage(Callback_OnConnectionFail);
        }
    }

    void Callback_OnConnectionFail()
    {
        UI_PopupResultPage.OpenTextResult(TextManager.GetText("connection_fail_msg"), CallBackShowMenu);
        isLoginFail = true;
    }

	/// <summary>
	/// The url is stored before the duplicated-login check, so Callback_LobbyLoginFail always sees
	/// the link from the latest failure; the id is not used here.
	/// </summary>
	void OnLobbyLoginFail (int id, string message, string url)
	{
        m_download_game_link = url;

        if (!isDuplicatedLogin)
        {
            UI_LoadingPage.ClosePage();
			UI_PopupResultPage.OpenTextResult(message, Callback_LobbyLoginFail);
        }
	}

	/// <summary>
	/// Shows the login buttons again, opens the stored link when there is one, and returns 1 to the
	/// popup.
	/// </summary>
	int Callback_LobbyLoginFail()
	{
		isLoginFail = true;
		ShowMenu ();
        if (!string.IsNullOrEmpty(m_download_game_link))
        {
            Application.OpenURL(m_download_game_link);
        }
		return 1;
	}

	/// <summary>
	/// Copies the user record into GM.Me, replaces the inventory and inbox lists, and clears the
	/// failure and logout flags so AutoLogin_Check can return true again. The next step waits on
	/// the Firebase initialize listener added at the end.
	/// </summary>
	void OnLobbyLoginSuccess (UserDataBO userBO, List<ItemBO> itemBOList)
	{
		// The saved UID is rewritten only when it is missing or differs; for example, a stored
		// 1001 and an incoming 1002 lead to a write.
		if (!PlayerPrefs.HasKey ("GAMEACCOUNTUID") || PlayerPrefs.GetInt ("GAMEACCOUNTUID") != userBO.uid) {
			PlayerPrefs.SetInt ("GAMEACCOUNTUID", userBO.uid);
		}

		GM.Me.uid = userBO.uid;
		GM.Me.name = userBO.name;
		GM.Me.gender = userBO.sex;
		GM.Me.level = userBO.level;
		GM.Me.currentExp = userBO.current_exp;
		GM.Me.pic_url = userBO.avatar;
		GM.Me.current_diamond = userBO.gold;
		GM.Me.currentChip = userBO.wallet;
		// Only the value 1 means VIP; 0 or any other value gives false.
		GM.Me.isVip = userBO.is_vip == 1 ? true : false;
		GM.Me.vip_expire_date = userBO.vip_expire_date;
		GM.Me.isMe = true;
        GM.inLobby = true;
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

		GM.Me.sum_straight = userBO.win_with_straight;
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
        
        // Clear empties the previous list object before the reference is swapped, so any other
        // holder of that old list object also sees it empty.
        GM.Inventory.Clear();
		GM.Inventory = itemBOList;

		GM.Inboxs.Clear ();
		GM.Inboxs = userBO.inboxs;
        GM.Me.achievements = userBO.achievements;
		GM.Me.favoriteVJId = userBO.favorite_uidList;
        
        // Each equipped slot starts as a placeholder carrying only an item_id; OnGetShopData later
        // swaps it for the matching shop item so name, type and asset fields are filled.
        GM.Me.charm_equip = new ItemBO();
        GM.Me.charm_equip.item_id = userBO.equip_charm;

        GM.Me.seat_equip = new ItemBO();
        GM.Me.seat_equip.item_id = userBO.equip_icon;

        GM.Me.chip_equip = new ItemBO();
        GM.Me.chip_equip.item_id = userBO.equip_chip;

        GM.Me.special_label_equip = new ItemBO();
        GM.Me.special_label_equip.item_id = userBO.equip_label;

        GM.isLogout = false;
        isLoginFail = false;
        isFBLoginFail = false;
        
        // Analytics and the game info request wait for Firebase initialization through this
        // listener; OnTrackAnalyticLogin removes itself after it runs.
        FirebaseManager.Instance.AddInitializeListener(OnTrackAnalyticLogin);
    }
    
    /// <summary>
    /// Gender 1 maps to "male", 2 to "female" and anything else to "unknown". One package object is
    /// reused: it is filled with user properties, cleared, then renamed and filled with login event
    /// parameters. The listener removes itself and then requests game info, the only place this
    /// class makes that call, so the asset and data loading chain starts here.
    /// </summary>
    public void OnTrackAnalyticLogin()
    {
        string strGender = "unknown";
        if(GM.Me.gender == 1)
        {
            strGender = "male";
        }
        else if(GM.Me.gender == 2)
        {
            strGender = "female";
        }

        FirebaseAnalyticPackage analyticPackage = new FirebaseAnalyticPackage();
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.prop_user_id, GM.Me.uid.ToString());
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.prop_user_name,    GM.Me.name);
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.prop_user_gender,  strGender);
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.prop_user_vip,     GM.Me.isVip ? "true" : "false");
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.prop_signup_type,  GM.AccountPlatform.ToString());
        FirebaseManager.Instance.AnalyticsSetUserProperty(analyticPackage);


        analyticPackage.ClearPackage();
        analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_user_login);
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_user_level, GM.Me.level.ToString());
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_user_current_exp, GM.Me.currentExp.ToString());
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_user_current_chip, GM.Me.currentChip.ToString());
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_user_current_diamond, GM.Me.current_diamond.ToString());
        analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_user_total_win, GM.Me.total_win.ToString());
        
        FirebaseManager.Instance.AnalyticsLogEvent(analyticPackage);
            
        FirebaseManager.Instance.RemoveInitializeListener(OnTrackAnalyticLogin);

        GetGameinfo();
    }

    /// <summary>
    /// The join reply clears the pending-join guard, stores the room address with the fixed
    /// password field, and disconnects from the lobby; the room connection itself is made in
    /// OnLobbyDisconnected. int.Parse throws FormatException for a non-numeric port, after
    /// isRequesting has already been cleared.
    /// </summary>
    void OnJoinRoomInLobby(int room_id, string ip, string port)
    {
        this.isRequesting = false;
        GM.roomConnectionData = new ConnectionData(ip, int.Parse(port), room_id, password);
        GM.isConnectingRoom = true;
        CM.DisconnectLobby();
    }

    /// <summary>
    /// Connects to the stored room only when internet is available, no duplicated login has been
    /// seen, a room connection is pending and the join came from JoinVJRoom. The VJ flag is cleared
    /// after the connect call so a later disconnect does not connect again. GM.inLobby is cleared
    /// in every case.
    /// </summary>
    void OnLobbyDisconnected()
    {
		GM.inLobby = false;

        if (CNM.IsConnectivityInternet &&
           !isDuplicatedLogin && 
           GM.isConnectingRoom)
        {
            if (GM.isJoiningVJGameplayRoom)
            {
                CNM.ConnectToRoomServer(GM.roomConnectionData.IP, GM.roomConnectionData.Port, GM.roomConnectionData.RoomID, GM.roomConnectionData.Password);
                GM.isJoiningVJGameplayRoom = false;
            }
        }
    }

    void OnVJStatusPanel(VJRoomBO _vjRoomBO)
    {
        GM.vjRoomViewBO = _vjRoomBO;
    }

    /// <summary>
    /// Acts only in VJ mode, and moves to VJ gameplay only when the local user appears in the room
    /// at seat_position 0, storing the room in GM.gameplayRoomBO first. Any other seating leaves
    /// the scene as it is.
    /// </summary>
    void OnJoinVJRoom(GameRoomDataBO gameRoomBO)
    {
        Debug.Log("OnJoinVJRoom : " + JsonMapper.ToJson(gameRoomBO));
        if (GM.isVJMode)
        {
            Debug.Log("GM.isVJMode : " + GM.isVJMode);
            foreach (UserDataBO roomUserDataBO in gameRoomBO.userDatas)
            {
                Debug.Log("gameRoomBO : " + gameRoomBO.room_id + " uid : " + roomUserDataBO.uid + " seat : " + roomUserDataBO.seat_position);
                if (roomUserDataBO.uid == GM.Me.uid &&
                    roomUserDataBO.seat_position == 0)
                {
                    GM.gameplayRoomBO = gameRoomBO;
                    Debug.Log("GoToVJGameplay");
                    GoToVJGameplay();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Passed to AssetGameManager.LoadAssetComeinGame as its callback once asset bundles have
    /// loaded.
    /// </summary>
    void LoadData()
    {
        StopCoroutine(StartLoadingData());
        StartCoroutine(StartLoadingData());
    }

    /// <summary>
    /// All eight requests are sent in the same frame, before the coroutine ends. Room data, item
    /// boxes and item packs are not in this batch; they are chained from OnGetGroupRoomData and
    /// OnGetShopData.
    /// </summary>
    IEnumerator StartLoadingData()
    {
        GetExpTable();
        GetAchievementData();
        GetRoomGroup();
        GetVJRoomData();
        GetShopData();
        GetInAppData();
        GetNewsData();
        GetDialyRewardData();
        yield break;
    }

    /// <summary>
    /// Requests room data only after group data arrives, so the group checkpoint always comes
    /// before the room one.
    /// </summary>
    void OnGetGroupRoomData(RoomGroupBO roomDataBO)
    {
        GM.roomGroupBO = new RoomGroupBO();
        GM.roomGroupBO = roomDataBO;
        m_counterGoToLobby.CheckPoint();
        GetRoomData();
    }

    /// <summary>
    /// roomBO.size sets the loop bound over roomDataBOList. A password value of 1 marks a locked
    /// room and any other value an open one. The list is rebuilt from scratch on each reply.
    /// </summary>
    void OnGetRoomData(RoomBO roomBO)
    {
        GM.roomDataList = new List<RoomData>();
        RoomData roomData;
        int len = roomBO.size;
        for (int i = 0; i < len; i++)
        {
            roomData = new RoomData();
            roomData.roomId = roomBO.roomDataBOList[i].room_id;
            roomData.minBet = roomBO.roomDataBOList[i].min_bet_chip;
            roomData.minBuyin = roomBO.roomDataBOList[i].min_buyin;
            roomData.maxBuyin = roomBO.roomDataBOList[i].max_buyin;
            roomData.currentSittedSize = roomBO.roomDataBOList[i].current_player_sitting;
            roomData.maxPlayerSize = roomBO.roomDataBOList[i].max_seat;
            roomData.hasPassword = roomBO.roomDataBOList[i].password == 1 ? true : false;
            GM.roomDataList.Add(roomData);
        }
        m_counterGoToLobby.CheckPoint();

    }

    /// <summary>
    /// An is_room_close value of 0 gives isOpen true; any other value marks the room closed.
    /// </summary>
    public void OnGetVJRoomData(VJRoomGroupBO vjRoomGroupBO)
    {
        VJRoomData vjRoomData;

		GM.vjRoomDataList = new List<VJRoomData>();
        for (int i = 0; i < vjRoomGroupBO.size; i++)
        {
            vjRoomData = new VJRoomData();
			vjRoomData.roomId = vjRoomGroupBO.vjRoomBOList[i].room_id;
			vjRoomData.create_time = vjRoomGroupBO.vjRoomBOList[i].create_time;
			vjRoomData.vj_uid = vjRoomGroupBO.vjRoomBOList[i].vj_uid;
			vjRoomData.room_pic = vjRoomGroupBO.vjRoomBOList[i].room_pic;
			vjRoomData.title = vjRoomGroupBO.vjRoomBOList[i].title;
			vjRoomData.minBet = vjRoomGroupBO.vjRoomBOList[i].min_bet_chip;
			vjRoomData.maxBet = vjRoomGroupBO.vjRoomBOList[i].max_bet_chip;
			vjRoomData.room_view = vjRoomGroupBO.vjRoomBOList[i].current_room_view;
			vjRoomData.room_like = vjRoomGroupBO.vjRoomBOList[i].current_room_like;
			vjRoomData.play_condition = vjRoomGroupBO.vjRoomBOList[i].room_play_condition;
			vjRoomData.wacth_condition = vjRoomGroupBO.vjRoomBOList[i].room_watch_condition;
			vjRoomData.isOpen = vjRoomGroupBO.vjRoomBOList[i].is_room_close == 0 ? true : false;
			GM.vjRoomDataList.Add(vjRoomData);
        }
        m_counterGoToLobby.CheckPoint();
    }

	/// <summary>
	/// For each shop item, any equipped placeholder with the same item_id is replaced by that shop
	/// item, and every inventory item with that id gets the shop's name, type, price and asset
	/// fields copied in. The loop does not break, so if the shop lists an id twice the later entry
	/// wins. Item boxes and item packs are requested only after this because OnGetItemboxData reads
	/// GM.Shop.
	/// </summary>
	public void OnGetShopData(List<ItemBO> itemBOList)
	{
		GM.Shop = itemBOList;

        foreach (ItemBO shopItem in GM.Shop)
        {
            if (GM.Me.charm_equip.item_id == shopItem.item_id)
            {
                GM.Me.charm_equip = shopItem;
            }
            if (GM.Me.seat_equip.item_id == shopItem.item_id)
            {
                GM.Me.seat_equip = shopItem;
            }
            if (GM.Me.special_label_equip.item_id == shopItem.item_id)
            {
                GM.Me.special_label_equip = shopItem;
            }
            if (GM.Me.chip_equip.item_id == shopItem.item_id)
            {
                GM.Me.chip_equip = shopItem;
            }

            foreach (ItemBO inventoryItem in GM.Inventory)
            {
                if (inventoryItem.item_id == shopItem.item_id)
                {
                    inventoryItem.name = shopItem.name;
                    inventoryItem.type = shopItem.type;
                    inventoryItem.price_type = shopItem.price_type;
                    inventoryItem.price = shopItem.price;
                    inventoryItem.asset_name = shopItem.asset_name;
                    inventoryItem.description = shopItem.description;
                }
            }
        }

        m_counterGoToLobby.CheckPoint();

        GetItembox();
        GetItempack();
    }

    public void OnGetInappData(List<InapperchaseBO> _list)
    {
		GM.InApps = _list;
		m_counterGoToLobby.CheckPoint();
    }

    /// <summary>
    /// Each reward whose item_id appears in GM.Shop gets that shop item attached, and the first
    /// match wins; rewards without a match keep whatever itemBO they already had.
    /// </summary>
    public void OnGetDailyRewardData(List<DailyRewardBO> dialyRewardBOList)
    {
        int len = dialyRewardBOList.Count;
        for (int i = 0; i < len; i++)
        {
            foreach (ItemBO item in GM.Shop)
            {
                if (item.item_id == dialyRewardBOList[i].item_id)
                {
                    dialyRewardBOList[i].itemBO = new ItemBO();
                    dialyRewardBOList[i].itemBO = item;
                    break;
                }
            }
        }
        GM.DialyRewardList = dialyRewardBOList;
        m_counterGoToLobby.CheckPoint();
    }

    /// <summary>
    /// Caches the three values for a retry, then starts the asset bundle load with the bundle
    /// version and URL; the game version is only logged and cached here.
    /// </summary>
    public void OnGetGameinfo(string gameVersion, string assetbundle_version, string assetBundleURL)
    {
        m_game_version = gameVersion;
        m_assetbundle_version = assetbundle_version;
        m_assetbundle_url = assetBundleURL;

        FENRARIXUnityDebug.Log("GET GAMEINFO : gameVersion = " + gameVersion + "   assetBundleURL = " + assetBundleURL);
        assetBundleLoader.Initialize(assetbundle_version, assetBundleURL, OnLoadAssetBundleSuccess, OnLoadAssetBundleFail);

    }

    /// <summary>
    /// Records one checkpoint, switches on the loading timeout check and loads in-game assets,
    /// after which LoadData sends the data requests.
    /// </summary>
    void OnLoadAssetBundleSuccess()
    {
        m_counterGoToLobby.CheckPoint();

        UI_LoadingPage.SetCheckingTimeout(true);
        AssetGameManager.Instance.LoadAssetComeinGame(LoadData);
    }

    /// <summary>
    /// After the failure popup is dismissed, Callback_PopupLoadAssetBundleFail reruns OnGetGameinfo
    /// with the cached values, so the load is retried each time it fails.
    /// </summary>
    void OnLoadAssetBundleFail()
    {
        UI_LoadingPage.ClosePage();
        UI_PopupResultPage.OpenTextResult("LOAD_ASSET_FAIL", Callback_PopupLoadAssetBundleFail);
    }

    int Callback_PopupLoadAssetBundleFail()
    {
        OnGetGameinfo(m_game_version, m_assetbundle_version, m_assetbundle_url);
        return 1;
    }

    void OnGetNews(List<NewsBO> newsBOList)
    {
        GM.News = newsBOList;
        m_counterGoToLobby.CheckPoint();
    }

    void OnGetAchievementData(List<AchievementBO> achievementBOList)
    {
        GM.Achievements = achievementBOList;
        m_counterGoToLobby.CheckPoint();
    }

    void OnGetExpTable(List<ExpTableBO> expTableBOList)
    {
        GM.ExpTable = expTableBOList;
        m_counterGoToLobby.CheckPoint();
    }

    /// <summary>
    /// Each item inside each box takes asset name, description, name and type from the first shop
    /// item with the same id. Price fields are not copied, unlike the inventory update in
    /// OnGetShopData.
    /// </summary>
    void OnGetItemboxData(List<ItemboxBO> itemboxBOList)
    {
		GM.Itemboxs = itemboxBOList;

		foreach (ItemboxBO itemboxBO in GM.Itemboxs) {
			foreach (ItemBO itemBO in itemboxBO.itemBOList) {
				foreach (ItemBO shopItemBO in GM.Shop) {
					if (itemBO.item_id == shopItemBO.item_id) {
						itemBO.asset_name = shopItemBO.asset_name;
						itemBO.description = shopItemBO.description;
						itemBO.name = shopItemBO.name;
						itemBO.type = shopItemBO.type;
						break;
					}
				}
			}
		}


		m_counterGoToLobby.CheckPoint ();

    }

	void OnGetItempackData(List<ItempackBO> itempackBOList)
	{
		GM.Itempacks = itempackBOList;
		m_counterGoToLobby.CheckPoint ();
	}

    /// <summary>
    /// Hides the login buttons and closes the character creation page while a login request is in
    /// flight; ShowMenu restores only the buttons.
    /// </summary>
    void HideMenu()
    {
        ui_LoginButtonCanvasGameObject.SetActive(false);

        UI_CreateCharacter.ClosePage();
    }

    void ShowMenu()
    {
        FENRARIXHelper.SetActive(ui_LoginButtonCanvasGameObject, true);
    }

    int CallBackShowMenu()
    {
        ShowMenu();
        return 0;
    }

    /// <summary>
    /// Undoes the registrations made in Awake; GoToLobby and GoToVJGameplay call it before loading
    /// another scene.
    /// </summary>
    void RemoveAllEventlistner()
    {
        CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);
        CM.RemoveLobbyLoginFail(OnLobbyLoginFail);
        CM.RemoveConnectionFail(OnLobbyConnectionFail);
        CM.RemoveLobbyDisconnected(OnLobbyDisconnected);
        CM.RemoveGetGameinfo(OnGetGameinfo);
        CNM.RemoveFacebookLoginFailHandle(OnFacebookLoginFail);
        CM.RemoveGetRoomGroup(OnGetGroupRoomData);
        CM.RemoveGetRoomData(OnGetRoomData);
        CM.RemoveGetVJRoomData(OnGetVJRoomData);
        CM.RemoveGetShopData(OnGetShopData);
        CM.RemoveGetItembox(OnGetItemboxData);
        CM.RemoveGetItempack(OnGetItempackData);
        CM.RemoveGetDialyReward(OnGetDailyRewardData);
        CM.RemoveGetExpTable(OnGetExpTable);
        CM.RemoveGetAchievement(OnGetAchievementData);
        CM.RemoveGetInapperchase(OnGetInappData);
        CM.RemoveGetNews(OnGetNews);
        CM.RemoveClaimAchievement(OnClaimAchievement);
        CM.RemoveAlertEvent(OnAlertHandle);
        CM.RemoveJoinLobby(OnJoinRoomInLobby);

        CM.RemoveAllVJRoomEvent();
    }

    /// <summary>
    /// Runs as the callback of m_counterGoToLobby. In command-line "vj" mode, the user's own VJ
    /// room, found by matching vj_uid, is joined; if there is none, isCreateVJRoom is set and VJ
    /// gameplay is loaded. The join path leaves handlers registered because it still needs
    /// OnJoinRoomInLobby and OnLobbyDisconnected. Every other case removes the handlers, records
    /// the first-play key and loads LobbyScene.
    /// </summary>
    void GoToLobby()
    {
        LobbyManager.isFinishGetDailyReward = false;
        LobbyManager.isOpenStartUpMenu = false;

        if (GM.runMode == GameManager.RunModeType.COMMANDLINE)
        {
            if (GM.command_loginType == "vj")
            {
                foreach (VJRoomData item in GM.vjRoomDataList)
                {
                    if (item.vj_uid == GM.Me.uid)
                    {
                        JoinVJRoom(item.roomId);
                        return;
                    }
                }
                GM.isCreateVJRoom = true;
                GoToVJGameplay();
            }
            else
            {
                RemoveAllEventlistner();
                if (!PlayerPrefs.HasKey("KEYACCOUNT_FIRST_PLAY"))
                {
                    PlayerPrefs.SetInt("KEYACCOUNT_FIRST_PLAY", 1);
                }
                FENRARIXSceneManager.LoadSceneAsync("LobbyScene", null, LoadSceneMode.Single);
            }
        }
        else
        {

            RemoveAllEventlistner();
            if (!PlayerPrefs.HasKey("KEYACCOUNT_FIRST_PLAY"))
            {
                PlayerPrefs.SetInt("KEYACCOUNT_FIRST_PLAY", 1);
            }
            FENRARIXSceneManager.LoadSceneAsync("LobbyScene", null, LoadSceneMode.Single);
        }
    }

    public void GoToTutorialInLobby()
    {
        GM.inTutorial = true;
        FENRARIXScene.LoadTutorialLobby();
    }

    void GoToVJGameplay()
    {
        RemoveAllEventlistner();
        FENRARIXScene.LoadVJGameplay();
    }


    private string loginManualAccount = string.Empty;
    private string loginManualPlayerName = string.Empty;
    /// <summary>
    /// Fixed value put into the room ConnectionData by OnJoinRoomInLobby.
    /// </summary>
    string password = "-";
    
    /** BUTTON'S EVENTS **/

    public void OnLoginGuestClicked()
    {
		// Without a saved guest name, a confirm popup leads to character creation through
		// Callback_LoginGuestClick; with one, the saved name is used to log in directly.
		if (!PlayerPrefs.HasKey ("GAMEACCOUNTNAME")) {
			UI_PopupConfirm.OpenTextConfirm (TextManager.GetText ("login_guest_warning"), Callback_LoginGuestClick);
        }
        else {
            HideMenu();
            UI_LoadingPage.OpenPage(false);
			CNM.LoginGuest(PlayerPrefs.GetString ("GAMEACCOUNTNAME"));
		}
	}

	/// <summary>
	/// Also called by AutoLogin_Login for Facebook accounts; the first-play key is written before
	/// the login request.
	/// </summary>
	public void OnLoginFacebookClicked()
    {
        HideMenu();
        UI_LoadingPage.OpenPage(false);
        if (!PlayerPrefs.HasKey("KEYACCOUNT_FIRST_PLAY"))
        {
            PlayerPrefs.SetInt("KEYACCOUNT_FIRST_PLAY", 1);
        }
        CNM.LoginFacebook();
    }

	/// <summary>
	/// Does nothing once a guest name is saved. Only spaces are trimmed, so "  Ace " becomes "Ace"
	/// but tabs stay. The trimmed name is saved before registering, so later guest logins in
	/// OnLoginGuestClicked use it.
	/// </summary>
	public void OnRegisterGuestClicked(string _name,int _gender){
		if (!PlayerPrefs.HasKey ("GAMEACCOUNTNAME")) {
			char[] trimChar = { ' ' };
			string _message = _name.Trim (trimChar);

			HideMenu ();
            UI_LoadingPage.OpenPage(false);
            PlayerPrefs.SetString ("GAMEACCOUNTNAME", _message);
            if (!PlayerPrefs.HasKey("KEYACCOUNT_FIRST_PLAY"))
            {
                PlayerPrefs.SetInt("KEYACCOUNT_FIRST_PLAY", 1);
            }
            CNM.RegisterGuest (_message, _gender);
		}
	}

	public void OnClearRegisClicked(){
		FENRARIXConnectionManager.ClearRegis ();
	}

	/// <summary>
	/// The duplicated-login alert is handled once: the flag blocks repeats and silences the other
	/// failure popups. Separately, an alert id that counts as a notification and has type "ERROR"
	/// is shown as a top notification, with 2f passed.
	/// </summary>
	void OnAlertHandle (int id, string type, string message)
	{
		if (id == (int)GameConstants.ALERT_TYPE.MEMBER_NOT_PLAYING_OTHER_ROOM && !isDuplicatedLogin)
        {
            isDuplicatedLogin = true;
            UI_LoadingPage.ClosePage();
            UI_PopupResultPage.OpenTextResult(message, Callback_DuplicatedLogin);
        }

        if (FENRARIXVerifyNotification.IsNotification(id))
        {
            if (type == "ERROR")
            {
                AlertManager.Instance.ShowTopNotification(message, 2f);
            }
        }
    }

	IEnumerator PlayMusicTitle () {
		yield return new WaitForSeconds(2.0f);
        FENRARIXSoundManager.Instance.PlayMusic("Title");
	}

	/// <summary>
	/// Sets GM.isLogout so AutoLogin_Check returns false, then shows the login buttons again.
	/// </summary>
	int Callback_DuplicatedLogin()
	{
        GM.isLogout = true;
        CallBackShowMenu();
		return 0;
	}

	int Callback_LoginGuestClick(){
		UI_Page<UI_CreateCharacter>.OpenPage ();
		return 0;
	}

   
    /// <summary>
    /// Returns true only for a stored Facebook or guest account. It returns false after a logout,
    /// after a failure marked by isLoginFail, or for any other account type.
    /// </summary>
    public bool AutoLogin_Check()
    {
        if(GM.isLogout)
        {
            return false;
        }

        if(isLoginFail) 
        {
            return false;
        }
        AccountType _type = FENRARIXConnectionManager.GetCurrentAccountPlatform();
        switch(_type)
        {
            case AccountType.FACEBOOK:
                return true;
            case AccountType.GUEST:
                return true;
            case AccountType.NOTHING:
                return false;
        }
        return false;
    }

    /// <summary>
    /// Dispatches to the same button handlers a player would use; an account type other than
    /// Facebook or guest does nothing.
    /// </summary>
    public void AutoLogin_Login()
    {
        AccountType _type = FENRARIXConnectionManager.GetCurrentAccountPlatform();
        switch(_type)
        {
            case AccountType.FACEBOOK:
                OnLoginFacebookClicked();
                break;
            case AccountType.GUEST:
                OnLoginGuestClicked();
                break;
        }
    }

    /// <summary>
    /// Reads the login type argument. "vj" turns on VJ mode and logs in manually only when both the
    /// account and the player name are present. "bot" logs in with just the account. Any other
    /// value turns VJ mode off without logging in. The target argument is read whenever arguments
    /// exist.
    /// </summary>
    public void AutoLogin_ComandLogin()
    {
        if (GM.runMode == GameManager.RunModeType.COMMANDLINE)
        {
            if (CommandlineManager.commandLineArgs.Length > 0)
            {
                GM.command_loginType = CommandlineManager.GetArg(GameManager.COMMAND_LOGINTYPE);
                if (GM.command_loginType == "vj")
                {
                    GM.isVJMode = true;
                    loginManualAccount = CommandlineManager.GetArg(GameManager.COMMAND_LOGINACCOUNT);
                    loginManualPlayerName = CommandlineManager.GetArg(GameManager.COMMAND_PLAYER_NAME);
                    if (!string.IsNullOrEmpty(loginManualAccount) && !string.IsNullOrEmpty(loginManualPlayerName))
                    {
                        CNM.LoginManual(loginManualAccount, loginManualPlayerName);
                    }
                }
                else if (GM.command_loginType == "bot")
                {
                    loginManualAccount = CommandlineManager.GetArg(GameManager.COMMAND_LOGINACCOUNT);
                    if (!string.IsNullOrEmpty(loginManualAccount))
                    {
                        CNM.LoginBot(loginManualAccount);
                    }
                    GM.isVJMode = false;
                }
                else
                {
                    GM.isVJMode = false;
                }

                GM.command_target = CommandlineManager.GetArg(GameManager.COMMAND_TARGET);
            }
        }
    }
}

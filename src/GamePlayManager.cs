/*
 * Runs the card-table scene. Awake finds the chair, card, chip and charm managers and registers
 * its handlers with CM and CNM. Start may connect to the room server, and Update polls three
 * things: the room-connect timeout, a pending lobby exit and the countdown sprite. Server events
 * reach the On… handlers, which build PlayerData from UserDataBO and GameRoomDataBO and pass it to
 * ChairManager, CardManager and ChipManager; phaseTable decides which handlers act. Bet buttons
 * work out amounts from myPlayer.buyin, min_bet and the manual slider and send them through CM,
 * with isMeSuccessGamble blocking further bets until PhaseStartGame re-arms it. Every exit ends in
 * GoBackToLobby or the login-scene paths, which call ClearAllEvent before the scene changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using Firebase;

/// <summary>
/// Uses members not declared here, which come from GameplayManagerBase: phaseTable, myPlayer,
/// m_playerDataList, gameRoomDataBO, min_bet, max_bet, min_buyin and max_buyin, plus the isBetting,
/// isTurning, isFirstBet, isFirstSit, isStanding, isGoingToLobby and isMeSuccessGamble flags.
/// </summary>
public class GamePlayManager : GameplayManagerBase
{
    [Header("Canvas Content")]
    public GameObject backgroundContent;
    /// <summary>
    /// Parent for the wheel-of-fortune object that OnJoinRoom creates for rooms outside the first
    /// room group.
    /// </summary>
    public GameObject gameplayContent;

    [Header("ROOM ID")]
    public Text room_txt;

    [Header("Background Gameplay")]
	public GameObject threme_obj;
    public GameObject wheelofFortune_obj;

    [Header("Countdown Object")]
    public Effect_ImageScolling countdown_scrolling;
    /// <summary>
    /// Indexed directly by the countdown seconds. A tick equal to or above the array length shows
    /// no sprite and plays no sound.
    /// </summary>
    public Sprite[] countdownSprites;

    [Header("Popup : Levelup")]
    public AnimatorEvent levelUp_animevnt;

    [Header("Popup : Become dealer")]
    public AnimatorEvent becomeDealer_animevent;

    [Header("Popup : Bet")]
    public AnimatorEvent bet_animevnt;

    [Header("Popup : Result")]
    public AnimatorEvent win_animevnt;
    public AnimatorEvent lose_animevnt;
    public AnimatorEvent draw_animevnt;

    [Header("UI Choice")]
    public GameObject uiChoice;
    /// <summary>
    /// Auto-draw hint shown after the first deal when this player's score is 4 or less.
    /// EnableUIAutoDrawText scales it in and out.
    /// </summary>
    public GameObject uiAutoDrawCard;
    public Text draw_txt;
    public Text pass_txt;

    [Header("Color Text")]
    public Color lemonColor;
    public Color redColor;

    [Header("UI Buyin")]
    public UIBuyin uiBuyin;

    [Header("UI Bet")]
    public GameObject uiBet;
    /// <summary>
    /// Manual bet panel holding the slider and the quarter buttons. Its starting local position is
    /// saved in Awake, so every open, close and reset can move relative to it.
    /// </summary>
    public GameObject manual_panel;
    /// <summary>
    /// Shown while the manual bet works out to 100 percent of the usable chips, hidden below that.
    /// </summary>
    public GameObject manual_fullbet_obj;
    public GameObject manual_fullbet_particle;
    public Text defualtBet_txt;
    public Text doubleBet_txt;
    public Button manualBet1_btn;
    public Button manualBet2_btn;
    public Button manualBet3_btn;
    public Button manualBet4_btn;
    public Text manualBet1_txt;
    public Text manualBet2_txt;
    public Text manualBet3_txt;
    public Text manualBet4_txt;
    public Text manualTotalBet_txt;
    public Button defualtBet_btn;
    public Button doubleBet_btn;
    public Button manualBet_interactive_btn;
    public Button manualBet_close_wall_area_btn;
    public Button acceptBet_btn;
    /// <summary>
    /// ManageManualBet snaps its value to one of the stops in m_rateBetList.
    /// </summary>
    public Slider manual_slide;

    [Header("UI Result")]
    public UIResultPanel uiResultPanel;

    [Header("UI Profile")]
    public UIPlayerProfile uiPlayerProfile;
    /// <summary>
    /// Set by RequestProfile before asking for another user's data. OnGetUserProfile only opens the
    /// profile page while it is true, then clears it. It is static, so it keeps its value across
    /// scene loads until cleared.
    /// </summary>
    public static bool isRequestProfile = false;
    /// <summary>
    /// Same as isRequestProfile, but for this player's own data. This matters because
    /// OnGetMyUserProfile shares the my-user-data event with the wallet refresh, which fires after
    /// bets, results and stands too.
    /// </summary>
    public static bool isRequestMyProfile = false;

    [Header("UI Option")]
    public UIMenuOption uiMenuOption;

    private ChairManager chairManager;
    private CardManager cardManager;
    private ChipManager chipManager;
    private WheelFortuneManager wheelFortuneManager;
    private CharmManager charmManager;

    private Version version;

    /// <summary>
    /// True while the auto-draw hint is requested visible. PhaseSecondDraw retracts the hint for
    /// this player's drawn card only when this is set.
    /// </summary>
    private bool isAutoDrawedCard = false;
    /// <summary>
    /// Set by the first duplicate-login alert. From then on the connection-lost, leave-timeout and
    /// room-disconnect handlers do nothing, so the duplicate-login popup is the only way out.
    /// </summary>
    private bool isDuplicatedLogin = false;
    /// <summary>
    /// Pending auto-buy context, set by OnPopupAutoBuy or CallbackConfirmShowShop. RequestBuy uses
    /// it once, when a purchase with the same condition type comes in, and then clears it.
    /// </summary>
    private AutoBuyBO m_autoBuyBO;
    /// <summary>
    /// Seconds allowed for a room connection. The working copy below is set from it in Awake,
    /// counts down per frame in ProcessConnectingTimeout, and is reset to this value only when it
    /// runs out.
    /// </summary>
    private float connecting_room_timeout = 15.0f;
    private float m_connecting_room_timeout = 0.0f;
    /// <summary>
    /// False from a wait-start countdown tick until ProcessStart handles a zero tick.
    /// CallbackOnFinishCountDown also needs it true before hiding the countdown image.
    /// </summary>
    private bool isFinishedCountDown = true;
    /// <summary>
    /// groupId of the room group whose background OnJoinRoom loaded. It stays 0 when the first
    /// group matched or no group matched.
    /// </summary>
    private int m_threme_stage = 0;

    private bool m_haveDoubleChip = false;
    private int m_doubleBonusChip = 0;

    /// <summary>
    /// Profile tab passed to uiPlayerProfile.Open when the requested profile arrives.
    /// RequestProfile stores it.
    /// </summary>
    private int m_select_tab_profile = 1;

    /// <summary>
    /// 1-based chair picked for the buy-in, which RequestSit sends. OnResponseAutoBuy reopens the
    /// buy-in for it after a chip purchase, and only when it is non-zero.
    /// </summary>
    private int m_current_chair_number = 0;

    /// <summary>
    /// Amount the default bet button sends. It carries over between rounds, so later rounds offer
    /// the last accepted default or double again when the buy-in still covers it.
    /// </summary>
    private int m_current_bet = 0;
    /// <summary>
    /// Amount the double bet button sends. PhaseStartGame keeps it at least twice m_current_bet
    /// unless the buy-in caps it.
    /// </summary>
    private int m_double_bet = 0;
    /// <summary>
    /// Manual bet amount, recomputed by ManageManualBet on every slider change and sent by
    /// OnClickAcceptBet.
    /// </summary>
    private int m_manual_bet = 0;

    /// <summary>
    /// Slider stops filled by InitManualBetRate: twenty values stepping by 0.05.
    /// </summary>
    private List<float> m_rateBetList = new List<float>();
    /// <summary>
    /// Dealer tax percent shown in the dealer result panel. PhaseResult sets it from the dealer's
    /// VIP flag: 5 for VIP, 10 otherwise.
    /// </summary>
    int tax_percent = 0;

    /// <summary>
    /// Local position of manual_panel saved in Awake. DisableUIBet and the manual open and close
    /// handlers reset the panel to it before tweening; z is dropped to 0 on those resets.
    /// </summary>
    private Vector3 m_manual_panel_pos;

    protected override void Awake()
    {
        base.Awake();

        // Lets the scene keep updating while the application is out of focus, so countdown
        // handling and the connect timeout keep running.
        Application.runInBackground = true;

        if (AlertManager.Instance != null)
        {
            AlertManager.Instance.UpdateCanvas();
        }

        draw_txt.text = TextManager.GetText(MessageData.KEY_DRAW_LABEL);
        pass_txt.text = TextManager.GetText(MessageData.KEY_PASS_LABEL);

        // The room-connect countdown starts at its full length.
        m_connecting_room_timeout = connecting_room_timeout;

        m_playerDataList = new List<PlayerData>();

        // Manual Init
        m_manual_panel_pos = new Vector3(manual_panel.transform.localPosition.x, manual_panel.transform.localPosition.y, manual_panel.transform.localPosition.z);
        // The manual panel stays hidden until OnClickManualBet. Its position was saved just before
        // this call so later tweens can return to it.
        FENRARIXHelper.SetActive(manual_panel, false);
        FENRARIXHelper.SetActive(manual_fullbet_particle, false);
        // Bet, choice and auto-draw panels start hidden; only the phase handlers show them.
        DisableUI();

        // Initial Game plays manager
        if (chairManager == null)
        {
            // Each manager is looked up once in the scene. Later code uses these references
            // without null checks, so all of them must exist.
            chairManager = FindObjectOfType<ChairManager>();
        }

        if (cardManager == null)
        {
            cardManager = FindObjectOfType<CardManager>();
        }
        
        if (chipManager == null)
        {
            chipManager = FindObjectOfType<ChipManager>();
        }

        if(charmManager == null)
        {
            charmManager = FindObjectOfType<CharmManager>();
        }

        // add CNM Event
        CNM.AddFacebookLogoutEvent(OnFacebookLogoutHandle);
        // These connection handlers are removed again in ClearAllEvent.
        CNM.AddInternetConnectionLostEvent(OnInternetConnectionLost);
        CNM.AddLeaveTimeout(OnLeaveTimeout);

        // add room event
        CM.AddChangeItem(OnChangeItem);
        // Two handlers share the my-user-data event. OnGetMyUserData refreshes the wallet on every
        // reply; OnGetMyUserProfile only acts when RequestProfile set isRequestMyProfile.
        CM.AddGetMyUserData(OnGetMyUserData);
        CM.AddGetMyUserData(OnGetMyUserProfile);
        CM.AddGetUserData(OnGetUserProfile);
        CM.AddAlertEvent(OnAlertNotification);
        CM.AddPopupAutoBuy(OnPopupAutoBuy);
        CM.AddResponseAutoBuyEvent(OnResponseAutoBuy);

        CM.AddDestroyRoom(OnDestroyRoom);
        CM.AddLobbyLoginSuccess(OnLobbyLoginSuccess);
        CM.AddRoomConnectionFail(OnRoomConnectionFail);
        CM.AddJoinRoom(OnJoinRoom);
        CM.AddChatRoom(OnChatRoom);
        CM.AddGameRoomState(OnGameRoomState);
        CM.AddCountdownWaitStartEvent(OnWaitStartCountdown);
        CM.AddBetChipEvent(OnBetChipEvent);

        CM.AddRoomUpdatePlayerStatus(OnUpdatePlayerStatus);
        CM.AddRoomFirstDrawCard(OnFirstDraw);
        CM.AddRoomSecondDrawCard(OnSecondDraw);

        CM.AddMeSit(OnMeSitted);
        CM.AddMeStandUp(OnMeStandUp);
        CM.AddMeLeaveRoom(OnMeLeaveRoom);
        CM.AddOtherPlayerLeave(OnOtherPlayerLeave);
        CM.AddOtherPlayerStand(OnOtherPlayerStand);
        CM.AddOtherPlayerSitted(OnOtherPlayerSit);

        CM.AddCountdownStartGameEvent(OnStartGameCountdown);
        CM.AddPlayerTurnEvent(OnPlayerTurn);
        CM.AddCountdownCallCardEvent(OnCallCardCountdown);
        CM.AddGameResultEvent(OnGameResult);
		CM.AddRoomDisconnected(OnRoomDisconnected);

        TextManager.LoadAllSceneText();
    }

    protected override void Start()
    {
        // Assumes a Version component exists in the scene; it is used without a null check.
        version = FindObjectOfType<Version>();
        version.SetVersion(GM.version);

        // Resets the static open flag of the profile page. Statics keep their values across scene
        // loads, so an earlier scene could have left it true.
        UI_Page<UIPlayerProfile>.isOpen = false;

        // The table starts in WAIT_PLAYER until OnJoinRoom applies the server's phase.
        phaseTable = StateGameType.WAIT_PLAYER;

        InitManualBetRate();

        if (AlertManager.Instance != null)
        {
            // Points the shared alert canvas at this scene's main camera.
            AlertManager.Instance.canvas.worldCamera = Camera.main;
        }

        // check test
        if (GM.runMode == GameManager.RunModeType.TESTING)
        {
            // In TESTING run mode four bots are placed at the table locally. The room connection
            // below still depends only on GM.isConnectingRoom.
            TestInitPlayer();
        }

        // connect to room
        if (GM.isConnectingRoom)
        {
            // Runs only when the previous scene left a room join pending. While
            // GM.isConnectingRoom stays true, ProcessConnectingTimeout counts down, and OnJoinRoom
            // clears the flag on success.
            CNM.ConnectToRoomServer(GM.roomConnectionData.IP, GM.roomConnectionData.Port, GM.roomConnectionData.RoomID, GM.roomConnectionData.Password);
        }
    }

    #region private operator
    /// <summary>
    /// Called every frame in a fixed order: connect timeout first, then any pending lobby exit,
    /// then the countdown sprite.
    /// </summary>
    void Update()
    {
        ProcessConnectingTimeout();

        ProcessChangeLobby();

        ProcessStart();
    }
    #endregion

    #region Manual
    /// <summary>
    /// Fills the slider stops by adding 0.05 twenty times, giving about 0.05, 0.10 and so on up to
    /// about 1.0. It also hides the full-bet effects and puts the slider on the first stop. Because
    /// the stops are summed floats, each one is only close to its decimal value.
    /// </summary>
    private void InitManualBetRate()
    {
        m_rateBetList = new List<float>();

        float temp_sum = 0f;

        FENRARIXHelper.SetActive(manual_fullbet_particle, false);
        FENRARIXHelper.SetActive(manual_fullbet_obj, false);

        manual_slide.value = 0.05f;

        for (int i = 0; i < 20; i++)
        {
            temp_sum += 0.05f;
            m_rateBetList.Add(temp_sum);
        }
    }
    #endregion

    #region Lack of Chip function
    /// <summary>
    /// Entry point for when the wallet is below the buy-in. It asks for confirmation, and
    /// CallbackConfirmShowShop opens the chip shop when the player confirms.
    /// </summary>
    public void CallbackNotEnoughBuyinChip()
    {
        UI_PopupConfirm.OpenTextConfirm(TextManager.GetText("NOT_ENOUGH_BUYIN_MSG"), CallbackConfirmShowShop, null);
    }

    /// <summary>
    /// Records LACK_OF_CHIP as the pending auto-buy, so a shop purchase with that condition goes
    /// through RequestBuy as an auto-buy. After a successful purchase, OnResponseAutoBuy reopens
    /// the buy-in for the chosen chair.
    /// </summary>
    private int CallbackConfirmShowShop()
    {
        m_autoBuyBO = new AutoBuyBO();
        m_autoBuyBO.condition_type = (int)AutoBuyBO.ConditionType.LACK_OF_CHIP;
        UIShopAutoBuy.OpenPage(1); // show shop chip page

        return 1;
    }
    #endregion

    #region CNM event CallBack
    /// <summary>
    /// Does nothing after a duplicate login. While CNM.TotalLostConnection is below 1, it only
    /// calls VetiflyInternet with 30 and the empty InternetConnectionWorking callback. From the
    /// first counted loss on, it shows the connection-lost popup, whose callback leads to the login
    /// scene.
    /// </summary>
    private void OnInternetConnectionLost()
    {
        FENRARIXUnityDebug.Log("CONNECTION LOST", Color.red);

        if (!isDuplicatedLogin)
        {
            if (CNM.TotalLostConnection >= 1)
            {
                UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), CallbackPopupConnectionLost,false, UI_PopupResultPage.PopupHeaderType.Summary);
            } 
            else
            {
                CNM.VetiflyInternet(30f, InternetConnectionWorking);
            }
        }
    }

    /// <summary>
    /// Same popup and exit as a repeated connection loss, and also suppressed after a duplicate
    /// login.
    /// </summary>
    private void OnLeaveTimeout()
    {
        if (!isDuplicatedLogin)
        {
            FENRARIXUnityDebug.Log("LEAVE TIMEOUT", Color.red);

            UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), CallbackPopupConnectionLost,false, UI_PopupResultPage.PopupHeaderType.Summary);
        }
    }

    private void OnFacebookLogoutHandle()
    {
        CallbackGoToLogin();
    }

    /// <summary>
    /// Full exit after a lost connection. It drops the room, clears every GM connection and
    /// location flag so no reconnect starts, unregisters the handlers, destroys the lobby object
    /// and loads the login scene. Unregistering comes before the load, so no room or connection
    /// event reaches this object while the scene changes.
    /// </summary>
    private int CallbackPopupConnectionLost()
    {
        Disconnect();

        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.inLobby = false;
        GM.inRoomGamePlay = false;

        ClearAllEvent();

        LobbyManager.DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene");

        return 0;
    }

    private void InternetConnectionWorking()
    {

    }
    #endregion

    #region Event Handle
    /// <summary>
    /// Stores the server's auto-buy context for the next RequestBuy.
    /// </summary>
    private void OnPopupAutoBuy(AutoBuyBO autoBuyBO)
    {
        m_autoBuyBO = autoBuyBO;
    }

    /// <summary>
    /// On success, closes the shop if it is open. When the purchase was for missing chips and a
    /// chair was already picked, the buy-in for that chair opens again. A failed purchase changes
    /// nothing here.
    /// </summary>
    private void OnResponseAutoBuy(bool is_success, int condion_type)
    {
        FENRARIXUnityDebug.Log("AUTO BUY SUCESS  : " + is_success + "  CONDITION TYPE : " + condion_type);

        if (is_success)
        {
            if (UI_Page<UIShop>.isOpen)
            {
                UIShopAutoBuy.Instance.OnPurchaseFinish(0);
                UIShopAutoBuy.ClosePage();
            }

            if (condion_type == (int)AutoBuyBO.ConditionType.LACK_OF_CHIP && m_current_chair_number != 0)
            {
                RequestBuyin(m_current_chair_number);
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole table from a room snapshot. It picks the theme from the room's max
    /// buy-in, creates a PlayerData per seat with equipment, hand, dealer and winner flags, seats
    /// everyone through chairManager, then replays the chips, cards and results of the room's
    /// current phase. It also marks the room as joined in GM, which stops the connect timeout.
    /// </summary>
    private void OnJoinRoom(GameRoomDataBO gameRoomDataBO)
    {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("ALREADY JOIN ROOM : " + json);

        List<PlayerData> otherPlayerDatas = new List<PlayerData>();
        List<PlayerData> winPlayerDatas = new List<PlayerData>();


        PlayerData playerData = new PlayerData();

        List<Chair> sittingChairs;
        List<ScoreCard> scoreCards = new List<ScoreCard>();

        myPlayer = new PlayerData();
        ScoreCard scoreCard;
        Card card;

        string threme_name = "Threme";
        string background_name = "Background_";
        string wheelofFortune_name = "WheelofFortune_";

        int tableMaxPayLifePointer = 0;
        int initialScore = 0;

        bool isBaseBg = true;

        room_txt.text = "UID : " + GM.Me.uid + "     ROOM ID : " + gameRoomDataBO.room_id;

        /** start game and join room */
        GM.inLobby = false;
        GM.inRoomGamePlay = true;
        GM.haveUpdateUserData = false;
        GM.isConnectingRoom = false;

        // Asks for fresh wallet data. GM.haveUpdateUserData was just cleared, so RequestBuyin
        // waits for this reply before opening the buy-in dialog.
        CM.GetMyUserData();

        this.gameRoomDataBO = gameRoomDataBO;

        min_bet = gameRoomDataBO.min_bet_chip;
        min_buyin = gameRoomDataBO.min_buyin;
        max_buyin = gameRoomDataBO.max_buyin;

        // Finds the first room group that has a config with this room's max_buyin. A match in the
        // first group keeps the scene's own background; a match in a later group swaps in that
        // group's background and wheel. Music is "Threme" plus groupId+1, e.g. groupId 2 gives
        // Threme3, and with no match at all it falls back to Threme3.
        for(int i = 0; i < GM.roomGroupConfigList.Count; i++) 
        {
            if(isBaseBg)
            {
                for(int j = 0; j < GM.roomGroupConfigList[i].roomConfig.Count; j++)
                {
                    if(max_buyin == GM.roomGroupConfigList[i].roomConfig[j].max_buyin)
                    {
                        if (i > 0)
                        {
							// The old background is destroyed, then the group's prefab is created
							// under backgroundContent as the first sibling with zero position and
							// unit scale. The wheel follows the same steps under gameplayContent.
							GameObject.DestroyObject (threme_obj);
                            background_name += GM.roomGroupConfigList[i].groupId;
							threme_obj = Instantiate (AssetGameManager.Instance.GetAssetBackgroundGame ("" + GM.roomGroupConfigList [i].groupId), Vector3.zero, Quaternion.identity) as GameObject;
							threme_obj.transform.SetParent (backgroundContent.transform);
							threme_obj.transform.SetAsFirstSibling ();
							threme_obj.transform.localPosition = Vector3.zero;
							threme_obj.transform.localScale = Vector3.one;

							GameObject.DestroyObject (wheelofFortune_obj);
                            Debug.Log("Wheee l of Name : " + GM.roomGroupConfigList[i].groupId);
                            wheelofFortune_obj = Instantiate(AssetGameManager.Instance.GetAssetWheelOfFortuneGame(""+GM.roomGroupConfigList [i].groupId), Vector3.zero, Quaternion.identity) as GameObject;
                            wheelofFortune_obj.transform.SetParent(gameplayContent.transform);
                            wheelofFortune_obj.transform.SetAsFirstSibling();
                            wheelofFortune_obj.transform.localScale = Vector3.one;
                            wheelofFortune_obj.transform.localPosition = Vector3.zero;

                            m_threme_stage = GM.roomGroupConfigList[i].groupId;
                        }
                        // The sum groupId + 1 is worked out as an int before being appended, so
                        // groupId 1 adds "2", not "11".
                        threme_name += GM.roomGroupConfigList[i].groupId + 1;
                        isBaseBg = false;
                        break;
                    }
                }
            }
            else
            {
                break;
            }
        }

        if(isBaseBg)
        {
            threme_name += "3";
        }

        // The wheel's price is set only when the manager is first looked up, i.e. on the first
        // join handled by this object.
        if(wheelFortuneManager == null)
        {
            wheelFortuneManager = FindObjectOfType<WheelFortuneManager>();
            wheelFortuneManager.SetPrice(min_bet);
        }

        // Walks every seat the room reports, so userDatas must hold at least seat_length entries.
        // Seat positions arrive 0-based and chairs are numbered from 1 here, hence the +1.
        for(int i = 0; i < gameRoomDataBO.seat_length ;i++) { 
			playerData = new PlayerData ();
			playerData.uid = gameRoomDataBO.userDatas [i].uid;
			playerData.name = gameRoomDataBO.userDatas [i].name;
			
            playerData.buyin = gameRoomDataBO.userDatas [i].buy_in_chip;
            
			playerData.chairNumber = gameRoomDataBO.userDatas [i].seat_position + 1;
			playerData.cost = gameRoomDataBO.userDatas [i].bet_chip;
			playerData.card_length = gameRoomDataBO.userDatas [i].cards_on_hands_length;
            playerData.receive_chip = gameRoomDataBO.userDatas[i].receive_chip;
			playerData.isPlay = gameRoomDataBO.userDatas[i].is_playing == 1 ? true : false;
			playerData.pic_url = gameRoomDataBO.userDatas [i].avatar;

            // item_count is how many of the four equip slots are non-zero, and the shop scan stops
            // once that many matches are found. Example: charm and chip equipped gives 2, so the
            // scan stops right after the second match. With nothing equipped it stops after the
            // first shop item, since 0 <= 0.
            int call_item_type_count = 0;
            int item_count = 0;

            if (gameRoomDataBO.userDatas[i].equip_charm != 0) item_count++;
            if (gameRoomDataBO.userDatas[i].equip_icon != 0) item_count++;
            if (gameRoomDataBO.userDatas[i].equip_label != 0) item_count++;
            if (gameRoomDataBO.userDatas[i].equip_chip != 0) item_count++;

            foreach (ItemBO item_bo in GM.Shop)
            {
                if (gameRoomDataBO.userDatas[i].equip_charm == item_bo.item_id)
                {
                    playerData.charm_equip = item_bo;
                    call_item_type_count++;
                }

                if (gameRoomDataBO.userDatas[i].equip_icon == item_bo.item_id)
                {
                    playerData.seat_equip = item_bo;
                    call_item_type_count++;
                }

                if (gameRoomDataBO.userDatas[i].equip_label == item_bo.item_id)
                {
                    playerData.special_label_equip = item_bo;
                    call_item_type_count++;
                }

                if (gameRoomDataBO.userDatas[i].equip_chip == item_bo.item_id)
                {
                    playerData.chip_equip = item_bo;
                    call_item_type_count++;
                }

                if(item_count <= call_item_type_count)
                {
                    break;
                }
            }

            // Sum of the absolute receive_chip over all seats, e.g. +300 and -300 give 600. A
            // mid-deal room uses it as the size of the centre pile.
            tableMaxPayLifePointer += Mathf.Abs(playerData.receive_chip);

            /** handcard  */
            if (gameRoomDataBO.userDatas[i].handcard != null)
            {
                // Only seats that already hold a hand get a ScoreCard and card list, which
                // UpdateCardOnHands then lays out. Other seats keep the PlayerData defaults.
                scoreCard = new ScoreCard();
                scoreCard.chairNumber = playerData.chairNumber;
                scoreCard.scorePoint = gameRoomDataBO.userDatas[i].handcard.score_point;
                scoreCard.suitPoint = gameRoomDataBO.userDatas[i].handcard.suit_point;
                scoreCard.doubleReward = gameRoomDataBO.userDatas[i].handcard.double_reward;
                scoreCard.type = CardManager.GetCardResultType(gameRoomDataBO.userDatas[i].handcard.type);
                scoreCard.name = CardManager.GetScoreCardName(scoreCard);

                playerData.cards = new List<Card>();

                foreach(CardBO cardBO in gameRoomDataBO.userDatas[i].handcard.cardsBO)
                {
                    card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit),
                        CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                    playerData.cards.Add(card);
                }

                // add score card to player data
                playerData.scoreCard = scoreCard;

                // add score card to pool
                scoreCards.Add(playerData.scoreCard);
            }

            if (gameRoomDataBO.dealer_seat_position == gameRoomDataBO.userDatas[i].seat_position)
            {
                playerData.isDealer = true;
            }

            // Collected so the result phases can show the winners.
            if (gameRoomDataBO.userDatas[i].isWin == 1)
            {
                winPlayerDatas.Add(playerData);
            }

            /** check player is me or other */
            if (playerData.uid == GM.Me.uid)
            {
				// For this player: stored as myPlayer, the bet cap set to the whole buy-in, and
				// the chair seated directly. Other players are seated together later through
				// UpdateChair.
				playerData.isMe = true;
				myPlayer = playerData;
                max_bet = playerData.buyin;
                chairManager.SitChair(playerData, false);

                AddPlayerData(myPlayer);
            }
            else
            {
                // Other players' buy-ins are adjusted by the round outcome. Any non-zero
                // receive_chip is subtracted, whether dealer or not, and a non-dealer with zero
                // receive_chip gets the bet added back. Examples: buyin 900, cost 100, receive 0
                // ends at 1000; buyin 800 with receive -200 also ends at 1000.
                if(playerData.chairNumber == chairManager.DealerChairNumber)
                {
                    if(playerData.receive_chip < 0)
                    {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    }
                    else if(playerData.receive_chip > 0)
                    {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    }
                }
                else
                {
                    if(playerData.receive_chip < 0)
                    {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    }
                    else if(playerData.receive_chip == 0)
                    {
                        playerData.buyin = playerData.buyin + playerData.cost;
                    }
                    else if(playerData.receive_chip > 0)
                    {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    }
                }

                otherPlayerDatas.Add(playerData);
                AddPlayerData(playerData);
            }
        }

        // update dealer
        chairManager.UpdateChair(otherPlayerDatas);
        // The dealer is set from the 0-based seat plus one, and its marker pops up once the other
        // chairs are filled.
        chairManager.UpdateDealer(gameRoomDataBO.dealer_seat_position + 1);
        chairManager.PopupDealer();

        // GridPosition
        sittingChairs = chairManager.GetChairsSitting();

        // Indexes chairsMember by the 0-based dealer seat and passes that chair's
        // CurrentChairPointer to ShowDesk.
        initialScore = chairManager.chairsMember[gameRoomDataBO.dealer_seat_position].chair.CurrentChairPointer;

        cardManager.ShowDesk(initialScore);

        // show all card in one hands
        cardManager.UpdateCardOnHands(m_playerDataList);

        // Applies the server's phase, then replays what that phase shows.
        phaseTable = StateGame.GetTableType(gameRoomDataBO.game_state);

        // In the betting and game-ready phases, each player's bet chips are placed and any
        // non-zero receive_chip is added back to buyin. For other players this undoes the
        // subtraction above, e.g. 1000 with receive -200 returns to 800.
        if (phaseTable == StateGameType.WAIT_PLAYER_BET)
        {
            foreach(PlayerData playerData_element in m_playerDataList)
            {
                chipManager.UpdateBetChip(playerData_element.chairNumber, playerData_element.chip_equip, playerData_element.cost);

				if (playerData_element.receive_chip < 0) {
					playerData_element.buyin = playerData_element.buyin + playerData_element.receive_chip;
				} else if (playerData_element.receive_chip > 0) {
					playerData_element.buyin = playerData_element.buyin + playerData_element.receive_chip;
				}
            }
        }
        else if(phaseTable == StateGameType.GAME_READY)
        {
            foreach (PlayerData playerData_element in m_playerDataList)
            {
                chipManager.UpdateBetChip(playerData_element.chairNumber, playerData_element.chip_equip, playerData_element.cost);

				if (playerData_element.receive_chip < 0) {
					playerData_element.buyin = playerData_element.buyin + playerData_element.receive_chip;
				} else if (playerData_element.receive_chip > 0) {
					playerData_element.buyin = playerData_element.buyin + playerData_element.receive_chip;
				}
            }

            // GAME_READY also gathers the bets into the centre and asks for fresh wallet data.
            PhaseKeepBetChip();
        }
        else if (phaseTable == StateGameType.GAME_DEAL_CARD ||
            phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD)
        {
            // Mid-deal rooms only get a centre pile when some seat has a non-zero receive_chip.
            if(tableMaxPayLifePointer > 0)
            {
                chipManager.CreateChipCenter(tableMaxPayLifePointer);
            }
        }
        else if (phaseTable == StateGameType.GAME_RESULT ||
            phaseTable == StateGameType.END)
        {
            // chipTransition
            foreach (PlayerData playerData_element in otherPlayerDatas)
            {
                // Result replay for other players only. The dealer's chips go out or come in by
                // the sign of receive_chip, and non-dealers only take chips when it is positive.
                // Then the winners are shown and ClearGame schedules the round cleanup.
                if (playerData_element.chairNumber == chairManager.DealerChairNumber)
                {
                    if (playerData_element.receive_chip < 0)
                    {
                        chipManager.LoseChip(playerData_element.chairNumber);
                    }
                    else if (playerData_element.receive_chip > 0)
                    {
                        chipManager.TakeChip(playerData_element.chairNumber, playerData_element.chip_equip, playerData_element.receive_chip);
                    }
                }
                else
                {
                    if (playerData_element.receive_chip > 0)
                    {
                        chipManager.TakeChip(playerData_element.chairNumber, playerData_element.chip_equip, playerData_element.receive_chip);
                    }
                }
            }

            chairManager.ShowWinner(winPlayerDatas);
            ClearGame();
        }

        // The loading page from the previous scene closes only after the table has been built.
        if (UI_LoadingPage.isOpen)
        {
            UI_LoadingPage.ClosePage();
        }

        // The lobby object is destroyed only once the join has completed.
        LobbyManager.DestroyLobby();
		FENRARIXSoundManager.Instance.PlayMusic (threme_name);

		// Analytics are skipped until Firebase reports itself initialised.
		if (FirebaseManager.Instance.IsInitialized) {
			FirebaseManager.Instance.AnalyticsSetCurrentScene (FirebaseAnalyticsDefine.screen_name_gameplay, FirebaseAnalyticsDefine.screen_class_default);
		}
    }

    /// <summary>
    /// Applies a new charm to a player's chair. Every shop item is checked: a match updates the
    /// chair, and for this player in NORMAL request mode it also logs a charm purchase event. When
    /// equip_charm is 0 the chair's charm is cleared, once for each shop item that does not match.
    /// </summary>
    private void OnChangeItem(UserDataBO userDataBO)
    {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("OnChangeItem : " + json);

        // for chair manager
        foreach (ItemBO itemBO in GM.Shop)
        {

            if (userDataBO.equip_charm == itemBO.item_id)
            {
                chairManager.UpdateCharmOnChairWithUID(userDataBO.uid, itemBO);

                if (GM.Me.uid == userDataBO.uid)
                {
                    if (charmManager.requestMode == CharmManager.RequestMode.NORMAL)
                    {
                        if (FirebaseManager.Instance.IsInitialized)
                        {
                            FirebaseAnalyticPackage analyticPackage = new FirebaseAnalyticPackage();
                            analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_charm_purchase);
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_id, itemBO.item_id.ToString());
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_name, itemBO.name);
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_type, itemBO.type);
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_price, itemBO.price.ToString());
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_game_currency, itemBO.price_type);
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_quanity, itemBO.amount.ToString());
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_discount, itemBO.discount.ToString());
                            analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_buy_for, charmManager.requestMode.ToString());

                            FirebaseManager.Instance.AnalyticsLogEvent(analyticPackage); 
                        }   
                    }
                }
            }
            else if (userDataBO.equip_charm == 0)
            {
                chairManager.UpdateCharmOnChairWithUID(userDataBO.uid, null);
            }
        }
    }

    /// <summary>
    /// Refreshes wallet and diamonds from the server reply. When a buy-in was waiting on this data,
    /// RequestBuyin is called again for the stored chair before the data is marked as updated.
    /// </summary>
    private void OnGetMyUserData(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("GET MY USER DATA : " + json, Color.magenta);

        GM.Me.currentChip = userDataBO.wallet;
        GM.Me.current_diamond = userDataBO.gold;

        if (isOpeningBuyin)
        {
            RequestBuyin(m_current_chair_number);
        }

        GM.haveUpdateUserData = true;

        UIShopAutoBuy.RefreshUserPanel();

        // A level rise is only handled during the result phase. In any other phase GM.Me.level is
        // not changed here.
        if (phaseTable == StateGameType.GAME_RESULT)
        {
            if (GM.Me.level < userDataBO.level)
            {
                GM.Me.level = userDataBO.level;
                StartCoroutine(PopupLevelUp());
            }
        }
    }

    /// <summary>
    /// Runs on the same event as OnGetMyUserData, but only after RequestProfile asked for this
    /// player's own profile. It takes the received inventory, resolves equipped items from GM.Shop,
    /// refreshes inventory details, opens the profile on the stored tab and clears the request
    /// flag, so later wallet refreshes don't reopen the page.
    /// </summary>
    private void OnGetMyUserProfile(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        if (isRequestMyProfile)
        {
            JsonData json = JsonMapper.ToJson(userDataBO);
            FENRARIXUnityDebug.Log("GET OTHER PLAYER PROFILE: " + json);

            PlayerData m_player = new PlayerData();

            int item_type_count = 0;
            int item_count = 0;

            GM.Inventory.Clear();
            GM.Inventory = itemBOList;

            m_player.uid = userDataBO.uid;
            m_player.name = userDataBO.name;
            m_player.level = userDataBO.level;
            m_player.currentExp = userDataBO.current_exp;
            m_player.currentChip = userDataBO.wallet;
            m_player.current_diamond = userDataBO.gold;
            m_player.buyin = userDataBO.buy_in_chip;
            m_player.chairNumber = userDataBO.seat_position + 1;
            m_player.cost = userDataBO.bet_chip;
            m_player.isPlay = userDataBO.is_playing == 1 ? true : false;
            m_player.pic_url = userDataBO.avatar;

            m_player.total_game = userDataBO.total_game;
            m_player.total_dealer = userDataBO.total_dealer;
            m_player.total_game_vj = userDataBO.total_game_vj;
            m_player.total_win_vj = userDataBO.total_win_vj;

            if (userDataBO.equip_charm != 0) item_count++;
            if (userDataBO.equip_icon != 0) item_count++;
            if (userDataBO.equip_label != 0) item_count++;
            if (userDataBO.equip_chip != 0) item_count++;

            foreach (ItemBO itemBO in GM.Shop)
            {
                if (userDataBO.equip_charm == itemBO.item_id)
                {
                    m_player.charm_equip = itemBO;
                    item_type_count++;
                }

                if (userDataBO.equip_icon == itemBO.item_id)
                {
                    m_player.seat_equip = itemBO;
                    item_type_count++;
                }

                if (userDataBO.equip_label == itemBO.item_id)
                {
                    m_player.special_label_equip = itemBO;
                    item_type_count++;
                }

                if (userDataBO.equip_chip == itemBO.item_id)
                {
                    m_player.chip_equip = itemBO;
                    item_type_count++;
                }

                if (item_count <= item_type_count)
                {
                    break;
                }
            }
            // Points GM.Me's equipped items at the matching shop entries and copies shop details
            // into inventory entries with the same id.
            UpdateInventory(GM.Shop, GM.Inventory);

            // other stat
            m_player.total_win = userDataBO.total_win;
            m_player.sum_pok8 = userDataBO.win_with_p8;
            m_player.sum_pok9 = userDataBO.win_with_p9;
            m_player.sum_straight = userDataBO.win_with_straight;
            m_player.sum_straight_flush = userDataBO.win_with_straight_flush;
            m_player.sum_royal = userDataBO.win_with_royal;
            m_player.sum_kind = userDataBO.win_with_3kind;

            m_player.isMe = true;
            uiPlayerProfile.SetData(m_player, GM.Shop,GM.Inventory);
            uiPlayerProfile.Open(m_select_tab_profile);
            isRequestMyProfile = false;
        }
    }

    /// <summary>
    /// Another player's profile, built the same way as the own-profile path but without touching
    /// the inventory. It is marked isMe only when the uid turns out to be this player's.
    /// </summary>
    private void OnGetUserProfile(UserDataBO userDataBO)
    {
        if (isRequestProfile)
        {
            PlayerData m_player = new PlayerData();
            int item_type_count = 0;
            int item_count = 0;

            JsonData json = JsonMapper.ToJson(userDataBO);
            FENRARIXUnityDebug.Log("GET PLAYER PROFILE: " + json);

            m_player.uid = userDataBO.uid;
            m_player.name = userDataBO.name;
            m_player.level = userDataBO.level;
            m_player.currentExp = userDataBO.current_exp;
            m_player.currentChip = userDataBO.wallet;
            m_player.current_diamond = userDataBO.gold;
            m_player.buyin = userDataBO.buy_in_chip;
            m_player.chairNumber = userDataBO.seat_position + 1;
            m_player.cost = userDataBO.bet_chip;
            m_player.isPlay = userDataBO.is_playing == 1 ? true : false;
            m_player.pic_url = userDataBO.avatar;

            m_player.total_game = userDataBO.total_game;
            m_player.total_dealer = userDataBO.total_dealer;
            m_player.total_game_vj = userDataBO.total_game_vj;
            m_player.total_win_vj = userDataBO.total_win_vj;

            if (userDataBO.equip_charm != 0) item_count++;
            if (userDataBO.equip_icon != 0) item_count++;
            if (userDataBO.equip_label != 0) item_count++;
            if (userDataBO.equip_chip != 0) item_count++;

            foreach (ItemBO itemBO in GM.Shop)
            {
                if (userDataBO.equip_charm == itemBO.item_id)
                {
                    m_player.charm_equip = itemBO;
                    item_type_count++;
                }

                if (userDataBO.equip_icon == itemBO.item_id)
                {
                    m_player.seat_equip = itemBO;
                    item_type_count++;
                }

                if (userDataBO.equip_label == itemBO.item_id)
                {
                    m_player.special_label_equip = itemBO;
                    item_type_count++;
                }

                if (userDataBO.equip_chip == itemBO.item_id)
                {
                    m_player.chip_equip = itemBO;
                    item_type_count++;
                }

                if (item_count <= item_type_count)
                {
                    break;
                }
            }

            // other stat
            m_player.total_win = userDataBO.total_win;
            m_player.sum_pok8 = userDataBO.win_with_p8;
            m_player.sum_pok9 = userDataBO.win_with_p9;
            m_player.sum_straight = userDataBO.win_with_straight;
            m_player.sum_straight_flush = userDataBO.win_with_straight_flush;
            m_player.sum_royal = userDataBO.win_with_royal;
            m_player.sum_kind = userDataBO.win_with_3kind;

            if (m_player.uid == GM.Me.uid)
            {
                m_player.isMe = true;
            }

            uiPlayerProfile.SetData(m_player,GM.Shop,GM.Inventory);
            uiPlayerProfile.Open(m_select_tab_profile);
            isRequestProfile = false;
        }
    }

    /// <summary>
    /// Ignored when CNM reports no internet or after a duplicate login. If GoBackToLobby or the
    /// connect-timeout popup set GM.isConnectingLobby, this is where the lobby connection starts.
    /// Otherwise the room was lost unexpectedly: the handlers are unregistered and a popup leads to
    /// the login scene.
    /// </summary>
    private void OnRoomDisconnected()
    {
		if (CNM.IsConnectivityInternet && !isDuplicatedLogin) {
			FENRARIXUnityDebug.Log ("ROOM DISCONNECTED", Color.red);

			GM.inLobby = false;
			GM.inRoomGamePlay = false;

			if (GM.isConnectingLobby) {
				CNM.ConnectToLobbyServer ();
			} else {
				ClearAllEvent ();

				if (UI_LoadingPage.isOpen) {
					UI_LoadingPage.ClosePage ();
				}

				UI_PopupResultPage.OpenTextResult (TextManager.GetText (MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), delegate() {
					FENRARIXSceneManager.LoadScene ("LoginScene");
					LobbyManager.DestroyLobby ();
					return 0;
				}, false, UI_PopupResultPage.PopupHeaderType.Summary);
			}
		}
    }

    /// <summary>
    /// Leaves for the login scene without a popup, unregistering the handlers before loading and
    /// destroying the lobby afterwards.
    /// </summary>
    private void OnRoomConnectionFail()
    {
        FENRARIXUnityDebug.Log("ROOM CONNECT FAIL", Color.red);

        GM.inLobby = false;
        GM.inRoomGamePlay = false;

        ClearAllEvent();

        FENRARIXSceneManager.LoadScene("LoginScene");

        if (UI_LoadingPage.isOpen)
        {
            UI_LoadingPage.ClosePage();
        }
        LobbyManager.DestroyLobby();
    }

    /// <summary>
    /// Arrives after the room was left for the lobby. It copies the login profile into GM.Me, links
    /// equipped items and inventory details to shop entries, clears the cached room lists and
    /// unregisters this scene's handlers. The lobby scene is loaded from CallBackLoadSceneLobby,
    /// which is handed to AutoPlayInterstitialAd.
    /// </summary>
    private void OnLobbyLoginSuccess(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.LogInDevBuild("OnLobbyLoginSuccess : " + json);
        DebugController.Instance.SetMessage("OnLobbyLoginSuccess : " + json);

        /** user data */
        GM.Me.uid = userDataBO.uid;
        GM.Me.name = userDataBO.name;
        GM.Me.currentExp = userDataBO.current_exp;
        GM.Me.level = userDataBO.level;
        GM.Me.pic_url = userDataBO.avatar;
        GM.Me.current_diamond = userDataBO.gold;
        GM.Me.currentChip = userDataBO.wallet;
        GM.Me.isMe = true;

        GM.inLobby = true;
        GM.Me.total_dealer = userDataBO.total_dealer;
        GM.Me.total_game = userDataBO.total_game;
        GM.Me.total_game_vj = userDataBO.total_game_vj;
        GM.Me.total_win_vj = userDataBO.total_win_vj;

        GM.Me.total_win = userDataBO.total_win;
        GM.Me.sum_pok8 = userDataBO.win_with_p8;
        GM.Me.sum_pok9 = userDataBO.win_with_p9;
        GM.Me.sum_straight = userDataBO.win_with_straight;
        GM.Me.sum_straight_flush = userDataBO.win_with_straight_flush;
        GM.Me.sum_royal = userDataBO.win_with_royal;
        GM.Me.sum_straight = userDataBO.win_with_straight;
        GM.Me.sum_royal = userDataBO.win_with_royal;
        GM.Me.sum_kind = userDataBO.win_with_3kind;

        GM.Inventory = itemBOList;
        GM.Inboxs = userDataBO.inboxs;

        // For each shop item, picks up any equipped slot with that id and copies name, type, price
        // and description into inventory entries with the same id.
        foreach (ItemBO itemBO in GM.Shop)
        {
            if (userDataBO.equip_charm == itemBO.item_id)
            {
                GM.Me.charm_equip = itemBO;
            }

            if (userDataBO.equip_icon == itemBO.item_id)
            {
                GM.Me.seat_equip = itemBO;
            }

            if (userDataBO.equip_label == itemBO.item_id)
            {
                GM.Me.special_label_equip = itemBO;
            }

            if (userDataBO.equip_chip == itemBO.item_id)
            {
                GM.Me.chip_equip = itemBO;
            }

            foreach (ItemBO itemInventory in GM.Inventory)
            {
                if (itemInventory.item_id == itemBO.item_id)
                {
                    itemInventory.name = itemBO.name;
                    itemInventory.type = itemBO.type;
                    itemInventory.price_type = itemBO.price_type;
                    itemInventory.price = itemBO.price;
                    itemInventory.asset_name = itemBO.asset_name;
                    itemInventory.description = itemBO.description;
                }
            }
        }

        /** room */
        GM.roomGroupBO = null;
        GM.roomDataList = null;

        /**  join event */
        ClearAllEvent();
        // Removed directly as well as through ClearAllEvent.
        CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);

        GM.roomDataList = null;
        GM.vjRoomDataList = null;

        AdsManager.Instance.AutoPlayInterstitialAd(CallBackLoadSceneLobby);//change scene

        // sound
        FENRARIXSoundManager.Instance.PlayMusic("Title");

        // If a lobby object still exists, the loading page is closed and the lobby is reset.
        if (LobbyManager.Instance != null)
        {
            UI_LoadingPage.ClosePage();
            LobbyManager.Instance.Reset();
        }
    }

    private void CallBackLoadSceneLobby()
    {
        FENRARIXSceneManager.LoadSceneAsync("LobbyScene");
    }

    private void GetRoomGroup()
    {
        CM.GetRoomGroup();
    }

    /// <summary>
    /// Stores every phase change from the server. Only WAIT_PLAYER, GAME_READY and GAME_RESULT
    /// trigger work here; the other phases are handled by their own countdown and draw events.
    /// </summary>
    private void OnGameRoomState(StateGameType tableState)
    {
        phaseTable = tableState;
        FENRARIXUnityDebug.Log("STATE : " + tableState.ToString(), Color.green);

        if (phaseTable == StateGameType.WAIT_PLAYER)
        {
            PhaseWaitPlayer();
        }
        else if (phaseTable == StateGameType.WAIT_GAME_START)
        {

        }
        else if (phaseTable == StateGameType.GAME_READY)
        {
            PhaseKeepBetChip();
        }
        else if (phaseTable == StateGameType.GAME_DEAL_CARD)
        {

        }
        else if (phaseTable == StateGameType.GAME_RESULT)
        {
            // Clears the bet and turn guards, so the first countdown ticks of the next round set
            // up their UI again.
            isBetting = false;
            isTurning = false;
        }
    }

    /** GamePlay */
    private void OnChatRoom(ChatBO chatBO)
    {
        chairManager.PopupBalloonChat(chatBO.uid, chatBO.message);
    }

    /// <summary>
    /// Keeps the dealer marker and deck in step with the server, then refreshes every seat's play
    /// life and status. The dealer display is rebuilt when the dealer chair changed, or when it
    /// didn't but the deck is not shown yet; either way this player gets the become-dealer popup if
    /// the dealer chair is theirs.
    /// </summary>
    private void OnUpdatePlayerStatus(GameRoomDataBO gameRoomDataBO)
    {
        PlayerData playerData = new PlayerData();

        int dealer_position = gameRoomDataBO.dealer_seat_position + 1;

        FENRARIXUnityDebug.Log("OnUpdatePlayerStatus : my number : " + chairManager.MyChairNumber + " other number : " + dealer_position + "  isFirstBet : " + isFirstBet + " isFirstSit : " + isFirstSit, Color.green);
        if (dealer_position != chairManager.DealerChairNumber)
        {
            chairManager.GetChairsSitting();
            chairManager.UpdateDealer(dealer_position);
            chairManager.HidePopupDealer();
            chairManager.PopupDealer();

            int initialPoint = chairManager.GetDealerPointer();

            if (chairManager.MyChairNumber == dealer_position)
            {
                PopupBecomeDealer();
            }

            cardManager.ShowDesk(initialPoint);
        }
        else
        {
            if (!cardManager.IsDeskShow())
            {
                chairManager.GetChairsSitting();
                chairManager.UpdateDealer(dealer_position);
                chairManager.HidePopupDealer();
                chairManager.PopupDealer();

                if (chairManager.MyChairNumber == dealer_position)
                {
                    PopupBecomeDealer();
                }
                int initialPoint = chairManager.GetDealerPointer();
                cardManager.ShowDesk(initialPoint);
            }
        }

        // Each seat passes on only uid, chair, playing flag, buy-in and play life.
        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            UserDataBO userDataBO = gameRoomDataBO.userDatas[i];

            playerData = new PlayerData();
            playerData.uid = userDataBO.uid;
            playerData.chairNumber = userDataBO.seat_position + 1;
            playerData.isPlay = userDataBO.is_playing == 1 ? true : false;
            playerData.buyin = userDataBO.buy_in_chip;
            playerData.play_life = userDataBO.play_life;

            chairManager.UpdatePlayLife(playerData);
            UpdateStatusPlayerData(playerData);
        }
    }

    private void OnFirstDraw(GameRoomDataBO gameRoomDataBO)
    {
        FENRARIXUnityDebug.Log("FIRST DRAW !@!!@#@##@");
        PhaseFirstDrawCard(gameRoomDataBO);
    }

    private void OnSecondDraw(UserDataBO userDataBO)
    {
        FENRARIXUnityDebug.Log("SECOND DRAW !@!!@#@##@");
        PhaseSecondDraw(userDataBO);
    }

    /// <summary>
    /// Confirms this player's seat. It builds myPlayer from the reply and GM.Me, takes the buy-in
    /// out of the wallet if the wallet covers it, and seats the chair. Any sit after the first in
    /// this scene hides leftover cards, chips, bet tab and scores first.
    /// </summary>
    private void OnMeSitted(UserDataBO userDataBO)
    {
        PlayerData playerData = new PlayerData();

        playerData.uid = userDataBO.uid;
        playerData.name = GM.Me.name;

        playerData.buyin = userDataBO.buy_in_chip;

        // newBuyin
        if (GM.Me.currentChip >= playerData.buyin)
        {
            // E.g. a wallet of 5000 and a buy-in of 2000 leaves 3000. A wallet below the buy-in is
            // left as it is.
            GM.Me.currentChip -= playerData.buyin;
        }

        playerData.isMe = true;
        playerData.chairNumber = userDataBO.seat_position + 1;
        playerData.pic_url = GM.Me.pic_url;

        int call_item_type_count = 0;
        int item_count = 0;

        if (userDataBO.equip_charm != 0) item_count++;
        if (userDataBO.equip_icon != 0) item_count++;
        if (userDataBO.equip_label != 0) item_count++;
        if (userDataBO.equip_chip != 0) item_count++;

        foreach (ItemBO itemBO in GM.Shop)
        {
            if (userDataBO.equip_charm == itemBO.item_id)
            {
                playerData.charm_equip = itemBO;
                call_item_type_count++;
            }

            if (userDataBO.equip_icon == itemBO.item_id)
            {
                playerData.seat_equip = itemBO;
                call_item_type_count++;
            }

            if (userDataBO.equip_label == itemBO.item_id)
            {
                playerData.special_label_equip = itemBO;
                call_item_type_count++;
            }

            if (userDataBO.equip_chip == itemBO.item_id)
            {
                playerData.chip_equip = itemBO;
                call_item_type_count++;
            }

            if (item_count <= call_item_type_count)
            {
                break;
            }
        }

        // The default bet restarts at the table minimum for a new seat.
        m_current_bet = min_bet;
        myPlayer = playerData;

        AddPlayerData(playerData);

        if (isFirstSit)
        {
            chairManager.SitChair(playerData);
            chairManager.GetChairsSitting();
        }
        else
        {
            chairManager.SitChair(playerData, true);
            chairManager.GetChairsSitting();

            /// hide all script on chip 
            cardManager.HideAllCard();
            cardManager.ChangePositionCard();

            chipManager.HideAllChip();
            chipManager.ClearAllChip();
            chipManager.HideGambleTab();

            // hide score;
            chairManager.HideScores();

            if (PhaseTable == StateGameType.WAIT_PLAYER_BET)
            {
                chipManager.ChangePosition();
            }
        }

        uiMenuOption.EnableStandButton();

        // Marks the next PhaseStartGame as this seat's first bet, so the defaults are reset and
        // the dealer popup may show.
        isFirstSit = false;
        isFirstBet = true;
    }

    /// <summary>
    /// stand_state 1 is the confirmed stand; any other value only shows the prepare-to-stand
    /// notice. On confirmation the wallet becomes current_chip. A stand the player requested just
    /// clears the stand marker. Otherwise, with auto buy-in on, the player is re-seated when the
    /// wallet covers both the chosen buy-in and the room minimum, and the method returns before the
    /// stand cleanup.
    /// </summary>
    private void OnMeStandUp(int stand_state,int current_chip)
    {
        FENRARIXUnityDebug.Log("ME HAVE CHIP : " + GM.Me.currentChip + " isStanding : " + isStanding + " stand_state : " + stand_state);

        if (stand_state == 1)
        {
            GM.Me.currentChip = current_chip;

            if (isStanding)
            {
                uiMenuOption.ActivateStand(false);
                isStanding = false;
            }
            else
            {
                if (uiBuyin.HaveAuto)
                {
                    // If the chosen buy-in exceeds the wallet, a notice is shown and the player
                    // stands. If it fits but the wallet is below min_buyin, the stand goes ahead
                    // with no notice.
                    if (uiBuyin.CurrentBuyin <= GM.Me.currentChip)
                    {
                        if (GM.Me.currentChip >= min_buyin)
                        {
                            isOpeningBuyin = false;
                            RequestSit();
                            GM.haveUpdateUserData = true;
                            return;
                        }
                    }
                    else
                    {
                        AlertManager.Instance.ShowTopNotification(TextManager.GetText(MessageData.KEY_CHIP_LOWER_THAN_MIN_BUYIN_ROOM), 3.0f);
                    }
                }
            }

            chairManager.MeStand();

            /// hide all script on chip 
            cardManager.HideAllCard();
            cardManager.ChangePositionCard();

            chipManager.HideAllChip();
            chipManager.ClearAllChip();
            chipManager.HideGambleTab();

            // hide score;
            chairManager.HideScores();

            FENRARIXHelper.SetActive(uiAutoDrawCard, false);

            if (PhaseTable == StateGameType.WAIT_PLAYER_BET)
            {
                chipManager.ChangePosition();
            }

            // Drops this player's entry, then asks for fresh wallet data for the next buy-in.
            ClearPlayerData(myPlayer.uid);

            CM.GetMyUserData();

            uiMenuOption.DisableStandButton();
        }
        else
        {
            AlertManager.Instance.ShowTopNotification(TextManager.GetText(MessageData.KEY_PREPARE_STAND_MSG), 3.0f);
        }
    }

    /// <summary>
    /// Frees this player's chair, removes their data and starts the disconnect that leads to the
    /// lobby.
    /// </summary>
    private void OnMeLeaveRoom()
    {
        FENRARIXUnityDebug.Log(" ME LEAVE ROOM");

        chairManager.PlayerStand(GM.Me.uid);

        if (chairManager.AmSitting)
        {
            chairManager.HideChair();
        }

        ClearPlayerData(GM.Me.uid);

        /**  join event */
        GoBackToLobby();
    }

    /// <summary>
    /// Ignores this player's own uid; for anyone else, frees their chair and drops their data.
    /// </summary>
    private void OnOtherPlayerStand(int uid)
    {
        FENRARIXUnityDebug.Log("Other Player UID stand : " + uid);

        if (GM.Me.uid != uid)
        {
            chairManager.PlayerStand(uid);

            if (chairManager.AmSitting)
            {
                chairManager.HideChair();
            }
            ClearPlayerData(uid);

        }
    }

    /// <summary>
    /// Handled exactly like a stand: the chair is freed and the data dropped, and this player's own
    /// uid is ignored.
    /// </summary>
    private void OnOtherPlayerLeave(int uid)
    {
        FENRARIXUnityDebug.Log("Other Player UID leave : " + uid);

        if (GM.Me.uid != uid)
        {
            chairManager.PlayerStand(uid);

            if (chairManager.AmSitting)
            {
                chairManager.HideChair();
            }

            ClearPlayerData(uid);
        }
    }

    /// <summary>
    /// When the room expires, a popup is shown whose callback returns to the lobby.
    /// </summary>
    private void OnDestroyRoom()
    {
		FENRARIXUnityDebug.Log ("ROOM DESTROY", Color.red);
		UI_PopupResultPage.OpenTextResult (TextManager.GetText ("GAMEPLAY_ROOM_EXPIRE"), CallbackRoomDestroy,false, UI_PopupResultPage.PopupHeaderType.Summary);
    }

    private int CallbackRoomDestroy()
    {
        GoBackToLobby();

		return 0;
    }

    /// <summary>
    /// Builds the new player's data with the same equip lookup as OnJoinRoom, then seats them.
    /// </summary>
    private void OnOtherPlayerSit(UserDataBO userDataBO)
    {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("OTHER PLAYER SIT : " + json);

        PlayerData playerData = new PlayerData();

        playerData.uid = userDataBO.uid;
        playerData.name = userDataBO.name;

        playerData.buyin = userDataBO.buy_in_chip;
        playerData.chairNumber = userDataBO.seat_position + 1;
        playerData.pic_url = userDataBO.avatar;

        int call_item_type_count = 0;
        int item_count = 0;

        if (userDataBO.equip_charm != 0) item_count++;
        if (userDataBO.equip_icon != 0) item_count++;
        if (userDataBO.equip_label != 0) item_count++;
        if (userDataBO.equip_chip != 0) item_count++;

        foreach (ItemBO itemBO in GM.Shop)
        {
            if (userDataBO.equip_charm == itemBO.item_id)
            {
                playerData.charm_equip = itemBO;
                call_item_type_count++;
            }

            if (userDataBO.equip_icon == itemBO.item_id)
            {
                playerData.seat_equip = itemBO;
                call_item_type_count++;
            }

            if (userDataBO.equip_label == itemBO.item_id)
            {
                playerData.special_label_equip = itemBO;
                call_item_type_count++;
            }

            if (userDataBO.equip_chip == itemBO.item_id)
            {
                playerData.chip_equip = itemBO;
                call_item_type_count++;
            }

            if (item_count <= call_item_type_count)
            {
                break;
            }
        }

        AddPlayerData(playerData);
        chairManager.UpdateChair(playerData);
    }

    /// <summary>
    /// Each tick during WAIT_GAME_START is handed to ProcessStart through startTime and
    /// onStartTime. Ticks in any other phase are dropped.
    /// </summary>
    private void OnWaitStartCountdown(int secTime)
    {
		if (phaseTable == StateGameType.WAIT_GAME_START) {
			FENRARIXUnityDebug.Log ("WAIT START : " + secTime);

			startTime = secTime;
			onStartTime = true;
			isFinishedCountDown = false;
		}
    }

    /// <summary>
    /// The first positive tick opens the bet UI for a playing non-dealer in WAIT_PLAYER_BET, and
    /// starts turn timers on every playing non-dealer chair with no chips down yet. Later ticks
    /// only update startTime, because isBetting is now set. A tick of 0 or less closes the bet UI
    /// and this player's timer and clears isBetting.
    /// </summary>
    private void OnStartGameCountdown(int secTime)
    {
        FENRARIXUnityDebug.Log("START GAME COUNTDOWN = " + secTime + "  IS MY TURN : " + myPlayer.isPlay);

        startTime = secTime;

        if (secTime > 0)
        {
            if (!isBetting)
            {
                // normal bet
                isBetting = true;

                if (chairManager.MyChairNumber != chairManager.DealerChairNumber)
                {
                    if (myPlayer.isPlay == true)
                    {
                        if (phaseTable == StateGameType.WAIT_PLAYER_BET)
                        {
                            PhaseStartGame();
                        }
                    }
                }

                // time for play
                chairManager.GetChairsSitting();

                foreach(PlayerData playerData in m_playerDataList)
                {
                    if(playerData.isPlay == true)
                    {
                        if(!chipManager.HaveUseChip(playerData.chairNumber))
                        {
                            if(playerData.chairNumber != chairManager.DealerChairNumber)
                            {
                                chairManager.CountdownTurn(playerData.chairNumber,secTime);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // force auto bet
            uiBet.SetActive(false);

            DisableUIBet();
            chairManager.HideTurn(chairManager.MyChairNumber);

            isBetting = false;
        }
    }

    /// <summary>
    /// During WAIT_PLAYER_CALL_CARD, the first positive tick of a turn starts that chair's timer,
    /// and shows the draw/pass choice if the chair is this player's. A tick of 0 or less ends the
    /// turn display. OnPlayerTurn and the result phase clear isTurning again.
    /// </summary>
    private void OnCallCardCountdown(UserDataBO userDataBO, int secTime)
    {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("CALL CARD COUNTDOWN : CH " + userDataBO.seat_position + "  COUNTDOWN : " + secTime);

		if (phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD) {
			// Seat positions are 0-based and chairs 1-based.
			int chairNumber = userDataBO.seat_position + 1;

			if (secTime > 0) {
				if (!isTurning) {
					isTurning = true;

					if (chairManager.MyChairNumber == chairNumber) {
						EnableUIChoice ();
					}

					chairManager.CountdownTurn (chairNumber, secTime);
				}
			} else {
				chairManager.HideTurn (chairNumber);
				uiChoice.SetActive (false);
				isTurning = false;
			}
		}
    }

    /// <summary>
    /// Hides the previous turn's timer, remembers the new chair and clears isTurning, so the next
    /// call-card countdown sets up its UI.
    /// </summary>
    private void OnPlayerTurn(int seat_position)
    {
        int chairNumber = seat_position + 1;

        chairManager.HideTurn(m_chairNumberCurrentTurn);

        m_chairNumberCurrentTurn = chairNumber;
        isTurning = false;
    }

    /* chip */
    private void OnBetChipEvent(UserDataBO userDataBO)
    {
        PhaseBetChip(userDataBO);
    }

    private void OnGameResult(GameRoomDataBO gameRoomDataBO)
    {
        PhaseResult(gameRoomDataBO);
    }

    #endregion

    #region ALert Notification CallBack
    /// <summary>
    /// Routes server alerts by id. These return once handled: auto-buy, success, dealer-denied and
    /// timeout (the last two only for ERROR), and duplicate login (only the first time). Anything
    /// else falls through to the generic checks, which show an ERROR alert as a top notice or a
    /// popup, as FENRARIXVerifyNotification decides.
    /// </summary>
    private void OnAlertNotification(int id, string alert_type, string message)
    {
        // **For secure service**
        if (id == (int)AlertManager.NotificationType.SERVICE_AUTO_BUY)
        {
            if (UI_Page<UIShop>.isOpen)
            {
                UIShopAutoBuy.OnPurchaseFinished(id);
            }

            UI_PopupResultPage.OpenTextResult(message, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
            return;
        }
        else if (id == (int)AlertManager.NotificationType.SERVICE_ERROR)
        {
            if (UI_Page<UIShop>.isOpen)
            {
                UIShopAutoBuy.OnPurchaseFinished(id);
            }
        }
        else if (id == (int)AlertManager.NotificationType.SERVICE_SUCCESS)
        {
            if (alert_type == "SUCCESS")
            {
                if (UI_Page<UIShop>.isOpen)
                {
                    UIShopAutoBuy.OnPurchaseFinished(id);
                }
            }
            return;
        }
        else if (id == (int)AlertManager.NotificationType.ROOM_QUICK_PLAY_FAIL)
        {
            AlertManager.Instance.ShowTopNotificationQueue(message, 2.0f);
        }
        else if (id == (int)AlertManager.NotificationType.ROOM_CANT_DEALER)
        {
            if (alert_type == "ERROR")
            {
                UI_LoadingPage.ClosePage();

                // The popup's callback only flags the exit; ProcessChangeLobby carries it out once
                // the table allows.
                UI_PopupResultPage.OpenTextResult(message, CallbackGoToLobby, false, UI_PopupResultPage.PopupHeaderType.Summary);
                return;
            }
        }
        else if (id == (int)AlertManager.NotificationType.ROOM_TIMEOUT)
        {
            if (alert_type == "ERROR")
            {
                UI_LoadingPage.ClosePage();
                GoBackToLobby();
                UI_PopupMoneyNotEnough.OpenPage();
                return;
            }
        }
        else if(id == (int)AlertManager.NotificationType.SERVICE_ANOTHER)
        {
            // Set before the popup opens, so a connection loss while the popup is up cannot open a
            // second exit popup.
            if (!isDuplicatedLogin)
            {
                isDuplicatedLogin = true;
                UI_LoadingPage.ClosePage();
                UI_PopupResultPage.OpenTextResult(message, OnDuplicatedLogin, false, UI_PopupResultPage.PopupHeaderType.Summary);
                return;
            }
        }

        if (FENRARIXVerifyNotification.IsNotification(id))
        {
            if (alert_type == "ERROR")
            {
                AlertManager.Instance.ShowTopNotification(message, 2.0f);
            }
        }

        if (FENRARIXVerifyNotification.IsPopup(id))
        {
            if (alert_type == "ERROR")
            {
                UI_PopupResultPage.OpenTextResult(message, null, false , UI_PopupResultPage.PopupHeaderType.Summary);
            }
        }
    }

    /// <summary>
    /// Sets GM.isLogout either way. A Facebook-logged session goes through CNM.LogoutFacebook;
    /// otherwise it goes straight to the login scene.
    /// </summary>
    private int OnDuplicatedLogin()
    {
        if (CNM.IsFBLogged)
        {
            GM.isLogout = true;
            CNM.LogoutFacebook();
        }
        else
        {
            GM.isLogout = true;
            CallbackGoToLogin();
        }

        return 0;
    }

    /// <summary>
    /// Full exit to login: clears every GM connection and location flag, unregisters the handlers,
    /// destroys the lobby and loads the login scene. Returns 0 for use as a popup callback.
    /// </summary>
    private int CallbackGoToLogin()
    {
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.inLobby = false;
        GM.inRoomGamePlay = false;

        ClearAllEvent();

        LobbyManager.DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene");

        return 0;
    }
    #endregion

    /// <summary>
    /// Only sets isGoingToLobby. ProcessChangeLobby does the actual exit on a later frame, once the
    /// player is not seated or the table is between rounds.
    /// </summary>
    private int CallbackGoToLobby()
    {
        isGoingToLobby = true;

        return 1;
    }

    /// <summary>
    /// While a room connection is pending, subtracts each frame's time from the working timeout. At
    /// 0 it resets the timeout, clears the pending flag and opens a room-not-found popup. At 60
    /// frames per second that takes about 900 frames for 15 seconds.
    /// </summary>
    private void ProcessConnectingTimeout()
    {
        if (GM.isConnectingRoom)
        {
            if(m_connecting_room_timeout > 0)
            {
                m_connecting_room_timeout -= (Time.deltaTime * 1f);
            }
            else
            {
                m_connecting_room_timeout = connecting_room_timeout;

                GM.isConnectingRoom = false;
                UI_LoadingPage.ClosePage();
                UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_ROOM_NOT_FOUND_MSG), CallbackPopupConnectingTimeout, false, UI_PopupResultPage.PopupHeaderType.Summary);
            }
        }
    }

    /// <summary>
    /// Heads back to the lobby with GM.isConnectingLobby set. From inside a room it disconnects;
    /// otherwise it calls OnRoomDisconnected directly, which starts the lobby connection when CNM
    /// reports internet.
    /// </summary>
    private int CallbackPopupConnectingTimeout()
    {
        GM.isConnectingLobby = true;

        UI_LoadingPage.OpenPage(false);

        if (GM.inRoomGamePlay)
        {
            Disconnect();
        }
        else
        {
            OnRoomDisconnected();
        }

        return 1;
    }

    /// <summary>
    /// Handles at most one countdown tick per frame. A zero tick hides the image half a second
    /// later and marks the countdown finished. A positive tick scrolls in
    /// countdownSprites[startTime] with a sound, and a tick past the end of the array is ignored.
    /// </summary>
    private void ProcessStart()
    {
        if (onStartTime && !isFinishedCountDown)
        {
            onStartTime = false;

            if (startTime == 0)
            {
                // Invoke finds the method by its name string, so renaming HideStartImage would
                // break this silently.
                Invoke("HideStartImage", 0.5f);
                isFinishedCountDown = true;
            }
            else
            {
                if (countdownSprites.Length > startTime)
                {
                    countdown_scrolling.ScrollingSprite(countdownSprites[startTime]);

                    if (startTime > 0)
                    {
                        AssetGameManager.Instance.PlaySoundSFX("SFX_player times up");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hook for the end of a countdown animation. It hides the image half a second later, but only
    /// when the last tick was 0, the countdown is finished and no new tick is waiting.
    /// </summary>
    public void CallbackOnFinishCountDown()
    {
        if (startTime == 0)
        {
            if (isFinishedCountDown)
            {
                if (!onStartTime)
                {
                    Invoke("HideStartImage", 0.5f);
                }
            }
        }
    }

    private void HideStartImage()
    {
        countdown_scrolling.Clear();
    }

    /// <summary>
    /// Carries out a requested lobby exit once allowed. It leaves at once when not seated; when
    /// seated, it leaves only in INIT_GAME_START, WAIT_PLAYER, WAIT_GAME_START or END, closing any
    /// open result or confirm popup first. In other phases the request stays pending and is checked
    /// again every frame.
    /// </summary>
    private void ProcessChangeLobby()
    {
        if (isGoingToLobby)
        {
            bool goToLobby = false;

            if (!chairManager.AmSitting)
            {
                goToLobby = true;
                isGoingToLobby = false;
                GoBackToLobby();
            }
            else if(phaseTable == StateGameType.INIT_GAME_START ||
               phaseTable == StateGameType.WAIT_PLAYER ||
               phaseTable == StateGameType.WAIT_GAME_START ||
               phaseTable == StateGameType.END )
            {
                goToLobby = true;
                isGoingToLobby = false;

                if(UI_Page<UI_PopupResultPage>.isOpen)
                {
                    UI_Page<UI_PopupResultPage>.ClosePage();
                }

                if(UI_Page<UI_PopupConfirm>.isOpen)
                {
                    UI_Page<UI_PopupConfirm>.ClosePage();
                }
                GoBackToLobby();
            }
        }
    }

    /** play game */
    void PhaseWaitPlayer()
    {
        // Between rounds: clears the countdown image, re-seats chairs from the current player list
        // and hides last round's results.
        countdown_scrolling.Clear();
        chairManager.UpdateChair(m_playerDataList);
        chairManager.HideResult();
    }

    /// <summary>
    /// Sets up this seat's bet for a new round. The dealer gets no bet UI and counts as already
    /// bet. A first bet offers min_bet and twice that; later rounds offer the last accepted bet, or
    /// min_bet when the buy-in no longer covers it. Both amounts are capped at the buy-in, which is
    /// then labelled All in.
    /// </summary>
    void PhaseStartGame()
    {
        if (myPlayer.chairNumber == chairManager.DealerChairNumber)
        {
            if(isFirstBet)
            {
                PopupBecomeDealer();
            }

            uiBet.SetActive(false);
            isMeSuccessGamble = true;
        }
        else
        {
            PopupBet();

            // First-bet examples with min_bet 100. Buy-in 1000 shows 100 and 200. Buy-in 150 shows
            // 100 and All in (150). Buy-in exactly 100 shows All in as the default and a plain 100
            // for the double.
            if (isFirstBet)
            {
                isFirstBet = false;
                m_current_bet = min_bet;
                max_bet = myPlayer.buyin;
                UpdateManualBetInterface();

                if (myPlayer.buyin > m_current_bet)
                {
					defualtBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_current_bet, 4, true); 
                }
                else
                {
                    m_current_bet = myPlayer.buyin;
                    defualtBet_txt.text = "All in";
                }

                m_double_bet = m_current_bet * 2;
                if (myPlayer.buyin > m_double_bet)
                {
					doubleBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_double_bet, 4, true);
                }
                else
                {
                    m_double_bet = myPlayer.buyin;

                    if(min_bet == myPlayer.buyin)
                    {
                        doubleBet_txt.text = "" + min_bet;
                    }
                    else
                    {
                        doubleBet_txt.text = "All in";
                    }
                    
                }
            }
            else
            {
                // Later-round examples: last bet 300 and buy-in 1000 keeps 300 as the default;
                // buy-in 250 with min_bet 100 falls back to 100; buy-in 80 goes all in with 80.
                max_bet = myPlayer.buyin;
                UpdateManualBetInterface();

                if (myPlayer.buyin >= m_current_bet)
                {
					defualtBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_current_bet, 4, true);
                }
                else if(myPlayer.buyin > min_bet)
                {
                    m_current_bet = min_bet;
					defualtBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_current_bet, 4, true);
                }
                else
                {
                    m_current_bet = myPlayer.buyin;
                    defualtBet_txt.text = "All in";
                }

                // verify double
                if(m_double_bet < (m_current_bet * 2))
                {
                    // The double is raised to twice the default only when it is lower, so a larger
                    // double from an earlier round is kept, e.g. 600 stays with a new default of
                    // 100. Either way it is then capped at the buy-in.
                    m_double_bet = (m_current_bet * 2);
                }

                if (myPlayer.buyin >= m_double_bet)
                {
					doubleBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_double_bet, 4, true);
                }
                else
                {
                    m_double_bet = myPlayer.buyin;
                    doubleBet_txt.text = "All in";
                }
            }

            // tween move buttom
            defualtBet_btn.transform.localScale = new Vector3(1, 1, 1);
            // Both bet buttons, the manual button and then the whole panel scale up from zero with
            // a 0.3-second back ease. Each scale is set to one first because ScaleFrom animates
            // from the given values back to the current scale.
            Hashtable tween_moveButton = new Hashtable();
            tween_moveButton.Add("x", 0);
            tween_moveButton.Add("y", 0);
            tween_moveButton.Add("easeType", iTween.EaseType.easeOutBack);
            tween_moveButton.Add("time", 0.3);
            iTween.ScaleFrom(defualtBet_btn.gameObject, tween_moveButton);

            doubleBet_btn.transform.localScale = new Vector3(1, 1, 1);
            tween_moveButton.Clear();
            tween_moveButton.Add("x", 0);
            tween_moveButton.Add("y", 0);
            tween_moveButton.Add("easeType", iTween.EaseType.easeOutBack);
            tween_moveButton.Add("time", 0.3);
            iTween.ScaleFrom(doubleBet_btn.gameObject, tween_moveButton);

            manualBet_interactive_btn.transform.localScale = new Vector3(1, 1, 1);
            tween_moveButton.Clear();
            tween_moveButton.Add("x", 0);
            tween_moveButton.Add("y", 0);
            tween_moveButton.Add("easeType", iTween.EaseType.easeOutBack);
            tween_moveButton.Add("time", 0.3);
            iTween.ScaleFrom(manualBet_interactive_btn.gameObject, tween_moveButton);

            uiBet.transform.localScale = Vector3.one;
            tween_moveButton.Clear();
            tween_moveButton.Add("x", 0);
            tween_moveButton.Add("y", 0);
            tween_moveButton.Add("easeType", iTween.EaseType.easeOutBack);
            tween_moveButton.Add("time", 0.3);
            iTween.ScaleFrom(uiBet.gameObject, tween_moveButton);

            // Re-arms the bet buttons for this round.
            isMeSuccessGamble = false;

            // The panel only appears when this player is actually seated.
            if (chairManager.AmSitting)
            {
                uiBet.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Applies one player's bet from the server. The remaining buy-in is buy_in_chip minus
    /// bet_chip, and 0 or less counts as all in, e.g. 500 and 500. Bet chips are placed once per
    /// chair, using that player's equipped chip from m_playerDataList. The turn timer is then
    /// hidden and the chair's buy-in, bet and status refreshed.
    /// </summary>
    void PhaseBetChip(UserDataBO userDataBO)
    {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("ON BET CHIP : " + json);

        List<PlayerData> otherPlayerDatas = new List<PlayerData>();
        PlayerData playerData = new PlayerData();

        ItemBO chip = new ItemBO();

        bool isAllIn = false;

        playerData.uid = userDataBO.uid;
        playerData.chairNumber = userDataBO.seat_position + 1;
        playerData.cost = userDataBO.bet_chip;

        playerData.buyin = userDataBO.buy_in_chip - playerData.cost;

        if (playerData.buyin <= 0)
        {
            isAllIn = true;
        }


        for(int i = 0; i < m_playerDataList.Count; i++) 
        {
            if (userDataBO.uid == m_playerDataList[i].uid)
            {
                chip = m_playerDataList[i].chip_equip;
            }
        }

        if (userDataBO.bet_chip > 0)
        {
            if (!chipManager.HaveUseChip(playerData.chairNumber))
            {
                chipManager.BetChip(userDataBO.seat_position + 1, chip, playerData.cost, isAllIn);
            }
        }

        chairManager.HideTurn(playerData.chairNumber);

        chairManager.UpdateBuyin(playerData);
        chairManager.UpdateBetChip(playerData);
        chairManager.RefreshStatus(playerData);
    }

    /// <summary>
    /// Gathers all bets into the centre pile, hides the bet tab and asks for fresh wallet data.
    /// </summary>
    void PhaseKeepBetChip()
    {
        CM.GetMyUserData();
        chipManager.MoveAllToCenter();
        chipManager.CreateChipCenter();
        chipManager.HideGambleTab();
    }

    /// <summary>
    /// Works only during GAME_DEAL_CARD. It builds each seat's data, keeping hands only where the
    /// handcard has cards. Pok hands (is_pok 1) are revealed to everyone, while other seats just
    /// get their card data. After dealing, this player's hand is opened and the auto-draw hint
    /// shown for a score of 4 or less, but only if more than one seat is still without pok whenever
    /// pok hands are on the table.
    /// </summary>
    void PhaseFirstDrawCard(GameRoomDataBO gameRoomDataBO)
    {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("FIRST DRAW  : " + json);

        if (phaseTable == StateGameType.GAME_DEAL_CARD)
        {
            List<PlayerData> playerDatas = new List<PlayerData>();
            List<PlayerData> playerPokDatas = new List<PlayerData>();

            PlayerData playerData = new PlayerData();
            PlayerData myplayerData = new PlayerData();
            ScoreCard scoreCard;
            Card card;

            foreach (UserDataBO userDataBO in gameRoomDataBO.userDatas)
            {
                playerData = new PlayerData();
                playerData.uid = userDataBO.uid;
                playerData.chairNumber = userDataBO.seat_position + 1;
                playerData.card_length = userDataBO.cards_on_hands_length;

                if (userDataBO.handcard != null)
                {
                    if(userDataBO.handcard.card_length > 0)
                    {
                        scoreCard = new ScoreCard();
                        scoreCard.chairNumber = playerData.chairNumber;
                        scoreCard.scorePoint = userDataBO.handcard.score_point;
                        scoreCard.suitPoint = userDataBO.handcard.suit_point;
                        scoreCard.doubleReward = userDataBO.handcard.double_reward;
                        scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
                        scoreCard.name = CardManager.GetScoreCardName(scoreCard);

                        playerData.scoreCard = scoreCard;
                        playerData.cards = new List<Card>();

                        foreach (CardBO cardBO in userDataBO.handcard.cardsBO)
                        {
                            card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                            playerData.cards.Add(card);
                        }
                    }
                }

                playerDatas.Add(playerData);

                if (userDataBO.is_me == 1)
                {
                    myplayerData = new PlayerData();
                    myplayerData = playerData;
                }

                if (userDataBO.is_pok == 1)
                {
                    playerPokDatas.Add(playerData);
                }
                else
                {
                    // other
                    cardManager.UpdateCardData(playerData);
                }
            }

            cardManager.DrawFirstRound(playerDatas);

            if(myplayerData != null)
            {
                cardManager.SetMyCard(myplayerData);
                cardManager.OpenMyHandCard();
            }

            if(playerPokDatas.Count > 0)
            {
                cardManager.SetPlayersCard(playerPokDatas);
                cardManager.OpenPlayersPokCard(playerPokDatas);

                if (myplayerData != null)
                {
                    if (myplayerData.scoreCard != null)
                    {
                        if (myplayerData.scoreCard.scorePoint <= 4)
                        {
                            // E.g. five seats with two pok hands leaves three, so the hint shows;
                            // four pok hands among five leaves one, so it doesn't.
                            if (playerDatas.Count - playerPokDatas.Count > 1)
                            {
                                EnableUIAutoDrawText(true, 1.0f);
                            }
                        }
                    }
                }
            }
            else
            {
                if (myplayerData != null)
                {
                    if (myplayerData.scoreCard != null)
                    {
                        if (myplayerData.scoreCard.scorePoint <= 4)
                        {
                            EnableUIAutoDrawText(true, 1.0f);
                        }
                    }
                }
            }

            FENRARIXSoundManager.Instance.PlaySFX("SFX_card spread");
        }
    }

    /// <summary>
    /// Works only during WAIT_PLAYER_CALL_CARD and adds one drawn card to a seat. Full hand details
    /// are built only for this player's own seat; other seats get just the card count. The current
    /// turn timer is hidden, and for this player the hand is reopened and any showing auto-draw
    /// hint retracted.
    /// </summary>
    void PhaseSecondDraw(UserDataBO userDataBO)
    {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("SECOND DRAW  : " + json);

        if (phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD)
        {
            PlayerData playerData = new PlayerData();

            playerData = new PlayerData();
            playerData.uid = userDataBO.uid;
            playerData.chairNumber = userDataBO.seat_position + 1;
            playerData.buyin = userDataBO.buy_in_chip;
            playerData.isMe = userDataBO.is_me == 1 ? true : false;
            playerData.card_length = userDataBO.cards_on_hands_length;

            if(userDataBO.handcard != null)
            {
                if(playerData.isMe)
                {
                    if (userDataBO.handcard.card_length > 0)
                    {
                        ScoreCard scoreCard;
                        Card card;

                        scoreCard = new ScoreCard();
                        scoreCard.chairNumber = playerData.chairNumber;
                        scoreCard.scorePoint = userDataBO.handcard.score_point;
                        scoreCard.suitPoint = userDataBO.handcard.suit_point;
                        scoreCard.doubleReward = userDataBO.handcard.double_reward;
                        scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
                        scoreCard.name = CardManager.GetScoreCardName(scoreCard);

                        playerData.scoreCard = scoreCard;
                        playerData.cards = new List<Card>();

                        foreach (CardBO cardBO in userDataBO.handcard.cardsBO)
                        {
                            card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                            playerData.cards.Add(card);
                        }
                    }
                }
            }

            chairManager.HideTurn(m_chairNumberCurrentTurn);

            cardManager.UpdateCardData(playerData);
            cardManager.DrawSecondCard(playerData);

            if (playerData.isMe)
            {
                cardManager.SetMyCard(playerData);
                cardManager.OpenMyHandCard();

                if (isAutoDrawedCard)
                {
                    EnableUIAutoDrawText(false, 1.0f);
                }
            }
        }
    }

    /// <summary>
    /// Settles the round for every seat: builds the final hand, picks the amount to show, moves
    /// chips, shows each chair's gain or loss, and shows a win, draw or lose banner for this player
    /// when not the dealer. Totals for the dealer summary are gathered on the way. tablePlay sums
    /// what losers paid and tempWinLife what winners received; doubleLife and winLife come from the
    /// dealer's entry. Every entry must carry a handcard with cardsBO.
    /// </summary>
    void PhaseResult(GameRoomDataBO gameRoomDataBO)
    {
        List<PlayerData> playerDatas = new List<PlayerData>();
        List<PlayerData> winPlayerDatas = new List<PlayerData>();

        PlayerData playerData = new PlayerData();
        ItemBO chip = new ItemBO();
        Card card;

        int tablePlay = 0;
        int doubleLife = 0;
        int tempWinLife = 0;
        int lifeTax = 0;
        int winLife = 0;

        bool isDouble = false;

        JsonData json = JsonMapper.ToJson(gameRoomDataBO);

        FENRARIXUnityDebug.Log("###################################################################################################");
        FENRARIXUnityDebug.Log("GAME RESULT : " + json);
        FENRARIXUnityDebug.Log("###################################################################################################");

        this.gameRoomDataBO = gameRoomDataBO;

        foreach (UserDataBO userDataBO in gameRoomDataBO.userDatas)
        {
            playerData = new PlayerData();
            playerData.uid = userDataBO.uid;
            playerData.chairNumber = userDataBO.seat_position + 1;
            playerData.buyin = userDataBO.buy_in_chip;

            for(int i = 0; i < m_playerDataList.Count; i++) 
            {
                if (userDataBO.uid == m_playerDataList[i].uid)
                {
                    chip = m_playerDataList[i].chip_equip;
                }
            }

            playerData.scoreCard = new ScoreCard();
            playerData.chairNumber = playerData.chairNumber;
            playerData.scoreCard.chairNumber = playerData.chairNumber;
            playerData.scoreCard.scorePoint = userDataBO.handcard.score_point;
            playerData.scoreCard.suitPoint = userDataBO.handcard.suit_point;
            playerData.scoreCard.doubleReward = userDataBO.handcard.double_reward;
            playerData.scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
            playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
            playerData.cards = new List<Card>();

            foreach (CardBO cardBO in userDataBO.handcard.cardsBO)
            {
                card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                playerData.cards.Add(card);
            }

            // A positive after-tax amount is used first; otherwise the raw receive_chip, which
            // keeps losses negative. E.g. receive 1000 with tax 950 gives 950; receive -500 with
            // tax 0 gives -500.
            if (userDataBO.receive_chip_tax > 0)
            {
                lifeTax = userDataBO.receive_chip_tax;
            }
            else
            {
                lifeTax = userDataBO.receive_chip;
            }

            if (userDataBO.receive_chip_double > 0)
            {
                isDouble = true;
            }
            else
            {
                isDouble = false;
            }

            // Dealer: 5 percent tax when VIP, otherwise 10. A result of 0 or more, plus any bet,
            // goes back onto the dealer's chips; a negative result takes them away.
            if (playerData.chairNumber == chairManager.DealerChairNumber)
            {
                if (userDataBO.is_vip == 1)
                {
                    tax_percent = 5;
                }
                else
                {
                    tax_percent = 10;
                }

                if (lifeTax >= 0)
                {
                    if (userDataBO.bet_chip > 0)
                    {
                        lifeTax += userDataBO.bet_chip;
                    }
                    doubleLife += Mathf.Abs(userDataBO.receive_chip_double);
                    winLife = userDataBO.receive_chip_tax;
                    chipManager.TakeChip(playerData.chairNumber, chip, lifeTax);
                    chairManager.ShowPopupReceiveChip(playerData.chairNumber, lifeTax,isDouble);
                }
                else if (lifeTax < 0)
                {
                    winLife = lifeTax;
                    chipManager.LoseChip(playerData.chairNumber);
                    chairManager.ShowPopupReceiveChip(playerData.chairNumber, lifeTax, isDouble);
                }
            }
            else
            {
                // Non-dealer winner: takes back the bet plus the after-tax win, e.g. bet 100 and
                // 950 takes 1050, while tempWinLife grows by the pre-tax 1000. A tie takes back
                // just the bet. A loser's paid amount goes into tablePlay and is shown after tax
                // when that amount is non-zero.
                if (lifeTax > 0)
                {
                    tempWinLife += userDataBO.receive_chip;

                    if (userDataBO.bet_chip > 0)
                    {
                        lifeTax += userDataBO.bet_chip;
                    }
                    chipManager.TakeChip(playerData.chairNumber, chip, lifeTax);
                    chairManager.ShowPopupReceiveChip(playerData.chairNumber, lifeTax, isDouble);
                }
                else if (lifeTax == 0)
                {
                    chipManager.TakeChip(playerData.chairNumber, chip, userDataBO.bet_chip);
                    chairManager.ShowPopupReceiveChip(playerData.chairNumber, lifeTax, isDouble);
                }
                else if (lifeTax < 0)
                {
                    if (userDataBO.receive_chip_tax != 0)
                    {
                        lifeTax = userDataBO.receive_chip_tax;
                    }
                    tablePlay += Mathf.Abs(userDataBO.receive_chip);
                    chairManager.ShowPopupReceiveChip(playerData.chairNumber, lifeTax, isDouble);
                }
            }

            // Banners show only for a non-dealer. A non-winner with lifeTax 0 sees draw; any other
            // non-winner sees lose.
            if (playerData.uid == GM.Me.uid && chairManager.DealerChairNumber != chairManager.MyChairNumber)
            {
                playerData.isMe = true;
                myPlayer = playerData;

                if (userDataBO.isWin == 1)
                {
                    StartCoroutine(ShowWin());
                }
                else
                {
                    if (lifeTax == 0)
                    {
                        StartCoroutine(ShowDraw());
                    }
                    else
                    {
                        StartCoroutine(ShowLose());
                    }
                }
            }

            playerDatas.Add(playerData);
            UpdateWalletPlayerData(playerData);
        }

        // All final hands are set before OpenAllCard, so every card is turned with its result
        // data.
        cardManager.SetPlayersCard(playerDatas);
        chairManager.UpdateBuyin(playerDatas);
        chairManager.RefreshStatus(playerDatas);

        // card should open
        cardManager.OpenAllCard();

        // The summary panel shows only for the dealer, using tax_percent from the dealer's own
        // entry in the loop.
        if (chairManager.DealerChairNumber == chairManager.MyChairNumber)
        {
            // dealer result
            uiResultPanel.ShowDealerResult(tablePlay, tempWinLife, winLife, tax_percent, doubleLife);
        }
        chairManager.ShowWinner(winPlayerDatas);

        // Fresh wallet data lets OnGetMyUserData catch a level rise while phaseTable is still
        // GAME_RESULT.
        CM.GetMyUserData();


        ClearGame();
    }

    /// <summary>
    /// Starts the round cleanup: hides the auto-draw hint, removes the centre pile, returns cards
    /// to the deck and gathers chips. EndRound clears results and hands four seconds later.
    /// </summary>
    void ClearGame()
    {
        FENRARIXHelper.SetActive(uiAutoDrawCard, false);
        // delete chip
        chipManager.RemoveCenterChip();
        cardManager.BackToDesk();

        // chip center
        chipManager.HideGambleTab();

        chipManager.MoveAllToCenter();

        // wait for create chip
        StartCoroutine(EndRound());
    }

    /// <summary>
    /// Resets the popup's scale to one, activates it and fires its "show" trigger; the other popups
    /// follow the same pattern.
    /// </summary>
    void PopupBet()
    {
        bet_animevnt.transform.localScale = new Vector3(1, 1, 1);
        bet_animevnt.gameObject.SetActive(true);
        bet_animevnt.PlayWithTrigger("show");
    }

    void PopupBecomeDealer()
    {
        becomeDealer_animevent.transform.localScale = new Vector3(1, 1, 1);
        becomeDealer_animevent.gameObject.SetActive(true);
        becomeDealer_animevent.PlayWithTrigger("show");
    }

    /// <summary>
    /// Waits 2.5 seconds, longer than the 1-second delay of the result banners, so the level-up
    /// appears after them.
    /// </summary>
    IEnumerator PopupLevelUp()
    {
        yield return new WaitForSeconds(2.5f);

        levelUp_animevnt.transform.localScale = new Vector3(1, 1, 1);
        levelUp_animevnt.gameObject.SetActive(true);
        levelUp_animevnt.PlayWithTrigger("show");
    }

    /// <summary>
    /// Starts one second after the result, the same delay as the lose and draw banners.
    /// </summary>
    IEnumerator ShowWin()
    {
        yield return new WaitForSeconds(1.0f);

        win_animevnt.gameObject.SetActive(true);
        win_animevnt.PlayWithTrigger("show");

        FENRARIXSoundManager.Instance.PlaySFX("SFX_player win");
    }

    IEnumerator ShowLose()
    {
        yield return new WaitForSeconds(1.0f);

        lose_animevnt.gameObject.SetActive(true);
        lose_animevnt.PlayWithTrigger("show");

        FENRARIXSoundManager.Instance.PlaySFX("SFX_player lose");
    }

    IEnumerator ShowDraw()
    {
        yield return new WaitForSeconds(1.0f);
        draw_animevnt.gameObject.SetActive(true);
        draw_animevnt.PlayWithTrigger("show");
    }

    public void OpenTutorial()
    {
        if (!UI_Tutorial.isOpen)
        {
            UI_Tutorial.OpenPage();
        }
    }

    /// <summary>
    /// Replaces each of GM.Me's equipped items with the shop entry of the same id, and copies the
    /// shop's name, type, price, asset and description into inventory entries with that id. It
    /// reads GM.Shop and GM.Inventory directly.
    /// </summary>
    private void UpdateInventory(List<ItemBO> shop, List<ItemBO> inventory)
    {
        foreach (ItemBO item_bo in GM.Shop)
        {
            if (GM.Me.charm_equip != null)
            {
                if (GM.Me.charm_equip.item_id == item_bo.item_id)
                {
                    GM.Me.charm_equip = item_bo;
                }
            }

            if (GM.Me.seat_equip != null)
            {
                if (GM.Me.seat_equip.item_id == item_bo.item_id)
                {
                    GM.Me.seat_equip = item_bo;
                }
            }

            if (GM.Me.special_label_equip != null)
            {
                if (GM.Me.special_label_equip.item_id == item_bo.item_id)
                {
                    GM.Me.special_label_equip = item_bo;
                }
            }

            if (GM.Me.chip_equip != null)
            {
                if (GM.Me.chip_equip.item_id == item_bo.item_id)
                {
                    GM.Me.chip_equip = item_bo;
                }
            }

            foreach (ItemBO itemInventory in GM.Inventory)
            {
                if (itemInventory.item_id == item_bo.item_id)
                {
                    itemInventory.name = item_bo.name;
                    itemInventory.type = item_bo.type;
                    itemInventory.price_type = item_bo.price_type;
                    itemInventory.price = item_bo.price;
                    itemInventory.asset_name = item_bo.asset_name;
                    itemInventory.description = item_bo.description;

                }
            }
        }
    }
    #region Transition
    /// <summary>
    /// Starts the return to the lobby. It shows the loading page, sets GM.isConnectingLobby so
    /// OnRoomDisconnected connects to the lobby server, and drops the room; the scene changes
    /// later, in OnLobbyLoginSuccess.
    /// </summary>
    void GoBackToLobby()
    {
        UI_LoadingPage.OpenPage(false);

        GM.isConnectingLobby = true;

        Disconnect();
    }

    /// <summary>
    /// Disconnects only while the room is connected; otherwise does nothing.
    /// </summary>
    public void Disconnect()

    {
        if (CM.IsRoomConnected)
        {
            CM.DisconnectRoom();
        }
    }
    #endregion
    #region UI 

    /// <summary>
    /// true pops the hint in from scale zero after the delay; false shrinks it to zero and
    /// deactivates it when the tween ends. The show path stops running tweens first, so a hide
    /// still in progress cannot complete and deactivate the newly shown hint.
    /// </summary>
    private void EnableUIAutoDrawText(bool _enabled, float delay = 0.0f)
    {
        Hashtable uiTime = new Hashtable();

        if (_enabled)
        {
            isAutoDrawedCard = true;
            FENRARIXHelper.SetActive(uiAutoDrawCard, true);
            uiAutoDrawCard.transform.localScale = Vector3.zero;
            iTween.Stop(uiAutoDrawCard);

            uiTime.Clear();
            uiTime.Add("scale", Vector3.one);
            uiTime.Add("easetype", iTween.EaseType.easeOutBack);
            uiTime.Add("time", 0.3f);
            uiTime.Add("delay", delay);
            uiTime.Add("islocal", true);

            iTween.ScaleTo(uiAutoDrawCard, uiTime);
        }
        else
        {
            isAutoDrawedCard = false;

            FENRARIXHelper.SetActive(uiAutoDrawCard, true);
            uiAutoDrawCard.transform.localScale = Vector3.one;

            uiTime.Clear();
            uiTime.Add("scale", Vector3.zero);
            uiTime.Add("easetype", iTween.EaseType.easeOutBack);
            uiTime.Add("time", 0.3f);
            uiTime.Add("delay", delay);
            uiTime.Add("islocal", true);
            uiTime.Add("oncompletetarget", this.gameObject);
            // iTween calls this method by name on this object, so the string must match the method
            // name exactly.
            uiTime.Add("oncomplete", "OnCompleteDisbaleUIAutoDrawText");

            iTween.ScaleTo(uiAutoDrawCard, uiTime);
        }
    }

    private void OnCompleteDisbaleUIAutoDrawText()
    {
        FENRARIXHelper.SetActive(uiAutoDrawCard, false);
    }

    public void EnableUIChoice()
    {
        uiChoice.SetActive(true);
    }

    public void DisableUIChoice()
    {
        uiChoice.SetActive(false);
    }

    /// <summary>
    /// Hides the bet, choice and auto-draw panels.
    /// </summary>
    public void DisableUI()
    {
        uiBet.SetActive(false);
        uiChoice.SetActive(false);
        FENRARIXHelper.SetActive(uiAutoDrawCard, false);
    }

    /// <summary>
    /// Closes the manual panel at its saved position, brings back the manual button and hides the
    /// bet panel. This player's timer is hidden too, but not when MyChairNumber is 0.
    /// </summary>
    void DisableUIBet()
    {
        manualBet_interactive_btn.gameObject.SetActive(true);
        manual_panel.transform.localPosition = new Vector3(m_manual_panel_pos.x, m_manual_panel_pos.y);
        manual_panel.SetActive(false);
        uiBet.SetActive(false);

        if (chairManager.MyChairNumber != 0)
        {
            chairManager.HideTurn(chairManager.MyChairNumber);
        }
    }
    #endregion

    #region Manual
    /// <summary>
    /// Resets the manual bet UI for the current buy-in. If min_bet is at least the buy-in, the only
    /// choice is all in: the default becomes the whole buy-in, the slider locks at 1 and the quick
    /// buttons hide. Otherwise the slider returns to 0.05 and the buttons show. ManageManualBet
    /// then recomputes the amount and labels.
    /// </summary>
    private void UpdateManualBetInterface()
    {
        int temp_visibled_bet = 0;

        if (acceptBet_btn.gameObject.activeSelf)
        {
            acceptBet_btn.gameObject.SetActive(false);
        }

        if (min_bet >= myPlayer.buyin)
        {
            m_current_bet = myPlayer.buyin;

            manual_slide.value = 1.0f;
            manual_slide.interactable = false;
            manualBet1_btn.gameObject.SetActive(false);
            manualBet2_btn.gameObject.SetActive(false);
            manualBet3_btn.gameObject.SetActive(false);
            manualBet4_btn.gameObject.SetActive(false);
        }
        else
        {
            manual_slide.value = 0.05f;
            manual_slide.interactable = true;
            manualBet1_btn.gameObject.SetActive(true);
            manualBet2_btn.gameObject.SetActive(true);
            manualBet3_btn.gameObject.SetActive(true);
            manualBet4_btn.gameObject.SetActive(true);
        }
        ManageManualBet();
    }

    /// <summary>
    /// Turns the slider value into a bet. myChip is the buy-in capped at max_bet. The slider snaps
    /// to the first stop at or above its value whose share of myChip reaches min_bet, and
    /// m_manual_bet becomes that share. E.g. myChip 10000, min_bet 1000, slider at 0.05: 500 is too
    /// small, so it snaps to 0.10 for 1000. Returns the amount, so the quick buttons can send it
    /// directly.
    /// </summary>
    int ManageManualBet()
    {
        long myChip = 0;
        long tempChip = 0;
        long maxPer = 0;
        int tempTxt = 0;

        if (myPlayer != null)
        {
            if (myPlayer.buyin <= max_bet)
            {
                myChip = myPlayer.buyin;
            }
            else
            {
                myChip = max_bet;
            }

            for(int i = 0; i < m_rateBetList.Count; i++)
            {
                if (manual_slide.value <= m_rateBetList[i])
                {
                    maxPer = (long)(m_rateBetList[i] * 100);
                    tempChip = (maxPer * myChip) / 100;

                    if(min_bet <= tempChip)
                    {
                        manual_slide.value = m_rateBetList[i];
                        maxPer = Mathf.FloorToInt(m_rateBetList[i] * 100);
                        m_manual_bet = (int)((maxPer * myChip) / 100);
                        break;
                    }
                }
            }

            // When no stop reached min_bet, m_manual_bet keeps its previous value, and a value of
            // 0 or less falls back to min_bet.
            if (m_manual_bet <= 0)
            {
                m_manual_bet = min_bet;
            }


            // The quick-button labels are 25, 50, 75 and 100 percent of myChip, e.g. 2500, 5000,
            // 7500 and 10000 for 10000, each passed through SimplyRoundUp with 2 before
            // formatting.
            tempTxt = (int)((25 * myChip) / 100);
            manualBet1_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(FENRARIXHelper.SimplyRoundUp(tempTxt,2), true);
            tempTxt = (int)((50 * myChip) / 100);
            manualBet2_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(FENRARIXHelper.SimplyRoundUp(tempTxt, 2), true);
            tempTxt = (int)((75 * myChip) / 100);
            manualBet3_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(FENRARIXHelper.SimplyRoundUp(tempTxt, 2), true);
            tempTxt = (int)((100 * myChip) / 100);
            manualBet4_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(FENRARIXHelper.SimplyRoundUp(tempTxt, 2), true);

            // At 100 percent the exact share is kept and the full-bet effects appear, with the
            // sound playing only when they first switch on. Below that the amount is rounded with
            // SimplyRoundUp and the effects hidden.
            if (maxPer == 100) 
            {
                if (manual_fullbet_obj != null)
                {
                    if (!manual_fullbet_obj.activeSelf)
                    {
                        manual_fullbet_obj.SetActive(true);
                        FENRARIXSoundManager.Instance.PlaySFX("SFX_spin table win");
                    }
                }

                if (manual_fullbet_particle != null)
                {
                    if(!manual_fullbet_particle.activeSelf)
                    {
                        manual_fullbet_particle.SetActive(true);
                    }
                }
            }
            else
            {
                m_manual_bet = FENRARIXHelper.SimplyRoundUp(m_manual_bet,2);
                if (manual_fullbet_obj != null)
                {
                    if (manual_fullbet_obj.activeSelf)
                    {
                        manual_fullbet_obj.SetActive(false);
                    }
                }

                if (manual_fullbet_particle != null)
                {
                    if (manual_fullbet_particle.activeSelf)
                    {
                        manual_fullbet_particle.SetActive(false);
                    }
                }
            }

            // Passes the snapped slider value to the chip display.
            chipManager.SlideManualBet(manual_slide.value);
            manualTotalBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(FENRARIXHelper.SimplyRoundUp(m_manual_bet,2), true);
        }

        return m_manual_bet;
    }
    #endregion

    #region RequestService
    /// <summary>
    /// TESTING mode seats a test player right away. In NORMAL mode the chair is stored. Without
    /// fresh user data, isOpeningBuyin is set and the data requested, and OnGetMyUserData calls
    /// back here; with fresh data, the buy-in dialog opens with the wallet and room limits.
    /// </summary>
    public void RequestBuyin(int chairNumber)
    {
        if (GM.runMode == GameManager.RunModeType.TESTING)
        {
            OnTestSit(chairNumber);
        }
        else if (GM.runMode == GameManager.RunModeType.NORMAL)
        {
            m_current_chair_number = chairNumber;

            if (!GM.haveUpdateUserData)
            {
                isOpeningBuyin = true;
                CM.GetMyUserData();
            }
            else
            {
                uiBuyin.SetBuyin(GM.Me.currentChip, min_buyin, max_buyin);
                uiBuyin.Open();

                isOpeningBuyin = false;
                GM.haveUpdateUserData = true;
            }
        }
    }

    /// <summary>
    /// Tabs 1 and 2 behave the same. This player's uid requests their own data, answered by
    /// OnGetMyUserProfile; any other uid requests that user, answered by OnGetUserProfile. Any
    /// other tab value sends nothing.
    /// </summary>
    public void RequestProfile(int select_tab_profile, int uid)
    {
        m_select_tab_profile = select_tab_profile;

        if (m_select_tab_profile == 1)
        {
            if (uid == GM.Me.uid)
            {
                isRequestMyProfile = true;
                CM.GetMyUserData();
            }
            else
            {
                isRequestProfile = true;
                CM.GetUserData(uid);
            }
        }
        else if (m_select_tab_profile == 2)
        {
            if (uid == GM.Me.uid)
            {
                isRequestMyProfile = true;
                CM.GetMyUserData();
            }
            else
            {
                isRequestProfile = true;
                CM.GetUserData(uid);
            }
        }
    }

    /// <summary>
    /// Sends the stored chair and the dialog's chosen buy-in; OnMeSitted handles the reply.
    /// </summary>
    private void RequestSit()
    {
        CM.Sit(m_current_chair_number, uiBuyin.CurrentBuyin);
    }

    /// <summary>
    /// item_id 0 is ignored. If a pending auto-buy has the same condition, the purchase is sent as
    /// an auto-buy and the context is used up. Any other case is an ordinary item purchase that
    /// leaves the pending context in place.
    /// </summary>
    public void RequestBuy(AutoBuyBO.ConditionType condition_type, CurrencyType currency_type, int item_id)
    {
        int dpd_condition_type = (int)condition_type;
        int dpd_currency_type = (int)currency_type;

        if (item_id == 0) return;

        if (m_autoBuyBO != null)
        {
            if (m_autoBuyBO.condition_type == dpd_condition_type)
            {
                CM.SendRequestAutoBuy(dpd_condition_type, dpd_currency_type, item_id, string.Empty);
                m_autoBuyBO = null;
            }
            else
            {
                CM.BuyItem(item_id);
            }
        }
        else
        {
            CM.BuyItem(item_id);
        }
    }
    #endregion

    /// <summary>
    /// Unregisters the lobby-login, Facebook-logout, connection-lost and leave-timeout handlers,
    /// the room events through RemoveAllRoomEvent, and the my-user-data and alert handlers. The
    /// exit paths here call it before changing scene.
    /// </summary>
    private void ClearAllEvent()
    {
		CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);
        CNM.RemoveFacebookLogoutHandle(OnFacebookLogoutHandle);
        CNM.RemoveInternetConnectionLost(OnInternetConnectionLost);
        CNM.RemoveLeaveTimeout(OnLeaveTimeout);
        CM.RemoveAllRoomEvent();

        CM.RemoveGetMyUserData(OnGetMyUserData);
        CM.RemoveAlertEvent(OnAlertNotification);
    }

    #region UI events

    /// <summary>
    /// Slider callback. Snapping the value inside ManageManualBet can raise this event once more
    /// with the snapped value.
    /// </summary>
    public void OnSlideManualBetChange()
    {

        ManageManualBet();
    }

    public void OnBeginDragManualBet()
    {
        FENRARIXSoundManager.Instance.PlayReuseSFX("SFX_chip gathering");
    }

    /// <summary>
    /// In TESTING mode the player stands up locally at once. Otherwise a stand request goes to the
    /// server. Between rounds the stand marker shows with its second flag; during a round it shows
    /// only for a playing seat. The request is sent even when isStanding was already set, and
    /// OnMeStandUp applies the reply.
    /// </summary>
    public void OnClickStand()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        if (chairManager.AmSitting)
        { 
            if (GameManager.Instance.runMode == GameManager.RunModeType.TESTING)
            {
                chairManager.MeStand();

                /// hide all script on chip 
                chairManager.HideScores();
                cardManager.HideAllCard();
                cardManager.ChangePositionCard();

                chipManager.HideAllChip();
                chipManager.ClearAllChip();
                chipManager.HideGambleTab();
                chipManager.ChangePosition();
            }
            else
            {
                if (chairManager.AmSitting)
                {
                    if (!isStanding)
                    {
                        if(phaseTable == StateGameType.INIT_GAME_START ||
                            phaseTable == StateGameType.WAIT_PLAYER ||
                            phaseTable == StateGameType.WAIT_GAME_START ||
                            phaseTable == StateGameType.END )
                        {
                            uiMenuOption.ActivateStand(true,true);
                            isStanding = true;
                        }
                        else
                        {
                            if (myPlayer.isPlay == true)
                            {
                                uiMenuOption.ActivateStand(true);
                                isStanding = true;
                            }
                        }
                    }
                    CM.StandUp();
                }
            }
        }
    }

    /// <summary>
    /// Toggles a lobby request, with isClicking guarding against re-entry. A new request while not
    /// seated, or while seated between rounds, is carried out by ProcessChangeLobby on the next
    /// frame. During a round, a playing seat gets a notice and a pending marker, and a non-playing
    /// seat leaves at once. A second click cancels a pending request.
    /// </summary>
    public void OnLobbyClicked()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isClicking)
        {
            isClicking = true;

            if (!isGoingToLobby)
            {
                isGoingToLobby = true;

                if(chairManager.AmSitting)
                {
                    if (phaseTable == StateGameType.INIT_GAME_START ||
                       phaseTable == StateGameType.WAIT_PLAYER ||
                       phaseTable == StateGameType.WAIT_GAME_START ||
                       phaseTable == StateGameType.END)
                    {
                    }
                    else
                    {
                        if (myPlayer.isPlay == true)
                        {
                            AlertManager.Instance.ShowTopNotification(TextManager.GetText(MessageData.KEY_PREPARE_CHANGE_LOBBY_MSG), 3.0f);
                            uiMenuOption.ActivateGoToLobby(true);
                        }
                        else
                        {
                            isGoingToLobby = false;
                            GoBackToLobby();
                        }
                    }
                }

            }
            else
            {
                isGoingToLobby = false;

                uiMenuOption.ActivateGoToLobby(false);
            }

            isClicking = false;
        }
    }

    /// <summary>
    /// Sends the default bet once per round. The buy-in is reduced locally right away, and
    /// isMeSuccessGamble blocks further bets until PhaseStartGame re-arms them.
    /// </summary>
    public void OnClickDefualtBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isMeSuccessGamble)
        {
            myPlayer.buyin -= m_current_bet;
            chairManager.HideTurn(chairManager.MyChairNumber);
            isMeSuccessGamble = true;

            CM.BetChip(m_current_bet);
            DisableUIBet();
        }
    }

    /// <summary>
    /// Like the default bet, but also makes the double the next round's default.
    /// </summary>
    public void OnClickDoubleBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        if (!isMeSuccessGamble)
        {
            m_current_bet = m_double_bet;

            myPlayer.buyin -= m_double_bet;
            chairManager.HideTurn(chairManager.MyChairNumber);
            isMeSuccessGamble = true;

            CM.BetChip(m_double_bet);
            DisableUIBet();
        }
    }

    /// <summary>
    /// Opens the manual panel with a tap-outside blocker. The panel slides in from 300 units right
    /// of its saved position over 0.3 seconds.
    /// </summary>
    public void OnClickManualBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        manualBet_close_wall_area_btn.gameObject.SetActive(true);
        manual_fullbet_particle.SetActive(false);
        manualBet_interactive_btn.gameObject.SetActive(false);
        manual_panel.transform.localPosition = new Vector3(m_manual_panel_pos.x, m_manual_panel_pos.y);
        manual_panel.SetActive(true);
        acceptBet_btn.gameObject.SetActive(true);

        Hashtable uiTime = new Hashtable();

        uiTime.Add("x", m_manual_panel_pos.x + 300.0f);
        uiTime.Add("isLocal", true);
        uiTime.Add("easeType", iTween.EaseType.easeOutBack);
        uiTime.Add("time", 0.3);
        iTween.MoveFrom(manual_panel.gameObject, uiTime);
    }

    /// <summary>
    /// Slides the panel out to 300 units right of its saved position and removes the blocker. The
    /// panel stays active off to the side until DisableUIBet hides it.
    /// </summary>
    public void OnClickedManualCloseAreaButton()
    {
        manualBet_close_wall_area_btn.gameObject.SetActive(false);
        manual_fullbet_particle.SetActive(false);
        manualBet_interactive_btn.gameObject.SetActive(true);
        manual_panel.SetActive(true);
        acceptBet_btn.gameObject.SetActive(false);


        manual_panel.transform.localPosition = new Vector3(m_manual_panel_pos.x, m_manual_panel_pos.y);

        Hashtable uiTime = new Hashtable();

        uiTime.Add("x", m_manual_panel_pos.x + 300.0f);
        uiTime.Add("isLocal", true);
        uiTime.Add("easeType", iTween.EaseType.easeOutBack);
        uiTime.Add("time", 0.3);
        iTween.MoveTo(manual_panel.gameObject, uiTime);
    }

    /// <summary>
    /// The quick buttons set the slider to a fixed share and send whatever ManageManualBet snaps it
    /// to. That can be more than the share when the share is below min_bet.
    /// </summary>
    public void OnClick25PercentageBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isMeSuccessGamble)
        {
            manual_slide.value = 0.25f;
            CM.BetChip(ManageManualBet());
            DisableUIBet();
            isMeSuccessGamble = true;
        }
    }

    public void OnClick50PercentageBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isMeSuccessGamble)
        {
            manual_slide.value = 0.5f;
            CM.BetChip(ManageManualBet());
            DisableUIBet();
            isMeSuccessGamble = true;
        }
    }

    public void OnClick75PercentageBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isMeSuccessGamble)
        {
            manual_slide.value = 0.75f;
            CM.BetChip(ManageManualBet());
            DisableUIBet();
            isMeSuccessGamble = true;
        }
    }

    public void OnClick100PercentageBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isMeSuccessGamble)
        {
            manual_slide.value = 1.0f;
            CM.BetChip(ManageManualBet());
            DisableUIBet();
            isMeSuccessGamble = true;
        }
    }

    /// <summary>
    /// Closes the choice panel and this player's timer before asking for a card; OnSecondDraw
    /// delivers it.
    /// </summary>
    public void OnClickDrawCard()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        uiChoice.SetActive(false);
        chairManager.HideTurn(myPlayer.chairNumber);
        CM.DrawCard();
    }

    /// <summary>
    /// Closes the choice panel and this player's timer before passing the turn.
    /// </summary>
    public void OnClickPass()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        uiChoice.SetActive(false);
        chairManager.HideTurn(myPlayer.chairNumber);
        CM.PassTurn();
    }

    /// <summary>
    /// Sends the slider amount and makes it the next round's default.
    /// </summary>
    public void OnClickAcceptBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        if (!isMeSuccessGamble)
        {
            chairManager.HideTurn(chairManager.MyChairNumber);
            isMeSuccessGamble = true;
            CM.BetChip(m_manual_bet);
            m_current_bet = m_manual_bet;
            DisableUIBet();
        }
    }    

    /// <summary>
    /// Closes the dialog and sends the sit request with the chosen buy-in.
    /// </summary>
    public void OnClickAcceptBuyin()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        uiBuyin.Close();

        RequestSit();
    }

    public void OnClickCancelBuyin()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

        uiBuyin.Close();
    }
    #endregion

    /// <summary>
    /// Four seconds after the result, hides chair results and clears the cards of every listed
    /// player.
    /// </summary>
    IEnumerator EndRound()
    {
        yield return new WaitForSeconds(4.0f);

        chairManager.HideResult();
        cardManager.ClearPlayerCard(m_playerDataList);
    }

    #region Debug
    /// <summary>
    /// Feeds PhaseResult a two-seat result with this player as uid 2 at chair 2, who bet 100 and
    /// won 1000 (950 after tax). When chair 2 is not the dealer, that takes 1050 and shows the win
    /// banner.
    /// </summary>
    public void TestResult()
    {
        GM.Me.uid = 2;

        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        UserDataBO userDataBO = new UserDataBO();
        CardBO cardBo = new CardBO();

        gameRoomDataBO.room_id = 1001;
        gameRoomDataBO.seat_length = 2;
        gameRoomDataBO.game_state = 8;

        gameRoomDataBO.userDatas = new List<UserDataBO>();

        /// cost 1000 +1000
        userDataBO = new UserDataBO();
        userDataBO.seat_position = 0;
        userDataBO.is_me = 0;
        userDataBO.uid = 1;
        userDataBO.bet_chip = 0;
        userDataBO.receive_chip = 0;
        userDataBO.receive_chip_tax = 0;
        userDataBO.buy_in_chip = 1000;
        userDataBO.isWin = 0;

        userDataBO.handcard = new HandCardBO();
        userDataBO.handcard.card_length = 2;
        userDataBO.handcard.score_point = 5;
        userDataBO.handcard.suit_point = 1;
        userDataBO.handcard.double_reward = 1;
        userDataBO.handcard.type = 1;

        userDataBO.handcard.cardsBO = new List<CardBO>();

        cardBo = new CardBO();
        cardBo.card_id = 1;
        cardBo.card_suit = 1;
        cardBo.name = "A";
        userDataBO.handcard.cardsBO.Add(cardBo);

        cardBo = new CardBO();
        cardBo.card_id = 4;
        cardBo.card_suit = 1;
        cardBo.name = "4";
        userDataBO.handcard.cardsBO.Add(cardBo);

        gameRoomDataBO.userDatas.Add(userDataBO);

        userDataBO = new UserDataBO();
        userDataBO.seat_position = 1;
        userDataBO.uid = 2;
        userDataBO.is_me = 1;
        userDataBO.bet_chip = 100;
        userDataBO.receive_chip = 1000;
        userDataBO.receive_chip_tax = 950;
        userDataBO.buy_in_chip = 1000;
        userDataBO.isWin = 1;

        userDataBO.handcard = new HandCardBO();
        userDataBO.handcard.card_length = 2;
        userDataBO.handcard.score_point = 5;
        userDataBO.handcard.suit_point = 1;
        userDataBO.handcard.double_reward = 1;
        userDataBO.handcard.type = 1;

        userDataBO.handcard.cardsBO = new List<CardBO>();

        cardBo = new CardBO();
        cardBo.card_id = 1;
        cardBo.card_suit = 1;
        cardBo.name = "A";
        userDataBO.handcard.cardsBO.Add(cardBo);

        cardBo = new CardBO();
        cardBo.card_id = 4;
        cardBo.card_suit = 1;
        cardBo.name = "4";
        userDataBO.handcard.cardsBO.Add(cardBo);

        gameRoomDataBO.userDatas.Add(userDataBO);

        PhaseResult(gameRoomDataBO);
    }

    /// <summary>
    /// Sets up a 10000-chip tester and refreshes the manual bet UI.
    /// </summary>
    private void TestInitBetSlider()
    {
        myPlayer = new PlayerData();
        myPlayer.name = "tester";
        myPlayer.buyin = 10000;

        UpdateManualBetInterface();
    }

    /// <summary>
    /// Seats four bots with chair 1 as dealer, shows the deck and replays chips. The dealer's
    /// receive_chip of 1000 makes it take chips, and the bots with zero take none.
    /// </summary>
    public void TestInitPlayer()
    {

        GM.inLobby = false;
        GM.inRoomGamePlay = true;

        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData test_player = new PlayerData();

        Card card;

        /** player 1  */
        test_player.uid = 1;
        test_player.name = "bot1";
        test_player.buyin = 11000;
        test_player.isDealer = true;
        test_player.chairNumber = 1;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        // 8, 10
        card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
        test_player.cards.Add(card);

		test_player.special_label_equip = new ItemBO();
		test_player.special_label_equip.item_id = 40;
		test_player.special_label_equip.asset_name = "label_1";

        test_player.receive_chip = 1000;

        playerDataList.Add(test_player);


        /** player 2 */
        test_player = new PlayerData();
        test_player.uid = 2;
        test_player.name = "bot2";
        test_player.buyin = 12000;
        test_player.chairNumber = 2;
        test_player.cost = 1200;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        // 8, 10
        card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
        test_player.cards.Add(card);
		test_player.special_label_equip = new ItemBO();
		test_player.special_label_equip.item_id = 41;
		test_player.special_label_equip.asset_name = "label_2";
        playerDataList.Add(test_player);


        /** player 3 */
        test_player = new PlayerData();
        test_player.uid = 3;
        test_player.isMe = false;
        test_player.name = "bot3";
        test_player.buyin = 12000;
        test_player.chairNumber = 3;
        test_player.cost = 1200;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        // 8, 10
        card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
        test_player.cards.Add(card);
		test_player.special_label_equip = new ItemBO();
		test_player.special_label_equip.item_id = 41;
		test_player.special_label_equip.asset_name = "label_1";
        playerDataList.Add(test_player);

        /** player 4 */
        test_player = new PlayerData();
        test_player.uid = 4;
        test_player.isMe = false;
        test_player.name = "bot4";
        test_player.buyin = 12000;
        test_player.chairNumber = 4;
        test_player.cost = 1200;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        // 8, 10
        card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
        test_player.cards.Add(card);
		test_player.special_label_equip = new ItemBO();
		test_player.special_label_equip.item_id = 41;
		test_player.special_label_equip.asset_name = "label_1";
        playerDataList.Add(test_player);

        chairManager.UpdateChair(playerDataList);
        chairManager.UpdateDealer(1);
        chairManager.PopupDealer();

        List<Chair> sittingChairs = chairManager.GetChairsSitting();

        int initialScore = chairManager.chairsMember[0].chair.CurrentChairPointer;
        chairManager.UpdateDealer(initialScore);

        //cardDeal
        cardManager.ShowDesk(initialScore);

        // chip
        foreach (PlayerData player in playerDataList)
        {
            if (player.chairNumber == chairManager.DealerChairNumber)
            {
                if (player.receive_chip < 0)
                {
                    chipManager.LoseChip(player.chairNumber);
                }
                else if (player.receive_chip > 0)
                {
                    chipManager.TakeChip(player.chairNumber, player.chip_equip, player.receive_chip);
                }
            }
            else
            {
                if (player.receive_chip > 0)
                {
                    chipManager.TakeChip(player.chairNumber, player.chip_equip, player.receive_chip);
                }
            }
        }
    }


    /// <summary>
    /// TESTING-mode sit: seats a 10000-chip tester at the given chair with room limits of 500 to
    /// 20000, and hides leftover cards, chips and scores.
    /// </summary>
    public void OnTestSit(int chairNumber)
    {
        PlayerData test_player = new PlayerData();

        /** player 1  */
        test_player.uid = 10;
        test_player.name = "test_name";
        test_player.currentChip = 10000;

        test_player.isMe = true;
        test_player.buyin = 10000;
        test_player.cost = 1000;
        test_player.chairNumber = chairNumber;

        myPlayer = test_player;

        GM.Me.currentChip = myPlayer.currentChip;
        GM.Me.buyin = myPlayer.buyin;

        min_buyin = 500;
        max_buyin = 20000;

        chairManager.SitChair(test_player, true);

        /// hide all script on chip 
        cardManager.HideAllCard();
        cardManager.ChangePositionCard();

        chipManager.HideAllChip();
        chipManager.ClearAllChip();
        chipManager.HideGambleTab();

        // hide score;
        chairManager.HideScores();

        // Grid Position
        chairManager.GetChairsSitting();
    }

    /// <summary>
    /// Seats the tester at chair 4 and places an all-in bet of 2500 with a sample chip item.
    /// </summary>
    public void OnClickChip()
    {
        PlayerData test_player = new PlayerData();

        // set my data
        test_player.uid = 10;
        test_player.name = "test_name";
        test_player.currentChip = 10000;

        test_player.isMe = true;
        test_player.buyin = 10000;
        test_player.cost = 1000;
        test_player.chairNumber = 4;

        myPlayer = test_player;

        GM.Me.currentChip = myPlayer.currentChip;
        GM.Me.buyin = myPlayer.buyin;

        min_buyin = 500;
        max_buyin = 20000;
        
        chairManager.SitChair(test_player, true);

        ItemBO item_test = new ItemBO();
        item_test.item_id = 50;
        item_test.asset_name = "chip_2";
        item_test.description = "ชิพสีทอง";
        item_test.type = "CHIP";
        item_test.amount = 1;
        item_test.price_type = "CHIP";
        item_test.price = 10;

        chipManager.BetChip(chairManager.MyChairNumber,item_test,2500,true);
    }

    public void OnClickChipToCenter()
    {
        chipManager.MoveAllToCenter();
    }

    public void OnClickTestReturnChip()
    {
        chipManager.ReturnChip(chairManager.MyChairNumber);
    }

    public void OnClickTestDealerLoseChip()
    {
        chipManager.LoseChip(5000000);
    }

    public void OnClickTestDelerTakeChip()
    {
        chipManager.TakeChip(1, new ItemBO(), 500);
    }

    /// <summary>
    /// Gives this player's chair a 5000000 take with a sample chip item.
    /// </summary>
    public void OnClickTestGotChip()
    {
        ItemBO itemTest = new ItemBO();
        itemTest.item_id = 42;
        itemTest.is_available = true;
        itemTest.amount = 1;
        itemTest.asset_name = "chip_1";
        itemTest.price_type = "CHIP";
        itemTest.price = 100;
        chipManager.TakeChip(chairManager.MyChairNumber, itemTest, 5000000);
    }

    /* player */
    public void OnClickPlayerTestPok()
    {
        // Deals seven test seats, four of them with hands, then sets and opens every hand.
        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData test_player = new PlayerData();

        /** player 1  */
        test_player.uid = 1;
        test_player.name = "bot1";
        test_player.buyin = 11000;
        test_player.chairNumber = 1;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 0;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(1);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        Card card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 2);
        test_player.cards.Add(card);

        playerDataList.Add(test_player);

        /** player 2 */
        test_player = new PlayerData();
        test_player.uid = 2;
        test_player.name = "bot2";
        test_player.buyin = 12000;
        test_player.chairNumber = 2;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        card = new Card(5, CardManager.GetCardName(5, 1), CardManager.GetCardPoint(5), 1);
        test_player.cards.Add(card);
        card = new Card(3, CardManager.GetCardName(3, 1), CardManager.GetCardPoint(3), 2);
        test_player.cards.Add(card);

        playerDataList.Add(test_player);


        /** player 3 */
        test_player = new PlayerData();
        test_player.uid = 3;
        test_player.name = "bot3";
        test_player.buyin = 13000;
        test_player.chairNumber = 3;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        card = new Card(5, CardManager.GetCardName(5, 1), CardManager.GetCardPoint(5), 1);
        test_player.cards.Add(card);
        card = new Card(3, CardManager.GetCardName(3, 1), CardManager.GetCardPoint(3), 2);
        test_player.cards.Add(card);

        playerDataList.Add(test_player);

        /** player 4 */
        test_player = new PlayerData();
        test_player.uid = 10;
        test_player.isMe = true;
        test_player.name = "test_name";
        test_player.buyin = 11000;
        test_player.chairNumber = 4;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 8;
        test_player.scoreCard.suitPoint = 2;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(5);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        // 8, 10
        card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
        test_player.cards.Add(card);

        playerDataList.Add(test_player);

        test_player = new PlayerData();
        test_player.uid = 5;
        test_player.name = "bot4";
        test_player.buyin = 13000;
        test_player.chairNumber = 5;

        test_player.card_length = 2;
        playerDataList.Add(test_player);

        test_player = new PlayerData();
        test_player.uid = 6;
        test_player.name = "bot5";
        test_player.buyin = 13000;
        test_player.chairNumber = 6;

        test_player.card_length = 2;
        playerDataList.Add(test_player);

        test_player = new PlayerData();
        test_player.uid = 7;
        test_player.name = "bot6";
        test_player.buyin = 13000;
        test_player.chairNumber = 7;

        test_player.card_length = 2;
        playerDataList.Add(test_player);

        // check condition for pok hand
        cardManager.DrawFirstRound(playerDataList);

        // open card for any pok cards
        cardManager.SetPlayersCard(playerDataList);
        cardManager.OpenAllCard();


    }
    /// <summary>
    /// Reuses one PlayerData for two seats. It draws chair 1's third card, then rewrites the same
    /// object as this player at chair 4 and draws again, so the list holds that object twice.
    /// </summary>
    public void TestSecondDraw()
    {
        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData test_player = new PlayerData();

        /** player 1  */
        test_player.uid = 1;
        test_player.name = "bot1";
        test_player.buyin = 11000;
        test_player.chairNumber = 1;

        test_player.card_length = 2;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 4;
        test_player.scoreCard.suitPoint = 3;
        test_player.scoreCard.doubleReward = 3;
        test_player.scoreCard.type = CardManager.GetCardResultType(2);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        Card card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(9, CardManager.GetCardName(9, 1), CardManager.GetCardPoint(9), 2);
        test_player.cards.Add(card);
        card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 3);
        test_player.cards.Add(card);

        playerDataList.Add(test_player);

        cardManager.DrawSecondCard(test_player);

        /** player 4 */
        test_player.uid = 10;
        test_player.name = "test_name";
        test_player.buyin = 11000;
        test_player.chairNumber = 4;

        test_player.card_length = 2;
        test_player.isMe = true;
        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 4;
        test_player.scoreCard.suitPoint = 3;
        test_player.scoreCard.doubleReward = 3;
        test_player.scoreCard.type = CardManager.GetCardResultType(2);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);
        test_player.cards = new List<Card>();

        card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        test_player.cards.Add(card);
        card = new Card(9, CardManager.GetCardName(9, 1), CardManager.GetCardPoint(9), 2);
        test_player.cards.Add(card);
        card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 3);
        test_player.cards.Add(card);
        playerDataList.Add(test_player);
        cardManager.DrawSecondCard(test_player);
        // check condition for pok hand
        cardManager.SetPlayersCard(playerDataList);
        cardManager.OpenMyHandCard();
    }

    public void TestOpenCard()
    {
        cardManager.OpenAllCard();
    }

    /// <summary>
    /// Lays out a single test hand on chair 2 through UpdateCardOnHands.
    /// </summary>
    public void OnClickJoinCard()
    {
        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData test_player = new PlayerData();

        /** player 4 */
        test_player.uid = 10;
        test_player.name = "test_name";
        test_player.buyin = 1000;
        test_player.chairNumber = 2;

        test_player.scoreCard = new ScoreCard();
        test_player.scoreCard.chairNumber = test_player.chairNumber;
        test_player.scoreCard.scorePoint = 9;
        test_player.scoreCard.suitPoint = 4;
        test_player.scoreCard.doubleReward = 2;
        test_player.scoreCard.type = CardManager.GetCardResultType(6);
        test_player.scoreCard.name = CardManager.GetScoreCardName(test_player.scoreCard);

        test_player.card_length = 2;
        test_player.cards = new List<Card>();

        Card card = new Card(4, CardManager.GetCardName(4, 1), CardManager.GetCardPoint(4), 1);
        test_player.cards.Add(card);
        card = new Card(5, CardManager.GetCardName(5, 1), CardManager.GetCardPoint(5), 2);
        test_player.cards.Add(card);

        playerDataList.Add(test_player);

        // check condition for pok hand
        cardManager.UpdateCardOnHands(playerDataList);
    }

    /// <summary>
    /// Runs the ClearGame steps at once, plus hiding results, without waiting for EndRound.
    /// </summary>
    public void TestKeepCard()
    {
        chipManager.RemoveCenterChip();
        cardManager.BackToDesk();

        // clear chairs
        chairManager.HideResult();

        // chip center
        chipManager.HideGambleTab();

        // move all
        chipManager.MoveAllToCenter();
    }

    public void TestCreateCenterChip()
    {
        chipManager.CreateChipCenter(3000, true);
    }

    /// <summary>
    /// Shows the dealer summary with sample totals and plays the level-up popup.
    /// </summary>
    public void TestUIResult()
    {
        uiResultPanel.ShowDealerResult(150000, 100000, 50000, 10);
        StartCoroutine(PopupLevelUp());
    }

    /// <summary>
    /// Sets min_bet to 1000000 and the buy-in to budget, so the manual UI can be seen with budgets
    /// on both sides of the minimum. At or below it, the slider locks at all in.
    /// </summary>
    public void TestManaulBetSetup(int budget)
    {
        myPlayer = new PlayerData();
        min_bet = 1000000;
        myPlayer.buyin = budget;

        max_bet = myPlayer.buyin;

        FENRARIXHelper.SetActive(uiBet, true);

        UpdateManualBetInterface();
    }
    #endregion
}

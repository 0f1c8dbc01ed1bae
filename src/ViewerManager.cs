/*
 * Runs the viewer screen of a VJ room. Awake hands handlers for room, queue, follow, purchase and
 * alert events to CM. Those handlers keep the VJ profile, the online flag, the stream and the
 * queue icons in step, and the class slides its UI panels in and out with iTween. Outside the
 * tutorial, Start replays the stored room join and asks for room details, and Update asks again
 * every 30 seconds; the replies set the queue icons only while the viewer is not queuing.
 * isQueuing is set by OnYouGotQueue and is cleared only when the queue-button hide tween finishes.
 * The tutorial registers no handlers, builds its room data locally and drives the same panel and
 * queue methods from tutorial buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using TMPro;

public class ViewerManager : GameplayManagerBase
{
    [Header("VJ")]
    public Text name_txt;
    public RawImage tutorialVJBackground_img;
    public Texture tutorialVJBackground_tx;

    [Header("Queue button")]
    public GameObject openQueue_icon1;
    public Effect_Scaling openQueue_fx1;
    public GameObject openQueue_icon2;
    public Effect_Scaling openQueue_fx2;
    public GameObject queueButton_particle;
    public GameObject closeQueue_icon;
    public Effect_Scaling closeQueue_fx;
    public GameObject orderQueue_icon;
    public Effect_Scaling orderQueue_fx;
    /// <summary>
    /// Shows the latest queue number pushed by OnUpdateQueue; OrderInQueuing clears it when this
    /// viewer is given a place.
    /// </summary>
    public Effect_TextScolling queue_text_scrolling;
    /// <summary>
    /// Pops up when the queue button is pressed while the queue is closed, and is scaled out again
    /// 3 seconds later by OnHidePopupClosingQueue.
    /// </summary>
    public Effect_Scaling popupClosingQueue;

    [Header("UI VJ Profile")]
    public UIViewVJProfile uiVJProfile;

    [Header("UI Gift")]
    public GameObject giftPanel;
    public GameObject wall_close_gift_btn;
    public TMP_Text current_diamond_txt;
    public UIMenuGift uiMenuGift;

    [Header("UI Menu Option")]
    public UIMenuOption uiMenuOption;

    [Header("Countdown sprite")]
    public Sprite[] countdownSprites;

    [Header("Countdown")]
    public Image countdown_img;

    [Header("Gameplay Leftside")]
    public GameObject chairGroupLeft;

    [Header("Gameplay Rightside")]
    public GameObject chairGroupRight;

    [Header("UI Top : vj player")]
    public GameObject uiTopRight;
    public GameObject follow_btn;
    public GameObject unfollow_btn;

    [Header("UI Bottom")]
    public GameObject uiBottomRight;
    public GameObject uiBottomLeft;
    public GameObject uiQueueBtn;
    public GameObject uiGiftBtn;

    [Header("UI VJ disconnected")]
    public Effect_Scaling vjDisconnected_content;
    public Text vjDisconnected_txt;

    [Header("UI ResultCloseRoom")]
    public UIResultCloseRoom uiResultCloseRoom;

    [Header("Button Like")]
    public AnimatorEvent like_animevnt;

    [Header("Queue Position")]
    public GameObject hideMaskPos;
    public GameObject showMaskPos;

    [Header("Game Camera")]
    public Camera game_camera;

    [Header("Initial Assets")]
    [SerializeField]
    private FacebookShareConfig facebook_Share_Config;

    [SerializeField]
    private Local_Localize_Data local_Localize_Data;

    [Header("Ads position")]
    public Canvas uiCanvas;
    public RectTransform adsPosition;

    [Header("Tutorial Object")]
    public GameObject block_area_button;

    private PlayerChallengeVJManager gameplayManager;
    private TutorialController tutorialController;
    /// <summary>
    /// Created anew on each queue grant in OnYouGotQueue with a count of 1 and
    /// CallbackFinishQueuing; it stays null until the first grant, and OnFinishTweenQueuing checks
    /// for that.
    /// </summary>
    private FENRARIXStateCounter m_queueingState;

    /// <summary>
    /// Guards the bottom-panel tween pair, so repeated hide or show calls do nothing until the
    /// opposite call has run.
    /// </summary>
    private bool isShowBottomPanel = true;
    /// <summary>
    /// Tracks whether the panels were hidden with the show/hide button; JoinPlayGame shows them
    /// again only when this is false.
    /// </summary>
    private bool isUIShowing = true;
    /// <summary>
    /// Last queue number received from OnUpdateQueue or OrderInQueuing; only when it is 0 does
    /// OnFinishTweenQueuing pass the checkpoint that hides the queue button.
    /// </summary>
    private int queueLastest;
    /// <summary>
    /// True for the cooldown started by a queue request; further presses are ignored until
    /// CooldownQueueButton clears it.
    /// </summary>
    private bool isCooldownQueueButton = false;
    /// <summary>
    /// True while a GetVJUserData request is waiting for OnGetVJUserData; while it is set, a second
    /// request is not sent.
    /// </summary>
    private bool isLoadingVJProfile;
    /// <summary>
    /// Set when the user asks to see the profile, so that OnGetVJUserData opens the profile when
    /// the reply arrives, then clears the flag.
    /// </summary>
    private bool isOpeningVJProfile;
    /// <summary>
    /// While true, room-detail replies, queue broadcasts, the offline popup and the comeback popup
    /// leave the queue icons unchanged.
    /// </summary>
    private bool isQueuing;
    private bool isOpenQueue;
    private bool isPlaygame;
    private bool isTweening;
    private bool isFollowing;
    private bool isUIGiftPanelShowing;
    /// <summary>
    /// Static, so it is shared by all instances and keeps its value across scene loads. It starts
    /// true, and the panel tween completions and TutorialPlayGame change it.
    /// </summary>
    private static bool isUIGamePlayShowing = true;
    /// <summary>
    /// One argument table is reused for every iTween call in this class. Each tween clears it
    /// first, so keys such as oncomplete or delay from the last tween do not carry into the next.
    /// </summary>
    private Hashtable ht_tween = new Hashtable();

    private TopDonateManager topDonateManager;
    private VJChairManager chairManager;
    private VJChipManager chipManager;
    private VJCardManager cardManager;
    private StreamingManager streamingManager;

    /// <summary>
    /// Copied from the stored room in Start before OnJoinRoom runs, because OnJoinRoom hands this
    /// value to the streaming manager.
    /// </summary>
    private string streaming_url = string.Empty;
    private RectTransform m_uiCanvasRect = null;
    /// <summary>
    /// Latest auto-buy offer from OnPopupAutoBuy. RequestBuy uses it and clears it when the
    /// condition matches, and CallbackConfirmPopupAutoShop clears it for every condition except
    /// DIAMOND.
    /// </summary>
    private AutoBuyBO m_autoBuyBO;

    #region AD Unity
    private bool isShowingAds = false;
    /// <summary>
    /// 2 × 60 = 120 seconds between ad prompts.
    /// </summary>
    private float ads_delay = 2f * 60f;
    private float m_ads_delay;
    #endregion

    /// <summary>
    /// Seconds between periodic room-detail requests made by ProcessRefreshRoomDetial.
    /// </summary>
    private float time_refresh_room = 30f;
    private float m_time_cooldown_refresh_room;

    private string m_vj_name = "VJ";
    private bool isVJOnline = false;
    /// <summary>
    /// Its uid is set in OnJoinRoom from the room list; OnGetVJUserData replaces the whole object
    /// when the reply is for that uid.
    /// </summary>
    public VJPlayerData m_vjPlayer = new VJPlayerData();
    public bool IsVJOnline { get { return isVJOnline; } }

    #region UI Masked position
    [Header("Mask Position")]
    public GameObject buttomRightMask;
    public GameObject buttomLeftMask;
    public GameObject hideButtomRightMask;
    public GameObject hideButtomLeftMask;
    public GameObject queueButtonMask;
    public GameObject hideQueueButtonMask;
    public GameObject vjNameOnFollowMask;
    public GameObject vjNameOnUnfollowMask;
    public GameObject topRightMask;
    public GameObject hideTopRightMask;
    public GameObject chairLeftGroupMask;
    public GameObject chairRightGroupMask;
    public GameObject hideChairLeftGroupMask;
    public GameObject hideChairRightGroupMask;
    #endregion

    public static bool IsUIGamePlayShowing
    {
        get
        {
            return isUIGamePlayShowing;
        }
    }

    public VJPlayerData VJPlayer
    {
        get
        {
            return m_vjPlayer;
        }
    }

    /// <summary>
    /// Finds the scene managers this class drives, parks the gift panel, arms the refresh timer
    /// and, outside the tutorial, registers every event handler. The handlers must be in place
    /// before Start, which can replay a room join at once.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Each manager is looked up in the scene only when no reference is set already.
        if (chairManager == null) chairManager = GameObject.FindObjectOfType<VJChairManager>();
        if (chipManager == null) chipManager = GameObject.FindObjectOfType<VJChipManager>();
        if (cardManager == null) cardManager = GameObject.FindObjectOfType<VJCardManager>();
        if (gameplayManager == null) gameplayManager = GameObject.FindObjectOfType<PlayerChallengeVJManager>();
        if (streamingManager == null) streamingManager = GameObject.FindObjectOfType<StreamingManager>();
        if (tutorialController == null) tutorialController = GameObject.FindObjectOfType<TutorialController>();
        if (topDonateManager == null) topDonateManager = GameObject.FindObjectOfType<TopDonateManager>();

        if (uiCanvas != null)
        {
            m_uiCanvasRect = uiCanvas.GetComponent<RectTransform>();
        }

        if (AlertManager.Instance != null)
        {
            AlertManager.Instance.UpdateCanvas();
        }

        FENRARIXHelper.SetActive(countdown_img, false);
        // Parks the gift panel at its hidden spot, so the first OpenMenuGift slides it in from
        // there.
        giftPanel.transform.localPosition = hideMaskPos.transform.localPosition;

        // The timer starts at a full interval, so the first periodic refresh comes 30 seconds
        // after the request Start makes itself.
        m_time_cooldown_refresh_room = time_refresh_room;

        // Handlers are registered only outside the tutorial, so tutorial runs get none of these
        // room events.
        if (!GM.inTutorial)
        {
            CM.AddJoinVJRoom(OnJoinRoom);
            CM.AddPopupAutoBuy(OnPopupAutoBuy);
            CM.AddResponseAutoBuyEvent(OnResponseAutoBuy);
            CM.AddGetVJUserData(OnGetVJUserData);
            CM.AddFollowVJ(OnFollowVJ);
            CM.AddGetVJRoomDetail(OnGetVJRoomDetail);
            CM.AddJoinVJRoom(OnJoinVJChallenge);
            CM.AddBroadcastQueueStatus(OnBroadcastQueueStatus);
            CM.AddUpdateQueueVJ(OnUpdateQueue);
            CM.AddYouGotQueue(OnYouGotQueue);
            CM.AddOtherPlayerSitted(OnOtherPlayerSitted);
            CM.AddAlertEvent(OnNotification);
        }
    }


    /// <summary>
    /// Hides all queue icons and both popups, then branches. The live path joins the room and sets
    /// up the screen; the tutorial path parks the bottom panels, blocks buttons and starts the
    /// tutorial after one second.
    /// </summary>
    protected override void Start()
    {
        FENRARIXHelper.SetActive(openQueue_icon1, false);
        FENRARIXHelper.SetActive(openQueue_icon2, false);
        FENRARIXHelper.SetActive(closeQueue_icon, false);
        FENRARIXHelper.SetActive(orderQueue_icon, false);
        FENRARIXHelper.SetActive(vjDisconnected_content.gameObject, false);
        FENRARIXHelper.SetActive(popupClosingQueue.gameObject, false);

        if (!GM.inTutorial)
        {
            base.Start();

            GM.isJoiningVJVeiwRoom = false;
            FENRARIXHelper.SetActive(tutorialVJBackground_img, false);
            uiMenuGift.SetData(GM.Me.uid, GM.Shop);

            // LOCAL run mode makes no requests and does not replay the join.
            if (GM.runMode != GameManager.RunModeType.LOCAL)
            {
                // Call API
                CM.GetVJRoomDetail();

                if (GM.gameplayRoomBO != null)
                {
                    // This must be set before OnJoinRoom, which passes it to the streaming manager
                    // when the VJ is found in a seat.
                    streaming_url = GM.gameplayRoomBO.stream_url;
                    FENRARIXUnityDebug.Log("Set Streaming : " + streaming_url);

                    OnJoinRoom(GM.gameplayRoomBO);
                }

                // COMMANDLINE runs join the queue at once, with no button press.
                if (GM.runMode == GameManager.RunModeType.COMMANDLINE)
                {
                    RequestQueue();
                }
            }

            m_ads_delay = ads_delay;
            
            FENRARIXHelper.SetActive(tutorialVJBackground_img, false);
            LobbyManager.DestroyLobby();
            UI_LoadingPage.ClosePage();
            FENRARIXSoundManager.Instance.StopMusic();

            uiMenuOption.EnableOption();

            if (FirebaseManager.Instance.IsInitialized == true)
            {
                FirebaseManager.Instance.AnalyticsSetCurrentScene(FirebaseAnalyticsDefine.screen_name_viewer, FirebaseAnalyticsDefine.screen_class_default);
            }
        }
        else
        {
            if (LobbyManager.Instance != null)
            {
                FENRARIXHelper.SetActive(LobbyManager.Instance.canvas.gameObject, false);
            }

            uiMenuOption.DisableOption();

            FENRARIXSoundManager.Instance.PlayMusic("Threme2");
            FENRARIXHelper.SetActive(tutorialVJBackground_img, true);
            tutorialVJBackground_img.texture = tutorialVJBackground_tx;
            uiBottomLeft.transform.localPosition = hideButtomLeftMask.transform.localPosition;
            uiBottomRight.transform.localPosition = hideButtomRightMask.transform.localPosition;
            FENRARIXHelper.SetActive(block_area_button, true);
            // Invoke finds the method by its name string, so renaming StartTutorial stops the
            // tutorial from starting, with no compile error.
            Invoke("StartTutorial", 1f);
        }
    }

    private void Update()
    {
        ProcessRefreshRoomDetial();
    }

    /// <summary>
    /// Counts down from time_refresh_room and asks for room details when the count reaches zero or
    /// less, then starts over. At 60 frames per second each frame takes about 0.0167 s off, so 30 s
    /// lasts about 1800 frames, and the request goes out on the frame after the count falls below
    /// zero. The tutorial skips all of this.
    /// </summary>
    private void ProcessRefreshRoomDetial()
    {
        if (!GM.inTutorial)
        {
            if (m_time_cooldown_refresh_room > 0f)
            {
                m_time_cooldown_refresh_room -= Time.deltaTime * 1f;
            }
            else
            {
                m_time_cooldown_refresh_room = time_refresh_room;
                CM.GetVJRoomDetail();
            }
        }
    }

    /// <summary>
    /// Shows the tutorial VJ name and opens the first tutorial page. Of the UserDataBO built here,
    /// only its name is used.
    /// </summary>
    private void StartTutorial()
    {
        // reset data
        UserDataBO VJBO = new UserDataBO();        
        VJBO.uid = 0;
        VJBO.name = "VJ Lina";
        VJBO.buy_in_chip = 2000;
        VJBO.seat_position = 0;
        VJBO.bet_chip = 0;
        VJBO.cards_on_hands_length = 0;
        VJBO.receive_chip = 0;
        VJBO.is_playing = 1;
        VJBO.avatar = "VJ@1";
        VJBO.life = 1;

        SetVJName(VJBO.name);
        ShowVJName();

        UI_LoadingPage.ClosePage();
        tutorialController.FirstPage();
    }

    /// <summary>
    /// called from uibutton onclick tutorial next
    /// </summary>
    public void TutorialFirstQueueGame()
    {
        tutorialController.HideAll();
        // The bottom panels are snapped hidden and then slid in. Only the right panel's tween has
        // a completion, and it calls Callback_TutorialFirstQueueGame by name to move to the next
        // page.
        uiBottomLeft.transform.localPosition = hideButtomLeftMask.transform.localPosition;
        uiBottomRight.transform.localPosition = hideButtomRightMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", buttomLeftMask.transform.localPosition.x);
        ht_tween.Add("y", buttomLeftMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiBottomLeft, ht_tween);

        ht_tween.Clear();
        ht_tween.Add("x", buttomRightMask.transform.localPosition.x);
        ht_tween.Add("y", buttomRightMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("oncompletetarget", this.gameObject);
        ht_tween.Add("oncomplete", "Callback_TutorialFirstQueueGame");
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiBottomRight, ht_tween);

        // OpenQueue does nothing unless isVJOnline is true, so the flag is set before the call.
        isVJOnline = true;
        isOpenQueue = true;
        OpenQueue();
    }

    /// <summary>
    /// iTween completion target named in TutorialFirstQueueGame; renaming this method breaks the
    /// page advance.
    /// </summary>
    private void Callback_TutorialFirstQueueGame()
    {
        tutorialController.NextPage();
    }

    /// <summary>
    /// called from uibutton onclick tutorial next
    /// </summary>
    public void TutorialPlayGame()
    {
        Debug.Log("TutorialPlayGame");
        tutorialController.HideAll();

        // Builds a two-seat room: seat 1 holds the local player and seat 0 the VJ, each with a
        // 2000 buy-in inside the 500–2000 range. seat_length 2 matches the two entries added to
        // userDatas.
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        List<UserDataBO> userDatas = new List<UserDataBO>();
        ItemBO itemBO = new ItemBO();

        gameRoomDataBO.room_id = 0;
        gameRoomDataBO.title = "tutorial";
        gameRoomDataBO.min_buyin = 500;
        gameRoomDataBO.max_buyin = 2000;
        gameRoomDataBO.min_bet_chip = 50;
        gameRoomDataBO.max_bet_chip = 2000;
        gameRoomDataBO.max_seat = 9;
        gameRoomDataBO.seat_length = 2;
        gameRoomDataBO.game_state = 1;

        //player
        UserDataBO userDataBO = new UserDataBO();
        userDataBO.uid = GM.Me.uid;
        userDataBO.name = GM.Me.name;
        userDataBO.buy_in_chip = 2000;
        userDataBO.seat_position = 1;
        userDataBO.bet_chip = 0;
        userDataBO.cards_on_hands_length = 0;
        userDataBO.receive_chip = 0;
        userDataBO.is_playing = 1;
        userDataBO.avatar = GM.Me.pic_url;
        userDataBO.life = 1;
        gameRoomDataBO.userDatas = new List<UserDataBO>();
        gameRoomDataBO.userDatas.Add(userDataBO);

        //vj
        userDataBO = new UserDataBO();
        userDataBO.uid = 0;
        userDataBO.name = "VJ Lina";
        userDataBO.buy_in_chip = 2000;
        userDataBO.seat_position = 0;
        userDataBO.bet_chip = 0;
        userDataBO.cards_on_hands_length = 0;
        userDataBO.receive_chip = 0;
        userDataBO.is_playing = 1;
        userDataBO.avatar = "VJ@1";
        userDataBO.life = 1;

        SetVJName(userDataBO.name);
        ShowVJName();
        gameRoomDataBO.userDatas.Add(userDataBO);

        // Cleared before the show tween; OnFinishedShowPanel sets it true again when the chair
        // groups finish sliding in.
        isUIGamePlayShowing = false;
        gameplayManager.PlayGame(gameRoomDataBO);

        // The tutorial skips the queue, so queuing ends and play begins at once. The gameplay
        // panel slides in and the bottom bar slides out.
        isQueuing = false;
        isPlaygame = true;

        TweenShowGameplayPanel();
        TweenHideBottomPanel();
    }

    private void ProcessCallUnityAds()
    {
        if (!GM.inTutorial)
        {
            if (!GM.Me.isVip)
            {
                if (!GM.inChallengeVJ)
                {
                    if (!isShowingAds)
                    {
                        if (m_ads_delay <= 0f)
                        {
                            Popup_AdsUnity();
                            isShowingAds = true;
                        }
                        else
                        {
                            m_ads_delay -= Time.deltaTime * 1f;
                        }
                    }
                }
            }
        }
    }

    private int Popup_AdsUnity()
    {
        AdsManager.Instance.OpenAds(AdsUnityCallBack);
        return 1;
    }

    private void AdsUnityCallBack(AdsResult result)
    {
        m_ads_delay = ads_delay;
        isShowingAds = false;
    }

    private void CallAdsBanner()
    {
        if (!GM.Me.isVip)
        {
            AdsManager.Instance.CreateBanner("VJStreamingBanner", adsPosition, m_uiCanvasRect, RenderMode.ScreenSpaceCamera);
            AdsManager.Instance.ShowBanner("VJStreamingBanner");
        }
    }

    public void CloseAdsBanner()
    {
        AdsManager.Instance.CloseBanner("VJStreamingBanner");
    }

    /// <summary>
    /// Sends a profile request and marks it pending, but only when none is pending. While one is
    /// pending, it opens the profile with the data already held, which may be stale.
    /// </summary>
    private void GetVJUserData()
    {
        if (!isLoadingVJProfile)
        {
            isLoadingVJProfile = true;

            CM.GetVJUserData(m_vjPlayer.uid);
        }
        else
        {
            uiVJProfile.SetProfile(m_vjPlayer);
            uiVJProfile.Open();
        }
    }

    private void RequestQueue()
    {
        CM.RequestQueue();
    }

    public void RequestFollowVJ()
    {
        CM.FollowVJ(m_vjPlayer.uid, true);
    }

    public void RequestUnfollowVJ()
    {
        CM.FollowVJ(m_vjPlayer.uid, false);
    }

    public void RequestLikeVJ()
    {
        CM.LikeVJ();
    }

    /// <summary>
    /// Casts both enums to ints. An item_id of 0 sends nothing. If the pending auto-buy offer has
    /// the same condition, the auto-buy request is sent and the offer is dropped, so a second call
    /// with the same condition buys through BuyItem. For example, offer condition DIAMOND with a
    /// DIAMOND request takes the auto-buy path; a COIN request then takes BuyItem.
    /// </summary>
    public void RequestBuy(AutoBuyBO.ConditionType condition_type, CurrencyType currency_type, int item_id)
    {
        int condition = (int)condition_type;
        int coin_type_id = (int)currency_type;

        if (item_id == 0) return;

        if (m_autoBuyBO != null && m_autoBuyBO.condition_type == condition)
        {
            CM.SendRequestAutoBuy(condition, coin_type_id, item_id, string.Empty);
            m_autoBuyBO = null;
        }
        else
        {
            CM.BuyItem(item_id);
        }
    }
    #region Callback

    /// <summary>
    /// Finds the joined room in GM.vjRoomDataList to learn the VJ's uid and follow state, and asks
    /// for the VJ profile. It sets the follow button and name position, then starts the stream if
    /// the VJ sits in one of the seats; otherwise it shows the VJ-offline popup.
    /// </summary>
    public void OnJoinRoom(GameRoomDataBO gameRoomDataBO)
    {
        JsonData rawRoomDetail = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log(MessageData.BLUE_HEX_COLOR + "OnJoinRoom : " + rawRoomDetail + MessageData.END_COLOR);

        // Only the first room with a matching id is used; the break stops the scan there.
        foreach (VJRoomData room in GM.vjRoomDataList)
        {
            if (gameRoomDataBO.room_id == room.roomId)
            {
                m_vjPlayer.uid = room.vj_uid;

                // This can only set isFollowing to true; a VJ missing from the favorites leaves
                // any earlier true value in place.
                if (GM.Me.favoriteVJId != null)
                {
                    foreach (int vjId in GM.Me.favoriteVJId)
                    {
                        if (vjId == m_vjPlayer.uid)
                        {
                            isFollowing = true;
                        }
                    }
                }
                
                GetVJUserData();

                break;
            }
        }

        if (isFollowing)
        {
            FENRARIXHelper.SetActive(follow_btn, false);
            TweenSetVJNameOnFollow();
        }
        else
        {
            FENRARIXHelper.SetActive(follow_btn, true);
            TweenSetVJNameOnUnfollow();
        }
        
        // Reads userDatas[0] up to userDatas[seat_length - 1], so the list must hold at least
        // seat_length entries.
        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            if (gameRoomDataBO.userDatas[i].uid == m_vjPlayer.uid)
            {
                isVJOnline = true;

                // Set url stream
                streamingManager.SetStreamingURL(streaming_url);
                streamingManager.Enable();
                streamingManager.Play();

                return;
            }
        }

        // Reached when no seat holds the VJ's uid. That includes a room missing from the list,
        // where the uid keeps its previous value.
        SetVJOffline();
    }

    /// <summary>
    /// Stores the reply in GM.vjRoomViewBO and updates the top-donor list. While no game has
    /// started and the viewer is not queuing, it sets the queue icons from is_open_queue: 0 closes
    /// the queue, 1 opens it, and any other value leaves the icons unchanged.
    /// </summary>
    public void OnGetVJRoomDetail(VJRoomBO vjRoomBO)
    {
        JsonData rawRoomDetail = JsonMapper.ToJson(vjRoomBO);
        FENRARIXUnityDebug.Log("ROOM DETAIL : " + rawRoomDetail);

        GM.vjRoomViewBO = vjRoomBO;

        topDonateManager.SetTopdonate(vjRoomBO.donateBOs);

        if (GM.vjRoomViewBO != null)
        {
            if (GM.vjRoomViewBO.is_start_game == 0 && isQueuing == false)
            {
                if (GM.vjRoomViewBO.is_open_queue == 0)
                {
                    CloseQueue();
                }
                else if (GM.vjRoomViewBO.is_open_queue == 1)
                {
                    OpenQueue();
                }
            }
        }
    }
    
    /// <summary>
    /// Starts play with the room data from the join event, through the same path the tutorial-free
    /// game uses.
    /// </summary>
    private void OnJoinVJChallenge(GameRoomDataBO gameRoomDataBO)
    {
        JoinPlayGame(gameRoomDataBO);
    }

    /// <summary>
    /// Scrolls the new number into the queue text when that effect exists, and stores it for
    /// OnFinishTweenQueuing.
    /// </summary>
    private void OnUpdateQueue(int queue)
    {
        if (queue_text_scrolling != null)
        {
            queue_text_scrolling.ScrollingMessage(queue.ToString());
        }

        queueLastest = queue;
    }

    /// <summary>
    /// Keeps only the newest offer; RequestBuy and CallbackConfirmPopupAutoShop read it later.
    /// </summary>
    private void OnPopupAutoBuy(AutoBuyBO autoBuyBO)
    {
        m_autoBuyBO = autoBuyBO;
    }

    /// <summary>
    /// Only a success reply while the shop is open finishes the purchase with 0 and closes the
    /// auto-buy page; failures do nothing here.
    /// </summary>
    private void OnResponseAutoBuy(bool is_success, int condion_type)
    {
        if (is_success == true)
        {
            if (UIShop.isOpen == true)
            {
                UIShopAutoBuy.Instance.OnPurchaseFinish(0);
                UIShopAutoBuy.ClosePage();
            }
        }
    }

    /// <summary>
    /// Marks the viewer as queuing and arms a fresh state counter, which runs
    /// CallbackFinishQueuing. It then shows the given place with the order icon.
    /// </summary>
    private void OnYouGotQueue(int you_got_queue)
    {
        isQueuing = true;
        m_queueingState = new FENRARIXStateCounter(1, this.CallbackFinishQueuing);
        OrderInQueuing(you_got_queue);
    }

    /// <summary>
    /// The broadcast value is always stored, even while queuing, so ViewerMode can later show the
    /// right icon. The icons change only when the viewer is not queuing.
    /// </summary>
    private void OnBroadcastQueueStatus(bool isOpenQueue, int queueNumber)
    {
        this.isOpenQueue = isOpenQueue;

        if (!isQueuing)
        {
            if (this.isOpenQueue == true)
            {
                OpenQueue();
            }
            else
            {
                CloseQueue();
            }
        }
    }

    /// <summary>
    /// A player taking a seat counts as the VJ coming back only when the uid matches; the comeback
    /// path restarts the stream and reopens the queue.
    /// </summary>
    private void OnOtherPlayerSitted(UserDataBO userDataBO)
    {
        if (m_vjPlayer.uid == userDataBO.uid)
        {
            isVJOnline = true;

            HidePopupVJComeback();
        }
    }

    /// <summary>
    /// The pending flag is cleared before the uid check, so a reply for another uid still allows
    /// the next request. Only a matching reply replaces m_vjPlayer, renames the label, and opens
    /// the profile if the user asked for it.
    /// </summary>
    private void OnGetVJUserData(VJPlayerData vjPlayerData)
    {
        JsonData donateRank = JsonMapper.ToJson(vjPlayerData.donateBOList);

        isLoadingVJProfile = false;

        if (m_vjPlayer.uid == vjPlayerData.uid)
        {
            m_vjPlayer = vjPlayerData;
            // The fresh object replaces the old one, so the follow state worked out in OnJoinRoom
            // or OnFollowVJ is copied back onto it.
            m_vjPlayer.isFollowing = isFollowing;
            uiVJProfile.SetProfile(m_vjPlayer);

            m_vj_name = m_vjPlayer.name;

            SetVJName(m_vj_name);
            ShowVJName();

            if (isOpeningVJProfile)
            {
                uiVJProfile.SetProfile(m_vjPlayer);
                uiVJProfile.Open();
                isOpeningVJProfile = false;
            }
        }
    }

    /// <summary>
    /// Applies a follow or unfollow reply to the favorites list, the profile view, the follow
    /// button and the name position. It resets isClicking because OnClickedFollow and
    /// OnClickedUnfollow leave it set until this reply arrives.
    /// </summary>
    private void OnFollowVJ(int vj_uid, bool isFollow)
    {
        isFollowing = isFollow;
        isClicking = false;

        if (isFollowing)
        {
            GM.Me.favoriteVJId.Add(vj_uid);

            m_vjPlayer.isFollowing = isFollowing;
            uiVJProfile.OnCallbackFollow();
            uiVJProfile.SetProfile(m_vjPlayer);

            FENRARIXHelper.SetActive(follow_btn, false);
            TweenSetVJNameOnFollow();
        }
        else
        {
            // Remove is called only when the uid is present.
            if (GM.Me.favoriteVJId.Contains(vj_uid))
            {
                GM.Me.favoriteVJId.Remove(vj_uid);
            }

            FENRARIXHelper.SetActive(follow_btn, true);
            TweenSetVJNameOnUnfollow();

            m_vjPlayer.isFollowing = isFollowing;
            uiVJProfile.OnCallbackFollow();
            uiVJProfile.SetProfile(m_vjPlayer);
        }

        // The close-room results page gets the same follow state, so it matches the profile.
        uiResultCloseRoom.SetData(VJPlayer.isFollowing, VJPlayer.uid, VJPlayer.pic_url, VJPlayer.name);
    }

    /// <summary>
    /// Handles alerts by id. Ids 1 and 2 end in break, so they still reach the generic ERROR checks
    /// below; id 3 and the popup ids return early and skip them.
    /// </summary>
    private void OnNotification(int id, string alert_type, string message)
    {
        switch (id)
        {
            case 1://get coin
                {
                    if (UIShop.isOpen == true)
                    {
                        UIShopAutoBuy.OnPurchaseFinished(id);
                    }
                }
                break;
            case 2://get diamond
                {
                    if (UIShop.isOpen == true)
                    {
                        UIShopAutoBuy.OnPurchaseFinished(id);
                    }
                }
                break;
            case 3://buy item
                {
                    if (alert_type == "SUCCESS")
                    {
                        if (UIShop.isOpen == true)
                        {
                            UIShopAutoBuy.OnPurchaseFinished(id);
                        }
                    }
                }
                return;
            // Ids 37, 62, 69 and 70 all open the same confirm popup with the server message, and
            // share the confirm and cancel callbacks.
            case 37://auto buy diamond
                {
                    UI_PopupConfirm.OpenTextConfirm(message, CallbackConfirmPopupAutoShop, CallbackCancelPopupAutoShop);
                }
                return;
            case 62://warn need to buy dimond
                {
                    UI_PopupConfirm.OpenTextConfirm(message, CallbackConfirmPopupAutoShop, CallbackCancelPopupAutoShop);
                }
                return;
            case 69://warn need to buy chip
                {
                    UI_PopupConfirm.OpenTextConfirm(message, CallbackConfirmPopupAutoShop, CallbackCancelPopupAutoShop);
                }
                return;
            case 70://warn need to buy chip
                {
                    UI_PopupConfirm.OpenTextConfirm(message, CallbackConfirmPopupAutoShop, CallbackCancelPopupAutoShop);
                }
                return;
            default:
                break;
        }

        // The three checks are independent, so one ERROR id can show a top notice, a queue notice
        // and a result popup together.
        if (FENRARIXVerifyNotification.IsNotification(id) == true
            && alert_type == "ERROR")
        {
            AlertManager.Instance.ShowTopNotification(message, 2);
        }

        if (FENRARIXVerifyNotification.IsNotificationQueue(id) == true
            && alert_type == "ERROR")
        {
            AlertManager.Instance.ShowTopNotificationQueue(message, 2);
        }

        if (FENRARIXVerifyNotification.IsPopup(id) == true
            && alert_type == "ERROR")
        {
            UI_PopupResultPage.OpenTextResult(message, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
        }
    }

    /// <summary>
    /// Sends a new queue request and returns 1 to the caller.
    /// </summary>
    public int CallbackContinueQueue()
    {
        RequestQueue();
        return 1;
    }

    /// <summary>
    /// Opens the auto-buy page for the held offer's condition. DIAMOND keeps the offer, so a later
    /// RequestBuy with that condition still takes the auto-buy path; the other three conditions
    /// clear it first. With no offer held, nothing opens, and 1 is returned either way.
    /// </summary>
    public int CallbackConfirmPopupAutoShop()
    {
        if (m_autoBuyBO != null)
        {
            if (m_autoBuyBO.condition_type == (int)AutoBuyBO.ConditionType.DIAMOND)
            {
                UIShopAutoBuy.OpenPage((int)CurrencyType.Diamond);
            }
            else if (m_autoBuyBO.condition_type == (int)AutoBuyBO.ConditionType.COIN)
            {
                m_autoBuyBO = null;
                UIShopAutoBuy.OpenPage((int)CurrencyType.Coin);
            }
            else if (m_autoBuyBO.condition_type == (int)AutoBuyBO.ConditionType.NEED_TO_BUY_COIN)
            {
                m_autoBuyBO = null;
                UIShopAutoBuy.OpenPage((int)CurrencyType.Coin);
            }
            else if (m_autoBuyBO.condition_type == (int)AutoBuyBO.ConditionType.NEED_TO_BUY_DIAMOND)
            {
                m_autoBuyBO = null;
                UIShopAutoBuy.OpenPage((int)CurrencyType.Chip);
            }
        }
        return 1;
    }

    /// <summary>
    /// Returns 0 and leaves any held offer in place.
    /// </summary>
    public int CallbackCancelPopupAutoShop()
    {
        return 0;
    }
    #endregion

    #region Private Function

    /// <summary>
    /// Stores the name for the offline and comeback texts, and writes it to the label.
    /// </summary>
    private void SetVJName(string name)
    {
        m_vj_name = name;
        name_txt.text = m_vj_name;
    }

    /// <summary>
    /// Opens the tutorial page only when it is not open already.
    /// </summary>
    public void OpenTutorial()
    {
        if (UI_Tutorial.isOpen == false)
        {
            UI_Tutorial.OpenPage();
        }
    }

    #region Gift Panel
    /// <summary>
    /// Stops any gift-panel tween still running, refreshes the diamond count, snaps the panel to
    /// its hidden spot and slides it open in 0.2 s. The full-screen close button is shown behind it
    /// while it is open.
    /// </summary>
    private void OpenMenuGift()
    {
        iTween.Stop(giftPanel);

        current_diamond_txt.text = FENRARIXHelper.ConvertCurrency(GM.Me.current_diamond);

        giftPanel.transform.localPosition = hideMaskPos.transform.localPosition;
        FENRARIXHelper.SetActive(giftPanel, true);

        FENRARIXHelper.SetActive(wall_close_gift_btn, true);

        ht_tween.Clear();
        ht_tween.Add("x", showMaskPos.transform.localPosition.x);
        ht_tween.Add("y", showMaskPos.transform.localPosition.y);
        ht_tween.Add("delay", 0);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(giftPanel, ht_tween);

        isUIGiftPanelShowing = true;

        uiMenuGift.Open();
    }

    /// <summary>
    /// Mirror of OpenMenuGift: it snaps the panel to the open spot and slides it out. The panel
    /// stays active after it moves out of view.
    /// </summary>
    private void CloseMenuGift()
    {
        iTween.Stop(giftPanel);

        current_diamond_txt.text = FENRARIXHelper.ConvertCurrency(GM.Me.current_diamond);

        giftPanel.transform.localPosition = showMaskPos.transform.localPosition;

        FENRARIXHelper.SetActive(wall_close_gift_btn, false);

        ht_tween.Clear();
        ht_tween.Add("x", hideMaskPos.transform.localPosition.x);
        ht_tween.Add("y", hideMaskPos.transform.localPosition.y);
        ht_tween.Add("delay", 0);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(giftPanel, ht_tween);

        isUIGiftPanelShowing = false;
    }
    #endregion

    public void ShowVJName()
    {
        FENRARIXHelper.SetActive(name_txt, true);
    }

    /// <summary>
    /// Does nothing while the VJ is offline, and isOpenQueue is then left unchanged. Otherwise it
    /// shows both open icons and restarts their scale effects from the default state.
    /// </summary>
    private void OpenQueue()
    {
        FENRARIXUnityDebug.Log("OpenQueue : " + isOpenQueue);

        if (isVJOnline)
        {
            isOpenQueue = true;

            FENRARIXHelper.SetActive(closeQueue_icon, false);
            FENRARIXHelper.SetActive(orderQueue_icon, false);

            FENRARIXHelper.SetActive(openQueue_icon1, true);
            FENRARIXHelper.SetActive(openQueue_icon2, true);

            // Effect
            openQueue_fx1.Default();
            openQueue_fx2.Default();
            openQueue_fx1.ScaleIn();
            openQueue_fx2.ScaleIn();

        }
    }

    /// <summary>
    /// Always runs, whether the VJ is online or not. The close effect is restarted only when it is
    /// not already scaling, so repeated calls do not cut it short.
    /// </summary>
    private void CloseQueue()
    {
        FENRARIXUnityDebug.Log("CloseQueue : ");
        isOpenQueue = false;

        FENRARIXHelper.SetActive(closeQueue_icon, true);
        FENRARIXHelper.SetActive(orderQueue_icon, false);

        FENRARIXHelper.SetActive(openQueue_icon1, false);
        FENRARIXHelper.SetActive(openQueue_icon2, false);

        if (!closeQueue_fx.isScaling)
        {
            closeQueue_fx.Default();
            closeQueue_fx.ScaleIn();
        }
    }

    /// <summary>
    /// Shows only the order icon and records the given place. The scrolling text is cleared so that
    /// OnUpdateQueue can fill it with new numbers.
    /// </summary>
    public void OrderInQueuing(int queue)
    {
        FENRARIXHelper.SetActive(closeQueue_icon, false);
        FENRARIXHelper.SetActive(orderQueue_icon, true);

        FENRARIXHelper.SetActive(openQueue_icon1, false);
        FENRARIXHelper.SetActive(openQueue_icon2, false);

        queueLastest = queue;

        orderQueue_fx.ScaleIn();
        queue_text_scrolling.Clear();
    }

    /// <summary>
    /// Starts the game, then slides the panels back only if the show/hide button had hidden them.
    /// </summary>
    public void JoinPlayGame(GameRoomDataBO gameRoomDataBO)
    {
        gameplayManager.PlayGame(gameRoomDataBO);

        isPlaygame = true;

        if (!isUIShowing)
        {
            TweenShowGameplayPanel();
            TweenShowTopPanel();
            TweenShowBottomPanel();
            isUIShowing = true;
        }
    }

    /// <summary>
    /// Leaves challenge mode and slides every panel in, with the queue button 3 seconds later. It
    /// then shows the queue icon that matches the last known queue state.
    /// </summary>
    public void ViewerMode()
    {
        GM.inChallengeVJ = false;

        // tween show ui
        TweenShowGameplayPanel();
        TweenShowTopPanel();
        TweenShowQueueButton(3);
        TweenShowBottomPanel();

        if (isOpenQueue)
        {
            OpenQueue();
        }
        else
        {
            CloseQueue();
        }

        isUIShowing = true;
    }

    /// <summary>
    /// Clears the online flag before the popup, so that OpenQueue calls made while offline do
    /// nothing.
    /// </summary>
    public void SetVJOffline()
    {
        isVJOnline = false;
        PopupVJOffline();
    }

    /// <summary>
    /// Shows the offline notice with the VJ's name and stops the stream. The queue is closed only
    /// when the viewer is not queuing.
    /// </summary>
    private void PopupVJOffline()
    {
        FENRARIXHelper.SetActive(vjDisconnected_content.gameObject, true);

        vjDisconnected_txt.text = TextManager.GetText("VJ_STILL_OFFLINE", m_vj_name);
        vjDisconnected_content.Default();
        vjDisconnected_content.ScaleIn();

        streamingManager.Disable();

        if (!isQueuing)
        {
            CloseQueue();
        }
    }

    /// <summary>
    /// Scales the offline notice out and runs OnCloseVJDisconnectedFinished when the scaling ends.
    /// It restarts the stream and reopens the queue if the viewer is not queuing.
    /// </summary>
    public void HidePopupVJComeback()
    {
        vjDisconnected_content.AddOnFinishedEvent(OnCloseVJDisconnectedFinished);
        vjDisconnected_content.ScaleOut();

        streamingManager.Enable();
        streamingManager.Play();

        if (!isQueuing)
        {
            OpenQueue();
        }
    }

    /// <summary>
    /// Passes the queue checkpoint only once a grant has armed the counter and the last queue
    /// number is 0; any other number leaves the queue button in view.
    /// </summary>
    public void OnFinishTweenQueuing()
    {
        if (m_queueingState != null)
        {
            if (queueLastest == 0)
            {
                m_queueingState.CheckPoint();
            }
        }
    }

    /// <summary>
    /// Hides the queue button after 0.5 s; the completion of that tween clears isQueuing.
    /// </summary>
    private void CallbackFinishQueuing()
    {
        TweenHideQueueButton(0.5f);
    }

    /// <summary>
    /// Removes itself first, so the handler is not added a second time on the next comeback. It
    /// then announces that the VJ is back and closes that popup after 3 seconds.
    /// </summary>
    private void OnCloseVJDisconnectedFinished()
    {
        vjDisconnected_content.RemoveOnFinishedEvent(OnCloseVJDisconnectedFinished);

        UI_PopupResultPage.OpenTextResult(TextManager.GetText("VJ_COMBACK_ONLINE", m_vj_name), null, true, UI_PopupResultPage.PopupHeaderType.Announce);

        StartCoroutine(ClosePopupVJComeback());
    }

    /// <summary>
    /// Closes the result page only if it is still open after 3 seconds, because the user may have
    /// closed it already.
    /// </summary>
    private IEnumerator ClosePopupVJComeback()
    {
        yield return new WaitForSeconds(3);
        if (UI_PopupResultPage.isOpen)
        {
            UI_PopupResultPage.ClosePage();
        }
    }

    /// <summary>
    /// Called by name through Invoke from OnClickedRequestQueue.
    /// </summary>
    private void OnHidePopupClosingQueue()
    {
        popupClosingQueue.ScaleOut();
    }
    #endregion

    #region On Click
    /// <summary>
    /// With no request pending, it flags the open and asks for data, and OnGetVJUserData opens the
    /// profile. With a request pending, it opens the profile at once with the data held now.
    /// </summary>
    public void OnClickedOpenProfile()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            if (!isLoadingVJProfile)
            {
                isOpeningVJProfile = true;

                GetVJUserData();
            }
            else
            {
                isOpeningVJProfile = true;
                uiVJProfile.Open();
            }

            isClicking = false;
        }
    }

    /// <summary>
    /// Plays the like animation only when it is paused, so presses during playback do not restart
    /// it; the like request is sent on every accepted press.
    /// </summary>
    public void OnClickedLike()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            if (like_animevnt.state == FENRARIXEventAnimator.State.PAUSED)
            {
                like_animevnt.Play();
            }

            RequestLikeVJ();

            isClicking = false;
        }
    }

    /// <summary>
    /// Leaves isClicking set; OnFollowVJ clears it, so more follow or unfollow presses are ignored
    /// until the reply arrives. It also asks for fresh room details.
    /// </summary>
    public void OnClickedFollow()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            RequestFollowVJ();

            // Call API
            CM.GetVJRoomDetail();
        }
    }

    /// <summary>
    /// Same as OnClickedFollow, with the unfollow request.
    /// </summary>
    public void OnClickedUnfollow()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            RequestUnfollowVJ();

            // Call API
            CM.GetVJRoomDetail();
        }
    }
    
    #region Gift Panel
    public void OnClickedOpenUIGift()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

             OpenMenuGift();

            isClicking = false;
        }
    }

    public void OnClickedCloseUIGift()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            CloseMenuGift();

            isClicking = false;
        }
    }
    #endregion

    /// <summary>
    /// In the tutorial, a press starts tutorial play. Otherwise, an open queue starts a 3-second
    /// cooldown and sends a queue request. A closed queue shows the closing notice for 3 seconds,
    /// but only if that notice is not already scaling.
    /// </summary>
    public void OnClickedRequestQueue()
    {
        if (!isClicking)
        {
            if (!isCooldownQueueButton)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
                isClicking = true;

                if (GM.inTutorial)
                {
                    FENRARIXHelper.SetActive(queueButton_particle, false);
                    FENRARIXHelper.SetActive(queueButton_particle, true);
                    TutorialPlayGame();
                }
                else
                {
                    if (isOpenQueue)
                    {
                        StartCoroutine(CooldownQueueButton(3f));

                        // Turning the particle object off and on again restarts its effect from
                        // the start.
                        FENRARIXHelper.SetActive(queueButton_particle, false);
                        FENRARIXHelper.SetActive(queueButton_particle, true);
                        RequestQueue();
                    }
                    else
                    {
                        if (!popupClosingQueue.isScaling)
                        {
                            FENRARIXHelper.SetActive(popupClosingQueue.gameObject, true);
                            popupClosingQueue.ScaleIn();
                            // The pending hide is cancelled first, so each new notice gets its
                            // full 3 seconds.
                            CancelInvoke("OnHidePopupClosingQueue");
                            Invoke("OnHidePopupClosingQueue", 3f);
                        }
                    }
                    isClicking = false;
                }
            }
        }
    }

    /// <summary>
    /// Toggles the gameplay, top and bottom panels, outside challenge mode only, and only when no
    /// panel tween is running. Cards, chips and scores are hidden before the slide-out; showing
    /// brings back only the card bar, and OnFinishedShowPanel places the cards again.
    /// </summary>
    public void OnClickedShowOrHideUI()
    {
        if (!isClicking)
        {
            if (!isTweening)
            {
                isClicking = true;

                if (!GM.inChallengeVJ)
                {
                    if (isUIGamePlayShowing)
                    {
                        chairManager.HideScores();
                        chairManager.HideVJCardBarPanel();
                        cardManager.HideAllCard();
                        chipManager.HideAllChip();
                        chipManager.HideGambleTab();

                        TweenHideGameplayPanel();
                        TweenHideTopPanel();
                        if (!GM.inChallengeVJ)
                        {
                            TweenHideBottomPanel();
                        }
                        isUIShowing = false;
                    }
                    else
                    {
                        chairManager.ShowVJCardBarPanel();

                        TweenShowGameplayPanel();
                        TweenShowTopPanel();
                        if (!GM.inChallengeVJ)
                        {
                            TweenShowBottomPanel();
                        }
                        isUIShowing = true;
                    }
                }

                isClicking = false;
            }
        }
    }

    /// <summary>
    /// Shares with every setting from facebook_Share_Config; isClicking is cleared right after the
    /// call.
    /// </summary>
    public void OnClickedShareFB()
    {
        if (!isClicking)
        {
            isClicking = true;
			FENRARIXFacebookController.FeedShare(facebook_Share_Config.toId, facebook_Share_Config.linkUrl, facebook_Share_Config.linkName, facebook_Share_Config.linkCaption, facebook_Share_Config.linkDescription, facebook_Share_Config.pictureUrl, facebook_Share_Config.mediaSourceUrl, null);
        }
        isClicking = false;
    }

    #endregion

    /// <summary>
    /// Blocks queue presses for the given number of seconds; the default of 0 waits only until the
    /// next frame.
    /// </summary>
    private IEnumerator CooldownQueueButton(float cooldown = 0)
    {
        isCooldownQueueButton = true;
        yield return new WaitForSeconds(cooldown);
        isCooldownQueueButton = false;
    }

    #region Tween

    /// <summary>
    /// Each tween in this region snaps the object to its start spot, then moves it in local space
    /// to a mask object's position over 0.2 s. Moving a mask object moves the panel's resting place
    /// with it.
    /// </summary>
    public void TweenShowTopPanel()
    {
        uiTopRight.transform.localPosition = hideTopRightMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", topRightMask.transform.localPosition.x);
        ht_tween.Add("y", topRightMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiTopRight, ht_tween);
    }

    public void TweenHideTopPanel()
    {
        uiTopRight.transform.localPosition = topRightMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", hideTopRightMask.transform.localPosition.x);
        ht_tween.Add("y", hideTopRightMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiTopRight, ht_tween);
    }
    
    /// <summary>
    /// Both chair groups slide in, but only the right group's tween names OnFinishedShowPanel, so
    /// the completion runs once per show.
    /// </summary>
    public void TweenShowGameplayPanel()
    {
        chairGroupLeft.transform.localPosition = hideChairLeftGroupMask.transform.localPosition;
        chairGroupRight.transform.localPosition = hideChairRightGroupMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", chairLeftGroupMask.transform.localPosition.x);
        ht_tween.Add("y", chairLeftGroupMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(chairGroupLeft, ht_tween);

        ht_tween.Clear();
        ht_tween.Add("x", chairRightGroupMask.transform.localPosition.x);
        ht_tween.Add("y", chairRightGroupMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        ht_tween.Add("oncompletetarget", this.gameObject);
        ht_tween.Add("oncomplete", "OnFinishedShowPanel");
        iTween.MoveTo(chairGroupRight, ht_tween);
    }

    /// <summary>
    /// As with the show tween, only the right group's completion runs, here OnFinishedHidePanel.
    /// </summary>
    public void TweenHideGameplayPanel()
    {

        chairGroupLeft.transform.localPosition = chairLeftGroupMask.transform.localPosition;
        chairGroupRight.transform.localPosition = chairRightGroupMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", hideChairLeftGroupMask.transform.localPosition.x);
        ht_tween.Add("y", hideChairLeftGroupMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(chairGroupLeft, ht_tween);

        ht_tween.Clear();
        ht_tween.Add("x", hideChairRightGroupMask.transform.localPosition.x);
        ht_tween.Add("y", hideChairRightGroupMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        ht_tween.Add("oncompletetarget", this.gameObject);
        ht_tween.Add("oncomplete", "OnFinishedHidePanel");
        iTween.MoveTo(chairGroupRight, ht_tween);
    }

    /// <summary>
    /// Closes the gift panel first so it does not stay open over the hidden bar, then slides both
    /// bottom panels out. It does nothing if the bar is already hidden.
    /// </summary>
    public void TweenHideBottomPanel()
    {
        if (isShowBottomPanel)
        {
            if (isUIGiftPanelShowing)
            {
                CloseMenuGift();
            }

            uiBottomLeft.transform.localPosition = buttomLeftMask.transform.localPosition;
            uiBottomRight.transform.localPosition = buttomRightMask.transform.localPosition;

            ht_tween.Clear();
            ht_tween.Add("x", hideButtomLeftMask.transform.localPosition.x);
            ht_tween.Add("y", hideButtomLeftMask.transform.localPosition.y);
            ht_tween.Add("easeType", iTween.EaseType.linear);
            ht_tween.Add("time", 0.2f);
            ht_tween.Add("islocal", true);
            iTween.MoveTo(uiBottomLeft, ht_tween);

            ht_tween.Clear();
            ht_tween.Add("x", hideButtomRightMask.transform.localPosition.x);
            ht_tween.Add("y", hideButtomRightMask.transform.localPosition.y);
            ht_tween.Add("easeType", iTween.EaseType.linear);
            ht_tween.Add("time", 0.2f);
            ht_tween.Add("islocal", true);
            iTween.MoveTo(uiBottomRight, ht_tween);

            isShowBottomPanel = false;
        }
    }

    /// <summary>
    /// Does nothing if the bar is already shown; otherwise it slides both bottom panels in and sets
    /// the flag.
    /// </summary>
    public void TweenShowBottomPanel()
    {
        if (!isShowBottomPanel)
        {
            uiBottomLeft.transform.localPosition = hideButtomLeftMask.transform.localPosition;
            uiBottomRight.transform.localPosition = hideButtomRightMask.transform.localPosition;

            ht_tween.Clear();
            ht_tween.Add("x", buttomLeftMask.transform.localPosition.x);
            ht_tween.Add("y", buttomLeftMask.transform.localPosition.y);
            ht_tween.Add("easeType", iTween.EaseType.linear);
            ht_tween.Add("time", 0.2f);
            ht_tween.Add("islocal", true);
            iTween.MoveTo(uiBottomLeft, ht_tween);

            ht_tween.Clear();
            ht_tween.Add("x", buttomRightMask.transform.localPosition.x);
            ht_tween.Add("y", buttomRightMask.transform.localPosition.y);
            ht_tween.Add("easeType", iTween.EaseType.linear);
            ht_tween.Add("time", 0.2f);
            ht_tween.Add("islocal", true);
            iTween.MoveTo(uiBottomRight, ht_tween);

            isShowBottomPanel = true;
        }
    }

    /// <summary>
    /// These right-side variants do not read or set isShowBottomPanel, so they can change the view
    /// without the flag knowing.
    /// </summary>
    public void TweenHideBottomRightPanel()
    {
        if (isUIGiftPanelShowing)
        {
            CloseMenuGift();
        }

        uiBottomRight.transform.localPosition = buttomRightMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", hideButtomRightMask.transform.localPosition.x);
        ht_tween.Add("y", hideButtomRightMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiBottomRight, ht_tween);
    }

    public void TweenShowBottomRightPanel()
    {
        uiBottomRight.transform.localPosition = hideButtomRightMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", buttomRightMask.transform.localPosition.x);
        ht_tween.Add("y", buttomRightMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiBottomRight, ht_tween);
    }

    /// <summary>
    /// The delay goes into the tween, and OnFinishHideQueueButton runs when it completes. That
    /// completion is the only place isQueuing is cleared.
    /// </summary>
    public void TweenHideQueueButton(float delay = 0)
    {
        uiQueueBtn.transform.localPosition = queueButtonMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", hideQueueButtonMask.transform.localPosition.x);
        ht_tween.Add("y", hideQueueButtonMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("delay", delay);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        ht_tween.Add("oncompletetarget", this.gameObject);
        ht_tween.Add("oncomplete", "OnFinishHideQueueButton");
        iTween.MoveTo(uiQueueBtn, ht_tween);
    }

    /// <summary>
    /// Slides the queue button in after the delay; it has no completion callback.
    /// </summary>
    public void TweenShowQueueButton(float delay = 0)
    {
        uiQueueBtn.transform.localPosition = hideQueueButtonMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", queueButtonMask.transform.localPosition.x);
        ht_tween.Add("y", queueButtonMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("delay", delay);
        ht_tween.Add("time", 0.2f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(uiQueueBtn, ht_tween);
    }

    /// <summary>
    /// Moves the name label to the follow spot over 0.3 s, the space the hidden follow button
    /// leaves free.
    /// </summary>
    private void TweenSetVJNameOnFollow()
    {
        name_txt.gameObject.transform.localPosition = vjNameOnUnfollowMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", vjNameOnFollowMask.transform.localPosition.x);
        ht_tween.Add("y", vjNameOnFollowMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.3f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(name_txt.gameObject, ht_tween);
    }

    /// <summary>
    /// Moves the name label back to the unfollow spot, next to the follow button.
    /// </summary>
    private void TweenSetVJNameOnUnfollow()
    {
        name_txt.gameObject.transform.localPosition = vjNameOnFollowMask.transform.localPosition;

        ht_tween.Clear();
        ht_tween.Add("x", vjNameOnUnfollowMask.transform.localPosition.x);
        ht_tween.Add("y", vjNameOnUnfollowMask.transform.localPosition.y);
        ht_tween.Add("easeType", iTween.EaseType.linear);
        ht_tween.Add("time", 0.3f);
        ht_tween.Add("islocal", true);
        iTween.MoveTo(name_txt.gameObject, ht_tween);
    }

    /// <summary>
    /// iTween completion named in TweenHideQueueButton; it ends queuing so the room events can set
    /// the queue icons again.
    /// </summary>
    private void OnFinishHideQueueButton()
    {
        isQueuing = false;
    }

    /// <summary>
    /// iTween completion named in TweenHideGameplayPanel.
    /// </summary>
    private void OnFinishedHidePanel()
    {
        isTweening = false;
        isUIGamePlayShowing = false;
    }

    /// <summary>
    /// iTween completion named in TweenShowGameplayPanel. It marks the panels shown, places the
    /// cards again and tells the gameplay manager.
    /// </summary>
    private void OnFinishedShowPanel()
    {
        isTweening = false;
        isUIGamePlayShowing = true;
        cardManager.ChangePositionCard();

        gameplayManager.OnFinishShowGameplayPanel();
    }
    #endregion

    #region GM Command
    #region Tutorial
    /// <summary>
    /// Command that starts the tutorial from this scene: it sets a uid, turns on tutorial mode,
    /// loads the localized text and starts the tutorial after one second, as Start does.
    /// </summary>
    public void TestTutorial()
    {
        GM.Me.uid = 1;
        GM.inTutorial = true;
        uiBottomLeft.transform.localPosition = hideButtomLeftMask.transform.localPosition;
        uiBottomRight.transform.localPosition = hideButtomRightMask.transform.localPosition;
        tutorialController.Initialize();
        TextManager.LoadLocalizeText(local_Localize_Data.Get("key"), local_Localize_Data.Get(TextManager.currentLanguage));
        TextManager.LoadAllSceneText();
        FENRARIXHelper.SetActive(block_area_button, true);

        Invoke("StartTutorial", 1f);
    }
    #endregion

    /// <summary>
    /// Opens the profile with built-in data and 30 donors. Donor i gets uid i + 1, gift_value 10000
    /// − (i + 1) and gift_count 1000 − (i + 1); for example, i = 0 gives 9999 and 999, and i = 29
    /// gives 9970 and 970.
    /// </summary>
    public void TestOpenVJProfile()
    {
        int numdata_donate = 30;

        TopDonateBO topDonateBO = new TopDonateBO();

        m_vjPlayer = new VJPlayerData();
        m_vjPlayer.uid = 28;
        m_vjPlayer.name = "lVJlMika";
        m_vjPlayer.pic_url = "VJ@Url@https://media.example:443/PokdengLive/test/VJProfileImage/2";
        m_vjPlayer.currentChip = 10000;
        m_vjPlayer.sum_vj_view = 100;
        m_vjPlayer.sum_vj_follow = 250;
        m_vjPlayer.sum_vj_like = 500;
        m_vjPlayer.isFollowing = true;
        m_vjPlayer.donateBOList = new List<TopDonateBO>();

        for (int i = 0; i < numdata_donate; i++)
        {
            topDonateBO = new TopDonateBO();
            topDonateBO.uid = i + 1;
            topDonateBO.name = "bot" + (i + 1);
            topDonateBO.avatar = "GU@" + Random.Range(1, 2);
            topDonateBO.gift_value = 10000 - (i + 1);
            topDonateBO.gift_count = 1000 - (i + 1);

            m_vjPlayer.donateBOList.Add(topDonateBO);
        }

        uiVJProfile.SetProfile(m_vjPlayer);
        uiVJProfile.Open();
    }

    /// <summary>
    /// Restarts the queue particle, marks the VJ online and runs the queue-grant handler with place
    /// 10. With that place, OnFinishTweenQueuing does not hide the button.
    /// </summary>
    public void TestOpenQueue()
    {
        FENRARIXHelper.SetActive(queueButton_particle, false);
        FENRARIXHelper.SetActive(queueButton_particle, true);

        isVJOnline = true;

        OnYouGotQueue(10);
    }
    #endregion
}

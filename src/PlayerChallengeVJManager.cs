/*
 * Runs the player's seat at a VJ challenge table in Unity. Room events registered in Awake become
 * calls on the chair, chip, card and own-seat managers that Awake finds in the scene, and they
 * keep the bet, draw-choice, countdown and result UI in step with phaseTable. Incoming
 * GameRoomDataBO and UserDataBO objects become PlayerData whose chair number is seat_position plus
 * one. A round moves through start countdown, betting, first deal, an optional second card, result
 * and summary, and then ClearGame resets the table after a delay. When GM.inTutorial is set at
 * Awake, no handlers are registered; the tutorial coroutines build the same data objects by hand
 * and feed them to the same handlers, and tutorialController pages are advanced between steps.
 * Update polls two requests each frame, the countdown flag raised by OnWaitStartCountdown and the
 * request to return to the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerChallengeVJManager : GameplayManagerBase
{
    [Header("SPRITE")]
    public Sprite[] countdownSprites;
    [Header("Block Area Button")]
    public GameObject block_area_button;
    [Header("UI Bet")]
    public GameObject uiBet;
    /// <summary>
    /// Its starting local position is saved into m_manual_panel_pos in Awake, and every open, close
    /// or reset puts the panel back there before tweening.
    /// </summary>
    public GameObject manual_panel;
    public GameObject manual_fullbet_obj;
    public GameObject manual_fullbet_particle;
    public Text defualtBet_txt;
    public Text doubleBet_txt;
    public Button manualBet1_btn;
    public Button manualBet2_btn;
    public Button manualBet3_btn;
    public Button manualBet4_btn;
    /// <summary>
    /// The four preset labels are rewritten by ManageManualBet as 25, 50, 75 and 100 percent of the
    /// bettable total; manualTotalBet_txt shows the current slider amount.
    /// </summary>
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
    /// A 0 to 1 slider whose value ManageManualBet snaps to one of the steps in m_rateBetList; it
    /// is locked at 1 when the minimum bet is at least the player's whole buy-in.
    /// </summary>
    public Slider manual_slide;

    [Header("UI Item Result Panel")]
    public UIViewerGameResultPopup viewerGameResultPopup;

    [Header("UI Result Close Room")]
    public UIResultCloseRoom uiResultCloseRoom;

    [Header("UI Choice")]
    public GameObject uiChoice;
    /// <summary>
    /// A notice that EnableUIAutoDrawText scales in after the first deal when the player's score is
    /// 4 or less, and scales out again when the second card arrives.
    /// </summary>
    public GameObject uiAutoDrawCard;
    public Text draw_txt;
    public Text pass_txt;

    [Header("Countdown")]
    public Effect_ImageScolling countdown_scrolling;
    [Header("UI Top left : option")]
    public UIMenuOption uiMenuOption;

    [Header("Popup : Become dealer")]
    public AnimatorEvent becomeDealer_animevent;

    [Header("Popup : Bet")]
    public AnimatorEvent bet_animevnt;

    [Header("Popup : Queue Turn")]
    public AnimatorEvent yourQueue_animevnt;

    [Header("Popup : Levelup")]
    public AnimatorEvent levelUp_animevnt;

    [Header("Popup : Result")]
    public AnimatorEvent win_animevnt;
    public AnimatorEvent draw_animevnt;
    public AnimatorEvent lose_animevnt;

    [Header("UI Top Right : Profile Button")]
    public Text vj_name_txt;

    [Header("My Seat Group : Player Card Bar")]
    public GameObject playerCardBar_panel;

    [Header("Win Combo and Life Point Panel")]
    public GameObject winComboAndLife_panel;
    public AnimatorEvent winCombo_anim;
    public AnimatorEvent liftPoint_anim;
    /// <summary>
    /// Scrolling counters for the win streak and remaining life; SetDefualtMessage plus Default
    /// sets a value without animation, ScrollingMessage animates a change.
    /// </summary>
    public Effect_TextScolling winCombo_fxtxt;
    public Effect_TextScolling lifePoint_fxtxt;
    public GameObject winCombo_particle;
    public GameObject lifePoint_particle;

    [Header("Mask position")]
    public GameObject winComboAndLife_panel_mask;

    public GameObject hideWinComboAndLife_panel_mask;

    public GameObject playerCardBar_panel_mask;

    public GameObject hidePlayerCardBar_panel_mask;

    /// <summary>
    /// The manager references are filled in Awake by a scene lookup unless already assigned, and
    /// most handlers below call them without null checks, so each must exist in the scene.
    /// </summary>
    private VJChairManager chairManager;

    private VJChipManager chipManager;

    private VJCardManager cardManager;

    private VJMyCardManager myCardManager;

    private VJMyChairManager myChairManager;

    private VJMyChipManager myChipManager;

    private ViewerManager viewerManager;

    private TutorialController tutorialController;

    /// <summary>
    /// The last win streak shown; OnShowSummaryTotal scrolls the counter and grants a streak reward
    /// only when the server's win_stack is higher than this value.
    /// </summary>
    private int m_current_win_combo;

    /// <summary>
    /// The last known life count; OnShowSummaryTotal compares the new life against it to decide
    /// whether to animate a loss and offer the out-of-life popup.
    /// </summary>
    private int m_current_life_point;

    private int m_current_sit;

    /// <summary>
    /// The amount sent by the default bet button; the tutorial sets it to 500, PhaseStartGame
    /// starts it at min_bet on the first bet, and the double and manual bets overwrite it.
    /// </summary>
    private int m_current_bet;

    /// <summary>
    /// Twice m_current_bet, capped by the buy-in and by max_bet in PhaseStartGame; when capped at
    /// max_bet the double button reads "All in".
    /// </summary>
    private int m_double_bet;

    /// <summary>
    /// The amount the slider currently represents, computed by ManageManualBet and sent unchanged
    /// by OnClickAcceptBet.
    /// </summary>
    private int m_manual_bet;

    private int m_total_result_chip;

    private int m_tax_percent;

    private int m_total_result_double_chip;

    /// <summary>
    /// Selects which scripted hand TutorialDrawFirstCard deals and whether OnShowSummaryTotal adds
    /// the fixed tutorial reward; OnClickedTutorialStartRoundTwo sets it to 2.
    /// </summary>
    private int m_tutorial_round = 1;

    /// <summary>
    /// Saved once in Awake before the panel is hidden or moved, so every later reset returns the
    /// panel to its layout position.
    /// </summary>
    private Vector3 m_manual_panel_pos;

    /// <summary>
    /// Twenty ascending slider steps built by InitManualBetRate; ManageManualBet picks the first
    /// step at or above the slider value.
    /// </summary>
    private List<float> m_rateBetList = new List<float>();

    /// <summary>
    /// One Hashtable shared by the panel tween methods; each method clears it first so keys from a
    /// previous tween, such as "delay", do not leak into the next one.
    /// </summary>
    private Hashtable m_tween = new Hashtable();

    /// <summary>
    /// Set when the VJ closes the room or the tutorial ends; Disconnect opens the loading page only
    /// while this is false.
    /// </summary>
    private bool isRoomDestroyed;

    /// <summary>
    /// Set by OnLeaveTimeout and cleared by the connection-lost callbacks; while set,
    /// PopupConfirmContinue skips its out-of-life message.
    /// </summary>
    private bool isLeavingTimeout;

    /// <summary>
    /// Set after the first deal; OnFinishShowGameplayPanel repositions chips during dealing only
    /// while this is still false.
    /// </summary>
    private bool isFinishedFirstDraw;

    /// <summary>
    /// Remembers that the auto-draw notice was shown, so PhaseSecondDraw knows to scale it out for
    /// the player's own second card.
    /// </summary>
    private bool isAutoDrawedCard;

    /// <summary>
    /// Once set by notification 66, it suppresses later handling of that notification as well as
    /// connection-lost and disconnect popups, and the out-of-life message.
    /// </summary>
    private bool isDuplicatedLogin;

    /// <summary>
    /// The tutorial bet remembered by TutorialBettingChip; the round-two result reports its
    /// negative as the player's loss.
    /// </summary>
    private int mt_bet_chip;

    /// <summary>
    /// Starts true so ProcessStart stays idle until OnWaitStartCountdown clears it; OnJoinRoom also
    /// uses it to decide whether bet chips should be redrawn while cards are being dealt.
    /// </summary>
    private bool isFinishedCountDown = true;

    /// <summary>
    /// Wires the scene together: finds managers, puts every panel into its hidden starting state,
    /// and registers network handlers unless running in test mode or the tutorial.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // FindObjectOfType returns the first active object of the type or null, so each manager
        // and tutorial controller is expected to exist once in the scene.
        if (chairManager == null)
        {
            chairManager = GameObject.FindObjectOfType<VJChairManager>();
        }

        if (chipManager == null)
        {
            chipManager = GameObject.FindObjectOfType<VJChipManager>();
        }

        if (cardManager == null)
        {
            cardManager = GameObject.FindObjectOfType<VJCardManager>();
        }

        if (myCardManager == null)
        {
            myCardManager = GameObject.FindObjectOfType<VJMyCardManager>();
        }

        if (myChairManager == null)
        {
            myChairManager = GameObject.FindObjectOfType<VJMyChairManager>();
        }

        if (myChipManager == null)
        {
            myChipManager = GameObject.FindObjectOfType<VJMyChipManager>();
        }

        if (viewerManager == null)
        {
            viewerManager = GameObject.FindObjectOfType<ViewerManager>();
        }

        if (tutorialController == null)
        {
            tutorialController = GameObject.FindObjectOfType<TutorialController>();
        }

        if (viewerGameResultPopup == null)
        {
            viewerGameResultPopup = GameObject.FindObjectOfType<UIViewerGameResultPopup>();
        }

        // Every popup and panel starts hidden; the win and life animator objects are reactivated
        // only when those counters are shown.
        FENRARIXHelper.SetActive(block_area_button, false);
        FENRARIXHelper.SetActive(uiBet, false);
        FENRARIXHelper.SetActive(uiChoice, false);
        FENRARIXHelper.SetActive(uiAutoDrawCard, false);
        FENRARIXHelper.SetActive(yourQueue_animevnt.gameObject, false);
        // Hooks the queue popup's end so that, in the tutorial, finishing the popup advances to
        // the next page after a 0.75 second realtime wait.
        yourQueue_animevnt.AddFinishedEvent(OnFinishedYourturn);
        FENRARIXHelper.SetActive(winComboAndLife_panel, false);
        // Captured before any hide or move, because DisableUIBet on the next lines already resets
        // manual_panel to this saved position.
        m_manual_panel_pos = new Vector3(manual_panel.transform.localPosition.x, manual_panel.transform.localPosition.y, manual_panel.transform.localPosition.z);
        FENRARIXHelper.SetActive(manual_panel, false);
        FENRARIXHelper.SetActive(manual_fullbet_particle, false);
        // Must come after the manager lookups, because DisableUIBet reads
        // chairManager.MyChairNumber.
        DisableUIBet();
        FENRARIXHelper.SetActive(winCombo_anim.gameObject, false);
        FENRARIXHelper.SetActive(liftPoint_anim.gameObject, false);
        FENRARIXHelper.SetActive(winCombo_particle, false);
        FENRARIXHelper.SetActive(lifePoint_particle, false);
        draw_txt.text = TextManager.GetText(MessageData.KEY_DRAW_LABEL);
        pass_txt.text = TextManager.GetText(MessageData.KEY_PASS_LABEL);
        // The card bar starts off screen at the hidden mask, and TweenShowPlayerCardbarPanel
        // slides it in later.
        playerCardBar_panel.transform.localPosition = hidePlayerCardBar_panel_mask.transform.localPosition;
        winCombo_fxtxt.Initialize();
        lifePoint_fxtxt.Initialize();
        // A blank PlayerData so code that reads myPlayer before a room is joined finds an object;
        // OnJoinRoom replaces it.
        myPlayer = new PlayerData();
        InitManualBetRate();

        // In test mode or the tutorial no handler is registered, so room data reaches this class
        // only through direct calls to the same handler methods.
        if (GM.runMode != RunMode.TEST && !GM.inTutorial)
        {
            CM.AddJoinVJRoom(OnJoinRoom);
            CM.AddOtherPlayerSitted(OnOtherPlayerSit);
            CM.AddMeStandUp(OnMeStandUp);
            CM.AddOtherPlayerLeave(OnOtherPlayerStandOrLeave);
            CM.AddOtherPlayerStand(OnOtherPlayerStandOrLeave);
            CM.AddGameRoomState(OnGameRoomState);
            CM.AddCountdownWaitStartEvent(OnWaitStartCountdown);
            CM.AddRoomUpdatePlayerStatus(OnUpdatePlayerStatus);
            CM.AddBetChipEvent(OnBetChipEvent);
            CM.AddCountdownStartGameEvent(OnStartGameCountdown);
            CM.AddCountdownCallCardEvent(OnCallCardCountdown);
            CM.AddRoomFirstDrawCard(OnFirstDraw);
            CM.AddRoomSecondDrawCard(OnSecondDraw);
            CM.AddGetMyUserData(OnGetMyUserData);
            CM.AddGameResultEvent(OnGameResult);
            CM.AddGameShowSummaryTotalEvent(OnShowSummaryTotal);
            CM.AddPlayerTurnEvent(OnPlayerTurn);
            CM.AddAlertEvent(OnNotification);
            CM.AddRoomDisconnected(OnRoomDisconnected);
            CM.AddVJDestroyRoomEvent(OnVJDestroyRoom);
            CM.AddLobbyLoginSuccess(OnLobbyLoginSuccess);
            CNM.AddFacebookLogoutEvent(OnFacebookLogoutHandle);
            CNM.AddInternetConnectionLostEvent(OnInternetConnectionLost);
            CNM.AddLeaveTimeout(OnLeaveTimeout);
        }

        TextManager.LoadAllSceneText();
    }

    /// <summary>
    /// PlayGame stores the room in GM.gameplayRoomBO; if it is already set when the scene starts,
    /// the join handler is replayed here to build the table.
    /// </summary>
    protected override void Start()
    {
        uiMenuOption.DisableStandButton();

        if (GM.gameplayRoomBO != null)
        {
            OnJoinRoom(GM.gameplayRoomBO);
        }
    }

    /// <summary>
    /// Both steps poll flags set elsewhere, the countdown values pushed by OnWaitStartCountdown and
    /// the lobby request set by OnLobbyClicked or CallbackExitRoom.
    /// </summary>
    void Update()
    {
        ProcessStart();
        ProcessChangeLobby();
    }

    #region Private Methods

    /// <summary>
    /// Runs when the queue popup finishes; in the tutorial it waits 0.75 seconds of real time and
    /// then opens the next tutorial page.
    /// </summary>
    private void OnFinishedYourturn()
    {
        if (GM.inTutorial)
        {
            StartCoroutine(RunTutorialNextPage(0.75f));
        }
    }

    #region Show_Win_Combo_and_Life_Point

    /// <summary>
    /// Slides the panel from the hidden mask to the shown mask with a 0.7 second delay and 0.5
    /// second duration, so the move ends 1.2 seconds after the call.
    /// </summary>
    private void TweenWinComboAndLifePointPanel()
    {
        winComboAndLife_panel.SetActive(true);
        winComboAndLife_panel.transform.localPosition = hideWinComboAndLife_panel_mask.transform.localPosition;
        m_tween.Clear();
        m_tween.Add("x", winComboAndLife_panel_mask.transform.localPosition.x);
        m_tween.Add("y", winComboAndLife_panel_mask.transform.localPosition.y);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("delay", 0.7f);
        m_tween.Add("islocal", true);
        iTween.MoveTo(winComboAndLife_panel, m_tween);
    }

    /// <summary>
    /// Grows the panel from zero scale to full with a 1.2 second delay; when started together with
    /// the slide above, the growth begins as the slide ends.
    /// </summary>
    private void TweenScaleWinComboAndLifePointPanel()
    {
        FENRARIXHelper.SetActive(winComboAndLife_panel, true);
        winComboAndLife_panel.transform.localScale = Vector3.zero;
        m_tween.Clear();
        m_tween.Add("scale", Vector3.one);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("delay", 1.2f);
        iTween.ScaleTo(winComboAndLife_panel, m_tween);
    }

    /// <summary>
    /// The reverse slide, from the shown mask back to the hidden mask with no delay; OnMeStandUp
    /// runs it when the player stands.
    /// </summary>
    private void TweenHideWincomboAndLifepointPanel()
    {
        winComboAndLife_panel.SetActive(true);
        winComboAndLife_panel.transform.localPosition = winComboAndLife_panel_mask.transform.localPosition;
        m_tween.Clear();
        m_tween.Add("x", hideWinComboAndLife_panel_mask.transform.localPosition.x);
        m_tween.Add("y", hideWinComboAndLife_panel_mask.transform.localPosition.y);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("islocal", true);
        iTween.MoveTo(winComboAndLife_panel, m_tween);
    }

    /// <summary>
    /// Shrinks the panel from full scale to zero over 0.5 seconds, used together with the hide
    /// slide on standing up.
    /// </summary>
    private void TweenScaleHideWinComboAndLifePointPanel()
    {
        FENRARIXHelper.SetActive(winComboAndLife_panel, true);
        winComboAndLife_panel.transform.localScale = Vector3.one;
        m_tween.Clear();
        m_tween.Add("scale", Vector3.zero);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        iTween.ScaleTo(winComboAndLife_panel, m_tween);
    }

    #endregion Show_Win_Combo_and_Life_Point

    #region Show_CardBar_Combo_and_Life_Point

    /// <summary>
    /// Same slide pattern as the win and life panel, for the card bar, with the same 0.7 second
    /// delay.
    /// </summary>
    private void TweenShowPlayerCardbarPanel()
    {
        FENRARIXHelper.SetActive(playerCardBar_panel, true);
        playerCardBar_panel.transform.localPosition = hidePlayerCardBar_panel_mask.transform.localPosition;
        m_tween.Clear();
        m_tween.Add("x", playerCardBar_panel_mask.transform.localPosition.x);
        m_tween.Add("y", playerCardBar_panel_mask.transform.localPosition.y);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("delay", 0.7f);
        m_tween.Add("islocal", true);
        iTween.MoveTo(playerCardBar_panel, m_tween);
    }

    /// <summary>
    /// Slides the card bar from its shown mask back to the hidden mask immediately.
    /// </summary>
    private void TweenHidePlayerCardbarPanel()
    {
        FENRARIXHelper.SetActive(playerCardBar_panel, true);
        playerCardBar_panel.transform.localPosition = playerCardBar_panel_mask.transform.localPosition;
        m_tween.Clear();
        m_tween.Add("x", hidePlayerCardBar_panel_mask.transform.localPosition.x);
        m_tween.Add("y", hidePlayerCardBar_panel_mask.transform.localPosition.y);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("islocal", true);
        iTween.MoveTo(playerCardBar_panel, m_tween);
    }

    #endregion Show_CardBar_Combo_and_Life_Point

    /// <summary>
    /// Honours a pending lobby request once it is safe: at once if the player is not seated,
    /// otherwise only between rounds (INIT_GAME_START, WAIT_PLAYER, WAIT_GAME_START, END) or when
    /// the player is not in the current round.
    /// </summary>
    private void ProcessChangeLobby()
    {
        if (isGoingToLobby)
        {
            bool _isChangeLobby = false;

            if (!chairManager.AmSitting)
            {
                _isChangeLobby = true;
            }
            else
            {
                if (phaseTable == StateGameType.INIT_GAME_START ||
                               phaseTable == StateGameType.WAIT_PLAYER ||
                               phaseTable == StateGameType.WAIT_GAME_START ||
                               phaseTable == StateGameType.END)
                {
                    _isChangeLobby = true;
                }

                else if (!myPlayer.isPlay && isGoingToLobby)
                {
                    _isChangeLobby = true;
                }
            }

            if (_isChangeLobby)
            {
                // The flag is cleared before leaving so that the next Update does not start a
                // second disconnect.
                isGoingToLobby = false;
                GoBackToLobby();
            }
        }
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so the tutorial advances even if game time is
    /// slowed or paused.
    /// </summary>
    private IEnumerator RunTutorialNextPage(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        NextPageTutorial();
    }

    #region TUTORIAL

    private void NextPageTutorial()
    {
        if (GM.inTutorial)
        {
            tutorialController.NextPage();
        }
    }

    #region Start_Game

    /// <summary>
    /// Resets the tutorial to round 1 with a fixed 500 chip default bet before running the scripted
    /// start countdown.
    /// </summary>
    private void TutorialStartGame()
    {
        tutorialController.HideAll();
        m_tutorial_round = 1;
        m_current_bet = 500;
        StartCoroutine(TutorialProcessStartGame());
    }

    /// <summary>
    /// Feeds 3, 2, 1, 0 to OnWaitStartCountdown one realtime second apart; the phase is set first
    /// because that handler ignores values outside WAIT_GAME_START.
    /// </summary>
    private IEnumerator TutorialProcessStartGame()
    {
        Debug.Log("TutorialProcessStartGame");
        int _startTime = 3;
        phaseTable = StateGameType.WAIT_GAME_START;

        for (int i = _startTime; i >= 0; i--)
        {
            yield return new WaitForSecondsRealtime(1);
            OnWaitStartCountdown(i);
        }

        TutorialBet();
    }

    #endregion Start_Game

    #region Player_Bet

    /// <summary>
    /// Puts the table into the betting phase and raises the blocking button so only the tutorial's
    /// intended controls respond.
    /// </summary>
    private void TutorialBet()
    {
        phaseTable = StateGameType.WAIT_PLAYER_BET;
        FENRARIXHelper.SetActive(block_area_button, true);
        StartCoroutine(RunProcessBet());
    }

    /// <summary>
    /// Sends ticks 10, 9 and 8; the tick of 10 opens the bet UI through OnStartGameCountdown. The
    /// countdowns are then paused on chair 2, the tutorial player's chair (seat_position 1 plus
    /// one), and on the player's own seat.
    /// </summary>
    private IEnumerator RunProcessBet()
    {
        int _startTime = 10;
        int _endTime = 8;

        for (int i = _startTime; i >= _endTime; i--)
        {
            yield return new WaitForSecondsRealtime(1);
            OnStartGameCountdown(i);
        }

        StartCoroutine(RunTutorialNextPage(0));
        chairManager.PauseCountdown(2);
        myChairManager.PauseCountdown();
        // Clearing isBetting lets a later positive countdown tick reopen the bet UI, which the
        // round-two countdown relies on.
        isBetting = false;
    }

    /// <summary>
    /// Builds the bet event the server would send for the tutorial player at seat 1, with
    /// buy_in_chip already reduced by the bet, and hands it to OnBetChipEvent so chips are drawn
    /// the same way as in a live game.
    /// </summary>
    private void TutorialBettingChip(int bet_chip)
    {
        UserDataBO _userDataBO = new UserDataBO();
        _userDataBO.uid = GM.Me.uid;
        _userDataBO.name = GM.Me.name;
        _userDataBO.wallet = GM.Me.currentChip;
        _userDataBO.is_me = 1;
        _userDataBO.buy_in_chip = 2000;
        _userDataBO.bet_chip = bet_chip;
        _userDataBO.buy_in_chip -= bet_chip;
        _userDataBO.seat_position = 1;
        // Remembered for RunTutorialResultRound2, which reports a loss of exactly this amount.
        mt_bet_chip = bet_chip;
        tutorialController.HideAll();
        OnBetChipEvent(_userDataBO);
        chairManager.HideTurn(2);
        myChairManager.HideTurn();
        StartCoroutine(TutorialDrawFirstCard());
    }

    #endregion Player_Bet

    #region Draw_First_Card

    /// <summary>
    /// Builds a first-deal room payload for the tutorial player (seat 1) and the VJ (seat 0) after
    /// 2 seconds of game time; only the tutorial player gets a handcard, so the VJ seat shows only
    /// a card count.
    /// </summary>
    private IEnumerator TutorialDrawFirstCard()
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        List<UserDataBO> _userDataes = new List<UserDataBO>();
        CardBO _card = new CardBO();
        ItemBO _itemBO = new ItemBO();
        phaseTable = StateGameType.GAME_DEAL_CARD;
        yield return new WaitForSeconds(2);
        _gameRoomDataBO.room_id = 0;
        _gameRoomDataBO.title = "tutorial";
        _gameRoomDataBO.min_buyin = 500;
        _gameRoomDataBO.max_buyin = 2000;
        _gameRoomDataBO.min_bet_chip = 50;
        _gameRoomDataBO.max_bet_chip = 2000;
        _gameRoomDataBO.max_seat = 9;
        _gameRoomDataBO.seat_length = 2;
        _gameRoomDataBO.game_state = 1;
        UserDataBO _userData = new UserDataBO();

        // Round 1 deals a pok hand (is_pok 1, score 9). In PhaseFirstDrawCard the player is
        // therefore listed among the revealed hands, and since 9 is above 4 no auto-draw notice
        // appears.
        if (m_tutorial_round == 1)
        {
            _userData.uid = GM.Me.uid;
            _userData.name = GM.Me.name;
            _userData.buy_in_chip = 2000;
            _userData.seat_position = 1;
            _userData.bet_chip = 0;
            _userData.cards_on_hands_length = 2;
            _userData.receive_chip = 0;
            _userData.is_playing = 1;
            _userData.avatar = GM.Me.pic_url;
            _userData.life = 1;
            _userData.cards_on_hands_length = 2;
            _userData.is_pok = 1;
            _userData.is_me = 1;
            _userData.handcard = new HandCardBO();
            _userData.handcard.card_length = 2;
            _userData.handcard.score_point = 9;
            _userData.handcard.suit_point = 3;
            _userData.handcard.double_reward = 1;
            _userData.handcard.type = 6;
            _userData.handcard.cardsBO = new List<CardBO>();
            _card = new CardBO();
            _card.card_id = 9;
            _card.card_suit = 1;
            _card.name = "เก้า";
            _userData.handcard.cardsBO.Add(_card);
            _card = new CardBO();
            _card.card_id = 10;
            _card.card_suit = 2;
            _card.name = "สิบ";
            _userData.handcard.cardsBO.Add(_card);
            _gameRoomDataBO.userDatas = new List<UserDataBO>();
            _gameRoomDataBO.userDatas.Add(_userData);
            _userData = new UserDataBO();
            _userData.uid = 0;
            _userData.name = "VJ Mina";
            _userData.buy_in_chip = 2000;
            _userData.seat_position = 0;
            _userData.bet_chip = 0;
            _userData.receive_chip = 0;
            _userData.is_playing = 1;
            _userData.avatar = "VJ@1";
            _userData.life = 1;
            _userData.cards_on_hands_length = 2;
            _userData.is_pok = 0;
            _userData.is_me = 0;
            _gameRoomDataBO.userDatas.Add(_userData);
            // Blocks the tutorial buttons until the next tutorial popup calls
            // OnFinishedPopupTutorial.
            isClicking = true;
            OnFirstDraw(_gameRoomDataBO);
            StartCoroutine(RunTutorialNextPage(2));
        }
        else if (m_tutorial_round == 2)
        {
            _userData.uid = GM.Me.uid;
            _userData.name = GM.Me.name;
            _userData.buy_in_chip = 2000;
            _userData.seat_position = 1;
            _userData.bet_chip = 0;
            _userData.cards_on_hands_length = 2;
            _userData.receive_chip = 0;
            _userData.is_playing = 1;
            _userData.avatar = GM.Me.pic_url;
            _userData.life = 1;
            _userData.cards_on_hands_length = 2;
            _userData.is_pok = 0;
            _userData.is_me = 1;
            _userData.handcard = new HandCardBO();
            _userData.handcard.card_length = 5;
            _userData.handcard.score_point = 3;
            _userData.handcard.suit_point = 3;
            _userData.handcard.double_reward = 2;
            _userData.handcard.type = 1;
            _userData.handcard.cardsBO = new List<CardBO>();
            _card = new CardBO();
            _card.card_id = 2;
            _card.card_suit = 1;
            _card.name = "2";
            _userData.handcard.cardsBO.Add(_card);
            _card = new CardBO();
            _card.card_id = 3;
            _card.card_suit = 1;
            _card.name = "3";
            _userData.handcard.cardsBO.Add(_card);
            _gameRoomDataBO.userDatas = new List<UserDataBO>();
            _gameRoomDataBO.userDatas.Add(_userData);
            _userData = new UserDataBO();
            _userData.uid = 0;
            _userData.name = "VJ Mina";
            _userData.buy_in_chip = 2000;
            _userData.seat_position = 0;
            _userData.bet_chip = 0;
            _userData.receive_chip = 0;
            _userData.is_playing = 1;
            _userData.avatar = "VJ@1";
            _userData.life = 1;
            _userData.cards_on_hands_length = 2;
            _userData.is_pok = 0;
            _userData.is_me = 0;
            _gameRoomDataBO.userDatas.Add(_userData);
            isClicking = true;
            OnFirstDraw(_gameRoomDataBO);
            StartCoroutine(RunTutorialStartDrawSecondPhase());
        }
    }

    #endregion Draw_First_Card

    #region Result

    /// <summary>
    /// Scripts the round-one win. The player's receive_chip_tax of 95 is positive, so
    /// OnShowSummaryTotal uses 95 as the popup amount, and bet_chip 0 adds nothing to it.
    /// </summary>
    public IEnumerator RunTutorialResult(float time)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        List<UserDataBO> _userDataes = new List<UserDataBO>();
        CardBO _card = new CardBO();
        ItemBO _itemBO = new ItemBO();
        // The phase is set before the wait so handlers called meanwhile already see GAME_RESULT.
        phaseTable = StateGameType.GAME_RESULT;
        tutorialController.HideAll();
        isClicking = true;
        yield return new WaitForSeconds(time);
        _gameRoomDataBO.room_id = 0;
        _gameRoomDataBO.title = "tutorial";
        _gameRoomDataBO.min_buyin = 500;
        _gameRoomDataBO.max_buyin = 2000;
        _gameRoomDataBO.min_bet_chip = 50;
        _gameRoomDataBO.max_bet_chip = 2000;
        _gameRoomDataBO.max_seat = 9;
        _gameRoomDataBO.seat_length = 2;
        _gameRoomDataBO.game_state = 1;
        UserDataBO _userData = new UserDataBO();
        _userData.uid = GM.Me.uid;
        _userData.name = GM.Me.name;
        _userData.buy_in_chip = 2000;
        _userData.bet_chip = 0;
        _userData.receive_chip = 100;
        _userData.receive_chip_tax = 95;
        _userData.seat_position = 1;
        _userData.cards_on_hands_length = 2;
        _userData.receive_chip = 0;
        _userData.is_playing = 1;
        _userData.avatar = GM.Me.pic_url;
        _userData.life = 1;
        _userData.cards_on_hands_length = 2;
        _userData.is_pok = 1;
        _userData.is_me = 1;
        _userData.isWin = 1;
        _userData.win_stack = 1;
        _userData.handcard = new HandCardBO();
        _userData.handcard.card_length = 2;
        _userData.handcard.score_point = 9;
        _userData.handcard.suit_point = 3;
        _userData.handcard.double_reward = 1;
        _userData.handcard.type = 6;
        _userData.handcard.cardsBO = new List<CardBO>();
        _card = new CardBO();
        _card.card_id = 9;
        _card.card_suit = 1;
        _card.name = "9";
        _userData.handcard.cardsBO.Add(_card);
        _card = new CardBO();
        _card.card_id = 10;
        _card.card_suit = 2;
        _card.name = "10";
        _userData.handcard.cardsBO.Add(_card);
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        _gameRoomDataBO.userDatas.Add(_userData);
        _userData = new UserDataBO();
        _userData.uid = 0;
        _userData.name = "VJ Mina";
        _userData.buy_in_chip = 2000;
        _userData.bet_chip = 0;
        _userData.receive_chip = -50;
        _userData.receive_chip_tax = -50;
        _userData.seat_position = 0;
        _userData.bet_chip = 0;
        _userData.is_playing = 1;
        _userData.avatar = "VJ@1";
        _userData.life = 1;
        _userData.cards_on_hands_length = 2;
        _userData.is_pok = 0;
        _userData.is_me = 0;
        _userData.isWin = 0;
        _userData.win_stack = 0;
        _userData.handcard = new HandCardBO();
        _userData.handcard.card_length = 2;
        _userData.handcard.score_point = 7;
        _userData.handcard.suit_point = 3;
        _userData.handcard.double_reward = 1;
        _userData.handcard.type = 1;
        _userData.handcard.cardsBO = new List<CardBO>();
        _card = new CardBO();
        _card.card_id = 6;
        _card.card_suit = 2;
        _card.name = "6";
        _userData.handcard.cardsBO.Add(_card);
        _card = new CardBO();
        _card.card_id = 1;
        _card.card_suit = 3;
        _card.name = "A";
        _userData.handcard.cardsBO.Add(_card);
        _gameRoomDataBO.userDatas.Add(_userData);
        isClicking = true;
        // OnGameRoomState with GAME_RESULT clears isBetting and isTurning first; in the tutorial,
        // OnGameResult then also runs the summary that a server would otherwise send.
        OnGameRoomState(phaseTable);
        OnGameResult(_gameRoomDataBO);
    }

    /// <summary>
    /// Called from the tutorial result panel; it restores the VJ name and moves to the next page,
    /// and does nothing outside the tutorial.
    /// </summary>
    public void CallbackFormTutorialResultPanel()
    {
        if (GM.inTutorial)
        {
            viewerManager.ShowVJName();
            NextPageTutorial();
        }
    }

    #endregion Result

    #region LifePoint

    /// <summary>
    /// Hides the tutorial pages and blocks clicks while the win-streak counter plays, then opens
    /// the next page after the given seconds.
    /// </summary>
    public IEnumerator RunTutorialWinCombo(float time)
    {
        tutorialController.HideAll();
        isClicking = true;
        yield return new WaitForSeconds(time);
        NextPageTutorial();
    }

    #endregion LifePoint

    #region Round2

    /// <summary>
    /// Starts round 2 with a status update that gives both seats one life and no cards.
    /// OnUpdatePlayerStatus stores the player's life in m_current_life_point from this update.
    /// </summary>
    public void TutorialStartGameRound2()
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        List<UserDataBO> _userDataes = new List<UserDataBO>();
        _gameRoomDataBO.room_id = 0;
        _gameRoomDataBO.title = "tutorial";
        _gameRoomDataBO.min_buyin = 500;
        _gameRoomDataBO.max_buyin = 2000;
        _gameRoomDataBO.min_bet_chip = 50;
        _gameRoomDataBO.max_bet_chip = 2000;
        _gameRoomDataBO.max_seat = 9;
        _gameRoomDataBO.seat_length = 2;
        _gameRoomDataBO.game_state = 1;
        _gameRoomDataBO.userDatas = new List<UserDataBO>();
        UserDataBO _userData = new UserDataBO();
        _userData.uid = GM.Me.uid;
        _userData.name = GM.Me.name;
        _userData.buy_in_chip = 2000;
        _userData.bet_chip = 0;
        _userData.receive_chip = 0;
        _userData.receive_chip_tax = 0;
        _userData.seat_position = 1;
        _userData.cards_on_hands_length = 0;
        _userData.is_playing = 1;
        _userData.avatar = GM.Me.pic_url;
        _userData.life = 1;
        _userData.play_life = 1;
        _userData.is_me = 1;
        _userData.isWin = 1;
        _userData.win_stack = 1;
        _gameRoomDataBO.userDatas.Add(_userData);
        _userData = new UserDataBO();
        _userData.uid = 0;
        _userData.name = "VJ Mina";
        _userData.buy_in_chip = 2000;
        _userData.bet_chip = 0;
        _userData.receive_chip = 0;
        _userData.receive_chip_tax = 0;
        _userData.seat_position = 0;
        _userData.bet_chip = 0;
        _userData.is_playing = 1;
        _userData.avatar = "VJ@1";
        _userData.life = 1;
        _userData.play_life = 1;
        _userData.cards_on_hands_length = 0;
        _userData.is_pok = 0;
        _userData.is_me = 0;
        _userData.isWin = 0;
        _userData.win_stack = 0;
        _gameRoomDataBO.userDatas.Add(_userData);
        OnUpdatePlayerStatus(_gameRoomDataBO);
        tutorialController.HideAll();
        StartCoroutine(TutorialProcessStartGameRound2());
    }

    #region Start_Game_Round2

    /// <summary>
    /// Same 3-to-0 start countdown as round 1; the betting phase is then entered without the pause
    /// used in round 1.
    /// </summary>
    private IEnumerator TutorialProcessStartGameRound2()
    {
        int _startTime = 3;
        phaseTable = StateGameType.WAIT_GAME_START;

        for (int i = _startTime; i >= 0; i--)
        {
            yield return new WaitForSecondsRealtime(1);
            OnWaitStartCountdown(i);
        }

        // Set Player Bet Start
        phaseTable = StateGameType.WAIT_PLAYER_BET;
        FENRARIXHelper.SetActive(block_area_button, true);
        StartCoroutine(RunProcessBetRound2());
    }

    #endregion Start_Game_Round2

    #region Player_Bet_Round2

    /// <summary>
    /// Sends ticks 10 down to 0; the tick of 10 also opens the next tutorial page. A bet button
    /// sets isMeSuccessGamble and calls TutorialBettingChip itself, so the loop only closes the bet
    /// UI with a 0 tick and stops.
    /// </summary>
    private IEnumerator RunProcessBetRound2()
    {
        int _startTime = 10;
        int _endTime = 0;

        for (int i = _startTime; i >= _endTime; i--)
        {
            yield return new WaitForSecondsRealtime(1);
            OnStartGameCountdown(i);

            if (i == 10)
            {
                NextPageTutorial();
            }

            if (isMeSuccessGamble)
            {
                OnStartGameCountdown(0);
                yield break;
            }
        }

        // Call FOrce Value
        isMeSuccessGamble = true;
        DisableUIBet();
        myPlayer.buyin -= m_current_bet;
        TutorialBettingChip(m_current_bet);
    }

    #endregion Player_Bet_Round2

    #region Draw_Second_Card_Round2

    /// <summary>
    /// Opens a 15 second draw-or-pass turn for chair 2 two seconds after the deal, then one second
    /// later shows the next page and pauses both the tutorial and the turn countdowns until
    /// ContinueStartDrawSecondPhase.
    /// </summary>
    private IEnumerator RunTutorialStartDrawSecondPhase()
    {
        UserDataBO _userData = new UserDataBO();
        phaseTable = StateGameType.WAIT_PLAYER_CALL_CARD;
        _userData.uid = GM.Me.uid;
        _userData.name = GM.Me.name;
        _userData.seat_position = 1;
        int _myChairNumber = _userData.seat_position + 1;
        int _start_time = 15;
        yield return new WaitForSeconds(2);
        OnCallCardCountdown(_userData, _start_time);
        yield return new WaitForSeconds(1);
        NextPageTutorial();
        tutorialController.Pause();
        myChairManager.PauseCountdown();
        chairManager.PauseCountdown(_myChairNumber);
    }

    /// <summary>
    /// Resumes the paused turn countdowns for chair 2 and the player's seat, advances the page, and
    /// starts the watcher that passes automatically if no choice is made.
    /// </summary>
    public void ContinueStartDrawSecondPhase()
    {
        int _myChairNumber = 2;
        isClicking = true;
        chairManager.ContinueCountdown(_myChairNumber);
        myChairManager.ContinueCountdown();
        NextPageTutorial();
        StartCoroutine(RunProcessContinueStartDrawSecondPhase());
    }

    /// <summary>
    /// Waits up to 16 seconds (15 down to 0 inclusive). Pressing draw or pass clears isTurning
    /// through TutorialSelectDrawCard or TutorialSelectPassCard, which ends the wait; otherwise the
    /// turn is passed.
    /// </summary>
    private IEnumerator RunProcessContinueStartDrawSecondPhase()
    {
        int _startTime = 15;
        int _endTime = 0;

        for (int i = _startTime; i >= _endTime; i--)
        {
            yield return new WaitForSeconds(1);

            if (!isTurning)
            {
                yield break;
            }
        }

        TutorialSelectPassCard();
    }

    #endregion Draw_Second_Card_Round2

    #region Result_Round2

    /// <summary>
    /// Scripts drawing a third card: the hand becomes three cards scoring 5, the turn markers and
    /// choice panel are closed, and the round-two result follows 2 seconds later with is_draw_card
    /// true.
    /// </summary>
    private void TutorialSelectDrawCard()
    {
        CardBO _card = new CardBO();
        UserDataBO _userData = new UserDataBO();
        int _myChairNumber = 2;
        _userData.uid = GM.Me.uid;
        _userData.name = GM.Me.name;
        _userData.seat_position = 1;
        _userData.cards_on_hands_length = 2;
        _userData.receive_chip = 0;
        _userData.is_playing = 1;
        _userData.avatar = GM.Me.pic_url;
        _userData.life = 1;
        _userData.cards_on_hands_length = 3;
        _userData.is_pok = 0;
        _userData.is_me = 1;
        _userData.handcard = new HandCardBO();
        _userData.handcard.card_length = 3;
        _userData.handcard.score_point = 5;
        _userData.handcard.suit_point = 3;
        _userData.handcard.double_reward = 3;
        _userData.handcard.type = 1;
        _userData.handcard.cardsBO = new List<CardBO>();
        _card = new CardBO();
        _card.card_id = 2;
        _card.card_suit = 1;
        _card.name = "2";
        _userData.handcard.cardsBO.Add(_card);
        _card = new CardBO();
        _card.card_id = 3;
        _card.card_suit = 1;
        _card.name = "3";
        _userData.handcard.cardsBO.Add(_card);
        _card = new CardBO();
        _card.card_id = 10;
        _card.card_suit = 1;
        _card.name = "10";
        _userData.handcard.cardsBO.Add(_card);
        OnSecondDraw(_userData);
        chairManager.HideTurn(_myChairNumber);
        myChairManager.HideTurn();
        DisableUIChoice();
        isTurning = false;
        StartCoroutine(RunTutorialResultRound2(2, true));
    }

    /// <summary>
    /// Scripts passing: the hand stays at two cards and the result follows with is_draw_card false.
    /// </summary>
    private void TutorialSelectPassCard()
    {
        int _myChairNumber = 2;
        chairManager.HideTurn(_myChairNumber);
        myChairManager.HideTurn();
        DisableUIChoice();
        isTurning = false;
        StartCoroutine(RunTutorialResultRound2(2, false));
    }

    /// <summary>
    /// Both branches make the tutorial player lose with life 0 and a loss of mt_bet_chip. With a
    /// 500 bet, receive_chip_tax is -500, which is not positive, so OnShowSummaryTotal takes
    /// receive_chip, -500, and shows the lose popup. Only the number of cards shown differs between
    /// the branches.
    /// </summary>
    public IEnumerator RunTutorialResultRound2(float time, bool is_draw_card)
    {
        GameRoomDataBO _gameRoomDataBO = new GameRoomDataBO();
        List<UserDataBO> _userDataes = new List<UserDataBO>();
        CardBO _card = new CardBO();
        ItemBO _itemBO = new ItemBO();
        phaseTable = StateGameType.GAME_RESULT;
        tutorialController.HideAll();
        isClicking = true;
        yield return new WaitForSeconds(time);
        _gameRoomDataBO.room_id = 0;
        _gameRoomDataBO.title = "tutorial";
        _gameRoomDataBO.min_buyin = 500;
        _gameRoomDataBO.max_buyin = 2000;
        _gameRoomDataBO.min_bet_chip = 50;
        _gameRoomDataBO.max_bet_chip = 2000;
        _gameRoomDataBO.max_seat = 9;
        _gameRoomDataBO.seat_length = 2;
        _gameRoomDataBO.game_state = 1;
        UserDataBO _userData = new UserDataBO();

        if (is_draw_card)
        {
            _userData.uid = GM.Me.uid;
            _userData.name = GM.Me.name;
            _userData.buy_in_chip = 2000;
            _userData.bet_chip = -mt_bet_chip;
            _userData.receive_chip = -mt_bet_chip;
            _userData.receive_chip_tax = -mt_bet_chip;
            _userData.seat_position = 1;
            _userData.cards_on_hands_length = 2;
            _userData.is_playing = 1;
            _userData.avatar = GM.Me.pic_url;
            _userData.life = 0;
            _userData.cards_on_hands_length = 3;
            _userData.is_pok = 0;
            _userData.is_me = 1;
            _userData.isWin = 0;
            _userData.win_stack = 1;
            _userData.handcard = new HandCardBO();
            _userData.handcard.card_length = 3;
            _userData.handcard.score_point = 5;
            _userData.handcard.suit_point = 3;
            _userData.handcard.double_reward = 3;
            _userData.handcard.type = 1;
            _userData.handcard.cardsBO = new List<CardBO>();
            _card = new CardBO();
            _card.card_id = 2;
            _card.card_suit = 1;
            _card.name = "2";
            _userData.handcard.cardsBO.Add(_card);
            _card = new CardBO();
            _card.card_id = 3;
            _card.card_suit = 1;
            _card.name = "3";
            _userData.handcard.cardsBO.Add(_card);
            _card = new CardBO();
            _card.card_id = 10;
            _card.card_suit = 1;
            _card.name = "10";
            _userData.handcard.cardsBO.Add(_card);
            _gameRoomDataBO.userDatas = new List<UserDataBO>();
            _gameRoomDataBO.userDatas.Add(_userData);
        }
        else
        {
            _userData.uid = GM.Me.uid;
            _userData.name = GM.Me.name;
            _userData.buy_in_chip = 2000;
            _userData.bet_chip = -mt_bet_chip;
            _userData.receive_chip = -mt_bet_chip;
            _userData.receive_chip_tax = -mt_bet_chip;
            _userData.seat_position = 1;
            _userData.cards_on_hands_length = 2;
            _userData.is_playing = 1;
            _userData.avatar = GM.Me.pic_url;
            _userData.life = 0;
            _userData.cards_on_hands_length = 3;
            _userData.is_pok = 0;
            _userData.is_me = 1;
            _userData.isWin = 0;
            _userData.win_stack = 1;
            _userData.handcard = new HandCardBO();
            _userData.handcard.card_length = 2;
            _userData.handcard.score_point = 5;
            _userData.handcard.suit_point = 3;
            _userData.handcard.double_reward = 2;
            _userData.handcard.type = 1;
            _userData.handcard.cardsBO = new List<CardBO>();
            _card = new CardBO();
            _card.card_id = 2;
            _card.card_suit = 1;
            _card.name = "2";
            _userData.handcard.cardsBO.Add(_card);
            _card = new CardBO();
            _card.card_id = 3;
            _card.card_suit = 1;
            _card.name = "3";
            _userData.handcard.cardsBO.Add(_card);
            _gameRoomDataBO.userDatas = new List<UserDataBO>();
            _gameRoomDataBO.userDatas.Add(_userData);
        }

        _userData = new UserDataBO();
        _userData.uid = 0;
        _userData.name = "VJ Mina";
        _userData.buy_in_chip = 2000;
        _userData.bet_chip = 0;
        _userData.receive_chip = -500;
        _userData.receive_chip_tax = -500;
        _userData.seat_position = 0;
        _userData.bet_chip = 0;
        _userData.receive_chip = 0;
        _userData.is_playing = 1;
        _userData.avatar = "VJ@1";
        _userData.life = 1;
        _userData.cards_on_hands_length = 2;
        _userData.is_pok = 0;
        _userData.is_me = 0;
        _userData.isWin = 1;
        _userData.is_vip = 0;
        _userData.win_stack = 0;
        _userData.handcard = new HandCardBO();
        _userData.handcard.card_length = 2;
        _userData.handcard.score_point = 7;
        _userData.handcard.suit_point = 3;
        _userData.handcard.double_reward = 1;
        _userData.handcard.type = 1;
        _userData.handcard.cardsBO = new List<CardBO>();
        _card = new CardBO();
        _card.card_id = 6;
        _card.card_suit = 2;
        _card.name = "6";
        _userData.handcard.cardsBO.Add(_card);
        _card = new CardBO();
        _card.card_id = 1;
        _card.card_suit = 3;
        _card.name = "A";
        _userData.handcard.cardsBO.Add(_card);
        _gameRoomDataBO.userDatas.Add(_userData);
        isClicking = true;
        OnGameRoomState(phaseTable);
        OnGameResult(_gameRoomDataBO);
        // Because the summary skips the life animation in the tutorial, the tutorial plays it
        // itself: after 5 seconds the next page follows, leading to TutorialLossYourLife.
        StartCoroutine(RunTutorialLifePoint());
        // The status update after the result pushes the new life of 0 to the chairs and to
        // m_current_life_point.
        OnUpdatePlayerStatus(_gameRoomDataBO);
    }

    private IEnumerator RunTutorialLifePoint()
    {
        yield return new WaitForSeconds(5);
        viewerManager.ShowVJName();
        NextPageTutorial();
    }

    /// <summary>
    /// Zeroing the delay makes the life counter scroll to 0 immediately, then the next page opens 2
    /// seconds later.
    /// </summary>
    public void TutorialLossYourLife()
    {
        tutorialController.HideAll();
        lifePoint_fxtxt.delay = 0;
        lifePoint_fxtxt.ScrollingMessage("0");
        StartCoroutine(RunTutorialNextPage(2));
    }

    #endregion Result_Round2

    #endregion Round2

    #region End_Tutorial

    /// <summary>
    /// Logs the tutorial-complete analytics event once: the PlayerPrefs key is checked for 1 or
    /// more and then set to 0, so the event is not sent again.
    /// </summary>
    public void EndTutorial()
    {
        tutorialController.HideAll();

        if (PlayerPrefs.GetInt("KEYACCOUNT_FIRST_PLAY") >= 1)
        {
            if (FirebaseManager.Instance.IsInitialized)
            {
                FirebaseAnalyticPackage _firebaseAnalycticPackage = new FirebaseAnalyticPackage(FirebaseAnalyticsDefine.event_tutorial_complete);
                FirebaseManager.Instance.AnalyticsLogEvent(_firebaseAnalycticPackage);
            }

            PlayerPrefs.SetInt("KEYACCOUNT_FIRST_PLAY", 0);
        }

        // The popup's callback, CallbackPopupEndTutorial, finishes the exit when the player closes
        // it.
        UI_PopupResultPage.OpenTextResult(TextManager.GetText("GAMEPLAY_TUTORIAL_END_MSG"), CallbackPopupEndTutorial);
    }

    /// <summary>
    /// Returns an int as the popup callback requires. Marking the room destroyed and leaving the
    /// tutorial flag off before GoToLobby means the next scene starts outside tutorial mode.
    /// </summary>
    private int CallbackPopupEndTutorial()
    {
        if (LobbyManager.Instance != null)
        {
            FENRARIXHelper.SetActive(LobbyManager.Instance.canvas.gameObject, true);
        }

        GM.inTutorial = false;
        isRoomDestroyed = true;
        GoToLobby();
        return 1;
    }

    #endregion End_Tutorial

    #endregion TUTORIAL

    /// <summary>
    /// Builds the steps 0.05, 0.10 up to 1.00 by adding 0.05 twenty times, and puts the slider on
    /// the first step with the full-bet marker hidden.
    /// </summary>
    private void InitManualBetRate()
    {
        m_rateBetList = new List<float>();
        float _base = 0;
        manual_fullbet_obj.SetActive(false);
        manual_slide.value = 0.05f;

        for (int i = 0; i < 20; i++)
        {
            _base += 0.05f;
            m_rateBetList.Add(_base);
        }
    }

    private void HideVJName()
    {
        FENRARIXHelper.SetActive(vj_name_txt, false);
    }

    /// <summary>
    /// Starts a challenge from a room payload. In a live game only GM state and UI are set, because
    /// the registered join handler builds the table; the tutorial has no handlers, so it calls
    /// OnJoinRoom directly.
    /// </summary>
    public void PlayGame(GameRoomDataBO gameRoomDataBO)
    {
        CloseAdsBanner();
        GM.gameplayRoomBO = gameRoomDataBO;

        if (!GM.inTutorial)
        {
            GM.isJoiningVJGameplayRoom = true;
            GM.inPlayerChallengeVJGamePlay = true;
            GM.inChallengeVJ = true;
            PopupYourQueueTurn();
            TweenScaleWinComboAndLifePointPanel();
            TweenShowPlayerCardbarPanel();
        }
        else
        {
            GM.inPlayerChallengeVJGamePlay = true;
            GM.inChallengeVJ = true;
            isClicking = true;
            OnJoinRoom(gameRoomDataBO);
            PopupYourQueueTurn();
            TweenScaleWinComboAndLifePointPanel();
            TweenShowPlayerCardbarPanel();

            if (FirebaseManager.Instance.IsInitialized)
            {
                FirebaseManager.Instance.AnalyticsSetCurrentScene(FirebaseAnalyticsDefine.screen_name_vj, FirebaseAnalyticsDefine.screen_class_default);
            }
        }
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
    /// Shows or hides the auto-draw notice with a 0.3 second scale tween after the given delay;
    /// iTween.Stop first cancels any running tween on the notice so the show starts cleanly.
    /// </summary>
    private void EnableUIAutoDrawText(bool _enabled, float delay = 0)
    {
        Hashtable _hash = new Hashtable();

        if (_enabled)
        {
            isAutoDrawedCard = true;
            FENRARIXHelper.SetActive(uiAutoDrawCard, true);
            uiAutoDrawCard.transform.localScale = Vector3.zero;
            iTween.Stop(uiAutoDrawCard);
            _hash.Clear();
            _hash.Add("scale", Vector3.one);
            _hash.Add("easetype", iTween.EaseType.easeOutBack);
            _hash.Add("time", 0.3f);
            _hash.Add("delay", delay);
            _hash.Add("islocal", true);
            iTween.ScaleTo(uiAutoDrawCard, _hash);
        }
        else
        {
            isAutoDrawedCard = false;
            FENRARIXHelper.SetActive(uiAutoDrawCard, true);
            uiAutoDrawCard.transform.localScale = Vector3.one;
            _hash.Clear();
            _hash.Add("scale", Vector3.zero);
            _hash.Add("easetype", iTween.EaseType.easeOutBack);
            _hash.Add("time", 0.3f);
            _hash.Add("delay", delay);
            _hash.Add("islocal", true);
            _hash.Add("oncompletetarget", gameObject);
            // iTween calls the oncomplete method by name on oncompletetarget, so renaming
            // OnCompleteDisbaleUIAutoDrawText without updating this string would leave the notice
            // active at zero scale.
            _hash.Add("oncomplete", "OnCompleteDisbaleUIAutoDrawText");
            iTween.ScaleTo(uiAutoDrawCard, _hash);
        }
    }

    private void OnCompleteDisbaleUIAutoDrawText()
    {
        FENRARIXHelper.SetActive(uiAutoDrawCard, false);
    }

    /// <summary>
    /// Returns the bet UI to its closed layout: manual entry button visible, manual panel at its
    /// saved position and hidden. The chair turn marker is cleared only when MyChairNumber is not
    /// 0.
    /// </summary>
    private void DisableUIBet()
    {
        manualBet_interactive_btn.gameObject.SetActive(true);
        // The two-argument Vector3 sets z to 0, so only x and y of the saved position are
        // restored.
        manual_panel.transform.localPosition = new Vector3(m_manual_panel_pos.x, m_manual_panel_pos.y);
        manual_panel.SetActive(false);
        uiBet.SetActive(false);

        if (chairManager.MyChairNumber != 0)
        {
            chairManager.HideTurn(chairManager.MyChairNumber);
        }
    }

    /// <summary>
    /// Resets the manual bet controls for a new betting turn and recomputes the slider amount. The
    /// accept button stays hidden until OnClickManualBet opens the panel.
    /// </summary>
    private void UpdateManualBetInterface()
    {
        int _temp = 0;

        if (acceptBet_btn.gameObject.activeSelf)
        {
            acceptBet_btn.gameObject.SetActive(false);
        }

        // When the minimum bet is at least the whole buy-in the only legal bet is everything, so
        // the bet becomes the buy-in, the slider is locked at 1 and the preset buttons are hidden.
        // For example, with min_bet 500 and a buy-in of 400, the bet is 400.
        if (min_bet >= myPlayer.buyin)
        {
            m_current_bet = myPlayer.buyin;
            manual_slide.value = 1f;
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
    /// Turns the slider into a chip amount and refreshes the labels. The bettable total is the
    /// buy-in capped at max_bet, and the slider is snapped to the first step at or above its value
    /// whose amount reaches min_bet. The result is stored in m_manual_bet and returned.
    /// </summary>
    private int ManageManualBet()
    {
        int _total = 0;
        int _temp = 0;
        int _temp2 = 0;
        int _temp3 = 0;

        if (myPlayer != null)
        {
            // Example: a buy-in of 3000 with max_bet 2000 gives a total of 2000, while a buy-in of
            // 1500 gives 1500.
            if (myPlayer.buyin <= max_bet)
            {
                _total = myPlayer.buyin;
            }
            else
            {
                _total = max_bet;
            }

            for (int i = 0; i < m_rateBetList.Count; i++)
            {
                if (manual_slide.value <= m_rateBetList[i])
                {
                    // The step is turned into a whole percentage by truncating step times 100,
                    // then applied with integer arithmetic; a step that yields 25 percent of 2000
                    // gives 25 * 2000 / 100 = 500.
                    _temp2 = (int)(m_rateBetList[i] * 100);
                    _temp = _temp2 * _total / 100;

                    // Steps whose amount is below min_bet are skipped, so the slider moves up to
                    // the smallest step that is a legal bet; with min_bet 600 and a total of 2000,
                    // the 25 percent step (500) is passed over for 30 percent (600).
                    if (min_bet <= _temp)
                    {
                        manual_slide.value = m_rateBetList[i];
                        _temp2 = Mathf.FloorToInt(m_rateBetList[i] * 100);
                        m_manual_bet = _temp2 * _total / 100;
                        break;
                    }
                }
            }

            // When no step was accepted and no earlier amount is held, the bet falls back to
            // min_bet.
            if (m_manual_bet <= 0)
            {
                m_manual_bet = min_bet;
            }

            // The preset labels use exact integer fractions of the total; for 2000 they read 500,
            // 1000, 1500 and 2000 before formatting.
            _temp3 = (25 * _total / 100);
            manualBet1_txt.text = "" + FENRARIXHelper.ConvertCurrency(FENRARIXHelper.SimplyRoundUp(_temp3, 2));
            _temp3 = (50 * _total / 100);
            manualBet2_txt.text = "" + FENRARIXHelper.ConvertCurrency(FENRARIXHelper.SimplyRoundUp(_temp3, 2));
            _temp3 = (75 * _total / 100);
            manualBet3_txt.text = "" + FENRARIXHelper.ConvertCurrency(FENRARIXHelper.SimplyRoundUp(_temp3, 2));
            _temp3 = (100 * _total / 100);
            manualBet4_txt.text = "" + FENRARIXHelper.ConvertCurrency(FENRARIXHelper.SimplyRoundUp(_temp3, 2));

            // _temp2 holds the percentage of the last step examined, so 100 means the slider ended
            // on the full step; the full-bet marker and particle are then shown and the amount is
            // left unrounded.
            if (_temp2 == 100)
            {
                if (manual_fullbet_obj != null && !manual_fullbet_obj.activeSelf)
                {
                    manual_fullbet_obj.SetActive(true);
                }

                if (manual_fullbet_particle != null && !manual_fullbet_particle.activeSelf)
                {
                    manual_fullbet_particle.SetActive(true);
                }
            }
            else
            {
                // Amounts below the full bet go through SimplyRoundUp with 2 before display and
                // sending.
                m_manual_bet = FENRARIXHelper.SimplyRoundUp(m_manual_bet, 2);

                if (manual_fullbet_obj != null && manual_fullbet_obj.activeSelf)
                {
                    manual_fullbet_obj.SetActive(false);
                }

                if (manual_fullbet_particle != null && manual_fullbet_particle.activeSelf)
                {
                    manual_fullbet_particle.SetActive(false);
                }
            }

            // The chip stack follows the snapped slider value, not the raw value the user dragged.
            chipManager.SlideManualBet(manual_slide.value);
            manualTotalBet_txt.text = "" + FENRARIXHelper.ConvertCurrency(m_manual_bet);
        }

        return m_manual_bet;
    }

    /// <summary>
    /// Lays out the table again when the gameplay panel finishes appearing, chosen by phase: chips
    /// during betting, the card bar during dealing and results, and the card bar hidden for the
    /// summary and end.
    /// </summary>
    public void OnFinishShowGameplayPanel()
    {
        if (phaseTable == StateGameType.WAIT_PLAYER_BET)
        {
            chipManager.ChangePosition();
        }
        else if (phaseTable == StateGameType.GAME_READY)
        {
            chipManager.ChangePosition();
        }
        else if (phaseTable == StateGameType.GAME_DEAL_CARD || phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD)
        {
            chairManager.ScaleShowVJCardBarPanel();

            // Chips are repositioned during dealing only until the first deal has been processed,
            // after which PhaseFirstDrawCard has already hidden them.
            if (!isFinishedFirstDraw)
            {
                chipManager.ChangePosition();
            }
        }
        else if (phaseTable == StateGameType.GAME_RESULT || phaseTable == StateGameType.WAIT_VJ_SUMMARY)
        {
            chairManager.ScaleShowVJCardBarPanel();
        }
        else if (phaseTable == StateGameType.SHOW_VJ_SUMMARY_TOTAL || phaseTable == StateGameType.END)
        {
            chairManager.ScaleHideVJCardBarPanel();
        }
    }

    /// <summary>
    /// Leaves for the lobby scene: removes every registered handler so none fire during the scene
    /// change, switches music, closes the banner, shows the loading page and loads LobbyScene
    /// asynchronously.
    /// </summary>
    public void GoToLobby()
    {
        if (isRoomDestroyed)
        {
            UI_LoadingPage.OpenPage(false);
        }

        ClearAllEvent();
        CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);
        FENRARIXSoundManager.Instance.PlayMusic("Title");
        CloseAdsBanner();
        UI_LoadingPage.OpenPage(false);
        FENRARIXSceneManager.LoadSceneAsync("LobbyScene");
    }

    public void CloseAdsBanner()
    {
        AdsManager.Instance.CloseBanner("VJStreamingBanner");
    }

    /// <summary>
    /// The room events, three network callbacks and the lobby login handler are removed.
    /// </summary>
    private void ClearAllEvent()
    {
        // ClearAllEvent runs before every scene change from this class, including the lobby,
        // connection-lost and login paths.
        CM.RemoveAllVJRoomEvent();
        CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);
        CNM.RemoveFacebookLogoutHandle(OnFacebookLogoutHandle);
        CNM.RemoveInternetConnectionLost(OnInternetConnectionLost);
        CNM.RemoveLeaveTimeout(OnLeaveTimeout);
    }

    #endregion Private Methods

    #region LOBBY MANAGER

    /// <summary>
    /// The flag makes OnRoomDisconnected reconnect to the lobby server instead of showing the
    /// connection-lost popup; OnLobbyLoginSuccess then loads the lobby.
    /// </summary>
    private void GoBackToLobby()
    {
        GM.isConnectingLobby = true;
        Disconnect();
    }

    /// <summary>
    /// Shows the loading page unless the room was already destroyed, and disconnects only if a room
    /// connection is still open.
    /// </summary>
    private void Disconnect()
    {
        if (!isRoomDestroyed)
        {
            UI_LoadingPage.OpenPage(false);
        }

        if (CM.IsRoomConnected)
        {
            CM.DisconnectRoom();
        }
    }

    /// <summary>
    /// Refreshes chips and gold from the server and plays the level-up popup only when the level
    /// went up; an equal or lower level leaves the stored level unchanged.
    /// </summary>
    private void OnGetMyUserData(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        GM.Me.currentChip = userDataBO.wallet;
        GM.Me.current_diamond = userDataBO.gold;
        UIShopAutoBuy.RefreshUserPanel();

        if (GM.Me.level < userDataBO.level)
        {
            GM.Me.level = userDataBO.level;
            StartCoroutine(PopupLevelUp());
        }
    }

    /// <summary>
    /// Rebuilds the whole table from a join payload, whether joining fresh or rejoining mid-round.
    /// Each seat becomes a PlayerData that is placed in a chair, and the current phase then decides
    /// what to restore: bet chips, the card bar, or the winners and end-of-round cleanup.
    /// </summary>
    private void OnJoinRoom(GameRoomDataBO gameRoomDataBO)
    {
        FENRARIXUnityDebug.Log("ALREADY JOIN ROOM : " + LitJson.JsonMapper.ToJson(gameRoomDataBO));
        // Variable
        List<PlayerData> _playerDataList = new List<PlayerData>();
        List<PlayerData> _winnerList = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        myPlayer = new PlayerData();
        Card _card;
        int _index = 0;
        int _totalTax = 0;
        // MAIN
        this.gameRoomDataBO = gameRoomDataBO;
        min_bet = gameRoomDataBO.min_bet_chip;
        max_bet = gameRoomDataBO.max_bet_chip;
        min_buyin = gameRoomDataBO.min_buyin;
        max_buyin = gameRoomDataBO.max_buyin;

        // Indexes userDatas from 0 to seat_length - 1, so the payload must carry at least
        // seat_length entries; the chair number is seat_position plus one, so seat 0 sits in chair
        // 1.
        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            _playerData = new PlayerData();
            _playerData.uid = gameRoomDataBO.userDatas[i].uid;
            _playerData.name = gameRoomDataBO.userDatas[i].name;
            _playerData.buyin = gameRoomDataBO.userDatas[i].buy_in_chip;
            _playerData.currentChip = gameRoomDataBO.userDatas[i].buy_in_chip;
            _playerData.chairNumber = gameRoomDataBO.userDatas[i].seat_position + 1;
            _playerData.cost = gameRoomDataBO.userDatas[i].bet_chip;
            _playerData.card_length = gameRoomDataBO.userDatas[i].cards_on_hands_length;
            _playerData.receive_chip = gameRoomDataBO.userDatas[i].receive_chip;
            _playerData.isPlay = gameRoomDataBO.userDatas[i].is_playing == 1 ? true : false;
            _playerData.pic_url = gameRoomDataBO.userDatas[i].avatar;
            _playerData.play_life = gameRoomDataBO.userDatas[i].life;
            // Counts how many equipment ids are set, then scans the shop until that many matches
            // are found. For example, with only charm and chip set the count is 2, and the scan
            // stops once both items are matched.
            int _count_equip_id = 0;
            int _total_equip = 0;

            if (gameRoomDataBO.userDatas[i].equip_charm != 0)
            {
                _total_equip++;
            }

            if (gameRoomDataBO.userDatas[i].equip_icon != 0)
            {
                _total_equip++;
            }

            if (gameRoomDataBO.userDatas[i].equip_label != 0)
            {
                _total_equip++;
            }

            if (gameRoomDataBO.userDatas[i].equip_chip != 0)
            {
                _total_equip++;
            }

            foreach (ItemBO itemBO in GM.Shop)
            {
                if (gameRoomDataBO.userDatas[i].equip_charm == itemBO.item_id)
                {
                    _playerData.charm_equip = itemBO;
                    _count_equip_id++;
                }

                if (gameRoomDataBO.userDatas[i].equip_icon == itemBO.item_id)
                {
                    _playerData.seat_equip = itemBO;
                    _count_equip_id++;
                }

                if (gameRoomDataBO.userDatas[i].equip_label == itemBO.item_id)
                {
                    _playerData.special_label_equip = itemBO;
                    _count_equip_id++;
                }

                if (gameRoomDataBO.userDatas[i].equip_chip == itemBO.item_id)
                {
                    _playerData.chip_equip = itemBO;
                    _count_equip_id++;
                }

                if (_total_equip <= _count_equip_id)
                {
                    break;
                }
            }

            _totalTax += Mathf.Abs(_playerData.receive_chip);

            // Cards are restored only for seats whose payload includes a handcard; others keep
            // just the card count.
            if (gameRoomDataBO.userDatas[i].handcard != null)
            {
                ScoreCard _scoreCard = new ScoreCard();
                _scoreCard.chairNumber = _playerData.chairNumber;
                _scoreCard.scorePoint = gameRoomDataBO.userDatas[i].handcard.score_point;
                _scoreCard.suitPoint = gameRoomDataBO.userDatas[i].handcard.suit_point;
                _scoreCard.doubleReward = gameRoomDataBO.userDatas[i].handcard.double_reward;
                _scoreCard.type = CardManager.GetCardResultType(gameRoomDataBO.userDatas[i].handcard.type);
                _scoreCard.name = CardManager.GetScoreCardName(_scoreCard);
                _scoreCard.size = gameRoomDataBO.userDatas[i].handcard.card_length;
                _playerData.cards = new List<Card>();

                foreach (CardBO cardBO in gameRoomDataBO.userDatas[i].handcard.cardsBO)
                {
                    _card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                    _playerData.cards.Add(_card);
                }

                _playerData.scoreCard = _scoreCard;
            }

            if (gameRoomDataBO.dealer_seat_position == gameRoomDataBO.userDatas[i].seat_position)
            {
                _playerData.isDealer = true;
            }

            if (gameRoomDataBO.userDatas[i].isWin == 1)
            {
                _winnerList.Add(_playerData);
            }

            // The player's own seat goes to both chair managers and the counters are reset to the
            // server's values without animation; isFirstBet makes the next PhaseStartGame start
            // from min_bet.
            if (_playerData.uid == GM.Me.uid)
            {
                _playerData.isMe = true;
                myPlayer = _playerData;
                myChairManager.SitChair(myPlayer);
                chairManager.SitChair(myPlayer);
                TweenWinComboAndLifePointPanel();

                if (GM.inTutorial)
                {
                    OnClickedTutorialNextPage();
                }

                winCombo_fxtxt.SetDefualtMessage("" + _playerData.win_combo);
                lifePoint_fxtxt.SetDefualtMessage("" + _playerData.play_life);
                winCombo_fxtxt.Default();
                lifePoint_fxtxt.Default();

                m_current_win_combo = _playerData.win_combo;
                m_current_life_point = _playerData.play_life;
                isFirstBet = true;
                AddPlayerData(myPlayer);
            }
            else
            {
                // Other seats get their displayed buy-in shifted by the round's receive_chip. A
                // loss is added back and a win is taken off: a buy-in of 1000 with receive_chip
                // -200 shows 1200, and with 300 it shows 700. A non-dealer seat with receive_chip
                // 0 gets its bet (cost) added back.
                if (_playerData.chairNumber == chairManager.DealerChairNumber)
                {
                    if (_playerData.receive_chip < 0)
                    {
                        _playerData.buyin = _playerData.buyin - _playerData.receive_chip;
                    }
                    else if (_playerData.receive_chip > 0)
                    {
                        _playerData.buyin = _playerData.buyin - _playerData.receive_chip;
                    }
                }
                else
                {
                    if (_playerData.receive_chip < 0)
                    {
                        _playerData.buyin = _playerData.buyin - _playerData.receive_chip;
                    }
                    else if (_playerData.receive_chip == 0)
                    {
                        _playerData.buyin = _playerData.buyin + _playerData.cost;
                    }
                    else if (_playerData.receive_chip > 0)
                    {
                        _playerData.buyin = _playerData.buyin - _playerData.receive_chip;
                    }
                }

                _playerDataList.Add(_playerData);
                AddPlayerData(_playerData);
            }
        }

        chairManager.UpdateChair(_playerDataList);
        cardManager.UpdateCardOnHands(_playerDataList);
        // The phase comes from the payload's game_state, and the branches below restore only what
        // that phase needs visible.
        phaseTable = StateGame.GetTableType(gameRoomDataBO.game_state);
        FENRARIXUnityDebug.Log("CURRENT PHASETABLE : " + phaseTable.ToString(), Color.magenta);

        if (phaseTable == StateGameType.WAIT_PLAYER_BET)
        {
            // UpdateBetChip walks m_playerDataList rather than its argument.
            UpdateBetChip(m_playerDataList);
        }
        else if (phaseTable == StateGameType.GAME_READY)
        {
            UpdateBetChip(m_playerDataList);
        }
        else if (phaseTable == StateGameType.GAME_DEAL_CARD || phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD)
        {
            // Bet chips are redrawn during dealing only while isFinishedCountDown is false.
            if (!isFinishedCountDown)
            {
                UpdateBetChip(m_playerDataList);
            }

            chairManager.ScaleShowVJCardBarPanel();
        }
        else if (phaseTable == StateGameType.GAME_RESULT || phaseTable == StateGameType.WAIT_VJ_SUMMARY)
        {
            chairManager.ShowWinner(_winnerList);
            chairManager.ScaleShowVJCardBarPanel();
        }
        else if (phaseTable == StateGameType.SHOW_VJ_SUMMARY_TOTAL)
        {
            chairManager.ShowWinner(_winnerList);
            chairManager.ScaleShowVJCardBarPanel();
            ClearGame();
        }
        else if (phaseTable == StateGameType.END)
        {
            ClearGame();
        }
    }

    /// <summary>
    /// Stores the new phase and runs only the work tied to a phase: waiting clears scores, a result
    /// ends any betting or turn state, and the end restores the VJ name.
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
        }
        else if (phaseTable == StateGameType.GAME_DEAL_CARD)
        {
        }
        else if (phaseTable == StateGameType.GAME_RESULT)
        {
            isBetting = false;
            isTurning = false;
        }
        else if (phaseTable == StateGameType.END)
        {
            viewerManager.ShowVJName();
        }
    }

    /// <summary>
    /// Only records the value; ProcessStart animates it on the next frame. Ticks arriving outside
    /// WAIT_GAME_START are dropped.
    /// </summary>
    private void OnWaitStartCountdown(int secTime)
    {
        if (phaseTable == StateGameType.WAIT_GAME_START)
        {
            FENRARIXUnityDebug.Log("WAIT START : " + secTime);
            startTime = secTime;
            onStartTime = true;
            isFinishedCountDown = false;
        }
    }

    /// <summary>
    /// Applies a status update for each seat. The dealer is compared before the loop, so the
    /// become-dealer popup appears only when the dealer chair changed to the player's own chair.
    /// </summary>
    private void OnUpdatePlayerStatus(GameRoomDataBO gameRoomDataBO)
    {
        PlayerData _playerData = new PlayerData();
        int _dealerChairNumber = gameRoomDataBO.dealer_seat_position + 1;

        if (_dealerChairNumber != chairManager.DealerChairNumber)
        {
            List<VJRoomChair> roomedChairs = chairManager.GetChairsSitting();

            if (myChairManager.MyChairNumber == _dealerChairNumber)
            {
                PopupBecomeDealer();
            }
        }

        for (int i = 0; i < gameRoomDataBO.seat_length; i++)
        {
            _playerData = new PlayerData();
            _playerData.uid = gameRoomDataBO.userDatas[i].uid;
            _playerData.chairNumber = gameRoomDataBO.userDatas[i].seat_position + 1;
            _playerData.isPlay = gameRoomDataBO.userDatas[i].is_playing == 1 ? true : false;
            _playerData.buyin = gameRoomDataBO.userDatas[i].buy_in_chip;
            _playerData.play_life = gameRoomDataBO.userDatas[i].play_life;

            // The player's life is taken from play_life here, which is the value
            // OnShowSummaryTotal later compares against.
            if (myChairManager.MyChairNumber == _playerData.chairNumber)
            {
                m_current_life_point = _playerData.play_life;
            }

            UpdateStatusPlayerData(_playerData);
            chairManager.UpdateBetChip(_playerData);
            chairManager.RefreshStatus(_playerData);
            chairManager.UpdatePlayLife(_playerData);
        }
    }

    /// <summary>
    /// Handles the betting countdown. The first positive tick opens betting once, guarded by
    /// isBetting; later ticks only update startTime. A tick of 0 closes the bet UI and resets
    /// isBetting so the next round can open it again.
    /// </summary>
    private void OnStartGameCountdown(int secTime)
    {
        startTime = secTime;

        if (secTime > 0)
        {
            if (!isBetting)
            {
                isBetting = true;

                if (myPlayer != null)
                {
                    FENRARIXUnityDebug.Log("START GAME COUNTDOWN = " + secTime + "  IS MY TURN : " + myPlayer.isPlay);

                    // The bet UI opens only for a non-dealer who is in the round and only during
                    // WAIT_PLAYER_BET.
                    if (myChairManager.MyChairNumber != chairManager.DealerChairNumber && myPlayer.isPlay)
                    {
                        FENRARIXUnityDebug.Log("START GAME COUNTDOWN = " + secTime + "  IS MY TURN : " + myPlayer.isPlay);

                        if (phaseTable == StateGameType.WAIT_PLAYER_BET)
                        {
                            PhaseStartGame();
                            myChairManager.OpenCountdownTurn(secTime);
                        }
                    }
                }

                foreach (PlayerData playerData in m_playerDataList)
                {
                    // Countdowns are shown on each chair that has not bet yet; chair 1, which is
                    // seat_position 0 and where the tutorial seats the VJ, is excluded.
                    if (!chipManager.HaveUseChip(playerData.chairNumber) && playerData.chairNumber != 1)
                    {
                        var chair = chairManager.GetChairsSitting();
                        chairManager.CountdownTurn(playerData.chairNumber, secTime);
                    }
                }
            }
        }
        else
        {
            DisableUIBet();
            myChairManager.HideTurn();

            // If the player is seated and the countdown ran out before a bet was placed, the
            // bottom-right panel returns because no bet button did it.
            if (myChairManager.AmSitting && !isMeSuccessGamble)
            {
                viewerManager.TweenShowBottomRightPanel();
            }

            isBetting = false;
        }
    }

    private void OnBetChipEvent(UserDataBO userDataBO)
    {
        PhaseBetChip(userDataBO);
    }

    /// <summary>
    /// Handles a draw-or-pass turn. The first positive tick opens the turn once, guarded by
    /// isTurning, with the choice panel only for the player's own chair; a tick of 0 closes it.
    /// </summary>
    private void OnCallCardCountdown(UserDataBO userDataBO, int secTime)
    {
        FENRARIXUnityDebug.Log("TURN DRAW CARD TIME  : " + secTime);

        if (phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD)
        {
            int _chairNumber = userDataBO.seat_position + 1;

            if (secTime > 0)
            {
                if (!isTurning)
                {
                    isTurning = true;

                    if (myChairManager.MyChairNumber == _chairNumber)
                    {
                        EnableUIChoice();
                        viewerManager.TweenHideBottomRightPanel();
                        myChairManager.OpenCountdownTurn(secTime);
                    }

                    chairManager.CountdownTurn(_chairNumber, secTime);
                }
            }
            else
            {
                chairManager.HideTurn(_chairNumber);
                myChairManager.HideTurn();
                DisableUIChoice();

                if (myChairManager.AmSitting && myChairManager.MyChairNumber == _chairNumber)
                {
                    viewerManager.TweenShowBottomRightPanel();
                }

                isTurning = false;
            }
        }
    }

    private void OnFirstDraw(GameRoomDataBO gameRoomDataBO)
    {
        PhaseFirstDrawCard(gameRoomDataBO);
    }

    private void OnSecondDraw(UserDataBO userDataBO)
    {
        PhaseSecondDraw(userDataBO);
    }

    private void OnGameResult(GameRoomDataBO gameRoomDataBO)
    {
        PhaseResult(gameRoomDataBO);
        // The tutorial has no server to send the summary that follows the result.
        if (GM.inTutorial) OnShowSummaryTotal(gameRoomDataBO);
    }

    /// <summary>
    /// Applies the end-of-round summary: rebuilds each seat's hand and score, shows each seat's
    /// chip popup, shows the player's own win, draw or loss popup with any streak reward, updates
    /// wallets and status, then clears the table. Every userData must carry a non-null handcard.
    /// </summary>
    private void OnShowSummaryTotal(GameRoomDataBO gameRoomDataBO)
    {
        int _gameplayChip = 0;
        int _doubleChip = 0;
        int _tax = 0;
        int _tax_chip = 0;
        bool _isReceiveDoubleChip = false;

        List<PlayerData> _playerDataList = new List<PlayerData>();
        List<PlayerData> _winners = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        List<ItemBO> _itemBOList = new List<ItemBO>();
        ItemBO _itemBO = new ItemBO();
        this.gameRoomDataBO = gameRoomDataBO;

        foreach (UserDataBO userData in gameRoomDataBO.userDatas)
        {
            _playerData = new PlayerData();
            _playerData.uid = userData.uid;
            _playerData.chairNumber = userData.seat_position + 1;
            _playerData.buyin = userData.buy_in_chip;
            _playerData.scoreCard = new ScoreCard();
            _playerData.chairNumber = _playerData.chairNumber;
            _playerData.scoreCard.chairNumber = _playerData.chairNumber;
            _playerData.scoreCard.scorePoint = userData.handcard.score_point;
            _playerData.scoreCard.suitPoint = userData.handcard.suit_point;
            _playerData.scoreCard.doubleReward = userData.handcard.double_reward;
            _playerData.scoreCard.type = CardManager.GetCardResultType(userData.handcard.type);
            _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
            _playerData.win_combo = userData.win_stack;
            _playerData.isVip = userData.is_vip == 1 ? true : false;
            _playerData.cards = new List<Card>();
            _playerData.play_life = userData.life;

            foreach (CardBO cardBO in userData.handcard.cardsBO)
            {
                Card _card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                _playerData.cards.Add(_card);
            }

            // A positive taxed amount is preferred; otherwise the raw receive_chip is used, so
            // losses and zero results come from receive_chip.
            if (userData.receive_chip_tax > 0)
            {
                _gameplayChip = userData.receive_chip_tax;
            }
            else
            {
                _gameplayChip = userData.receive_chip;
            }

            if (userData.receive_chip_double > 0)
            {
                _isReceiveDoubleChip = true;
            }
            else
            {
                _isReceiveDoubleChip = false;
            }

            // The dealer's tax rate is 5 for a VIP and 10 otherwise; a dealer win shows the taxed
            // gain plus any returned bet.
            if (_playerData.chairNumber == chairManager.DealerChairNumber)
            {
                if (userData.is_vip == 1)
                {
                    _tax = 5;
                }
                else
                {
                    _tax = 10;
                }

                if (_gameplayChip > 0)
                {
                    if (userData.bet_chip > 0)
                    {
                        _gameplayChip += userData.bet_chip;
                    }

                    _doubleChip += Mathf.Abs(userData.receive_chip_double);
                    _tax_chip = userData.receive_chip_tax;
                    chairManager.ShowPopupReceiveChip(_playerData.chairNumber, _gameplayChip, _isReceiveDoubleChip);
                }
                else if (_gameplayChip < 0)
                {
                    _tax_chip = _gameplayChip;
                    chairManager.ShowPopupReceiveChip(_playerData.chairNumber, _gameplayChip, _isReceiveDoubleChip);
                }
            }
            else
            {
                // Example for a non-dealer win: receive_chip_tax 95 and bet_chip 100 give a popup
                // of 95 + 100 = 195.
                if (_gameplayChip > 0)
                {
                    if (userData.bet_chip > 0)
                    {
                        _gameplayChip += userData.bet_chip;
                    }

                    chairManager.ShowPopupReceiveChip(_playerData.chairNumber, _gameplayChip, _isReceiveDoubleChip);
                }
                else if (_gameplayChip == 0)
                {
                    chairManager.ShowPopupReceiveChip(_playerData.chairNumber, _gameplayChip, _isReceiveDoubleChip);
                }
                else if (_gameplayChip < 0)
                {
                    // A non-dealer's loss is shown with the taxed figure when one is sent, else
                    // with the raw receive_chip.
                    if (userData.receive_chip_tax != 0)
                    {
                        _gameplayChip = userData.receive_chip_tax;
                    }
                    chairManager.ShowPopupReceiveChip(_playerData.chairNumber, _gameplayChip, _isReceiveDoubleChip);
                }
            }

            if (userData.isWin == 1)
            {
                _winners.Add(_playerData);
            }

            if (_playerData.uid == GM.Me.uid)
            {
                _playerData.isMe = true;
                myPlayer = _playerData;
                myCardManager.SetMyCard(_playerData);
                myCardManager.OpenMyCard();

                // Outside the tutorial, a drop in life scrolls the counter. At 0 or below, closing
                // the result popup also opens the out-of-life notice once.
                if (!GM.inTutorial && m_current_life_point > _playerData.play_life)
                {
                    lifePoint_fxtxt.ScrollingMessage("" + _playerData.play_life);

                    if (_playerData.play_life <= 0)
                    {
                        viewerGameResultPopup.callbackClosePopupResult = PopupConfirmContinue;
                    }
                }

                if (userData.isWin == 1)
                {
                    StartCoroutine(ShowWin());

                    // The player's own tax rate follows the same VIP rule as the dealer's, 5 or
                    // 10, and is passed to the result popup with the taxed and double amounts.
                    if (myPlayer.isVip)
                    {
                        _tax = 5;
                    }
                    else
                    {
                        _tax = 10;
                    }

                    viewerGameResultPopup.Clear();
                    viewerGameResultPopup.SetResult(userData.receive_chip_tax, _tax, userData.receive_chip_double, GM.inTutorial);

                    // Streak rewards are added only when the streak grew, and only for streaks of
                    // exactly 3, 5 or 10, which give shop items 901, 902 and 903.
                    if (m_current_win_combo < userData.win_stack)
                    {
                        m_current_win_combo = userData.win_stack;
                        winCombo_fxtxt.ScrollingMessage("" + userData.win_stack);

                        switch (m_current_win_combo)
                        {
                            case 3:
                                _itemBOList.Clear();
                                _itemBO = GM.GetItemShop(901);
                                _itemBO.amount = 1;
                                _itemBOList.Add(_itemBO);
                                viewerGameResultPopup.SetRewardItemResult(_itemBOList);
                                break;

                            case 5:
                                _itemBOList.Clear();
                                _itemBO = GM.GetItemShop(902);
                                _itemBO.amount = 1;
                                _itemBOList.Add(_itemBO);
                                viewerGameResultPopup.SetRewardItemResult(_itemBOList);
                                break;

                            case 10:
                                _itemBOList.Clear();
                                _itemBO = GM.GetItemShop(903);
                                _itemBO.amount = 1;
                                _itemBOList.Add(_itemBO);
                                viewerGameResultPopup.SetRewardItemResult(_itemBOList);
                                break;
                        }
                    }

                    // Round one of the tutorial always shows a fixed box reward, replacing any
                    // streak reward set above.
                    if (GM.inTutorial && m_tutorial_round == 1)
                    {
                        _itemBOList.Clear();
                        _itemBO.item_id = 901;
                        _itemBO.name = "กล่องไม้";
                        _itemBO.asset_name = "case_1";
                        _itemBO.amount = 1;
                        _itemBOList.Add(_itemBO);
                        viewerGameResultPopup.SetRewardItemResult(_itemBOList);
                    }
                    viewerGameResultPopup.ShowResult();
                }
                else if (_gameplayChip == 0)
                {
                    StartCoroutine(ShowDraw());
                    viewerGameResultPopup.SetResult(userData.receive_chip_tax, _tax, userData.receive_chip_double, false);
                    viewerGameResultPopup.SetRewardItemResult(null);
                    viewerGameResultPopup.ShowResult();
                }
                else
                {
                    StartCoroutine(ShowLose());
                    viewerGameResultPopup.SetResult(userData.receive_chip_tax, _tax, userData.receive_chip_double, false);
                    viewerGameResultPopup.SetRewardItemResult(null);
                    viewerGameResultPopup.ShowResult();
                }
            }

            _playerDataList.Add(_playerData);
            UpdateWalletPlayerData(_playerData);
            UpdateStatusPlayerData(_playerData);
        }

        // The card data of the round is handed off to TakeChip, status refresh and winners before
        // the user data is requested again and the table is cleared.
        myChipManager.TakeChip();
        chairManager.RefreshStatus(_playerDataList);
        chairManager.ShowWinner(_winners);
        CM.GetMyUserData();
        ClearGame();
    }

    /// <summary>
    /// Seats a newly arrived player, resolving equipment from the shop with the same early-stop
    /// scan as OnJoinRoom. If the uid is the player's own, the own-seat manager and the counters
    /// are set up as well.
    /// </summary>
    private void OnOtherPlayerSit(UserDataBO userDataBO)
    {
        FENRARIXUnityDebug.Log("OTHER PLAYER SIT : " + LitJson.JsonMapper.ToJson(userDataBO));

        PlayerData _playerData = new PlayerData();
        _playerData.uid = userDataBO.uid;
        _playerData.name = userDataBO.name;
        _playerData.buyin = userDataBO.buy_in_chip;
        _playerData.chairNumber = userDataBO.seat_position + 1;
        _playerData.pic_url = userDataBO.avatar;
        _playerData.play_life = userDataBO.life;

        int _count_equip_id = 0;
        int _total_equip = 0;

        if (userDataBO.equip_charm != 0)
        {
            _total_equip++;
        }

        if (userDataBO.equip_icon != 0)
        {
            _total_equip++;
        }

        if (userDataBO.equip_label != 0)
        {
            _total_equip++;
        }

        if (userDataBO.equip_chip != 0)
        {
            _total_equip++;
        }

        foreach (ItemBO itemBO in GM.Shop)
        {
            if (userDataBO.equip_charm == itemBO.item_id)
            {
                _playerData.charm_equip = itemBO;
                _count_equip_id++;
            }

            if (userDataBO.equip_icon == itemBO.item_id)
            {
                _playerData.seat_equip = itemBO;
                _count_equip_id++;
            }

            if (userDataBO.equip_label == itemBO.item_id)
            {
                _playerData.special_label_equip = itemBO;
                _count_equip_id++;
            }

            if (userDataBO.equip_chip == itemBO.item_id)
            {
                _playerData.chip_equip = itemBO;
                _count_equip_id++;
            }

            if (_total_equip <= _count_equip_id)
            {
                break;
            }
        }

        if (GM.Me.uid == _playerData.uid)
        {
            _playerData.isMe = true;
            myPlayer = _playerData;
            myChairManager.SitChair(myPlayer);
            m_current_life_point = _playerData.play_life;
            m_current_win_combo = _playerData.win_combo;
            _playerData.win_combo = _playerData.win_combo;
            isFirstBet = true;
            AddPlayerData(myPlayer);
        }

        AddPlayerData(_playerData);
        chairManager.PlayerSit(_playerData, true);
    }

    /// <summary>
    /// Removes a standing or leaving player. The VJ leaving marks the stream offline, and the
    /// player's own uid also empties the own-seat manager.
    /// </summary>
    private void OnOtherPlayerStandOrLeave(int uid)
    {
        FENRARIXUnityDebug.Log("ON PLAYER LEAVE : " + uid);

        if (chairManager.IsVJPlayer(uid))
        {
            viewerManager.SetVJOffline();
        }

        if (myChairManager.GetPlayerdata() != null && uid == myChairManager.GetPlayerdata().uid)
        {
            myChairManager.StandUp();
        }

        chairManager.PlayerStand(uid);
        ClearPlayerData(uid);
    }

    /// <summary>
    /// Moves the turn marker: the previous chair's marker is hidden, the new chair is remembered in
    /// m_chairNumberCurrentTurn, and isTurning is cleared so the next call-card countdown can open
    /// the turn.
    /// </summary>
    private void OnPlayerTurn(int seat_position)
    {
        int _chairNumber = seat_position + 1;
        FENRARIXUnityDebug.Log("ON PLAYER TURN : " + _chairNumber);
        chairManager.HideTurn(m_chairNumberCurrentTurn);

        if (myChairManager.MyChairNumber == _chairNumber)
        {
            myChairManager.HideTurn();
        }

        m_chairNumberCurrentTurn = _chairNumber;
        isTurning = false;
    }

    /// <summary>
    /// The chip count is always updated. When stand_state is 1, the player's table state, counters,
    /// cards and chips are cleared and the view switches to viewer mode; any other value only shows
    /// a notification.
    /// </summary>
    private void OnMeStandUp(int stand_state, int current_chip)
    {
        GM.Me.currentChip = current_chip;

        if (stand_state == 1)
        {
            FENRARIXUnityDebug.Log("OnMeStandUp....", Color.red);
            m_current_win_combo = 0;
            m_current_life_point = 0;
            winCombo_fxtxt.SetDefualtMessage("" + 0);
            winCombo_fxtxt.Default();
            lifePoint_fxtxt.SetDefualtMessage("" + 0);
            lifePoint_fxtxt.Default();

            cardManager.HideAllCard();
            cardManager.ChangePositionCard();
            chipManager.HideAllChip();
            chipManager.ClearAllChip();
            chipManager.HideGambleTab();
            chairManager.HideScores();
            chipManager.ChangePosition();
            ClearPlayerData(myPlayer.uid);
            CM.GetMyUserData();
            TweenHideWincomboAndLifepointPanel();
            TweenScaleHideWinComboAndLifePointPanel();
            TweenHidePlayerCardbarPanel();
            viewerManager.ViewerMode();
        }
        else
        {
            AlertManager.Instance.ShowTopNotification(TextManager.GetText("PREPARE_STAND_MSG"), 3);
        }
    }

    /// <summary>
    /// Shown after the player runs out of life, unless a leave timeout or duplicate login is in
    /// progress; the callback is cleared so later result popups do not show it again.
    /// </summary>
    private void PopupConfirmContinue()
    {
        if (!isLeavingTimeout && !isDuplicatedLogin)
        {
            UI_PopupResultPage.OpenTextResult("หัวใจของคุณหมดแล้ว \n กลับไปเป็นผู้ชม", null);
        }

        viewerGameResultPopup.callbackClosePopupResult = null;
    }

    /// <summary>
    /// Does nothing while offline or after a duplicate login. A lobby return in progress reconnects
    /// to the lobby server; any other disconnect removes handlers and shows the connection-lost
    /// popup, which loads the login scene.
    /// </summary>
    private void OnRoomDisconnected()
    {
        if (CNM.IsConnectivityInternet && !isDuplicatedLogin)
        {
            GM.inLobby = false;
            GM.inRoomGamePlay = false;
            GM.inChallengeVJ = false;

            if (GM.isConnectingLobby)
            {
                CNM.ConnectToLobbyServer();
            }
            else
            {
                ClearAllEvent();
                CloseAdsBanner();

                if (UI_LoadingPage.isOpen)
                {
                    UI_LoadingPage.ClosePage(null);
                }

                UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), delegate
                {
                    FENRARIXSceneManager.LoadScene("LoginScene");
                    LobbyManager.DestroyLobby();
                    return 0;
                });
            }
        }
    }

    /// <summary>
    /// Shows the room-closed panel with the VJ's details; its leave button sets isGoingToLobby,
    /// which ProcessChangeLobby acts on in the next Update.
    /// </summary>
    private void OnVJDestroyRoom()
    {
        isRoomDestroyed = true;
        uiResultCloseRoom.AddLeaveRoomClicked(CallbackExitRoom);
        uiResultCloseRoom.SetData(viewerManager.VJPlayer.isFollowing, viewerManager.VJPlayer.uid, viewerManager.VJPlayer.pic_url, viewerManager.VJPlayer.name);
        uiResultCloseRoom.Open();
    }

    private void CallbackExitRoom()
    {
        isGoingToLobby = true;
    }

    /// <summary>
    /// Runs after the lobby reconnection started by GoBackToLobby. It copies the profile and
    /// statistics into GM.Me, resolves equipped items from the shop, clears the cached room lists
    /// and loads the lobby.
    /// </summary>
    private void OnLobbyLoginSuccess(UserDataBO userDataBO, List<ItemBO> itemBOList)
    {
        FENRARIXUnityDebug.LogInDevBuild("OnLobbyLoginSuccess : " + LitJson.JsonMapper.ToJson(userDataBO));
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

            // Inventory entries take their display fields (name, type, price, asset and
            // description) from the matching shop item.
            foreach (ItemBO equipItem in GM.Inventory)
            {
                if (equipItem.item_id == itemBO.item_id)
                {
                    equipItem.name = itemBO.name;
                    equipItem.type = itemBO.type;
                    equipItem.price_type = itemBO.price_type;
                    equipItem.price = itemBO.price;
                    equipItem.asset_name = itemBO.asset_name;
                    equipItem.description = itemBO.description;
                }
            }
        }

        GM.roomGroupBO = null;
        GM.roomDataList = null;
        FENRARIXSoundManager.Instance.StopMusic();
        GoToLobby();
    }

    /// <summary>
    /// Notification 1 shows its message as given. Notification 66 is handled once: it sets
    /// isDuplicatedLogin, closes the loading page and sends the player to OnDuplicatedLogin when
    /// the popup is closed.
    /// </summary>
    private void OnNotification(int id, string alert_type, string message)
    {
        switch (id)
        {
            case 1:
                UI_PopupResultPage.OpenTextResult(message);
                break;

            case 66:
                if (!isDuplicatedLogin)
                {
                    isDuplicatedLogin = true;
                    UI_LoadingPage.ClosePage(null);
                    UI_PopupResultPage.OpenTextResult(message, OnDuplicatedLogin);
                }
                break;
        }
    }

    #region PHASE PLAY

    #region SHOW RESULT

    /// <summary>
    /// The result animations wait one second so they play after the cards are revealed.
    /// </summary>
    private IEnumerator ShowWin()
    {
        yield return new WaitForSeconds(1);
        win_animevnt.gameObject.SetActive(true);
        win_animevnt.PlayWithTrigger("show");
        FENRARIXSoundManager.Instance.PlaySFX("SFX_player win");
    }

    private IEnumerator ShowLose()
    {
        yield return new WaitForSeconds(1);
        lose_animevnt.gameObject.SetActive(true);
        lose_animevnt.PlayWithTrigger("show");
        FENRARIXSoundManager.Instance.PlaySFX("SFX_player lose");
    }

    private IEnumerator ShowDraw()
    {
        yield return new WaitForSeconds(1);
        draw_animevnt.gameObject.SetActive(true);
        draw_animevnt.PlayWithTrigger("show");
    }

    #endregion SHOW RESULT

    #region POPUP YOUR QUEUE

    /// <summary>
    /// The popup scale is reset to 1 before playing, so an earlier animation that ended at another
    /// scale does not carry over.
    /// </summary>
    private void PopupYourQueueTurn()
    {
        yourQueue_animevnt.transform.localScale = new Vector3(1, 1, 1);
        yourQueue_animevnt.gameObject.SetActive(true);
        yourQueue_animevnt.PlayWithTrigger("show");
    }

    #endregion POPUP YOUR QUEUE

    #region POPUP BECOME DEALER

    private void PopupBecomeDealer()
    {
        becomeDealer_animevent.transform.localScale = new Vector3(1, 1, 1);
        becomeDealer_animevent.gameObject.SetActive(true);
        becomeDealer_animevent.PlayWithTrigger("show");
    }

    #endregion POPUP BECOME DEALER

    #region POPUP LEVEL UP

    /// <summary>
    /// Delayed 2.5 seconds so the level-up popup appears after the result popups.
    /// </summary>
    private IEnumerator PopupLevelUp()
    {
        yield return new WaitForSeconds(2.5f);
        levelUp_animevnt.transform.localScale = new Vector3(1, 1, 1);
        levelUp_animevnt.gameObject.SetActive(true);
        levelUp_animevnt.PlayWithTrigger("show");
    }

    #endregion POPUP LEVEL UP

    #endregion PHASE PLAY

    #region OTHER

    /// <summary>
    /// After a connection drop with at least one counted loss the connection-lost popup is shown;
    /// on the first loss the connection is checked again with 30 and a callback that does nothing.
    /// </summary>
    private void OnInternetConnectionLost()
    {
        if (!isDuplicatedLogin)
        {
            if (CNM.TotalLostConnection >= 1)
            {
                UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), CallbackPopupConnectionLost);
            }
            else
            {
                CNM.VetiflyInternet(30, InternetConnectionWorking);
            }
        }
    }

    /// <summary>
    /// Marks the leave timeout, which also suppresses the out-of-life message, and shows the
    /// connection-lost popup.
    /// </summary>
    private void OnLeaveTimeout()
    {
        if (!isDuplicatedLogin)
        {
            isLeavingTimeout = true;
            UI_PopupResultPage.OpenTextResult(TextManager.GetText(MessageData.KEY_INTERNET_CONNECTION_LOST_MSG), CallbackPopupConnectionLost);
        }
    }

    private void OnFacebookLogoutHandle()
    {
        CallbackGoToLogin();
    }

    /// <summary>
    /// Resets connection and gameplay flags, removes handlers, destroys the lobby and loads the
    /// login scene; it returns 0 as the popup callback requires.
    /// </summary>
    private int CallbackPopupConnectionLost()
    {
        Disconnect();
        isLeavingTimeout = false;
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.inLobby = false;
        GM.inPlayerChallengeVJGamePlay = false;
        ClearAllEvent();
        LobbyManager.DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene");
        return 0;
    }

    private void InternetConnectionWorking()
    {
    }

    /// <summary>
    /// Logs out through the social login when one is active; otherwise goes straight to the login
    /// scene. Both paths set GM.isLogout.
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

    private int CallbackGoToLogin()
    {
        isLeavingTimeout = false;
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.inLobby = false;
        GM.inPlayerChallengeVJGamePlay = false;
        ClearAllEvent();
        LobbyManager.DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene");
        return 0;
    }

    #endregion OTHER

    #endregion LOBBY MANAGER

    #region PHASE TABLE EVENT

    /// <summary>
    /// Redraws bet chips for every known seat; chips move into place only when in a challenge or
    /// when the gameplay UI is visible.
    /// </summary>
    private void UpdateBetChip(List<PlayerData> playerDataList)
    {
        foreach (PlayerData playerData in m_playerDataList)
        {
            chairManager.UpdateBetChip(playerData);
        }

        if (!GM.inChallengeVJ || ViewerManager.IsUIGamePlayShowing)
        {
            chipManager.ChangePosition();
        }
    }

    private void PhaseWaitPlayer()
    {
        countdown_scrolling.Clear();
        chairManager.HideScores();
    }

    /// <summary>
    /// Shows one seat's bet. The remaining buy-in is buy_in_chip minus bet_chip (1000 and 300 leave
    /// 700), and 0 or less is drawn as all-in. Chips are drawn once per chair, and the chair's bet
    /// label is updated even for a bet of 0.
    /// </summary>
    private void PhaseBetChip(UserDataBO userDataBO)
    {
        PlayerData _playerData = new PlayerData();
        bool _foldAll = false;
        _playerData.uid = userDataBO.uid;
        _playerData.chairNumber = userDataBO.seat_position + 1;
        _playerData.cost = userDataBO.bet_chip;
        _playerData.buyin = userDataBO.buy_in_chip - userDataBO.bet_chip;

        if (_playerData.buyin <= 0)
        {
            _foldAll = true;
        }

        if (userDataBO.bet_chip > 0)
        {
            if (!chipManager.HaveUseChip(_playerData.chairNumber))
            {
                // A viewer sees chips only while the gameplay UI is showing; in a challenge they
                // are always drawn.
                if (!GM.inChallengeVJ && ViewerManager.IsUIGamePlayShowing)
                {
                    chipManager.BetChip(_playerData.chairNumber, _playerData.cost, _foldAll, false);
                }

                if (GM.inChallengeVJ)
                {
                    chipManager.BetChip(_playerData.chairNumber, _playerData.cost, _foldAll, false);
                }

                chairManager.HideTurn(_playerData.chairNumber);
            }
        }

        chairManager.UpdateBetChip(_playerData);
    }

    #region MOVE PROGRESS COUNTDOWN

    /// <summary>
    /// Consumes one countdown value per call, so each value pushed by OnWaitStartCountdown is shown
    /// once. At 0 the bet animation plays only if the gameplay UI is hidden, and the countdown is
    /// marked finished.
    /// </summary>
    private void ProcessStart()
    {
        if (GM.inChallengeVJ)
        {
            if (onStartTime && !isFinishedCountDown)
            {
                onStartTime = false;

                if (startTime == 0)
                {
                    if (GM.inChallengeVJ && !ViewerManager.IsUIGamePlayShowing)
                    {
                        bet_animevnt.Play();
                    }

                    countdown_scrolling.Clear();
                    isFinishedCountDown = true;
                }
                else
                {
                    // Example: with four sprites, a value of 3 shows the last sprite, while a
                    // value of 5 shows nothing.
                    if (countdownSprites.Length > startTime)
                    {
                        countdown_scrolling.ScrollingSprite(countdownSprites[startTime]);
                        // Sound Countdown
                        if (startTime > 0)
                        {
                            AssetGameManager.Instance.PlaySoundSFX("SFX_player times up");
                        }
                    }
                }
            }
        }
    }

    #endregion MOVE PROGRESS COUNTDOWN

    /// <summary>
    /// Clears the countdown display only once the countdown has reached 0 and no new value is
    /// waiting.
    /// </summary>
    public void CallbackOnFinishCountDown()
    {
        if (startTime == 0 && isFinishedCountDown && !onStartTime)
        {
            countdown_scrolling.Clear();
        }
    }

    #region START GAME

    /// <summary>
    /// Opens the player's betting turn. A dealer does not bet and is marked as already done.
    /// Otherwise the default and double amounts are prepared, the bet buttons pop in, and the bet
    /// UI opens if the player is seated.
    /// </summary>
    private void PhaseStartGame()
    {
        if (myPlayer.chairNumber == chairManager.DealerChairNumber)
        {
            uiBet.SetActive(false);
            isMeSuccessGamble = true;
        }
        else
        {
            // First bet: min_bet 100 and max_bet 1000 give a double of 200, shown as a short
            // number. With max_bet 150 the double is capped at 150 and reads "All in", or shows
            // the minimum when min_bet equals max_bet.
            if (isFirstBet)
            {
                isFirstBet = false;
                m_current_bet = min_bet;
                UpdateManualBetInterface();
                m_double_bet = m_current_bet * 2;

                if (max_bet > m_double_bet)
                {
                    doubleBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_double_bet, 4, true);
                }
                else
                {
                    m_double_bet = max_bet;

                    if (min_bet == max_bet)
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
                // Later rounds keep the last bet but cap it at the buy-in, then cap the double by
                // the buy-in and by max_bet; a buy-in of 300 with a last bet of 200 gives a double
                // of 300.
                UpdateManualBetInterface();

                if (m_current_bet > myPlayer.buyin)
                {
                    m_current_bet = myPlayer.buyin;
                }

                m_double_bet = m_current_bet * 2;

                if (m_double_bet > myPlayer.buyin)
                {
                    m_double_bet = myPlayer.buyin;
                }

                if (max_bet >= m_double_bet)
                {
                    doubleBet_txt.text = "" + FENRARIXHelper.ConvertShortCurrency(m_double_bet, 4, true);
                }
                else
                {
                    m_double_bet = max_bet;
                    doubleBet_txt.text = "All in";
                }
            }

            // ScaleFrom with x and y of 0 makes each control grow from nothing to its current full
            // scale over 0.3 seconds.
            Hashtable _hash = new Hashtable();
            doubleBet_btn.transform.localScale = new Vector3(1, 1, 1);
            _hash.Clear();
            _hash.Add("x", 0);
            _hash.Add("y", 0);
            _hash.Add("easeType", iTween.EaseType.easeOutBack);
            _hash.Add("time", 0.3f);
            iTween.ScaleFrom(doubleBet_btn.gameObject, _hash);
            manualBet_interactive_btn.transform.localScale = new Vector3(1, 1, 1);
            _hash.Clear();
            _hash.Add("x", 0);
            _hash.Add("y", 0);
            _hash.Add("easeType", iTween.EaseType.easeOutBack);
            _hash.Add("time", 0.3f);
            iTween.ScaleFrom(manualBet_interactive_btn.gameObject, _hash);
            uiBet.transform.localScale = Vector3.one;
            _hash.Clear();
            _hash.Add("x", 0);
            _hash.Add("y", 0);
            _hash.Add("easeType", iTween.EaseType.easeOutBack);
            _hash.Add("time", 0.3f);
            iTween.ScaleFrom(uiBet.gameObject, _hash);
            // Cleared here so the bet buttons, which require it to be false in a live game, accept
            // exactly one bet this round.
            isMeSuccessGamble = false;

            if (myChairManager.AmSitting)
            {
                viewerManager.TweenHideBottomRightPanel();
                uiBet.SetActive(true);
            }
        }
    }

    #endregion START GAME

    #region FIRST DRAW

    /// <summary>
    /// Handles the first deal, only in GAME_DEAL_CARD. Each seat's data is converted, the player's
    /// own hand goes to the own-seat cards, pok hands are revealed at once, and chips are then
    /// hidden because bets are settled onto the table.
    /// </summary>
    private void PhaseFirstDrawCard(GameRoomDataBO gameRoomDataBO)
    {
        FENRARIXUnityDebug.Log("FIRST DRAW  : " + LitJson.JsonMapper.ToJson(gameRoomDataBO));

        if (phaseTable == StateGameType.GAME_DEAL_CARD)
        {
            List<PlayerData> _playerDataList = new List<PlayerData>();
            List<PlayerData> _pandaHandedPlayers = new List<PlayerData>();
            List<PlayerData> _selfHandedPlayes = new List<PlayerData>();
            PlayerData _playerData = new PlayerData();
            PlayerData _myPlayerData = new PlayerData();

            foreach (UserDataBO userDataBO in gameRoomDataBO.userDatas)
            {
                _myPlayerData = new PlayerData();
                _myPlayerData.uid = userDataBO.uid;
                _myPlayerData.chairNumber = userDataBO.seat_position + 1;
                _myPlayerData.card_length = userDataBO.cards_on_hands_length;

                if (userDataBO.handcard != null)
                {
                    if (userDataBO.handcard.card_length > 0)
                    {
                        ScoreCard _scoreCard = new ScoreCard();
                        _scoreCard.chairNumber = _myPlayerData.chairNumber;
                        _scoreCard.scorePoint = userDataBO.handcard.score_point;
                        _scoreCard.suitPoint = userDataBO.handcard.suit_point;
                        _scoreCard.doubleReward = userDataBO.handcard.double_reward;
                        _scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
                        _scoreCard.name = CardManager.GetScoreCardName(_scoreCard);
                        _scoreCard.size = userDataBO.handcard.card_length;
                        _myPlayerData.scoreCard = _scoreCard;
                        _myPlayerData.cards = new List<Card>();

                        foreach (CardBO cardBO in userDataBO.handcard.cardsBO)
                        {
                            Card _card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                            _myPlayerData.cards.Add(_card);
                        }
                    }
                }

                // Only the seat flagged is_me becomes _playerData; if none is flagged, it stays a
                // blank PlayerData whose missing scoreCard makes the auto-draw checks below false.
                if (userDataBO.is_me == 1)
                {
                    _playerData = new PlayerData();
                    _myPlayerData.isMe = true;
                    _playerData = _myPlayerData;

                    if (GM.inChallengeVJ)
                    {
                        myCardManager.DrawFirstRound(_playerData, true);
                        myCardManager.SetMyCard(_playerData);
                        myCardManager.OpenMyCard();
                    }
                }

                _playerDataList.Add(_myPlayerData);

                // Revealed hands are collected for OpenPlayersPokCard; all other seats have their
                // card data updated in place.
                if (userDataBO.is_pok == 1)
                {
                    _pandaHandedPlayers.Add(_myPlayerData);
                }
                else
                {
                    cardManager.UpdateCardData(_myPlayerData);
                }
            }

            if (!GM.inChallengeVJ && ViewerManager.IsUIGamePlayShowing)
            {
                chairManager.ScaleShowVJCardBarPanel();
                cardManager.DrawFirstRound(_playerDataList);
                cardManager.SetPlayersCard(_playerDataList);
                cardManager.OpenPlayersPokCard(_pandaHandedPlayers);
            }

            if (GM.inChallengeVJ)
            {
                chairManager.ScaleShowVJCardBarPanel();
                cardManager.DrawFirstRound(_playerDataList);
                cardManager.SetMyCard(_playerData);
                cardManager.OpenMyCard();
                cardManager.SetPlayersCard(_playerDataList);

                // The notice for a score of 4 or less appears when nobody has a pok hand, or when
                // more than one seat remains unrevealed. With 3 seats and 1 pok the count is 3 - 1
                // = 2, so it shows; with 2 seats and 1 pok it does not.
                if (_pandaHandedPlayers.Count > 0)
                {
                    cardManager.OpenPlayersPokCard(_pandaHandedPlayers);

                    if (_playerData != null && _playerData.scoreCard != null && _playerData.scoreCard.scorePoint <= 4)
                    {
                        if (_playerDataList.Count - _pandaHandedPlayers.Count > 1)
                        {
                            EnableUIAutoDrawText(true, 2.75f);
                        }
                    }
                }
                else
                {
                    if (_playerData != null && _playerData.scoreCard != null && _playerData.scoreCard.scorePoint <= 4)
                    {
                        EnableUIAutoDrawText(true, 2.75f);
                    }
                }
            }

            isFinishedFirstDraw = true;
            chipManager.HideAllChip();
            chipManager.HideChipTab();
            FENRARIXSoundManager.Instance.PlaySFX("SFX_card spread");
        }
    }

    #endregion FIRST DRAW

    #region SECOND DRAW

    /// <summary>
    /// Handles a seat's third card in WAIT_PLAYER_CALL_CARD. Card faces and score are built only
    /// for the player's own seat; other seats get only their new card count, and the own-seat view
    /// also hides the auto-draw notice.
    /// </summary>
    private void PhaseSecondDraw(UserDataBO userDataBO)
    {
        FENRARIXUnityDebug.Log("SECOND DRAW  : " + LitJson.JsonMapper.ToJson(userDataBO));

        if (phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD)
        {
            PlayerData _playerData = new PlayerData();
            _playerData = new PlayerData();
            _playerData.uid = userDataBO.uid;
            _playerData.chairNumber = userDataBO.seat_position + 1;
            _playerData.buyin = userDataBO.buy_in_chip;
            _playerData.isMe = userDataBO.is_me == 1 ? true : false;
            _playerData.card_length = userDataBO.cards_on_hands_length;

            if (userDataBO.handcard != null)
            {
                if (_playerData.isMe)
                {
                    if (userDataBO.handcard.card_length > 0)
                    {
                        ScoreCard _scoreCard = new ScoreCard();
                        _scoreCard.chairNumber = _playerData.chairNumber;
                        _scoreCard.scorePoint = userDataBO.handcard.score_point;
                        _scoreCard.suitPoint = userDataBO.handcard.suit_point;
                        _scoreCard.doubleReward = userDataBO.handcard.double_reward;
                        _scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
                        _scoreCard.name = CardManager.GetScoreCardName(_scoreCard);
                        _scoreCard.size = userDataBO.handcard.card_length;
                        _playerData.scoreCard = _scoreCard;
                        _playerData.cards = new List<Card>();

                        foreach (CardBO cardBO in userDataBO.handcard.cardsBO)
                        {
                            Card _card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                            _playerData.cards.Add(_card);
                        }
                    }
                }
            }

            chairManager.HideTurn(m_chairNumberCurrentTurn);
            cardManager.UpdateCardData(_playerData);

            if (!GM.inChallengeVJ && ViewerManager.IsUIGamePlayShowing)
            {
                cardManager.DrawSecondCard(_playerData);
            }

            if (GM.inChallengeVJ)
            {
                cardManager.DrawSecondCard(_playerData);

                if (_playerData.isMe)
                {
                    cardManager.SetMyCard(_playerData);
                    cardManager.OpenMyCard();
                    myCardManager.DrawSecondRound(_playerData, true);
                    myCardManager.SetMyCard(_playerData);
                    myCardManager.OpenMyCard();

                    if (isAutoDrawedCard)
                    {
                        EnableUIAutoDrawText(false, 2f);
                    }
                }
            }
        }
    }

    #endregion SECOND DRAW

    #region RESULT

    /// <summary>
    /// Reveals every hand at the result. Each userData must carry a handcard, and the player's own
    /// hand is refreshed on the own-seat cards before all cards are opened and winners marked.
    /// </summary>
    private void PhaseResult(GameRoomDataBO gameRoomDataBO)
    {
        int _gameplayChip = 0;
        int _doubleChip = 0;
        int _tax = 0;
        int _tax_chip = 0;
        bool _isReceiveDoubleChip = false;

        List<PlayerData> _playerDataList = new List<PlayerData>();
        List<PlayerData> _winners = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        List<ItemBO> _itemBOList = new List<ItemBO>();
        ItemBO _itemBO = new ItemBO();
        this.gameRoomDataBO = gameRoomDataBO;

        foreach (UserDataBO userData in gameRoomDataBO.userDatas)
        {
            _playerData = new PlayerData();
            _playerData.uid = userData.uid;
            _playerData.chairNumber = userData.seat_position + 1;
            _playerData.buyin = userData.buy_in_chip;
            _playerData.win_combo = userData.win_stack;
            _playerData.isVip = userData.is_vip == 1 ? true : false;
            _playerData.play_life = userData.life;
            _playerData.scoreCard = new ScoreCard();
            _playerData.chairNumber = _playerData.chairNumber;
            _playerData.card_length = userData.handcard.card_length;
            _playerData.scoreCard.chairNumber = _playerData.chairNumber;
            _playerData.scoreCard.scorePoint = userData.handcard.score_point;
            _playerData.scoreCard.suitPoint = userData.handcard.suit_point;
            _playerData.scoreCard.doubleReward = userData.handcard.double_reward;
            _playerData.scoreCard.type = CardManager.GetCardResultType(userData.handcard.type);
            _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
            _playerData.cards = new List<Card>();

            foreach (CardBO cardBO in userData.handcard.cardsBO)
            {
                Card _card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                _playerData.cards.Add(_card);
            }

            if (userData.isWin == 1)
            {
                _winners.Add(_playerData);
            }

            if (_playerData.uid == GM.Me.uid)
            {
                _playerData.isMe = true;
                myPlayer = _playerData;
                myCardManager.SetMyCard(_playerData);
                myCardManager.OpenMyCard();
            }

            _playerDataList.Add(_playerData);
        }

        cardManager.SetPlayersCard(_playerDataList);
        cardManager.OpenAllCard();
        chairManager.ShowWinner(_winners);
    }

    #endregion RESULT

    #region CLEAR GAMEROOM

    /// <summary>
    /// Starts the reset between rounds: the countdown flag is reset, the auto-draw notice hidden
    /// and cards returned, and the rest follows in EndRound.
    /// </summary>
    private void ClearGame()
    {
        isFinishedCountDown = false;
        FENRARIXHelper.SetActive(uiAutoDrawCard, false);
        cardManager.BackToDesk();
        myCardManager.BackToDesk();
        StartCoroutine(EndRound());
    }

    /// <summary>
    /// Waits 3 seconds so results stay readable, then clears scores, results and chips, hides the
    /// card bar (instantly when the gameplay UI is hidden for a viewer) and refreshes each seat's
    /// life.
    /// </summary>
    private IEnumerator EndRound()
    {
        yield return new WaitForSeconds(3f);
        chairManager.HideScores();
        chairManager.HideResult();
        myChairManager.HideScore();
        myChairManager.HideResult();
        chairManager.ClearBetChip();
        chipManager.ClearAllChip();

        if (GM.inChallengeVJ)
        {
            chairManager.ScaleHideVJCardBarPanel();
        }
        else
        {
            if (ViewerManager.IsUIGamePlayShowing)
            {
                chairManager.ScaleHideVJCardBarPanel();
            }
            else
            {
                chairManager.ForceHideVJCardBarPanel();
            }
        }

        foreach (PlayerData playerData in m_playerDataList)
        {
            chairManager.UpdatePlayLife(playerData);
        }

        yield return new WaitForSeconds(0.5f);
    }

    #endregion CLEAR GAMEROOM

    #endregion PHASE TABLE EVENT

    #region ON EVENT SYSTEM

    /// <summary>
    /// Tutorial popups call this when they finish, re-enabling the tutorial buttons that set
    /// isClicking.
    /// </summary>
    public void OnFinishedPopupTutorial()
    {
        isClicking = false;
    }

    public void OnSlideManualBetChange()
    {
        ManageManualBet();
    }

    public void OnBeginDragManualBet()
    {
        FENRARIXSoundManager.Instance.PlayReuseSFX("SFX_chip gathering");
    }

    /// <summary>
    /// In the tutorial the bet goes straight to TutorialBettingChip. In a live game it is sent once
    /// per round, guarded by isMeSuccessGamble, and the buy-in shown locally is reduced at once.
    /// </summary>
    public void OnClickDefualtBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isMeSuccessGamble = true;
            myPlayer.buyin -= m_current_bet;
            TutorialBettingChip(m_current_bet);
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                DisableUIBet();
                viewerManager.TweenShowBottomRightPanel();
                myPlayer.buyin -= m_current_bet;
                myChairManager.HideTurn();
                myChairManager.HideTurn();
                isMeSuccessGamble = true;
                CM.BetChip(m_current_bet);
            }
        }
    }

    /// <summary>
    /// The live path makes the double the new m_current_bet, so later rounds double from it: 100
    /// doubled to 200 becomes 200, and the next double offered is 400, within the buy-in and
    /// max_bet.
    /// </summary>
    public void OnClickDoubleBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isMeSuccessGamble = true;
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
            myPlayer.buyin -= m_double_bet;
            TutorialBettingChip(m_double_bet);
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                DisableUIBet();
                viewerManager.TweenShowBottomRightPanel();
                m_current_bet = m_double_bet;
                myPlayer.buyin -= m_double_bet;
                myChairManager.HideTurn();
                isMeSuccessGamble = true;
                CM.BetChip(m_double_bet);
            }
        }
    }

    /// <summary>
    /// Closes the choice panel and the player's turn marker before asking for a card; the tutorial
    /// scripts the card itself.
    /// </summary>
    public void OnClickDrawCard()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        uiChoice.SetActive(false);
        chairManager.HideTurn(myPlayer.chairNumber);
        viewerManager.TweenShowBottomRightPanel();

        if (GM.inTutorial)
        {
            TutorialSelectDrawCard();
        }
        else
        {
            CM.DrawCard();
        }
    }

    /// <summary>
    /// Mirrors the draw button, but passes the turn instead of drawing.
    /// </summary>
    public void OnClickPass()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        uiChoice.SetActive(false);
        chairManager.HideTurn(myPlayer.chairNumber);
        viewerManager.TweenShowBottomRightPanel();

        if (GM.inTutorial)
        {
            TutorialSelectPassCard();
        }
        else
        {
            CM.PassTurn();
        }
    }

    /// <summary>
    /// Opens the manual panel by sliding it in from 300 units to the right of its saved position,
    /// and shows the accept button.
    /// </summary>
    public void OnClickManualBet()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
        manualBet_interactive_btn.gameObject.SetActive(false);
        manual_panel.transform.localPosition = new Vector3(m_manual_panel_pos.x, m_manual_panel_pos.y);
        manual_panel.SetActive(true);
        acceptBet_btn.gameObject.SetActive(true);
        Hashtable _hash = new Hashtable();
        _hash.Add("x", manual_panel.transform.localPosition.x + 300);
        _hash.Add("isLocal", true);
        _hash.Add("easeType", iTween.EaseType.easeOutBack);
        _hash.Add("time", 0.3f);
        iTween.MoveFrom(manual_panel.gameObject, _hash);
    }

    /// <summary>
    /// Slides the manual panel 300 units right of its saved position while keeping it active, and
    /// restores the manual entry button.
    /// </summary>
    public void OnClickedManualCloseAreaButton()
    {
        manualBet_close_wall_area_btn.gameObject.SetActive(false);
        manual_fullbet_particle.SetActive(false);
        manualBet_interactive_btn.gameObject.SetActive(true);
        manual_panel.SetActive(true);
        acceptBet_btn.gameObject.SetActive(false);
        manual_panel.transform.localPosition = new Vector3(m_manual_panel_pos.x, m_manual_panel_pos.y);
        Hashtable _hash = new Hashtable();
        _hash.Add("x", m_manual_panel_pos.x + 300);
        _hash.Add("isLocal", true);
        _hash.Add("easeType", iTween.EaseType.easeOutBack);
        _hash.Add("time", 0.3f);
        iTween.MoveTo(manual_panel.gameObject, _hash);
    }

    /// <summary>
    /// Sets the slider to 0.25 and lets ManageManualBet snap it to a legal step, so the bet sent
    /// can be above 25 percent when that is below min_bet. The live path sends the amount and
    /// stores the same computation as m_current_bet.
    /// </summary>
    public void OnClick25PercentageBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            manual_slide.value = 0.25f;
            m_current_bet = ManageManualBet();
            myPlayer.buyin -= m_current_bet;
            TutorialBettingChip(m_current_bet);
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
            isMeSuccessGamble = true;
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                manual_slide.value = 0.25f;
                CM.BetChip(ManageManualBet());
                m_current_bet = ManageManualBet();
                DisableUIBet();
                viewerManager.TweenShowBottomRightPanel();
                myChairManager.HideTurn();
                isMeSuccessGamble = true;
            }
        }
    }

    /// <summary>
    /// Same flow as the 25 percent button with the slider at 0.5.
    /// </summary>
    public void OnClick50PercentageBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            manual_slide.value = 0.5f;
            m_current_bet = ManageManualBet();
            myPlayer.buyin -= m_current_bet;
            TutorialBettingChip(m_current_bet);
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
            isMeSuccessGamble = true;
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                manual_slide.value = 0.5f;
                CM.BetChip(ManageManualBet());
                m_current_bet = ManageManualBet();
                DisableUIBet();
                viewerManager.TweenShowBottomRightPanel();
                myChairManager.HideTurn();
                isMeSuccessGamble = true;
            }
        }
    }

    /// <summary>
    /// Same flow with the slider at 0.75.
    /// </summary>
    public void OnClick75PercentageBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            manual_slide.value = 0.75f;
            m_current_bet = ManageManualBet();
            myPlayer.buyin -= m_current_bet;
            TutorialBettingChip(m_current_bet);
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
            isMeSuccessGamble = true;
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                manual_slide.value = 0.75f;
                CM.BetChip(ManageManualBet());
                m_current_bet = ManageManualBet();
                DisableUIBet();
                myChairManager.HideTurn();
                isMeSuccessGamble = true;
            }
        }
    }

    /// <summary>
    /// Same flow with the slider at 1, which selects the full bettable total, the buy-in capped at
    /// max_bet.
    /// </summary>
    public void OnClick100PercentageBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            manual_slide.value = 1f;
            m_current_bet = ManageManualBet();
            myPlayer.buyin -= m_current_bet;
            TutorialBettingChip(m_current_bet);
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
            isMeSuccessGamble = true;
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                manual_slide.value = 1f;
                CM.BetChip(ManageManualBet());
                m_current_bet = ManageManualBet();
                DisableUIBet();
                viewerManager.TweenShowBottomRightPanel();
                myChairManager.HideTurn();
                isMeSuccessGamble = true;
            }
        }
    }

    /// <summary>
    /// Sends whatever amount the slider last produced; in a live game it becomes m_current_bet for
    /// the next round's default and double.
    /// </summary>
    public void OnClickAcceptBet()
    {
        if (GM.inTutorial)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            myPlayer.buyin -= m_manual_bet;
            TutorialBettingChip(m_manual_bet);
            DisableUIBet();
            viewerManager.TweenShowBottomRightPanel();
            isMeSuccessGamble = true;
        }
        else
        {
            if (!isMeSuccessGamble)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
                chairManager.HideTurn(chairManager.MyChairNumber);
                isMeSuccessGamble = true;
                CM.BetChip(m_manual_bet);
                m_current_bet = m_manual_bet;
                myChairManager.HideTurn();
                DisableUIBet();
                viewerManager.TweenShowBottomRightPanel();
            }
        }
    }

    /// <summary>
    /// Toggles the lobby request. Mid-round while in play, a notice explains that the move waits
    /// for the round to end; ProcessChangeLobby performs the move when allowed. A second press
    /// cancels it.
    /// </summary>
    public void OnLobbyClicked()
    {
        if (!isClicking)
        {
            isClicking = true;
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");

            if (!isGoingToLobby)
            {
                isGoingToLobby = true;

                if (chairManager.AmSitting)
                {
                    if (phaseTable == StateGameType.INIT_GAME_START ||
                                   phaseTable == StateGameType.WAIT_PLAYER ||
                                   phaseTable == StateGameType.WAIT_GAME_START ||
                                   phaseTable == StateGameType.END)
                    {
                    }
                    else
                    {
                        if(myPlayer.isPlay)
                        {
                            AlertManager.Instance.ShowTopNotification(TextManager.GetText("PREPARE_CHANGE_LOBBY_MSG"), 3);
                            uiMenuOption.ActivateGoToLobby(true);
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
    /// The tutorial buttons share the isClicking guard, so a second tap before the current step's
    /// popup finishes is ignored.
    /// </summary>
    public void OnClickedTutorialStartGame()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isClicking = true;
            TutorialStartGame();
        }
    }

    public void OnClickedTutorialNextPage()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isClicking = true;
            NextPageTutorial();
        }
    }

    public void OnClickedRunTutorialResult()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isClicking = true;
            StartCoroutine(RunTutorialResult(1));
        }
    }

    public void OnClickedTutorialResult()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isClicking = true;
            viewerGameResultPopup.Hide();
            StartCoroutine(RunTutorialWinCombo(3));
        }
    }

    public void OnClickedTutorialStartRoundTwo()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isClicking = true;
            m_tutorial_round = 2;
            TutorialStartGameRound2();
        }
    }

    public void OnClickEndTutorial()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button");
            isClicking = true;
            EndTutorial();
        }
    }

    #endregion ON EVENT SYSTEM

    #region TEST

    /// <summary>
    /// Test helper that seats a fixed player in chair 1 without any server data.
    /// </summary>
    public void TestVJSit()
    {
        List<PlayerData> _playerDataList = new List<PlayerData>();
        GM.AccountPlatform = AccountType.GUEST;
        Card _card;
        ItemBO _itemBO = new ItemBO();
        min_buyin = 500;
        max_buyin = 20000;
        PlayerData _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.name = "tester";
        _playerData.currentChip = 10000;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 1;
        _playerData.isMe = true;
        _itemBO = new ItemBO();
        _itemBO.item_id = 1;
        _itemBO.name = "charm1";
        _itemBO.asset_name = "charm_001";
        _itemBO.amount = 1;
        _playerData.charm_equip = _itemBO;
        _playerDataList.Add(_playerData);
        chairManager.UpdateChair(_playerDataList);
        cardManager.UpdateCardOnHands(_playerDataList);
    }

    /// <summary>
    /// Test helper that deals a fixed two-card hand to chair 1 when the gameplay UI is showing.
    /// </summary>
    public void TestVJFirstDraw()
    {
        List<PlayerData> _playerDataList = new List<PlayerData>();
        GM.AccountPlatform = AccountType.GUEST;
        Card _card;
        ItemBO _itemBO = new ItemBO();
        PlayerData _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.name = "tester";
        _playerData.currentChip = 10000;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 1;
        _playerData.isMe = true;
        _itemBO = new ItemBO();
        _itemBO.item_id = 1;
        _itemBO.name = "charm1";
        _itemBO.asset_name = "charm_001";
        _itemBO.amount = 1;
        _playerData.charm_equip = _itemBO;
        _playerData.card_length = 2;
        _playerData.scoreCard = new ScoreCard();
        _playerData.scoreCard.chairNumber = _playerData.chairNumber;
        _playerData.scoreCard.scorePoint = 8;
        _playerData.scoreCard.suitPoint = 3;
        _playerData.scoreCard.doubleReward = 2;
        _playerData.scoreCard.size = 2;
        _playerData.scoreCard.type = CardManager.GetCardResultType(5);
        _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
        _playerData.cards = new List<Card>();
        _card = new Card(9, CardManager.GetCardName(9, 2), CardManager.GetCardPoint(9), 1);
        _playerData.cards.Add(_card);
        _card = new Card(9, CardManager.GetCardName(9, 2), CardManager.GetCardPoint(9), 2);
        _playerData.cards.Add(_card);
        _playerDataList.Add(_playerData);

        if (ViewerManager.IsUIGamePlayShowing)
        {
            cardManager.DrawFirstRound(_playerDataList);
            cardManager.SetMyCard(myPlayer);
            cardManager.OpenMyCard();
            cardManager.SetPlayersCard(_playerDataList);
            cardManager.OpenAllCard();
        }
    }

    /// <summary>
    /// Test helper that seats the player in chair 2, three other fixed players in chairs 3 to 5 and
    /// a VJ in chair 1; myPlayer ends up as the chair 1 entry.
    /// </summary>
    public void TestPlayerSit()
    {
        GM.AccountPlatform = AccountType.GUEST;
        ItemBO _itemBO = new ItemBO();
        min_buyin = 500;
        max_buyin = 20000;
        PlayerData _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.name = "bot1";
        _playerData.currentChip = 10000;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 2;
        _playerData.isMe = true;
        myPlayer = _playerData;
        myChairManager.SitChair(myPlayer);
        AddPlayerData(myPlayer);
        _itemBO = new ItemBO();
        _itemBO.item_id = 1;
        _itemBO.name = "charm1";
        _itemBO.asset_name = "charm_001";
        _itemBO.amount = 1;
        _playerData.charm_equip = _itemBO;
        chairManager.PlayerSit(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 2;
        _playerData.name = "bot2";
        _playerData.currentChip = 10000;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 3;
        chairManager.PlayerSit(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 3;
        _playerData.name = "bot3";
        _playerData.currentChip = 10000;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 4;
        chairManager.PlayerSit(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 4;
        _playerData.name = "bot4";
        _playerData.currentChip = 10000;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 5;
        chairManager.PlayerSit(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 10;
        _playerData.name = "vj";
        _playerData.currentChip = 10000;
        _playerData.isMe = true;
        _playerData.buyin = 10000;
        _playerData.cost = 1000;
        _playerData.chairNumber = 1;
        myPlayer = _playerData;
        GM.Me.currentChip = myPlayer.currentChip;
        GM.Me.buyin = myPlayer.buyin;
        chairManager.VJSitChair(_playerData);
        TestGetChairSitting();
    }

    private void TestGetChairSitting()
    {
        List<VJRoomChair> roomChairs = chairManager.GetChairsSitting();
    }

    /// <summary>
    /// Test helper that places fixed bets for chairs 2 to 4, the first through the own-seat chip
    /// manager.
    /// </summary>
    public void TestBetChip()
    {
        List<PlayerData> _playerDataList = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.chairNumber = 2;
        _playerData.cost = 100;
        _playerData.buyin = 1000;
        myChipManager.BetChip(_playerData.chairNumber, _playerData.cost);
        _playerDataList.Add(_playerData);
        chairManager.UpdateBetChip(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 2;
        _playerData.chairNumber = 3;
        _playerData.cost = 200;
        _playerData.buyin = 1000;
        chipManager.BetChip(_playerData.chairNumber, _playerData.cost, false, false);
        _playerDataList.Add(_playerData);
        chairManager.UpdateBetChip(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 3;
        _playerData.chairNumber = 4;
        _playerData.cost = 300;
        _playerData.buyin = 1000;
        chipManager.BetChip(_playerData.chairNumber, _playerData.cost, false, false);
        _playerDataList.Add(_playerData);
        chairManager.UpdateBetChip(_playerData);
    }

    /// <summary>
    /// Test helper that seats two fixed players with two cards each, the player in chair 2.
    /// </summary>
    public void TestUpdateCardOnHand()
    {
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        List<PlayerData> _playerDataList = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        Card _card;
        _playerData = new PlayerData();
        _playerData.uid = 10;
        _playerData.isMe = false;
        _playerData.name = "test_name";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 1;
        _playerData.card_length = 2;
        _playerDataList.Add(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.isMe = true;
        _playerData.name = "bot1";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 2;
        _playerData.card_length = 2;
        _playerDataList.Add(_playerData);
        myPlayer = _playerData;
        chairManager.UpdateChair(_playerDataList);
        cardManager.UpdateCardOnHands(_playerDataList);
    }

    /// <summary>
    /// Test helper that deals fixed first-round hands to four chairs and opens them, including the
    /// own-seat view.
    /// </summary>
    public void TestFirstDraw()
    {
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        List<PlayerData> _playerDataList = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        Card _card;
        _playerData = new PlayerData();
        _playerData.uid = 10;
        _playerData.isMe = false;
        _playerData.name = "test_name";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 1;
        _playerData.card_length = 2;
        _playerData.scoreCard = new ScoreCard();
        _playerData.scoreCard.chairNumber = _playerData.chairNumber;
        _playerData.scoreCard.scorePoint = 9;
        _playerData.scoreCard.suitPoint = 3;
        _playerData.scoreCard.doubleReward = 2;
        _playerData.scoreCard.size = 2;
        _playerData.scoreCard.type = CardManager.GetCardResultType(6);
        _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
        _playerData.cards = new List<Card>();
        _card = new Card(9, CardManager.GetCardName(9, 1), CardManager.GetCardPoint(9), 1);
        _playerData.cards.Add(_card);
        _card = new Card(9, CardManager.GetCardName(9, 2), CardManager.GetCardPoint(9), 2);
        _playerData.cards.Add(_card);
        _playerDataList.Add(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.isMe = true;
        _playerData.name = "bot1";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 2;
        _playerData.card_length = 2;
        _playerData.scoreCard = new ScoreCard();
        _playerData.scoreCard.chairNumber = _playerData.chairNumber;
        _playerData.scoreCard.scorePoint = 8;
        _playerData.scoreCard.suitPoint = 3;
        _playerData.scoreCard.doubleReward = 2;
        _playerData.scoreCard.size = 2;
        _playerData.scoreCard.type = CardManager.GetCardResultType(5);
        _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
        _playerData.cards = new List<Card>();
        _card = new Card(5, CardManager.GetCardName(5, 1), CardManager.GetCardPoint(5), 1);
        _playerData.cards.Add(_card);
        _card = new Card(3, CardManager.GetCardName(3, 1), CardManager.GetCardPoint(3), 2);
        _playerData.cards.Add(_card);
        _playerDataList.Add(_playerData);
        myPlayer = _playerData;
        cardManager.UpdateCardData(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 2;
        _playerData.isMe = false;
        _playerData.name = "bot2";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 3;
        _playerData.card_length = 2;
        _playerDataList.Add(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 3;
        _playerData.isMe = false;
        _playerData.name = "bot3";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 4;
        _playerData.card_length = 2;
        _playerData.scoreCard = new ScoreCard();
        _playerData.scoreCard.chairNumber = _playerData.chairNumber;
        _playerData.scoreCard.scorePoint = 9;
        _playerData.scoreCard.suitPoint = 3;
        _playerData.scoreCard.doubleReward = 2;
        _playerData.scoreCard.size = 2;
        _playerData.scoreCard.type = CardManager.GetCardResultType(6);
        _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
        _playerData.cards = new List<Card>();
        _card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 1);
        _playerData.cards.Add(_card);
        _card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 2);
        _playerData.cards.Add(_card);
        _playerDataList.Add(_playerData);

        if (ViewerManager.IsUIGamePlayShowing)
        {
            cardManager.DrawFirstRound(_playerDataList);
            cardManager.SetMyCard(myPlayer);
            cardManager.OpenMyCard();
            cardManager.SetPlayersCard(_playerDataList);
            cardManager.OpenAllCard();
            myCardManager.DrawFirstRound(myPlayer, true);
            myCardManager.SetMyCard(myPlayer);
            myCardManager.OpenMyCard();
        }
    }

    /// <summary>
    /// Test helper that draws fixed third cards for chairs 1 and 2 and opens all cards.
    /// </summary>
    public void TestSecondDraw()
    {
        List<PlayerData> _playerDataList = new List<PlayerData>();
        PlayerData _playerData = new PlayerData();
        Card _card;
        _playerData = new PlayerData();
        _playerData.uid = 10;
        _playerData.isMe = true;
        _playerData.name = "test_name";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 1;
        _playerData.card_length = 2;
        _playerData.scoreCard = new ScoreCard();
        _playerData.scoreCard.chairNumber = _playerData.chairNumber;
        _playerData.scoreCard.scorePoint = 8;
        _playerData.scoreCard.suitPoint = 3;
        _playerData.scoreCard.doubleReward = 3;
        _playerData.scoreCard.size = 3;
        _playerData.scoreCard.type = CardManager.GetCardResultType(1);
        _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
        _playerData.cards = new List<Card>();
        _card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        _playerData.cards.Add(_card);
        _card = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
        _playerData.cards.Add(_card);
        _card = new Card(10, CardManager.GetCardName(10, 3), CardManager.GetCardPoint(10), 3);
        _playerData.cards.Add(_card);
        cardManager.DrawSecondCard(_playerData);
        _playerData = new PlayerData();
        _playerData.uid = 1;
        _playerData.isMe = true;
        _playerData.name = "bot1";
        _playerData.buyin = 11000;
        _playerData.chairNumber = 2;
        _playerData.card_length = 2;
        _playerData.scoreCard = new ScoreCard();
        _playerData.scoreCard.chairNumber = _playerData.chairNumber;
        _playerData.scoreCard.scorePoint = 9;
        _playerData.scoreCard.suitPoint = 3;
        _playerData.scoreCard.doubleReward = 2;
        _playerData.scoreCard.size = 2;
        _playerData.scoreCard.type = CardManager.GetCardResultType(1);
        _playerData.scoreCard.name = CardManager.GetScoreCardName(_playerData.scoreCard);
        _playerData.cards = new List<Card>();
        _card = new Card(7, CardManager.GetCardName(5, 1), CardManager.GetCardPoint(5), 1);
        _playerData.cards.Add(_card);
        _card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 2);
        _playerData.cards.Add(_card);
        _card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 3);
        _playerData.cards.Add(_card);
        cardManager.UpdateCardData(_playerData);
        cardManager.DrawSecondCard(_playerData);
        cardManager.SetMyCard(_playerData);
        cardManager.OpenMyCard();
        cardManager.OpenAllCard();
    }

    public void TestOpenCard()
    {
        cardManager.OpenAllCard();
    }

    /// <summary>
    /// Test helper that clears the table the way a round end does: centre chips removed, cards
    /// back, results hidden, chips gathered.
    /// </summary>
    public void TestKeepCard()
    {
        chipManager.RemoveCenterChip();
        cardManager.BackToDesk();
        chairManager.HideResult();
        chipManager.HideGambleTab();
        chipManager.MoveAllToCenter();
    }

    /// <summary>
    /// Test helper that shows the result popup with fixed amounts and one box reward.
    /// </summary>
    public void TestShowResultPanel()
    {
        viewerGameResultPopup.SetResult(3000000, 10, 500000, false);
        List<ItemBO> _itemBOList = new List<ItemBO>();
        ItemBO _itemBO = new ItemBO();
        _itemBOList.Clear();
        _itemBO.item_id = 901;
        _itemBO.name = "BOX";
        _itemBO.asset_name = "case_1";
        _itemBO.type = "BOX";
        _itemBO.amount = 1;
        _itemBOList.Add(_itemBO);
        viewerGameResultPopup.SetRewardItemResult(_itemBOList);
        viewerGameResultPopup.ShowResult();
    }

    /// <summary>
    /// Same as the show test, but closing the popup also runs PopupConfirmContinue.
    /// </summary>
    public void TestHideResultPanel()
    {
        viewerGameResultPopup.SetResult(3000000, 10, 500000, false);
        List<ItemBO> _itemBOList = new List<ItemBO>();
        ItemBO _itemBO = new ItemBO();
        _itemBOList.Clear();
        _itemBO.item_id = 901;
        _itemBO.name = "BOX";
        _itemBO.asset_name = "case_1";
        _itemBO.type = "BOX";
        _itemBO.amount = 1;
        _itemBOList.Add(_itemBO);
        viewerGameResultPopup.SetRewardItemResult(_itemBOList);
        viewerGameResultPopup.callbackClosePopupResult = PopupConfirmContinue;
        viewerGameResultPopup.ShowResult();
    }

    public void TestClickScrolling()
    {
    }

    #endregion TEST
}

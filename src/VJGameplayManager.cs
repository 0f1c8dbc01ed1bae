/*
 * Runs the host's side of a card table scene. Awake locates the chair, chip, card and gift
 * managers and subscribes handlers to CM and CNM events. Start then either opens the create-room
 * form or rebuilds the table from GM.gameplayRoomBO. Incoming events set phaseTable, and most
 * handlers turn the server's UserDataBO and GameRoomDataBO records into PlayerData objects, with
 * chair number = seat_position + 1, that are passed to the three managers. Update polls three
 * things: a 20-second refresh of the host's stats, a countdown flag raised by event handlers, and
 * a pending move to the lobby. Every scene load here is preceded by ClearAllEvent, and the Test
 * methods drive the managers with fixed data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The event handlers and the per-frame polls share state with the base class: myPlayer,
/// phaseTable, m_playerDataList, isClicking and the countdown and turn flags. A flag set in a
/// handler may therefore only be acted on in a later Update.
/// </summary>
public class VJGameplayManager : GameplayManagerBase {

    [Header("Canvas Content")]
    public GameObject backgroundContent;
    public GameObject gameplayContent;

    [Header("UI Create VJ Room")]
    public UICreateVJRoom uiCreateVJRoom;

    [Header("UI History Menu")]
    public UMenuVJHistoryPanel uiMenuHistory;

    /// <summary>
    /// openRoom_btn and closeRoom_btn are always toggled as a pair, so exactly one of them is
    /// visible after OnVJStatusPanel or OnClickedOpenCloseVJRoom runs.
    /// </summary>
    [Header("UI Open room")]
    public GameObject openRoom_btn;
    public GameObject closeRoom_btn;

    [Header("UI Start game")]
    public GameObject start_content;
    public GameObject startGame_btn;
    public GameObject stopGame_btn;

    /// <summary>
    /// openQueue_btn and closeQueue_btn are toggled as a pair from is_open_queue in
    /// OnVJStatusPanel. When the queue is open, the close button is visible.
    /// </summary>
    [Header("UI Queue")]
    public GameObject openQueue_btn;
    public GameObject closeQueue_btn;

    /// <summary>
    /// autoSummary_btn is visible when auto summary is off, and manualSummary_btn when it is on.
    /// With auto summary on, the host never sees the start controls.
    /// </summary>
    [Header("UI Auto summary")]
    public GameObject autoSummary_btn;
    public GameObject manualSummary_btn;

    [Header("UI Countdown")]
    public Effect_ImageScolling countdown_scrolling;

    [Header("UI Choice")]
    public GameObject uiChoice;

    [Header("UI VJ Summary")]
    public GameObject uiVJSummary;

    [Header("UI Status")]
    public Text current_chip_txt;
    public Text current_diamond_txt;
    public Text current_view_txt;
    public Text current_like_txt;
    public Text current_follow_txt;
    public Text current_queue_txt;

    [Header("UI Result Panel")]
    public UIResultPanel uiResult;

    [Header("UI Terminate Room")]
    public UIVJResultCloseRoom uiResultCloseRoom;
    /// <summary>
    /// This pair is driven only by is_vj_terminate_room in OnVJStatusPanel. terminateOff_btn is
    /// shown when that flag is 1.
    /// </summary>
    public GameObject terminateOn_btn;
    public GameObject terminateOff_btn;

    [Header("Game Object")]
    public GameObject backgroundThreme;

    [Header("Countdown Sprite Sheet")]
    public Sprite[] countdownSprites;

    /// <summary>
    /// These references are filled in Awake only if still null. chairManager, chipManager and
    /// cardManager are used throughout without another lookup, so each must exist in the scene.
    /// </summary>
    private VJGiftManager gfitManager;
    private VJChairManager chairManager;
    private VJChipManager chipManager;
    private VJCardManager cardManager;

    private PlayerData vjPlayerData;

    /// <summary>
    /// Seconds between the periodic CM.GetVJUserData calls made by ProcessRefreshPanel.
    /// </summary>
    private float limit_refresh_panel_countdown = 20;
    /// <summary>
    /// Receives the groupId of the matched room group when OnJoinRoom swaps the background. It
    /// stays 0 when the first group matches or none does.
    /// </summary>
    private int m_threme_stage = 0;
    /// <summary>
    /// Starts at 0, so the first frame with a connected room and a non-null myPlayer calls
    /// CM.GetVJUserData at once.
    /// </summary>
    private float m_refresh_panel_countdown = 0;

    /// <summary>
    /// Sent as the room password in the ConnectionData built by OnJoinRoomInLobby.
    /// </summary>
    private string password = "-";
    private int m_select_tab_profile = 1;

    /// <summary>
    /// Set once, when alert id 66 arrives. From then on OnLobbyDisconnected, OnRoomDisconnected and
    /// OnInternetConnectionLost do nothing, so only the popup's OnDuplicatedLogin callback moves
    /// the app on.
    /// </summary>
    private bool isDuplicatedLogin = false;

    /// <summary>
    /// base.Awake runs first, so anything it prepares is available before the manager lookups and
    /// the event subscriptions.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        if (this.chairManager == null) {
            chairManager = FindObjectOfType<VJChairManager>();
        }
        if (this.chipManager == null) {
            chipManager = FindObjectOfType<VJChipManager>();
        }
        if (this.cardManager == null) {
            this.cardManager = FindObjectOfType<VJCardManager>();
        }
        if (this.gfitManager == null) {
            this.gfitManager = FindObjectOfType<VJGiftManager>();
        }

        // Hides the draw/pass panel and the summary panel before any event can arrive. Those
        // panels are shown again only by OnCallCardCountdown and OnWaitVJSummaryTotal.
        DisableUI();

        // An empty PlayerData is enough for ProcessRefreshPanel's non-null check, so the periodic
        // refresh can begin as soon as the room connects, before OnJoinRoom supplies the real
        // player.
        this.myPlayer = new PlayerData();

        // CNM connection events are subscribed here. ClearAllEvent removes these three.
        CNM.AddFacebookLogoutEvent(OnFacebookLogoutHandle);
        CNM.AddInternetConnectionLostEvent(OnInternetConnectionLost);
        CNM.AddLeaveTimeout(OnLeaveTimeout);

        CM.AddAlertEvent(OnNotification);
        CM.AddLobbyLoginSuccess(OnLobbyLoginSuccess);
        CM.AddLobbyDisconnected(OnLobbyDisconnected);

        CM.AddRoomConnectionFail(OnRoomConnectionFail);
        CM.AddJoinLobby(OnJoinRoomInLobby);
        CM.AddJoinVJRoom(OnJoinVJRoom);
        CM.AddJoinRoom(OnJoinRoom);

        CM.AddGetVJRoomDetail(OnGetVJRoomDetail);
        CM.AddVJRoomStatusPanel(OnVJStatusPanel);
        CM.AddGetVJUserData(OnGetVJUserData);

        CM.AddGameRoomState(OnGameRoomState);
        CM.AddCountdownWaitStartEvent(OnWaitStartCountdown);
        CM.AddBetChipEvent(OnBetChipEvent);
        CM.AddCountdownStartGameEvent(OnStartGameCountdown);
        CM.AddRoomUpdatePlayerStatus(OnUpdatePlayerStatus);
        CM.AddRoomFirstDrawCard(OnFirstDraw);
        CM.AddPlayerTurnEvent(OnPlayerTurn);
        CM.AddCountdownCallCardEvent(OnCallCardCountdown);
        CM.AddRoomSecondDrawCard(OnSecondDraw);
        CM.AddGameShowSummaryTotalEvent(OnShowSummaryTotal);
        CM.AddGameResultEvent(OnGameResult);

        // Leaving and standing up are handled the same way: the chair is emptied, the stored
        // PlayerData is dropped and the start controls are re-evaluated.
        CM.AddOtherPlayerLeave(OnOtherPlayerStandOrLeave);
        CM.AddOtherPlayerStand(OnOtherPlayerStandOrLeave);
        CM.AddOtherPlayerSitted(OnOtherPlayerSit);

        CM.AddWaitVJSummaryTotal(OnWaitVJSummaryTotal);
        CM.AddVJDestroyRoomEvent(OnVJDestroyRoom);
        CM.AddResultVJCloseRoomEvent(OnResultVJCloseRoom);

        CM.AddRoomDisconnected(OnRoomDisconnected);
    }

    /// <summary>
    /// The six counters are reset to "0" and the start controls hidden before any server data
    /// arrives. The stats texts are overwritten later by OnGetVJUserData and OnVJStatusPanel.
    /// </summary>
    protected override void Start() {
        current_chip_txt.text = "0";
        current_diamond_txt.text = "0";
        current_view_txt.text = "0";
        current_like_txt.text = "0";
        current_follow_txt.text = "0";
        current_queue_txt.text = "0";
        FENRARIXHelper.SetActive(start_content, false);

        LobbyManager.DestroyLobby();
        UI_LoadingPage.ClosePage();
        FENRARIXSoundManager.Instance.StopMusic();
        // The host comes here without passing the lobby, which loads the room groups' config
        // (the create form's bets and the table theme) for everyone else.
        AssetGameManager.Instance.LoadRoomGroupConfig();

        // GM.isCreateVJRoom selects the create flow: the form is filled from the loaded room group
        // config. The flag stays set until OnLobbyDisconnected uses it to connect to the new room.
        if (GM.isCreateVJRoom) {
            uiCreateVJRoom.Init(GM.roomGroupConfigList);
            uiCreateVJRoom.Open();
        } else {
            // With neither the create flag nor a stored room, Start does nothing more, and the
            // table is built later by OnJoinVJRoom when the join event arrives.
            if (GM.gameplayRoomBO != null) {
                // Applying the cached status first sets the button pairs. start_content is then
                // decided again by OnJoinRoom once the chairs are filled, since IsCanPlay is
                // checked here before anyone is seated.
                if (GM.vjRoomViewBO != null) {
                    OnVJStatusPanel(GM.vjRoomViewBO);
                }

                GM.isJoiningVJGameplayRoom = false;
                uiCreateVJRoom.Close();

                FENRARIXUnityDebug.Log("VJGameplayManager : Start()  :  GET VJ USER DATA");
                CM.GetVJUserData(GM.Me.uid);

                // Rebuilds the table from the stored room data through the same path a live join
                // event takes.
                OnJoinRoom(GM.gameplayRoomBO);
            }
        }
    }

    /// <summary>
    /// The order is fixed each frame: stats refresh, then countdown display, then the pending lobby
    /// switch.
    /// </summary>
    private void Update() {
        ProcessRefreshPanel();
        ProcessStart();
        ProcessChangeLobby();
    }

    /// <summary>
    /// GM.isCreateVJRoom must be true before the request goes out, because OnLobbyDisconnected
    /// reads it to connect to the created room and then clears it. The three arguments are passed
    /// to CM.CreateVJRoom unchanged.
    /// </summary>
    public void VJCreateRoom(int minBet, int veiwer_permission, int player_permission) {
        string password = "-";
        GM.isCreateVJRoom = true;
        CM.CreateVJRoom(minBet, veiwer_permission, player_permission);
    }

    /// <summary>
    /// uiChoice is the panel shown to the host on their own call-card turn. It is enabled only from
    /// OnCallCardCountdown and hidden by DisableUI.
    /// </summary>
    public void EnableUI() {
        uiChoice.SetActive(true);
    }

    public void DisableUI() {
        uiChoice.SetActive(false);
        uiVJSummary.SetActive(false);
    }

    /// <summary>
    /// Disconnect calls CM.DisconnectRoom only while CM.IsRoomConnected is true, so it is a no-op
    /// when the room is already gone.
    /// </summary>
    private void Disconnect() {
        if (CM.IsRoomConnected) {
            CM.DisconnectRoom();
        }
    }

    /// <summary>
    /// Makes the same CM.GetVJUserData call as the periodic refresh, but does not reset
    /// m_refresh_panel_countdown.
    /// </summary>
    public void LoadVJData() {
        FENRARIXUnityDebug.Log("VJGameplayManager : LoadVJData()  :  GET VJ USER DATA");
        CM.GetVJUserData(GM.Me.uid);
    }

    //Gameplay
    private void PhaseWaitPlayer() {
        countdown_scrolling.Clear();
        chairManager.HideScores();
    }

    /// <summary>
    /// Counts down by frame time and fires when the counter reaches zero or below. For example, it
    /// fires on the first connected frame, resets to 20, then fires again after about 20 seconds of
    /// connected frames. While disconnected, or with myPlayer null, the counter keeps its value and
    /// does not tick.
    /// </summary>
    private void ProcessRefreshPanel() {
        if (CM.IsRoomConnected && myPlayer != null) {
            if (m_refresh_panel_countdown > 0) {
                m_refresh_panel_countdown -= Time.deltaTime * 1;
            } else {
                m_refresh_panel_countdown = limit_refresh_panel_countdown;
                CM.GetVJUserData(GM.Me.uid);
            }
        }
    }

    /// <summary>
    /// onStartTime is raised by OnWaitStartCountdown and cleared here, so each countdown event is
    /// drawn once. For example, secTime 3 with six sprites scrolls countdownSprites[3] and plays
    /// the tick sound. secTime 0 schedules HideStartImage by its string name, so renaming that
    /// method breaks this call.
    /// </summary>
    private void ProcessStart() {
        if (this.onStartTime) {
            this.onStartTime = false;
            if (startTime == 0) {
                Invoke("HideStartImage", 0.5f);
            } else if (countdownSprites.Length > startTime) {
                countdown_scrolling.ScrollingSprite(countdownSprites[startTime]);
                if (startTime > 0) {
                    AssetGameManager.Instance.PlaySoundSFX("SFX_player times up");
                }
            }
        }
    }

    /// <summary>
    /// isGoingToLobby is set by OnLobbyClicked and re-checked every frame until one of the leave
    /// branches runs. Each leave branch sets GM.isConnectingLobby before Disconnect so that
    /// OnRoomDisconnected connects to the lobby server instead of loading the login scene.
    /// </summary>
    private void ProcessChangeLobby() {
        if (this.isGoingToLobby) {
            bool isTrue = false;

            // A host who is not seated leaves at once, whatever the phase.
            if (!chairManager.AmSitting) {
                isTrue = true;
                this.isGoingToLobby = false;
                GM.isConnectingLobby = true;
                Disconnect();
            } else {
                // While seated, the host leaves immediately in the pre-round phases and in END. In
                // any other phase they wait until myPlayer.isPlay reads false.
                if (this.phaseTable == StateGameType.INIT_GAME_START ||
                    this.phaseTable == StateGameType.WAIT_PLAYER ||
                    this.phaseTable == StateGameType.WAIT_GAME_START) {
                    isTrue = true;
                    this.isGoingToLobby = false;
                    GM.isConnectingLobby = true;
                    Disconnect();
                } else if (this.phaseTable == StateGameType.END) {
                    this.isGoingToLobby = false;
                    GM.isConnectingLobby = true;
                    Disconnect();
                } else {
                    if (!myPlayer.isPlay) {
                        if (this.isGoingToLobby) {
                            isTrue = true;
                            this.isGoingToLobby = false;
                            GM.isConnectingLobby = true;
                            Disconnect();
                        }
                    }
                }
            }
        }
    }

    private void HideStartImage() {
        countdown_scrolling.Clear();
    }

    /// <summary>
    /// Bet events arrive one player at a time. buyin here is the stack left after the bet: for
    /// example, buy_in_chip 10000 with bet_chip 1000 gives 9000.
    /// </summary>
    private void PhaseBetChip(UserDataBO userDataBO) {
        PlayerData playerData = new PlayerData();
        playerData.uid = userDataBO.uid;
        playerData.chairNumber = userDataBO.seat_position + 1;
        playerData.cost = userDataBO.bet_chip;
        playerData.buyin = userDataBO.buy_in_chip - userDataBO.bet_chip;
        // The chip animation and hiding the turn timer run only for a positive bet on a chair with
        // no chip yet, so a repeated event for the same chair does not bet twice. The chair's bet
        // display is updated in every case.
        if (userDataBO.bet_chip > 0) {
            if (!chipManager.HaveUseChip(playerData.chairNumber)) {
                chipManager.BetChip(playerData.chairNumber, playerData.cost);
                chairManager.HideTurn(playerData.chairNumber);
            }
        }
        chairManager.UpdateBetChip(playerData);
    }

    /// <summary>
    /// Gathers every chair's bet into the centre pile and hides the betting tab. This runs on the
    /// GAME_READY state and when joining a table that is already in GAME_READY.
    /// </summary>
    private void PhaseKeepBetChip() {
        chipManager.MoveAllToCenter();
        chipManager.CreateChipCenter();
        chipManager.HideGambleTab();
    }

    /// <summary>
    /// Runs only if OnGameRoomState has already moved phaseTable to GAME_DEAL_CARD; a first-draw
    /// event in any other phase is ignored. Card faces and scores are filled only for records whose
    /// handcard has a positive card_length; the others get just their card count.
    /// </summary>
    private void PhaseFirstDrawCard(GameRoomDataBO gameRoomDataBO) {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        if (this.phaseTable == StateGameType.GAME_DEAL_CARD) {
            List<PlayerData> playerDataList = new List<PlayerData>();
            List<PlayerData> pokPlayerList = new List<PlayerData>();
            // This local hides the field of the same name, so the base class's myPlayer is not
            // changed by the deal.
            PlayerData myPlayer = new PlayerData();
            PlayerData otherPlayer = new PlayerData();
            Card card;
            foreach (UserDataBO userDataBO in gameRoomDataBO.userDatas) {
                otherPlayer = new PlayerData();
                otherPlayer.uid = userDataBO.uid;
                otherPlayer.chairNumber = userDataBO.seat_position + 1;
                otherPlayer.card_length = userDataBO.cards_on_hands_length;
                if (userDataBO.handcard != null) {
                    if (userDataBO.handcard.card_length > 0) {
                        ScoreCard scoreCard = new ScoreCard();
                        scoreCard.chairNumber = otherPlayer.chairNumber;
                        scoreCard.scorePoint = userDataBO.handcard.score_point;
                        scoreCard.suitPoint = userDataBO.handcard.suit_point;
                        scoreCard.doubleReward = userDataBO.handcard.double_reward;
                        scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
                        scoreCard.name = CardManager.GetScoreCardName(scoreCard);
                        scoreCard.size = userDataBO.handcard.card_length;
                        otherPlayer.scoreCard = scoreCard;

                        otherPlayer.cards = new List<Card>();
                        foreach (CardBO cardBO in userDataBO.handcard.cardsBO) {
                            card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                            otherPlayer.cards.Add(card);
                        }
                    }
                }

                playerDataList.Add(otherPlayer);

                // The host's record goes to SetMyCard. Records flagged is_pok are revealed to the
                // table, and every other record just gets its card data stored, face down.
                if (userDataBO.is_me == 1) {
                    myPlayer = new PlayerData();
                    otherPlayer.isMe = true;
                    myPlayer = otherPlayer;
                } else {
                    if (userDataBO.is_pok == 1) {
                        pokPlayerList.Add(otherPlayer);
                    } else {
                        cardManager.UpdateCardData(otherPlayer);
                    }
                }
            }
            // All records, the host's included, are dealt before any card is opened. The opening
            // steps below therefore act on cards already on the table.
            cardManager.DrawFirstRound(playerDataList);
            chipManager.HideChipTab();

            // The local starts as an empty PlayerData, so SetMyCard and OpenMyCard run even when
            // no record has is_me set.
            if (myPlayer != null) {
                cardManager.SetMyCard(myPlayer);
                cardManager.OpenMyCard();
            }

            if (pokPlayerList.Count > 0) {
                cardManager.SetPlayersCard(pokPlayerList);
                cardManager.OpenPlayersPokCard(pokPlayerList);
            }
        }
    }

    /// <summary>
    /// Runs only in WAIT_PLAYER_CALL_CARD. Each second-card event carries one player. Only the
    /// host's own record has its faces and score read; other players get just their card count.
    /// buyin is the raw buy_in_chip, with no bet subtracted.
    /// </summary>
    private void PhaseSecondDraw(UserDataBO userDataBO) {
        JsonData json = JsonMapper.ToJson(userDataBO);
        if (this.phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD) {
            PlayerData otherPlayer = new PlayerData();
            otherPlayer = new PlayerData();
            otherPlayer.uid = userDataBO.uid;
            otherPlayer.chairNumber = userDataBO.seat_position + 1;
            otherPlayer.buyin = userDataBO.buy_in_chip;
            otherPlayer.isMe = userDataBO.is_me == 1 ? true : false;
            otherPlayer.card_length = userDataBO.cards_on_hands_length;
            if (userDataBO.handcard != null && otherPlayer.isMe) {
                if (userDataBO.handcard.card_length > 0) {
                    Card card;
                    ScoreCard scoreCard = new ScoreCard();
                    scoreCard.chairNumber = otherPlayer.chairNumber;
                    scoreCard.scorePoint = userDataBO.handcard.score_point;
                    scoreCard.suitPoint = userDataBO.handcard.suit_point;
                    scoreCard.doubleReward = userDataBO.handcard.double_reward;
                    scoreCard.type = CardManager.GetCardResultType(userDataBO.handcard.type);
                    scoreCard.name = CardManager.GetScoreCardName(scoreCard);
                    scoreCard.size = userDataBO.handcard.card_length;
                    otherPlayer.scoreCard = scoreCard;

                    otherPlayer.cards = new List<Card>();
                    foreach (CardBO cardBO in userDataBO.handcard.cardsBO) {
                        card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                        otherPlayer.cards.Add(card);
                    }
                }
            }
            // m_chairNumberCurrentTurn was set by OnPlayerTurn, so the countdown of the player who
            // just drew is hidden before the card is dealt.
            chairManager.HideTurn(m_chairNumberCurrentTurn);
            cardManager.UpdateCardData(otherPlayer);
            cardManager.DrawSecondCard(otherPlayer);
            if (otherPlayer.isMe) {
                cardManager.SetMyCard(otherPlayer);
                cardManager.OpenMyCard();
            }
        }
    }

    /// <summary>
    /// Stores the room data, then walks every record to total the dealer's side of the round. Each
    /// player's PlayerData goes through the base class's wallet and status updates. The totals are
    /// shown only when the host is the dealer.
    /// </summary>
    private void PhaseShowSummaryTotal(GameRoomDataBO gameRoomDataBO) {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("###################################################################################################");
        FENRARIXUnityDebug.Log("SHOW CARD RESULT : " + json);
        FENRARIXUnityDebug.Log("###################################################################################################"); 
        List<PlayerData> playerDataList = new List<PlayerData>();
        List<PlayerData> winPlayerList = new List<PlayerData>();
        PlayerData playerData = new PlayerData();
        ItemBO chip_equip = new ItemBO();
        int dealer_total_win = 0;
        int dealer_total_lose = 0;
        int dealer_total_tax = 0;
        int dealer_total_double = 0;
        int receiveChip = 0;
        int taxPoint = 0;
        bool isDouble = false;
        this.gameRoomDataBO = gameRoomDataBO;
        foreach (UserDataBO userDataBO in gameRoomDataBO.userDatas) {
            playerData = new PlayerData();
            playerData.uid = userDataBO.uid;
            playerData.chairNumber = userDataBO.seat_position + 1;
            playerData.buyin = userDataBO.buy_in_chip;
            playerData.play_life = userDataBO.life;

            // A positive receive_chip_tax replaces receive_chip. For example, receive_chip 500
            // with tax 475 gives 475, while receive_chip -200 with tax -200 keeps -200 because the
            // tax is not positive.
            if (userDataBO.receive_chip_tax > 0) {
                receiveChip = userDataBO.receive_chip_tax;
            } else {
                receiveChip = userDataBO.receive_chip;
            }
            if (userDataBO.receive_chip_double > 0) {
                isDouble = true;
            } else {
                isDouble = false;
            }

            // taxPoint is 5 for a VIP dealer and 10 otherwise. It keeps the last dealer record's
            // value, and stays 0 if no record sits in the dealer chair.
            if (playerData.chairNumber == this.chairManager.DealerChairNumber) {
                if (userDataBO.is_vip == 1) {
                    taxPoint = 5;
                } else {
                    taxPoint = 10;
                }

                // A dealer at zero or above adds its double reward to dealer_total_double and
                // reports its receive_chip_tax as the tax. A dealer below zero reports its
                // negative receiveChip as the tax.
                if (receiveChip >= 0) {
                    if (userDataBO.bet_chip > 0) {
                        receiveChip += userDataBO.bet_chip;
                    }
                    dealer_total_double += Mathf.Abs(userDataBO.receive_chip_double);
                    dealer_total_tax = userDataBO.receive_chip_tax;
                } else {
                    if (receiveChip < 0) {
                        dealer_total_tax = receiveChip;
                    }
                }
            } else {
                // Other players are counted against the dealer. A positive receipt adds
                // abs(receive_chip) to dealer_total_lose; zero or below adds it to
                // dealer_total_win. As a trace with TestDealerResult's data and chair 1 as dealer:
                // win 200 + 200 = 400, lose 500, tax -100, double 0, taxPoint 10.
                if (receiveChip > 0) {
                    dealer_total_lose += Mathf.Abs(userDataBO.receive_chip);
                    if (userDataBO.bet_chip > 0) {
                        receiveChip += userDataBO.bet_chip;
                    }
                } else {
                    dealer_total_win += Mathf.Abs(userDataBO.receive_chip);
                    receiveChip = userDataBO.receive_chip_tax;
                }
            }

            if (userDataBO.isWin == 1) {
                winPlayerList.Add(playerData);
            }
            playerDataList.Add(playerData);
            UpdateWalletPlayerData(playerData);
            UpdateStatusPlayerData(playerData);
        }
        // Only the dealer sees the totals panel. Players who are not dealing still get their
        // wallet and status updates from the loop.
        if (this.chairManager.DealerChairNumber == this.chairManager.MyChairNumber) {
            this.uiResult.ShowDealerResult(dealer_total_win, dealer_total_lose, dealer_total_tax, taxPoint, dealer_total_double);
        }
        // The chair refresh and ClearGame run only when GM.runMode is not 0. With runMode 0 the
        // cards and chips stay on the table.
        if ((int)GM.runMode != 0) {
            chairManager.RefreshStatus(playerDataList);
            ClearGame();
        }
    }

    /// <summary>
    /// Every record is read through handcard with no null check, so each one must carry a hand.
    /// chip_equip is taken from the last stored PlayerData with the same uid. The method ends by
    /// marking winners and turning all cards face up, the host's first.
    /// </summary>
    private void PhaseResult(GameRoomDataBO gameRoomDataBO) {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        FENRARIXUnityDebug.Log("###################################################################################################");
        FENRARIXUnityDebug.Log("GAME RESULT : " + json);
        FENRARIXUnityDebug.Log("###################################################################################################"); 
        List<PlayerData> playerDataList = new List<PlayerData>();
        List<PlayerData> winPlayerList = new List<PlayerData>();
        PlayerData playerData = new PlayerData();
        ItemBO chip_equip = new ItemBO();
        Card card;
        int dealer_total_win = 0;
        int dealer_total_lose = 0;
        int dealer_total_tax = 0;
        int dealer_total_receive = 0;
        int receiveChip = 0;
        int taxPoint = 0;
        bool isDouble = false;
        this.gameRoomDataBO = gameRoomDataBO;
        foreach (UserDataBO userDataBO in gameRoomDataBO.userDatas) {
            playerData = new PlayerData();
            playerData.uid = userDataBO.uid;
            playerData.chairNumber = userDataBO.seat_position + 1;
            playerData.buyin = userDataBO.buy_in_chip;

            playerData.play_life = userDataBO.life;

            for (int i = 0; i < this.m_playerDataList.Count; i++) {
                if (userDataBO.uid == this.m_playerDataList[i].uid) {
                    chip_equip = this.m_playerDataList[i].chip_equip;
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
            foreach (CardBO cardBO in userDataBO.handcard.cardsBO) {
                card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                playerData.cards.Add(card);
            }

            // Same receive/tax selection as in PhaseShowSummaryTotal, applied per record before
            // the dealer and player branches.
            if (userDataBO.receive_chip_tax > 0) {
                receiveChip = userDataBO.receive_chip_tax;
            } else {
                receiveChip = userDataBO.receive_chip;
            }
            if (userDataBO.receive_chip_double > 0) {
                isDouble = true;
            } else {
                isDouble = false;
            }

            if (playerData.chairNumber == this.chairManager.DealerChairNumber) {
                if (userDataBO.is_vip == 1) {
                    taxPoint = 5;
                } else {
                    taxPoint = 10;
                }

                if (receiveChip >= 0) {
                    if (userDataBO.bet_chip > 0) {
                        receiveChip += userDataBO.bet_chip;
                    }
                    dealer_total_win += Mathf.Abs(userDataBO.receive_chip_double);
                    dealer_total_tax = userDataBO.receive_chip_tax;
                } else { //receiveChip < 0
                    if (receiveChip < 0) {
                        dealer_total_tax = receiveChip;
                    }
                }
            } else {
                if (receiveChip >= 0) {
                    dealer_total_receive += userDataBO.receive_chip;
                    if (userDataBO.bet_chip > 0) {
                        receiveChip += userDataBO.bet_chip;
                    }
                } else {
                    if (receiveChip < 0) {
                        receiveChip = userDataBO.receive_chip_tax;
                        dealer_total_lose += Mathf.Abs(userDataBO.receive_chip);
                    }
                }
            }
            if (userDataBO.isWin == 1) {
                winPlayerList.Add(playerData);
            }

            playerDataList.Add(playerData);
        }

        this.chairManager.ShowWinner(winPlayerList);
        this.cardManager.SetPlayersCard(playerDataList);
        this.cardManager.OpenMyCard();
        this.cardManager.OpenAllCard();
    }

    /// <summary>
    /// Cards go back to the deck and chips are swept into the centre and removed at once. The
    /// scores, result badges and lives are reset by EndRound four seconds later, so the result
    /// stays on screen in the meantime.
    /// </summary>
    private void ClearGame() {
        this.cardManager.BackToDesk();
        this.chipManager.HideChipTab();
        this.chipManager.MoveAllToCenter();
        this.chipManager.RemoveCenterChip();
        StartCoroutine(EndRound());
    }

    /// <summary>
    /// After the delay, each stored player's life is redrawn and the host's stats are fetched
    /// again. The delay is scaled game time, so it stretches if Time.timeScale is lowered.
    /// </summary>
    private IEnumerator EndRound() {
        yield return new WaitForSeconds(4f);
        this.chairManager.HideScores();
        this.chairManager.HideResult();
        foreach (PlayerData playerData in this.m_playerDataList) {
            this.chairManager.UpdatePlayLife(playerData);
        }
        CM.GetVJUserData(GM.Me.uid);
    }

    /// <summary>
    /// The loop reads m_playerDataList, not the argument; every caller passes that same list.
    /// </summary>
    private void UpdateBetChip(List<PlayerData> playerDataList) {
        foreach (PlayerData playerData in this.m_playerDataList) {
            this.chairManager.UpdateBetChip(playerData);
        }
    }

    //Event
    public void OnClickedShutdownRoom() {
        if (!isClicking) {
            CM.DestroyVJRoom();
        }
    }

    /// <summary>
    /// Condition 0 shows the buttons as OnVJStatusPanel does for a closed room (is_room_close ==
    /// 1), and condition 1 as for an open one. Other values send the request without changing
    /// buttons. The next status panel overwrites the buttons with the server's state.
    /// </summary>
    public void OnClickedOpenCloseVJRoom(int condition) {
        if (!isClicking) {
            isClicking = true;
            if (condition == 0) {
                openRoom_btn.SetActive(true);
                closeRoom_btn.SetActive(false);
            } else if (condition == 1) {
                openRoom_btn.SetActive(false);
                closeRoom_btn.SetActive(true);
            }
            CM.OpenCloseVJRoom(condition);

            isClicking = false;
        }
    }

    /// <summary>
    /// isClicking is raised and lowered around one synchronous call, so it only blocks a click made
    /// while that call is still running. Value 1 is what the auto-start paths send.
    /// </summary>
    public void OnClickedStartAndStopGame(int value) {
        if (!isClicking) {
            isClicking = true;

            CM.StartAndStopVJGame(value);

            isClicking = false;
        }
    }

    /// <summary>
    /// Passes value unchanged to CM.OpenAndCloseQueue, with the same isClicking guard as the other
    /// room buttons. The queue buttons are later reset from is_open_queue by OnVJStatusPanel.
    /// </summary>
    public void OnClieckedOpenAndCloseQueue(int value) {
        if (!isClicking) {
            isClicking = true;

            CM.OpenAndCloseQueue(value);

            isClicking = false;
        }
    }

    /// <summary>
    /// Passes value unchanged to CM.VJRequestAutoSummary. The auto and manual summary buttons are
    /// later swapped from is_auto_summary by OnVJStatusPanel.
    /// </summary>
    public void OnClickAutoSummary(int value) {
        if (!isClicking) {
            isClicking = true;

            CM.VJRequestAutoSummary(value);

            isClicking = false;
        }
    }

    /// <summary>
    /// The panel and the host's own turn timer are hidden before the request, so the choice cannot
    /// be made twice. myPlayer.chairNumber must already be set by OnJoinRoom.
    /// </summary>
    public void OnClickedDraw() {
        DisableUI();
        this.chairManager.HideTurn(myPlayer.chairNumber);
        CM.DrawCard();
    }

    /// <summary>
    /// Same order as OnClickedDraw: hide the panel and the host's turn timer first, then send the
    /// pass.
    /// </summary>
    public void OnClickedPass() {
        DisableUI();
        this.chairManager.HideTurn(myPlayer.chairNumber);
        CM.PassTurn();
    }

    /// <summary>
    /// DisableUI also hides uiVJSummary, the panel OnWaitVJSummaryTotal showed, before the summary
    /// request is sent.
    /// </summary>
    public void OnClickVJSummary() {
        if (!isClicking) {
            isClicking = true;
            DisableUI();
            CM.VJRequestSummaryTotal();

            isClicking = false;
        }
    }

    /// <summary>
    /// The click only raises isGoingToLobby; ProcessChangeLobby performs the leave on a later
    /// frame. The notice appears only when the host is seated and playing in a mid-round phase,
    /// since that is the case where the leave waits.
    /// </summary>
    public void OnLobbyClicked() {
        if (!isClicking) {
            isClicking = true;
            this.isGoingToLobby = true;

            if (this.chairManager.AmSitting) {
                if (this.phaseTable == StateGameType.INIT_GAME_START ||
                    this.phaseTable == StateGameType.WAIT_PLAYER ||
                    this.phaseTable == StateGameType.WAIT_GAME_START ||
                    this.phaseTable == StateGameType.END) {
                } else {
                    if (myPlayer.isPlay) {
                        AlertManager.Instance.ShowTopNotification(TextManager.GetText("PREPARE_CHANGE_LOBBY_MSG"), 2.0f);
                    }
                }
            }

            isClicking = false;
        }
    }

    /// <summary>
    /// The connection data must be stored before the lobby is dropped, because OnLobbyDisconnected
    /// reads it to reach the room server. int.Parse throws if port is not a whole number.
    /// </summary>
    private void OnJoinRoomInLobby(int room_id, string ip, string port) {
        DebugController.Instance.SetMessage("On join room : " + room_id + " ip : " + ip + " port : " + port);
        GM.roomConnectionData = new ConnectionData(ip, int.Parse(port), room_id, password);
        GM.isConnectingRoom = true;
        CM.DisconnectLobby();
    }

    /// <summary>
    /// Acts only with internet available, no duplicated login and GM.isConnectingRoom set. It then
    /// connects for either the create flow or the join flow, clearing that flow's flag. With
    /// neither flag set, the lobby disconnect just ends there.
    /// </summary>
    private void OnLobbyDisconnected() {
        if (CNM.IsConnectivityInternet) {
            if (!isDuplicatedLogin) {
                if (GM.isConnectingRoom) {
                    if (GM.isCreateVJRoom) {
                        GM.isCreateVJRoom = false;
                        CNM.ConnectToRoomServer(GM.roomConnectionData.IP, GM.roomConnectionData.Port, GM.roomConnectionData.RoomID, GM.roomConnectionData.Password);
                    } else if (GM.isJoiningVJGameplayRoom) {
                        CNM.ConnectToRoomServer(GM.roomConnectionData.IP, GM.roomConnectionData.Port, GM.roomConnectionData.RoomID, GM.roomConnectionData.Password);
                        GM.isJoiningVJGameplayRoom = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only in VJ mode, and only if the host's own record sits at seat_position 0, is the room
    /// stored and the table built. Otherwise the create form is closed and nothing else happens.
    /// </summary>
    private void OnJoinVJRoom(GameRoomDataBO gameRoomBO) {
        JsonData json = JsonMapper.ToJson(gameRoomBO);
        if (GM.isVJMode) {
            uiCreateVJRoom.Close();
            foreach(UserDataBO userDataBO in gameRoomBO.userDatas) {
                if (userDataBO.uid == GM.Me.uid) {
                    if (userDataBO.seat_position == 0) {
                        GM.gameplayRoomBO = gameRoomBO;
                        OnJoinRoom(gameRoomBO);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole table from a room snapshot, whether the round is underway or not. It sets
    /// the room flags and bet limits, picks the background, seats each record, replays chip
    /// movements and bet displays for the current phase, and finally decides whether the start
    /// controls show or the game starts automatically.
    /// </summary>
    private void OnJoinRoom(GameRoomDataBO gameRoomDataBO) {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO); 
        FENRARIXUnityDebug.Log("ALREADY JOIN ROOM : " + json);  
        List<PlayerData> playerDataList = new List<PlayerData>();
        List<PlayerData> winPlayerList = new List<PlayerData>();
        PlayerData playerData = new PlayerData();
        List<Chair> chairList;
        List<ScoreCard> scoreCardList = new List<ScoreCard>();
        myPlayer = new PlayerData();
        ScoreCard scoreCard;
        Card card;
        string minBetThemeIndex = "Threme";
        string backgroundThemeIndex = "Background_";
        string spiningWheelThemeIndex = "WheelofFortune_";
        int eq_point = 0;
        int eq_max_bet = 0;
        bool isThemeCorrect = true;
        GM.inLobby = false;
        GM.isConnectingRoom = false;
        GM.inRoomGamePlay = true;
        GM.haveUpdateUserData = false;

        this.gameRoomDataBO = gameRoomDataBO;

        min_bet = gameRoomDataBO.min_bet_chip;
        max_bet = gameRoomDataBO.max_bet_chip;
        min_buyin = gameRoomDataBO.min_buyin;
        max_buyin = gameRoomDataBO.max_buyin;

        // Searches the groups in order for the first room config whose max_buyin equals the
        // room's. isThemeCorrect means "still searching". For example, a match in group index 1
        // loads the background asset named after that group's id and records the id in
        // m_threme_stage. A match in index 0 keeps the current background.
        for (int i = 0; i < GM.roomGroupConfigList.Count; i++) {
            if (isThemeCorrect) {
                for (int j = 0; j < GM.roomGroupConfigList[i].roomConfig.Count; j++) {
                    if (max_buyin == GM.roomGroupConfigList[i].roomConfig[j].max_buyin) {
                        if (i > 0) {
                            GameObject.DestroyObject(this.backgroundThreme);
                            backgroundThemeIndex += GM.roomGroupConfigList[i].groupId;
                            this.backgroundThreme = GameObject.Instantiate(AssetGameManager.Instance.GetAssetBackgroundGame("" + GM.roomGroupConfigList[i].groupId), Vector3.zero, Quaternion.identity);
                            // SetParent keeps the world position by default, so the local position
                            // and scale are reset afterwards. SetAsFirstSibling draws the
                            // background behind the rest of backgroundContent.
                            this.backgroundThreme.transform.SetParent(this.backgroundContent.transform);
                            this.backgroundThreme.transform.SetAsFirstSibling();
                            this.backgroundThreme.transform.localPosition = Vector3.zero;
                            this.backgroundThreme.transform.localScale = Vector3.one;
                            this.m_threme_stage = GM.roomGroupConfigList[i].groupId;
                        }
                        minBetThemeIndex += (GM.roomGroupConfigList[i].groupId + 1);
                        isThemeCorrect = false;
                        break;
                    }
                }
            } else {
                break;
            }
        }
        if (isThemeCorrect) {
            minBetThemeIndex += "3";
        }

        // Reads the first seat_length entries of userDatas, so the list must hold at least that
        // many records.
        for (int i = 0; i < gameRoomDataBO.seat_length; i++) {
            playerData = new PlayerData();
            playerData.uid = gameRoomDataBO.userDatas[i].uid;
            playerData.name = gameRoomDataBO.userDatas[i].name;
            playerData.buyin = gameRoomDataBO.userDatas[i].buy_in_chip;
            playerData.currentChip = gameRoomDataBO.userDatas[i].buy_in_chip;
            playerData.chairNumber = gameRoomDataBO.userDatas[i].seat_position + 1;
            playerData.cost = gameRoomDataBO.userDatas[i].bet_chip;
            playerData.card_length = gameRoomDataBO.userDatas[i].cards_on_hands_length;
            playerData.receive_chip = gameRoomDataBO.userDatas[i].receive_chip;
            playerData.isPlay = gameRoomDataBO.userDatas[i].is_playing == 1 ? true : false;
            playerData.pic_url = gameRoomDataBO.userDatas[i].avatar;
            playerData.play_life = gameRoomDataBO.userDatas[i].life;

            int property_find = 0;
            int property_obj = 0;

            // property_obj counts the non-zero equip ids. The shop scan below stops once that many
            // matches are found. For example, with only charm and chip set, it ends at the second
            // match. With no non-zero id, it ends after the first shop item.
            if (gameRoomDataBO.userDatas[i].equip_charm != 0) {
                property_obj++;
            }
            if (gameRoomDataBO.userDatas[i].equip_icon != 0) {
                property_obj++;
            }
            if (gameRoomDataBO.userDatas[i].equip_label != 0) {
                property_obj++;
            }
            if (gameRoomDataBO.userDatas[i].equip_chip != 0) {
                property_obj++;
            }

            foreach (ItemBO itemBO in GM.Shop) {
                if (gameRoomDataBO.userDatas[i].equip_charm == itemBO.item_id) {
                    playerData.charm_equip = itemBO;
                    property_find++;
                }
                if (gameRoomDataBO.userDatas[i].equip_icon == itemBO.item_id) {
                    playerData.seat_equip = itemBO;
                    property_find++;
                }
                if (gameRoomDataBO.userDatas[i].equip_label == itemBO.item_id) {
                    playerData.special_label_equip = itemBO;
                    property_find++;
                }
                if (gameRoomDataBO.userDatas[i].equip_chip == itemBO.item_id) {
                    playerData.chip_equip = itemBO;
                    property_find++;
                }
                if (property_obj <= property_find) {
                    break;
                }
            }

            eq_point += Mathf.Abs(playerData.receive_chip);
            if (gameRoomDataBO.userDatas[i].handcard != null) {
                scoreCard = new ScoreCard();
                scoreCard.chairNumber = playerData.chairNumber;
                scoreCard.scorePoint = gameRoomDataBO.userDatas[i].handcard.score_point;
                scoreCard.suitPoint = gameRoomDataBO.userDatas[i].handcard.suit_point;
                scoreCard.doubleReward = gameRoomDataBO.userDatas[i].handcard.double_reward;
                scoreCard.type = CardManager.GetCardResultType(gameRoomDataBO.userDatas[i].handcard.type);
                scoreCard.name = CardManager.GetScoreCardName(scoreCard);
                scoreCard.size = gameRoomDataBO.userDatas[i].handcard.card_length;

                playerData.cards = new List<Card>();
                foreach (CardBO cardBO in gameRoomDataBO.userDatas[i].handcard.cardsBO) {
                    card = new Card(cardBO.card_id, CardManager.GetCardName(cardBO.card_id, cardBO.card_suit), CardManager.GetCardPoint(cardBO.card_id), cardBO.card_suit);
                    playerData.cards.Add(card);
                }
                playerData.scoreCard = scoreCard;
                scoreCardList.Add(playerData.scoreCard);
            }
            if (gameRoomDataBO.dealer_seat_position == gameRoomDataBO.userDatas[i].seat_position) {
                playerData.isDealer = true;
            }
            if (gameRoomDataBO.userDatas[i].isWin == 1) {
                winPlayerList.Add(playerData);
            }
            // The host is seated through VJSitChair and is kept out of playerDataList.
            // UpdateChair, the chip replay and UpdateCardOnHands below therefore cover only the
            // other players.
            if (playerData.uid == GM.Me.uid) {
                playerData.isMe = true;   
                myPlayer = playerData;

                chairManager.VJSitChair(myPlayer);
                AddPlayerData(myPlayer);
            } else {
                // For the dealer, buyin minus receive_chip is applied whenever receive_chip is
                // non-zero. For example, 10000 with -500 becomes 10500, and with 300 becomes 9700.
                // DealerChairNumber is whatever chairManager holds at this moment.
                if (playerData.chairNumber == this.chairManager.DealerChairNumber) {
                    if (playerData.receive_chip < 0) {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    } else if (playerData.receive_chip > 0) {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    }
                } else {
                    // Non-dealers also get buyin minus receive_chip when it is non-zero. At zero
                    // the bet is added back instead: for example, 9000 with cost 1000 becomes
                    // 10000.
                    if (playerData.receive_chip < 0) {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    } else if (playerData.receive_chip == 0) {
                        playerData.buyin = playerData.buyin + playerData.cost;
                    } else if (playerData.receive_chip > 0) {
                        playerData.buyin = playerData.buyin - playerData.receive_chip;
                    }
                }
                playerDataList.Add(playerData);
                AddPlayerData(playerData);
            }
        }

        this.phaseTable = StateGame.GetTableType(gameRoomDataBO.game_state);
        chairManager.UpdateChair(playerDataList);

        // Replays chip movements: the dealer chair loses chips on a negative result and takes
        // chips on a positive one. Other chairs only take chips, and only on a positive result.
        foreach (PlayerData data in playerDataList) {
            if (data.chairNumber == this.chairManager.DealerChairNumber) {
                if (data.receive_chip < 0) {
                    chipManager.LostChip(data.chairNumber);
                } else if (data.receive_chip > 0) {
                    chipManager.TakeChip(data.chairNumber, data.chip_equip, data.receive_chip);
                }
            } else {
                if (data.receive_chip > 0) {
                    chipManager.TakeChip(data.chairNumber, data.chip_equip, data.receive_chip);
                }
            }
        }
        cardManager.UpdateCardOnHands(playerDataList);

        this.phaseTable = StateGame.GetTableType(gameRoomDataBO.game_state);
        // GAME_READY also gathers the bets to the centre, and the result phases also mark winners.
        // Any phase not listed leaves bet displays untouched.
        if (phaseTable == StateGameType.WAIT_PLAYER_BET) {
            UpdateBetChip(this.m_playerDataList);
        } else if (phaseTable == StateGameType.GAME_READY) {
            UpdateBetChip(this.m_playerDataList);
            this.PhaseKeepBetChip();
        } else if (phaseTable == StateGameType.GAME_DEAL_CARD || phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD) {
            UpdateBetChip(this.m_playerDataList);
        } else if (phaseTable == StateGameType.GAME_RESULT || phaseTable == StateGameType.END) {
            chairManager.ShowWinner(winPlayerList);
            UpdateBetChip(this.m_playerDataList);
        }

        // With auto summary on, the start controls stay hidden and the game is started at once
        // with value 1. With no cached room view, the controls are shown.
        if (chairManager.IsCanPlay()) {
            if (GM.vjRoomViewBO != null) {
                if(GM.vjRoomViewBO.is_auto_summary == 1) {
                    start_content.SetActive(false);
                    CM.StartAndStopVJGame(1);
                } else {
                    start_content.SetActive(true);
                }
            } else {
                start_content.SetActive(true);
            }
        } else {
            start_content.SetActive(false);
        }

        // The VJ screen is reported to analytics only if Firebase has finished initialising.
        if (FirebaseManager.Instance.IsInitialized) {
            FirebaseManager.Instance.AnalyticsSetCurrentScene(FirebaseAnalyticsDefine.screen_name_vj, FirebaseAnalyticsDefine.screen_class_default);
        }
    }

    public void OnGetVJRoomDetail(VJRoomBO vjRoomBO) {
        JsonData json = JsonMapper.ToJson(vjRoomBO);
        FENRARIXUnityDebug.Log("OnGetVJRoomDetail : " + json);
    }

    /// <summary>
    /// Shows the VJ wallet and gold in short form, four significant places. This handler is removed
    /// in ClearAllEvent.
    /// </summary>
    private void OnGetMyUserData(UserDataBO userDataBO, List<ItemBO> itemBOList) {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.Log("MY USER DATA : " + json);
        current_chip_txt.text = FENRARIXHelper.ConvertShortCurrency(userDataBO.vj_wallet, 4, true);
        current_diamond_txt.text = FENRARIXHelper.ConvertShortCurrency(userDataBO.vj_gold, 4, true);
    }

    /// <summary>
    /// The view, like and follow texts are also written by OnVJStatusPanel, so whichever event
    /// arrives last decides what is shown. The donate list goes to the history panel together with
    /// the host's uid.
    /// </summary>
    private void OnGetVJUserData(VJPlayerData vjPlayerData) {
        current_chip_txt.text = FENRARIXHelper.ConvertShortCurrency(vjPlayerData.vj_current_chip, 4, true);
        current_diamond_txt.text = FENRARIXHelper.ConvertShortCurrency(vjPlayerData.vj_current_diamond, 4, true);

        current_view_txt.text = FENRARIXHelper.ConvertCurrency(vjPlayerData.current_view);
        current_like_txt.text = FENRARIXHelper.ConvertCurrency(vjPlayerData.current_like);
        current_follow_txt.text = FENRARIXHelper.ConvertCurrency(vjPlayerData.current_follow);

        JsonData json = JsonMapper.ToJson(vjPlayerData.donateBOList);
        FENRARIXUnityDebug.Log("MY VJ DATA : " + json);
        uiMenuHistory.SetTopdonateData(vjPlayerData.uid, vjPlayerData.donateBOList);
    }

    /// <summary>
    /// Caching the view in GM.vjRoomViewBO is what the auto-start checks in OnJoinRoom,
    /// OnOtherPlayerSit and OnOtherPlayerStandOrLeave read. Each button pair is set so exactly one
    /// of the pair is visible.
    /// </summary>
    private void OnVJStatusPanel(VJRoomBO vjRoomBO) {
        GM.vjRoomViewBO = vjRoomBO;
        current_queue_txt.text = FENRARIXHelper.ConvertCurrency(vjRoomBO.current_queue);
        current_view_txt.text = FENRARIXHelper.ConvertCurrency(vjRoomBO.current_room_view);
        current_like_txt.text = FENRARIXHelper.ConvertCurrency(vjRoomBO.current_room_like);
        current_follow_txt.text = FENRARIXHelper.ConvertCurrency(vjRoomBO.current_room_follow);

        if (vjRoomBO.is_room_close == 1) {
            openRoom_btn.SetActive(true);
            closeRoom_btn.SetActive(false);
        } else {
            openRoom_btn.SetActive(false);
            closeRoom_btn.SetActive(true);
        }

        if (vjRoomBO.is_open_queue == 1) {
            openQueue_btn.SetActive(false);
            closeQueue_btn.SetActive(true);
        } else {
            openQueue_btn.SetActive(true);
            closeQueue_btn.SetActive(false);
        }

        if (vjRoomBO.is_vj_terminate_room == 1) {
            FENRARIXHelper.SetActive(terminateOff_btn, true);
            FENRARIXHelper.SetActive(terminateOn_btn, false);
        } else {
            FENRARIXHelper.SetActive(terminateOff_btn, false);
            FENRARIXHelper.SetActive(terminateOn_btn, true);
        }

        // With auto summary on, the start and stop buttons are left as they were and only the
        // container is hidden.
        if (vjRoomBO.is_auto_summary == 1) {
            autoSummary_btn.SetActive(false);
            manualSummary_btn.SetActive(true);
            start_content.SetActive(false);
        } else {
            autoSummary_btn.SetActive(true);
            manualSummary_btn.SetActive(false);

            if (chairManager.IsCanPlay()) {
                start_content.SetActive(true);
            } else {
                start_content.SetActive(false);
            }
            if (vjRoomBO.is_start_game == 1) {
                startGame_btn.SetActive(false);
                stopGame_btn.SetActive(true);
            } else {
                startGame_btn.SetActive(true);
                stopGame_btn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A newly seated player is stored and seated with the same second argument, false, as the test
    /// seats. The start controls are then re-evaluated, since one more player can make the table
    /// playable.
    /// </summary>
    private void OnOtherPlayerSit(UserDataBO userDataBO) {
        PlayerData playerData = new PlayerData();
        playerData.uid = userDataBO.uid;
        playerData.name = userDataBO.name;
        playerData.buyin = userDataBO.buy_in_chip;
        playerData.chairNumber = userDataBO.seat_position + 1;
        playerData.pic_url = userDataBO.avatar;
        playerData.play_life = userDataBO.life;
        AddPlayerData(playerData);

        chairManager.PlayerSit(playerData, false);

        if (chairManager.IsCanPlay()) {
            if(GM.vjRoomViewBO != null && GM.vjRoomViewBO.is_auto_summary == 1) {
                start_content.SetActive(false);
                CM.StartAndStopVJGame(1);
            } else {
                start_content.SetActive(true);
            }
        } else {
            start_content.SetActive(false);
        }
    }

    /// <summary>
    /// phaseTable gates PhaseFirstDrawCard, PhaseSecondDraw, OnWaitStartCountdown and
    /// OnCallCardCountdown, so it must be updated before their events are handled. GAME_RESULT
    /// clears the betting and turn latches for the next round.
    /// </summary>
    private void OnGameRoomState(StateGameType tableState) {
        this.phaseTable = tableState;
        FENRARIXUnityDebug.Log("STATE : " + tableState.ToString(), Color.green);
        if (phaseTable == StateGameType.WAIT_PLAYER) {
            PhaseWaitPlayer();
        } else if (phaseTable == StateGameType.WAIT_GAME_START) {

        } else if (phaseTable == StateGameType.GAME_READY) {
            PhaseKeepBetChip();
        } else if (phaseTable == StateGameType.GAME_DEAL_CARD) {

        } else if (phaseTable == StateGameType.GAME_RESULT) {
            this.isBetting = false;
            this.isTurning = false;
        }
    }

    /// <summary>
    /// Outside WAIT_GAME_START the countdown is ignored. Inside it, the value is handed to
    /// ProcessStart, which draws it on the next frame.
    /// </summary>
    private void OnWaitStartCountdown(int secTime) {
        if (phaseTable == StateGameType.WAIT_GAME_START) {
            startTime = secTime;
            onStartTime = true;
        }
    }

    private void OnBetChipEvent(UserDataBO userDataBO) {
        PhaseBetChip(userDataBO);
    }

    /// <summary>
    /// onStartTime is not raised here, so ProcessStart ignores this countdown. The first positive
    /// tick starts a timer on every stored chair without a bet, except chair 1, which is the host's
    /// seat. Later positive ticks are skipped until a zero or negative tick clears isBetting.
    /// </summary>
    private void OnStartGameCountdown(int secTime) {
        startTime = secTime;
        if (secTime > 0) {
            if (!this.isBetting) {
                this.isBetting = true;
                foreach (PlayerData playerData in this.m_playerDataList) {
                    if (!this.chipManager.HaveUseChip(playerData.chairNumber) && playerData.chairNumber != 1) {
                        chairManager.GetChairsSitting();
                        chairManager.CountdownTurn(playerData.chairNumber, secTime);
                    }
                }
            }
        } else {
            this.chairManager.HideTurn(this.chairManager.MyChairNumber);
            this.isBetting = false;
        }
    }

    /// <summary>
    /// Reads the first seat_length records. Each is pushed to the base class's status data and to
    /// the chair's status and life display.
    /// </summary>
    private void OnUpdatePlayerStatus(GameRoomDataBO gameRoomDataBO) {
        JsonData json = JsonMapper.ToJson(gameRoomDataBO);
        Debug.Log("ON UPDATE PLAYER " + json);
        PlayerData u;
        int dealerChairNumber = gameRoomDataBO.dealer_seat_position + 1;
        if (dealerChairNumber != this.chairManager.DealerChairNumber) {
        }

        for (int i = 0; i < gameRoomDataBO.seat_length; i++) {
            u = new PlayerData();
            u.uid = gameRoomDataBO.userDatas[i].uid;
            u.chairNumber = gameRoomDataBO.userDatas[i].seat_position + 1;
            u.isPlay = gameRoomDataBO.userDatas[i].is_playing == 1 ? true : false;
            u.buyin = gameRoomDataBO.userDatas[i].buy_in_chip;
            u.play_life = gameRoomDataBO.userDatas[i].play_life;

            UpdateStatusPlayerData(u);
            chairManager.RefreshStatus(u);
            chairManager.UpdatePlayLife(u);
        }
    }

    private void OnFirstDraw(GameRoomDataBO gameRoomDataBO) {
        PhaseFirstDrawCard(gameRoomDataBO);
    }

    /// <summary>
    /// The previous turn's timer is hidden and isTurning is cleared, so the next
    /// OnCallCardCountdown tick starts a timer for the new chair. For example, seat_position 2
    /// becomes chair 3.
    /// </summary>
    private void OnPlayerTurn(int seat_position) {
        int chairNumber = seat_position + 1;
        chairManager.HideTurn(m_chairNumberCurrentTurn);
        m_chairNumberCurrentTurn = chairNumber;
        this.isTurning = false;
    }

    /// <summary>
    /// Only the first positive tick of a turn starts the timer, and it opens the choice panel if
    /// the chair is the host's. A zero or negative tick hides that chair's timer and the panel and
    /// frees the latch.
    /// </summary>
    private void OnCallCardCountdown(UserDataBO userDataBO, int secTime) {
        JsonData json = JsonMapper.ToJson(userDataBO);
        if (this.phaseTable == StateGameType.WAIT_PLAYER_CALL_CARD) {
            int chairNumber = userDataBO.seat_position + 1;
            if (secTime > 0) {
                if (!this.isTurning) {
                    this.isTurning = true;
                    if (this.chairManager.MyChairNumber == chairNumber) {
                        this.EnableUI();
                    }
                    chairManager.CountdownTurn(chairNumber, secTime);
                }
            } else {
                this.chairManager.HideTurn(chairNumber);
                this.DisableUI();
                this.isTurning = false;
            }
        }
    }

    private void OnSecondDraw(UserDataBO userDataBO) {
        PhaseSecondDraw(userDataBO);
    }

    private void OnShowSummaryTotal(GameRoomDataBO gameRoomDataBO) {
        PhaseShowSummaryTotal(gameRoomDataBO);
    }

    private void OnGameResult(GameRoomDataBO gameRoomDataBO) {
        PhaseResult(gameRoomDataBO);
    }

    /// <summary>
    /// The panel shown here is hidden again by DisableUI, which runs on the host's summary click.
    /// </summary>
    private void OnWaitVJSummaryTotal() {
        uiVJSummary.SetActive(true);
    }

    private void OnOtherPlayerStandOrLeave(int uid) {
        chairManager.PlayerStand(uid);
        ClearPlayerData(uid);
        if (chairManager.IsCanPlay()) {
            if(GM.vjRoomViewBO != null && GM.vjRoomViewBO.is_auto_summary == 1) {
                start_content.SetActive(false);
                CM.StartAndStopVJGame(1);
            } else {
                start_content.SetActive(true);
            }
        } else {
            start_content.SetActive(false);
        }
    }

    /// <summary>
    /// Without internet, or after a duplicated login, this handler does nothing. Otherwise
    /// GM.isConnectingLobby, set by ProcessChangeLobby, decides between reconnecting to the lobby
    /// and leaving for the login scene.
    /// </summary>
    private void OnRoomDisconnected() {
        Debug.Log(" DISCONNECTED!!!!!!!!!!!!!");
        if (CNM.IsConnectivityInternet) {
            if (!isDuplicatedLogin) {
                GM.inLobby = false;
                GM.inRoomGamePlay = false;
                if (GM.isConnectingLobby) {
                    CNM.ConnectToLobbyServer();
                } else {
                    this.ClearAllEvent();
                    FENRARIXSceneManager.LoadScene("LoginScene", LoadSceneMode.Single);
                    LobbyManager.DestroyLobby();
                }
            }
        }
    }

    /// <summary>
    /// Copies the lobby profile into GM.Me and replaces the inventory with itemBOList. It then
    /// leaves for the lobby scene, unsubscribing first. The lobby arrives here after
    /// OnRoomDisconnected reconnected because of GM.isConnectingLobby.
    /// </summary>
    private void OnLobbyLoginSuccess(UserDataBO userDataBO, List<ItemBO> itemBOList) {
        JsonData json = JsonMapper.ToJson(userDataBO);
        FENRARIXUnityDebug.LogInDevBuild("OnLobbyLoginSuccess : " + json);
        GM.Me.uid = userDataBO.uid;
        GM.Me.name = userDataBO.name;
        GM.Me.gender = userDataBO.sex;
        GM.Me.level = userDataBO.level;
        GM.Me.currentExp = userDataBO.current_exp;
        GM.Me.pic_url = userDataBO.avatar;

        GM.Me.current_diamond = userDataBO.gold;
        GM.Me.currentChip = userDataBO.wallet;

        GM.Me.isVip = userDataBO.is_vip == 1 ? true : false;
        GM.Me.vip_expire_date = userDataBO.vip_expire_date;
        GM.Me.isMe = true;
        GM.inLobby = true;

        GM.Me.last_daily_reward = userDataBO.last_dialy_reward;
        GM.Me.daily_reward_stack = userDataBO.dialy_reward_stack;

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

        GM.Me.ads_BuffChip_ExpireDate = userDataBO.ads_buff_chip_expire_date;
        GM.Me.ads_BuffChip_CurrentDate = userDataBO.ads_buff_chip_current_date;
        GM.Me.ads_BuffChip_Count = userDataBO.ads_buff_chip_count;

        GM.Me.ads_BuffExp_ExpireDate = userDataBO.ads_buff_exp_expire_date;
        GM.Me.ads_BuffExp_CurrentDate = userDataBO.ads_buff_exp_current_date;
        GM.Me.ads_BuffExp_Count = userDataBO.ads_buff_exp_count;

        GM.Me.ads_Chip_ExpireDate = userDataBO.ads_buff_reward_expire_date;
        GM.Me.ads_Chip_CurrentDate = userDataBO.ads_buff_reward_current_date;
        GM.Me.ads_Chip_Count = userDataBO.ads_buff_reward_count;

        GM.Inventory.Clear();
        GM.Inventory = itemBOList;

        GM.Inboxs.Clear();
        GM.Inboxs = userDataBO.inboxs;

        GM.Me.achievements = userDataBO.achievements;

        GM.Me.favoriteVJId = userDataBO.favorite_uidList;

        // Each equip slot first holds a bare ItemBO with only its id. The shop loop below replaces
        // it with the full shop item when one matches.
        GM.Me.charm_equip = new ItemBO();
        GM.Me.charm_equip.item_id = userDataBO.equip_charm;
        GM.Me.seat_equip = new ItemBO();
        GM.Me.seat_equip.item_id = userDataBO.equip_icon;
        GM.Me.chip_equip = new ItemBO();
        GM.Me.chip_equip.item_id = userDataBO.equip_chip;
        GM.Me.special_label_equip = new ItemBO();
        GM.Me.special_label_equip.item_id = userDataBO.equip_label;

        foreach (ItemBO itemBO in GM.Shop) {
            if (userDataBO.equip_charm == itemBO.item_id) {
                GM.Me.charm_equip = itemBO;
            }
            if (userDataBO.equip_icon == itemBO.item_id) {
                GM.Me.seat_equip = itemBO;
            }
            if (userDataBO.equip_label == itemBO.item_id) {
                GM.Me.special_label_equip = itemBO;
            }
            if (userDataBO.equip_chip == itemBO.item_id) {
                GM.Me.chip_equip = itemBO;
            }
            // Inventory items get their display and price fields from the matching shop item.
            // Items without a shop match keep what the server sent.
            foreach (ItemBO item in GM.Inventory) {
                if (item.item_id == itemBO.item_id) {
                    item.name = itemBO.name;
                    item.type = itemBO.type;
                    item.price_type = itemBO.price_type;
                    item.price = itemBO.price;
                    item.asset_name = itemBO.asset_name;
                    item.description = itemBO.description;
                }
            }
        }

        string genderText = "unknown";
        // Gender 1 maps to "male", 2 to "female" and anything else to "unknown" for the analytics
        // user property.
        if (GM.Me.gender == 1) {
            genderText = "male";
        } else if (GM.Me.gender == 2) {
            genderText = "female";
        }

        if (FirebaseManager.Instance.IsInitialized) {
            // One package sets the user properties and is then cleared and reused for the login
            // event. It is only sent once Firebase is initialised.
            FirebaseAnalyticPackage package = new FirebaseAnalyticPackage();
            package.AddContainer(FirebaseAnalyticsDefine.prop_user_id, GM.Me.uid.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.prop_user_name, GM.Me.name);
            package.AddContainer(FirebaseAnalyticsDefine.prop_user_gender, genderText);
            package.AddContainer(FirebaseAnalyticsDefine.prop_user_vip, GM.Me.isVip ? "true" : "false");
            package.AddContainer(FirebaseAnalyticsDefine.prop_signup_type, GM.AccountPlatform.ToString());
            FirebaseManager.Instance.AnalyticsSetUserProperty(package);

            package.ClearPackage();
            package.SetPackageName(FirebaseAnalyticsDefine.event_user_login);
            package.AddContainer(FirebaseAnalyticsDefine.param_user_level, GM.Me.level.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_user_current_exp, GM.Me.currentExp.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_user_current_chip, GM.Me.currentChip.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_user_current_diamond, GM.Me.current_diamond.ToString());
            package.AddContainer(FirebaseAnalyticsDefine.param_user_total_win, GM.Me.total_win.ToString());
            FirebaseManager.Instance.AnalyticsLogEvent(package);
        }

        // The room group and room list are dropped before the lobby scene loads.
        GM.roomGroupBO = null;
        GM.roomDataList = null;
        this.ClearAllEvent();
        CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);
        FENRARIXScene.LoadLobby();
    }

    private void OnVJDestroyRoom() {
        FENRARIXUnityDebug.Log("DESTROY ROOM");
    }

    private void OnResultVJCloseRoom(VJRoomBO vjRoomBO) {
        // The host's uid and room id (the totals carry neither) are written into the received
        // object before it is passed to the close-room panel.
        vjRoomBO.vj_uid = GM.Me.uid;
        // GM.gameplayRoomBO must already be set, by OnJoinVJRoom or before Start, because its
        // room_id is read here.
        vjRoomBO.room_id = GM.gameplayRoomBO.room_id;
        uiResultCloseRoom.SetData(vjRoomBO);
        uiResultCloseRoom.Open();
    }

    /// <summary>
    /// Id 1 only opens a popup. Id 66 shows its popup once, with OnDuplicatedLogin as the callback,
    /// and then continues into the generic checks. ERROR alerts are routed by category, and one id
    /// can produce both a top notice and a queued notice before any popup.
    /// </summary>
    private void OnNotification(int id, string alert_type, string message) {
        if (id == 1) {
            UI_PopupResultPage.OpenTextResult(message);
            return;
        }
        if (id == 66) {
            if (!isDuplicatedLogin) {
                isDuplicatedLogin = true;
                UI_LoadingPage.ClosePage();
                UI_PopupResultPage.OpenTextResult(message, this.OnDuplicatedLogin);
            }
        }
        if (FENRARIXVerifyNotification.IsNotification(id) && alert_type == "ERROR") {
            AlertManager.Instance.ShowTopNotification(message, 2.0f);
        }
        if (FENRARIXVerifyNotification.IsNotificationQueue(id) && alert_type == "ERROR") {
            AlertManager.Instance.ShowTopNotificationQueue(message, 2.0f);
        }
        if (FENRARIXVerifyNotification.IsPopup(id) && alert_type == "ERROR") {
            UI_PopupResultPage.OpenTextResult(message);
            return;
        }
    }

    /// <summary>
    /// The flags are cleared and the handlers removed before the login scene loads. The loading
    /// page is closed and the lobby destroyed after the load call is made.
    /// </summary>
    private void OnRoomConnectionFail() {
        GM.inLobby = false;
        GM.inRoomGamePlay = false;
        this.ClearAllEvent();
        FENRARIXScene.LoadLogin();
        if (UI_LoadingPage.isOpen) {
            UI_LoadingPage.ClosePage();
        }
        LobbyManager.DestroyLobby();
    }

    /// <summary>
    /// When CNM.TotalLostConnection is 1 or more, the popup is opened and the room dropped at once.
    /// Otherwise CNM.VetiflyInternet is called with 30f and an empty callback, and nothing else
    /// happens here.
    /// </summary>
    private void OnInternetConnectionLost() {
        if (!isDuplicatedLogin) {
            if (CNM.TotalLostConnection >= 1) {
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("INTERNET_CONNECTION_LOST_MSG"), this.CallbackPopupConnectionLost);
                Disconnect();
            } else {
                CNM.VetiflyInternet(30f, InternetConnectionWorking);
            }
        }
    }

    private void InternetConnectionWorking() {
    }

    private void OnLeaveTimeout() {
    }

    /// <summary>
    /// Facebook logout always ends in the login scene through CallbackGoToLogin.
    /// </summary>
    private void OnFacebookLogoutHandle() {
        this.CallbackGoToLogin();
    }

    /// <summary>
    /// Clears both connecting flags before leaving, so a disconnect arriving during the scene
    /// change does not try to reconnect to the lobby. Returns 0 for the popup callback.
    /// </summary>
    private int CallbackPopupConnectionLost() {
        Disconnect();
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.inLobby = false;
        GM.inRoomGamePlay = false;
        this.ClearAllEvent();
        LobbyManager.DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene", LoadSceneMode.Single);
        return 0;
    }

    /// <summary>
    /// The non-Facebook path goes to login directly. The Facebook path only calls LogoutFacebook,
    /// and reaching the login scene then depends on OnFacebookLogoutHandle, registered in Awake.
    /// </summary>
    private int OnDuplicatedLogin() {
        if (CNM.IsFBLogged) {
            GM.isLogout = true;
            CNM.LogoutFacebook();
        } else {
            GM.isLogout = true;
            this.CallbackGoToLogin();
        }
        return 0;
    }

    /// <summary>
    /// Same teardown as CallbackPopupConnectionLost, except that it does not call Disconnect.
    /// </summary>
    private int CallbackGoToLogin() {
        GM.isConnectingLobby = false;
        GM.isConnectingRoom = false;
        GM.inLobby = false;
        GM.inRoomGamePlay = false;
        this.ClearAllEvent();
        LobbyManager.DestroyLobby();
        FENRARIXSceneManager.LoadScene("LoginScene", LoadSceneMode.Single);
        return 0;
    }

    /// <summary>
    /// Every scene load in this class is preceded by this call. The lobby-login handler is removed
    /// by name here, together with the CNM handlers, the alert handler and all room events.
    /// </summary>
    private void ClearAllEvent() {
        CM.RemoveLobbyLoginSuccess(OnLobbyLoginSuccess);
        CNM.RemoveFacebookLogoutHandle(OnFacebookLogoutHandle);
        CNM.RemoveInternetConnectionLost(OnInternetConnectionLost);
        CNM.RemoveLeaveTimeout(OnLeaveTimeout);
        CM.RemoveAllRoomEvent();
        CM.RemoveGetMyUserData(OnGetMyUserData);
        CM.RemoveAlertEvent(OnNotification);
    }

    /// <summary>
    /// Seats bots uid 1 to 8 in chairs 2 to 9, then the host as uid 10 in chair 1 through
    /// VJSitChair. The host's chips and buy-in are copied into GM.Me.
    /// </summary>
    public void TestPlayerSit() {
        GM.AccountPlatform = AccountType.GUEST;
        min_buyin = 500;
        max_buyin = 20000;
        PlayerData playerData = new PlayerData();
        playerData.uid = 1;
        playerData.name = "bot1";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 2;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 2;
        playerData.name = "bot2";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 3;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 3;
        playerData.name = "bot3";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 4;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 4;
        playerData.name = "bot4";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 5;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 5;
        playerData.name = "bot5";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 6;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 6;
        playerData.name = "bot6";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 7;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 7;
        playerData.name = "bot7";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 8;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 8;
        playerData.name = "bot8";
        playerData.currentChip = 10000;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 9;
        chairManager.PlayerSit(playerData, false);

        playerData = new PlayerData();
        playerData.uid = 10;
        playerData.name = "vj";
        playerData.currentChip = 10000;
        playerData.isMe = true;
        playerData.buyin = 10000;
        playerData.cost = 1000;
        playerData.chairNumber = 1;

        myPlayer = playerData;
        GM.Me.currentChip = myPlayer.currentChip;
        GM.Me.buyin = myPlayer.buyin;

        chairManager.VJSitChair(playerData);

        TestGetChairSitting();
    }

    /// <summary>
    /// Only calls chairManager.GetChairsSitting; the loop body is empty.
    /// </summary>
    private void TestGetChairSitting() {
        List<VJRoomChair> vjRoomCharList = chairManager.GetChairsSitting();
        foreach (VJRoomChair roomChair in vjRoomCharList) {
        }
    }

    /// <summary>
    /// Uid 10 is the host seated by TestPlayerSit, so this stands the host up.
    /// </summary>
    public void TestPlayerStand() {
        int playerId = 10;
        chairManager.PlayerStand(playerId);
    }

    /// <summary>
    /// Uses the four-argument BetChip overload with chairs 2 to 4. The buyin values set on each
    /// PlayerData are not passed on.
    /// </summary>
    public void TestBetChip() {
        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData playerData = new PlayerData();
        playerData.uid = 1;
        playerData.chairNumber = 2;
        playerData.cost = 9999;
        playerData.buyin = 1000;
        chipManager.BetChip(playerData.chairNumber, playerData.cost, true, false);

        playerData = new PlayerData();
        playerData.uid = 2;
        playerData.chairNumber = 3;
        playerData.cost = 5099;
        playerData.buyin = 1000;
        chipManager.BetChip(playerData.chairNumber, playerData.cost, true, false);

        playerData = new PlayerData();
        playerData.uid = 3;
        playerData.chairNumber = 4;
        playerData.cost = 3000;
        playerData.buyin = 1000;
        chipManager.BetChip(playerData.chairNumber, playerData.cost, true, false);
    }

    /// <summary>
    /// Passes a null chip item for chairs 2 to 4, 3000 each, so TakeChip must accept a missing
    /// chip_equip.
    /// </summary>
    public void TestTakeChip() {
        chipManager.TakeChip(2, null, 3000);
        chipManager.TakeChip(3, null, 3000);
        chipManager.TakeChip(4, null, 3000);
    }

    public void TestCenterChip() {
        chipManager.CreateChipCenter();
    }

    /// <summary>
    /// Builds the host in chair 1 and three bots in chairs 2 to 4, with two cards each and the same
    /// fixed score. It deals them and opens only the host's cards.
    /// </summary>
    public void TestFirstDraw() {
        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData playerData = new PlayerData();

        playerData = new PlayerData();
        playerData.uid = 10;
        playerData.isMe = true;
        playerData.name = "test_name";
        playerData.buyin = 11000;
        playerData.chairNumber = 1;
        playerData.card_length = 2;
        playerData.scoreCard = new ScoreCard();
        playerData.scoreCard.chairNumber = playerData.chairNumber;
        playerData.scoreCard.scorePoint = 9;
        playerData.scoreCard.suitPoint = 3;
        playerData.scoreCard.doubleReward = 2;
        playerData.scoreCard.type = CardManager.GetCardResultType(6);
        playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
        playerData.cards = new List<Card>();

        Card card = new Card(9, CardManager.GetCardName(9, 1), CardManager.GetCardPoint(9), 1);
        playerData.cards.Add(card);
        card = new Card(9, CardManager.GetCardName(9, 2), CardManager.GetCardPoint(9), 2);
        playerData.cards.Add(card);

        playerDataList.Add(playerData);

        myPlayer = playerData;

        playerData = new PlayerData();
        playerData.uid = 1;
        playerData.isMe = false;
        playerData.name = "bot1";
        playerData.buyin = 11000;
        playerData.chairNumber = 2;
        playerData.card_length = 2;
        playerData.scoreCard = new ScoreCard();
        playerData.scoreCard.chairNumber = playerData.chairNumber;
        playerData.scoreCard.scorePoint = 9;
        playerData.scoreCard.suitPoint = 3;
        playerData.scoreCard.doubleReward = 2;
        playerData.scoreCard.type = CardManager.GetCardResultType(6);
        playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
        playerData.cards = new List<Card>();

        card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 1);
        playerData.cards.Add(card);
        card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 2);
        playerData.cards.Add(card);

        playerDataList.Add(playerData);

        playerData = new PlayerData();
        playerData.uid = 2;
        playerData.isMe = false;
        playerData.name = "bot2";
        playerData.buyin = 11000;
        playerData.chairNumber = 3;
        playerData.card_length = 2;
        playerData.scoreCard = new ScoreCard();
        playerData.scoreCard.chairNumber = playerData.chairNumber;
        playerData.scoreCard.scorePoint = 9;
        playerData.scoreCard.suitPoint = 3;
        playerData.scoreCard.doubleReward = 2;
        playerData.scoreCard.type = CardManager.GetCardResultType(6);
        playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
        playerData.cards = new List<Card>();

        card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 1);
        playerData.cards.Add(card);
        card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 2);
        playerData.cards.Add(card);

        playerDataList.Add(playerData);

        playerData = new PlayerData();
        playerData.uid = 3;
        playerData.isMe = false;
        playerData.name = "bot3";
        playerData.buyin = 11000;
        playerData.chairNumber = 4;
        playerData.card_length = 2;
        playerData.scoreCard = new ScoreCard();
        playerData.scoreCard.chairNumber = playerData.chairNumber;
        playerData.scoreCard.scorePoint = 9;
        playerData.scoreCard.suitPoint = 3;
        playerData.scoreCard.doubleReward = 2;
        playerData.scoreCard.type = CardManager.GetCardResultType(6);
        playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
        playerData.cards = new List<Card>();

        card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 1);
        playerData.cards.Add(card);
        card = new Card(2, CardManager.GetCardName(2, 1), CardManager.GetCardPoint(2), 2);
        playerData.cards.Add(card);

        playerDataList.Add(playerData);

        cardManager.DrawFirstRound(playerDataList);
        cardManager.SetMyCard(myPlayer);
        cardManager.SetPlayersCard(playerDataList);

        cardManager.OpenMyCard();
    }

    /// <summary>
    /// Deals one three-card hand to chair 1 through DrawSecondCard and stores it with
    /// SetPlayersCard, without phase checks.
    /// </summary>
    public void TestSecondDraw() {
        List<PlayerData> playerDataList = new List<PlayerData>();
        PlayerData playerData = new PlayerData();
        playerData = new PlayerData();
        playerData.uid = 1;
        playerData.isMe = true;
        playerData.name = "test_name";
        playerData.buyin = 11000;
        playerData.chairNumber = 1;
        playerData.card_length = 2;
        playerData.scoreCard = new ScoreCard();
        playerData.scoreCard.chairNumber = playerData.chairNumber;
        playerData.scoreCard.scorePoint = 7;
        playerData.scoreCard.suitPoint = 3;
        playerData.scoreCard.doubleReward = 2;
        playerData.scoreCard.type = CardManager.GetCardResultType(1);
        playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
        playerData.cards = new List<Card>();
        Card card = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
        playerData.cards.Add(card);
        card = new Card(9, CardManager.GetCardName(9, 1), CardManager.GetCardPoint(9), 2);
        playerData.cards.Add(card);
        card = new Card(7, CardManager.GetCardName(7, 1), CardManager.GetCardPoint(7), 3);
        playerData.cards.Add(card);
        playerDataList.Add(playerData);

        cardManager.DrawSecondCard(playerData);
        cardManager.SetPlayersCard(playerDataList);
    }

    public void TestOpenCard() {
        cardManager.OpenAllCard();
    }

    public void TestBackToDesk() {
        this.chairManager.HideScores();
        cardManager.BackToDesk();
    }

    public void TestLostChip() {
        chipManager.LostChip(2);
    }

    public void TestEndGame() {
        this.ClearGame();
    }

    /// <summary>
    /// Arguments follow ShowDealerResult's order: win 3000, lose 500, tax 2500, taxPoint 10, double
    /// 1000.
    /// </summary>
    public void TestResult() {
        this.uiResult.ShowDealerResult(3000, 500, 2500, 10, 1000);
    }

    /// <summary>
    /// Seats the host in chair 1 and feeds four records to PhaseShowSummaryTotal. With chair 1 as
    /// dealer, the totals come out as win 400, lose 500, tax -100, double 0 and taxPoint 10, since
    /// is_vip defaults to 0.
    /// </summary>
    public void TestDealerResult() {
        GameRoomDataBO gameRoomDataBO = new GameRoomDataBO();
        gameRoomDataBO.room_id = 1001;
        gameRoomDataBO.seat_length = 4;
        gameRoomDataBO.game_state = 11;
        gameRoomDataBO.userDatas = new List<UserDataBO>();

        UserDataBO userData = new UserDataBO();
        userData.uid = 1;
        userData.life = 3;
        userData.name = "test_name";
        userData.seat_position = 0;
        userData.buy_in_chip = 11000;
        userData.receive_chip = -100;
        userData.receive_chip_double = 0;
        userData.receive_chip_tax = -100;
        gameRoomDataBO.userDatas.Add(userData);

        PlayerData playerData = new PlayerData();
        playerData = new PlayerData();
        playerData.uid = userData.uid;
        playerData.isMe = true;
        playerData.name = "test_name";
        playerData.buyin = 11000;
        playerData.chairNumber = userData.seat_position + 1;

        myPlayer = playerData;
        chairManager.VJSitChair(playerData);

        userData = new UserDataBO();
        userData.uid = 2;
        userData.life = 3;
        userData.name = "bot1";
        userData.seat_position = 1;
        userData.buy_in_chip = 11000;
        userData.bet_chip = 200;
        userData.receive_chip = -200;
        userData.receive_chip_double = 0;
        userData.receive_chip_tax = -200;
        gameRoomDataBO.userDatas.Add(userData);

        userData = new UserDataBO();
        userData.uid = 3;
        userData.life = 3;
        userData.name = "bot2";
        userData.seat_position = 2;
        userData.buy_in_chip = 11000;
        userData.bet_chip = 200;
        userData.receive_chip = -200;
        userData.receive_chip_double = 0;
        userData.receive_chip_tax = -200;
        gameRoomDataBO.userDatas.Add(userData);

        userData = new UserDataBO();
        userData.uid = 4;
        userData.life = 3;
        userData.name = "bot3";
        userData.seat_position = 3;
        userData.buy_in_chip = 11000;
        userData.bet_chip = 200;
        userData.receive_chip = 500;
        userData.receive_chip_double = 0;
        userData.receive_chip_tax = 475;
        gameRoomDataBO.userDatas.Add(userData);

        this.PhaseShowSummaryTotal(gameRoomDataBO);
    }

    /// <summary>
    /// Calls CM.GetVJUserData with myPlayer.uid rather than GM.Me.uid.
    /// </summary>
    public void TestGetVJRoomDetail() {
        CM.GetVJUserData(myPlayer.uid);
    }
}

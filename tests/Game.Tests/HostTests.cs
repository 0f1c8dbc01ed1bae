using System.Linq;
using UnityEngine;
using Xunit;

// The host (VJ) room jobs H1-H11: the host signs in from the launch arguments (L6); viewers of the room are raw
// clients of the server stand-in that send the viewer's requests (queue 45000, gift 30015).
public class HostTests
{
    // The host program, started with the launch arguments of L6 as the editor's command line gives them.
    static Play StartHost(string account, string name)
    {
        Play play = new Play();
        // Each flag is followed by its value, as on a command line: -loginType vj makes this a
        // host sign-in, -login names the account and -player_name the shown name.
        Play.Launch("Game", "-configMode", "command", "-loginType", "vj", "-login", account, "-player_name", name);
        return play;
    }

    // vj-lina (uid 2001) enters her own room 901 of the server's data.
    static VJGameplayManager EnterLinasRoom(Play play)
    {
        // Entry is done once the room's chip line reads 1 M. Contains also fails the test if the
        // 20 s wait ran out, since WaitFor then returns a screen without the text.
        Assert.Contains("VJGameplayManager/current_chip_txt: 1 M", WaitFor("VJGameplayManager/current_chip_txt: 1 M"));
        return Object.FindObjectOfType<VJGameplayManager>();
    }

    // Malee takes the queue's seat and the host starts the rounds.
    static VJGameplayManager StartRoundWithMalee(Play play, RoomClient malee)
    {
        VJGameplayManager host = EnterLinasRoom(play);
        malee.Queue();
        // Waits for her name so that the start tap finds a challenger seated. This wait asserts
        // nothing, so a timeout shows up only in later checks.
        WaitFor("Malee");
        play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1");
        return host;
    }

    // The screen once it shows the text, waiting at most the given seconds of real time.
    static string WaitFor(string text, float seconds = 20f)
    {
        string screen = "";
        // The lambda keeps the last screen it read. On a timeout the caller gets a screen without
        // the text, and the caller's own assert fails, not this method.
        Play.Until(() => (screen = GameConsole.Show()).Contains(text), seconds);
        return screen;
    }

    [Fact]
    public void H1_HostWithoutARoomCreatesOneFromTheForm()
    {
        using (Play play = StartHost("vj-new", "NewHost"))
        {
            WaitFor("VJGameplayManager/current_chip_txt");
            UICreateVJRoom form = Object.FindObjectOfType<UICreateVJRoom>();
            Assert.True(form.wallPanel.activeSelf);
            // Option 1 of the min-bet dropdown is 10,000, as both the label and the room's
            // min_bet_chip show below.
            form.createRoom_minBet_ddwn.value = 1;
            play.Run("tap UICreateVJRoom.OnClieckedCreateRoom");
            // A new room starts with one view, the host's own.
            string screen = WaitFor("VJGameplayManager/current_view_txt: 1");
            Assert.Contains("UICreateVJRoom/createRoom_minBet_ddwn/Label: 10000", screen);
            Assert.False(form.wallPanel.activeSelf);
            Assert.Equal(10000, GameManager.Instance.gameplayRoomBO.min_bet_chip);
            // The host takes chair 1, and H6 reads the host's hand by this number.
            Assert.Equal(1, Object.FindObjectOfType<VJChairManager>().MyChairNumber);
        }
    }

    [Fact]
    public void H2_HostClosesAndOpensTheRoom()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            Assert.True(!host.openRoom_btn.activeSelf && host.closeRoom_btn.activeSelf);
            // The tap's argument picks the state: 0 closes the room (is_room_close 1) and 1 opens
            // it again. The button shown is always the one that undoes the current state.
            play.Run("tap VJGameplayManager.OnClickedOpenCloseVJRoom 0");
            Assert.True(Play.Until(() => GameManager.Instance.vjRoomViewBO.is_room_close == 1));
            Assert.True(host.openRoom_btn.activeSelf && !host.closeRoom_btn.activeSelf);
            play.Run("tap VJGameplayManager.OnClickedOpenCloseVJRoom 1");
            Assert.True(Play.Until(() => GameManager.Instance.vjRoomViewBO.is_room_close == 0));
            Assert.True(!host.openRoom_btn.activeSelf && host.closeRoom_btn.activeSelf);
        }
    }

    [Fact]
    public void H3_HostStartsRoundsWithAChallengerAndStopsThem()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            malee.Queue();
            Assert.Contains("VJChairManager/chairUnits[0]/detail_txt: 150 K", WaitFor("VJChairManager/chairUnits[0]/name_txt: Malee"));
            Assert.True(host.start_content.activeSelf && host.startGame_btn.activeSelf);
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1");
            Assert.True(Play.Until(() => host.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD));
            // The start takes 500 from her seat: 150,000 - 500 = 149,500, shown as 149.5 K.
            Assert.Contains("VJChairManager/chairUnits[0]/detail_txt: 149.5 K", play.Run("show"));
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 0");
            Assert.True(Play.Until(() => host.startGame_btn.activeSelf && !host.stopGame_btn.activeSelf));
        }
    }

    [Fact]
    public void H4_ClosedQueueRefusesAViewerOpenQueueSeatsHim()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            // 0 closes the queue. While it is closed, the open button shows.
            play.Run("tap VJGameplayManager.OnClieckedOpenAndCloseQueue 0");
            Assert.True(Play.Until(() => host.openQueue_btn.activeSelf && !host.closeQueue_btn.activeSelf));
            malee.Queue();
            // Her request is answered (50000) before the screen is checked, and the extra second
            // gives a seat time to appear if one were given.
            Assert.True(Play.Until(() => malee.Got(50000)));
            Assert.DoesNotContain("Malee", play.Run("wait 1", "show"));
            play.Run("tap VJGameplayManager.OnClieckedOpenAndCloseQueue 1");
            Assert.True(Play.Until(() => !host.openQueue_btn.activeSelf && host.closeQueue_btn.activeSelf));
            malee.Queue();
            Assert.Contains("VJChairManager/chairUnits[0]/name_txt: Malee", WaitFor("Malee"));
        }
    }

    [Fact]
    public void H5_TheSummaryWaitsForTheHostUnlessAuto()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            VJGameplayManager host = StartRoundWithMalee(play, malee);
            // Without auto, the round halts in WAIT_VJ_SUMMARY until the host taps the summary.
            Assert.True(Play.Until(() => host.uiVJSummary.activeSelf));
            Assert.Equal(StateGameType.WAIT_VJ_SUMMARY, host.PhaseTable);
            play.Run("tap VJGameplayManager.OnClickVJSummary");
            Assert.Contains("UIResultPanel/receiveChip_txt", WaitFor("UIResultPanel/receiveChip_txt"));
            Assert.False(host.uiVJSummary.activeSelf);

            // With auto on, the next round runs from the call to END with no summary panel and no
            // start button.
            play.Run("tap VJGameplayManager.OnClickAutoSummary 1");
            Assert.True(Play.Until(() => host.manualSummary_btn.activeSelf && !host.autoSummary_btn.activeSelf && !host.start_content.activeSelf));
            Assert.True(Play.Until(() => host.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD));
            Assert.True(Play.Until(() => host.PhaseTable == StateGameType.END));
            Assert.False(host.uiVJSummary.activeSelf);
        }
    }

    [Fact]
    public void H6_HostDrawsAThirdCardOnHisTurn()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            VJGameplayManager host = StartRoundWithMalee(play, malee);
            Assert.True(Play.Until(() => host.uiChoice.activeSelf));
            play.Run("tap VJGameplayManager.OnClickedDraw");
            Assert.False(host.uiChoice.activeSelf);
            // Chair 1 is the host's, and a draw adds a third card to his two.
            Assert.True(Play.Until(() => Object.FindObjectOfType<VJCardManager>().handsCard.First(hand => hand.chairNumber == 1).qty == 3));
        }
    }

    [Fact]
    public void H7_StatsAndTopDonorsAfterGifts()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        using (RoomClient somchai = new RoomClient(play, "guest-1001", "Somchai", 901))
        {
            EnterLinasRoom(play);
            somchai.Gift(31, 2);
            malee.Gift(30, 1);
            WaitFor("name_txt: Somchai");
            play.Run("tap UMenuVJHistoryPanel.OnClickedTopDonatePage", "wait 21");
            string screen = WaitFor("Cell/name_txt: Somchai");
            // Views count the host too: 1 + Malee + Somchai = 3.
            Assert.Contains("VJGameplayManager/current_diamond_txt: 10", screen);
            Assert.Contains("VJGameplayManager/current_view_txt: 3", screen);
            // Ranked by value: Malee's one gift 30 comes to x1,000 and outranks Somchai's two gift
            // 31 at x10 in all. Lines are joined with spaces so the rows read in order.
            Assert.Contains("UIMenuVJTopdonatePlayerRank/Content/Cell/name_txt: Malee UIMenuVJTopdonatePlayerRank/Content/Cell/total_txt: x1,000 UIMenuVJTopdonatePlayerRank/Content/Cell/rank_txt: 1 "
                + "UIMenuVJTopdonatePlayerRank/Content/Cell/name_txt: Somchai UIMenuVJTopdonatePlayerRank/Content/Cell/total_txt: x10", screen.Replace("\n", " "));
        }
    }

    [Fact]
    public void H8_GiftsPopUpWithSenderAndCombo()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        using (RoomClient somchai = new RoomClient(play, "guest-1001", "Somchai", 901))
        {
            EnterLinasRoom(play);
            malee.Gift(30, 1);
            // Her second gift of the same kind is sent while the first popup shows, and that popup
            // counts both: qty x2, combo x2.
            WaitFor("name_txt: Malee");
            malee.Gift(30, 1);
            somchai.Gift(31, 3);
            string screen = WaitFor("name_txt: Somchai").Replace("\n", " ");
            Assert.Contains("vjGiftPopupPrefab(Clone)/name_txt: Malee VJGiftManager/content/vjGiftPopupPrefab(Clone)/qty_txt: x2 VJGiftManager/content/vjGiftPopupPrefab(Clone)/combo_popup_text: x2", screen);
            Assert.Contains("vjGiftPopupPrefab(Clone)/name_txt: Somchai VJGiftManager/content/vjGiftPopupPrefab(Clone)/qty_txt: x3", screen);
        }
    }

    [Fact]
    public void H9_ShutdownShowsTheRoomsTotalsAndCloseEndsTheProgram()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            EnterLinasRoom(play);
            malee.Gift(30, 2);
            WaitFor("name_txt: Malee");
            play.Run("tap VJGameplayManager.OnClickedShutdownRoom");
            string screen = WaitFor("UIVJResultCloseRoom/gift_txt");
            Assert.Contains("UIVJResultCloseRoom/roomId_txt: 901", screen);
            Assert.Contains("UIVJResultCloseRoom/uid_txt: 2001", screen);
            Assert.Contains("UIVJResultCloseRoom/view_txt: 2", screen);
            // Two of gift 30 at 1,000 each make 2,000, as H7's x1,000 for one shows. View 2 is the
            // host plus Malee.
            Assert.Contains("UIVJResultCloseRoom/gift_txt: 2,000", screen);
            Assert.True(malee.Got(46011));
            // quitRequested is a static flag. It is cleared first so a leftover true cannot pass
            // the test, and cleared again after so later tests start from false.
            Application.quitRequested = false;
            play.Run("tap UIVJResultCloseRoom.OnClickedCloseApplication");
            Assert.True(Application.quitRequested);
            Application.quitRequested = false;
        }
    }

    [Fact]
    public void H10_HostGoesBackToTheLobby()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        {
            EnterLinasRoom(play);
            play.Run("tap VJGameplayManager.OnLobbyClicked");
            Assert.Contains("LobbyManager/playerName_txt: VJ Lina", WaitFor("LobbyManager/playerName_txt"));
        }
    }

    [Fact]
    public void ABriefNetworkLossKeepsTheHostInTheRoom()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        {
            EnterLinasRoom(play);
            try
            {
                // This is a static switch. The finally puts it back even when the wait throws, so
                // later tests are not left offline.
                FENRARIXConnectionManager.InternetReachable = false;
                play.Run("wait 1");
            }
            finally
            {
                FENRARIXConnectionManager.InternetReachable = true;
            }
            play.Run("wait 2");
            Assert.True(FENRARIXCoreManager.Instance.IsRoomConnected);
        }
    }

    [Fact]
    public void H10_MidRoundTheHostLeavesOnlyAfterTheRound()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            VJGameplayManager host = StartRoundWithMalee(play, malee);
            Assert.True(Play.Until(() => host.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD));
            // Leaving mid-round only warns: the host stays in the room until the round's summary
            // is tapped.
            Assert.Contains("You will go back to the lobby after this round.", play.Run("tap VJGameplayManager.OnLobbyClicked", "wait 0.2", "show"));
            Assert.True(Play.Until(() => host.uiVJSummary.activeSelf));
            Assert.NotNull(Object.FindObjectOfType<VJGameplayManager>());
            play.Run("tap VJGameplayManager.OnClickVJSummary");
            Assert.Contains("LobbyManager/playerName_txt: VJ Lina", WaitFor("LobbyManager/playerName_txt"));
        }
    }

    [Fact]
    public void H11_OptionPanelOpensAndCloses()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        {
            EnterLinasRoom(play);
            UIVJOption option = Object.FindObjectOfType<UIVJOption>();
            // Each tap toggles the panel, and wall_are_btn shows while it is open.
            play.Run("tap UIVJOption.OnClickedOption", "wait 1");
            Assert.True(option.wall_are_btn.activeSelf);
            play.Run("tap UIVJOption.OnClickedOption", "wait 1");
            Assert.False(option.wall_are_btn.activeSelf);
        }
    }
}

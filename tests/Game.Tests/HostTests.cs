using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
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
        GameManager.Instance.runMode = GameManager.RunModeType.COMMANDLINE;
        GameManager.Instance.commandline = new[] { "Game", "-configMode", "command", "-loginType", "vj", "-login", account, "-player_name", name };
        return play;
    }

    // vj-lina (uid 2001) enters her own room 901 of the server's data.
    static VJGameplayManager EnterLinasRoom(Play play)
    {
        Assert.Contains("VJGameplayManager/current_chip_txt: 1 M", WaitFor("VJGameplayManager/current_chip_txt: 1 M"));
        return Object.FindObjectOfType<VJGameplayManager>();
    }

    // Steps frames until the condition holds, for at most the given seconds of real time (the server's countdowns
    // run in real time).
    static bool Until(System.Func<bool> condition, float seconds = 20f)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > seconds)
                return false;
            GameConsole.Wait(0.1f);
            Thread.Sleep(10);
        }
        return true;
    }

    // The screen once it shows the text, waiting at most the given seconds of real time.
    static string WaitFor(string text, float seconds = 20f)
    {
        string screen = "";
        Until(() => (screen = GameConsole.Show()).Contains(text), seconds);
        return screen;
    }

    // A viewer in the room: signs in to it and sends the viewer's requests.
    sealed class Viewer : System.IDisposable
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly List<int> received = new List<int>();

        public Viewer(Play play, string account, string name, int roomId = 901)
        {
            client = new TcpClient("127.0.0.1", play.Server.RoomPort);
            stream = client.GetStream();
            PacketWriter w = new PacketWriter(30001);
            w.WriteString(account); w.WriteUInt8(1); w.WriteString(name); w.WriteUInt8(1); w.WriteString(""); w.WriteString("-"); w.WriteUInt8(1); w.WriteUInt16(roomId);
            Send(w);
            new Thread(() => { PacketReader pr; while ((pr = Read()) != null) lock (received) received.Add(pr.PacketId); }) { IsBackground = true }.Start();
        }

        PacketReader Read()
        {
            try { return PacketReader.ReadFrom(stream); } catch (System.Exception) { return null; }
        }

        public bool Got(int packetId)
        {
            lock (received) return received.Contains(packetId);
        }

        public void Queue() { Send(new PacketWriter(45000)); }

        public void Gift(int item, int qty)
        {
            PacketWriter w = new PacketWriter(30015);
            w.WriteUInt16(item);
            w.WriteUInt8(qty);
            Send(w);
        }

        void Send(PacketWriter w)
        {
            byte[] bytes = w.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() { client.Close(); }
    }

    [Fact]
    public void H1_HostWithoutARoomCreatesOneFromTheForm()
    {
        using (Play play = StartHost("vj-new", "NewHost"))
        {
            WaitFor("VJGameplayManager/current_chip_txt");
            UICreateVJRoom form = Object.FindObjectOfType<UICreateVJRoom>();
            Assert.True(form.wallPanel.activeSelf);
            form.createRoom_minBet_ddwn.value = 1;
            play.Run("tap UICreateVJRoom.OnClieckedCreateRoom");
            string screen = WaitFor("VJGameplayManager/current_view_txt: 1");
            Assert.Contains("UICreateVJRoom/createRoom_minBet_ddwn/Label: 10000", screen);
            Assert.False(form.wallPanel.activeSelf);
            Assert.Equal(10000, GameManager.Instance.gameplayRoomBO.min_bet_chip);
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
            play.Run("tap VJGameplayManager.OnClickedOpenCloseVJRoom 0");
            Assert.True(Until(() => GameManager.Instance.vjRoomViewBO.is_room_close == 1));
            Assert.True(host.openRoom_btn.activeSelf && !host.closeRoom_btn.activeSelf);
            play.Run("tap VJGameplayManager.OnClickedOpenCloseVJRoom 1");
            Assert.True(Until(() => GameManager.Instance.vjRoomViewBO.is_room_close == 0));
            Assert.True(!host.openRoom_btn.activeSelf && host.closeRoom_btn.activeSelf);
        }
    }

    [Fact]
    public void H3_HostStartsRoundsWithAChallengerAndStopsThem()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            malee.Queue();
            Assert.Contains("VJChairManager/chairUnits[0]/detail_txt: 150 K", WaitFor("VJChairManager/chairUnits[0]/name_txt: Malee"));
            Assert.True(host.start_content.activeSelf && host.startGame_btn.activeSelf);
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1");
            Assert.True(Until(() => host.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD));
            Assert.Contains("VJChairManager/chairUnits[0]/detail_txt: 149.5 K", play.Run("show"));
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 0");
            Assert.True(Until(() => host.startGame_btn.activeSelf && !host.stopGame_btn.activeSelf));
        }
    }

    [Fact]
    public void H4_ClosedQueueRefusesAViewerOpenQueueSeatsHim()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            play.Run("tap VJGameplayManager.OnClieckedOpenAndCloseQueue 0");
            Assert.True(Until(() => host.openQueue_btn.activeSelf && !host.closeQueue_btn.activeSelf));
            malee.Queue();
            Assert.True(Until(() => malee.Got(50000)));
            Assert.DoesNotContain("Malee", play.Run("wait 1", "show"));
            play.Run("tap VJGameplayManager.OnClieckedOpenAndCloseQueue 1");
            Assert.True(Until(() => !host.openQueue_btn.activeSelf && host.closeQueue_btn.activeSelf));
            malee.Queue();
            Assert.Contains("VJChairManager/chairUnits[0]/name_txt: Malee", WaitFor("Malee"));
        }
    }

    [Fact]
    public void H5_TheSummaryWaitsForTheHostUnlessAuto()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            malee.Queue();
            WaitFor("Malee");
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1");
            Assert.True(Until(() => host.uiVJSummary.activeSelf));
            Assert.Equal(StateGameType.WAIT_VJ_SUMMARY, host.PhaseTable);
            play.Run("tap VJGameplayManager.OnClickVJSummary");
            Assert.Contains("UIResultPanel/receiveChip_txt", WaitFor("UIResultPanel/receiveChip_txt"));
            Assert.False(host.uiVJSummary.activeSelf);

            play.Run("tap VJGameplayManager.OnClickAutoSummary 1");
            Assert.True(Until(() => host.manualSummary_btn.activeSelf && !host.autoSummary_btn.activeSelf && !host.start_content.activeSelf));
            Assert.True(Until(() => host.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD));
            Assert.True(Until(() => host.PhaseTable == StateGameType.END));
            Assert.False(host.uiVJSummary.activeSelf);
        }
    }

    [Fact]
    public void H6_HostDrawsAThirdCardOnHisTurn()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            malee.Queue();
            WaitFor("Malee");
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1");
            Assert.True(Until(() => host.uiChoice.activeSelf));
            play.Run("tap VJGameplayManager.OnClickedDraw");
            Assert.False(host.uiChoice.activeSelf);
            Assert.True(Until(() => Object.FindObjectOfType<VJCardManager>().handsCard.First(hand => hand.chairNumber == 1).qty == 3));
        }
    }

    [Fact]
    public void H7_StatsAndTopDonorsAfterGifts()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        using (Viewer somchai = new Viewer(play, "guest-1001", "Somchai"))
        {
            EnterLinasRoom(play);
            somchai.Gift(31, 2);
            malee.Gift(30, 1);
            WaitFor("name_txt: Somchai");
            play.Run("tap UMenuVJHistoryPanel.OnClickedTopDonatePage", "wait 21");
            string screen = WaitFor("Cell/name_txt: Somchai");
            Assert.Contains("VJGameplayManager/current_diamond_txt: 10", screen);
            Assert.Contains("VJGameplayManager/current_view_txt: 3", screen);
            Assert.Contains("UIMenuVJTopdonatePlayerRank/Content/Cell/name_txt: Malee UIMenuVJTopdonatePlayerRank/Content/Cell/total_txt: x1,000 UIMenuVJTopdonatePlayerRank/Content/Cell/rank_txt: 1 "
                + "UIMenuVJTopdonatePlayerRank/Content/Cell/name_txt: Somchai UIMenuVJTopdonatePlayerRank/Content/Cell/total_txt: x10", screen.Replace("\n", " "));
        }
    }

    [Fact]
    public void H8_GiftsPopUpWithSenderAndCombo()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        using (Viewer somchai = new Viewer(play, "guest-1001", "Somchai"))
        {
            EnterLinasRoom(play);
            malee.Gift(30, 1);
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
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        {
            EnterLinasRoom(play);
            malee.Gift(30, 2);
            WaitFor("name_txt: Malee");
            play.Run("tap VJGameplayManager.OnClickedShutdownRoom");
            string screen = WaitFor("UIVJResultCloseRoom/gift_txt");
            Assert.Contains("UIVJResultCloseRoom/roomId_txt: 901", screen);
            Assert.Contains("UIVJResultCloseRoom/uid_txt: 2001", screen);
            Assert.Contains("UIVJResultCloseRoom/view_txt: 2", screen);
            Assert.Contains("UIVJResultCloseRoom/gift_txt: 2,000", screen);
            Assert.True(malee.Got(46011));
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
    public void H10_MidRoundTheHostLeavesOnlyAfterTheRound()
    {
        using (Play play = StartHost("vj-lina", "VJLina"))
        using (Viewer malee = new Viewer(play, "guest-1002", "Malee"))
        {
            VJGameplayManager host = EnterLinasRoom(play);
            malee.Queue();
            WaitFor("Malee");
            play.Run("tap VJGameplayManager.OnClickedStartAndStopGame 1");
            Assert.True(Until(() => host.PhaseTable == StateGameType.WAIT_PLAYER_CALL_CARD));
            Assert.Contains("You will go back to the lobby after this round.", play.Run("tap VJGameplayManager.OnLobbyClicked", "wait 0.2", "show"));
            Assert.True(Until(() => host.uiVJSummary.activeSelf));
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
            play.Run("tap UIVJOption.OnClickedOption", "wait 1");
            Assert.True(option.wall_are_btn.activeSelf);
            play.Run("tap UIVJOption.OnClickedOption", "wait 1");
            Assert.False(option.wall_are_btn.activeSelf);
        }
    }
}

/*
 * Drives the game through Play scripts of taps and waits, then reads the printed screen text, the
 * active scene and the saved prefs after each step. FirstPlay builds a fresh first-play session
 * that stops on the lobby tutorial's first page, and most tests here start from it. BackInTheLobby
 * is the shared ending check: both the finished tutorial and the skipped tutorial must leave the
 * player signed in, in the lobby, with the first-play pref cleared. Each test owns its Play in a
 * using block, so the session is disposed when the test ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tutorial jobs (T1-T4), the top banner (X1) and the debug overlay (X2) as the player drives them.
public class TutorialTests
{
    /// <summary>
    /// This is the page-text path as the screen prints it. An index in brackets names one page, and
    /// Page with no index matches whichever page is showing.
    /// </summary>
    const string Page = "TutorialController/tutorialObject/texts";

    // A first play: a new guest creates a character and is taken from the lobby into the tutorial, signed in.
    static Play FirstPlay()
    {
        Play play = new Play(true, true);
        play.NewGuest();
        // Returns only after page 0 is on the screen, so callers can tap the tutorial at once.
        play.WaitFor(Page + "[0]");
        return play;
    }

    // The lobby that the tutorial's end returns to shows the player and the room lists, and the next start skips the tutorial.
    static void BackInTheLobby(Play play)
    {
        // Waiting for the chip text means the checks below run only after the lobby has loaded.
        string screen = play.WaitFor("LobbyManager/chip_txt");
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.inTutorial);
        // The first-play pref reads 0 after the tutorial. The full-tutorial test sees it at 1 just
        // before its end tap.
        Assert.Equal(0, PlayerPrefs.GetInt("KEYACCOUNT_FIRST_PLAY"));
        // The name line and the chip line must be adjacent, in that order. A new guest has 50,000
        // chips.
        Assert.Contains("LobbyManager/playerName_txt: " + GameManager.Instance.Me.name + "\nLobbyManager/chip_txt: 50,000", screen);
        Assert.Contains("ui_VJName: Lina's Table", screen);

        // Restarts the program and then waits three more seconds after the lobby shows. A late
        // jump to the tutorial scene would fail the two checks that follow.
        play.Restart();
        play.WaitFor("LobbyManager/playerName_txt");
        play.Run("wait 3");
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.Instance.inTutorial);
    }

    [Fact]
    public void AFirstPlayGoesToTheLobbyTutorialWhosePagesShowInOrderOnePageATap()
    {
        using (Play play = FirstPlay())
        {
            string screen = play.Run("show");
            Assert.Equal("TutorialLobbyScene", SceneManager.GetActiveScene().name);
            Assert.Contains("UI_TopRight_Tutorial_Lobby/name_txt: " + GameManager.Instance.Me.name, screen);
            Assert.Contains("TutorialInLobby/vj_name_txt: VJ Sara", screen);
            Assert.Contains(Page + "[0]: Welcome to the lobby.", screen);

            // A second tap while the page is still showing is not taken.
            screen = play.Run("tap TutorialController.OnClickedNextPage", "tap TutorialController.OnClickedNextPage", "wait 1", "show");
            Assert.Contains(Page + "[1]: Pick a room to play.", screen);
            // Neither the previous page nor the next one is printed, so exactly one page step
            // happened.
            Assert.DoesNotContain(Page + "[0]", screen);
            Assert.DoesNotContain(Page + "[2]", screen);

            // Each of the four taps gets a second before the screen is read. Only the last screen
            // is kept for the asserts.
            for (int i = 0; i < 4; i++)
                screen = play.Run("tap TutorialController.OnClickedNextPage", "wait 1", "show");
            Assert.Contains(Page + "[4]: Claim your rewards in the inbox.", screen);
            Assert.DoesNotContain(Page + "[3]", screen);
        }
    }

    [Fact]
    public void TheTutorialRoomOpensWithTheScriptedHost()
    {
        using (Play play = FirstPlay())
        {
            // The room button is tapped twice with no wait between. WaitFor then needs the host's
            // name in the viewer room.
            play.Run("tap TutorialInLobby.OnClickedTutorialRoomVJ", "tap TutorialInLobby.OnClickedTutorialRoomVJ");
            string screen = play.WaitFor("ViewerManager/name_txt: VJ Lina");
            Assert.Equal("ViewerVJScene", SceneManager.GetActiveScene().name);
            Assert.True(GameManager.Instance.inTutorial);
            Assert.DoesNotContain("UI_LoadingPage", screen);
        }
    }

    [Fact]
    public void TheScriptedRoundsWinThenLoseALifeAndTheEndGoesToTheSignedInLobbyForGood()
    {
        using (Play play = FirstPlay())
        {
            // Enters the tutorial room, gives it three seconds, then starts the first queue step.
            play.Run("tap TutorialInLobby.OnClickedTutorialRoomVJ", "wait 3",
                "tap ViewerManager.TutorialFirstQueueGame");
            Assert.Contains(Page + "[0]: Wait in the queue to play.", play.WaitFor(Page));
            // The queue request seats the player in chair 0 within the three-second wait.
            play.Run("tap ViewerManager.OnClickedRequestQueue", "wait 3");
            Assert.Contains("VJChairManager/chairUnits[0]/name_txt: " + GameManager.Instance.Me.name, play.Run("show"));

            play.Run("tap PlayerChallengeVJManager.OnClickedTutorialStartGame");
            Assert.Contains(Page + "[1]: Place your bet.", play.WaitFor(Page));
            // Default bet, next tutorial page, scripted result, then the result button, with fixed
            // waits between the steps.
            play.Run("tap PlayerChallengeVJManager.OnClickDefualtBet", "wait 5", "tap PlayerChallengeVJManager.OnClickedTutorialNextPage", "wait 2",
                "tap PlayerChallengeVJManager.OnClickedRunTutorialResult", "wait 2", "tap PlayerChallengeVJManager.OnClickedTutorialResult");
            // The early tap on the result page's button is not taken: the page comes when the won result has shown.
            string screen = play.WaitFor(Page);
            Assert.Contains(Page + "[3]: The higher hand wins.", screen);
            // The first scripted round is a win, shown as +95 on the result popup.
            Assert.Contains("UIViewerGameResultPopup/mainContent/resultTotal_txt: +95", screen);

            // Round two uses the double bet and then reaches the second phase, which offers a
            // third card.
            play.Run("wait 1", "tap PlayerChallengeVJManager.OnClickedTutorialResult", "wait 4", "tap PlayerChallengeVJManager.OnClickedTutorialStartRoundTwo", "wait 6",
                "tap PlayerChallengeVJManager.OnClickDoubleBet", "wait 6", "tap PlayerChallengeVJManager.ContinueStartDrawSecondPhase", "wait 1");
            Assert.Contains(Page + "[2]: Draw a third card or pass.", play.Run("show"));
            play.Run("tap PlayerChallengeVJManager.OnClickDrawCard", "wait 5");
            // Drawing the third card loses the round.
            Assert.Contains("UIViewerGameResultPopup/mainContent/head_result_txt: Lost", play.Run("show"));
            play.Run("wait 4", "tap PlayerChallengeVJManager.TutorialLossYourLife");
            // Tapping the lost life brings the last asserted page, [4].
            Assert.Contains(Page + "[4]", play.WaitFor(Page));

            // The first-play pref is still 1 at this point. It only drops to 0 after the end tap,
            // which BackInTheLobby checks.
            Assert.Equal(1, PlayerPrefs.GetInt("KEYACCOUNT_FIRST_PLAY"));
            Assert.Contains("The tutorial is over", play.Run("tap PlayerChallengeVJManager.OnClickEndTutorial", "wait 1", "show"));
            // Closing the end popup is what returns the player to the lobby.
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick");
            BackInTheLobby(play);
        }
    }

    [Fact]
    public void SkippingTheLobbyTutorialGoesToTheSignedInLobbyForGood()
    {
        using (Play play = FirstPlay())
        {
            // Skipping from page 0 leads straight to the same lobby checks as finishing the
            // tutorial.
            play.Run("tap TutorialController.OnPressSkipEvent");
            BackInTheLobby(play);
        }
    }

    [Fact]
    public void AServerErrorShowsATopBannerThatItsCloseTapHides()
    {
        using (Play play = new Play())
        {
            play.Somchai();
            const string Banner = "AlertManager/topNotification/topNotic_txt: Room not found";
            // Joining room 999, which the server cannot find, brings the error banner within a
            // second.
            Assert.Contains(Banner, play.Run("tap LobbyManager.JoinRoom 999", "wait 1", "show"));
            // The close tap removes the banner before its own time is up.
            Assert.DoesNotContain(Banner, play.Run("tap AlertManager.OnClickHideTopNotification", "wait 1", "show"));
            // A banner left alone goes after its two seconds.
            Assert.Contains(Banner, play.Run("tap LobbyManager.JoinRoom 999", "wait 1", "show"));
            // By now three seconds have passed since the join tap, past the banner's two.
            Assert.DoesNotContain(Banner, play.Run("wait 2", "show"));
        }
    }

    [Fact]
    public void TheDebugOverlayTogglesAndKeepsTheLastTwelveMessages()
    {
        using (Play play = new Play())
        {
            // This is the overlay's first line: its two button labels, then the message label. A
            // count and the messages follow on the same line.
            const string Overlay = "DebugController: Clear First Clear ALL str_message : ";
            string screen = play.Run("tap DebugController.OpenDebugMode", "tap DebugController.SetMessage one", "tap DebugController.SetMessage two", "wait 1", "show");
            Assert.Contains(Overlay, screen);
            // Messages are printed in the order they were set, after two spaces.
            Assert.Contains("  one two", screen);
            // ToggleGUI removes the whole overlay, and a second toggle brings it back with both
            // messages kept.
            Assert.DoesNotContain("DebugController:", play.Run("tap DebugController.ToggleGUI", "wait 1", "show"));
            Assert.Contains("  one two", play.Run("tap DebugController.ToggleGUI", "wait 1", "show"));

            // Twelve more messages push out all those before them.
            string twelve = "";
            // Messages 3 to 14 make twelve. The string twelve builds the expected text, with each
            // message after a space.
            for (int i = 3; i <= 14; i++)
            {
                play.Run("tap DebugController.SetMessage message " + i);
                twelve += " message " + i;
            }
            // The expected text starts right after the count and ends right after message 14, so
            // "one" and "two" are no longer listed.
            Assert.Contains(Overlay + "125 " + twelve + System.Environment.NewLine, play.Run("wait 1", "show"));

            // Its buttons, pressed by their labels: Clear First drops the oldest message, a label that no button
            // draws changes nothing, and Clear ALL drops every message.
            twelve = twelve.Substring(" message 3".Length);
            Assert.Contains(Overlay + "115 " + twelve + System.Environment.NewLine, play.Run("tap GUILayout.Button Clear First", "wait 1", "show"));
            Assert.Contains(Overlay + "115 " + twelve + System.Environment.NewLine, play.Run("tap GUILayout.Button Clear Last", "wait 1", "show"));
            // A second Clear First also drops message 4.
            Assert.Contains(Overlay + "105 " + twelve.Substring(" message 4".Length), play.Run("tap GUILayout.Button Clear First", "wait 1", "show"));
            // With no messages left, the line ends right after the button labels.
            Assert.Contains("DebugController: Clear First Clear ALL" + System.Environment.NewLine, play.Run("tap GUILayout.Button Clear ALL", "wait 1", "show"));

            // Turning onTest off from code, rather than through a button, takes the overlay off
            // the screen entirely.
            DebugController.Instance.onTest = false;
            Assert.DoesNotContain("DebugController:", play.Run("wait 1", "show"));
        }
    }
}

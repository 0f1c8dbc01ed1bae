using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class TutorialTests
{
    readonly ITestOutputHelper output;
    public TutorialTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Scratch2()
    {
        using (Play play = new Play(false))
        {
            PlayerPrefs.SetString("GAMEACCOUNTID", "guest-1001");
            PlayerPrefs.SetString("GAMEACCOUNTNAME", "Somchai");
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked");
            play.WaitFor("LobbyManager/playerName_txt");
            play.Run("tap UI_Option.UI_LogoutButton_Click", "wait 2", "tap LoginManager.GoToTutorialInLobby", "wait 2", "tap TutorialInLobby.EndTutorial", "wait 8");
            GameManager gm = GameManager.Instance;
            output.WriteLine("LM " + (LobbyManager.Instance != null) + " rg " + (gm.roomGroupBO != null) + " rd " + (gm.roomDataList != null) + " vj " + (gm.vjRoomDataList != null) + " lp " + UI_LoadingPage.isOpen);
            output.WriteLine(play.Run("show"));
        }
    }

    [Fact]
    public void Scratch()
    {
        using (Play play = new Play(false))
        {
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            play.Run("wait 1", "tap LoginManager.GoToTutorialInLobby", "wait 2", "tap TutorialInLobby.OnClickedTutorialRoomVJ", "wait 3",
                "tap ViewerManager.TutorialFirstQueueGame", "wait 2");
            foreach (string line in new[] { "tap ViewerManager.OnClickedRequestQueue", "wait 3", "tap PlayerChallengeVJManager.OnClickedTutorialStartGame", "wait 10",
                "tap PlayerChallengeVJManager.OnClickDefualtBet", "wait 5", "tap PlayerChallengeVJManager.OnClickedTutorialNextPage", "wait 2",
                "tap PlayerChallengeVJManager.OnClickedRunTutorialResult", "wait 6", "tap PlayerChallengeVJManager.OnClickedTutorialResult", "wait 4",
                "tap PlayerChallengeVJManager.OnClickedTutorialStartRoundTwo", "wait 6", "tap PlayerChallengeVJManager.OnClickDoubleBet", "wait 6", "tap PlayerChallengeVJManager.ContinueStartDrawSecondPhase", "wait 2",
                "tap PlayerChallengeVJManager.OnClickDrawCard", "wait 9", "tap PlayerChallengeVJManager.TutorialLossYourLife", "wait 3", "tap PlayerChallengeVJManager.OnClickEndTutorial", "wait 1",
                "tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 5" })
            {
                output.WriteLine("> " + line);
                Console.WriteLine("> " + line);
                if (line.StartsWith("tap "))
                    try { GameConsole.Tap(line.Substring(4), null); } catch (Exception e) { output.WriteLine(e.ToString()); }
                else
                    output.WriteLine(play.Run(line, "show"));
            }
        }
    }
}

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
    public void Scratch()
    {
        using (Play play = new Play(false))
        {
            PlayerPrefs.SetString("GAMEACCOUNTID", "guest-1001");
            PlayerPrefs.SetString("GAMEACCOUNTNAME", "Somchai");
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked");
            play.WaitFor("LobbyManager/playerName_txt");
            play.Run("tap UI_Option.UI_LogoutButton_Click", "wait 2", "tap LoginManager.GoToTutorialInLobby", "wait 2", "tap TutorialInLobby.OnClickedTutorialRoomVJ", "wait 3",
                "tap ViewerManager.TutorialFirstQueueGame", "wait 2");
            try { GameConsole.Tap("ViewerManager.OnClickedRequestQueue", null); } catch (Exception e) { output.WriteLine(e.ToString()); }
            output.WriteLine(play.Run("wait 4", "show"));
        }
    }
}

using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The login scene's jobs (L1-L6) as the player drives them, against the server stand-in.
public class LoginTests
{
    const string Lobby = "LobbyManager/playerName_txt";

    [Fact]
    public void NewGuestConfirmsTheWarningCreatesACharacterAndReachesTheLobby()
    {
        using (Play play = new Play())
        {
            string warning = play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked", "wait 1", "show");
            Assert.Contains("Play as a guest?", warning);
            play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1", "tap UI_CreateCharacter.UI_FemaleButton_Click",
                "tap UI_CreateCharacter.UI_CreateConfirmButton_Click");
            string screen = play.WaitFor(Lobby);

            Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
            // The name is random, so it is checked against the whole female list rather than a
            // fixed value.
            string name = PlayerPrefs.GetString("GAMEACCOUNTNAME");
            Assert.Contains(name, File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "setting_FemaleNameList_Asset.txt")));
            Assert.Contains(Lobby + ": " + name, screen);
            Assert.Contains("LobbyManager/chip_txt: 50,000", screen);
            Assert.Equal(2, PlayerPrefs.GetInt("GAMEACCOUNTGENDER"));
        }
    }

    [Fact]
    public void ReturningGuestLogsInAndTheNextStartShowsTheUid()
    {
        using (Play play = new Play(false))
        {
            // The guest is stored before the login scene loads, so the scene finds it at start.
            Play.StoreGuest("guest-1001", "Somchai");
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked");
            string screen = play.WaitFor(Lobby);
            Assert.Contains(Lobby + ": Somchai", screen);
            Assert.Contains("LobbyManager/chip_txt: 200,000", screen);

            // After a restart, the login screen shows the stored uid 1001 without logging in.
            play.Restart();
            Assert.Contains("LoginManager/uid_txt: UID : 1001", play.Run("wait 0.1", "show"));
        }
    }

    [Fact]
    public void FacebookSignsInTheTestUserAndACancelledSignInSaysSo()
    {
        using (Play play = new Play())
        {
            play.Run("wait 1", "tap LoginManager.OnLoginFacebookClicked");
            Assert.Contains(Lobby + ": " + FacebookSignIn.UserName, play.WaitFor(Lobby));
        }
        string user = FacebookSignIn.UserId;
        // An empty user id makes the test sign-in end as cancelled. The finally block puts the id
        // back so later tests still sign in.
        FacebookSignIn.UserId = "";
        try
        {
            using (Play play = new Play())
            {
                play.Run("wait 1", "tap LoginManager.OnLoginFacebookClicked");
                Assert.Contains("UI_PopupResultPage/ui_Text_Text: ยกเลิกการล็อกอิน", play.WaitFor("ยกเลิกการล็อกอิน", 3));
                Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
            }
        }
        finally
        {
            FacebookSignIn.UserId = user;
        }
    }

    [Fact]
    public void StoredGuestLogsInByItselfButAfterARefusalWaitsForATap()
    {
        // The flag is static and outlives a Play. A refusal in an earlier test would otherwise
        // stop the automatic login here.
        LoginManager.isLoginFail = false; // as at a fresh start of the program
        using (Play play = new Play(false))
        {
            Play.StoreGuest("guest-1002", "Malee");
            // The stored account type is what lets the login scene log in without a tap.
            PlayerPrefs.SetInt("GAMEACCOUNTTYPEID", (int)AccountType.GUEST);
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            Assert.Contains(Lobby + ": Malee", play.WaitFor(Lobby));
        }
        using (Play play = new Play(false))
        {
            Play.StoreGuest("guest-1003", "Banned", 1003);
            PlayerPrefs.SetInt("GAMEACCOUNTTYPEID", (int)AccountType.GUEST);
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            Assert.Contains("UI_PopupResultPage/ui_Text_Text: Login refused", play.WaitFor("Login refused", 3));
            // After the refusal, the scene waits at "Tap to start" instead of logging in again by
            // itself.
            string screen = play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 3", "show");
            Assert.Contains("startGameText: Tap to start", screen);
            Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void ClearingTheRegistrationMakesTheNextGuestLoginAskForANewCharacter()
    {
        using (Play play = new Play(false))
        {
            Play.StoreGuest("guest-1001", "Somchai", 1001);
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            // Clearing the registration removes the stored name. The guest login then falls back
            // to the new-guest warning and character creation.
            string screen = play.Run("wait 1", "tap LoginManager.OnClearRegisClicked", "tap LoginManager.OnLoginGuestClicked", "wait 1", "show");
            Assert.Contains("Play as a guest?", screen);
            Assert.False(PlayerPrefs.HasKey("GAMEACCOUNTNAME"));
            play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1");
            Assert.True(UI_CreateCharacter.isOpen);
        }
    }

    [Fact]
    public void CommandLineSignsAHostIntoItsRoomAndABotIntoTheLobby()
    {
        using (Play play = new Play(false))
        {
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            // A host login goes straight to its own room scene with uid 2001.
            Play.Launch("-configMode", "command", "-loginType", "vj", "-login", "vj-lina", "-player_name", "VJ Lina");
            play.WaitFor("VJGameplayManager/current_chip_txt");
            Assert.Equal("VJGameplayScene", SceneManager.GetActiveScene().name);
            Assert.Equal(2001, GameManager.Instance.Me.uid);
        }
        using (Play play = new Play(false))
        {
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            Play.Launch("-configMode", "command", "-loginType", "bot", "-login", "bot-1");
            Assert.Contains(Lobby + ": Bot One", play.WaitFor(Lobby));
        }
        using (Play play = new Play(false))
        {
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            // Without -player_name, the host login does not complete: the scene stays at login and
            // the lobby state is not connected.
            Play.Launch("-configMode", "command", "-loginType", "vj", "-login", "vj-lina");
            play.Run("wait 3");
            Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
            Assert.False(FENRARIXGameLobbyState.Instance.Connected());
        }
    }

    [Fact]
    public void ARefusedLoginAndAMissingServerEachShowTheirPopup()
    {
        using (Play play = new Play(false))
        {
            Play.StoreGuest("guest-1003", "Banned");
            SceneManager.LoadScene(FENRARIXScene.LOGIN_SCENE);
            play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked");
            Assert.Contains("UI_PopupResultPage/ui_Text_Text: Login refused", play.WaitFor("Login refused", 3));
        }
        using (Play play = new Play())
        {
            // Stopping the server before the tap makes the connect attempt fail. That shows its
            // own popup, not the refusal one.
            play.Server.Stop();
            play.Run("wait 1", "tap LoginManager.OnLoginFacebookClicked");
            Assert.Contains("Cannot connect to the server.", play.WaitFor("Cannot connect", 3));
            Assert.Equal("LoginScene", SceneManager.GetActiveScene().name);
        }
    }
}

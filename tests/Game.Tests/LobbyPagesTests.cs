using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LobbyPagesTests
{
    readonly ITestOutputHelper log;
    public LobbyPagesTests(ITestOutputHelper log) { this.log = log; }

    // A returning guest (the stand-in's account "Somchai") logs in and reaches the lobby.
    static string Lobby(Play play)
    {
        AdsManager.setting_priorityFilePath = "http://127.0.0.1:" + play.Server.HttpPort + "/config/AdsPriority";
        PlayerPrefs.SetString("GAMEACCOUNTID", "guest-1001");
        PlayerPrefs.SetString("GAMEACCOUNTNAME", "Somchai");
        play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked");
        return play.WaitFor("LobbyManager/playerName_txt");
    }

    static string Fields(object o, params string[] names)
    {
        string r = "";
        foreach (string n in names) r += n + "=" + o.GetType().GetField(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o) + " ";
        return r;
    }

    string Step(Play play, params string[] lines)
    {
        string r = "";
        foreach (string l in lines)
        {
            string o = play.Run(l);
            r += "> " + l + "\n";
            if (l == "show")
                foreach (string x in o.Split('\n'))
                { if (x.StartsWith("UIShop/") || x.StartsWith("UI_VJLobby/") || x.StartsWith("UILobbyChannel/") || x.Contains("Ranking_Scroller") || x.Trim() == "") continue; r += "  " + x + "\n"; }
            else r += o;
        }
        log.WriteLine(r);
        return r;
    }

    [Fact]
    public void Scratch()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            LobbyManager.isOpenStartUpMenu = true;
            Step(play, "wait 1", "tap UILobbyPlayerProfile.OpenButton_Click", "wait 1", "show", "tap UILobbyPlayerProfile.RankMenuButton_Click", "wait 1");
            log.WriteLine(play.Run("show").Contains("Ranking") + " rank");
            Step(play, "tap UILobbyPlayerProfile.CloseButton_Click", "wait 1", "tap UI_Option.OnClickedOpenPage", "wait 1", "tap UI_Option.UI_SetOptionSfx_Click", "tap UI_Option.UI_SetOptionBGM_Click", "tap UI_Option.UI_SetOptionVJ_Click", "wait 1");
            log.WriteLine("sfx " + FENRARIXSoundManager.Instance.IsMuteSoundSFX + " bgm " + FENRARIXSoundManager.Instance.IsMuteSoundMusic + " vj " + FENRARIXSoundManager.Instance.IsMuteSoundVJ);
            Step(play, "tap UI_Option.UI_ShowTutorialButton_Click", "wait 1", "tap UI_Tutorial.UI_ArrowButton_Right", "wait 1");
            log.WriteLine(Fields(UI_Page<UI_Tutorial>.instance, "currentPage", "ui_LeftArrow", "ui_RightArrow") + UI_Page<UI_Tutorial>.isOpen);
            Step(play, "tap UI_Tutorial.UI_ArrowButton_Right", "wait 1");
            log.WriteLine(Fields(UI_Page<UI_Tutorial>.instance, "currentPage") + UI_Page<UI_Tutorial>.isOpen);
            Step(play, "tap UI_Tutorial.ClosePage", "wait 1", "tap UIDailyMission.OnClickedOpen", "wait 1");
            log.WriteLine("mission " + UI_Page<UIDailyMission>.isOpen);
            Step(play, "tap UIDailyMission.OnClickedClose", "wait 1", "tap UI_Option.UI_LogoutButton_Click", "wait 5", "show");
            log.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " logout " + GameManager.Instance.isLogout);
        }
    }
}

/*
 * Each test opens its own Play in a using block and calls Lobby, so every case starts from the
 * same returning guest with 200,000 chips and 300 diamonds. The tests drive the lobby's pages by
 * command strings passed to Play.Run, such as "tap Class.Method", "wait n" and "show". They then
 * check the returned screen text, the player's fields on GameManager.Instance.Me, PlayerPrefs and
 * each page's open state. Screen lines read as an object path, a field and its value, so
 * assertions match fragments such as "LobbyManager/chip_txt: 205,000". A tap that waits on a
 * server reply is followed by WaitFor on the text that reply brings, and a page change by a
 * "wait", before the screen is read again.
 */
using System;
using UnityEngine;
using Xunit;

// The lobby's own pages (jobs B18-B28): inbox, news, achievements, daily reward, ads, profile, options, how to play,
// log out, daily mission. The player is the stand-in's returning guest Somchai (3 letters, 10 of 10 games).
public class LobbyPagesTests
{
    // A returning guest logs in and reaches the lobby, where the daily wheel opens (not claimed today).
    static string Lobby(Play play)
    {
        // The screen text returned here is the first lobby screen, which SpinTheDailyWheelOnceADay
        // reads for the open wheel.
        return play.Somchai();
    }

    [Fact]
    public void ClaimOneLetter()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            string screen = play.Run("tap UIInbox.OpenPageButton_Click", "show");
            // The header's letter count starts at 3 for this guest, and the first letter's header
            // is "Weekly bonus".
            Assert.Contains("Inbox : 3", screen);
            Assert.Contains("inboxHeader: Weekly bonus", screen);

            // The first letter holds 5,000 chips: its gift mark plays, then the claim goes out.
            play.Run("tap UIInboxItem.OnClick");
            // WaitFor returns the screen once the count has dropped to 2, so the assertions below
            // read the state after the claim's reply.
            screen = play.WaitFor("Inbox : 2");
            Assert.Contains("UI_PopupResultPage/ui_Item_ItemName: Chips", screen);
            Assert.Contains("ui_Item_ItemAmount: 5,000", screen);
            // 200,000 chips plus the letter's 5,000 gives 205,000.
            Assert.Contains("LobbyManager/chip_txt: 205,000", screen);
            Assert.Contains("Inbox : 2", screen);
            Assert.DoesNotContain("Weekly bonus", screen);
        }
    }

    [Fact]
    public void ClaimAllLetters()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            string screen = play.Run("tap UIInbox.OpenPageButton_Click", "tap UIInbox.LetterButton_ClaimAll_Click", "show");
            // Claim all asks first; nothing is claimed until the confirm button is tapped.
            Assert.Contains("UI_PopupConfirm/ui_Text_Text: Claim every letter?", screen);

            play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click");
            screen = play.WaitFor("Inbox : 0");
            Assert.Contains("itemName: Chips", screen);
            Assert.Contains("itemName: Mystery Box", screen);
            // Only one of the letters carries chips, so the total again lands at 205,000, as in
            // ClaimOneLetter.
            Assert.Contains("LobbyManager/chip_txt: 205,000", screen);
            Assert.Contains("Inbox : 0", screen);
            // With no letters left, no row shows an inboxHeader.
            Assert.DoesNotContain("inboxHeader", screen);
        }
    }

    [Fact]
    public void NewsBannersMoveAndOpenTheShop()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            string screen = play.Run("tap UIInbox.OpenPageButton_Click", "tap UIInbox.NewsButton_Click", "show");
            // The white dot marks the current banner, so here the first of three is shown.
            Assert.Contains("UIInbox/news_PageIndicatorText: <color=\"white\">.</color>..", screen);

            // The first banner links to the shop's 100K Chips: the shop opens on the chips tab.
            UIInbox inbox = UI_Page<UIInbox>.instance;
            // The banner is clicked by calling its handler with a fresh PointerEventData on the
            // first child of newsPageContent, not through a "tap" command.
            Play.Field<Transform>(inbox, "newsPageContent").GetChild(0).GetComponent<UINewsItem>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
            screen = play.Run("wait 1", "show");
            Assert.True(UI_Page<UIShop>.isOpen);
            Assert.False(UI_Page<UIInbox>.isOpen);
            Assert.Contains("Cell/itemName: 100K Chips", screen);
            Assert.DoesNotContain("Diamonds", screen);

            // The carousel moves on by itself every 4 seconds.
            play.Run("tap UIShop.ButtonCloseShopMenu", "wait 1", "tap UIInbox.OpenPageButton_Click", "tap UIInbox.NewsButton_Click");
            // Five seconds after the news reopens, the white dot has moved to the second banner.
            Assert.Contains("UIInbox/news_PageIndicatorText: .<color=\"white\">.</color>.", play.Run("wait 5", "show"));
            play.Run("tap UIInbox.SetToggle true");
            // Ticking the toggle stores today's short date under GAMENEWSDATE;
            // StartUpPagesOncePerDay relies on this to skip the news.
            Assert.Equal(DateTime.Now.ToShortDateString(), PlayerPrefs.GetString("GAMENEWSDATE"));
        }
    }

    [Fact]
    public void ClaimAnAchievement()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            string screen = play.Run("tap UIAchievement.OpenButton", "show");
            Assert.Contains("header: Ten Games", screen);
            // 10 of 10 games meets the Ten Games goal, so its row can be claimed.
            Assert.Contains("progressNumber: 10 / 10", screen);

            play.Run("tap UIAchievementItem.OnClick");
            // 300 diamonds plus the achievement's 20 gives 320.
            screen = play.WaitFor("LobbyManager/diamond_txt: 320");
            Assert.Contains("UI_PopupResultPage/ui_Item_ItemName: Diamons", screen);
            Assert.Contains("LobbyManager/diamond_txt: 320", screen);
            Assert.DoesNotContain("Ten Games", screen);
            // Once Ten Games is claimed it leaves the list and High Roller takes its place.
            Assert.Contains("header: High Roller", screen);

            // The next goal is not reached: a tap on it claims nothing.
            screen = play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "tap UIAchievementItem.OnClick", "wait 1", "show");
            Assert.DoesNotContain("UI_PopupResultPage", screen);
            Assert.Contains("LobbyManager/diamond_txt: 320", screen);
        }
    }

    [Fact]
    public void SpinTheDailyWheelOnceADay()
    {
        using (Play play = new Play())
        {
            string screen = Lobby(play);
            // The wheel is open on the first lobby of the day because today's reward is not yet
            // claimed.
            Assert.True(UI_Page<UI_DailyReward>.isOpen);
            Assert.Contains("UI_DailyReward/ui_RewardItems[0]/amount", screen);

            // The wheel stops on the server's reward and shows it.
            play.Run("tap UI_DailyReward.UI_ClickMeButton_OnClick");
            Assert.Contains("UI_PopupResultPage/ui_Item_ItemName", play.WaitFor("UI_PopupResultPage/ui_Item_ItemName"));
            // The claim stamps last_daily_reward with a value that starts with today's date in
            // yyyy-MM-dd form.
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), GameManager.Instance.Me.last_daily_reward);

            // A second spin the same day is refused.
            int chips = GameManager.Instance.Me.currentChip;
            play.Run("tap UI_DailyReward.UI_ClickMeButton_OnClick");
            Assert.Contains("Daily reward already claimed today", play.WaitFor("Daily reward already claimed today"));
            // The refused spin leaves the chip count exactly as it was before the second tap.
            Assert.Equal(chips, GameManager.Instance.Me.currentChip);

            // The reward's popup closes the wheel and opens the news.
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1");
            Assert.False(UI_Page<UI_DailyReward>.isOpen);
            Assert.True(UI_Page<UIInbox>.isOpen);
        }
    }

    // A reply whose reward the wheel does not hold stops no wheel: the wait ends in the lost-connection popup.
    [Fact]
    public void ARewardThatTheWheelLacksEndsInTheLostConnectionPopup()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            // Adding 100 to each wheel entry's id leaves no entry matching the id in the server's
            // reply.
            foreach (DailyRewardData reward in Play.Field<DailyRewardData[]>(UI_Page<UI_DailyReward>.instance, "data_Rewards"))
                reward.id += 100;
            play.Run("tap UI_DailyReward.UI_ClickMeButton_OnClick");
            string screen = play.WaitFor("The server connection was lost.", 30f);
            Assert.Contains("The server connection was lost.", screen);
            Assert.DoesNotContain("ui_Item_ItemName", screen);
        }
    }

    [Fact]
    public void WatchARewardedAd()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            string screen = play.Run("tap UIAds.OpenButton_Click", "show");
            Assert.Contains("UIAds/uiAdsItems[0]/text_ItemName: Ad reward", screen);
            // The ad item starts the day with 10 claims left.
            Assert.Contains("UIAds/uiAdsItems[0]/adsRewardRemainText: 10", screen);

            play.Run("tap UIAdsItem.Button_Claim_Click");
            screen = play.WaitFor("adsRewardRemainText: 9");
            Assert.Contains("UI_PopupResultPage/ui_Ads_RewardName: 1,000 Chips", screen);
            // Each ad claim adds 1,000 chips, so the first one gives 201,000.
            Assert.Contains("LobbyManager/chip_txt: 201,000", screen);
            Assert.Contains("adsRewardRemainText: 9", screen);
        }
    }

    [Fact]
    public void AdRewardStopsAtTenADay()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UIAds.OpenButton_Click");
            for (int i = 0; i < 10; i++)
            {
                play.Run("tap UIAdsItem.Button_Claim_Click");
                // The remaining count falls from 9 on the first pass to 0 on the tenth, and each
                // pass closes the result popup before the next tap.
                play.WaitFor("adsRewardRemainText: " + (9 - i));
                play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick");
            }
            // Ten claims of 1,000 on top of 200,000 give 210,000.
            Assert.Equal(210000, GameManager.Instance.Me.currentChip);
            UIAdsItem item = Play.Field<UIAdsItem[]>(UI_Page<UIAds>.instance, "uiAdsItems")[0];
            // After the tenth claim the item reports itself unavailable and its button stops
            // taking input.
            Assert.False(item.GetAvailable());
            Assert.False(Play.Field<UnityEngine.UI.Button>(item, "button").interactable);
        }
    }

    [Fact]
    public void OwnProfileAndChipRanking()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            string screen = play.Run("tap UILobbyPlayerProfile.OpenButton_Click", "wait 1", "tap UILobbyPlayerProfile.RankMenuButton_Click", "show");
            Assert.Contains("UILobbyPlayerProfile/text_PlayerName: Somchai", screen);
            Assert.Contains("text_ID: ID : 1001", screen);
            Assert.Contains("text_Level: Lv. 3", screen);
            // Level 3 shows 120 experience out of 600.
            Assert.Contains("text_expText: 120/600", screen);
            Assert.Contains("text_Chip: 200,000", screen);
            Assert.Contains("text_Diamon: 300", screen);
            // The player's own row sits where its chips place it.
            Assert.Contains("ui_RankText: 1. UILobbyPlayerProfile/ui_Ranking_Scroller/Content/Cell/ui_NameText: Bot One", screen.Replace(Environment.NewLine, " "));
            Assert.Contains("ui_RankText: 2. UILobbyPlayerProfile/ui_Ranking_Scroller/Content/Cell/ui_NameText: Somchai", screen.Replace(Environment.NewLine, " "));
        }
    }

    [Fact]
    public void SoundOptionsAreKept()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            // Each sound toggle is tapped once, then the page is closed and reopened, so the
            // checks below read what survived the reopen.
            play.Run("tap UI_Option.OnClickedOpenPage", "tap UI_Option.UI_SetOptionSfx_Click", "tap UI_Option.UI_SetOptionBGM_Click", "tap UI_Option.UI_SetOptionVJ_Click",
                "tap UI_Option.OnClickedClosePage", "wait 1", "tap UI_Option.OnClickedOpenPage");
            foreach (string key in new[] { "SFX_STATUS_KEY", "BGM_STATUS_KEY", "VJ_STATUS_KEY" })
                Assert.Equal(1, PlayerPrefs.GetInt(key));
            foreach (string toggle in new[] { "ui_OptionSfx", "ui_OptionBGM", "ui_Option_VJSound" })
                Assert.True(Play.Field<Animator>(Play.Field<UI_ToggleButton>(UI_Page<UI_Option>.instance, toggle), "ui_Button_Animator").GetCurrentAnimatorStateInfo(0).IsName("off"));
        }
    }

    [Fact]
    public void HowToPlayPages()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_Option.UI_ShowTutorialButton_Click", "wait 1");
            UI_Tutorial tutorial = UI_Page<UI_Tutorial>.instance;
            Assert.True(UI_Page<UI_Tutorial>.isOpen);
            // On the first page the left arrow is hidden.
            Assert.False(Play.Field<UnityEngine.UI.Image>(tutorial, "ui_LeftArrow").enabled);

            play.Run("tap UI_Tutorial.UI_ArrowButton_Right", "wait 2");
            Assert.True(Play.Field<UnityEngine.UI.Image>(tutorial, "ui_LeftArrow").enabled);
            // One step right reaches the last page, where the right arrow is hidden and the left
            // arrow shows.
            Assert.False(Play.Field<UnityEngine.UI.Image>(tutorial, "ui_RightArrow").enabled);

            // Right on the last page goes round to the first.
            play.Run("tap UI_Tutorial.UI_ArrowButton_Right", "wait 2");
            Assert.False(Play.Field<UnityEngine.UI.Image>(tutorial, "ui_LeftArrow").enabled);
        }
    }

    [Fact]
    public void LogOutToTheLoginScene()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_Option.UI_LogoutButton_Click", "wait 10");
            // "wait 10" gives the logout time to load the login scene. A Single-mode load destroys
            // the lobby's root objects unless they are kept, so LobbyManager.Instance is null
            // afterwards and no LobbyManager line remains on screen.
            Assert.Equal("LoginScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Null(LobbyManager.Instance);
            Assert.DoesNotContain("LobbyManager/", play.Run("show"));
        }
    }

    [Fact]
    public void DailyMissionPageOpensAndCloses()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UIDailyMission.OnClickedOpen", "wait 1");
            Assert.True(UI_Page<UIDailyMission>.isOpen);
            // Open and close each go through a "wait 1" so the page change has finished before
            // isOpen is read.
            play.Run("tap UIDailyMission.OnClickedClose", "wait 1");
            Assert.False(UI_Page<UIDailyMission>.isOpen);
        }
    }

    // The start-up pages of a login: the wheel until today's is claimed, then the news until "don't show today".
    [Fact]
    public void StartUpPagesOncePerDay()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_DailyReward.UI_ClickMeButton_OnClick");
            play.WaitFor("UI_PopupResultPage/ui_Item_ItemName");
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1", "tap UIInbox.ClosePageButton_Click", "wait 1");

            // The restart keeps what the claim stored, so the second login skips the wheel and
            // opens the news.
            play.Restart();
            Lobby(play);
            Assert.False(UI_Page<UI_DailyReward>.isOpen);
            Assert.True(UI_Page<UIInbox>.isOpen);

            // Ticking the news toggle stores today's date, so after the next restart neither
            // start-up page opens.
            play.Run("tap UIInbox.SetToggle true", "tap UIInbox.ClosePageButton_Click", "wait 1");
            play.Restart();
            Lobby(play);
            Assert.False(UI_Page<UI_DailyReward>.isOpen);
            Assert.False(UI_Page<UIInbox>.isOpen);
        }
    }
}

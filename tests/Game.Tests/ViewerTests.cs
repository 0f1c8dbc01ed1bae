/*
 * Runs each viewer scenario against a host client that joins room 901 beside the program and
 * answers the server through a scripted handler. Each test then checks the screen text and the
 * managers' fields after taps. Watch gives every test the same start: the host online and a new
 * guest in the host's room with the stream playing. The challenge tests build on that start. Deal
 * fixes the server's shuffle before any round, Challenge starts the host's rounds and queues the
 * player, and PlayRound plays one round and waits for its result. Packet ids a client has received
 * are read under a lock on its Received list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Viewer and player-challenge jobs: a new guest watches host room 901 from the lobby (B9).
public class ViewerTests
{
    // The host of room 901 as another program, raw through the server stand-in (vj-lina takes seat 0; it passes on its
    // turns and asks for the summary when the room waits for it).
    static RoomClient Host(Play play)
    {
        // The handler sees each packet the host client gets. On 40022 it reads one byte and
        // answers with 30014 carrying byte 0, but only when that byte is 0. On 40033 it answers
        // with an empty 45013. The && stops ReadUInt8 from running on any other packet.
        return new RoomClient(play, "vj-lina", "VJ Lina", 901, (host, pr) =>
        {
            if (pr.PacketId == 40022 && pr.ReadUInt8() == 0)
                host.Send(Packet(30014, 0));
            if (pr.PacketId == 40033)
                host.Send(new PacketWriter(45013));
        });
    }

    static PacketWriter Packet(int id, params int[] bytes)
    {
        // Each value is written as one byte, in order. For example, Packet(45012, 0) is packet
        // 45012 whose body is the single byte 0.
        PacketWriter w = new PacketWriter(id);
        foreach (int b in bytes)
            w.WriteUInt8(b);
        return w;
    }

    // The program from its start: the host is in its room, a new guest logs in and taps the room in the host-room list.
    static Play Watch(out RoomClient host)
    {
        Play play = new Play();
        // The host client is made first, so room 901 already has its host when the guest taps the
        // list item.
        host = Host(play);
        Assert.Contains("LobbyManager/playerName_txt", play.NewGuest());
        // Opens the host-room list, gives it a second, then taps its item.
        play.Run("tap UI_Lobby.UI_VJLobbyTypeButton_Click", "wait 1", "tap UI_VJLobby_Item.OnClick");
        // Both checks wait: the stream status and the host's name must show before any test body
        // runs.
        Assert.True(Shows("StreamingManager/status_txt: สถานะ : TimeChanged") && Shows("ViewerManager/name_txt: VJ Lina"));
        return play;
    }

    // Steps frames until `show` prints the text (within Until's time).
    static bool Shows(string text)
    {
        // Returns false when Until's time runs out, so callers wrap it in Assert.True to fail the
        // test.
        return Play.Until(() => GameConsole.Show().Contains(text));
    }

    // The server's shuffle from a fixed seed, so the rounds deal known hands (the host and the challenger both pass):
    // seed 15 gives the challenger four wins then a draw; seed 7 gives five losses.
    static void Deal(Play play, int seed)
    {
        // Uses reflection to replace the private field named random on this play's GameServer. It
        // must run before Challenge so the rounds that follow deal from this seed.
        typeof(GameServer).GetField("random", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(play.Server, new System.Random(seed));
    }

    // The host starts its rounds and the player asks for the queue: seated at once, the player challenges the host.
    static void Challenge(Play play, RoomClient host)
    {
        // The host's 45002 with byte 1 goes first, then the player's queue tap. The callers then
        // wait for the bet panel.
        host.Send(Packet(45002, 1));
        play.Run("tap ViewerManager.OnClickedRequestQueue");
    }

    // One round for the seated player: the default bet, then pass; returns the screen once the result popup shows.
    static string PlayRound(Play play, RoomClient host)
    {
        PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
        // Counts the 40034 packets the host has received. The lock guards the list that the host
        // client fills.
        System.Func<int> summaries = () => { lock (host.Received) return host.Received.FindAll(id => id == 40034).Count; };
        // This count is taken before the round, so the wait below needs a new 40034 and cannot
        // pass on one from an earlier round.
        int before = summaries();
        Assert.True(Play.Until(() => pc.uiBet.activeSelf));
        play.Run("tap PlayerChallengeVJManager.OnClickDefualtBet");
        Assert.True(Play.Until(() => pc.uiChoice.activeSelf));
        play.Run("tap PlayerChallengeVJManager.OnClickPass");
        // Both conditions are required. A result popup still open from the last round, without a
        // new 40034, would not pass.
        Assert.True(Play.Until(() => summaries() > before && pc.viewerGameResultPopup.mainContent.activeSelf));
        // Two more seconds pass before the screen is read and returned.
        return play.Run("wait 2", "show");
    }

    [Fact]
    public void W1_WatchShowsTheLiveStreamAndTheRoom()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            string screen = play.Run("show");
            Assert.Contains("ViewerManager/name_txt: VJ Lina", screen);
            Assert.Contains("StreamingManager/status_txt: สถานะ : TimeChanged", screen);
            // The stream's media path is the host's live link.
            Assert.Equal("https://example.com/live/lina", Object.FindObjectOfType<StreamingManager>().mediaPlayer.Path);
            ViewerManager viewer = Object.FindObjectOfType<ViewerManager>();
            Assert.True(viewer.IsVJOnline);
            // The open-queue icon is on, so a queue request is possible from this start.
            Assert.True(viewer.openQueue_icon1.activeSelf);
        }
    }

    [Fact]
    public void W2_LikeCountsForTheHost()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            // The profile is opened only after both likes and a one-second wait, so its like count
            // is read afterwards.
            play.Run("tap ViewerManager.OnClickedLike", "tap ViewerManager.OnClickedLike", "wait 1", "tap ViewerManager.OnClickedOpenProfile");
            Assert.True(Shows("UIViewVJProfile/like_txt: 302"));
        }
    }

    [Fact]
    public void W3_FollowAndUnfollowTheHost()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            ViewerManager viewer = Object.FindObjectOfType<ViewerManager>();
            play.Run("tap ViewerManager.OnClickedFollow", "wait 1", "tap ViewerManager.OnClickedOpenProfile");
            // Following makes the host's favorite count 46, hides the room's follow button and
            // adds 2001 to the player's favorites. 2001 is the ID the host's profile shows.
            Assert.True(Shows("UIViewVJProfile/favorite_txt: 46"));
            Assert.False(viewer.follow_btn.activeSelf);
            Assert.Contains(2001, GameManager.Instance.Me.favoriteVJId);
            // The profile card's button now unfollows.
            play.Run("tap UIViewVJProfile.OnClickedFollow", "wait 1", "tap UIViewVJProfile.OnClickedClose", "wait 1", "tap ViewerManager.OnClickedOpenProfile");
            Assert.True(Shows("UIViewVJProfile/favorite_txt: 45"));
            Assert.True(viewer.follow_btn.activeSelf);
            Assert.DoesNotContain(2001, GameManager.Instance.Me.favoriteVJId);
        }
    }

    [Fact]
    public void W4_ProfileShowsTheHostAndItsTopDonors()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        using (RoomClient somchai = new RoomClient(play, "guest-1001", "Somchai", 901))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            // Malee gifts first, yet the list puts Somchai, whose total is 1,000, above Malee's
            // 10.
            malee.Gift(31, 2);
            somchai.Gift(30, 1);
            play.Run("wait 1", "tap ViewerManager.OnClickedOpenProfile");
            // Waits for Malee's cell, the lower one, before reading the whole list.
            Assert.True(Shows("Cell/name_txt: Malee"));
            string screen = play.Run("show");
            Assert.Contains("UIViewVJProfile/uid_txt: ID : 2001", screen);
            // Replace drops carriage returns so the multi-line expected text matches whatever line
            // ending the screen uses.
            Assert.Contains("UIViewVJProfile/uiMenuTopDonate/Content/Cell/name_txt: Somchai\nUIViewVJProfile/uiMenuTopDonate/Content/Cell/total_txt: 1,000\n"
                + "UIViewVJProfile/uiMenuTopDonate/Content/Cell/name_txt: Malee\nUIViewVJProfile/uiMenuTopDonate/Content/Cell/total_txt: 10", screen.Replace("\r", ""));
            Assert.True(Object.FindObjectOfType<UIViewVJProfile>().content.activeSelf);
        }
    }

    // Opens the gift panel, picks the first gift (a 1,000-chip rose), sets the bundle (0: 1, 1: 5, 2: 10) and sends it.
    static string SendRoses(Play play, int steps)
    {
        // Each IncreaseAmount tap moves one bundle step. Steps 1 sends 5 roses, costing 5,000
        // chips, and steps 2 sends 10, costing 10,000.
        List<string> lines = new List<string> { "tap ViewerManager.OnClickedOpenUIGift", "wait 1", "tap UIGift.OnClickedSelectGift", "wait 1" };
        for (int i = 0; i < steps; i++)
            lines.Add("tap UIGift.IncreaseAmount");
        lines.Add("tap UIGift.OnClickedSendGift");
        lines.Add("wait 1");
        return play.Run(lines.ToArray());
    }

    [Fact]
    public void W5_GiftIsPaidFromTheWalletAndShownToTheRoom_TooFewChipsIsRefused()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            // One bundle of five roses: 50,000 - 5,000 = 45,000.
            SendRoses(play, 1);
            Assert.True(Shows("qty_txt: x5"));
            string screen = play.Run("show");
            Assert.Contains("vjGiftPopupPrefab(Clone)/name_txt: " + GameManager.Instance.Me.name, screen);
            Assert.Equal(45000, GameManager.Instance.Me.currentChip);
            // After the gift, the host client has received packet 46004.
            lock (host.Received) Assert.Contains(46004, host.Received);
            // Four bundles of ten roses: 45,000 - 4 × 10,000 = 5,000.
            for (int i = 0; i < 4; i++)
                SendRoses(play, 2);
            Assert.Equal(5000, GameManager.Instance.Me.currentChip);
            // A fifth bundle costs 10,000, more than the 5,000 left. It is refused and the balance
            // does not move.
            SendRoses(play, 2);
            Assert.True(Shows("UI_PopupResultPage/ui_Text_Text: Not enough chips"));
            Assert.Equal(5000, GameManager.Instance.Me.currentChip);
        }
    }

    [Fact]
    public void W6_QueuePositionShowsAndUpdates_AClosedQueueTakesNoOne()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        using (RoomClient somchai = new RoomClient(play, "guest-1001", "Somchai", 901))
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 901))
        {
            ViewerManager viewer = Object.FindObjectOfType<ViewerManager>();
            // Somchai is seated at once; while his round runs the queue waits.
            somchai.Queue();
            host.Send(Packet(45002, 1));
            // The player queues only after the host has received 46006.
            Assert.True(Play.Until(() => { lock (host.Received) return host.Received.Contains(46006); }));
            play.Run("tap ViewerManager.OnClickedRequestQueue", "wait 1");
            malee.Queue();
            // Once Malee has queued too, the scrolling queue text reads 2 and the order icon is
            // on.
            Assert.True(Shows("ViewerManager/queue_text_scrolling/textMovePool: 2"));
            Assert.True(viewer.orderQueue_icon.activeSelf);
            // At the round's end both are seated: the queue is empty.
            Assert.True(Play.Until(() => GameManager.Instance.inChallengeVJ));
            Assert.True(Shows("ViewerManager/queue_text_scrolling/textMovePool: 0"));
        }
        // A fresh Play and host reuse the host variable. The first pair was already disposed at
        // the end of the using block above.
        using (Play play = Watch(out host))
        using (host)
        {
            ViewerManager viewer = Object.FindObjectOfType<ViewerManager>();
            // The host's 45012 with byte 0 turns the closed-queue icon on.
            host.Send(Packet(45012, 0));
            Assert.True(Play.Until(() => viewer.closeQueue_icon.activeSelf));
            play.Run("tap ViewerManager.OnClickedRequestQueue", "wait 1");
            Assert.True(viewer.popupClosingQueue.gameObject.activeSelf);
            // The host never receives 46002, so the request against the closed queue did not reach
            // it.
            lock (host.Received) Assert.DoesNotContain(46002, host.Received);
        }
    }

    [Fact]
    public void W7_OverlayHidesAndShows()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            // Each tap flips the static IsUIGamePlayShowing, and the second tap brings it back.
            play.Run("tap ViewerManager.OnClickedShowOrHideUI", "wait 1");
            Assert.False(ViewerManager.IsUIGamePlayShowing);
            play.Run("tap ViewerManager.OnClickedShowOrHideUI", "wait 1");
            Assert.True(ViewerManager.IsUIGamePlayShowing);
        }
    }

    [Fact]
    public void W8_MuteSwitchesTheStreamAndTheGameSounds()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            UniversalMediaPlayer player = Object.FindObjectOfType<StreamingManager>().mediaPlayer;
            // One switch mutes the stream player and both sound groups together. The second switch
            // unmutes all three.
            Assert.Contains("UIMenuOption/muteVolume_txt: Host sound off", play.Run("tap StreamingManager.SwitchVolume", "show"));
            Assert.True(player.Mute && FENRARIXSoundManager.Instance.IsMuteSoundVJ && FENRARIXSoundManager.Instance.IsMuteSoundSFX);
            Assert.Contains("UIMenuOption/muteVolume_txt: Host sound on", play.Run("tap StreamingManager.SwitchVolume", "show"));
            Assert.False(player.Mute || FENRARIXSoundManager.Instance.IsMuteSoundVJ || FENRARIXSoundManager.Instance.IsMuteSoundSFX);
        }
    }

    [Fact]
    public void W9_ShareFBPostsTheSceneConfigEachTap()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            // Posts is reached through the type, so it is static and keeps entries between tests.
            // It is cleared first so the count starts at zero.
            FacebookShare.Posts.Clear();
            play.Run("tap ViewerManager.OnClickedShareFB", "tap ViewerManager.OnClickedShareFB");
            Assert.Equal(2, FacebookShare.Posts.Count);
            // Every post carries the same link and name, one post per tap.
            Assert.All(FacebookShare.Posts, p => Assert.Equal(("https://example.com/game", "Live card room"), (p.link, p.name)));
        }
    }

    [Fact]
    public void W10_TooFewChipsToQueueOpensTheShopWhereChipsAreBought()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            // Five bundles of ten roses spend all 50,000 chips.
            for (int i = 0; i < 5; i++)
                SendRoses(play, 2);
            Assert.Equal(0, GameManager.Instance.Me.currentChip);
            play.Run("tap ViewerManager.OnClickedRequestQueue");
            Assert.True(Shows("UI_PopupConfirm/ui_Text_Text: Not enough chips to play"));
            // Confirming the not-enough-chips popup opens the shop.
            play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1");
            Assert.True(UIShop.isOpen);
            Assert.Contains("UIShopAutoBuy/uiShopScroller/Content/Cell/itemName: 10K Chips", play.Run("show"));
            // Buying the 10K item leaves the shop showing 10,000 chips and 40 diamonds.
            play.Run("tap UIShopItem.OnClick", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click");
            Assert.True(Shows("UI_PopupResultPage/ui_Item_ItemName: 10K Chips"));
            Assert.True(Shows("UIShopAutoBuy/currency_chip_txt: 10,000"));
            Assert.Contains("UIShopAutoBuy/currency_diamond_txt: 40", play.Run("show"));
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick");
            // With the chips bought the queue takes the player.
            play.Run("tap UIShopAutoBuy.ButtonCloseShopMenu", "wait 3", "tap ViewerManager.OnClickedRequestQueue");
            Assert.True(Play.Until(() => GameManager.Instance.inChallengeVJ));
        }
    }

    [Fact]
    public void W11_HostGoesOfflineAndReturns_ClosedRoomOffersFollowAndLeave()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        {
            // The host client is disposed here by hand, not by a using, so the viewer sees the
            // host go while the test goes on.
            host.Dispose();
            Assert.True(Shows("ViewerManager/vjDisconnected_txt: VJ Lina is offline."));
            Assert.Contains("StreamingManager/status_txt: สถานะ : Stopped", play.Run("show"));
            // A new host client goes into the same variable. This using disposes the new client at
            // the end.
            using (host = Host(play))
            {
                Assert.True(Shows("UI_PopupResultPage/ui_Text_Text: VJ Lina is back online."));
                Assert.True(Shows("StreamingManager/status_txt: สถานะ : TimeChanged"));
                // An empty 45011 from the host brings up the closed-room result.
                host.Send(new PacketWriter(45011));
                UIResultCloseRoom closed = Object.FindObjectOfType<UIResultCloseRoom>();
                Assert.True(Play.Until(() => closed.content.gameObject.activeSelf));
                Assert.Contains("UIResultCloseRoom/detail_txt: VJ Lina", play.Run("show"));
                play.Run("tap UIResultCloseRoom.OnClickedFollow");
                // Following from the closed-room popup adds host ID 2001 to the favorites.
                Assert.True(Play.Until(() => GameManager.Instance.Me.favoriteVJId.Contains(2001)));
                play.Run("tap UIResultCloseRoom.OnClickedLeaveRoom");
                Assert.True(Shows("LobbyManager/playerName_txt: " + GameManager.Instance.Me.name));
            }
        }
    }

    [Fact]
    public void W12_LobbyButtonWaitsForTheRoundThenGoesBackToTheLobby()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
            Challenge(play, host);
            // Waits for the bet panel so the lobby tap lands in the middle of a round.
            Assert.True(Play.Until(() => pc.uiBet.activeSelf));
            play.Run("tap PlayerChallengeVJManager.OnLobbyClicked");
            Assert.Contains("You will go back to the lobby after this round.", play.Run("show"));
            // One second after the tap, the viewer room is still on the screen. The lobby only
            // shows later.
            Assert.Contains("ViewerManager/name_txt", play.Run("wait 1", "show"));
            Assert.True(Shows("LobbyManager/playerName_txt: " + GameManager.Instance.Me.name));
        }
    }

    [Fact]
    public void C1_SeatedWhenTheQueueTurnComes()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
            play.Run("tap ViewerManager.OnClickedRequestQueue");
            // The queue tap seats the player while no host round has been started.
            Assert.True(Play.Until(() => GameManager.Instance.inChallengeVJ));
            Assert.True(pc.yourQueue_animevnt.gameObject.activeSelf);
            Assert.True(pc.winComboAndLife_panel.activeSelf);
            Assert.True(Shows("VJChairManager/chairUnits[0]/name_txt: " + GameManager.Instance.Me.name));
            // A seated player starts with three lives.
            Assert.Contains("PlayerChallengeVJManager/lifePoint_fxtxt/textMovePool: 3", play.Run("show"));
        }
    }

    [Fact]
    public void C2_BetAgainstTheHost_OneBetARound()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
            Challenge(play, host);
            Assert.True(Play.Until(() => pc.uiBet.activeSelf));
            // Before any bet, the double-bet button reads 1,000.
            Assert.Contains("PlayerChallengeVJManager/doubleBet_txt: 1,000", play.Run("show"));
            // Half of what can be bet (the room's 5,000 cap); a second press in the same round sends nothing.
            play.Run("tap PlayerChallengeVJManager.OnClick50PercentageBet", "tap PlayerChallengeVJManager.OnClickDefualtBet");
            // The bet panel closes at the first press.
            Assert.False(pc.uiBet.activeSelf);
            Assert.True(Shows("VJChipManager/chipsMaskPos[0]/cost_txt: 2,500"));
            // Exactly one 40024 reaches the host for the two presses.
            lock (host.Received) Assert.Single(host.Received.FindAll(id => id == 40024));
        }
    }

    [Fact]
    public void C3_DrawAThirdCard()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
            // Seed 7 fixes the hands dealt in the round below.
            Deal(play, 7);
            Challenge(play, host);
            Assert.True(Play.Until(() => pc.uiBet.activeSelf));
            play.Run("tap PlayerChallengeVJManager.OnClickDefualtBet");
            Assert.True(Play.Until(() => pc.uiChoice.activeSelf));
            // A of hearts and A of spades (2 points), then the 2 of diamonds: 4.
            play.Run("tap PlayerChallengeVJManager.OnClickDrawCard");
            // The choice panel closes once the card is drawn.
            Assert.False(pc.uiChoice.activeSelf);
            Assert.True(Shows("VJMyChairManager/detail_txt: 4 แต้ม"));
        }
    }

    [Fact]
    public void C4_ResultWinsLevelUpAndTheRewardForThreeWins()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            PlayerChallengeVJManager pc = Object.FindObjectOfType<PlayerChallengeVJManager>();
            Deal(play, 15);
            Challenge(play, host);
            // First round with seed 15: a win.
            string screen = PlayRound(play, host);
            // The round's exp brings level 2 (the exp table's first step, with 1,000 chips).
            Assert.True(Play.Until(() => pc.levelUp_animevnt.gameObject.activeSelf));
            Assert.Equal(2, GameManager.Instance.Me.level);
            Assert.Contains("UIViewerGameResultPopup/mainContent/head_result_txt: Won", screen);
            Assert.Contains("UIViewerGameResultPopup/mainContent/resultTotal_txt: +500", screen);
            Assert.Contains("UIViewerGameResultPopup/mainContent/tax_txt:  (Tax10%)", screen);
            Assert.Contains("PlayerChallengeVJManager/winCombo_fxtxt/textMovePool: 1", screen);
            // No reward is in the list after a single win.
            Assert.Equal(0, pc.viewerGameResultPopup.uiResultScrollRect.totalCount);
            // Rounds two and three are both wins: the combo reaches 3 and the lives stay at 3.
            PlayRound(play, host);
            screen = PlayRound(play, host);
            Assert.Contains("PlayerChallengeVJManager/winCombo_fxtxt/textMovePool: 3", screen);
            Assert.Contains("PlayerChallengeVJManager/lifePoint_fxtxt/textMovePool: 3", screen);
            // The wooden box for three wins.
            Assert.Equal(1, pc.viewerGameResultPopup.uiResultScrollRect.totalCount);
            // 50,000 + 3 × 500 + 1,000 = 52,500.
            Assert.Equal(52500, GameManager.Instance.Me.currentChip);   // three 500 wins, 1,000 for level 2
        }
    }

    [Fact]
    public void C5_OutOfLivesBackToWatching()
    {
        RoomClient host;
        using (Play play = Watch(out host))
        using (host)
        {
            ViewerManager viewer = Object.FindObjectOfType<ViewerManager>();
            Deal(play, 7);
            Challenge(play, host);
            // The first loss takes the lives from 3 to 2.
            Assert.Contains("PlayerChallengeVJManager/lifePoint_fxtxt/textMovePool: 2", PlayRound(play, host));
            Assert.Contains("UIViewerGameResultPopup/mainContent/head_result_txt: Lost", PlayRound(play, host));
            PlayRound(play, host);
            // After the third loss, the out-of-lives popup shows.
            Assert.True(Shows("UI_PopupResultPage/ui_Text_Text: หัวใจของคุณหมดแล้ว"));
            Assert.True(Play.Until(() => !GameManager.Instance.inChallengeVJ));
            Assert.True(viewer.openQueue_icon1.activeSelf);
            // Chair 0 is empty again once the player is back to watching.
            Assert.True(Play.Until(() => !Object.FindObjectOfType<VJChairManager>().chairUnits[0].IsSitting));
            // 50,000 - 3 × 500 + 1,000 = 49,500.
            Assert.Equal(49500, GameManager.Instance.Me.currentChip);   // three 500 losses, 1,000 for level 2
        }
    }
}

using System;
using UnityEngine;
using Xunit;

// The normal room jobs (G1-G15) as the player drives them: a new guest (50,000 chips) logs in and takes quick
// play to room 101 (buy-in 1,000 to 10,000, min bet 100). The other player at the table is a second program:
// a room client that speaks the game's own packets (PacketWriter/PacketReader) to the server stand-in.
public class RoomTests
{
    /// <summary>
    /// Logs in a new guest, quick-plays into a room and blocks until the header reads room 101,
    /// then returns that screen text. The server tick is set to 50 ms before the login.
    /// </summary>
    static string Enter(Play play)
    {
        play.Server.TickMilliseconds = 50;
        play.NewGuest();
        play.Run("tap LobbyManager.OnClickedQuickPlay");
        return play.WaitFor("ROOM ID : 101");
    }

    // Taps a chair's sit button and accepts the dialog's buy-in (10,000 of a 50,000 wallet).
    static void Sit(Play play, int chair)
    {
        // The one-second waits let the buy-in dialog open and the sit's answer arrive. With the
        // default 10,000 buy-in, the 50,000 wallet drops to 40,000, which later tests assert.
        play.Run("tap ChairManager.OnClickSelect " + chair, "wait 1", "tap GamePlayManager.OnClickAcceptBuyin", "wait 1");
    }

    // Malee sits at chair 1 (the first seated deals), then the player at chair 2.
    static void AtTableWithMalee(Play play, RoomClient malee)
    {
        // The room client's Sit takes a zero-based chair index, so index 0 is the seat that
        // Chair(1) returns. The client sits before the player, so it is the first seated.
        Enter(play);
        malee.Sit(0, 5000);
        Sit(play, 2);
    }

    /// <summary>
    /// Returns the first live object of that type, or null when none exists. The lobby test relies
    /// on that null after the room scene is left.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Chair numbers are 1-based while chairsMember is zero-based. For example, Chair(3) reads
    /// chairsMember[2], the seat the room client fills with Sit(2, ...).
    /// </summary>
    static Chair Chair(int number)
    {
        return Find<ChairManager>().chairsMember[number - 1].chair;
    }

    /// <summary>
    /// The logged-in player's own data as the client holds it. Wallet, level and uid assertions
    /// read it after the server's answers arrive.
    /// </summary>
    static PlayerData Me
    {
        get { return GameManager.Instance.Me; }
    }

    // Steps frames until the condition holds (the server's rounds run in real time).
    static bool Until(Play play, Func<bool> done, float seconds = 300f)
    {
        // The condition is checked before each half-second wait, so one that already holds costs
        // no frame. The default 300 seconds allows up to 600 waits.
        for (float t = 0; t < seconds && !done(); t += 0.5f)
            play.Run("wait 0.5");
        // One more check after the last wait decides the result, so a timeout returns false and
        // the caller's Assert.True fails rather than anything throwing here.
        return done();
    }

    [Fact]
    public void EnterATableRestoresTheSeatedPlayers()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            // The room client sits before the player enters, so on entry the table must be rebuilt
            // from the room's state. Chair index 2 appears as Chair(3) with uid 1002 and a 5,000
            // stack, while the unseated player has AmSitting false.
            malee.Sit(2, 5000);
            string screen = Enter(play);
            Assert.Contains("GamePlayManager/room_txt: UID : " + Me.uid + "     ROOM ID : 101", screen);
            Assert.Contains("ChairManager/chair/name_txt: Malee\nChairManager/chair/buyin_txt: 5,000", play.Run("wait 1", "show"));
            Assert.Equal(1002, Chair(3).UID);
            Assert.False(Find<ChairManager>().AmSitting);
        }
    }

    [Fact]
    public void SitWithABuyInTakesItFromTheWalletAndTooFewChipsAskToOpenTheShop()
    {
        using (Play play = new Play())
        {
            Enter(play);
            // With a 50,000 wallet the dialog starts at 10 K, which is the room's 10,000 maximum.
            string screen = play.Run("tap Chair.OnClickSit", "wait 1", "show");
            Assert.Contains("UIBuyin/buyin_wallet_txt: 50 K\nUIBuyin/buyin_current_txt: 10 K\nUIBuyin/buyin_min_txt: 1,000\nUIBuyin/buyin_max_txt: 10 K", screen);
            Find<UIBuyin>().buyin_slide.value = 1f;     // the player drags the slider to the top, which is the table's maximum
            // Setting the slider only changes its value, so OnSlideBuyin is tapped to have the
            // dialog recompute its text.
            Assert.Contains("UIBuyin/buyin_current_txt: 10 K", play.Run("tap UIBuyin.OnSlideBuyin", "show"));
            Find<UIBuyin>().buyin_slide.value = 0.2f;   // and back
            Find<UIBuyin>().auto_chk_box.isOn = true;   // and ticks auto re-buy
            screen = play.Run("tap UIBuyin.OnSlideBuyin", "tap UIBuyin.OnToggle", "show");
            // At 0.2 the dialog reads 4,000. Accepting it leaves 50,000 - 4,000 = 46,000 in the
            // wallet.
            Assert.Contains("UIBuyin/buyin_current_txt: 4,000", screen);
            Assert.True(Find<UIBuyin>().HaveAuto);

            screen = play.Run("tap GamePlayManager.OnClickAcceptBuyin", "wait 2", "show");
            Assert.Contains("ChairManager/chair/buyin_txt: 4,000", screen);
            Assert.True(Find<ChairManager>().AmSitting);
            Assert.Equal(46000, Me.currentChip);

            // Room 301 asks a buy-in of 100,000 at least.
            play.Run("tap GamePlayManager.OnLobbyClicked");
            play.WaitFor("LobbyManager/playerName_txt");
            // Lobby group 2 leads to room 301, whose 100,000 minimum exceeds the 46,000 left.
            // Tapping a chair therefore brings the shop prompt instead of the buy-in dialog.
            play.Run("tap UI_PlayerLobby.UI_LobbyGroup_Click 2", "wait 1", "tap UIRoom.OnClickedJoinRoom");
            play.WaitFor("ROOM ID : 301");
            screen = play.Run("tap Chair.OnClickSit", "wait 1", "show");
            Assert.Contains("UI_PopupConfirm/ui_Text_Text: Not enough chips for the buy-in. Open the shop?", screen);
            Assert.False(Find<ChairManager>().AmSitting);
            // Cancelling the prompt must leave both the seat and the shop closed.
            play.Run("tap UI_PopupConfirm.UI_CancelButton_Click", "wait 1");
            Assert.False(UI_Page<UIShop>.isOpen);
        }
    }

    [Fact]
    public void StandUpFreesTheChairAndGivesTheStackBack()
    {
        using (Play play = new Play())
        {
            Enter(play);
            Sit(play, 1);
            // 10,000 of the 50,000 went to the stack.
            Assert.Equal(40000, Me.currentChip);
            play.Run("tap GamePlayManager.OnClickStand", "wait 2");
            Assert.False(Find<ChairManager>().AmSitting);
            Assert.False(Chair(1).IsSitting);
            // Standing returns the 10,000 stack, so the wallet shown is back at 50,000.
            Assert.Contains("UIShopAutoBuy/currency_chip_txt: 50,000", play.Run("show"));
        }
    }

    [Fact]
    public void BetShowsOnTheChairForBothPlayers()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            GamePlayManager game = Find<GamePlayManager>();
            // Polls until the bet panel opens, which happens once the round reaches betting.
            Assert.True(Until(play, () => game.uiBet.activeSelf));
            string screen = play.Run("show");
            Assert.Contains("GamePlayManager/defualtBet_txt: 100\nGamePlayManager/doubleBet_txt: 200", screen);
            // The fixed buttons show the room's min bet of 100 and its double. 2.5 K is a quarter
            // of the player's 10,000 stack.
            Assert.Contains("GamePlayManager/manualBet1_txt: 2.5 K\nGamePlayManager/manualBet2_txt: 5 K", screen);

            // A 25% bet moves 2,500 out of the 10,000 stack: the chair label shows 7,500 and the
            // chair's cost holds 2,500.
            screen = play.Run("tap GamePlayManager.OnClick25PercentageBet", "wait 0.5", "show");
            Assert.Contains("ChairManager/chair/buyin_txt: 7,500", screen);
            Assert.Equal(2500, Chair(2).playerData.cost);
            Assert.True(Until(play, () => malee.Bet(Me.uid) == 2500));   // the other player sees it too
        }
    }

    [Fact]
    public void DrawAThirdCardOnTheTurnAndPassOnTheNext()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            GamePlayManager game = Find<GamePlayManager>();
            // A draw tapped before the player's turn only brings the "Not your turn" banner.
            string screen = play.Run("tap GamePlayManager.OnClickDrawCard", "wait 1", "show");
            Assert.Contains("AlertManager/topNotification/topNotic_txt: Not your turn", screen);

            Assert.True(Until(play, () => game.uiChoice.activeSelf));
            play.Run("tap GamePlayManager.OnClickDrawCard", "wait 1");
            // The choice panel hides as soon as the draw is tapped.
            Assert.False(game.uiChoice.activeSelf);
            Assert.True(Until(play, () => malee.Count(40017) == 1));   // the table sees the third card

            Assert.True(Until(play, () => game.uiChoice.activeSelf));   // the next round's turn
            play.Run("tap GamePlayManager.OnClickPass", "wait 1");
            Assert.True(Until(play, () => malee.Count(40031) == 3));    // passes: Malee's timeouts and this one
            // Passing sends no second draw, so the third-card count stays at one.
            Assert.Equal(1, malee.Count(40017));
        }
    }

    [Fact]
    public void TheRoundRunsFromCountdownsToDealTurnsAndTheDealerMarker()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            Assert.Contains("ChairManager/chair/name_txt: Malee", play.Run("show"));
            GamePlayManager game = Find<GamePlayManager>();
            // Once betting begins, the dealer is checked: the room client sat first at index 0, so
            // the marker is on chair 1.
            Assert.True(Until(play, () => game.PhaseTable == StateGameType.WAIT_PLAYER_BET));
            Assert.Equal(1, Find<ChairManager>().DealerChairNumber);
            Assert.True(Chair(1).dealer_obj.activeSelf);
            Assert.True(Until(play, () => Chair(2).my_buyin_txt.text.EndsWith("แต้ม")));   // dealt: the hand's points show
            Assert.True(Until(play, () => game.uiChoice.activeSelf));   // this player's call-card turn

            malee.Dispose();   // the other player leaves
            Assert.True(Until(play, () => !Chair(1).IsSitting));
            // With one player left, the table falls back to waiting for players.
            Assert.True(Until(play, () => game.PhaseTable == StateGameType.WAIT_PLAYER));
        }
    }

    [Fact]
    public void TheResultPaysTheChairsAndALevelUpShows()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            // The received-chip popup marks the round's result. The extra three seconds let the
            // stacks settle before they are read.
            Assert.True(Until(play, () => play.Run("show").Contains("popupReceiveChipPrefab(Clone)/chip_txt")));
            string screen = play.Run("wait 3", "show");
            int won = Chair(2).playerData.buyin - 10000;   // the min bet of 100 won, lost or tied
            Assert.Contains(won, new[] { -100, 0, 100 });
            // The round is zero-sum between the two chairs. If the player won 100, the other stack
            // is 5,000 - 100 = 4,900.
            Assert.Equal(5000 - won, Chair(1).playerData.buyin);
            // The label must match the client's own short format. A win of 100 must read as
            // ConvertShortCurrency(10,100, 4, true).
            Assert.Contains("ChairManager/chair/my_buyin_txt: " + FENRARIXHelper.ConvertShortCurrency(10000 + won, 4, true), screen);
            Assert.Equal(2, Me.level);            // the round's exp reaches level 2, which pays 1,000
            // The wallet is 40,000 after the buy-in plus the 1,000 level reward. The round's win
            // or loss stays in the stack, not the wallet.
            Assert.Equal(41000, Me.currentChip);
            Assert.True(Find<GamePlayManager>().levelUp_animevnt.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ChatAndEmojiShowAtTheSendersChairForEveryone()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            // Sends a typed line, then the first emoji from the emoticon bar on its own. Each send
            // waits a second.
            play.Run("tap UIChat.OnClickedOpenUIChat", "type UIChat.chat_input Hello table", "tap UIChat.SendMessage", "wait 1",
                "tap UIChat.OnClickedEmoticonBarButton", "tap UIChatEmojiItem.OnClick", "tap UIChat.SendMessage", "wait 1");
            malee.Chat("Hi (smile)");
            string screen = play.Run("wait 1", "show");
            // Emoji in chat come back as sprite tags. The other client's "(smile)" shows as index
            // 0 in its right-hand balloon, and the player's emoji shows in the player's own
            // balloon.
            Assert.Contains("ChairManager/chair/right_balloon_chat_txt: Hi <sprite=\"emoji\" index=0>", screen);
            Assert.Contains("ChairManager/chair/me_balloon_chat_txt: <sprite=\"emoji\" index=0>", screen);
            // The chat log joins all three messages in send order, each sender's name wrapped in
            // the same color tag.
            Assert.Contains(" : Hello table <#FFFF80>" + Me.name + "</color> : <sprite=\"emoji\" index=0> <#FFFF80>Malee</color> : Hi <sprite", screen);

            play.Run("tap UIChat.SendMessage", "wait 1");   // nothing typed: nothing is sent
            // The count must reach three, matching the three messages sent. The extra two-second
            // wait then shows the empty send added no fourth.
            Assert.True(Until(play, () => malee.Count(40012) == 3));
            play.Run("wait 2");
            Assert.Equal(3, malee.Count(40012));
        }
    }

    [Fact]
    public void ASeatedPlayersProfileShowsWithItsTabs()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            // The profile shows the other player's server data and opens on the Actions tab. Its
            // cell price of 100 is the throw cost charged in the throw test.
            string screen = play.Run("tap Chair.OnClickedOpenProfile", "wait 1", "show");
            Assert.Contains("UIPlayerProfile/name_txt: Malee\nUIPlayerProfile/level_txt: LV.2\nUIPlayerProfile/coin_txt: 145,000\n" +
                "UIPlayerProfile/diamond_txt: 100\nUIPlayerProfile/uid_txt: ID : 1002", screen);
            Assert.Contains("UIPlayerProfile/selected_tab1_txt: Actions\nUIPlayerProfile/selected_tab2_txt: Charms", screen);
            Assert.Contains("UIMenuAction/Content/Cell/price_txt: 100", screen);
            Assert.True(Find<UIPlayerProfile>().selected_tab1_btn.activeSelf);

            screen = play.Run("tap UIPlayerProfile.OnClickedTab2", "wait 1", "show");
            Assert.True(Find<UIPlayerProfile>().selected_tab2_btn.activeSelf);
            Assert.Contains("UIMenuCharm/Content/Cell/price_txt: 1,000", screen);
            // Switching tabs replaces the action list with the charm list rather than showing
            // both.
            Assert.DoesNotContain("UIMenuAction/Content", screen);

            play.Run("tap UIPlayerProfile.OnClickClose", "wait 1");
            Assert.False(UI_Page<UIPlayerProfile>.isOpen);
        }
    }

    [Fact]
    public void AThrowIsPaidFromTheWalletAndFliesBetweenTheChairs()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            AtTableWithMalee(play, malee);
            // Opens the other player's profile, picks the first action and sends it. Its 100 price
            // comes out of the 40,000 wallet.
            play.Run("tap Chair.OnClickedOpenProfile", "wait 1", "tap UIThrowAction.OnClickedSelectAction", "tap UIThrowAction.OnClickedSendThrowAction", "wait 1");
            Assert.Equal(39900, Me.currentChip);
            // Sending a throw closes the profile page.
            Assert.False(UI_Page<UIPlayerProfile>.isOpen);
            Assert.True(Until(play, () => malee.Count(40007) == 1));   // the other player sees the throw
            Assert.True(Until(play, () => UnityEngine.Object.FindObjectsOfType<ActionUnit>().Length == 1));   // a tomato flies

            // Malee throws two kisses back.
            malee.Throw(21, Me.uid, 2);
            // Two more ActionUnit objects join the first, one per kiss, so three are alive at
            // once.
            Assert.True(Until(play, () => UnityEngine.Object.FindObjectsOfType<ActionUnit>().Length == 3));
            // Throws aimed at the player cost the player nothing, so the wallet stays at 39,900.
            Assert.Equal(39900, Me.currentChip);
        }
    }

    [Fact]
    public void ACharmIsSentToAPlayerAndOnesOwnIsBoughtEquippedAndTakenOff()
    {
        using (Play play = new Play())
        using (RoomClient malee = new RoomClient(play, "guest-1002", "Malee", 101))
        {
            // Here the room client takes index 2, shown as chair 3, and the player takes chair 1.
            Enter(play);
            malee.Sit(2, 5000);
            Sit(play, 1);

            // Malee's charm button (chair 3).
            Chair(3).OnClickedOpenCharmMenu();
            // The first charm costs 1,000, and the confirm names the player it is for.
            string screen = play.Run("wait 1", "tap UICharm.OnClickedSelectItem", "wait 1", "show");
            Assert.Contains("UI_PopupConfirm/ui_Money_Text: Buy A rose to wear for Malee?\nUI_PopupConfirm/ui_Money_PriceText: 1,000", screen);
            play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2");
            // 40,000 - 1,000 for the charm sent to the other chair.
            Assert.Equal(39000, Me.currentChip);
            Assert.True(Until(play, () => malee.Count(40008) == 1));
            // The charm may show on either side of the target chair, so either image passes.
            Assert.True(Chair(3).left_charm_equip_img.gameObject.activeSelf || Chair(3).right_charm_equip_img.gameObject.activeSelf);

            // One's own charm button: buy, then wear, then take off.
            play.Run("tap Chair.OnClickedOpenCharmMenu", "wait 1", "tap UICharm.OnClickedSelectItem", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2");
            // A second 1,000 is spent on the player's own charm.
            Assert.Equal(38000, Me.currentChip);
            Assert.False(UI_Page<UIPlayerProfile>.isOpen);
            screen = play.Run("tap Chair.OnClickedOpenCharmMenu", "wait 1", "show");
            // Once the charm is owned, the cell's price label becomes the wear label. While the
            // charm is worn, the label becomes the take-off label.
            Assert.Contains("UIMenuCharm/Content/Cell/price_txt: สวมใส่", screen);
            screen = play.Run("tap UICharm.OnClickedSelectItem", "wait 2", "show");
            Assert.True(Chair(1).my_charm_equip_img.gameObject.activeSelf);
            Assert.False(Chair(1).my_charm_btn.activeSelf);
            Assert.Contains("UIMenuCharm/Content/Cell/price_txt: ถอด", screen);
            screen = play.Run("tap UICharm.OnClickedSelectItem", "wait 2", "show");
            Assert.True(Chair(1).my_charm_btn.activeSelf);   // the worn charm shrinks away, the empty button is back
            // Taking off the charm animates the worn frame's scale down to zero, so an x scale of
            // 0 is the check.
            Assert.Equal(0f, Chair(1).my_charm_equip_frame.transform.localScale.x);
            Assert.Contains("UIMenuCharm/Content/Cell/price_txt: สวมใส่", screen);
            play.Run("tap UIPlayerProfile.OnClickClose", "wait 1");
        }
    }

    [Fact]
    public void TheWheelStopsOnTheServersPrizeWhichReachesTheWallet()
    {
        using (Play play = new Play())
        {
            Enter(play);
            // Spinning while standing is refused with a popup.
            string screen = play.Run("tap WheelFortuneManager.OnClickedSpin", "wait 1", "show");
            Assert.Contains("UI_PopupResultPage/ui_Text_Text: Sit down to spin the wheel.", screen);
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick");

            Sit(play, 1);
            WheelFortuneManager wheel = Find<WheelFortuneManager>();
            screen = play.Run("tap WheelFortuneManager.OnClickedSpin", "wait 1", "show");
            // A seated spin costs 100, which the reward popup shows at once as -100.
            Assert.Contains("WheelofFortuneRewardPopup/reward_chip_txt: -100", screen);
            // spinOn clears when the wheel stops. The 30-second limit bounds the wait.
            Assert.True(Until(play, () => !Play.Field<bool>(wheel, "spinOn"), 30f));
            WheelofFortuneBO prize = Play.Field<WheelofFortuneBO>(wheel, "wheelBO");
            // The wheel must stop within half a degree of one of the radius angles listed for the
            // slot whose double_reward matches the server's prize.
            Assert.Contains(wheel.wheelSlot.Find(s => s.double_reward == prize.double_reward).radius, a => Math.Abs(a - wheel.cycle_obj.transform.eulerAngles.z) < 0.5f);
            // The wallet is 40,000 after the buy-in, minus the 100 cost, plus the prize. A reward
            // of 500, for example, gives 40,400.
            Assert.Equal(40000 - 100 + prize.reward, prize.user_current_chip);
            Assert.Equal(prize.user_current_chip, Me.currentChip);
            // The plus line is only checked when the prize has a nonzero double_reward.
            if (prize.double_reward > 0)
                Assert.Contains("WheelofFortuneRewardPopup/reward_chip_txt: +" + FENRARIXHelper.ConvertCurrency(prize.reward), play.Run("show"));
        }
    }

    [Fact]
    public void TooFewChipsOpenTheRoomShopWhichBuysChipsThroughTheServer()
    {
        using (Play play = new Play())
        {
            // Goes from the lobby straight to room 301 without Enter. Its buy-in exceeds the
            // 50,000 wallet, and confirming the prompt opens the room shop.
            play.Server.TickMilliseconds = 50;
            play.NewGuest();
            play.Run("tap UI_PlayerLobby.UI_LobbyGroup_Click 2", "wait 1", "tap UIRoom.OnClickedJoinRoom");
            play.WaitFor("ROOM ID : 301");
            string screen = play.Run("tap Chair.OnClickSit", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1", "show");
            // The chips tab lists 10K Chips first, at a price of 10.
            Assert.Contains("UIShopAutoBuy/uiShopScroller/Content/Cell/itemName: 10K Chips\nUIShopAutoBuy/uiShopScroller/Content/Cell/itemPrice: 10", screen);
            Assert.Contains("UIShopAutoBuy/uiShopScroller/Content/Cell/itemName: 100K Chips", screen);

            screen = play.Run("tap UIShopItem.OnClick", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            Assert.Contains("UI_PopupResultPage/ui_Item_ItemName: 10K Chips\nUI_PopupResultPage/ui_Item_ItemAmount: 10,000", screen);
            // The wallet is 50,000 + 10,000 chips, and the diamonds are 50 - 10.
            Assert.Contains("UIShopAutoBuy/currency_chip_txt: 60,000\nUIShopAutoBuy/currency_diamond_txt: 40", screen);
            Assert.Equal(60000, Me.currentChip);
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "tap UIShopAutoBuy.ButtonCloseShopMenu", "wait 1");
            Assert.False(UI_Page<UIShop>.isOpen);
        }
    }

    // The wallet is spent elsewhere (the same account seated in room 301 by another client) while the buy-in
    // dialog is open: the server refuses the sit with its auto-buy prompt, and the room's shop button then buys
    // the chips as that auto-buy, which closes the shop.
    [Fact]
    public void ASitTheWalletNoLongerCoversBringsTheAutoBuyPromptWhichTheRoomShopBuysThrough()
    {
        using (Play play = new Play())
        using (RoomClient elsewhere = new RoomClient(play, "guest-1001", "Somchai", 301))
        {
            // This account holds 200,000 chips. The other client sits with all of it in room 301
            // while the buy-in dialog is still open, so the accept finds an empty wallet.
            play.Somchai();
            play.Run("tap UI_PlayerLobby.UI_LobbyGroup_Click 0", "wait 1", "tap UIRoom.OnClickedJoinRoom");
            play.WaitFor("ROOM ID : 101");
            play.Run("tap Chair.OnClickSit", "wait 1");
            elsewhere.Sit(0, 200000);
            play.Run("tap GamePlayManager.OnClickAcceptBuyin");
            Assert.Contains("UI_PopupResultPage/ui_Text_Text: Not enough chips to play", play.WaitFor("Not enough chips to play"));
            Assert.False(Find<ChairManager>().AmSitting);

            // Tab 1 of the room shop is the chips list.
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "tap UIShopAutoBuy.ButtonOpenShopMenu", "tap UIShopAutoBuy.ButtonTypeTopMenu 1", "wait 1");
            play.Run("tap UIShopItem.OnClick", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2");
            // Buying through the auto-buy closes the shop by itself.
            Assert.False(UI_Page<UIShop>.isOpen);
            // The wallet was 0 after the other sit, so the 10K pack leaves exactly 10,000. The
            // diamonds go from 300 to 290.
            Assert.Equal(10000, Me.currentChip);
            Assert.Equal(290, Me.current_diamond);
        }
    }

    [Fact]
    public void LeavingTheTableGoesBackToTheLobbyWithItsListsFetchedAgain()
    {
        using (Play play = new Play())
        {
            Enter(play);
            Sit(play, 1);
            play.Run("tap GamePlayManager.OnLobbyClicked");
            // After leaving, the 10,000 stack is back in the wallet and the lobby lists are shown
            // again. The room scene's GamePlayManager no longer exists.
            string screen = play.WaitFor("LobbyManager/playerName_txt");
            Assert.Contains("LobbyManager/chip_txt: 50,000", screen);
            Assert.Contains("UILobbyChannel/Content/Cell/roomId_txt: 101", screen);
            Assert.Null(Find<GamePlayManager>());
        }
    }

    [Fact]
    public void TheOptionMenuOpensAndClosesAndTheGuideOpens()
    {
        using (Play play = new Play())
        {
            Enter(play);
            UIMenuOption menu = Find<UIMenuOption>();
            play.Run("tap UIMenuOption.OnClickOption", "wait 1");
            // isOpenOption is read straight from the menu's field, since the screen text does not
            // show it.
            Assert.True(Play.Field<bool>(menu, "isOpenOption"));
            Assert.Contains("UIMenuOption/muteVolume_txt: Host sound off", play.Run("tap UIMenuOption.OnClickedOpenCloseVolume", "show"));
            play.Run("tap UIMenuOption.OnClickedClose", "wait 1");
            Assert.False(Play.Field<bool>(menu, "isOpenOption"));

            play.Run("tap GamePlayManager.OpenTutorial", "wait 1");
            Assert.True(UI_Page<UI_Tutorial>.isOpen);
            play.Run("tap UI_Tutorial.ClosePage", "wait 1");
            Assert.False(UI_Page<UI_Tutorial>.isOpen);
        }
    }
}

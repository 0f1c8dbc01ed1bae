/*
 * Drives the lobby's shop, item pack and inventory pages with scripted taps, then checks both the
 * screen dump and the client's player data. Each test starts a Play from either a first-time guest
 * or a returning guest who already holds chips, diamonds and items. Rows are picked the way a
 * player picks them, by the live list cell whose text field reads the item's name, so a missing
 * item fails the lookup instead of hitting another row. Reflection on non-public fields reads
 * state the screen text does not show.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Lobby jobs B10-B17: the shop and its tabs, buying with chips, diamonds and real money, item packs,
// the inventory (equip, unequip, open a box, use a VIP item).
public class ShopTests
{
    /// <summary>
    /// Non-public instance fields. Cell and Border use these flags to read list cells' private Text
    /// and Canvas fields.
    /// </summary>
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    // A first-time guest: 50,000 chips, 50 diamonds, no items.
    static void NewGuest(Play play)
    {
        // The two-second wait lets the lobby load before the first tap.
        play.NewGuest();
        play.Run("wait 2");
    }

    // Somchai's device (a returning guest): 200,000 chips, 300 diamonds, Gold Frame and Rose Charm worn,
    // Lucky Label, two Mystery Boxes and a VIP 7 Days in the bag.
    static void Somchai(Play play)
    {
        play.Somchai();
        play.Run("wait 2");
    }

    // The cell of a list that shows this name (its text field), as the player picks it on the screen.
    static T Cell<T>(string field, string name) where T : MonoBehaviour
    {
        // Returns the first live T whose named Text field reads exactly name. The field must exist
        // and hold a Text, or the lookup fails with an exception.
        foreach (T cell in UnityEngine.Object.FindObjectsOfType<T>())
            if (((Text)typeof(T).GetField(field, Private).GetValue(cell)).text == name)
                return cell;
        // When no cell matches, the test fails here at the lookup.
        throw new ArgumentException("no cell " + name);
    }

    static void TapItem(string name) { Cell<UIInventoryItem>("itemName", name).OnClick(); }

    /// <summary>
    /// An item counts as worn when its equipBorder canvas is enabled.
    /// </summary>
    static bool Border(string name) { return ((Canvas)typeof(UIInventoryItem).GetField("equipBorder", Private).GetValue(Cell<UIInventoryItem>("itemName", name))).enabled; }

    [Fact]
    public void B10_ShopOpensOnInAppTabAndTabsSwitchTheList()
    {
        using (Play play = new Play())
        {
            NewGuest(play);
            // Menu 1 opens the shop on its in-app tab, which is priced in baht.
            string screen = play.Run("tap UI_BotttomMenu.OnClickMenu 1", "wait 1", "show");
            Assert.True(UIShop.isOpen);
            Assert.Contains("Cell/itemName: 100 Diamonds", screen);
            Assert.Contains("Cell/itemPrice: 99 THB", screen);

            screen = play.Run("tap UIShop.ButtonTypeTopMenu 1", "wait 1", "show");
            Assert.DoesNotContain("100 Diamonds", screen);
            // Comparing the two names' positions in the dump checks the list order without
            // depending on other rows.
            Assert.True(screen.IndexOf("itemName: 10K Chips") < screen.IndexOf("itemName: 100K Chips"));
            // The active tab again flips the price order.
            screen = play.Run("tap UIShop.ButtonTypeTopMenu 1", "wait 1", "show");
            Assert.True(screen.IndexOf("itemName: 100K Chips") < screen.IndexOf("itemName: 10K Chips"));

            screen = play.Run("tap UIShop.ButtonTypeTopMenu 3", "wait 1", "show");
            Assert.Contains("itemName: Gold Frame", screen);
            // The right menu narrows the item tab to one kind: entry 2 shows charms and drops the
            // frame.
            screen = play.Run("tap UIShop.ButtonTypeRightMenu 2", "wait 1", "show");
            Assert.Contains("itemName: Rose Charm", screen);
            Assert.DoesNotContain("Gold Frame", screen);
        }
    }

    [Fact]
    public void B11_BuyingWithChipsChangesBalanceAndInventoryAndTooFewDiamondsIsRefused()
    {
        using (Play play = new Play())
        {
            NewGuest(play);
            play.Run("tap UI_BotttomMenu.OnClickMenu 1", "wait 1", "tap UIShop.ButtonTypeTopMenu 3", "wait 1");
            Cell<UIShopItem>("itemName", "Gold Frame").OnClick();
            Assert.Contains("ui_Money_ItemName: Gold Frame จำนวน 30 วัน", play.Run("wait 1", "show"));
            string screen = play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            Assert.Contains("ui_Item_ItemName: Gold Frame", screen);
            // The frame costs 5,000 chips, so 50,000 drops to 45,000.
            Assert.Contains("chip_txt: 45,000", screen);
            screen = play.Run("tap UIShop.ButtonCloseShopMenu", "tap UI_BotttomMenu.OnClickMenu 4", "wait 1", "tap UIInventory.OpenTopMenu 2", "wait 1", "show");
            Assert.Contains("itemName: Gold Frame", screen);

            // 100K Chips costs 81 diamonds after its discount; the guest has 50.
            play.Run("tap UIInventory.CloseButton", "tap UI_BotttomMenu.OnClickMenu 1", "wait 1", "tap UIShop.ButtonTypeTopMenu 1", "wait 1");
            Cell<UIShopItem>("itemName", "100K Chips").OnClick();
            screen = play.Run("wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            Assert.Contains("ui_Text_Text: Not enough diamonds.", screen);
            // The refusal leaves the 50 diamonds untouched.
            Assert.Contains("diamond_txt: 50", screen);
        }
    }

    [Fact]
    public void B11_BuyingVipInTheShopRunsOnFromTheHeldExpiry()
    {
        using (Play play = new Play())
        {
            Somchai(play);
            // Tab 2 lists the VIP items.
            play.Run("tap UI_BotttomMenu.OnClickMenu 1", "wait 1", "tap UIShop.ButtonTypeTopMenu 2", "wait 1");
            // Each purchase (50 diamonds) adds its 7 days to the VIP still held; a bag use after them adds 7 more.
            for (int week = 1; week <= 2; week++)
            {
                Cell<UIShopItem>("itemName", "VIP 7 Days").OnClick();
                string screen = play.Run("wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
                // Expiry stacks on the one held: week 1 reads today + 7 days and week 2 today +
                // 14, while the diamonds go from 300 to 250 to 200.
                Assert.Contains("You are VIP until " + DateTime.Now.AddDays(7 * week).ToString("d-M-yyyy") + ".", screen);
                Assert.Contains("diamond_txt: " + (300 - 50 * week), screen);
                play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1");
            }
            play.Run("tap UIShop.ButtonCloseShopMenu", "tap UI_BotttomMenu.OnClickMenu 4", "wait 1", "tap UIInventory.OpenTopMenu 1", "wait 1");
            TapItem("VIP 7 Days");
            string used = play.Run("wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            // The bag item adds its 7 days on top of the 14 bought, so the expiry reads today +
            // 21.
            Assert.Contains("ui_VIP_ExpireDate: " + DateTime.Now.AddDays(21).ToString("d-M-yyyy"), used);
        }
    }

    [Fact]
    public void B12_CashPurchaseFailsUnpaidAndAPaidOneIsAnsweredByTheServer()
    {
        // A fresh program: the store is set up anew in the lobby (the static store outlives an earlier Play).
        typeof(IAPManager).GetField("static_storeController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        using (Play play = new Play())
        {
            NewGuest(play);
            play.Run("tap UI_BotttomMenu.OnClickMenu 1", "wait 1");
            Cell<UIShopItem>("itemName", "100 Diamonds").OnClick();
            // A guest's cash purchase first shows a guest warning and then the purchase confirm,
            // so two confirms are tapped.
            Assert.Contains("ui_Text_Text: You are playing as a guest", play.Run("wait 1", "show"));
            string screen = play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            // Without TestPaysNextPurchase, the store reports the purchase as failed.
            Assert.Contains("ui_Text_Text: The purchase failed.", screen);

            // Set before the second try so the store pays it and the server answers with the
            // completion.
            StoreController.TestPaysNextPurchase = true;
            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1");
            Cell<UIShopItem>("itemName", "100 Diamonds").OnClick();
            screen = play.Run("wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            Assert.Contains("ui_Text_Text: Purchase complete.", screen);
        }
    }

    [Fact]
    public void B13_ItemPackIsBoughtAndRefusedWhenDiamondsAreShort()
    {
        using (Play play = new Play())
        {
            NewGuest(play);
            string screen = play.Run("tap UI_ItemPack.OpenButton_Click", "wait 1", "show");
            Assert.Contains("ui_PackName: Starter Pack", screen);
            Assert.Contains("ui_PackName: Big Pack", screen);
            Assert.Contains("ui_NameText: Rose Charm", screen);
            Assert.Contains("ui_BuyPrice: 30", screen);

            // Starter Pack: 30 diamonds for 20,000 chips, a Rose Charm and 10 diamonds.
            screen = play.Run("tap UI_ItemPack.ItemPack_BuyButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            Assert.Contains("ui_Text_Text: Purchase complete.", screen);
            // The wallet is 50,000 + 20,000 chips, and the diamonds are 50 - 30 + 10 = 30.
            Assert.Contains("chip_txt: 70,000", screen);
            Assert.Contains("diamond_txt: 30", screen);

            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1");
            Cell<UI_ItemPack_Item>("ui_PackName", "Big Pack").Item_Click();
            Assert.Contains("ui_BuyPrice: 120", play.Run("wait 1", "show"));
            screen = play.Run("tap UI_ItemPack.ItemPack_BuyButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            // Big Pack costs 120 while only 30 diamonds are left, so it is refused and the balance
            // stays the same.
            Assert.Contains("ui_Text_Text: Not enough diamonds.", screen);
            Assert.Contains("diamond_txt: 30", screen);
        }
        // A timed item of the pack that is already held runs on from its expiry: Somchai's Gold Frame, to 2030-12-31.
        using (Play play = new Play())
        {
            Somchai(play);
            play.Run("tap UI_ItemPack.OpenButton_Click", "wait 1");
            Cell<UI_ItemPack_Item>("ui_PackName", "Big Pack").Item_Click();
            // Big Pack contains a Gold Frame, which this account already holds.
            play.Run("wait 1", "tap UI_ItemPack.ItemPack_BuyButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2");
            // Item 3 is the Gold Frame. Its held expiry, at 23:59:59, moves 30 days later and
            // crosses into the next year.
            Assert.Equal("2031-01-30 23:59:59", GameManager.Instance.Inventory.Find(item => item.item_id == 3).expire_date);
        }
    }

    [Fact]
    public void B14_InventoryTabsListTheOwnedItemsByKind()
    {
        using (Play play = new Play())
        {
            Somchai(play);
            // The inventory opens on the tab listing the boxes, where both Mystery Boxes stack in
            // one cell marked x 2.
            string screen = play.Run("tap UI_BotttomMenu.OnClickMenu 4", "wait 1", "show");
            Assert.Contains("itemName: Mystery Box", screen);
            Assert.Contains("equipText: x 2", screen);
            Assert.Contains("itemName: VIP 7 Days", play.Run("tap UIInventory.OpenTopMenu 1", "wait 1", "show"));
            screen = play.Run("tap UIInventory.OpenTopMenu 2", "wait 1", "show");
            // The frames tab holds a None entry beside the owned Gold Frame, whose remaining time
            // shows in days.
            Assert.Contains("itemName: None", screen);
            Assert.Contains("itemName: Gold Frame", screen);
            Assert.Contains("days left", screen);
            screen = play.Run("tap UIInventory.OpenRightMenu 1", "wait 1", "show");
            Assert.Contains("itemName: Lucky Label", screen);
            Assert.DoesNotContain("Gold Frame", screen);
        }
    }

    [Fact]
    public void B15_EquipAndUnequipMoveTheEquippedMark()
    {
        using (Play play = new Play())
        {
            Somchai(play);
            play.Run("tap UI_BotttomMenu.OnClickMenu 4", "wait 1", "tap UIInventory.OpenTopMenu 2", "wait 1", "tap UIInventory.OpenRightMenu 1", "wait 1");
            // No label is worn yet, so the None cell carries the border.
            Assert.True(Border("None"));

            TapItem("Lucky Label");
            play.Run("wait 2");
            // Once the server answers, the player data holds item 4 as the equipped label.
            Assert.Equal(4, GameManager.Instance.Me.special_label_equip.item_id);
            Assert.True(Border("Lucky Label"));
            Assert.False(Border("None"));

            // The worn label again: nothing is sent.
            TapItem("Lucky Label");
            play.Run("wait 2");
            // Tapping the worn item sends nothing, so no response is awaited.
            Assert.False(UI_Page<UIInventory>.instance.isWaitingForResponse);
            Assert.Equal(4, GameManager.Instance.Me.special_label_equip.item_id);

            TapItem("None");
            play.Run("wait 2");
            // Choosing None sets the equipped label's id to 0 and moves the border back to None.
            Assert.Equal(0, GameManager.Instance.Me.special_label_equip.item_id);
            Assert.True(Border("None"));
            Assert.False(Border("Lucky Label"));
        }
    }

    [Fact]
    public void B16_OpeningABoxShowsWhatCameOut()
    {
        using (Play play = new Play())
        {
            Somchai(play);
            play.Run("tap UI_BotttomMenu.OnClickMenu 4", "wait 1");
            TapItem("Mystery Box");
            Assert.Contains("ui_ConfirmBox_Name: Open Mystery Box?", play.Run("wait 1", "show"));
            play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2");
            // Confirming plays the box-opening animation, and closing it reveals the list of items
            // received.
            Assert.True(UI_OpenBoxAnimation.isOpen);

            string screen = play.Run("tap UI_OpenBoxAnimation.UI_CloseButton_Click", "wait 2", "show");
            Assert.True(UI_PopupItemList.isOpen);
            // The box's content varies, so any of the listed names passes.
            Assert.Matches("setting_Item_prefab\\(Clone\\)/itemName: (Chips|Diamons|Lucky Label)", screen);
            // The box gives out one item.
            Assert.Contains("equipText: x 1", screen);
        }
    }

    [Fact]
    public void B17_UsingAVipItemShowsTheExpiry()
    {
        using (Play play = new Play())
        {
            Somchai(play);
            play.Run("tap UI_BotttomMenu.OnClickMenu 4", "wait 1", "tap UIInventory.OpenTopMenu 1", "wait 1");
            TapItem("VIP 7 Days");
            Assert.Contains("ui_Item_Text: Use this item?", play.Run("wait 1", "show"));
            string screen = play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show");
            Assert.Contains("ui_VIP_ItemName: VIP 7 Days", screen);
            // No VIP is held here, so the 7-day item gives today + 7.
            Assert.Contains("ui_VIP_ExpireDate: " + DateTime.Now.AddDays(7).ToString("d-M-yyyy"), screen);
            Assert.DoesNotContain("itemName: VIP 7 Days", screen);   // the open page drops the used item
            Assert.True(GameManager.Instance.Me.isVip);

            // A second use of the item, now gone, is refused with a banner alone.
            screen = play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "tap LobbyManager.UseItemVIP 7", "wait 2", "show");
            // UseItemVIP is tapped directly with 7, since the bag no longer lists the item. The
            // refusal shows only the banner, without the VIP popup.
            Assert.Contains("topNotic_txt: Item not owned", screen);
            Assert.DoesNotContain("ui_VIP_ItemName", screen);
        }
    }
}

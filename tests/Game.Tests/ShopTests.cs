using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class ShopTests
{
    readonly ITestOutputHelper log;
    public ShopTests(ITestOutputHelper log) { this.log = log; }

    static string Somchai(Play play)
    {
        PlayerPrefs.SetString("GAMEACCOUNTID", "guest-1001");
        PlayerPrefs.SetString("GAMEACCOUNTNAME", "Somchai");
        play.Run("wait 1", "tap LoginManager.OnLoginGuestClicked");
        play.WaitFor("LobbyManager/playerName_txt");
        return play.Run("wait 2", "show");
    }

    static void TapCell<T>(string name) where T : MonoBehaviour
    {
        foreach (T cell in Object.FindObjectsOfType<T>())
            if (((Text)typeof(T).GetField("itemName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cell)).text == name)
            {
                cell.GetType().GetMethod("OnClick").Invoke(cell, null);
                return;
            }
        throw new System.ArgumentException("no cell " + name);
    }

    [Fact]
    public void Explore()
    {
        using (Play play = new Play())
        {
            log.WriteLine(Somchai(play));
            log.WriteLine(play.Run("tap UI_ItemPack.OpenButton_Click", "wait 1"));
            foreach (UI_ItemPack_Item pack in Object.FindObjectsOfType<UI_ItemPack_Item>())
                if (((Text)typeof(UI_ItemPack_Item).GetField("ui_PackName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pack)).text == "Big Pack")
                    pack.Item_Click();
            log.WriteLine(play.Run("wait 1", "show"));
            log.WriteLine(play.Run("tap UI_ItemPack.ItemPack_BuyButton_Click", "wait 1", "show"));
            log.WriteLine(play.Run("tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show"));
            log.WriteLine(play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1", "tap UI_ItemPack.ItemPack_BuyButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show"));
            log.WriteLine(play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1", "tap UI_ItemPack.ItemPack_BuyButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show"));
            log.WriteLine(play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "wait 1", "tap UI_ItemPack.CloseButton_Click", "wait 1", "tap UIShop.ButtonOpenShopMenu", "wait 1"));
            UnityEngine.Purchasing.StoreController.TestPaysNextPurchase = true;
            log.WriteLine(play.Run("tap UIShop.PickShopItem 0", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 1", "tap UI_PopupConfirm.UI_ConfirmButton_Click", "wait 2", "show"));
            log.WriteLine("switch " + UnityEngine.Purchasing.StoreController.TestPaysNextPurchase);
        }
    }
}

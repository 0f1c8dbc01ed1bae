/*
 * Runs a shop page that also shows the player's chip, diamond and ticket balances in a top bar.
 * Static wrappers find the single scene instance when first needed, refresh the balance texts,
 * then pass the open, close and purchase-finish calls to the inherited shop logic. A confirmed
 * purchase runs the base confirmation and then sends a buy request to whichever of the viewer and
 * game-play managers exist.
 */
using DG;
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIShopAutoBuy : UIShop
{
    /// <summary>
    /// Cached scene instance. It is searched for again only when it compares equal to null, which
    /// Unity also reports for a destroyed object.
    /// </summary>
    private static UIShopAutoBuy instance = null;

    [Header("Top Currency Bar")]
    public GameObject userContent;
    public GameObject currency_chip_panel;
    public GameObject currency_diamond_panel;
    public GameObject currency_ticket_panel;
    public Text currency_chip_txt;
    public Text currency_diamond_txt;
    public Text currency_ticket_txt;

    [Header("Show Currency Setting")]
    public bool showCurrencyChip = true;
    public bool showCurrencyDiamond = true;
    public bool showCurrencyTicket = true;

    public static UIShopAutoBuy Instance
    {
        get
        {
            return GetInstance();
        }
    }

    /// <summary>
    /// FindObjectOfType runs only while the cache is null. It returns null when no active
    /// UIShopAutoBuy exists, and the static wrappers then log a warning and do nothing.
    /// </summary>
    public static UIShopAutoBuy GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<UIShopAutoBuy>();
        }
        return instance;
    }

    protected override void Start()
    {
        base.Start();

        if (showCurrencyChip)
        {
            FENRARIXHelper.SetActive(currency_chip_panel, true);
        }
        else
        {
            FENRARIXHelper.SetActive(currency_chip_panel, false);
        }

        if (showCurrencyDiamond)
        {
            FENRARIXHelper.SetActive(currency_diamond_panel, true);
        }
        else
        {
            FENRARIXHelper.SetActive(currency_diamond_panel, false);
        }

        if (showCurrencyTicket)
        {
            FENRARIXHelper.SetActive(currency_ticket_panel, true);
        }
        else
        {
            FENRARIXHelper.SetActive(currency_ticket_panel, false);
        }
    }

    /// <summary>
    /// Balances are refreshed before the menu opens, so the bar shows current values as soon as the
    /// page appears.
    /// </summary>
    public static void OpenPage(int _index)
    {
        GetInstance();
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }
        instance.RefreshCurrency();
        instance.OpenMenu(_index);
    }

    public static void ClosePage()
    {
        GetInstance();
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }
        instance.RefreshCurrency();
        instance.CloseMenu();
    }

    /// <summary>
    /// Balances are refreshed before the inherited OnPurchaseFinish handles the id, so the bar
    /// already shows the new totals.
    /// </summary>
    public static void OnPurchaseFinished(int id)
    {
        GetInstance();
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }
        instance.RefreshCurrency();
        instance.OnPurchaseFinish(id);
    }

    public static void RefreshUserPanel()
    {
        GetInstance();
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }
        instance.RefreshCurrency();
    }

    public void CloseMenu()
    {
        Internal_ClosePage();
    }

    /// <summary>
    /// Zero placeholders are written first, so no stale number remains when gameManager is null or
    /// there is no ticket entry.
    /// </summary>
    public void RefreshCurrency()
    {
        currency_chip_txt.text = "0";
        currency_diamond_txt.text = "0";
        currency_ticket_txt.text = "x 0";

        if (gameManager != null)
        {
            currency_chip_txt.text = FENRARIXHelper.ConvertCurrency(gameManager.Me.currentChip);
            currency_diamond_txt.text = FENRARIXHelper.ConvertCurrency(gameManager.Me.current_diamond);

            if (gameManager.Inventory != null && gameManager.Inventory.Count > 0)
            {
                // Every entry typed TICKET overwrites the text, so with several such entries the
                // last one iterated is shown.
                foreach (var item in gameManager.Inventory)
                {
                    if (item.type == "TICKET")
                    {
                        currency_ticket_txt.text = "x " + FENRARIXHelper.ConvertCurrency(item.amount);
                    }
                }
            }

        }
    }

    protected override void Internal_ClosePage()
    {
        base.Internal_ClosePage();
    }

    /// <summary>
    /// Ticket and VIP items send QUEUE_ROOM_VJ and GChip items send BUY_ITEM; any other item type
    /// sends no request here.
    /// </summary>
    protected override void BaseConfirmBuyItem(ShopItemData shopData)
    {
        base.BaseConfirmBuyItem(shopData);

        if (viewerManager != null)
        {
            switch (shopData.itemType)
            {
                case ItemType.Ticket:
                    viewerManager.RequestBuy(AutoBuyBO.ConditionType.QUEUE_ROOM_VJ, shopData.price_Type, shopData.itemID);
                    break;
                case ItemType.VIP:
                    viewerManager.RequestBuy(AutoBuyBO.ConditionType.QUEUE_ROOM_VJ, shopData.price_Type, shopData.itemID);
                    break;
                case ItemType.GChip:
                    // Only GChip purchases enter the wait-for-response state before the request
                    // goes out.
                    CallWaitForResponse();
                    viewerManager.RequestBuy(AutoBuyBO.ConditionType.BUY_ITEM, shopData.price_Type, shopData.itemID);
                    break;
            }
        }

        // This is checked separately from viewerManager, so when both managers are set the same
        // item is requested through each of them.
        if (gamePlayManager != null)
        {
            switch (shopData.itemType)
            {
                case ItemType.Ticket:
                    gamePlayManager.RequestBuy(AutoBuyBO.ConditionType.QUEUE_ROOM_VJ, shopData.price_Type, shopData.itemID);
                    break;
                case ItemType.VIP:
                    gamePlayManager.RequestBuy(AutoBuyBO.ConditionType.QUEUE_ROOM_VJ, shopData.price_Type, shopData.itemID);
                    break;
                case ItemType.GChip:
                    CallWaitForResponse();
                    gamePlayManager.RequestBuy(AutoBuyBO.ConditionType.BUY_ITEM, shopData.price_Type, shopData.itemID);
                    break;
            }
        }
    }
}

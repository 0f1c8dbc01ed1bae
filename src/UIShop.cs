/*
 * Runs a shop page. On Start it builds item and in-app lists from game manager data. It then
 * filters them into currentShowList by the selected top tab and, on the cosmetics tab, the right
 * tab. It sorts that list by currency and price and hands it to the scroller. Picking an item logs
 * a view event and opens a confirmation. Confirming either asks the lobby to buy and starts a
 * timeout coroutine, or starts an in-app purchase. Lobby results come back through
 * OnPurchaseFinish, which shows the result popup. Tab indices, the sort arrow and the confirmed
 * item are shared state across these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop 
/// </summary>
public class UIShop : UI_Page_BasicAnimation<UIShop>
{
    /// <summary>
    /// Gets currentShowList through SetItems. It redraws with RefreshCells after each Sort, or with
    /// RefillCells when jumping to an item.
    /// </summary>
    public UIShopScroller uiShopScroller;
    /// <summary>
    /// Start overwrites this with LobbyManager.Instance. Buy requests, lobby refreshes and timeouts
    /// are skipped while it is null.
    /// </summary>
    public LobbyManager lobbyManager;
    [HideInInspector]
    public ViewerManager viewerManager;
    [HideInInspector]
    public GamePlayManager gamePlayManager;
    [HideInInspector]
    public GameManager gameManager;
    [HideInInspector]
    public AssetGameManager assetGameManager;

    /// <summary>
    /// These arrays are parallel and indexed by top tab 0 to 3. Tab 3 is the one that reveals the
    /// right menu, and topMenu_Arrow[3] is also the arrow used for every right tab.
    /// </summary>
    [Header("Top Menu Bar")]
    [SerializeField]
    private Transform[] topMenu_Parent;
    [SerializeField]
    private Button[] topMenu_Buttons;
    [SerializeField]
    private Text[] topMenu_Buttons_Text;
    [SerializeField]
    private Image[] topMenu_Arrow;

    /// <summary>
    /// These arrays are parallel and indexed by right tab 0 to 3, which GetShowList maps to Icon,
    /// Label, Charm and Chip. RightMenu_SetActive loops by the animator array length, so all four
    /// arrays must be at least that long.
    /// </summary>
    [Header("Right Menu Bar")]
    [SerializeField]
    private Image[] rightMenu_Parent;
    [SerializeField]
    private Button[] rightMenu_Buttons;
    [SerializeField]
    private Text[] rightMenu_Buttons_Text;
    [SerializeField]
    private Animator[] rightMenu_Buttons_Animator;
    
    /// <summary>
    /// The selected tab's parent is moved under the front panel; the tab being left goes back under
    /// its back panel.
    /// </summary>
    [Header("Setting")]
    [SerializeField]
    private Transform setting_BackPanel_Top_Parent;
    [SerializeField]
    private Transform setting_BackPanel_Right_Parent;
    [SerializeField]
    private Transform setting_FrontPanel_Parent;

    /// <summary>
    /// Seconds waitForResponse waits for a lobby purchase result before it gives up.
    /// </summary>
    [Header("Error Setting")]
    [SerializeField]
    private float timeOutTime = 5;

    [Header("UI Utility Asset")]
    [SerializeField]
    public Sprite diamonSprite;
    [SerializeField]
    public Sprite coinSprite;

    /// <summary>
    /// Filled once by CreateShopList with only the available shop items; shopInappDatas holds the
    /// available in-app products in the same way.
    /// </summary>
    [SerializeField]
    private List<ShopItemData> shopItemDatas = new List<ShopItemData>();
    [SerializeField]
    private List<ShopItemData> shopInappDatas = new List<ShopItemData>();
    /// <summary>
    /// The filtered and sorted view. Its indices are the ones PickShopItem receives, so it must
    /// stay in the order the scroller shows.
    /// </summary>
    [SerializeField]
    private List<ShopItemData> currentShowList = new List<ShopItemData>();

    /// <summary>
    /// Set by each PickShopItem and read by the confirm, in-app and lobby result callbacks, so a
    /// newer pick replaces it for any pending result.
    /// </summary>
    private ShopItemData currentConfirmItem;
    /// <summary>
    /// Non-null only while a lobby buy is pending; OnPurchaseFinish ignores results when it is
    /// null.
    /// </summary>
    private Coroutine waitForResponseCoroutine;

    //Top bar Index    
    private int itemTypeTop = 1;
    //Right bar Index
    private int itemTypeRight;

    /// <summary>
    /// Toggled when the active top tab is clicked again. currentSortArrow is the arrow image
    /// flipped vertically to show the direction.
    /// </summary>
    private SortType currentSortType;
    private Image currentSortArrow;

    /// <summary>
    /// Scratch objects reused for every tween and analytics event; each use clears them first.
    /// </summary>
    private Hashtable temp_hashTable = new Hashtable();
    private FirebaseAnalyticPackage temp_analyticPackage = new FirebaseAnalyticPackage();

    #region Constant Spec
    /// <summary>
    /// MinFirst sorts prices ascending within a currency and MaxFirst sorts them descending.
    /// </summary>
    private enum SortType
    {
        MinFirst = 0,
        MaxFirst = 1
    }

    /// <summary>
    /// These state and trigger names must match the right menu buttons' animator controllers, or
    /// Play and SetTrigger do nothing visible.
    /// </summary>
    private const string rightMenu_StateName_Idle = "IdleCloseAnimation";
    private const string rightMenu_Trigger_Open = "Open";
    private const string rightMenu_Trigger_Close = "Close";
    private const string rightMenu_Trigger_Bounce = "bounce";

    //Setting for iaps
    const string setting_SuccessTextKey = "transaction_success";
    const string setting_ItemNotFoundKey = "shop_item_not_found";
    const string setting_FailTextKey = "shop_fail";
    #endregion

    #region Open method

    /// <summary>
    /// Because force is false, passing the tab already shown toggles its sort order instead of
    /// reloading it.
    /// </summary>
    public void OpenMenu(int index)
    {
        UI_Page<UIShop>.OpenPage();
        OpenTopMenu(index, false);
    }

    /// <summary>
    /// Searches the whole list without stopping, so the last entry with that ID wins. Only the
    /// listed item types switch tabs; other types keep whatever tab is showing.
    /// </summary>
    public void OpenToItem(int _itemID)
    {
        UI_Page<UIShop>.OpenPage();
        ShopItemData foundedItem = null;
        for (int i = 0; i < shopItemDatas.Count; i++)
        {
            if (_itemID == shopItemDatas[i].itemID)
            {
                foundedItem = shopItemDatas[i];
            }
        }
        if (foundedItem != null)
        {
            switch (foundedItem.itemType)
            {
                case ItemType.Charm:
                    {
                        OpenRightMenu(2, true);
                        break;
                    }
                case ItemType.Chip:
                    {
                        OpenRightMenu(3, true);
                        break;
                    }
                case ItemType.Diamon:
                    {
                        OpenTopMenu(0, true);
                        break;
                    }
                case ItemType.GChip:
                    {
                        OpenTopMenu(1, true);
                        break;
                    }
                case ItemType.Icon:
                    {
                        OpenRightMenu(0, true);
                        break;
                    }
                case ItemType.Label:
                    {
                        OpenRightMenu(1, true);
                        break;
                    }
                case ItemType.VIP:
                    {
                        OpenTopMenu(2, true);
                        break;
                    }
            }
        }
        else
        {
            // An ID not in the shop items falls back to the in-app tab.
            OpenTopMenu(0, true);
        }
        // The scroll runs on whichever list the tab switch just loaded.
        Internal_MoveScrollToItem(_itemID);
    }

    /// <summary>
    /// In-app IDs are looked up only in the in-app tab, which is forced open first.
    /// </summary>
    public void OpenToInApp(int _itemID)
    {
        UI_Page<UIShop>.OpenPage();
        OpenTopMenu(0, true);
        Internal_MoveScrollToItem(_itemID);
    }

    /// <summary>
    /// Finds the item's index, or 0 if it is absent, and rounds it down to an even number. It then
    /// steps back two at a time until at least six entries remain from that index. For example,
    /// with 10 entries and the item at 9: 9 becomes 8, then 6, then 4, since 10 - 4 = 6;
    /// RefillCells(4) is called.
    /// </summary>
    private void Internal_MoveScrollToItem(int _itemID)
    {
        // -99 marks "not found"; the last matching index is kept.
        int targetIndex = -99;
        for (int i = 0; i < currentShowList.Count; i++)
        {
            if (currentShowList[i].itemID == _itemID)
            {
                targetIndex = i;
            }
        }
        if (targetIndex == -99)
        {
            targetIndex = 0;
        }
        if (targetIndex % 2 == 1)
        {
            targetIndex -= 1;
        }
        while (currentShowList.Count - targetIndex < 6)
        {
            targetIndex -= 2;
        }
        uiShopScroller.RefillCells(targetIndex);
    }

    /// <summary>
    /// Snaps the right menu animators to their closed idle state before the base open. It then
    /// forces top tab 0, which reloads the in-app list sorted ascending.
    /// </summary>
    protected override void Internal_OpenPage()
    {
        RightMenu_CloseMenu();
        base.Internal_OpenPage();

        OpenTopMenu(0, true);
    }

    /// <summary>
    /// Stopping the wait coroutine keeps its timeout from closing the loading page or calling the
    /// lobby after the shop has closed.
    /// </summary>
    protected override void Internal_ClosePage()
    {
        if (waitForResponseCoroutine != null)
            StopCoroutine(waitForResponseCoroutine);

        RightMenu_SetActive(false);
        base.Internal_ClosePage();
    }


    #endregion
    /// <summary>
    /// Empty hook for subclasses, called for every non-cash confirmation even when there is no
    /// lobby manager.
    /// </summary>
    protected virtual void BaseConfirmBuyItem(ShopItemData shopData)
    {
    }

    #region Button Difination
    /// <summary>
    /// On a new tab, or when forced, the old tab is sent to the back panel and dimmed, and the new
    /// one is brought to the front in white. Its list is rebuilt and sorted ascending. Clicking the
    /// current tab without force only flips the sort order.
    /// </summary>
    private void OpenTopMenu(int _type, bool _force = false)
    {
        if (itemTypeTop != _type || _force)
        {
            //Change Parent
            topMenu_Parent[itemTypeTop].SetParent(setting_BackPanel_Top_Parent);
            // Sibling index is 3 minus the tab index, so tab 0 goes to position 3 and tab 3 to
            // position 0.
            topMenu_Parent[itemTypeTop].SetSiblingIndex(3 - itemTypeTop);
            topMenu_Buttons[itemTypeTop].image.color = FENRARIXUtilityValue.DimColor;
            topMenu_Buttons_Text[itemTypeTop].color = FENRARIXUtilityValue.DimColor;
            if (currentSortArrow != null)
                currentSortArrow.enabled = false;
            currentSortArrow = topMenu_Arrow[_type];
            topMenu_Parent[_type].SetParent(setting_FrontPanel_Parent);
            topMenu_Buttons[_type].image.color = Color.white;
            topMenu_Buttons_Text[_type].color = Color.white;
            currentSortArrow.enabled = true;
            // Compares the old itemTypeTop with the new type, so it must run before itemTypeTop is
            // updated.
            if (itemTypeTop != 3 && _type == 3)
            {
                currentSortArrow.enabled = false;
                RightMenu_SetActive(true);
                // OpenRightMenu resets the right tab to 0 and takes over topMenu_Arrow[3], turning
                // it back on. GetShowList(3) below defaults rightType to 0, which matches.
                OpenRightMenu(0, true);
            }
            else if (itemTypeTop == 3 && _type != 3)
            {
                RightMenu_SetActive(false);
            }
            itemTypeTop = _type;
            GetShowList(_type);
            Sort(SortType.MinFirst);
        }
        else
        {
            //Change Sort
            switch (currentSortType)
            {
                case SortType.MinFirst:
                    {
                        Sort(SortType.MaxFirst);
                        break;
                    }
                case SortType.MaxFirst:
                    {
                        Sort(SortType.MinFirst);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Does the same front and back swap for the right tabs, with their parent images tinted too.
    /// There is no else branch, so clicking the current right tab does not toggle the sort. Every
    /// right tab shares topMenu_Arrow[3] as its sort arrow.
    /// </summary>
    private void OpenRightMenu(int _type, bool _justOpen = false)
    {
        if (itemTypeRight != _type || _justOpen)
        {
            //Change Parent
            rightMenu_Parent[itemTypeRight].transform.SetParent(setting_BackPanel_Right_Parent);
            rightMenu_Parent[itemTypeRight].transform.SetSiblingIndex(3 - itemTypeRight);
            rightMenu_Parent[itemTypeRight].color = FENRARIXUtilityValue.DimColor;
            rightMenu_Buttons[itemTypeRight].image.color = FENRARIXUtilityValue.DimColor;
            rightMenu_Buttons_Text[itemTypeRight].color = FENRARIXUtilityValue.DimColor;
            if (currentSortArrow != null)
                currentSortArrow.enabled = false;
            currentSortArrow = topMenu_Arrow[3];
            rightMenu_Parent[_type].transform.SetParent(setting_FrontPanel_Parent);
            rightMenu_Parent[_type].color = Color.white;
            rightMenu_Buttons[_type].image.color = Color.white;
            rightMenu_Buttons_Text[_type].color = Color.white;
            currentSortArrow.enabled = true;
            itemTypeRight = _type;
            GetShowList(3, _type);
            Sort(SortType.MinFirst);
        }
    }
    #endregion

    #region Buy item Signal
    /// <summary>
    /// The index refers to currentShowList in its current sort order. This logs a view event, works
    /// out the shown price and label, and opens a confirmation chosen by currency.
    /// </summary>
    public void PickShopItem(int index)
    {
        currentConfirmItem = GetShopItem(index);
        if (FirebaseManager.Instance.IsInitialized)
        {
            temp_analyticPackage.ClearPackage();
            temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_view_item);

            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_id, currentConfirmItem.itemID.ToString());
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_name, currentConfirmItem.itemName);
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_type, currentConfirmItem.itemType.ToString());
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_price, currentConfirmItem.price.ToString());
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_game_currency, currentConfirmItem.price_Type.ToString());
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_quanity, currentConfirmItem.amount.ToString());
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_discount, currentConfirmItem.discount.ToString());

            FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
            
        }

        int discountedPrice;
        if (currentConfirmItem.discount > 0)
        {
            // Takes discount as a percentage. For example, price 99 with discount 25 gives 0.75 *
            // 99 = 74.25, which rounds to 74.
            discountedPrice = Mathf.RoundToInt(((100 - currentConfirmItem.discount) * 0.01f) * currentConfirmItem.price);
        }
        else
        {
            discountedPrice = currentConfirmItem.price;
        }
        string itemName;
        // Items with a positive lifeTime, except VIP, show the day count after the name through
        // the format string.
        if (currentConfirmItem.lifeTime > 0 && currentConfirmItem.itemType != ItemType.VIP)
        {
            itemName = string.Format("{0} จำนวน {1} วัน", currentConfirmItem.itemName, currentConfirmItem.lifeTime);
        }
        else
        {
            itemName = currentConfirmItem.itemName;
        }
        switch (currentConfirmItem.price_Type)
        {
            case CurrencyType.Coin:
                {
                    UI_PopupConfirm.OpenMoneyConfirm(TextManager.GetText("buyconfirm"), itemName, coinSprite, discountedPrice, OnConfirmButtonClick);
                    break;
                }
            case CurrencyType.Diamon:
                {
                    UI_PopupConfirm.OpenMoneyConfirm(TextManager.GetText("buyconfirm"), itemName, diamonSprite, discountedPrice, OnConfirmButtonClick);

                    break;
                }
            // Cash items go through in-app purchase. Guests first see a warning confirm, whose
            // OnGuestConfirm then opens the cash confirmation.
            case CurrencyType.Cash:
                {
                    if (GameManager.Instance.AccountPlatform == AccountType.GUEST)
                    {
                        UI_PopupConfirm.OpenTextConfirm(TextManager.GetText("shop_guest_warning"), OnGuestConfirm);
                        break;
                    }
                    else
                    {
                        // The cash confirm shows a THB currency label instead of a currency
                        // sprite.
                        UI_PopupConfirm.OpenMoneyConfirm(TextManager.GetText("buyconfirm"), itemName, discountedPrice, "THB", OnConfirmButtonClick);
                    }
                    
                    break;
                }
        }
    }

    /// <summary>
    /// Non-cash items ask the lobby to buy and start the response timeout, then run the subclass
    /// hook. Cash items show the loading page and hand the purchase to the IAP manager with
    /// OnInappPurchaseFinish as the callback. Always returns 1 to the popup.
    /// </summary>
    private int OnConfirmButtonClick()
    {
        if (currentConfirmItem.price_Type != CurrencyType.Cash)
        {
            if (lobbyManager != null)
            {
                lobbyManager.RequestBuyItem(currentConfirmItem.itemID);
                CallWaitForResponse();
            }
            BaseConfirmBuyItem(currentConfirmItem);
        }
        else
        {
            UI_LoadingPage.OpenPage(false);
            IAPManager.instance.BuyProduct(currentConfirmItem.itemID, OnInappPurchaseFinish);

        }
        return 1;
    }

    /// <summary>
    /// Closes the loading page opened in OnConfirmButtonClick, then shows a popup for the result.
    /// Only Complete logs an analytics event, and for in-app items its quantity parameter carries
    /// the item's description string.
    /// </summary>
    private void OnInappPurchaseFinish(PurchaseResult _result)
    {
        UI_LoadingPage.ClosePage();
        switch (_result)
        {
            case PurchaseResult.Complete:
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText(setting_SuccessTextKey));
                    if (FirebaseManager.Instance.IsInitialized)
                    {
                        temp_analyticPackage.ClearPackage();
                        temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_iap_purchase);

                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_id, currentConfirmItem.itemID.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_name, currentConfirmItem.itemName);
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_type, currentConfirmItem.itemType.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_price, currentConfirmItem.price.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_game_currency, currentConfirmItem.price_Type.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_quanity, currentConfirmItem.description);
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_discount, currentConfirmItem.discount.ToString());

                        FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
                    }
                    break;
                }
            case PurchaseResult.NotFound:
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText(setting_ItemNotFoundKey));
                    break;
                }
            default:
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText(setting_FailTextKey));
                    break;
                }
        }
    }

    /// <summary>
    /// สำหรับผู้เล่นที่ยังไม่ลงทะเบียน
    /// </summary>
    /// <returns></returns>
    private int OnGuestConfirm()
    {
        // Rebuilds the same display name and opens the cash confirmation with
        // currentConfirmItem.price passed directly. Confirming it leads to OnConfirmButtonClick
        // and the in-app path. Returns 0 to the popup.
        string itemName;
        if (currentConfirmItem.lifeTime > 0 && currentConfirmItem.itemType != ItemType.VIP)
        {
            itemName = string.Format("{0} จำนวน {1} วัน", currentConfirmItem.itemName, currentConfirmItem.lifeTime);
        }
        else
        {
            itemName = currentConfirmItem.itemName;
        }

        UI_PopupConfirm.OpenMoneyConfirm(TextManager.GetText("buyconfirm"), itemName, currentConfirmItem.price, "THB", OnConfirmButtonClick);
        return 0;
    }
    #endregion

    /// <summary>
    /// Clicking the tab already active flips its sort order through OpenTopMenu.
    /// </summary>
    public void ButtonTypeTopMenu(int _index)
    {
        Debug.Log("OPEN TO ITEM : " + _index);
        OpenTopMenu(_index);
    }

    /// <summary>
    /// The bounce trigger fires on every click, including a click on the tab already selected.
    /// </summary>
    public void ButtonTypeRightMenu(int _index)
    {
        OpenRightMenu(_index);
        rightMenu_Buttons_Animator[_index].SetTrigger(rightMenu_Trigger_Bounce);
    }
    public void ButtonCloseShopMenu()
    {
        UI_Page<UIShop>.ClosePage();
    }

    public void ButtonOpenShopMenu()
    {
        UI_Page<UIShop>.OpenPage();
    }

    #region Right Menu Animation
    /// <summary>
    /// Turns raycast targets off while hidden so the invisible buttons cannot be clicked, then
    /// starts the staggered open or close animation.
    /// </summary>
    private void RightMenu_SetActive(bool status)
    {
        if (status)
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
            {
                rightMenu_Buttons[i].image.raycastTarget = true;
            }
        }
        else
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
            {
                rightMenu_Buttons[i].image.raycastTarget = false;
            }
        }
        RightMenu_CallAnimation(status);
    }

    /// <summary>
    /// Cancels any staggered animation in progress and jumps every animator straight to the closed
    /// idle state on layer 0, with no transition.
    /// </summary>
    private void RightMenu_CloseMenu()
    {
        if (rightMenuAnimationCoroutine != null)
        {
            StopCoroutine(rightMenuAnimationCoroutine);
            rightMenuAnimationCoroutine = null;
        }

        for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
        {
            rightMenu_Buttons_Animator[i].Play(rightMenu_StateName_Idle, 0);
        }
    }

    private Coroutine rightMenuAnimationCoroutine;
    /// <summary>
    /// Only one stagger runs at a time; a new one stops the previous one so open and close steps
    /// never interleave.
    /// </summary>
    private void RightMenu_CallAnimation(bool _status)
    {
        if (rightMenuAnimationCoroutine != null)
        {
            StopCoroutine(rightMenuAnimationCoroutine);
            rightMenuAnimationCoroutine = null;
        }
        rightMenuAnimationCoroutine = StartCoroutine(RightMenuAnimationCoroutine(_status));
    }

    /// <summary>
    /// Opens buttons first to last and closes them last to first, with 0.04 s between buttons.
    /// Resetting the opposite trigger keeps a queued one from firing after the direction changes.
    /// </summary>
    private IEnumerator RightMenuAnimationCoroutine(bool _status)
    {
        if (_status)
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
            {
                rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Close);
                rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Open);
                yield return new WaitForSeconds(0.04f);
            }
        }
        else
        {
            for (int i = rightMenu_Buttons_Animator.Length - 1; i >= 0; i--)
            {
                rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Open);
                rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Close);
                yield return new WaitForSeconds(0.04f);
            }
        }
    }
    #endregion

    /// <summary>
    /// There is no bounds check; the index must come from the currently shown list.
    /// </summary>
    private ShopItemData GetShopItem(int index)
    {
        return currentShowList[index];
    }

    /// <summary>
    /// Appends to the lists without clearing them, so it must run only once, which Start does. Only
    /// entries with is_available set are converted.
    /// </summary>
    private void CreateShopList()
    {
        List<ItemBO> shopItems = gameManager.Shop;
        for (int i = 0; i < shopItems.Count; i++)
        {
            if (shopItems[i].is_available)
                shopItemDatas.Add(new ShopItemData(shopItems[i]));
        }
        List<InapperchaseBO> iapItems = gameManager.InApps;
        for (int i = 0; i < iapItems.Count; i++)
        {
            if (iapItems[i].is_available)
                shopInappDatas.Add(new ShopItemData(iapItems[i]));
        }
    }

    /// <summary>
    /// Clears the shown list and refills it for the tab. Top 0 is in-app products, 1 is GChip, 2 is
    /// VIP and Ticket, and 3 uses the right tab. Each path passes the result to the scroller
    /// unsorted; callers sort afterwards.
    /// </summary>
    private void GetShowList(int topType, int rightType = 0)
    {
        currentShowList.Clear();
        // Chip is also what an unmatched topType or rightType ends up showing.
        ItemType targetType = ItemType.Chip;
        switch (topType)
        {
            case 0:
                {
                    GetInAppList();
                    return;
                }
            case 1:
                {
                    targetType = ItemType.GChip;
                    break;
                }
            case 2:
                {
                    GetVIPList();
                    return;
                }
            case 3:
                {
                    switch (rightType)
                    {
                        case 0:
                            {
                                targetType = ItemType.Icon;
                                break;
                            }
                        case 1:
                            {
                                targetType = ItemType.Label;
                                break;
                            }
                        case 2:
                            {
                                targetType = ItemType.Charm;
                                break;
                            }
                        case 3:
                            {
                                targetType = ItemType.Chip;
                                break;
                            }
                    }
                    break;
                }
        }
        for (int i = 0; i < shopItemDatas.Count; i++)
        {
            if (shopItemDatas[i].itemType == targetType)
            {
                currentShowList.Add(shopItemDatas[i]);
            }
        }
        uiShopScroller.SetItems(currentShowList);
    }

    /// <summary>
    /// VIP and Ticket items share the top tab 2 list.
    /// </summary>
    private void GetVIPList()
    {
        for (int i = 0; i < shopItemDatas.Count; i++)
        {
            if (shopItemDatas[i].itemType == ItemType.VIP || shopItemDatas[i].itemType == ItemType.Ticket)
            {
                currentShowList.Add(shopItemDatas[i]);
            }
        }

        uiShopScroller.SetItems(currentShowList);
    }

    /// <summary>
    /// Shows every available in-app product without filtering by type.
    /// </summary>
    private void GetInAppList()
    {
        currentShowList.AddRange(shopInappDatas);
        uiShopScroller.SetItems(currentShowList);
    }


    /// <summary>
    /// Gives click feedback: the object snaps to 0.9 scale and then tweens back to 1 over 0.2 s,
    /// with an overshoot ease.
    /// </summary>
    public void ItemPlayClickAnimation(GameObject clickObject)
    {
        clickObject.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        temp_hashTable.Clear();
        temp_hashTable.Add("x", 1);
        temp_hashTable.Add("y", 1);
        temp_hashTable.Add("z", 1);
        temp_hashTable.Add("easeType", iTween.EaseType.easeOutBack);
        temp_hashTable.Add("time", 0.2f);
        iTween.ScaleTo(clickObject, temp_hashTable);
    }

    /// <summary>
    /// Takes the lobby's result code and acts only while a buy is pending. If the loading page is
    /// up, the result popup waits until the page has closed; otherwise it shows at once. The
    /// timeout is stopped in both cases.
    /// </summary>
    public void OnPurchaseFinish(int id)
    {
        if (waitForResponseCoroutine != null)
        {
            if (UI_LoadingPage.isOpen)
            {
                Callback_OnPurchaseFinish_CloseLoading(id);
            }
            else
            {
                Callback_OnPurchaseFinish_id = id;
                Callback_OnPurchaseFinish_Callback();
            }

            StopCoroutine(waitForResponseCoroutine);
            waitForResponseCoroutine = null;
        }
    }
    /// <summary>
    /// Holds the result code across the loading page's close callback, which takes no arguments.
    /// </summary>
    private int Callback_OnPurchaseFinish_id;
    private void Callback_OnPurchaseFinish_CloseLoading(int _id)
    {
        Callback_OnPurchaseFinish_id = _id;
        UI_LoadingPage.ClosePage(Callback_OnPurchaseFinish_Callback);
    }

    /// <summary>
    /// Refreshes the lobby UI, then shows a popup by code. Code 1 shows the not-enough-chip text, 2
    /// the not-enough-diamond text, and 3 plays the buy sound, shows the bought item and logs an
    /// event. Code 58 shows the VIP expiry date. Other codes only refresh.
    /// </summary>
    private void Callback_OnPurchaseFinish_Callback()
    {
        int _id = Callback_OnPurchaseFinish_id;
        if (lobbyManager != null)
        {
            lobbyManager.RefreshLobbyUI();
        }
        switch (_id)
        {
            case 1:
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_CHIP_MSG"));
                    break;
                }
            case 2:
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_DIAMOND_MSG"));
                    break;
                }
            case 3:
                {
                    FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy", false);
                    UI_PopupResultPage.OpenItemResult(currentConfirmItem.itemName, currentConfirmItem.itemSprite, currentConfirmItem.amount);
                    if (FirebaseManager.Instance.IsInitialized)
                    {
                        temp_analyticPackage.ClearPackage();
                        temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_item_purchase);

                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_id, currentConfirmItem.itemID.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_name, currentConfirmItem.itemName);
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_type, currentConfirmItem.itemType.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_price, currentConfirmItem.price.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_game_currency, currentConfirmItem.price_Type.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_quanity, currentConfirmItem.amount.ToString());
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_discount, currentConfirmItem.discount.ToString());

                        FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
                    }
                    break;

                }
            case 58:
                {
                    DateTime fixVipDate;
                    // The parse result is ignored; if the string does not parse, the out value is
                    // DateTime.MinValue and that date is shown.
                    DateTime.TryParse(gameManager.Me.vip_expire_date, out fixVipDate);
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText("gainvip", fixVipDate.ToString("d-M-yyyy")));
                    break;
                }

        }
    }


    /// <summary>
    /// Restarts the timeout, so each new request gets the full timeOutTime.
    /// </summary>
    protected void CallWaitForResponse()
    {
        if (waitForResponseCoroutine != null)
        {
            StopCoroutine(waitForResponseCoroutine);
        }
        waitForResponseCoroutine = StartCoroutine(waitForResponse());
    }

    /// <summary>
    /// Counts frame time. After the first second it shows the loading page if it is not already
    /// open. On reaching timeOutTime (5 s by default) it closes the loading page and tells the
    /// lobby about the timeout. OnPurchaseFinish stops it sooner when a result arrives.
    /// </summary>
    private IEnumerator waitForResponse()
    {
        float _timeCounter = 0;
        while (_timeCounter < timeOutTime)
        {
            if (_timeCounter >= 1 && !UI_LoadingPage.isOpen)
            {
                UI_LoadingPage.OpenPage(false);
            }
            yield return null;
            _timeCounter += Time.deltaTime;
        }

        StopCoroutine(waitForResponseCoroutine);
        waitForResponseCoroutine = null;
        if (UI_LoadingPage.isOpen)
        {
            UI_LoadingPage.ClosePage();
        }
        if (lobbyManager != null)
        {
            lobbyManager.OnLeaveTimeout();
        }
    }

    /// <summary>
    /// Replaces the inspector references with the singleton instances and scene lookups. It then
    /// builds the item lists, loads the in-app list and hides every sort arrow. The lists only
    /// exist after this runs, so the page needs Start before items can be shown.
    /// </summary>
    protected virtual void Start()
    {
        gameManager = GameManager.Instance;
        assetGameManager = AssetGameManager.Instance;
        lobbyManager = LobbyManager.Instance;
        viewerManager = FindObjectOfType<ViewerManager>();
        gamePlayManager = FindObjectOfType<GamePlayManager>();
        CreateShopList();
        GetShowList(0);



        if (topMenu_Arrow.Length > 0)
        {
            foreach (Image _a in topMenu_Arrow)
            {
                _a.enabled = false;
            }
        }

        // Arrow 0 is selected but left hidden until a tab opens and enables it.
        currentSortArrow = topMenu_Arrow[0];
        Sort(SortType.MinFirst);
    }


    /// <summary>
    /// Records the order and flips the arrow vertically for descending. It sorts the shown list in
    /// place and then redraws the scroller cells. When currencies differ, a Diamon item on the left
    /// side sorts after the other item. Same-currency items sort by price, with ties broken by
    /// ascending itemID.
    /// </summary>
    private void Sort(SortType _type)
    {
        currentSortType = _type;
        switch (_type)
        {
            case SortType.MinFirst:
                {
                    currentSortArrow.transform.localScale = new Vector3(1, 1, 1);
                    // For example, Coin 50, Diamon 10 and Coin 20 in ascending order give Coin 20,
                    // Coin 50, Diamon 10.
                    currentShowList.Sort(delegate (ShopItemData a, ShopItemData b)
                        {
                            if (a.price_Type != b.price_Type)
                            {
                                if (a.price_Type == CurrencyType.Diamon)
                                    return 1;
                                else
                                    return -1;
                            }

                            int loopResult = a.price.CompareTo(b.price);
                            if (loopResult != 0)
                            {
                                return loopResult;
                            }

                            //AFTER THIS PART IS SAME!
                            return a.itemID.CompareTo(b.itemID);
                        });
                    break;
                }
            case SortType.MaxFirst:
                {
                    currentSortArrow.transform.localScale = new Vector3(1, -1, 1);
                    // The descending order reverses only the price within a currency: Coin 50,
                    // Coin 20, Diamon 10. The currency grouping and the itemID tie-break stay the
                    // same.
                    currentShowList.Sort(delegate (ShopItemData a, ShopItemData b)
                    {
                        if (a.price_Type != b.price_Type)
                        {
                            if (a.price_Type == CurrencyType.Diamon)
                                return 1;
                            else
                                return -1;
                        }


                        int loopResult = b.price.CompareTo(a.price);
                        if (loopResult != 0)
                        {
                            return loopResult;
                        }

                        //AFTER THIS PART IS SAME!
                        return a.itemID.CompareTo(b.itemID);
                    });
                    break;
                }
        }
        uiShopScroller.RefreshCells();
    }
}

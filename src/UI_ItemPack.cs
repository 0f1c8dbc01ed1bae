using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemPack : UI_Page_BasicAnimation<UI_ItemPack>
{
    #region Class Variable
    #region UI Object Setting
    [Space(5)]
    [Header("UI Object Reference")]
    [SerializeField]
    private Transform packList_Parent;
    [SerializeField]
    private RectTransform packList_RectTransform;

    [Space(5)]
    [SerializeField]
    private Image packList_UpArrow;
    [SerializeField]
    private Image packList_DownArrow;

    [Space(5)]
    [SerializeField]
    private UI_ItemPack_ItemList_Item[] ui_ItemList_ItemScript;

    [Space(5)]
    [SerializeField]
    private RectTransform ui_BuyPrefix;
    [SerializeField]
    private Image ui_BuyCurrencyIcon;
    [SerializeField]
    private Text ui_BuyPrice;
    #endregion

    #region Class Object
    /// <summary>
    /// Store the DynamicDataPack that need to show as a shop data temporary
    /// </summary>
    private List<ShopItemData> dynamic_PackShopData = new List<ShopItemData>();
    /// <summary>
    /// The class that store all of need data of the LobbyManager
    /// </summary>
    private LobbyManager lobbyManager;
    #endregion

    #region Page Settings
    [Space(-5)]
    [Header("Page Setting")]
    [SerializeField]
    private GameObject pack_prefab;

    [Space(5)]
    public Sprite setting_PackPanel_Select;
    public Sprite setting_PackPanel_Deselect;

    [Space(5)]
    [SerializeField]
    private Sprite currency_chip_sprite;
    [SerializeField]
    private Sprite currency_diamon_sprite;
    #endregion

    #region In-Game Class Variable
    private List<ItempackBO> packsData;
    private List<ItemBO> shopItems;

    private List<UI_ItemPack_Item> ui_Packs = new List<UI_ItemPack_Item>();
    private UI_ItemPack_Item currentPacks;

    private int currentPopUpPackID;
    private int currentWaitItemID;
    #endregion
    #endregion

    #region Callback Variable
    private int CallBack_CallBack_BuyItem_ID;
    #endregion

    #region Store Variable
    private Coroutine waitingCoroutine;
    #endregion

    #region Analytic Variable
    private FirebaseAnalyticPackage temp_analyticPackage = new FirebaseAnalyticPackage();
    #endregion

    #region Class Method
    #region Behaviour
    /// <summary>
    /// This method is used to Handle the Buy Item request
    /// </summary>
    /// <param name="itemID">the id of the wanted item</param>
    public void BuyItem(int itemID)
    {
        // Only one buy request is tracked at a time; a new request stops the previous wait so its
        // timeout no longer fires for the older purchase.
        if (waitingCoroutine != null)
        {
            StopCoroutine(waitingCoroutine);
        }

        waitingCoroutine = StartCoroutine(Internal_BuyItem(itemID));
    }

    /// <summary>
    /// This method is used to scroll to the wanted item
    /// </summary>
    /// <param name="itemID"></param>
    public void GoToItem(int itemID)
    {
        OpenPage();

        // Every child under the list parent is expected to carry a UI_ItemPack_Item component,
        // otherwise the lookup below throws.
        int childCount = packList_Parent.childCount;
        UI_ItemPack_Item childUnitScript = null;
        for (int i = 0; i < childCount; i++)
        {
            childUnitScript = packList_Parent.GetChild(i).GetComponent<UI_ItemPack_Item>();
            // The id is matched against the pack's position in the generated list, not against a
            // shop item id.
            if (childUnitScript.packDataOrder == itemID)
            {
                ItemPack_Click(childUnitScript);
                // The list content is moved up by the child's own y offset, so a child at y = -300
                // scrolls the content to y = 300 and brings it to the top.
                packList_RectTransform.anchoredPosition = new Vector2(packList_RectTransform.anchoredPosition.x, -1f * ((RectTransform)childUnitScript.transform).anchoredPosition.y);
            }
        }
    }
    #endregion

    /// <summary>
    /// This method is used to init the class
    /// </summary>
    private void Start()
    {
        lobbyManager = LobbyManager.GetInstance();
        packsData = lobbyManager.GM.Itempacks;
        shopItems = lobbyManager.GM.Shop;
    }

    /// <summary>
    /// Access Method for the UI Button to Open UI_Page
    /// </summary>
    public void OpenButton_Click() { OpenPage(); }
    /// <summary>
    /// Access Method for the UI Button to Close the UI_Page
    /// </summary>
    public void CloseButton_Click() { ClosePage(); }

    /// <summary>
    /// Access Method for the UI Button to change the Selected Pack
    /// </summary>
    /// <param name="_pack"></param>
    public void ItemPack_Click(UI_ItemPack_Item _pack)
    {
        SetCurrentPack(_pack);
    }
    /// <summary>
    /// Access Method for the UI Button to trigger the buy method
    /// </summary>
    public void ItemPack_BuyButton_Click()
    {
        Sprite currencyType = null;
        // The pack's order indexes the shop data, so both lists must stay in the same order that
        // GeneratePackList built them in.
        ShopItemData temp_PackShopData = dynamic_PackShopData[currentPacks.packDataOrder];
        string itemName = temp_PackShopData.itemName;

        switch (temp_PackShopData.price_Type)
        {
            case CurrencyType.Diamon:
                currencyType = currency_diamon_sprite;
                break;
            case CurrencyType.Coin:
                currencyType = currency_chip_sprite;
                break;
        }

        UI_PopupConfirm.OpenMoneyConfirm(TextManager.GetText("buyconfirm"), itemName, currencyType, temp_PackShopData.price, PopupConfirmCallBack);
        // The id is stored after the popup opens; the confirm callback reads it later to know
        // which item to buy.
        currentPopUpPackID = temp_PackShopData.itemID;
    }

    /// <summary>
    /// This method is used to handle the Animation of the Arrow UI
    /// </summary>
    /// <param name="_position"></param>
    public void ItemList_Scroll_ValueChange(Vector2 _position)
    {
        float temp_yPosition = _position.y;

        // With four packs or fewer the list is taken to fit on screen, so both arrows stay hidden
        // whatever the scroll position is.
        if (ui_Packs.Count <= 4)
        {
            packList_UpArrow.enabled = false;
            packList_DownArrow.enabled = false;

            return;
        }

        // The normalized scroll y is 1 at the top and 0 at the bottom; the 0.1 margins at each end
        // keep the arrows from flickering near the edges.
        if (temp_yPosition < 0.9f)
        {
            packList_UpArrow.enabled = true;
        }
        else
        {
            packList_UpArrow.enabled = false;
        }

        if (temp_yPosition > 0.1f)
        {
            packList_DownArrow.enabled = true;
        }
        else
        {
            packList_DownArrow.enabled = false;
        }
    }

    private int PopupConfirmCallBack()
    {
        BuyItem(currentPopUpPackID);

        // The popup expects an int result; this callback always returns 1.
        return 1;
    }

    /// <summary>
    /// This couroutine is used to handle the buy request
    /// </summary>
    /// <param name="itemID">The id of the wanted packs</param>
    private IEnumerator Internal_BuyItem(int itemID)
    {
        float currentTime = 0;

        lobbyManager.RequestBuyItem(itemID);

        // The request is given 10 seconds. The loading page only appears after the first second,
        // so quick replies never flash it, and OpenPage is called again on every later frame.
        while (currentTime < 10f)
        {
            if (currentTime > 1f)
            {
                UI_LoadingPage.OpenPage(false);
            }

            currentTime += Time.deltaTime;

            yield return null;
        }

        if (UI_LoadingPage.isOpen)
        {
            UI_LoadingPage.ClosePage();
        }

        // Reaching this point means no reply came within the 10 seconds; a reply stops the
        // coroutine before it gets here.
        lobbyManager.OnLeaveTimeout();
    }
    #endregion

    #region CallBack Method
    /// <summary>
    /// This method is used to handle the callback method
    /// </summary>
    /// <param name="id">the result id</param>
    public void CallBack_BuyItem(int id)
    {
        if (waitingCoroutine != null)
        {
            StopCoroutine(waitingCoroutine);
        }
        else
        {
            // A reply that arrives with no tracked request is ignored, and so is a second reply
            // for the same request. The reference is never cleared, though, so this only holds
            // until the first request has been made.
            return;
        }

        if (UI_LoadingPage.isOpen)
        {
            // When the loading page is showing, the result popup waits until it has finished
            // closing, so the two pages do not overlap.
            CallBack_CallBack_BuyItem_CloseLoading(id);
        }
        else
        {
            CallBack_CallBack_BuyItem_Call(id);
        }

        lobbyManager.RefreshLobbyUI();
    }
    private void CallBack_CallBack_BuyItem_Call(int id)
    {
        // The id is kept in a field because the close-loading callback takes no arguments.
        CallBack_CallBack_BuyItem_ID = id;
        CallBack_CallBack_BuyItem_CallBack();
    }
    private void CallBack_CallBack_BuyItem_CloseLoading(int id)
    {
        CallBack_CallBack_BuyItem_ID = id;
        UI_LoadingPage.ClosePage(CallBack_CallBack_BuyItem_CallBack);
    }

    private void CallBack_CallBack_BuyItem_CallBack()
    {
        switch (CallBack_CallBack_BuyItem_ID)
        {
            // Result codes: 1 means not enough chips, 2 means not enough diamonds, 3 means
            // success. Any other code shows nothing.
            case 1:
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_CHIP_MSG"), null);
                break;
            case 2:
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_DIAMOND_MSG"), null);
                break;
            case 3:
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy");

                UI_PopupResultPage.OpenTextResult(TextManager.GetText("transaction_success"), null);

                //Save to analytic
                if(FirebaseManager.Instance.IsInitialized)
                {
                    temp_analyticPackage.ClearPackage();
                    temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_item_purchase);
                    // The logged data comes from the pack selected at the time the reply arrives,
                    // which is not always the pack that was bought.
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_id, dynamic_PackShopData[currentPacks.packDataOrder].itemID.ToString());
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_name, dynamic_PackShopData[currentPacks.packDataOrder].itemName);
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_type, dynamic_PackShopData[currentPacks.packDataOrder].itemType.ToString());
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_price, dynamic_PackShopData[currentPacks.packDataOrder].price.ToString());
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_game_currency, dynamic_PackShopData[currentPacks.packDataOrder].price_Type.ToString());
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_quanity, dynamic_PackShopData[currentPacks.packDataOrder].amount.ToString());
                    temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_item_discount, dynamic_PackShopData[currentPacks.packDataOrder].discount.ToString());
                    FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
                }
                break;
        }
    }
    #endregion

    #region Internal_Method
    protected override void Internal_OpenPage()
    {
        base.Internal_OpenPage();

        //Refresh UI
        GeneratePackList();
    }

    /// <summary>
    /// This method is used to clear all of current pack 
    /// And generated a new pack list
    /// </summary>
    private void GeneratePackList()
    {
        //Clear all of current Packs
        for (int i = 0; i < ui_Packs.Count; i++)
        {
            // Every open rebuilds the list from scratch, so the pack objects from the last open
            // are destroyed first.
            Destroy(ui_Packs[i].gameObject);
        }

        ui_Packs.Clear();
        dynamic_PackShopData.Clear();

        ShopItemData temp_Data = null;
        //Generated a new pack
        for (int i = 0; i < packsData.Count; i++)
        {
            UI_ItemPack_Item temp_ui_Pack = Instantiate(pack_prefab, packList_Parent, false).GetComponent<UI_ItemPack_Item>();

            ui_Packs.Add(temp_ui_Pack);
            temp_Data = null;

            //Store the Pack data
            for (int j = 0; j < shopItems.Count; j++)
            {
                // Only the first shop item whose id matches the pack id is used.
                if (shopItems[j].item_id == packsData[i].pack_id)
                {
                    temp_Data = new ShopItemData(shopItems[j]);

                    dynamic_PackShopData.Add(temp_Data);

                    break;
                }
            }
            if (temp_Data == null)
            {
                dynamic_PackShopData.Add(null);
                ui_Packs.Remove(temp_ui_Pack);
                Destroy(temp_ui_Pack.gameObject);
                continue;
            }
                // A pack with no matching shop item is not shown; its null entry keeps later orders
                // lined up with the shop data. The description is parsed as a date and throws if it
                // is not one.
                temp_ui_Pack.SetData(i, temp_Data.itemName, DateTime.Parse(temp_Data.description).ToShortDateString());

            // Get the First Pack as a Default Select Pack
            if (ui_Packs.Count == 1)
            {
                // The first pack becomes the default selection, so the item list and price always
                // show a pack after opening. When currentPacks already points at that same object
                // nothing changes.
                SetCurrentPack(temp_ui_Pack);
            }
            else
            {
                temp_ui_Pack.SetSelect(false);
            }
        }
    }

    /// <summary>
    /// This method is used to clear current iem list
    /// And generate a new item list
    /// </summary>
    private void GeneratePackItemList()
    {
        List<ItemBO> temp_ItemList = packsData[currentPacks.packDataOrder].itemBOList;
        InventoryItemData temp_Data = null;

        // The display has six fixed slots; items past the sixth are not shown, and unused slots
        // are hidden.
        for (int i = 0; i < 6; i++)
        {
            if (temp_ItemList.Count > i) // In this case, the amount of item in the pack may not be as many as 6. So, this line is use to check
            {
                switch (Internal_GetItemType(temp_ItemList[i].type))
                {
                    case ItemType.Chip:
                        // A chip reward is shown using the GChip type, not Chip.
                        temp_Data = new InventoryItemData(ItemType.GChip, temp_ItemList[i].amount);
                        break;
                    case ItemType.Diamon:
                        temp_Data = new InventoryItemData(ItemType.Diamon, temp_ItemList[i].amount);
                        break;
                    default:

                        // Any other item is looked up in the shop list by id. With no match, the
                        // slot is hidden.
                        temp_Data = null;
                        for (int j = 0; j < shopItems.Count; j++)
                        {
                            if (shopItems[j].item_id == temp_ItemList[i].item_id)
                            {
                                temp_Data = new InventoryItemData(shopItems[j]);

                                break;
                            }
                        }

                        break;
                }

                if (temp_Data == null)
                {
                    ui_ItemList_ItemScript[i].SetActive(false);
                    continue;
                }

                ui_ItemList_ItemScript[i].SetActive(true);
                ui_ItemList_ItemScript[i].SetData(temp_Data.itemName, temp_Data.amount, temp_Data.itemSprite, temp_Data.description);
            }
            else
            {
                ui_ItemList_ItemScript[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// This method is used to set the current pack
    /// Use to generate a item in the pack
    /// </summary>
    /// <param name="_pack"></param>
    private void SetCurrentPack(UI_ItemPack_Item _pack)
    {
        //Check if the _pack is the same
        if (_pack == currentPacks) { return; }

        //Tell the current pack and the wanted pack to paly the deselect and select animation 
        if (currentPacks != null) { currentPacks.SetSelect(false); }
        currentPacks = _pack; currentPacks.SetSelect(true);

        //Update
        GeneratePackItemList();

        ui_BuyPrice.text = FENRARIXHelper.ConvertCurrency(dynamic_PackShopData[_pack.packDataOrder].price);

        switch (dynamic_PackShopData[_pack.packDataOrder].price_Type)
        {
            case CurrencyType.Coin:
                ui_BuyCurrencyIcon.sprite = currency_chip_sprite;
                break;
            case CurrencyType.Diamon:
                ui_BuyCurrencyIcon.sprite = currency_diamon_sprite;
                break;
        }

        // The price text is set before the prefix is aligned, because the alignment depends on the
        // new text.
        FENRARIXHelper.AlignCenter(ui_BuyPrefix, ui_BuyPrice);
    }
    #endregion

    #region Static Internal_Method
    /// <summary>
    /// Convert the String type into the CurrencyType enum
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private CurrencyType Internal_GetCurrencyType(string _type)
    {
        // Any value other than "CHIP" counts as diamonds.
        if (_type == "CHIP") { return CurrencyType.Coin; }
        else { return CurrencyType.Diamon; }
    }

    /// <summary>
    /// Convert the string type into the ItemType enum
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private ItemType Internal_GetItemType(string _type)
    {
        switch (_type)
        {
            case "ITEM":
                return ItemType.None;
            // "GOLD" maps to the diamond type.
            case "GOLD":
                return ItemType.Diamon;
            case "CHIP":
                return ItemType.Chip;
        }

        return ItemType.None;
    }
    #endregion
}

/// <summary>
/// This method is used as the Unity Prefabs.
/// Store the data, the UI Object and the method for the Item Packs
/// </summary>
public class UI_ItemPack_Item : MonoBehaviour
{
    [SerializeField]
    private Image ui_Panel;

    [SerializeField]
    private Text ui_PackName;
    [SerializeField]
    private Text ui_ExpireDate;

    [SerializeField]
    private GameObject ui_ShowOnActiveObject;

    private UI_ItemPack _script_UI_ItemPack;
    private UI_ItemPack script_UI_ItemPack
    {
        get
        {
            // The page singleton is looked up lazily the first time it is needed, then cached.
            if (_script_UI_ItemPack == null)
            {
                _script_UI_ItemPack = UI_Page<UI_ItemPack>.instance;
            }

            return _script_UI_ItemPack;
        }
    }

    [HideInInspector]
    public int packDataOrder;

    /// <summary>
    /// This method is used to use to setup the Item pack data as an Item Pack display object
    /// </summary>
    /// <param name="_packName"></param>
    /// <param name="_expireDate"></param>
    public void SetData(int _order, string _itemName, string _expireDate)
    {
        packDataOrder = _order;
        ui_PackName.text = _itemName;
        ui_ExpireDate.text = TextManager.GetText("expire") + " " + _expireDate;
    }

    /// <summary>
    /// This method is used to Set the Selected state of the Item Pack display Object
    /// </summary>
    /// <param name="_status"></param>
    public void SetSelect(bool _status)
    {
        ui_ShowOnActiveObject.gameObject.SetActive(_status);

        if (_status)
        {
            ui_Panel.sprite = script_UI_ItemPack.setting_PackPanel_Select;
            ui_PackName.color = Color.white;
            ui_ExpireDate.color = Color.red;
        }
        else
        {
            ui_Panel.sprite = script_UI_ItemPack.setting_PackPanel_Deselect;
            ui_PackName.color = FENRARIXUtilityValue.DimColor;
            // Multiplying red by the dim color keeps the expiry text red but darker.
            ui_ExpireDate.color = Color.red * FENRARIXUtilityValue.DimColor;
        }
    }

    /// <summary>
    /// Access Method for the UI Button to trigger the item click method
    /// </summary>
    public void Item_Click()
    {
        UI_Page<UI_ItemPack>.instance.ItemPack_Click(this);
    }
}

/// <summary>
/// This method is used as the Unity Prefabs.
/// Store the data, the UI Object and the method for the item Prefabs
/// </summary>
public class UI_ItemPack_ItemList_Item : MonoBehaviour
{
    [SerializeField]
    private Image ui_IconImage;

    [SerializeField]
    private Text ui_NameText;
    [SerializeField]
    private Text ui_AmountText;

    [SerializeField]
    private Animation ui_Animation;

    private string itemName;
    private int itemAmount;
    private Sprite itemIcon;
    private string itemDescription;

    /// <summary>
    /// This method is used to handle the active deactive state
    /// </summary>
    /// <param name="_status"></param>
    public void SetActive(bool _status)
    {
        // Stop followed by Play restarts the animation from the beginning each time the slot is
        // refreshed.
        ui_Animation.Stop();
        ui_Animation.Play();

        // The active state is only set when it actually changes.
        if (gameObject.activeSelf != _status) { gameObject.SetActive(_status); }
    }

    /// <summary>
    /// This method is used to setup the item as an item display object
    /// </summary>
    /// <param name="_itemName"></param>
    /// <param name="_itemAmount"></param>
    /// <param name="_itemIcon"></param>
    /// <param name="_itemDescription"></param>
    public void SetData(string _itemName, int _itemAmount, Sprite _itemIcon, string _itemDescription)
    {
        itemName = _itemName;
        itemAmount = _itemAmount;
        itemIcon = _itemIcon;
        itemDescription = _itemDescription;

        ui_IconImage.sprite = _itemIcon;
        ui_NameText.text = _itemName;

        // An amount below 2 hides the count, so a single item shows no "1".
        if(_itemAmount < 2)
        {
            ui_AmountText.enabled = false;
        }
        else
        {
            ui_AmountText.enabled = true;
            ui_AmountText.text = FENRARIXHelper.ConvertCurrency(_itemAmount);
        }
    }

    /// <summary>
    /// Access Method for the UI Button to trigger the item onclick method
    /// </summary>
    public void Item_OnClick()
    {
        UI_Description.OpenDescription(itemName, itemIcon, itemDescription, itemAmount);
    }
}

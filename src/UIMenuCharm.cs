/*
 * Shows a scrolling list of charms built from shop and inventory data, and sends buy, equip and
 * unequip requests through CharmManager. SetData orders the list in groups. For the local player,
 * owned charms come first; then, for any player, the available charms priced in chips, then those
 * priced in gold, each group sorted by price. Buying takes several calls. SetBuyItem stores the
 * item and prepares the message, the price and the currency icon. OpenBuyPopup then shows a
 * confirmation whose callback runs SendRequestCharm, which checks the player's balance before
 * sending. CharmItemClick raises IsSelectingCharmItem for 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIMenuCharm : LoopVerticalScrollRect
{
    [Header("Page Setting")] 
    [SerializeField] private Canvas canvas;
    [SerializeField] private GraphicRaycaster raycaster;
    [Header("Sprite")]
    public Sprite chipSprite;
    public Sprite diamondSprite;
    [Header("Game Object")]
    //Example
    public GameObject arrow_upward_icon;    //รูปลูกศร
    public GameObject arrow_downward_icon;  //รูปลูกศร
    public GameObject buyPopup;
    public GameObject chip_icon;
    public GameObject diamond_icon;
    public Text detail_txt;
    public Text price_txt;

    /// <summary>
    /// Recipient id passed to SendBuyCharm.
    /// </summary>
    private int uid = 0;
    private string description;
    private int price = 0;
    /// <summary>
    /// Replaced in SetData. Its isMe flag decides how the list is built and which buy message is
    /// shown.
    /// </summary>
    private PlayerData playerData = new PlayerData();
    private List<ItemBO> itemBOList = new List<ItemBO>();
    private int currentEquipedCharm = -1;
    private int remainPerPage = 8;
    private Hashtable temp_hashTable = new Hashtable();

    private CharmManager charmManager;

    /// <summary>
    /// True for 0.1 seconds after each CharmItemClick.
    /// </summary>
    public bool IsSelectingCharmItem { get { return isSelectingCharmItem; } }

    protected override void Start()
    {
        base.Start();
        if (charmManager == null)
        {
            charmManager = FindObjectOfType<CharmManager>();
        }

        buyPopup.SetActive(false);
        onValueChanged.AddListener(OnValueChange);
    }

    public void OnValueChange(Vector2 distance)
    {//Example value change
        // Uses the same arrow rules as the action menu: more than 8 items switches to index-based
        // tracking, and the final vertical-position block sets both arrows on every call.
        if (totalCount > remainPerPage)
        {
            #region Arrow up
            if (arrow_upward_icon.activeSelf)
            {
                if (itemTypeStart == 0 && horizontalNormalizedPosition <= .1f)
                {//hide
                    arrow_upward_icon.SetActive(false);
                }
            }
            else
            {
                if (itemTypeStart != 0 || horizontalNormalizedPosition > 0.1f)
                {//show
                    arrow_upward_icon.SetActive(true);
                }
            }
            #endregion

            #region Arrow down
            if (arrow_downward_icon.activeSelf)
            {
                if (itemTypeEnd == totalCount && horizontalNormalizedPosition >= .9f)
                {//hide
                    arrow_downward_icon.SetActive(false);
                }
            }
            else
            {
                if (itemTypeEnd != totalCount || horizontalNormalizedPosition < .9f)
                {//show
                    arrow_downward_icon.SetActive(true);
                }
            }
            #endregion
        }
        else
        {
            if (arrow_downward_icon.activeSelf)
            {
                arrow_downward_icon.SetActive(false);
            }
            if (arrow_downward_icon.activeSelf)
            {
                arrow_downward_icon.SetActive(false);
            }
        }

        //Old
        if (normalizedPosition.y > .1f)
        {//hide
            arrow_upward_icon.SetActive(true);
        }
        else
        {
            arrow_upward_icon.SetActive(false);
        }
        if (normalizedPosition.y > 1f)
        {//hide
            arrow_downward_icon.SetActive(false);
        }
        else
        {
            arrow_downward_icon.SetActive(true); //show
        }
    }

    /// <summary>
    /// Rebuilds itemBOList in display order, sets totalCount and refills the cells from the top.
    /// handle_type is written onto the inventory and shop objects themselves, not onto copies.
    /// </summary>
    public void SetData(int uid, PlayerData playerData, List<ItemBO> shop, List<ItemBO> inventory)
    {
        List<ItemBO> haveList = new List<ItemBO>();
        List<ItemBO> noHaveList = new List<ItemBO>();
        List<ItemBO> chipList = new List<ItemBO>();
        List<ItemBO> goldList = new List<ItemBO>();
        ItemBO itemBO = new ItemBO();
        bool isHaveCharm = false;

        this.uid = uid;
        this.itemBOList = new List<ItemBO>();
        this.playerData = playerData;

        if (playerData.isMe)
        {
            // Only the local player's list marks owned charms. Every shop charm is matched against
            // the inventory, and charms with no match go on to the unowned groups.
            foreach (ItemBO ios in shop)
            {
                if (ios.type == "CHARM")
                {
                    isHaveCharm = false;
                    foreach (ItemBO inv in inventory)
                    {
                        if (inv.type == "CHARM")
                        {
                            // The first inventory charm with the same item_id wins, and break
                            // stops the search. Duplicate inventory entries therefore add the
                            // charm once. The inventory object, not the shop one, goes into the
                            // list.
                            if (inv.item_id == ios.item_id)
                            {
                                itemBO = inv;
                                itemBO.handle_type = "HAVE_INVENTORY";
                                haveList.Add(itemBO);
                                isHaveCharm = true;
                                break;
                            }
                        }
                    }
                    if (!isHaveCharm)
                    {
                        noHaveList.Add(ios);
                    }
                }
            }

            #region Sort list by price 
            // Sorts owned charms by price, lowest first. List.Sort is not stable, so charms with
            // equal prices may come out in either order.
            haveList.Sort(delegate (ItemBO x, ItemBO y) {
                return x.price.CompareTo(y.price);
            });
            foreach (ItemBO have in haveList)
            {
                itemBOList.Add(have);
            }
            #endregion
        }
        else
        {
            // Another player sees every shop item as not owned. This list is the shop list itself,
            // so the handle_type writes below change the shop's items.
            noHaveList = shop;
        }

        foreach (ItemBO noHave in noHaveList)
        {
            if (noHave.type == "CHARM")
            {
                // Unavailable charms are left out. Charms whose price_type is neither "CHIP" nor
                // "GOLD" are also dropped, because neither branch below takes them.
                if (!noHave.is_available)
                {
                    continue;
                }

                if (noHave.price_type == "CHIP")
                {
                    noHave.handle_type = "CHIP";
                    chipList.Add(noHave);
                }
                else if (noHave.price_type == "GOLD")
                {
                    noHave.handle_type = "GOLD";
                    goldList.Add(noHave);
                }
            }
        }
        #region Sort list by price 
        chipList.Sort(delegate (ItemBO x, ItemBO y) {
            return x.price.CompareTo(y.price);
        });
        goldList.Sort(delegate (ItemBO x, ItemBO y) {
            return x.price.CompareTo(y.price);
        });
        // Chip charms come before gold charms whatever their prices. For example, chip 50, gold 5
        // and chip 10 end up as chip 10, chip 50, gold 5.
        foreach (ItemBO noHaveChip in chipList)
        {
            itemBOList.Add(noHaveChip);
        }
        foreach (ItemBO nohaveGold in goldList)
        {
            itemBOList.Add(nohaveGold);
        }
        #endregion

        // Refresh restarts the cells at item 0, so the list shows from the top after new data
        // arrives.
        totalCount = this.itemBOList.Count;
        Refresh();
    }

    public void Refresh()
    {
        RefillCells(0);
    }

    #region override
    protected override void OnShowScrollView(Transform go, int index)
    {
        base.OnShowScrollView(go, index);

        // Skips binding for any index past the list.
        if (index < itemBOList.Count)
        {
            go.GetComponent<UICharm>().SetData(playerData, itemBOList[index]);
        }
    }
    #endregion

    public void Open()
    {
        canvas.enabled = true;
        raycaster.enabled = true;
    }

    public void Close()
    {
        canvas.enabled = false;
        raycaster.enabled = false;
    }

    private bool isSelectingCharmItem = false;

    /// <summary>
    /// Each call starts its own coroutine, which sets the flag and clears it after the shared 0.1
    /// second wait.
    /// </summary>
    public void CharmItemClick()
    {
        StartCoroutine(CooldownCharmItemClick());
    }

    /// <summary>
    /// One WaitForSeconds instance is reused by every run of the cooldown.
    /// </summary>
    WaitForSeconds selectionCooldown = new WaitForSeconds(0.1f);
    IEnumerator CooldownCharmItemClick()
    {
        isSelectingCharmItem = true;

        yield return selectionCooldown;

        isSelectingCharmItem = false;
    }


    #region - Buy Charm -
    private ItemBO m_buyItemBO;
    /// <summary>
    /// Must run before OpenBuyPopup, which reads the stored item, description and price. The
    /// message names the other player only when the buyer is not buying for themselves.
    /// </summary>
    public void SetBuyItem(ItemBO itemBO)
    {
        m_buyItemBO = itemBO;

        if (playerData.isMe)
        {
            description = TextManager.GetText("BUY_CHARM_FOR_ME_MSG", itemBO.description, string.Empty, string.Empty);
        }
        else
        {
            description = TextManager.GetText("BUY_CHARM_FOR_PLAYER_MSG", itemBO.description, playerData.name, string.Empty);
        }
        
        // Integer math truncates the result. For example, price 250 with discount 15 gives 250 ×
        // 85 = 21250, and 21250 / 100 = 212.
        price = (itemBO.price * (100 - itemBO.discount)) / 100;

        // Any price type other than "CHIP" shows the diamond icon.
        if (itemBO.price_type == "CHIP")
        {
            chip_icon.gameObject.SetActive(true);
            diamond_icon.gameObject.SetActive(false);
        }
        else
        {
            chip_icon.gameObject.SetActive(false);
            diamond_icon.gameObject.SetActive(true);
        }
    }

    public void OpenBuyPopup()
    {
        Sprite sprite;

        if (m_buyItemBO.price_type == "CHIP")
            sprite = chipSprite;
        else
            sprite = diamondSprite;

        // Confirming runs OnCallbackConfirm, which sends the purchase. The price shown is the
        // discounted value from SetBuyItem.
        UI_PopupConfirm.OpenMoneyConfirm(description, sprite, price, OnCallbackConfirm, null);

    }

    private int OnCallbackConfirm()
    {
        SendRequestCharm();
        return 1;
    }

    /// <summary>
    /// Does nothing when no item is stored. The price is computed again from the stored item. Chip
    /// prices are checked against currentChip and gold prices against current_diamond, and a
    /// balance equal to the price is enough. Any other price type sends nothing.
    /// </summary>
    public void SendRequestCharm()
    {
        if (m_buyItemBO != null)
        {
            price = (m_buyItemBO.price * (100 - m_buyItemBO.discount)) / 100;

            if (m_buyItemBO.price_type == "CHIP")
            {
                if (GameManager.Instance.Me.currentChip >= price)
                {
                    FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy");
                    charmManager.SendBuyCharm(m_buyItemBO, uid);
                }
                else
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_CHIP_MSG", string.Empty, string.Empty, string.Empty),
                        null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                }
            }
            else if (m_buyItemBO.price_type == "GOLD")
            {
                if (GameManager.Instance.Me.current_diamond >= price)
                {
                    FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy");
                    charmManager.SendBuyCharm(m_buyItemBO, uid);
                }
                else
                {
                    UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_DIAMOND_MSG", string.Empty, string.Empty, string.Empty),
                        null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                }
            }
        }
    }
    #endregion

    #region  - Equip / Unequip -
    

    /// <summary>
    /// Forwards straight to CharmManager with no local checks.
    /// </summary>
    public void SendRequestEquipCharm(int item_id)
    {
        charmManager.SendEquipCharm(item_id);
    }

    public void SendRequestUnequipCharm()
    {
        charmManager.SendUnequipCharm();
    }

    #endregion
}

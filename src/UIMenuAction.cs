/*
 * Shows a scrolling list of throw actions and sends the one the player picks as a gift. SetData
 * keeps only the items whose type is "ACTION" and sets totalCount. The base loop scroll rect then
 * calls OnShowScrollView for each cell it shows, which binds that cell to the target uid and
 * remembers it so that CloseAmountPopup can later reach its popup. SetSendGiftAction must run
 * before SendRequest, because SendRequest reads the item it stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIMenuAction : LoopVerticalScrollRect
{
    [Header("Page Setting")] 
    [SerializeField] private Canvas canvas;
    [SerializeField] private GraphicRaycaster raycaster;
    [Space(10)]
    //Example
    public GameObject arrow_upward_icon;    //รูปลูกศร
    public GameObject arrow_downward_icon;  //รูปลูกศร
    public GameObject wall_close_area_btn;

    /// <summary>
    /// Target id, passed to every cell and to SendGiftAction. It is replaced on each SetData call.
    /// </summary>
    private int uid = 0;
    private int amount = 1;
    private List<ItemBO> itemBOList = new List<ItemBO>();
    private ItemBO player_itemBO;
    private int player_gift_amount = 0;

    private ThrowActionManager throwActionManager;

    /// <summary>
    /// Cells that have been bound since the last SetData. Contains checks keep a reused cell from
    /// being added twice.
    /// </summary>
    private List<UIThrowAction> uiThrowActionList = new List<UIThrowAction>();
    /// <summary>
    /// Arrow tracking in OnValueChange uses the index-based rules only when there are more than
    /// this many items.
    /// </summary>
    private int remainPerPage = 8;


    protected override void Start()
    {
        base.Start();
        DisableWallClose();

        // Looks up a ThrowActionManager in the scene once. SendRequest depends on it being found.
        if (throwActionManager == null)
        {
            throwActionManager = FindObjectOfType<ThrowActionManager>();
        }

        onValueChanged.AddListener(OnValueChange);
    }

    public void OnValueChange(Vector2 distance)
    {//Example value change
        // With more than 8 items, the up arrow hides only when the first shown index is 0 and the
        // horizontal position is at most 0.1. For example, at start 0 and position 0.05 it hides;
        // at start 3 it shows.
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
                // The down arrow hides only when the last shown index equals totalCount (the cells
                // reach the end) and the horizontal position is at least 0.9.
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
            // Runs on every call after the branches above. A vertical position of 0.5 shows the up
            // arrow; 0.05 hides it.
            arrow_upward_icon.SetActive(true);
        }
        else
        {
            arrow_upward_icon.SetActive(false);
        }
        if (normalizedPosition.y > 1f)
        {//hide
            // A Unity ScrollRect reports a value above 1 only when the content is pulled past its
            // edge. At any other position this shows the down arrow.
            arrow_downward_icon.SetActive(false);
        }
        else
        {
            arrow_downward_icon.SetActive(true); //show
        }
    }

    /// <summary>
    /// Copies the matching items into a new list, so the caller's list is never changed. It clears
    /// the cell list because every cell is bound again from the new data.
    /// </summary>
    public void SetData(int uid, List<ItemBO> itemBOList)
    {
        this.uid = uid;
        this.uiThrowActionList.Clear();
        this.itemBOList = new List<ItemBO>();
        foreach (ItemBO itemBO in itemBOList)
        {
            if (itemBO.type == "ACTION")
            {
                this.itemBOList.Add(itemBO);
            }
        }

        // totalCount tells the base scroll rect how many cells to create.
        totalCount = this.itemBOList.Count;
        RefreshCells();
    }

    public void Refresh()
    {
        // Rebuilds the cells starting from item 0, then rebinds the visible ones through
        // OnShowScrollView.
        RefillCells(0);
        RefreshCells();
    }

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

    public void EnableWallClose()
    {
        wall_close_area_btn.SetActive(true);
    }

    public void DisableWallClose()
    {
        wall_close_area_btn.SetActive(false);
    }

    /// <summary>
    /// Reaches only cells recorded by OnShowScrollView since the last SetData.
    /// </summary>
    public void CloseAmountPopup()
    {
        foreach (UIThrowAction uiThrowAction in uiThrowActionList)
        {
            if (uiThrowAction.IsOpenPopup)
            {
                uiThrowAction.ClosePopup();
            }
        }
    }

    #region override
    protected override void OnShowScrollView(Transform go, int index) 
    {
        base.OnShowScrollView(go, index);

        // Skips binding for any index past the filtered list.
        if (index < itemBOList.Count)
        {
            UIThrowAction uiThrowAction = go.GetComponent<UIThrowAction>();
            uiThrowAction.SetData(uid, itemBOList[index]);
            
            if (!uiThrowActionList.Contains(uiThrowAction))
            {
                uiThrowActionList.Add(uiThrowAction);
            }
        }
    }
    #endregion

    /// <summary>
    /// Stores the item whose id SendRequest will send.
    /// </summary>
    public void SetSendGiftAction(ItemBO itemBO, Transform transform)
    {
        this.player_itemBO = itemBO;
    }

    /// <summary>
    /// Sends the stored item's id, the uid, the price and the quantity. SetSendGiftAction must have
    /// run first.
    /// </summary>
    public void SendRequest(int price, int qty)
    {
        this.player_gift_amount = qty;
        throwActionManager.SendGiftAction(player_itemBO.item_id, uid, price, player_gift_amount);
    }

    public void OnClickedCloseWall()
    {
        DisableWallClose();
        CloseAmountPopup();
    }
}

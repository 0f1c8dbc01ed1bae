/*
 * Shows a recycling vertical list of the gift items passed to SetData, binding each visible cell
 * to a UIGift and remembering every cell bound so its amount popup can be closed later. A
 * close-area button is hidden at Start; clicking it, or sending a gift, hides it and closes any
 * open popups. Gifts are sent through a VJGiftManager looked up in Start, so SetRequestGift
 * expects Start to have run.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMenuGift : LoopVerticalScrollRect
{
    public GameObject arrow_upward_icon;
    public GameObject arrow_downward_icon;

    public GameObject wall_close_area_btn;

    private int amount = 1;
    private int uid;
    private ItemBO player_itemBO;
    private int player_gift_amount;

    private List<ItemBO> itemBOList = new List<ItemBO>();
    private List<UIGift> uiGiftList = new List<UIGift>();
    
    private int current_value;

    public Vector2 anchor = new Vector2(0, 0);

    private VJGiftManager vjGiftManager;
    private ViewerManager viewerManager;

    protected override void Start() {
        base.Start();
        DisableWallClose();

        if (vjGiftManager == null) {
            vjGiftManager = FindObjectOfType<VJGiftManager>();
        }

        if (viewerManager == null) {
            viewerManager = FindObjectOfType<ViewerManager>();
        }
        onValueChanged.AddListener(OnValueChange);
    }

    void Update()
    {
    }

    public void SetData (int uid, List<ItemBO> itemBOList) {
        this.uid = uid;
        // A fresh list drops the previous items and leaves the caller's list untouched; only items
        // whose type is "GIFT" are kept.
        this.itemBOList = new List<ItemBO>();
        foreach (ItemBO itemBO in itemBOList) {
            if (itemBO.type == "GIFT") {
                this.itemBOList.Add(itemBO);
            }
        }

        // totalCount sets how many cells the loop scroll can show, so it must match the filtered
        // list before refreshing.
        totalCount = this.itemBOList.Count;
        RefreshCells();
    }

    public void SetRequestGift (ItemBO itemBO, int amount, Transform transform) {
        player_itemBO = itemBO;
        vjGiftManager.SendGiftAction(player_itemBO, amount);
        OnClickedCloseWall();
        
        // The viewer manager may not exist in the scene, so its notification is optional.
        if (viewerManager != null) {
            viewerManager.OnClickedCloseUIGift();
        }
    }

    public void OnValueChange (Vector2 distance) { // 가장 윗줄, 또는 가장 아랫줄인지 판별, 앞으로 가능한 ScrollRect 가 있고, 없고에 따라 화살표 on, off.
        // At y 0.5 both arrows show, at 0.05 only the downward one shows, and at 0.95 only the
        // upward one shows.
        if (normalizedPosition.y >= 0.1) {
            arrow_upward_icon.SetActive(true);
        } else {
            arrow_upward_icon.SetActive(false);
        }

        if (normalizedPosition.y >= 0.9) {
            arrow_downward_icon.SetActive(false);
        } else {
            arrow_downward_icon.SetActive(true);
        }
    }

    public void Refresh() {
        RefreshCells();  
    }

    public void Open () {
        this.gameObject.SetActive(true);
    }

    public void Close () {
        this.gameObject.SetActive(false);
    }

    public void EnableWallClose () {
        wall_close_area_btn.SetActive(true);
    }

    public void DisableWallClose () {
        wall_close_area_btn.SetActive(false);
    }

    public void CloseAmountPopup () {
        wall_close_area_btn.SetActive(false);
        foreach (UIGift uiGift in uiGiftList) {
            if (uiGift.IsOpenPopup) {
                uiGift.ClosePopup();
            }
        }
    }

    protected override void OnShowScrollView(Transform go, int index) {
        base.OnShowScrollView(go, index);
        // The guard skips cell indexes past the end of the filtered list.
        if (index < itemBOList.Count) {
            UIGift uiGift = go.GetComponent<UIGift>();
            uiGift.SetData(uid, itemBOList[index]);
            // Cells are reused while scrolling, so each cell object is stored once.
            if (!uiGiftList.Contains(uiGift)) {
                uiGiftList.Add(uiGift);
            }
        }
    }

    public void OnClickedCloseWall () {
        DisableWallClose();
        CloseAmountPopup();
    }

    public void OnClickedTestCenter() {
        SetDirty();
    }

}

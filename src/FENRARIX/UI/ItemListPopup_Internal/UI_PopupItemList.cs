/*
 * Shows a popup that lists items, each with an icon, a name and an amount, and resizes its panel
 * to fit them. Each static OpenPage overload fills the page instance through SetData and then
 * opens it. SetData first clears the previous rows and callback. It then instantiates one row
 * prefab per item under ui_parentRect and recomputes the panel height. The stored callback runs
 * when the close button is pressed, and it can keep the popup open by returning -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using FENRARIX.UI.ItemListPopup_Internal;

public class UI_PopupItemList : UI_Page_BasicAnimation<UI_PopupItemList>
{
    #region static method
    public static void OpenPage(Sprite _itemIcon,string _itemName,int _itemAmount,IntResultCallBackMethod _callBack = null)
    {
        instance.SetData(_itemIcon, _itemName, _itemAmount, _callBack);
        OpenPage();
    }
    public static void OpenPage(PopupItemList_ItemData[] _items, IntResultCallBackMethod _callBack = null)
    {
        instance.SetData(_items, _callBack);
        OpenPage();
    }
    public static void OpenPage(List<PopupItemList_ItemData> _items, IntResultCallBackMethod _callBack = null)
    {
        instance.SetData(_items, _callBack);
        OpenPage();
    }
    #endregion

    #region private function
    private void SetData(Sprite _itemIcon, string _itemName, int _itemAmount, IntResultCallBackMethod _callBack = null)
    {
        ClearData();

        // This is set after ClearData, which nulls the callback, so each opening keeps only the
        // callback passed to it.
        OnCloseButtonClick = _callBack;

        AddItem(_itemIcon,_itemName,_itemAmount);

        SetSize();
    }

    private void SetData(PopupItemList_ItemData[] _itemDatas, IntResultCallBackMethod _callBack = null)
    {
        ClearData();

        OnCloseButtonClick = _callBack;

        for (int i = 0; i < _itemDatas.Length; i++)
        {
            AddItem(_itemDatas[i].itemSprite,_itemDatas[i].itemName,_itemDatas[i].itemAmount);
        }

        SetSize();
    }

    private void SetData(List<PopupItemList_ItemData> _itemDatas, IntResultCallBackMethod _callBack = null)
    {
        ClearData();

        OnCloseButtonClick = _callBack;

        for (int i = 0; i < _itemDatas.Count; i++)
        {
            AddItem(_itemDatas[i].itemSprite, _itemDatas[i].itemName, _itemDatas[i].itemAmount);
        }

        SetSize();
    }


    private void AddItem(Sprite _itemIcon,string _itemName,int _itemAmount)
    {
        var item = Instantiate(setting_Item_prefab, ui_parentRect, false).GetComponent<UI_PopupItemList_Item>();

        uiItemList.Add(item);

        item.SetData(_itemIcon,_itemName,_itemAmount);
    }

    private void ClearData()
    {
        OnCloseButtonClick = null;

        for (int i = 0; i < uiItemList.Count; i++)
        {
            // Rows are detached before Destroy because Destroy only takes effect later in the
            // frame; without this, the old rows would still be counted when SetSize forces the
            // layout rebuild.
            uiItemList[i].transform.SetParent(null);

            Destroy(uiItemList[i].gameObject);
        }

        uiItemList.Clear();
    }
    #region Change Size
    [SerializeField]
    float setting_BorderMargin;
    private void SetSize()
    {
        // Rebuilding now makes sizeDelta reflect the rows just added, in this same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui_parentRect);

        float newHeight = ui_parentRect.sizeDelta.y;

        newHeight += setting_BorderMargin;

        // Height is the content plus the margin, capped at the max. With a margin of 40 and a max
        // of 500, content of 300 gives 340, while content of 600 gives 640 and is cut to 500.
        if (newHeight > setting_MaxPanelSize)
        {
            newHeight = setting_MaxPanelSize;
        }

        ui_panel.sizeDelta = new Vector2(ui_panel.sizeDelta.x, newHeight);
    }

    #endregion

    #endregion

    #region UI Object

    [Space(-5)]
    [Header("Item List Setting")]
    [SerializeField]
    RectTransform ui_parentRect;

    [SerializeField]
    RectTransform ui_panel;

    [Space(5)]
    [SerializeField]
    GameObject setting_Item_prefab;

    [SerializeField]
    float setting_MaxPanelSize;

    /// <summary>
    /// Rows owned by the popup; AddItem fills this list and ClearData empties it.
    /// </summary>
    List<UI_PopupItemList_Item> uiItemList = new List<UI_PopupItemList_Item>();

    #endregion

    #region UI Event
    public void UI_CloseButton_Click()
    {
        if (OnCloseButtonClick != null)
        {
            // A callback that returns -1 keeps the popup open; any other value, or no callback,
            // closes it.
            if (OnCloseButtonClick() == -1) return;
        }
        ClosePage();
    }
    #endregion
    IntResultCallBackMethod OnCloseButtonClick;
}


namespace FENRARIX.UI.ItemListPopup_Internal
{
    public class UI_PopupItemList_Item : MonoBehaviour
    {
        [Space(-10)]
        [Header("Object Reference")]
        [SerializeField]
        Image itemSprite;

        [SerializeField]
        Text itemName;

        [SerializeField]
        Text itemAmount;


        public void SetData(Sprite _itemSprite, string _itemName, int _itemAmount, bool _forceShowAmount = false)
        {
            itemSprite.sprite = _itemSprite;

            itemName.text = _itemName;

            // The amount label is hidden for 0 or 1 unless forced, so a single item shows no
            // count. Its text is still set either way.
            if (_itemAmount > 1 || _forceShowAmount)
            {
                itemAmount.enabled = true;
            }
            else
            {
                itemAmount.enabled = false;
            }
            itemAmount.text = FENRARIXHelper.ConvertCurrency(_itemAmount);
        }
    }
}

/*
 * Shows a confirmation popup in one of four layouts: plain text, a price, an item with an icon, or
 * an opened box. Each static opener fills the page instance through a Set method and then opens
 * it. Every Set method first calls ClearOpenPage, which resets the panel size, hides all four
 * layout canvases and drops old callbacks. The Set method then enables one canvas, fills and sizes
 * it, and stores the confirm and cancel callbacks through SetCallBack. The button handlers read
 * those callbacks and the callBack_CallOnClose flag to decide whether to run a callback now or
 * hand it to the close step.
 */
using UnityEngine;
using DGTutility = FENRARIXHelper;
using UnityEngine.UI;

public class UI_PopupConfirm : UI_Page_BasicAnimation<UI_PopupConfirm>
{
    #region static method
    /// <summary>
    /// Like the money and item openers, this leaves callOnClose at its default of true; only
    /// OpenBoxConfirm lets the caller choose it.
    /// </summary>
    public static void OpenTextConfirm(string _text, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null)
    {
        instance.SetTextConfirm(_text, _callBack_Confirm, _callBack_Cancel);
        OpenPage();
    }

    public static void OpenMoneyConfirm(string _text, Sprite _currencyIcon, int _price, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null)
    {
        instance.SetMoneyConfirm(_text, _currencyIcon, _price, _callBack_Confirm, _callBack_Cancel);
        OpenPage();
    }
    public static void OpenMoneyConfirm(string _text,string _itemName, Sprite _currencyIcon, int _price, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null)
    {
        instance.SetMoneyConfirm(_text,_itemName, _currencyIcon, _price, _callBack_Confirm, _callBack_Cancel);
        OpenPage();
    }

    public static void OpenMoneyConfirm(string _text, string _itemName,int _price, string _currency,IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null)
    {
        instance.SetMoneyConfirm(_text, _itemName, _price, _currency, _callBack_Confirm, _callBack_Cancel);
        OpenPage();
    }

    public static void OpenItemConfirm(string _text, Sprite _itemIcon, string _itemName, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null)
    {
        instance.SetItemConfirm(_text, _itemIcon, _itemName, _callBack_Confirm, _callBack_Cancel);
        OpenPage();
    }

    public static void OpenBoxConfirm(Sprite _itemIcon, string _itemName, IntResultCallBackMethod _callBackConfirm = null, IntResultCallBackMethod _callBack_Cancel = null, bool _callOnClose = true)
    {
        instance.SetBoxConfirm(_itemIcon, _itemName, _callBackConfirm, _callBack_Cancel, _callOnClose);
        OpenPage();
    }
    #endregion

    #region Private function
    private void ClearOpenPage()
    {
        // Restoring the base size first means that layouts which never size the panel themselves,
        // the money and item layouts, show at the base size rather than at a size left by the
        // previous popup.
        ui_Panel.sizeDelta = setting_PanelBaseSize;

        ui_Text_Canvas.enabled = false;
		ui_Item_Canvas.enabled = false;
		ui_Money_Canvas.enabled = false;
		ui_ConfirmBox_Canvas.enabled = false;

		// Clearing both callbacks means a layout opened without callbacks never runs the previous
		// popup's ones.
		callBack_Confirm = null;
        callBack_Cancel = null;
    }

    private void SetTextConfirm(string _text, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null, bool _callOnClose = true)
    {
        ClearOpenPage();

        ui_Text_Canvas.enabled = true;

        ui_Text_Text.text = _text;

        // The panel grows to the text size plus the border offsets, but never below the base size.
        // A 300 by 50 text with offsets 120 and 250 gives 420 by 300, which is raised to 500 by
        // 400 if that is the base.
        temp_Vector2 = new Vector2(ui_Text_Text.preferredWidth, ui_Text_Text.preferredHeight);
        temp_Vector2.x += setting_Text_HorizontalBorder_Offset;
        temp_Vector2.y += setting_Text_VerticalBorder_Offset;

        if (temp_Vector2.x < setting_PanelBaseSize.x)
        {
            temp_Vector2.x = setting_PanelBaseSize.x;
        }

        if (temp_Vector2.y < setting_PanelBaseSize.y)
        {
            temp_Vector2.y = setting_PanelBaseSize.y;
        }

        // The text rect and the panel receive the same size, so the text area matches the panel.
        ui_Text_Text.rectTransform.sizeDelta = temp_Vector2;

        ui_Panel.sizeDelta = temp_Vector2;

        SetCallBack(_callBack_Confirm, _callBack_Cancel, _callOnClose);
    }

    /// <summary>
    /// Money layout positions: text alone sits at y 35; with an item name, the text moves up to 55
    /// and the name sits at 25; a name alone takes y 35.
    /// </summary>
    readonly Vector3 ui_Money_Default_PositionText = new Vector3(0,35,0);
    readonly Vector3 ui_Money_Default_PositionDetailText = new Vector3(0, 55, 0);
    readonly Vector3 ui_Money_Default_PositionItemName = new Vector3(0, 25, 0);
    private void SetMoneyConfirm(string _text, Sprite _currencyIcon, int _price, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null, bool _callOnClose = true)
    {
        ClearOpenPage();

        // This overload shows the currency icon holder and never the item name.
        ui_Money_Prefix.gameObject.SetActive(true);

        ui_Money_Canvas.enabled = true;

        if(!string.IsNullOrEmpty(_text))
        {
            ui_Money_Text.rectTransform.localPosition = ui_Money_Default_PositionText;
            ui_Money_Text.text = _text;
            ui_Money_Text.enabled = true;
        }
        else
        {
            ui_Money_Text.enabled = false;
        }

        ui_Money_ItemName.enabled = false;

        ui_Money_currentcyImage.sprite = _currencyIcon;

        ui_Money_PriceText.text = DGTutility.ConvertCurrency(_price);

        // AlignCenter runs after the price text is set, so it works on the final formatted string.
        DGTutility.AlignCenter(ui_Money_Prefix, ui_Money_PriceText);

        SetCallBack(_callBack_Confirm, _callBack_Cancel, _callOnClose);
    }

    private void SetMoneyConfirm(string _text,string _itemName, Sprite _currencyIcon, int _price, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null, bool _callOnClose = true)
    {
        ClearOpenPage();

        ui_Money_Prefix.gameObject.SetActive(true);

        ui_Money_Canvas.enabled = true;

        // Four cases follow from which of the text and the item name are empty, using the
        // positions above. When both are empty, neither label is shown and only the price remains.
        if (!string.IsNullOrEmpty(_text))
        {
            if(!string.IsNullOrEmpty(_itemName))
            {
                ui_Money_Text.rectTransform.localPosition = ui_Money_Default_PositionDetailText;
                ui_Money_ItemName.rectTransform.localPosition = ui_Money_Default_PositionItemName;
				ui_Money_ItemName.text = _itemName;
				ui_Money_ItemName.enabled = true;
			}    
			else
            {
                ui_Money_Text.rectTransform.localPosition = ui_Money_Default_PositionText;
                ui_Money_ItemName.enabled = false;
            }
            
			ui_Money_Text.text = _text;
            ui_Money_Text.enabled = true;
        }
        else
        {
            if (!string.IsNullOrEmpty(_itemName))
            {
                ui_Money_ItemName.rectTransform.localPosition = ui_Money_Default_PositionText;
                ui_Money_ItemName.text = _itemName;
                ui_Money_ItemName.enabled = true;
            }
            else
            {
                ui_Money_ItemName.enabled = false;
            }

            ui_Money_Text.enabled = false;
        }

        ui_Money_currentcyImage.sprite = _currencyIcon;

        ui_Money_PriceText.text = DGTutility.ConvertCurrency(_price);

        DGTutility.AlignCenter(ui_Money_Prefix,ui_Money_PriceText);

        SetCallBack(_callBack_Confirm, _callBack_Cancel, _callOnClose);
    }

    private void SetMoneyConfirm(string _text, string _itemName, int _price, string _currency, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null, bool _callOnClose = true)
    {
        ClearOpenPage();

        // This overload has no icon: the currency is written as text after the price, so the icon
        // holder is hidden.
        ui_Money_Prefix.gameObject.SetActive(false);

        ui_Money_Canvas.enabled = true;

        if (!string.IsNullOrEmpty(_text))
        {
            if (!string.IsNullOrEmpty(_itemName))
            {
                ui_Money_Text.rectTransform.localPosition = ui_Money_Default_PositionDetailText;
                ui_Money_ItemName.rectTransform.localPosition = ui_Money_Default_PositionItemName;
                ui_Money_ItemName.text = _itemName;
                ui_Money_ItemName.enabled = true;
            }
            else
            {
                ui_Money_Text.rectTransform.localPosition = ui_Money_Default_PositionText;
                ui_Money_ItemName.enabled = false;
            }

            ui_Money_Text.text = _text;
            ui_Money_Text.enabled = true;
        }
        else
        {
            if (!string.IsNullOrEmpty(_itemName))
            {
                ui_Money_ItemName.rectTransform.localPosition = ui_Money_Default_PositionText;
                ui_Money_ItemName.text = _itemName;
                ui_Money_ItemName.enabled = true;
            }
            else
            {
                ui_Money_ItemName.enabled = false;
            }

            ui_Money_Text.enabled = false;
        }

        ui_Money_PriceText.text = DGTutility.ConvertCurrency(_price) + " " + _currency;
        // The price label is moved left by half its preferred width and keeps its y; a 120-wide
        // label ends at x -60.
        ui_Money_PriceText.rectTransform.anchoredPosition = new Vector2(-ui_Money_PriceText.preferredWidth * 0.5f, ui_Money_PriceText.rectTransform.anchoredPosition.y);

        SetCallBack(_callBack_Confirm, _callBack_Cancel, _callOnClose);
    }

    /// <summary>
    /// The item layout keeps the base panel size from ClearOpenPage and sets the text, icon and
    /// name as given.
    /// </summary>
    private void SetItemConfirm(string _text, Sprite _itemIcon, string _itemName, IntResultCallBackMethod _callBack_Confirm = null, IntResultCallBackMethod _callBack_Cancel = null, bool _callOnClose = true)
    {
        ClearOpenPage();

        ui_Item_Canvas.enabled = true;

        ui_Item_Text.text = _text;

        ui_Item_ItemImage.sprite = _itemIcon;

        ui_Item_ItemName.text = _itemName;

        SetCallBack(_callBack_Confirm, _callBack_Cancel, _callOnClose);
    }

    private void SetBoxConfirm(Sprite _itemIcon, string _itemName, IntResultCallBackMethod _callBackConfirm, IntResultCallBackMethod _callBack_Cancel, bool _callOnClose = true)
    {
        ClearOpenPage();

        ui_ConfirmBox_Canvas.enabled = true;

        ui_ConfirmBox_Sprite.sprite = _itemIcon;

        // The name is inserted into the localized template under the key boxConfirm; the two
        // remaining arguments are empty.
        ui_ConfirmBox_Name.text = TextManager.GetText("boxConfirm", _itemName, string.Empty, string.Empty);

        // Only the width follows the text, and the height is fixed. A 200-wide name plus an offset
        // of 120 gives 320, which is raised to the default 400, with a height of 350.
        temp_Vector2.x = ui_ConfirmBox_Name.preferredWidth + setting_Text_HorizontalBorder_Offset;

        if (temp_Vector2.x < setting_ConfirmBox_Size.x)
        {
            temp_Vector2.x = setting_ConfirmBox_Size.x;
        }

        temp_Vector2.y = setting_ConfirmBox_Size.y;

        ui_Panel.sizeDelta = temp_Vector2;

        SetCallBack(_callBackConfirm, _callBack_Cancel, _callOnClose);
    }

    #region optional callback
    /// <summary>
    /// Stores the callbacks rather than running them; the button handlers decide when they run.
    /// </summary>
    private void SetCallBack(IntResultCallBackMethod _callBack_Confirm, IntResultCallBackMethod _callBack_Cancel, bool _callOnClose)
    {
        callBack_Confirm = _callBack_Confirm;
        callBack_Cancel = _callBack_Cancel;
        callBack_CallOnClose = _callOnClose;
    }
    #endregion
    #endregion

    [Space(-5)]
    #region ui object
    [Header("Base Page")]
    [SerializeField]
    private RectTransform ui_Panel;

    [Space(5)]
    [SerializeField]
    private Vector2 setting_PanelBaseSize;


    [Space(-5)]
    [Header("Confirm Text")]
    [SerializeField]
    private Canvas ui_Text_Canvas;

    [Space(5)]
    [SerializeField]
    private Text ui_Text_Text;

    [Space(5)]
    [SerializeField]
    private float setting_Text_VerticalBorder_Offset = 250;

    [SerializeField]
    private float setting_Text_HorizontalBorder_Offset = 120;


    [Space(-5)]
    [Header("Confirm Money")]
    [SerializeField]
    private Canvas ui_Money_Canvas;

    [Space(5)]
    [SerializeField]
    private Text ui_Money_Text;

    [SerializeField]
    private Text ui_Money_ItemName;

    [SerializeField]
    private Text ui_Money_PriceText;

    [SerializeField]
    private RectTransform ui_Money_Prefix;

    [SerializeField]
    private Image ui_Money_currentcyImage;

    [Space(-5)]
    [Header("Confirm Item")]
    [SerializeField]
    private Canvas ui_Item_Canvas;

    [Space(5)]
    [SerializeField]
    private Text ui_Item_Text;

    [SerializeField]
    private Text ui_Item_ItemName;

    [SerializeField]
    private Image ui_Item_ItemImage;

    [Space(-5)]
    [Header("Confirm Use Box")]
    [SerializeField]
    private Canvas ui_ConfirmBox_Canvas;

    [SerializeField]
    private Image ui_ConfirmBox_Sprite;

    [SerializeField]
    private Text ui_ConfirmBox_Name;

    [SerializeField]
    private Vector2 setting_ConfirmBox_Size = new Vector2(400, 350);
    #endregion

    #region callBack
    IntResultCallBackMethod callBack_Confirm;
    IntResultCallBackMethod callBack_Cancel;

    /// <summary>
    /// When true, the button hands the callback to SetClosePageCallBack and closes the page. When
    /// false, it runs the callback at once, and the callback can keep the popup open.
    /// </summary>
    bool callBack_CallOnClose;
    #endregion

    #region other value
    /// <summary>
    /// Scratch vector reused by the sizing methods; each method overwrites the parts it uses.
    /// </summary>
    Vector2 temp_Vector2;
    #endregion

    #region ui event
    public void UI_ConfirmButton_Click()
    {
        // With no confirm callback, the popup simply closes.
        if(callBack_Confirm != null)
		{
            if(callBack_CallOnClose)
			{
                SetClosePageCallBack(callBack_Confirm);
            }
            else if(callBack_Confirm() == -1)
			{
                // A callback run directly that returns -1 keeps the popup open, so the caller can
                // reject the choice.
                return;
			}
		}

        ClosePage();
    }

    public void UI_CancelButton_Click()
    {
        // Mirrors the confirm handler, using the cancel callback.
        if (callBack_Cancel != null)
        {
            if (callBack_CallOnClose)
            {
                SetClosePageCallBack(callBack_Cancel);
            }
            else if(callBack_Cancel() == -1)
			{
                return;
			}
        }

        ClosePage();
    }
    #endregion
}

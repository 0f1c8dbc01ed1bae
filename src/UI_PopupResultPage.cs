/*
 * Shows one result popup, reused for four kinds of content: plain text, a gained item, a used VIP
 * item and an ad reward, each on its own canvas inside a shared panel. The static Open methods
 * fill the singleton through the matching Set method, choose the header image and open the page.
 * Each Set method first hides the previous content through CloseCurrentPopup. It then registers
 * the close callback, shows or hides the button row and records the new type, so only one content
 * canvas is on at a time. Hiding the page also runs CloseCurrentPopup through SetActive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_PopupResultPage : UI_Page_BasicAnimation<UI_PopupResultPage>
{
	public enum PopupType
	{
		None,
		Text,
		UseVIP,
		GainADs,
		GainItem
	}

	public enum PopupHeaderType
	{
		Summary,
		Announce
	}

	[Space(-5)]
	[Header ("Base Page")]
	[SerializeField] private RectTransform ui_Panel;
	[Space(5)]
	[SerializeField] private Vector2 setting_PanelBaseSize;

	[Header ("UI Object")]
	[SerializeField] private Image ui_Header_Summary;
	[SerializeField] private Image ui_Header_Announce;
	[SerializeField] private GameObject ui_ButtonObject;

	[Header ("UI Text")]
	[SerializeField] private Canvas ui_Text_Canvas;
	[SerializeField] private Text ui_Text_Text;
	[Space (5)]
	[SerializeField] private float setting_Text_VerticalBorder_Offset = 200f;
	[SerializeField] private float setting_Text_HorizontalBorder_Offset = 120f;

	[Header ("UI Gain Item")]
	[SerializeField] private Canvas ui_Item_Canvas;
	[SerializeField] private Text ui_Item_ItemName;
	[SerializeField] private Image ui_Item_ItemIcon;
	[SerializeField] private Text ui_Item_ItemAmount;

	[Header ("UI Gain Ads")]
	[SerializeField] private Canvas ui_Ads_Canvas;
	[SerializeField] private Text ui_Ads_RewardName;
	[SerializeField] private Image ui_Ads_RewardIcon;

	[Header ("Use VIP")]
	[SerializeField] private Canvas ui_VIP_Canvas;
	[SerializeField] private Text ui_VIP_ItemName;
	[SerializeField] private Image ui_VIP_ItemIcon;
	[SerializeField] private Text ui_VIP_ExpireDate;

	/// <summary>
	/// Records which canvas is on, so CloseCurrentPopup knows what to hide and whether to reset the
	/// panel size.
	/// </summary>
	private PopupType currentPopupType = PopupType.None;

	//Cache
	private Vector2 temp_Vector2;

	public static void OpenTextResult (string _resultText, IntResultCallBackMethod _callBack = null, bool _hideButton = false, PopupHeaderType _head = PopupHeaderType.Summary)
	{
		instance.SetTextResult (_resultText, _callBack, _hideButton);
		instance.SetHeader (_head);
		OpenPage ();
	}

	public static void OpenItemResult (string _itemName, Sprite _itemIcon, int _itemAmount, IntResultCallBackMethod _callBack = null, bool _hideButton = false, PopupHeaderType _head = PopupHeaderType.Summary)
	{
		instance.SetItemResult (_itemName, _itemIcon, _itemAmount, _callBack, _hideButton);
		instance.SetHeader (_head);
		OpenPage ();
	}

	public static void OpenVIPResult (string _itemName, Sprite _itemIcon, string _expireDate, IntResultCallBackMethod _callBack = null, bool _hideButton = false, PopupHeaderType _head = PopupHeaderType.Summary)
	{
		instance.SetVIPResult (_itemName, _itemIcon, _expireDate, _callBack, _hideButton);
		instance.SetHeader (_head);
		OpenPage ();
	}

	public static void OpenGainADsResult (string _rewardName, Sprite _rewardSprite, IntResultCallBackMethod _callBack = null, bool _hideButton = false, PopupHeaderType _head = PopupHeaderType.Summary)
	{
		instance.SetGainADsResult (_rewardName, _rewardSprite, _callBack, _hideButton);
		instance.SetHeader (_head);
		OpenPage ();
	}

	public void SetTextResult (string _resultText, IntResultCallBackMethod _callBack = null, bool _hideButton = false)
	{
		CloseCurrentPopup ();

		SetDelegate (_callBack);
		ui_ButtonObject.SetActive (!_hideButton);

		currentPopupType = PopupType.Text;

		ui_Text_Text.text = _resultText;

		//*Hard SizeFit
		temp_Vector2.x = ui_Text_Text.preferredWidth;
		temp_Vector2.y = ui_Text_Text.preferredHeight;
		// Sizes the text rect to the text's own preferred width and height before the panel is
		// fitted around it.
		ui_Text_Text.rectTransform.sizeDelta = temp_Vector2;

		// The panel is the text size plus the border offsets, raised to at least the base size on
		// each axis. Example: text 400 by 100 with offsets 120 and 200 gives 520 by 300, and a
		// base of 600 by 400 turns that into 600 by 400.
		temp_Vector2.x += setting_Text_HorizontalBorder_Offset;
		temp_Vector2.y += setting_Text_VerticalBorder_Offset;

		if (temp_Vector2.x < setting_PanelBaseSize.x)
			temp_Vector2.x = setting_PanelBaseSize.x;

		if (temp_Vector2.y < setting_PanelBaseSize.y)
			temp_Vector2.y = setting_PanelBaseSize.y;

		ui_Panel.sizeDelta = temp_Vector2;
		ui_Text_Canvas.enabled = true;
	}

	public void SetItemResult (string _itemName, Sprite _itemIcon, int _itemAmount, IntResultCallBackMethod _callBack = null, bool _hideButton = false)
	{
		CloseCurrentPopup ();

		SetDelegate (_callBack);
		ui_ButtonObject.SetActive (!_hideButton);

		currentPopupType = PopupType.GainItem;

		ui_Item_ItemIcon.sprite = _itemIcon;
		ui_Item_ItemName.text = _itemName;

		// The amount label appears only for more than one item; a single item shows just its name
		// and icon.
		if (_itemAmount > 1)
		{
			ui_Item_ItemAmount.enabled = true;
			ui_Item_ItemAmount.text = FENRARIXHelper.ConvertCurrency (_itemAmount);
		}
		else
		{
			ui_Item_ItemAmount.enabled = false;
		}

		ui_Item_Canvas.enabled = true;
	}

	public void SetVIPResult (string _itemName, Sprite _itemIcon, string _expireDate, IntResultCallBackMethod _callBack = null, bool _hideButton = false)
	{
		CloseCurrentPopup ();

		SetDelegate (_callBack);
		ui_ButtonObject.SetActive (!_hideButton);

		currentPopupType = PopupType.UseVIP;

		// The VIP layout uses the base width with a fixed height of 433, and CloseCurrentPopup
		// restores the base size.
		ui_Panel.sizeDelta = new Vector2 (setting_PanelBaseSize.x, 433f);
		ui_VIP_ItemName.text = _itemName;
		ui_VIP_ItemIcon.sprite = _itemIcon;
		ui_VIP_ExpireDate.text = _expireDate;

		ui_VIP_Canvas.enabled = true;
	}

	public void SetGainADsResult (string _rewardName, Sprite _rewardSprite, IntResultCallBackMethod _callBack = null, bool _hideButton = false)
	{
		CloseCurrentPopup ();

		SetDelegate (_callBack);
		ui_ButtonObject.SetActive (!_hideButton);

		currentPopupType = PopupType.GainADs;


		ui_Ads_RewardIcon.sprite = _rewardSprite;
		ui_Ads_RewardName.text = _rewardName;

		ui_Ads_Canvas.enabled = true;
	}

	/// <summary>
	/// Hiding the page also clears the current content, so the next Set call starts from the base
	/// panel with no canvas left on.
	/// </summary>
	protected override void SetActive (bool status)
	{
		base.SetActive (status);

		if (!status)
		{
			CloseCurrentPopup ();
		}
	}

	/// <summary>
	/// The callback passed to an Open or Set method becomes the base page's close callback.
	/// </summary>
	private void SetDelegate (IntResultCallBackMethod _callBack)
	{
		SetClosePageCallBack (_callBack);
	}

	public void UI_CloseButton_OnClick ()
	{
		ClosePage ();
	}

	/// <summary>
	/// Turns on exactly one of the two header images.
	/// </summary>
	protected void SetHeader (PopupHeaderType _type)
	{
		switch (_type)
		{
		case PopupHeaderType.Summary:
			ui_Header_Summary.enabled = true;
			ui_Header_Announce.enabled = false;
			break;
		case PopupHeaderType.Announce:
			ui_Header_Summary.enabled = false;
			ui_Header_Announce.enabled = true;
			break;
		}
	}

	private void CloseCurrentPopup ()
	{
		//*Obselete UI_Text_Canvas because if Popup Result was open it will clear TextResult

		switch (currentPopupType)
		{
		case PopupType.Text:
			// Disables the canvas reported by the text component itself, not the ui_Text_Canvas
			// field.
			ui_Text_Text.canvas.enabled = false;
			ui_Panel.sizeDelta = setting_PanelBaseSize;
			break;
		case PopupType.GainItem:
			ui_Item_Canvas.enabled = false;
			break;
		case PopupType.UseVIP:
			ui_VIP_Canvas.enabled = false;
			ui_Panel.sizeDelta = setting_PanelBaseSize;
			break;
		case PopupType.GainADs:
			ui_Ads_Canvas.enabled = false;
			break;
		}

		// With the type now None, a second call changes nothing.
		currentPopupType = PopupType.None;
	}
}

/*
 * Popup offering three actions: close, jump to a set shop item, or claim money through an ad. The
 * ad button is enabled on each open only when UIAds reports an ad is available, and each action
 * closes the popup first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PopupMoneyNotEnough : UI_Page_BasicAnimation<UI_PopupMoneyNotEnough>
{

	[Header ("UI Object")]
	[SerializeField] private Button adsButton;

	protected override void Internal_OpenPage ()
	{
		adsButton.interactable = UIAds.GetClaimMoneyAdsAvailability ();

		base.Internal_OpenPage ();
	}

	public void UI_CloseButton_Click ()
	{
		ClosePage ();
	}

	public void UI_ShopButton_Click ()
	{
		ClosePage ();
		UIShop.instance.OpenToItem (1201);
	}

	public void UI_AdsButton_Click ()
	{
		ClosePage ();
		UIAds.CallClaimMoneyAds ();
	}
}

/*
 * Shows one letter row in the inbox scroller and starts its claim. SetData fills the header,
 * detail and expiry and, for gift letters, the reward icon and amount; it also resets the mark
 * animator so a reused row starts idle. A click sets UIInbox.isRequestingClaimInbox to block other
 * rows. A message letter is claimed at once, while a gift letter plays the mark's click animation
 * and claims only when the mark calls OnFinishAnimation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIInboxItem
	: MonoBehaviour
{
	[Space(-10f)]
	[Header("Object Reference")]
	[SerializeField] private Button button;
	[SerializeField] private Text inboxHeader;
	[SerializeField] private Text inboxDetail;
	[SerializeField] private Text inboxExpireDate;
	[SerializeField] private Image rewardImage;
	[SerializeField] private Image letterImage;
	[SerializeField] private Text rewardAmount;

	[SerializeField] private Animation itemAnimation;

	[SerializeField] private Sprite setting_GiftLetter_Icon;
	[SerializeField] private Sprite setting_MessageLetter_Icon;

	[SerializeField] private UI_Inbox_Item_Mark ui_InboxItemMark;

	private bool hasGift;
	private int id;

	private UIInbox uiInbox = null;

	public void SetData(LetterData _letterData)
	{
		id = _letterData.id;
		inboxHeader.text = _letterData.header;

		ui_InboxItemMark.Reset();
		ui_InboxItemMark.SetClickable();

		hasGift = _letterData.hasGift;
		if(_letterData.hasGift)
		{
			ui_InboxItemMark.gameObject.SetActive(true);

			// Every row sets its loop time from the same real-time clock, which keeps the scaling
			// loops of all gift rows in step.
			itemAnimation["Loop-Scaling"].time = Time.realtimeSinceStartup;

			rewardImage.enabled = true;
			rewardAmount.enabled = true;

			rewardImage.sprite = _letterData.rewardSprite;

			// Amounts above 99999 use the short format, so 150000 is shortened while 99999 is
			// shown in full.
			if(_letterData.rewardQty > 99999)
			{
				rewardAmount.text = FENRARIXHelper.ConvertShortCurrency(_letterData.rewardQty, false);
			}
			else
			{
				rewardAmount.text = FENRARIXHelper.ConvertCurrency(_letterData.rewardQty);
			}

			letterImage.sprite = setting_GiftLetter_Icon;

		}
		else
		{
			ui_InboxItemMark.gameObject.SetActive(false);

			rewardImage.enabled = false;
			rewardAmount.enabled = false;
			letterImage.sprite = setting_MessageLetter_Icon;

		}
		inboxDetail.text = _letterData.detail;
		inboxExpireDate.text = _letterData.expireTime;

		// This runs after the gift branch, so a quantity of exactly 1 hides the amount, and a
		// quantity of 0 leaves the visibility set above.
		if(_letterData.rewardQty > 1)
			rewardAmount.enabled = true;
		else if(_letterData.rewardQty == 1)
			rewardAmount.enabled = false;
	}

	public void OnClick()
	{
		// The static flag allows one pending claim across all rows until the claim reply clears
		// it.
		if(!UIInbox.isRequestingClaimInbox)
		{
			UIInbox.isRequestingClaimInbox = true;

			if(hasGift)
			{
			FENRARIXSoundManager.Instance.PlaySFX("SFX_spin table win", false);
			//Change to animate on click
			ui_InboxItemMark.Play();
			}
			else
			{
				UI_Page<UIInbox>.instance.Inbox_Letter_Click(id);
			}
		}
	}

	/// <summary>
	/// The mark calls this when its click animation finishes, and the gift letter is claimed only
	/// then.
	/// </summary>
	public void OnFinishAnimation()
	{
		UI_Page<UIInbox>.instance.Inbox_Letter_Click(id);
	}

	public void Start()
	{
		uiInbox = UIInbox.instance;
	}

	/// <summary>
	/// Removes this row from the scroller's cache, so the dictionary never keeps a transform whose
	/// row has been destroyed.
	/// </summary>
	public void OnDestroy()
	{
		if(uiInbox != null && uiInbox.letterScroller != null && uiInbox.letterScroller.itemDictionary != null)
		{
			UIInboxItem inboxItem = null;
			uiInbox.letterScroller.itemDictionary.TryGetValue(this.transform, out inboxItem);
			if(inboxItem != null)
			{
				uiInbox.letterScroller.itemDictionary.Remove(this.transform);
			}
		}
	}
}

/*
 * Fills one reusable scroller cell from an InventoryItemData and forwards its clicks to the
 * UIInventory page instance. Cosmetic items show their remaining time, plus a border and mark when
 * equipped; other items show their amount.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class UIInventoryItem : MonoBehaviour
{
	private UIInventory uiInventory = null; 

	public int index; 

	private const string setting_TextKey_Permanent = "permanent";
	private const string setting_TextKey_DayRemaining = "remaining_day";
	private const string setting_TextKey_HourRemaining = "remaining_hour";

	[SerializeField] private Text itemName = null; 
	[SerializeField] private Text equipText = null; 
	[SerializeField] private Image itemSprite = null; 

	[SerializeField] private Canvas equipBorder = null; 
	[SerializeField] private Animation itemAnimation = null; 
	[SerializeField] private UI_EquipedItem_Mark checkEquipMark = null; 
	private bool isEquiped = false; 

	public void SetData(int _index, InventoryItemData _itemData)
	{
		// Sets the loop animation's time from the real-time clock rather than restarting it at
		// zero.
		itemAnimation["Loop-Scaling"].time = Time.realtimeSinceStartup;
		// SetData can run before Start, so the page reference is fetched here too.
		if(uiInventory == null)
		{
			uiInventory = UI_Page<UIInventory>.instance;
		}
		this.index = _index; 

		itemName.text = _itemData.itemName; 
		itemSprite.sprite = _itemData.itemSprite; 



		if(_itemData.itemType == ItemType.Icon ||
		   _itemData.itemType == ItemType.Label ||
		   _itemData.itemType == ItemType.Chip ||
		   _itemData.itemType == ItemType.Charm)
		{			
			if(string.IsNullOrEmpty(_itemData.expireDate))
			{
				equipText.text = TextManager.GetText(setting_TextKey_Permanent);
			}
			else
			{
				// DateTime.Parse throws on text it can't read. With 2 days 5 hours left, Days is 2
				// and the day text shows 2; with 5 hours left, the hour text shows 5. More than
				// 100000 days counts as permanent.
				TimeSpan deltaDate = DateTime.Parse(_itemData.expireDate).Subtract(DateTime.Now);

				if(deltaDate.TotalDays >  100000)
				{
					equipText.text = TextManager.GetText(setting_TextKey_Permanent);
				}
				else
				{
					if(deltaDate.Days > 0)
					{
						equipText.text = TextManager.GetText(setting_TextKey_DayRemaining, deltaDate.Days.ToString());
					}
					else
					{
						equipText.text = TextManager.GetText(setting_TextKey_HourRemaining, deltaDate.Hours.ToString());
					}
				}
			}

			if(this.uiInventory.CheckIfItemEquiped(_itemData))
			{
				equipBorder.enabled = true;
				checkEquipMark.SetEquiped(true);
			}
			else
			{
				equipBorder.enabled = false;
				checkEquipMark.SetEquiped(false);
			}
			return; 
		}
		else
		{
			equipText.text = "x " + _itemData.amount.ToString(); 
		}

		equipBorder.enabled = false;
		checkEquipMark.SetEquiped(false);
	}

	public void SetBorder(bool _status)
	{
		equipBorder.enabled = _status;
		checkEquipMark.PlayAnimation(_status);
	}

	public void OnClick()
	{
		// Ignored while the mark animation plays or during the page's 0.1 s click cooldown.
		if(checkEquipMark.IsPlaying || uiInventory.IsSelectingInventoryItem)
			return; 

		this.uiInventory.InventoryItemClick(this.index, this);
		this.uiInventory.ItemPlayClickAnimation(this.gameObject);
	}

	public void Start()
	{
		uiInventory = UI_Page<UIInventory>.instance;
	}

	/// <summary>
	/// Removes this cell's transform from the scroller's cache so the cache doesn't keep a
	/// destroyed key.
	/// </summary>
	public void OnDestroy()
	{
		if(uiInventory != null)
		{
			if(uiInventory.inventoryScroller != null)
			{
				if(uiInventory.inventoryScroller.itemDictionary != null)
				{
					UIInventoryItem temp; 
					uiInventory.inventoryScroller.itemDictionary.TryGetValue(this.transform, out temp); 
					if(temp != null)
					{
						uiInventory.inventoryScroller.itemDictionary.Remove(this.transform); 
					}
				}
			}
		}
	}
}

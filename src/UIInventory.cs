/*
 * Drives the inventory page. It copies the player's equipped item IDs and owned items from
 * GameManager into inventoryItems, filters them into currentShowData for the selected top tab
 * (and, on the cosmetics tab, the selected right sub-tab), then hands that list to the scroller.
 * Cell clicks come back through InventoryItemClick, which moves the equip border and either opens
 * a confirm popup or acts at once, then sends the request through LobbyManager. Box and cosmetic
 * requests start a timeout coroutine that a response handler must clear. currentItem carries the
 * chosen item from the click through to the response.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIInventory : UI_Page_BasicAnimation<UIInventory>
{
	[Header("Object Reference"), Space(5)]
	[SerializeField] private Transform ui_BackPanel_Top = null; 
	[SerializeField] private Transform ui_BackPanel_Right = null; 
	[SerializeField] private Transform ui_FrontPanel = null; 

	[SerializeField] private Text ui_NoItem_Text = null; 

	[SerializeField] private Image[] topMenu_Buttons = null; 
	[SerializeField] private Text[] topMenu_Buttons_Text = null; 

	[SerializeField, Space(5)] private Animator[] rightMenu_Buttons_Animator = null;
	[SerializeField] private Image[] rightMenu_Buttons_Parent = null;  
	[SerializeField] private Image[] rightMenu_Buttons = null;  
	[SerializeField] private Text[] rightMenu_Buttons_Text = null; 

	[Space(5)]
	public Sprite currency_Chip_Sprite = null; 
	public Sprite currency_Diamon_Sprite = null; 
	public Sprite emptyItem_Icon = null; 

	public UIInventoryScroller inventoryScroller = null; 
	private GameManager gameManager = null;
	private LobbyManager lobbyManager = null; 

	private const string rightMenu_StateName_Idle = "IdleCloseAnimation";
	private const string rightMenu_Trigger_Open = "Open";
	private const string rightMenu_Trigger_Close = "Close";
	private const string rightMenu_Trigger_Bounce = "bounce";

	/// <summary>
	/// Equipped item ID per cosmetic slot, 0 when the slot is empty. CheckIfItemEquiped compares
	/// against these, and GetUIItem uses them to find the old equipped cell.
	/// </summary>
	public int equip_charm = 0;
	public int equip_seat = 0;
	public int equip_label = 0;
	public int equip_chip = 0;

	/// <summary>
	/// True for 0.1 s after each cell click; UIInventoryItem.OnClick ignores clicks while it is
	/// set.
	/// </summary>
	private bool isSelectingInventoryItem = false;

	/// <summary>
	/// Non-null exactly while a response timeout is running, which is what isWaitingForResponse
	/// reports.
	/// </summary>
	private Coroutine waitForResponseCoroutine = null;

	/// <summary>
	/// Set by OpenItemUsageConfirm and read later by the confirm callback and the response
	/// handlers, so it must stay unchanged until the response arrives.
	/// </summary>
	private InventoryItemData currentItem = null;

	[Space(5), Header("Page Setting")]
	[SerializeField] private float setting_timeout_time = 10f;
	/// <summary>
	/// -1 means nothing is selected yet, so the first SetTopType or SetRightType call has no
	/// previous button to dim.
	/// </summary>
	private int topType = -1;
	private int rightType = -1;

	[SerializeField] private List<InventoryItemData> inventoryItems = new List<InventoryItemData>(); 

	private WaitForSeconds selectionCooldown = new WaitForSeconds(0.1f); 
	private Coroutine rightMenuAnimationCoroutine = null;

	public bool IsSelectingInventoryItem 
	{
		get 
		{
			return isSelectingInventoryItem;
		}
	}

	public bool isWaitingForResponse
	{
		get 
		{
			return waitForResponseCoroutine != null;
		}
	}

	/// <summary>
	/// Reused list that SetItems passes by reference to the scroller, so clearing it here also
	/// empties what the scroller reads until SetItems runs again.
	/// </summary>
	private List<InventoryItemData> currentShowData = new List<InventoryItemData>();
	/// <summary>
	/// Reused for every click tween and cleared first, so no keys from the last call remain.
	/// </summary>
	private Hashtable temp_hashTable = new Hashtable(); 

	/// <summary>
	/// Reloads from GameManager before filtering, so equip IDs and borders reflect the latest
	/// server state.
	/// </summary>
	public void RefreshPage()
	{
		LoadDataFromManager();
		GetShowList(topType, rightType);
		inventoryScroller.SetItems(currentShowData);
	}

	/// <summary>
	/// The Icon type maps to the seat slot. Box, VIP and any other type are never reported as
	/// equipped.
	/// </summary>
	public bool CheckIfItemEquiped(InventoryItemData _itemData)
	{
		switch(_itemData.itemType)
		{
			case ItemType.Charm:
				return _itemData.itemID == equip_charm;

			case ItemType.Chip:
				return _itemData.itemID == equip_chip;

			case ItemType.Label:
				return _itemData.itemID == equip_label;

			case ItemType.Icon:
				return _itemData.itemID == equip_seat;

			default: 
				return false; 
		}
	}

	private void Start()
	{
		this.gameManager = GameManager.Instance;
		this.lobbyManager = LobbyManager.GetInstance();
	}

	/// <summary>
	/// Data is loaded before OpenTopMenu(0) so the tab filter runs on the current inventory.
	/// </summary>
	protected override void Internal_OpenPage()
	{
		base.Internal_OpenPage();
		RefreshPage();

		OpenTopMenu(0);
	}

	/// <summary>
	/// Hiding the page snaps the right-menu buttons to idle, so the next open doesn't resume a
	/// half-played animation.
	/// </summary>
	protected override void SetActive(bool status)
	{
		base.SetActive(status);
		if(!status)
		{
			RightMenu_InstantClose();
		}
	}

	private void SetTopType(int _type)
	{
		if(this.topType != _type)
		{
			if(this.topType != -1)
			{
				topMenu_Buttons[this.topType].transform.SetParent(this.ui_BackPanel_Top);
				// Restores the back panel's reverse order: tab 0 goes to sibling 2, tab 1 to 1,
				// tab 2 to 0.
				topMenu_Buttons[this.topType].transform.SetSiblingIndex(2 - this.topType);
				topMenu_Buttons[this.topType].color = FENRARIXUtilityValue.DimColor;
				topMenu_Buttons_Text[this.topType].color = FENRARIXUtilityValue.DimColor;
			}

			topMenu_Buttons[_type].transform.SetParent(this.ui_FrontPanel);
			topMenu_Buttons[_type].color = Color.white;
			topMenu_Buttons_Text[_type].color = Color.white;

			// Only tab 2 has the right sub-menu: entering it opens the menu and selects sub-tab 0,
			// and leaving it closes the menu.
			if(this.topType != 2 && _type == 2)
			{
				RightMenuOpenAnimation(); 
				OpenRightMenu(0);
			}
			else if(this.topType == 2 && _type != 2)
			{
				RightMenuCloseAnimation();
			}

			this.topType = _type;
			// With the default rightType of 0, entering tab 2 always lists Icon items, matching
			// OpenRightMenu(0) above.
			GetShowList(_type);
		}
	}

	private void SetRightType(int _type)
	{
		if(this.rightType != _type)
		{
			if(this.rightType != -1)
			{
				rightMenu_Buttons_Parent[this.rightType].transform.SetParent(this.ui_BackPanel_Right);
				// Same reverse ordering for four buttons: sub-tab 0 goes to sibling 3 and sub-tab
				// 3 to sibling 0.
				rightMenu_Buttons_Parent[this.rightType].transform.SetSiblingIndex(3 - this.rightType);
				rightMenu_Buttons_Parent[this.rightType].color = FENRARIXUtilityValue.DimColor;
				rightMenu_Buttons[this.rightType].color = FENRARIXUtilityValue.DimColor;
				rightMenu_Buttons_Text[this.rightType].color = FENRARIXUtilityValue.DimColor;
			}

			rightMenu_Buttons_Parent[_type].transform.SetParent(this.ui_FrontPanel);
			rightMenu_Buttons_Parent[_type].color = Color.white;
			rightMenu_Buttons[_type].color = Color.white;
			rightMenu_Buttons_Text[_type].color = Color.white;

			this.rightType = _type;
			GetShowList(2, _type);
		}
	}

	private void LoadDataFromManager()
	{
		// An empty slot (null ItemBO) counts as ID 0.
		this.equip_charm = GetEquipItemID(gameManager.Me.charm_equip);
		this.equip_chip = GetEquipItemID(gameManager.Me.chip_equip);
		this.equip_label = GetEquipItemID(gameManager.Me.special_label_equip);
		this.equip_seat = GetEquipItemID(gameManager.Me.seat_equip);

		List<ItemBO> tempList = gameManager.Inventory;
		inventoryItems.Clear();

		// One placeholder entry with ID 0 per cosmetic type is always added ahead of the player's
		// inventory, so those lists are never empty.
		inventoryItems.Add(new InventoryItemData(ItemType.Charm, 1));
		inventoryItems.Add(new InventoryItemData(ItemType.Chip, 1));
		inventoryItems.Add(new InventoryItemData(ItemType.Label, 1));
		inventoryItems.Add(new InventoryItemData(ItemType.Icon, 1));

		for(int i = 0; i < tempList.Count; i++)
		{
			inventoryItems.Add(new InventoryItemData(tempList[i]));
		}
	}

	/// <summary>
	/// Maps the tabs to one ItemType. Top 0 is Box, and top 1 defers to GetVIPList. Top 2 uses the
	/// right sub-tab: 0 Icon, 1 Label, 2 Charm, 3 Chip. Any other top value, such as -1 before a
	/// tab is chosen, keeps the Chip default.
	/// </summary>
	private void GetShowList(int topType, int rightType = 0)
	{
		currentShowData.Clear();
		ItemType tempType = ItemType.Chip;

		switch(topType)
		{
			case 0:
				tempType = ItemType.Box;
				break; 

			case 1:
				GetVIPList(); 
				return; 

			case 2:
				switch(rightType)
				{ 
					case 0:
						tempType = ItemType.Icon;
						break; 

					case 1:
						tempType = ItemType.Label;
						break; 

					case 2:
						tempType = ItemType.Charm;
						break; 

					case 3:
						tempType = ItemType.Chip;
						break;
				}
				break;
		}

		for(int i = 0; i < inventoryItems.Count; i++)
		{
			if(inventoryItems[i].itemType == tempType)
			{
				currentShowData.Add(inventoryItems[i]);
			}
		}

		// The no-item text shows only when the filter matched nothing.
		ui_NoItem_Text.enabled = currentShowData.Count > 0 ? false : true;
		inventoryScroller.SetItems(currentShowData);
	}

	private int GetEquipItemID(ItemBO _itemData)
	{
		if(_itemData == null)
		{
			return 0; 
		}

		return _itemData.item_id;
	}

	/// <summary>
	/// Tab 1 lists VIP and Ticket items together, so it can't use the single-type filter.
	/// </summary>
	private void GetVIPList()
	{
		for(int i = 0; i < inventoryItems.Count; i++)
		{
			if(inventoryItems[i].itemType ==  ItemType.VIP || inventoryItems[i].itemType ==  ItemType.Ticket)
			{
				currentShowData.Add(inventoryItems[i]);
			}
		}

		ui_NoItem_Text.enabled = currentShowData.Count > 0 ? false : true;
		inventoryScroller.SetItems(currentShowData);
	}

	/// <summary>
	/// Finds the on-screen cell for an item ID. It first takes the position of the last match in
	/// currentShowData, then looks for a content child whose index equals that position. Returns
	/// null if the ID isn't listed or no child carries that index.
	/// </summary>
	private UIInventoryItem GetUIItem(int id)
	{
		int tempID = -1;
		for(int i = 0; i < currentShowData.Count; i++)
		{
			if(currentShowData[i].itemID == id)
			{
				tempID = i; 
			}
		}

		UIInventoryItem result = null; 
		if(tempID >= 0)
		{
			for(int i = 0; i < inventoryScroller.content.childCount; i++)
			{
				result = inventoryScroller.content.GetChild(i).GetComponent<UIInventoryItem>();
				if(result.index == tempID)
				{
					break; 
				}
				result = null;
			}
		}

		return result; 
	}

	public void InventoryItemClick(int _index, UIInventoryItem _item)
	{
		// The cooldown starts before any early return, so even a click on an equipped item blocks
		// further clicks for 0.1 s.
		StartCoroutine( CooldownInventoryItemClick());

		switch(currentShowData[_index].itemType)
		{
			case ItemType.Icon:
			case ItemType.Label:
			case ItemType.Chip:
			case ItemType.Charm:
			// Clicking an already equipped cosmetic does nothing further.
			if(CheckIfItemEquiped(currentShowData[_index]))
			{
				return; 
			}
			break; 
		}

		UIInventoryItem tempCheck = null; 
		switch(currentShowData[_index].itemType)
		{
			case ItemType.Charm:
			tempCheck = GetUIItem(this.equip_charm);
			break; 

			case ItemType.Label:
			tempCheck = GetUIItem(equip_label);
			break; 

			case ItemType.Icon:
			tempCheck = GetUIItem(equip_seat);
			break; 

			case ItemType.Chip:
			tempCheck = GetUIItem(equip_chip);
			break; 
		} 

		// The border moves before the server replies; after OnGetResponse, RefreshPage redraws
		// borders from the reloaded equip IDs.
		switch(currentShowData[_index].itemType)
		{
			case ItemType.Icon:
			case ItemType.Label:
			case ItemType.Chip:
			case ItemType.Charm:
			if(tempCheck != null)
			{
				tempCheck.SetBorder(false);
			}
			_item.SetBorder(true); 
			break; 
		}



		OpenItemUsageConfirm(currentShowData[_index]);
	}

	private IEnumerator CooldownInventoryItemClick()
	{
		isSelectingInventoryItem = true; 

		yield return selectionCooldown;
		isSelectingInventoryItem = false; 
	}


	public void ItemPlayClickAnimation(GameObject clickObject)
	{
		// Snaps the object to 90% scale, then tweens it back to 1 over 0.2 s; easeOutBack
		// overshoots slightly before settling.
		clickObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);

		temp_hashTable.Clear();

		temp_hashTable.Add("x", 1);
		temp_hashTable.Add("y", 1);
		temp_hashTable.Add("z", 1);

		temp_hashTable.Add("easeType", iTween.EaseType.easeOutBack);
		temp_hashTable.Add("time", 0.2f);

		iTween.ScaleTo(clickObject, temp_hashTable);
	}

	#region OnClick_Specific
	public void OpenButton()
	{
		UI_Page<UIInventory>.OpenPage();
	}

	public void CloseButton()
	{
		UI_Page<UIInventory>.ClosePage();
	}

	public void OpenTopMenu(int _index)
	{
		SetTopType(_index);
	}

	public void OpenRightMenu(int _index)
	{
		// The bounce plays even for the already selected sub-tab, since SetRightType ignores
		// repeats.
		rightMenu_Buttons_Animator[_index].SetTrigger(rightMenu_Trigger_Bounce);
		SetRightType(_index);
	}

	private void RightMenuOpenAnimation()
	{
		for(int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
		{
			// Buttons take raycasts only while the menu is open; the close path turns them off.
			rightMenu_Buttons[i].raycastTarget = true; 
			RightMenu_CallAnimation(true);
		}
	}

	private void RightMenuCloseAnimation()
	{
		for(int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
		{
			rightMenu_Buttons[i].raycastTarget = false; 
			RightMenu_CallAnimation(false);
		}
	}

	private void RightMenu_InstantClose()
	{
		if(rightMenuAnimationCoroutine != null)
		{
			StopCoroutine(rightMenuAnimationCoroutine); 
			rightMenuAnimationCoroutine = null; 
		}

		for(int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
		{
			// Play on layer 0 jumps straight to the idle state without running the close
			// transition.
			rightMenu_Buttons_Animator[i].Play(rightMenu_StateName_Idle, 0); 
		}
	}

	private void RightMenu_CallAnimation(bool _status)
	{
		// Stopping the previous stagger first keeps open and close waves from interleaving.
		if(rightMenuAnimationCoroutine != null)
		{
			StopCoroutine(rightMenuAnimationCoroutine); 
			rightMenuAnimationCoroutine = null; 
		}

		rightMenuAnimationCoroutine = StartCoroutine(RightMenuAnimationCoroutine(_status)); 
	}

	/// <summary>
	/// Fires the triggers 0.04 s apart: opening goes first to last and closing last to first, so
	/// with four buttons the last trigger fires 0.12 s after the first. The opposite trigger is
	/// reset first so one left pending by an interrupted wave can't fire.
	/// </summary>
	private IEnumerator RightMenuAnimationCoroutine(bool _status)
	{
		if(_status)
		{
			for(int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
			{
				rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Close); 
				rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Open); 

				yield return new WaitForSeconds(0.04f); 
			}
		}
		else
		{
			for(int i = rightMenu_Buttons_Animator.Length - 1; i >= 0; i--)
			{
				rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Open); 
				rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Close); 

				yield return new WaitForSeconds(0.04f); 
			}
		}
	}
	#endregion

	#region Protocal Response
	/// <summary>
	/// Cosmetic and box results both come here to stop the timeout, reload the equip state and
	/// refresh the lobby.
	/// </summary>
	public void OnGetResponse()
	{ 
		ClearWaitingForResponse(); 
		RefreshPage(); 
		lobbyManager.RefreshLobbyUI();
	}

	public void OnGetResponseVIP(string _vipExpireDate)
	{
		System.DateTime tempDate;

		// If the text can't be parsed, TryParse leaves DateTime.MinValue, which prints as
		// 1-1-0001.
		System.DateTime.TryParse(_vipExpireDate, out tempDate);

		UI_PopupResultPage.OpenVIPResult(currentItem.itemName, currentItem.itemSprite, tempDate.ToString("d-M-yyyy"), null, false, UI_PopupResultPage.PopupHeaderType.Summary);
	}

	public void OnGetBoxListResponse(ItemboxBO _boxData)
	{
		ClearWaitingForResponse(); 

		PopupItemList_ItemData[] tempList = new PopupItemList_ItemData[_boxData.itemBOList.Count]; 
		Sprite tempSpriteData = null;
		 string tempName = string.Empty; 
		int tempAmount = 0; 
		for(int i = 0; i < tempList.Length; i++)
		{
			// With a single reward, the name and sprite come from the box's reward_type and the
			// amount from reward_qty. With several rewards, each entry uses its own type and
			// amount.
			if(_boxData.itemBOList.Count == 1)
			{
				switch(_boxData.reward_type)
				{
					case "CHIP":
					tempName = "Chips";
					tempSpriteData = currency_Chip_Sprite;
					break; 
					
					case "ITEM":
					// The first shop entry with the same item_id supplies the name and icon.
					for(int j = 0; j < gameManager.Shop.Count; j++)
					{
						if(gameManager.Shop[j].item_id == _boxData.itemBOList[i].item_id)
						{
							tempName = gameManager.Shop[j].name;  
							tempSpriteData = AssetGameManager.Instance.GetAssetSpriteItemIcon(gameManager.Shop[j].asset_name);
							break;
						}
					}
					break; 
					
					case "GOLD":
					tempSpriteData = currency_Diamon_Sprite;
					tempName = "Diamons";
					break; 
				}
				tempAmount = _boxData.reward_qty;
			}
			else
			{
				switch(_boxData.itemBOList[i].type)
				{
					case "CHIP":
					tempName = "Chips";
					tempSpriteData = currency_Chip_Sprite;
					break; 
					
					case "ITEM":
					for(int j = 0; j < gameManager.Shop.Count; j++)
					{
						if(gameManager.Shop[j].item_id == _boxData.itemBOList[i].item_id)
						{
							tempName = gameManager.Shop[j].name;  
							tempSpriteData = AssetGameManager.Instance.GetAssetSpriteItemIcon(gameManager.Shop[j].asset_name);
							break;
						}
					}
					break; 
					
					case "GOLD":
					tempSpriteData = currency_Diamon_Sprite;
					tempName = "Diamons";
					break; 
				}
				tempAmount = _boxData.itemBOList[i].amount;
			}

			tempList[i] = new PopupItemList_ItemData(tempSpriteData, tempName, tempAmount);
		}

		// The box ID comes from currentItem, set when the box was clicked.
		UI_OpenBoxAnimation.instance.OpenPage(currentItem.itemID, tempList);
	}
	#endregion
	#region Wait for Respose
	private IEnumerator WaitForResponse()
	{
		float _timeCounter = 0f; 
		// Counts frame time up to setting_timeout_time (10 s by default). The counter grows after
		// the check, so the loading page opens on the first frame after more than 0.75 s has
		// passed.
		while(_timeCounter < setting_timeout_time)
		{
			yield return null;

			if(!UI_LoadingPage.isOpen)
			{
				if(_timeCounter > 0.75f)
				{
					UI_LoadingPage.OpenPage(false);
				}
			}

			_timeCounter += Time.deltaTime;
		}

		// On timeout, clears the wait and hands control to LobbyManager.OnLeaveTimeout.
		ClearWaitingForResponse();
		lobbyManager.OnLeaveTimeout();
	}

	private void CallWaitingForResponse()
	{
		// Clearing first keeps at most one timeout coroutine running.
		ClearWaitingForResponse();
		waitForResponseCoroutine = StartCoroutine(WaitForResponse());
	}

	private void ClearWaitingForResponse()
	{
		// Does nothing when no wait is running.
		if(isWaitingForResponse)
		{
			if(UI_LoadingPage.isOpen)
			{
				UI_LoadingPage.ClosePage(null);
			}
			StopCoroutine(waitForResponseCoroutine);
			waitForResponseCoroutine = null;
		}
	}
	#endregion

	#region Confirm Panel
	private void OpenItemUsageConfirm(InventoryItemData _itemData)
	{
		// Box and VIP items ask for confirmation in a popup, while cosmetics call the callback
		// directly. Any other type, such as Ticket, only sets currentItem.
		currentItem = _itemData; 
		string tempDescriptText = string.Empty; 
		switch(_itemData.itemType)
		{
			case ItemType.Box:
			UI_PopupConfirm.OpenBoxConfirm(_itemData.itemSprite, _itemData.itemName, UsageConfirm_CallBack, null, true);
			break;

			case ItemType.VIP:
			UI_PopupConfirm.OpenItemConfirm( TextManager.GetText("usageconfirm"), _itemData.itemSprite, _itemData.itemName, UsageConfirm_CallBack, null);
			break;

			case ItemType.Icon:
			case ItemType.Label:
			case ItemType.Chip:
			case ItemType.Charm:
			UsageConfirm_CallBack();
			break; 
		}
	}

	private int UsageConfirm_CallBack()
	{
		switch(currentItem.itemType)
		{
			case ItemType.Box:
			lobbyManager.UseItemBox(currentItem.itemID);
			CallWaitingForResponse();
			UI_PopupConfirm.ClosePage();
			break;

			case ItemType.VIP:
			// VIP use closes the popup without starting the timeout, unlike Box.
			lobbyManager.UseItemVIP(currentItem.itemID);
			UI_PopupConfirm.ClosePage();
			break;

			case ItemType.Icon:
			case ItemType.Label:
			case ItemType.Chip:
			case ItemType.Charm:
			// The timeout starts before the request is sent. Item ID 0 sends Unequip for its type
			// instead of EquipItem.
			CallWaitingForResponse();

			if(currentItem.itemID == 0)
			{
				lobbyManager.Unequip(currentItem.itemType);
			}
			else
			{
				lobbyManager.EquipItem(currentItem.itemID);
			}
			break; 
		}

		// The result is always 1.
		return 1; 
	}
	#endregion
}

/*
 * Feeds inventory data to a looping horizontal scroll view. SetItems stores the list by reference
 * and refills the cells from index 0. Whenever the base class shows a cell, OnShowScrollView fills
 * it from that list. Each cell's UIInventoryItem is cached in itemDictionary by transform, and the
 * cell removes its own entry when destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIInventoryScroller : LoopHorizontalScrollRect
{
	[SerializeField] private int maxShowObjectAtOnce = 0; 

	[SerializeField] private Canvas leftArrow = null; 
	[SerializeField] private Canvas rightArrow = null; 

	private List<InventoryItemData> itemList;  

	public Dictionary<Transform, UIInventoryItem> itemDictionary = new Dictionary<Transform, UIInventoryItem>(); 

	public void SetItems(List<InventoryItemData> _itemList) 
	{
		this.itemList = _itemList; 
		totalCount = _itemList.Count; // set this property before you call RefillCells method
        RefillCells(0);
	}

	/// <summary>
	/// Both arrows stay hidden when totalCount doesn't exceed maxShowObjectAtOnce. Otherwise, the
	/// left arrow hides only when itemTypeStart is 0 and the position is at most 0.1. The right
	/// arrow hides only when itemTypeEnd equals totalCount and the position is at least 0.9.
	/// </summary>
	public void OnValueChange(Vector2 distance)
	{
		if(totalCount > maxShowObjectAtOnce)
		{
			if(leftArrow.enabled)
			{
				if(itemTypeStart == 0 && horizontalNormalizedPosition <= 0.1f)
				{
					leftArrow.enabled = false; 
				}
			}
			else
			{
				if(itemTypeStart != 0 || horizontalNormalizedPosition > 0.1f)
				{
					leftArrow.enabled = true; 
				}
			}

			if(rightArrow.enabled)
			{
				if(itemTypeEnd == totalCount && horizontalNormalizedPosition >= 0.9f)
				{
					rightArrow.enabled = false; 
				}
			}
			else
			{
				if(itemTypeEnd != totalCount || horizontalNormalizedPosition < 0.9f)
				{
					rightArrow.enabled = true; 
				}
			}
		}
		else
		{ 
			if(leftArrow.enabled)
			{
				leftArrow.enabled = false; 
			}

			if(rightArrow.enabled)
			{
				rightArrow.enabled = false; 
			}
		}
	}

	protected override void OnShowScrollView(Transform go, int index)
	{
		UIInventoryItem tempItem = null;
		if(itemList != null)
		{
			if(itemList.Count > 0)
			{
				// The index is checked against both totalCount and the list's own count.
				if(index < totalCount && index < itemList.Count)
				{
					itemDictionary.TryGetValue(go, out tempItem); 

					if(tempItem == null)
					{
						tempItem = go.GetComponent<UIInventoryItem>();
						itemDictionary.Add(go, tempItem); 
					} 

					tempItem.SetData(index, this.itemList[index]);
				}
			}
		}
	}
}

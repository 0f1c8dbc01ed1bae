/*
 * Recycles cells in a vertical list of inbox letters. SetLetterList stores the list and its count,
 * then rebuilds or clears the cells. The base class calls OnShowScrollView for each visible cell,
 * which gets or caches that cell's UIInboxItem by transform and fills it. OnValueChange shows the
 * up and down arrows only when there are more letters than maxShowObjectAtOnce and content lies
 * beyond the view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIInbox_LetterScroller : LoopVerticalScrollRect
{
	[SerializeField] private Image upArrow_Image;
	[SerializeField] private Image downArrow_Image;

	/// <summary>
	/// Caches each cell's UIInboxItem so GetComponent runs once per cell, and UIInboxItem.OnDestroy
	/// removes the entries.
	/// </summary>
	public Dictionary<Transform,UIInboxItem> itemDictionary = new Dictionary<Transform, UIInboxItem>();
	public List<LetterData> letterList = new List<LetterData>();

	[SerializeField] private int maxShowObjectAtOnce = 3;

	public void OnValueChange(Vector2 distance)
	{
		if(totalCount > maxShowObjectAtOnce)
		{
			if(upArrow_Image.enabled)
			{
				// Each arrow changes only when its state must flip; the up arrow hides when the
				// first item index is 0 and the position is within 0.1 of the start.
				if(itemTypeStart == 0 && verticalNormalizedPosition <= 0.1f)
				{
					upArrow_Image.enabled = false;
				}
			}
			else
			{
				if(itemTypeStart != 0 || verticalNormalizedPosition > 0.1f)
				{
					upArrow_Image.enabled = true;
				}
			}

			if(downArrow_Image.enabled)
			{
				if(itemTypeEnd == totalCount && verticalNormalizedPosition >= 0.9f)
				{
					downArrow_Image.enabled = false;
				}
			}
			else
			{
				if(itemTypeEnd != totalCount || verticalNormalizedPosition < 0.9f)
				{
					downArrow_Image.enabled = true;
				}
			}
		}
		else//disable arrow
		{
			if(upArrow_Image.enabled)
			{
				upArrow_Image.enabled = false;
			}

			if(downArrow_Image.enabled)
			{
				downArrow_Image.enabled = false;
			}
		}
	}

	public void SetLetterList(List<LetterData> _letterLists)
	{
		// The list is kept by reference and not copied, so it is UIInbox's letters list, which
		// LoadInboxData clears and refills.
		letterList = _letterLists;
		totalCount = _letterLists.Count;
		if(totalCount > 0)
			RefreshCells();
		else
			ClearCells();
	}

	protected override void OnShowScrollView(Transform go, int index)
	{
		UIInboxItem inboxItem = null;

		// Cells whose index is past totalCount are left with their old data.
		if(letterList!=null && letterList.Count>0 && index < totalCount)
		{
			itemDictionary.TryGetValue(go, out inboxItem);
			if(inboxItem == null)
			{
				inboxItem = go.GetComponent<UIInboxItem>();
				itemDictionary.Add(go, inboxItem);
			}

			inboxItem.SetData(letterList[index]);
		}
	}
}

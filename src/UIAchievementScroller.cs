/*
 * Runs a looping vertical scroll list of achievement rows. It holds the data list, maps each
 * displayed transform to its UIAchievementItem, and shows or hides up and down arrow canvases.
 * SetList stores the list and count and redraws the cells. SetListWithoutRefresh only stores them.
 * OnShowScrollView fills a cell with the entry at its index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementScroller : LoopVerticalScrollRect
{
    /// <summary>
    /// Caches GetComponent results per cell transform. UIAchievementItem.OnDestroy removes its own
    /// entry.
    /// </summary>
    public Dictionary<Transform, UIAchievementItem> itemDictionary = new Dictionary<Transform, UIAchievementItem>();

    /// <summary>
    /// Holds the same list instance that UIAchievement passes in, not a copy.
    /// </summary>
    public List<AchievementData> achievementList = new List<AchievementData>();

    [SerializeField] private Canvas upArrow_Canvas;
    [SerializeField] private Canvas downArrow_Canvas;
    [SerializeField] private int maxShowObjectAtOnce = 4;


    /// <summary>
    /// The arrows appear only when there are more entries than maxShowObjectAtOnce, so with the
    /// default of 4, a list of 3 hides both arrows. The up arrow hides when the first shown item is
    /// index 0 and the position is at most 0.1. The down arrow hides when the last shown index
    /// equals totalCount and the position is at least 0.9. Checking enabled first avoids setting a
    /// value that has not changed.
    /// </summary>
    public void OnValueChange(Vector2 distance)
	{
        if (totalCount > maxShowObjectAtOnce)
        {
            //Determine if UpArrow should be shown
            if (upArrow_Canvas.enabled)
            {
                // Condition: We should hide if its scroll up position is 0 AND normalized position is 0.
                if (itemTypeStart == 0 && verticalNormalizedPosition <= 0.1f)
                {
                    upArrow_Canvas.enabled = false;
                }
            }
            else
            {
                if (itemTypeStart != 0 || verticalNormalizedPosition > 0.1f)
                {
                    upArrow_Canvas.enabled = true;
                }
            }

            // Determine if Downarrow should be shown
            if (downArrow_Canvas.enabled)
            {
                // Condition: We should hide if its scroll down position is totalCount AND normalized position is 1.
                if (itemTypeEnd == totalCount && verticalNormalizedPosition >= 0.9f)
                {
                    downArrow_Canvas.enabled = false;
                }
            }
            else
            {
                if (itemTypeEnd != totalCount || verticalNormalizedPosition < 0.9f)
                {
                    downArrow_Canvas.enabled = true;
                }
            }
        }
        
        else
        {
            if (upArrow_Canvas.enabled)
            {
                upArrow_Canvas.enabled = false;
            }

            if (downArrow_Canvas.enabled)
            {
                downArrow_Canvas.enabled = false;
            }
        }
    }
	public void SetList(List<AchievementData> _letterLists)
	{
        achievementList = _letterLists;
        // totalCount tells the base scroll rect how many cells exist.
        totalCount = _letterLists.Count;
		RefreshCells();
	}

    public void SetListWithoutRefresh(List<AchievementData> _letterLists)
	{
        achievementList = _letterLists;
        totalCount = _letterLists.Count;
	}

	protected override void OnShowScrollView(Transform go, int index)
	{
        UIAchievementItem item = null;

        // Cells with an index beyond the list, or shown while the list is empty, are left without
        // data.
        if (achievementList != null && achievementList.Count > 0 && index < totalCount)
        {
            itemDictionary.TryGetValue(go, out item);
            if (item == null)
            {
                item = go.GetComponent<UIAchievementItem>();
                itemDictionary.Add(go, item);
            }

            item.SetData(achievementList[index]);
		}
	}
}

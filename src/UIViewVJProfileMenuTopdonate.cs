/*
 * Shows a horizontally looping list of a player's top donors with left and right scroll arrows.
 * SetData stores the player uid and donor list, sets totalCount and redraws the cells. The base
 * scroll rect then calls OnShowScrollView for each visible cell, which fills the row with its
 * donor and a 1-based rank. OnValueChange shows an arrow only when more than eight donors exist
 * and the view is not at that end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIViewVJProfileMenuTopdonate : LoopHorizontalScrollRect
{
    [SerializeField]
    private Image arrow_left_icon;
    [SerializeField]
    private Image arrow_right_icon;

    private List<TopDonateBO> topDonateList = new List<TopDonateBO>();
    /// <summary>
    /// Row components filled so far; emptied on every SetData.
    /// </summary>
    private List<UIViewVJTopDonate> uiTopDonateList = new List<UIViewVJTopDonate>();
    int uid;
    int amount = 1;
    /// <summary>
    /// With eight or fewer donors both arrows stay hidden.
    /// </summary>
    int remainPerPage = 8;

    protected override void Start()
    {
        base.Start();
        if (arrow_left_icon != null && arrow_left_icon.enabled)
        {
            // Arrows start hidden until the first scroll change shows them.
            arrow_left_icon.enabled = false;
        }

        if (arrow_right_icon != null && arrow_right_icon.enabled)
        {
            arrow_right_icon.enabled = false;
        }
    }

    protected override void OnShowScrollView(Transform go, int index)
    {
        int rank = 0;
        base.OnShowScrollView(go, index);

        // Cells past the end of the list get only the base handling and keep their old content.
        if (index < topDonateList.Count)
        {
            UIViewVJTopDonate uiViewVJTopDonate = go.GetComponent<UIViewVJTopDonate>();
            // Ranks are 1-based: index 0 is rank 1, index 2 is rank 3.
            rank = index + 1;
            uiViewVJTopDonate.SetData(uid, topDonateList[index], rank);

            if (!uiTopDonateList.Contains(uiViewVJTopDonate))
            {
                uiTopDonateList.Add(uiViewVJTopDonate);
            }
        }
    }

    public void OnValueChange(Vector2 distance)
    {
        if (totalCount > remainPerPage)
        {
            if (arrow_left_icon.enabled)
            {
                // Hides the left arrow only when the first item is in view and the position is at
                // most 0.1, e.g. 0.05.
                if (itemTypeStart == 0 && horizontalNormalizedPosition <= 0.1f)
                {
                    arrow_left_icon.enabled = false;
                }
            }
            else
            {
                if (itemTypeStart != 0 || horizontalNormalizedPosition > 0.1f)
                {
                    arrow_left_icon.enabled = true;
                }
            }

            if (arrow_right_icon.enabled)
            {
                // Mirrors the left arrow: hides the right arrow only when the last item is in view
                // and the position is at least 0.9.
                if (itemTypeEnd == totalCount && horizontalNormalizedPosition >= 0.9f)
                {
                    arrow_right_icon.enabled = false;
                }
            }
            else
            {
                if (itemTypeEnd != totalCount || horizontalNormalizedPosition < 0.9f)
                {
                    arrow_right_icon.enabled = true;
                }
            }
        }
        else
        {
            if (arrow_right_icon.enabled)
            {
                arrow_right_icon.enabled = false;
            }
            if (arrow_left_icon.enabled)
            {
                arrow_left_icon.enabled = false;
            }
        }
    }

    public void SetData(int uid, List<TopDonateBO> topDonateList)
    {
        this.uid = uid;
        uiTopDonateList.Clear();
        this.topDonateList = topDonateList;
        totalCount = this.topDonateList.Count;
        RefreshCells();
    }

    public void Refresh()
    {
        // Unlike SetData, this first refills the cells from item 0, returning the view to the
        // start.
        RefillCells(0);
        RefreshCells();
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

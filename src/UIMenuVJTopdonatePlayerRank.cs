/*
 * Shows a scrolling ranking of donors. SetData stores the viewer's uid and the donor list, and
 * Refresh sets totalCount to the list's length and calls RefreshCells. Each cell passed to
 * OnShowScrollView is bound to the entry at its index with a one-based rank. Refresh does nothing
 * until Start has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMenuVJTopdonatePlayerRank : LoopVerticalScrollRect
{
    private int uid;
    private bool isInitialize;
    private int amount = 1;
    private int remainPerPage = 8;

    private List<TopDonateBO> topDonateList = new List<TopDonateBO>();
    private List<UIVJTopdonatePlayerRank_Item> uiTopDonateList = new List<UIVJTopdonatePlayerRank_Item>();

    protected override void Start()
    {
        base.Start();

        totalCount = 0;

        isInitialize = true;
    }

    protected override void OnShowScrollView(Transform go, int index)
    {
        int rank = 0;

        base.OnShowScrollView(go, index);

        if (index < this.topDonateList.Count)
        {
            UIVJTopdonatePlayerRank_Item uiTopDonateItem = go.GetComponent<UIVJTopdonatePlayerRank_Item>();
            // Ranks are one-based, so index 0 becomes rank 1.
            rank = index + 1;
            uiTopDonateItem.SetData(this.uid, this.topDonateList[index], rank);

            // Recycled cells can be shown again, so each item is recorded only once.
            if (!this.uiTopDonateList.Contains(uiTopDonateItem))
            {
                this.uiTopDonateList.Add(uiTopDonateItem);
            }
        }
    }

    public void SetData(int uid, List<TopDonateBO> topDonateList)
    {
        this.uid = uid;
        // This only stores the data; the cells change on the next Refresh.
        this.uiTopDonateList.Clear();
        this.topDonateList = topDonateList;
    }

    public void Refresh()
    {
        if (this.isInitialize)
        {
            this.totalCount = 0;
            this.totalCount = topDonateList.Count;
            this.RefreshCells();
        }
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}

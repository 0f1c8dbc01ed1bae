/*
 * Feeds shop items to a recycling horizontal scroll view and shows left and right arrow canvases
 * while more items lie off-screen. SetItems replaces the list and rebuilds the cells. Each shown
 * cell's transform is mapped to its UIShopItem once, and the cell is then refilled with the item
 * at its index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopScroller : LoopHorizontalScrollRect
{
    [SerializeField]
    private int maxShowObjectAtOnce;

    [SerializeField]
    private Canvas leftArrow;

    [SerializeField]
    private Canvas rightArrow;

    private List<ShopItemData> itemList;

    public Dictionary<Transform, UIShopItem> shopItemDictionary = new Dictionary<Transform, UIShopItem>();

    public void SetItems(List<ShopItemData> _itemList)
    {
        totalCount = _itemList.Count;
        itemList = _itemList;
        RefillCells();
    }

    /// <summary>
    /// Arrows appear only when there are more items than fit at once. The left arrow hides at the
    /// first item within 10% of the start, and the right arrow hides at the last item within 10% of
    /// the end.
    /// </summary>
    public void OnValueChange(Vector2 distance)
    {
        if (totalCount > maxShowObjectAtOnce)
        {
            if (leftArrow.enabled)
            {
                if (itemTypeStart == 0 && horizontalNormalizedPosition <= 0.1f)
                {
                    leftArrow.enabled = false;
                }
            }
            else
            {
                if (itemTypeStart != 0 || horizontalNormalizedPosition > 0.1f)
                {
                    leftArrow.enabled = true;
                }                
            }

            if (rightArrow.enabled)
            {
                if (itemTypeEnd == totalCount && horizontalNormalizedPosition >= 0.9f)
                {
                    rightArrow.enabled = false;
                }
            }
            else
            {
                if (itemTypeEnd != totalCount || horizontalNormalizedPosition < 0.9f)
                {
                    rightArrow.enabled = true;
                }                
            }
        }
        else
        {
            if (leftArrow.enabled)
            {
                leftArrow.enabled = false;
            }

            if (rightArrow.enabled)
            {
                rightArrow.enabled = false;
            }
        }
    }

    protected override void OnShowScrollView(Transform go, int index)
    {
        UIShopItem tempUIShopItem = null;
        // When the list is empty or the index is past the count, the recycled cell is not filled
        // and keeps its old content.
        if (itemList != null && itemList.Count > 0 && index < totalCount)
        {
            shopItemDictionary.TryGetValue(go, out tempUIShopItem);

            // The first time a recycled transform is seen, its component is cached so later
            // refills skip GetComponent.
            if (tempUIShopItem == null)
            {
                tempUIShopItem = go.GetComponent<UIShopItem>();
                shopItemDictionary.Add(go, tempUIShopItem);
            }
            tempUIShopItem.SetData(index, itemList[index]);
        }
    }
}

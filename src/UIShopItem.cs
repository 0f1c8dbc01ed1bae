/*
 * Fills one shop cell from a ShopItemData: name, picture, a price shown with a currency icon or a
 * THB suffix, and an optional discount tag with the reduced price. The shared UIShop page, found
 * through UI_Page<UIShop>.instance, supplies the currency sprites and receives clicks as this
 * cell's stored index. When the cell is destroyed it removes itself from the scroller's
 * transform-to-cell dictionary.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopItem : MonoBehaviour
{
    private UIShop uiShop;

    [SerializeField]
    private Text itemName;

    [SerializeField]
    private Text itemPrice;

    [SerializeField]
    private Image itemSprite;

    [SerializeField]
    private Image currency;

    [SerializeField]
    private RectTransform prefix;

    [SerializeField]
    private GameObject discountTag;

    [SerializeField]
    private Text discountText;

    [SerializeField]
    private GameObject discountPriceLine;

    [SerializeField]
    private Text discountPriceText;

    [SerializeField]
    private Image discountPriceCurrency;

    [SerializeField]
    private RectTransform discountPricePrefix;

    [SerializeField]
    private Animation itemAnimation;

    /// <summary>
    /// Position of this cell's item in the scroller list. SetData sets it and OnClick passes it to
    /// PickShopItem.
    /// </summary>
    [SerializeField]
    private int index;

    private Vector2 temp_Vector2 = new Vector2();

    public void SetData(int _index, ShopItemData _itemData)
    {
        // Sets the Loop-Scaling clip's time from the real-time clock, so a refilled cell does not
        // restart the clip from its first frame.
        itemAnimation["Loop-Scaling"].time = Time.realtimeSinceStartup;

        // The scroller can fill a new cell before its Start has run, so the page is also looked up
        // here.
        if (uiShop == null)
            uiShop = UI_Page<UIShop>.instance;

        index = _index;
        itemName.text = _itemData.itemName;
        itemSprite.sprite = _itemData.itemSprite;

        if (_itemData.discount > 0)
        {
            discountTag.SetActive(true);
            discountText.text = _itemData.discount + "%";

            discountPriceLine.SetActive(true);
            // The discounted price is rounded to an integer. For a price of 150 and a discount of
            // 20: (100 - 20) * 0.01 * 150 = 120.
            int tempBuy = Mathf.RoundToInt((100 - _itemData.discount) * 0.01f * _itemData.price);

            if (_itemData.price_Type == CurrencyType.Cash)
            {
                discountPriceText.text = FENRARIXHelper.ConvertCurrency(tempBuy) + " THB";
            }
            else
            {
                discountPriceText.text = FENRARIXHelper.ConvertCurrency(tempBuy);
            }

            FENRARIXHelper.AlignCenter(discountPricePrefix, discountPriceText);
        }
        else
        {
            discountPriceLine.SetActive(false);
            discountTag.SetActive(false);
        }

        // Diamon and Coin show an icon, size the price text to its preferred width and centre it
        // with the prefix. Cash hides the icon and moves the text left by half its width. Any
        // other price type leaves the price text as it was.
        switch (_itemData.price_Type)
        {
            case CurrencyType.Diamon:
                currency.enabled = true;
                currency.sprite = uiShop.diamonSprite;
                discountPriceCurrency.sprite = uiShop.diamonSprite;
                itemPrice.text = FENRARIXHelper.ConvertCurrency(_itemData.price);
                temp_Vector2.x = itemPrice.preferredWidth;
                temp_Vector2.y = itemPrice.rectTransform.sizeDelta.y;
                itemPrice.rectTransform.sizeDelta = temp_Vector2;
                FENRARIXHelper.AlignCenter(prefix, itemPrice);
                break;
            case CurrencyType.Coin:
                currency.enabled = true;
                currency.sprite = uiShop.coinSprite;
                discountPriceCurrency.sprite = uiShop.coinSprite;
                itemPrice.text = FENRARIXHelper.ConvertCurrency(_itemData.price);
                temp_Vector2.x = itemPrice.preferredWidth;
                temp_Vector2.y = itemPrice.rectTransform.sizeDelta.y;
                itemPrice.rectTransform.sizeDelta = temp_Vector2;
                FENRARIXHelper.AlignCenter(prefix, itemPrice);
                break;
            case CurrencyType.Cash:
                currency.enabled = false;
                itemPrice.text = FENRARIXHelper.ConvertCurrency(_itemData.price) + " THB";
                temp_Vector2.x = itemPrice.preferredWidth;
                temp_Vector2.y = itemPrice.rectTransform.sizeDelta.y;
                itemPrice.rectTransform.sizeDelta = temp_Vector2;

                temp_Vector2.x = -itemPrice.preferredWidth * 0.5f;
                temp_Vector2.y = itemPrice.rectTransform.anchoredPosition.y;
                itemPrice.rectTransform.anchoredPosition = temp_Vector2;
                break;
        }
    }

    public void OnClick()
    {
        uiShop.ItemPlayClickAnimation(gameObject);

        uiShop.PickShopItem(index);
    }

    public void Start()
    {
        uiShop = UI_Page<UIShop>.instance;
    }

    /// <summary>
    /// The entry is removed only when the dictionary holds this transform, so the scroller keeps no
    /// mapping to a destroyed cell.
    /// </summary>
    public void OnDestroy()
    {
        if (uiShop != null && uiShop.uiShopScroller != null && uiShop.uiShopScroller.shopItemDictionary != null)
        {
            UIShopItem tempShopItem;
            uiShop.uiShopScroller.shopItemDictionary.TryGetValue(transform, out tempShopItem);

            if (tempShopItem != null)
            {
                uiShop.uiShopScroller.shopItemDictionary.Remove(transform);
            }
        }
    }
}

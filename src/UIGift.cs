/*
 * Shows one gift tile, which opens a small buy panel for choosing how many to send. SetData loads
 * the icon, currency visuals and price, then resets the amount to 1. Tapping the tile hides the
 * item view and scales the buy panel in. The plus and minus buttons move current_value through 0,
 * 1 and 2, which ShowAmount maps to amounts of 1, 5 and 10. Sending passes the item, amount and
 * this transform to UIMenuGift, then closes the panel. A static click lock blocks taps on every
 * gift tile for a short cooldown after each accepted tap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGift : MonoBehaviour {

    public GameObject itemContent;
    public GameObject buyContent;
    public RectTransform chip_icon;
    public RectTransform diamond_icon;
    public GameObject chip_idle_frame;
    public GameObject chip_press_frame;
    public GameObject diamond_idle_frame;
    public GameObject diamond_press_frame;
    public GameObject increase_btn;
    public GameObject decrease_btn;
    public GameObject increase_area_btn;
    public GameObject decrease_area_btn;
    public Image gift_img;
    public Text price_txt;
    public Text amount_txt;

    private int _uid;
    /// <summary>
    /// Seconds before the click lock is released after an accepted tap.
    /// </summary>
    private float _clickCooldownTime = 0.25f;
    private bool _isOpenPopup = false;
    /// <summary>
    /// Static, so a tap on any gift tile locks all tiles until OnClickCooldownFinnish runs.
    /// </summary>
    private static bool _isClicked = false;
    private ItemBO _itemBO = new ItemBO();

    /// <summary>
    /// amount is derived from current_value in ShowAmount. It is the value sent, not the step
    /// index.
    /// </summary>
    private int amount = 1;
    private int current_value;

    public UIMenuGift uiMenuGift;

    public bool IsOpenPopup {
        get { return _isOpenPopup; }
    }

    public static bool IsClicked {
        get { return _isClicked; }
    }

    private void Awake() {
        FENRARIXHelper.SetActive(buyContent, false);
        FENRARIXHelper.SetActive(itemContent, true);
        if (uiMenuGift == null) {
            uiMenuGift = FindObjectOfType<UIMenuGift>();
        }
    }

    public void SetData(int uid, ItemBO itemBO) {
        _uid = uid;
        _itemBO = itemBO;
        gift_img.sprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemBO.asset_name);
        gift_img.SetNativeSize();
        gift_img.transform.localScale = Vector3.one;
        // Any price_type other than CHIP or GOLD leaves the icons and frames as they were.
        if (itemBO.price_type == "CHIP") {
            FENRARIXHelper.SetActive(chip_icon.gameObject, true);
            FENRARIXHelper.SetActive(diamond_icon.gameObject, false);
            FENRARIXHelper.SetActive(chip_idle_frame, true);
            FENRARIXHelper.SetActive(chip_press_frame, true);
            FENRARIXHelper.SetActive(diamond_idle_frame, false);
            FENRARIXHelper.SetActive(diamond_press_frame, false);
        } else if (itemBO.price_type == "GOLD") {
            FENRARIXHelper.SetActive(chip_icon.gameObject, false);
            FENRARIXHelper.SetActive(diamond_icon.gameObject, true);
            FENRARIXHelper.SetActive(chip_idle_frame, false);
            FENRARIXHelper.SetActive(chip_press_frame, false);
            FENRARIXHelper.SetActive(diamond_idle_frame, true);
            FENRARIXHelper.SetActive(diamond_press_frame, true);
        }
        FENRARIXHelper.SetActive(buyContent, false);
        FENRARIXHelper.SetActive(itemContent, true);
        buyContent.transform.localPosition = Vector3.one;
        price_txt.text = FENRARIXHelper.ConvertCurrency(itemBO.price);
        // Both icons are aligned to the price text, so whichever one is visible sits next to the
        // new price.
        FENRARIXHelper.AlignCenter(chip_icon, price_txt);
        FENRARIXHelper.AlignCenter(diamond_icon, price_txt);
        // Reset must come before ShowAmount so the label and buttons show the lowest step, amount
        // 1.
        Reset();
        ShowAmount();
    }

    private void Reset() {
        current_value = 0;
        amount = 1;
    }

    public void Hide() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// current_value stops at 2, but the tween still plays when it cannot rise further.
    /// </summary>
    public void IncreaseAmount() {
        if (current_value < 2) {
            current_value++;
        }
        TweenAmount();
        ShowAmount();
    }

    public void DecreaseAmount() {
        if (current_value > 0) {
            current_value--;
        }
        TweenAmount();
        ShowAmount();
    }

    /// <summary>
    /// Example: current_value 1 gives amount 5 with both buttons shown. At 0 the decrease controls
    /// are hidden and at 2 the increase controls are hidden. Values outside 0 to 2 keep the
    /// previous amount.
    /// </summary>
    public void ShowAmount() {
        switch (current_value) {
            case 0:
                amount = 1;
                FENRARIXHelper.SetActive(increase_btn, true);
                FENRARIXHelper.SetActive(decrease_btn, false);
                FENRARIXHelper.SetActive(increase_area_btn, true);
                FENRARIXHelper.SetActive(decrease_area_btn, false);
                break;
            case 1:
                amount = 5;
                FENRARIXHelper.SetActive(increase_btn, true);
                FENRARIXHelper.SetActive(decrease_btn, true);
                FENRARIXHelper.SetActive(increase_area_btn, true);
                FENRARIXHelper.SetActive(decrease_area_btn, true);
                break;
            case 2:
                amount = 10;
                FENRARIXHelper.SetActive(increase_btn, false);
                FENRARIXHelper.SetActive(decrease_btn, true);
                FENRARIXHelper.SetActive(increase_area_btn, false);
                FENRARIXHelper.SetActive(decrease_area_btn, true);
                break;
        }
        amount_txt.text = "" + amount;
    }

    /// <summary>
    /// current_value is not reset here, so a closed and reopened panel keeps the last chosen amount
    /// unless Reset ran first.
    /// </summary>
    public void ClosePopup() {
        ShowAmount();
        FENRARIXHelper.SetActive(buyContent, false);
        FENRARIXHelper.SetActive(itemContent, true);
        buyContent.transform.localPosition = Vector3.one;
        _isOpenPopup = false;
    }

    private void TweenBuyContent() {
        // Any running tween is stopped and the scale set back to one, so ScaleFrom always grows
        // the panel from zero to full size.
        iTween.Stop(buyContent);
        FENRARIXHelper.SetActive(buyContent, true);
        buyContent.transform.localScale = Vector3.one;
        Hashtable hash = new Hashtable();
        hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("easeType", iTween.EaseType.easeOutBack);
        hash.Add("time", 0.2f);
        // The panel scales from 0 on x and y up to its current scale over 0.2 seconds, with a
        // slight overshoot.
        iTween.ScaleFrom(buyContent.gameObject, hash);
    }

    private void TweenAmount() {
        amount_txt.gameObject.transform.localScale = Vector3.one;
        iTween.Stop(amount_txt.gameObject);
        Hashtable hash = new Hashtable();
        hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("easeType", iTween.EaseType.easeOutBack);
        hash.Add("time", 0.1f);
        iTween.ScaleFrom(amount_txt.gameObject, hash);
    }

    private void OnClickCooldownFinnish() {
        _isClicked = false;
    }

    public void OnClickedSelectGift() {
        if (!IsClicked) {
            _isClicked = true;
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            // Any amount popup the menu has open is closed before this tile's buy panel appears.
            uiMenuGift.CloseAmountPopup();
            FENRARIXHelper.SetActive(itemContent, false);
            TweenBuyContent();
            _isOpenPopup = true;
            uiMenuGift.EnableWallClose();
            // Invoke finds the method by its name string, so renaming OnClickCooldownFinnish would
            // leave the lock set.
            Invoke("OnClickCooldownFinnish", _clickCooldownTime);
        }
    }

    public void OnClickedSendGift() {
        if (!IsClicked) {
            _isClicked = true;
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            // amount must be read before Reset, which would set it back to 1.
            uiMenuGift.SetRequestGift(_itemBO, amount, transform);
            iTween.Stop(buyContent);
            // Reset runs before ClosePopup, whose ShowAmount call then shows amount 1 for the next
            // use.
            Reset();
            ClosePopup();
            Invoke("OnClickCooldownFinnish", _clickCooldownTime);
        }
    }
}

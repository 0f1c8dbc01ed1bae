/*
 * A Unity UI component for one throwable gift item. SetData fills in the icon, the discounted unit
 * price and the currency icon, and the item view can then be swapped for a buy panel where the
 * player picks a quantity of 1, 5 or 10. The quantity is stored as a step index, which
 * IncreaseAmount and DecreaseAmount clamp and ShowAmount turns into the amount and the visible
 * arrow buttons. On send, the total cost is checked against the player's chips or diamonds before
 * the item and amount go to UIMenuAction. SetData must run before sending, because the send path
 * reads itemBO and m_price.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIThrowAction : MonoBehaviour
{
    private ItemBO itemBO = new ItemBO();
    private int amount = 1;
    private int uid;
    private bool isOpenPopup = false;
    public bool IsOpenPopup {
        get { return isOpenPopup; }
    }  

    public GameObject itemContent, buyContent;
    public GameObject chip_icon, diamond_icon;

    public Image gift_img;
    public Text price_txt, amount_txt;

    public GameObject increase_btn, decrease_btn, increase_area_btn, decrease_area_btn;

    /// <summary>
    /// Step index from 0 to 2, mapped to amounts 1, 5 and 10 both in ShowAmount and in
    /// OnClickedSendThrowAction.
    /// </summary>
    int current_value = 0;
    /// <summary>
    /// Unit price after the percentage discount, set in SetData.
    /// </summary>
    private int m_price;

    public UIMenuAction uiMenuAction;

    void Awake()
    {
        FENRARIXHelper.SetActive(buyContent, false);
        FENRARIXHelper.SetActive(itemContent, true);
        

        if (uiMenuAction == null)
        {
            // Falls back to a scene search only when no reference was assigned.
            uiMenuAction = FindObjectOfType<UIMenuAction>();
        }
    }

    public void SetData(int uid, ItemBO itemBO)
    {
        this.uid = uid;
        this.itemBO = itemBO;

        gift_img.sprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemBO.asset_name);
        gift_img.SetNativeSize();

        // Integer math truncates: a price of 250 with a discount of 15 gives 250*85/100 = 212.
        m_price = itemBO.price * (100 - itemBO.discount) / 100;

        // A price_type other than "CHIP" or "GOLD" leaves both currency icons as they were.
        if (itemBO.price_type == "CHIP")
        {
            FENRARIXHelper.SetActive(chip_icon, true);
            FENRARIXHelper.SetActive(diamond_icon, false);
        }
        else if (itemBO.price_type == "GOLD")
        {
            FENRARIXHelper.SetActive(chip_icon, false);
            FENRARIXHelper.SetActive(diamond_icon, true);
        }

        FENRARIXHelper.SetActive(buyContent, false);
        FENRARIXHelper.SetActive(itemContent, true);
        buyContent.transform.localPosition = Vector3.one;

        
        price_txt.text = FENRARIXHelper.ConvertCurrency(m_price);


        // Reset only clears the fields, so ShowAmount is needed afterward to refresh the label and
        // buttons.
        Reset();
        ShowAmount();
    }

    void Reset()
    {
        current_value = 0;
        amount = 1;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void IncreaseAmount()
    {
        // Holds the step at 2, so repeated clicks stay at an amount of 10.
        if(current_value < 2)
        {
            current_value++;
        }

        TweenAmount();
        ShowAmount();
    }

    public void DecreaseAmount()
    {
        if(current_value > 0)
        {
            current_value--;
        }

        TweenAmount();
        ShowAmount();

    }

    public void ShowAmount()
    {
        switch (current_value)
        {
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

                // At the top step the increase buttons are hidden, just as step 0 hides the
                // decrease buttons.
                FENRARIXHelper.SetActive(increase_btn, false);
                FENRARIXHelper.SetActive(decrease_btn, true);
                FENRARIXHelper.SetActive(increase_area_btn, false);
                FENRARIXHelper.SetActive(decrease_area_btn, true);
                break;
        }

        amount_txt.text = string.Empty + amount;
    }

    public void ClosePopup()
    {
        FENRARIXHelper.SetActive(buyContent, false);
        FENRARIXHelper.SetActive(itemContent, true);
        buyContent.transform.localPosition = Vector3.one;

        isOpenPopup = false;
    }

    #region Action button
   
    public void OnClickedSelectAction()
    {
        

        // Wall close is turned off while the panels switch and turned back on at the end.
        uiMenuAction.DisableWallClose();

        uiMenuAction.CloseAmountPopup();

        FENRARIXHelper.SetActive(buyContent, true);
        FENRARIXHelper.SetActive(itemContent, false);

        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);

        TweenBuyContent();

        uiMenuAction.EnableWallClose();

        isOpenPopup = true;
    }

    public void OnClickedSendThrowAction()
    {
        // This local shadows the field and recomputes the amount with the same mapping; any other
        // step leaves it at 0.
        int amount = 0;

        if(current_value == 0)
        {
            amount = 1;
        }
        else if(current_value == 1)
        {
            amount = 5;
        }
        else if(current_value == 2)
        {
            amount = 10;
        }
           
        // "GOLD" is paid from current_diamond. The total is unit price times amount, so 212 at
        // step 1 needs 1060. Any other price_type does nothing and leaves the panel open.
        if (itemBO.price_type == "CHIP")
        {
            if(GameManager.Instance.Me.currentChip >= m_price * amount)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy", false);

                uiMenuAction.SetSendGiftAction(itemBO, transform);

                // The unit price and the count are passed separately, not their product.
                uiMenuAction.SendRequest(m_price, amount);

                Reset();
                ClosePopup();
            }
            else
            {
                // On a shortfall the selection is still reset and the panel closed, just as on
                // success.
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_CHIP_MSG"));
                Reset();
                ClosePopup();
            }
            
        }
        else if (itemBO.price_type == "GOLD")
        {
            if(GameManager.Instance.Me.current_diamond >= m_price * amount)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy", false);

                uiMenuAction.SetSendGiftAction(itemBO, transform);

                uiMenuAction.SendRequest(m_price, amount);

                Reset();
                ClosePopup();
            }
            else
            {
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("NOT_ENOUGH_CURRENT_DIAMOND_MSG"));
                Reset();
                ClosePopup();
            }
            
        }
        

    }
    #endregion

    #region Tween
    void TweenBuyContent()
    {
        // ScaleFrom animates from zero on x and y up to the current scale, so the scale is set to
        // one first to make the animation end at full size.
        buyContent.transform.localScale = Vector3.one;
        Hashtable ht = new Hashtable();
        ht = new Hashtable();
        ht.Add("x", 0f);
        ht.Add("y", 0f);
        
        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("time", 0.2f);

        iTween.ScaleFrom(buyContent.gameObject, ht);
    }

    void TweenAmount()
    {
        // The same pop-in animation, applied to the amount label with half the duration.
        amount_txt.gameObject.transform.localScale = Vector3.one;
        Hashtable ht = new Hashtable();
        ht = new Hashtable();
        ht.Add("x", 0f);
        ht.Add("y", 0f);

        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("time", 0.1f);

        iTween.ScaleFrom(amount_txt.gameObject, ht);
    }

    #endregion
}

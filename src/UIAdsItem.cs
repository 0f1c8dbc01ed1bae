/*
 * Shows one ad-reward entry with an icon, a name, a claim button and, for reward type 1, the
 * number of ad views left today. SetData stores the reward and marks the item initialised. From
 * then on, Update recomputes the time since the reward's expireDate every frame while the UIAds
 * page is open. SetTimer uses that span to give the button a claimable, maxed-out or countdown
 * look. CheckAdsMax compares the player's per-type daily counters with a limit of 10, and a stored
 * date other than today counts as a fresh day. Panel and claim clicks are forwarded to the UIAds
 * page with the reward type; the claim click is forwarded only while isClaimable is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FENRARIX;
using DG.Tweening;

public class UIAdsItem : MonoBehaviour
{
    [SerializeField]
    private Image image_itemIcon = null;
    [SerializeField]
    private Image panel = null;
    [SerializeField]
    private Text timerText = null;
    [SerializeField]
    private Text text_ItemName = null;
    [SerializeField]
    private Button button = null;
    [SerializeField]
    private Text buttonText = null;

    [SerializeField]
    private Sprite buttonDefault = null;
    [SerializeField]
    private Sprite buttonDelay = null;
    [SerializeField]
    private Sprite buttonDisabled = null;
    [SerializeField]
    private RectTransform rect_button = null;

    [SerializeField]
    private GameObject adsRewardRemain = null;
    [SerializeField]
    private Text adsRewardRemainText = null;
    private int id;
    private AdsRewardData rewardData;
    /// <summary>
    /// defaultColor is plain white; fadeColor greys and partly hides the icon, name and panel once
    /// the daily limit is reached.
    /// </summary>
    private Color defaultColor = new Color(1f, 1f, 1f, 1f);
    private Color fadeColor = new Color(0.48f, 0.48f, 0.48f, 0.68f);
    private bool isClaimable = false;
    /// <summary>
    /// One daily limit shared by all three ad types in CheckAdsMax and by the remaining-count text.
    /// </summary>
    private const int setting_AdsMaxPerDay = 10;
    /// <summary>
    /// Each button state has its own size: default in SetData, disabled when maxed out, delay while
    /// counting down.
    /// </summary>
    private const float width_ButtonDefault = 136.3f;
    private const float height_ButtonDefault = 79.8f;

    private const int width_ButtonDisabled = 165;
    private const int height_ButtonDisabled = 60;

    private const int width_ButtonDelay = 125;
    private const int height_ButtonDelay = 70;

    /// <summary>
    /// Guards Update and GetAvailable so they never read rewardData before SetData has run.
    /// </summary>
    private bool isInit = false;

    public void SetData(AdsRewardData _rewardData)
    {
        rewardData = _rewardData;
        // The reward type doubles as the item id; type 1 is the only type with a remaining counter
        // and no waiting period.
        id = rewardData.rewardType;

        //base setting
        if (id == 1)
        {
            FENRARIXHelper.SetActive(adsRewardRemain, true);
            PlayerData me = GameManager.Instance.Me;
            // Remaining views are clamped to 0..10: a count of 3 shows 7, a count of 12 gives -2
            // and shows 0, and a count of -1 gives 11 and shows 10.
            int tmpAmount = setting_AdsMaxPerDay - me.ads_Chip_Count;
            tmpAmount = tmpAmount > setting_AdsMaxPerDay ? setting_AdsMaxPerDay : tmpAmount;
            tmpAmount = tmpAmount < 0 ? 0 : tmpAmount;
            adsRewardRemainText.text = tmpAmount.ToString();
        }
        else
            FENRARIXHelper.SetActive(adsRewardRemain, false);

        image_itemIcon.sprite = rewardData.rewardIcon;
        text_ItemName.text = rewardData.rewardName;
        rect_button.sizeDelta = new Vector2(width_ButtonDefault, height_ButtonDefault);
        // Now minus expireDate is positive once the expire date has passed, which SetTimer reads
        // as ready.
        TimeSpan ts = DateTime.Now.Subtract(rewardData.expireDate);
        SetTimer(ref ts);
        isInit = true;
    }

    /// <summary>
    /// Returns true only after SetData, once expireDate lies strictly in the past and the daily
    /// limit is not reached. Unlike SetTimer, it gives type 1 no exception to the waiting period.
    /// </summary>
    public bool GetAvailable()
    {
        if (isInit)
        {
            TimeSpan ts = DateTime.Now.Subtract(rewardData.expireDate);
            if (ts.TotalHours > 0)
                return CheckAdsMax(rewardData.rewardType);
            else
                return false;
        }
        return false;
    }

    private void Update()
    {
        // The timer is refreshed only while the UIAds page is open, so a closed page does no
        // per-frame work.
        if (isInit && UI_Page<UIAds>.isOpen)
        {
            TimeSpan ts = DateTime.Now.Subtract(rewardData.expireDate);
            SetTimer(ref ts);
        }
    }

    public void Panel_Click()
    {
        UI_Page<UIAds>.instance.UI_AdsItemPanel_OnClick(rewardData.rewardType);
    }

    public void Button_Claim_Click()
    {
        if (isClaimable)
            UI_Page<UIAds>.instance.UI_AdsItem_OnClick(rewardData.rewardType);
    }

    private void SetTimer(ref TimeSpan _timeSpan)
    {
        // A non-negative span means the wait is over. Type 1 always takes this branch, so it never
        // shows a countdown.
        if (_timeSpan.TotalHours >= 0 || id == 1)//判斷是否可以點擊
        {
            isClaimable = true;
            button.interactable = true;
            buttonText.enabled = true;
            timerText.enabled = false;

            // Inside the ready branch, the daily limit decides between the normal look and the
            // greyed, disabled look.
            if (CheckAdsMax(rewardData.rewardType))
            {
                button.interactable = true;
                buttonText.enabled = true;
                button.image.sprite = buttonDefault;
                panel.color = defaultColor;
                if (id == 1)
                {
                    // Keeps the type 1 remaining count current each frame, using the same clamping
                    // as SetData.
                    PlayerData me = GameManager.Instance.Me;
                    int tmpAmount = setting_AdsMaxPerDay - me.ads_Chip_Count;
                    tmpAmount = tmpAmount > setting_AdsMaxPerDay ? setting_AdsMaxPerDay : tmpAmount;
                    tmpAmount = tmpAmount < 0 ? 0 : tmpAmount;
                    adsRewardRemainText.text = tmpAmount.ToString();
                }
            }
            else
            {
                button.interactable = false;
                buttonText.enabled = false;
                button.image.sprite = buttonDisabled;
                rect_button.sizeDelta = new Vector2(width_ButtonDisabled, height_ButtonDisabled);
                image_itemIcon.color = fadeColor;
                text_ItemName.color = fadeColor;
                panel.color = fadeColor;
                if (id == 1)
                    FENRARIXHelper.SetActive(adsRewardRemain, false);
            }
        }
        else
        {
            // Countdown look: expireDate is still in the future, so the span is negative.
            button.interactable = false;
            buttonText.enabled = false;
            button.image.sprite = buttonDelay;
            rect_button.sizeDelta = new Vector2(width_ButtonDelay, height_ButtonDelay);
            timerText.enabled = true;
            
            // In a negative span, Seconds and Minutes are zero or negative and get negated here.
            // The constant 60 is used as the number of seconds in a minute.
            int sec = _timeSpan.Seconds;
            if (sec > 0)
                sec = height_ButtonDisabled - sec;
            else
                sec *= -1;

            int min = _timeSpan.Minutes;
            if (min > 0)
                min = height_ButtonDisabled - min;
            else
                min *= -1;

            // TotalHours is truncated toward zero. A span of -1:05:25 gives hour 1 and the text
            // 01.05.25, while -0:04:09 gives hour 0 and the text 04.09.
            int hour = -1 * (int)_timeSpan.TotalHours;
            if (hour > 0)
                timerText.text = hour.ToString("D2") + "." +
                                 min.ToString("D2") + "." +
                                 sec.ToString("D2");
            else
                timerText.text = min.ToString("D2") + "." +
                                 sec.ToString("D2");
        }
    }

    /// <summary>
    /// Types 1, 2 and 3 map to the chip, buff-chip and buff-exp counters; any other type returns
    /// false. A stored date that is not today means the count is ignored, so an old count of 10
    /// still allows a view. DateTime.Parse throws on a date string it cannot parse.
    /// </summary>
    private bool CheckAdsMax(int _AdsType)
    {
        PlayerData me = GameManager.Instance.Me;
        switch (_AdsType)
        {
            case 1:
                if (DateTime.Parse(me.ads_Chip_CurrentDate).Date != DateTime.Now.Date || me.ads_Chip_Count < setting_AdsMaxPerDay)
                    return true;
                break;
            case 2:
                if (DateTime.Parse(me.ads_BuffChip_CurrentDate).Date != DateTime.Now.Date || me.ads_BuffChip_Count < setting_AdsMaxPerDay)
                    return true;
                break;
            case 3:
                if (DateTime.Parse(me.ads_BuffExp_CurrentDate).Date != DateTime.Now.Date || me.ads_BuffExp_Count < setting_AdsMaxPerDay)
                    return true;
                break;
        }
        return false;
    }
}

/*
 * Lets the player pick a buy-in amount. SetBuyin stores the wallet and the table minimum and
 * maximum. Open derives a starting buy-in and slider position from them and shows the panel, and
 * OnSlideBuyin turns later slider moves into chip amounts. The slider snaps to the values in
 * m_rateBuyinList, where step i stands for min × (i + 1) chips, and m_max_rate_percentage caps how
 * far it may go for the wallet. onNotEnoughChipEvent fires when the wallet is below the minimum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIBuyin : MonoBehaviour
{
    [Header("GAME OBJECT")]
    public GameObject offset;
    public GameObject blocker;

    [Header("UI")]
    public Text buyin_wallet_txt;
    public Text buyin_current_txt;
    public Text buyin_min_txt;
    public Text buyin_max_txt;
    public Slider buyin_slide;
    public Toggle auto_chk_box;

    [Header("Animation")]
    public Animator mark_auto_anim;
    public Image mark_auto_img;

    /// <summary>
    /// Slider steps built in Init: 0.01, then 0.10, 0.15 and so on up to 1.05 in 0.05 increments,
    /// 21 entries in all; entry i maps to min × (i + 1) chips.
    /// </summary>
    private List<float> m_rateBuyinList = new List<float>();
    /// <summary>
    /// Highest slider value allowed. Open sets it to the first step whose chip amount covers the
    /// wallet, or to 1 when the wallet is above max or no step covers it.
    /// </summary>
    private float m_max_rate_percentage = 1;

    private int wallet_chip;
    private int min;
    private int max;
    private int current_buyin;
    public int CurrentBuyin { get { return current_buyin; } }

    private bool haveAuto;
    public bool HaveAuto { get { return haveAuto; } }

    private Vector3 m_defualt_size;

    private float m_current_buyin_rate;

    public UnityEvent onNotEnoughChipEvent;

    void Awake()
    {
        m_defualt_size = new Vector3(offset.transform.localPosition.x, offset.transform.localPosition.y, offset.transform.localPosition.z);

        Init();
    }

    void Init()
    {
        m_rateBuyinList = new List<float>();

        float addRateBuyin = 0.05f;

        buyin_slide.value = 0.01f;
        m_rateBuyinList.Add(0.01f);

        for (int i = 0; i < 20; i++)
        {
            addRateBuyin += 0.05f;
            m_rateBuyinList.Add(addRateBuyin);
        }


        FENRARIXHelper.SetActive(blocker, false);
        FENRARIXHelper.SetActive(offset, false);

        if (haveAuto)
        {
            FENRARIXHelper.SetActive(mark_auto_img, true);
        }
        else
        {
            FENRARIXHelper.SetActive(mark_auto_img, false);
        }
    }

    void OnNotEnoughChip()
    {
        onNotEnoughChipEvent.Invoke();
    }


    public void SetBuyin(int current_chip, int min, int max)
    {
        Debug.Log("CURRENT CHIP : " + current_chip + "  min : " + min + " max : " + max);
        this.wallet_chip = current_chip;
        this.min = min;
        this.max = max;
        // This only lowers an earlier buy-in to fit a smaller wallet; Open recomputes the buy-in
        // anyway.
        if (current_buyin > this.wallet_chip)
        {
            this.current_buyin = this.wallet_chip;
        }
    }

    public void Open()
    {

        Debug.Log("CURRENT this.wallet_chip : " + wallet_chip + "  min : " + min + " max : " + max);

        int _temp_current_chip = 0;
        int _temp_current_buyin_rate = 50;
        int _temp_max_remain = 0;
        int _temp_buyin_rate_max = 0;

        // The event fires first. A wallet below min (a negative wallet counts as 0) then makes
        // Open return below without showing the panel.
        if (wallet_chip < min)
        {
            OnNotEnoughChip();
        }

        if (wallet_chip > 0)
        {
            _temp_current_chip = wallet_chip;
        }

        if (_temp_current_chip < min)
        {
            return;
        }

        _temp_max_remain = max - min;

        if (_temp_max_remain <= 0)
        {
            _temp_max_remain = max;
        }

        if (_temp_current_chip > max)
        {
            // Wallet above the table maximum: the offer is max, the slider sits at 0.5 and the cap
            // stays at 1.
            m_max_rate_percentage = 1f;
            current_buyin = max;
            m_current_buyin_rate = _temp_current_buyin_rate * 0.01f;
            buyin_slide.value = m_current_buyin_rate;

        }
        else if (_temp_current_chip <= min * 10)
        {
            //計算當前籌碼可放入的注碼佔比
            for (int i = 0; i < m_rateBuyinList.Count; i++)
            {
                // Example with min 100 and a wallet of 350: steps worth 100, 200 and 300 are too
                // small, and step 3 (400) fits. The slider and its cap both become 0.20, and the
                // whole 350 is offered.
                _temp_buyin_rate_max = (min * (i + 1));
                if (_temp_current_chip <= _temp_buyin_rate_max)
                {
                    buyin_slide.value = m_rateBuyinList[i];
                    m_max_rate_percentage = buyin_slide.value;
                    current_buyin = _temp_current_chip;
                    break;
                }
            }
        }
        else
        {
            // Wallet between 10 × min and max: the offer is 10 × min at the middle slider position
            // 0.5. The cap becomes the first step covering the wallet; for min 100 and a wallet of
            // 1250 that is step 12 (1300), so the cap is 0.65.
            current_buyin = min * 10;

            buyin_slide.value = 0.5f;
            m_max_rate_percentage = 1f;

            for (int j = 0; j < m_rateBuyinList.Count; j++)
            {
                _temp_buyin_rate_max = (min * (j + 1));

                if (_temp_current_chip <= _temp_buyin_rate_max)
                {
                    m_max_rate_percentage = m_rateBuyinList[j];
                    break;
                }

            }
        }

        current_buyin = FENRARIXHelper.SimplyRoundUp(current_buyin, 2);

        buyin_wallet_txt.text = FENRARIXHelper.ConvertShortCurrency(_temp_current_chip, 4, true);
        buyin_current_txt.text = string.Empty + FENRARIXHelper.ConvertShortCurrency(current_buyin, 4, true);
        buyin_min_txt.text = string.Empty + FENRARIXHelper.ConvertShortCurrency(min, 4, true);

        buyin_max_txt.text = string.Empty + FENRARIXHelper.ConvertShortCurrency(max, 4, true);

        offset.SetActive(true);
        FENRARIXHelper.SetActive(blocker, true);

        TweenOpen();
    }

    public void Close()
    {
        offset.SetActive(false);
        FENRARIXHelper.SetActive(blocker, false);
    }


    /// <summary>
    /// Stops any tween already running on the panel, then scales it from zero on x and y back to
    /// its current scale over 0.3 seconds, using an overshooting ease.
    /// </summary>
    public void TweenOpen()
    {
        m_defualt_size = Vector3.zero;
        iTween.Stop(offset);

        Hashtable hash = new Hashtable();
        hash.Add("x", m_defualt_size.x);
        hash.Add("y", m_defualt_size.y);
        hash.Add("easeType", iTween.EaseType.easeOutBack);

        hash.Add("time", 0.3);

        iTween.ScaleFrom(offset, hash);

    }

    public void OnSlideBuyin()
    {
        int _temp_buyin_rate_max = 0;

        //計算玩家下注佔比
        for (int i = 0; i < m_rateBuyinList.Count; i++)
        {
            // The slider snaps to the first step at or above its value. The buy-in is min × (i +
            // 1), or the wallet if the wallet is not more than that, and never above max. Example
            // with min 100, wallet 800 and cap 0.40: slider 0.23 snaps to 0.25, which is step 4,
            // giving a buy-in of 500. If the slider is past the cap, the first pass pulls it back
            // to the cap and the next pass picks the step there.
            if (buyin_slide.value <= m_max_rate_percentage)
            {
                if (buyin_slide.value <= m_rateBuyinList[i])
                {
                    _temp_buyin_rate_max = min * (i + 1);

                    //超過目前籌碼最大值
                    if (wallet_chip <= _temp_buyin_rate_max)
                    {
                        current_buyin = wallet_chip;
                    }
                    else
                    {
                        current_buyin = _temp_buyin_rate_max;
                        current_buyin = FENRARIXHelper.SimplyRoundUp(current_buyin, 2);
                    }

                    if (current_buyin > max)
                    {
                        current_buyin = max;
                    }

                    buyin_slide.value = m_rateBuyinList[i];
                    break;
                }
            }
            else
            {
                buyin_slide.value = m_max_rate_percentage;
            }

        }

        buyin_current_txt.text = string.Empty + FENRARIXHelper.ConvertShortCurrency(current_buyin, 4, true);
    }

    public void OnToggle()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);

        haveAuto = auto_chk_box.isOn;

        if (haveAuto)
        {
            FENRARIXHelper.SetActive(mark_auto_img, true);
            mark_auto_anim.SetTrigger("On");
        }
        else
        {
            FENRARIXHelper.SetActive(mark_auto_img, true);
            mark_auto_anim.SetTrigger("Off");
        }
    }
}

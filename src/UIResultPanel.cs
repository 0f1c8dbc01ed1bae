/*
 * Animates a dealer round summary. ShowDealerResult resets three panels, then schedules iTween
 * scale and value tweens. These pop in the received, lost and total groups, count their numbers
 * up, and close everything after a fixed delay. iTween calls the private methods below by name
 * through the onstart, onupdate and oncomplete arguments, so renaming one silently breaks that
 * step. The total line's colour, notice text and tax display depend on the sign of the counted
 * total.
 */
using System.Collections;
using CALRILIO;
using UnityEngine;
using UnityEngine.UI;

public class UIResultPanel : MonoBehaviour
{
    [Header("Group")]
    public GameObject mainContent;
    public GameObject receiveGroup;
    public GameObject lostGroup;
    public GameObject resultTaxGroup;

    [Header("Label")]
    public Text receiveChip_label;
    public Text lostChip_label;

    [Header("Panel")]
    public GameObject receiveChip_panel;
    public GameObject lostChip_panel;
    public GameObject total_panel;

    [Header("Text")]
    public Text receiveChip_txt;
    public Text lostChip_txt;
    public Text notice_txt;
    public RectTransform noticeOffset_rect;
    public Text totalChip_txt;

    [Header("Color Text")]
    public Color receiveColor;
    public Color lostColor;

    /// <summary>
    /// Set from doubleBonusChip on each ShowDealerResult call and read by ProcessTweenTextGotChip
    /// on every counter step.
    /// </summary>
    private bool m_haveDoubleChip;
    private int m_doubleBonusChip;
    private int m_double_bet;
    private int m_manual_bet;
    /// <summary>
    /// Tax percentage shown in the total line, only when the total is zero or positive.
    /// </summary>
    private int tax_percent;

    /// <summary>
    /// mainContent stays hidden until a result arrives. The labels are localised only in NORMAL run
    /// mode; otherwise they keep their scene text.
    /// </summary>
    private void Start()
    {
        FENRARIXHelper.SetActive(mainContent, false);

        if (GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
        {
            receiveChip_label.text = TextManager.GetText("RESULT_TAKE_CHIP_LABEL", string.Empty, string.Empty, string.Empty);
            lostChip_label.text = TextManager.GetText("RESULT_LOSE_CHIP_LABEL", string.Empty, string.Empty, string.Empty);
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Timeline in seconds: at 0.5 the main content grows from zero over 0.3. At 0.8 the receive
    /// and lost groups pop in, and their onstart activates the panels. At 1.1 their counters run
    /// for 0.5. At 1.8 the total group and its counter start. At 5 the content shrinks to zero, and
    /// then CloseResultPopup runs.
    /// </summary>
    public void ShowDealerResult(int gotChip, int lostChip, int sumTotal, int tax, int doubleBonusChip = 0)
    {
        int delayChip = 0;
        tax_percent = tax;
        m_doubleBonusChip = doubleBonusChip;

        if (m_doubleBonusChip > 0)
        {
            m_haveDoubleChip = true;
        }
        else
        {
            m_haveDoubleChip = false;
        }

        FENRARIXHelper.SetActive(receiveChip_panel, false);
        FENRARIXHelper.SetActive(lostChip_panel, false);
        FENRARIXHelper.SetActive(total_panel, false);

        receiveChip_txt.text = string.Empty;
        lostChip_txt.text = string.Empty;
        totalChip_txt.text = string.Empty;

        mainContent.SetActive(true);
        // The scale is reset to one because the previous run ended with ScaleTo zero. ScaleFrom
        // animates from zero up to the current scale, so the current scale must be one.
        mainContent.transform.localScale = Vector3.one;

        Hashtable args = new Hashtable();
        args.Add("x", 0);
        args.Add("y", 0);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("delay", 0.5);
        args.Add("time", 0.3);
        args.Add("islocal", true);
        iTween.ScaleFrom(this.mainContent.gameObject, args);

        args = new Hashtable();
        args.Add("x", 0);
        args.Add("y", 0);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("delay", 5);
        args.Add("time", 0.3);
        args.Add("islocal", true);
        args.Add("oncompletetarget", this.gameObject);
        args.Add("oncomplete", "CloseResultPopup");
        iTween.ScaleTo(this.mainContent.gameObject, args);

        receiveGroup.transform.localScale = Vector3.one;
        receiveGroup.SetActive(true);
        args = new Hashtable();
        args.Add("x", 0);
        args.Add("y", 0);
        args.Add("easeType", iTween.EaseType.easeOutBack);
        args.Add("delay", 0.8);
        args.Add("time", 0.3);
        args.Add("islocal", true);
        args.Add("onstarttarget", this.gameObject);
        args.Add("onstart", "ActiveReceiveChipPanel");
        iTween.ScaleFrom(this.receiveGroup, args);

        // Counting starts at a tenth of the target by integer division. A gotChip of 5000 counts
        // from 500 to 5000, and a value below 10 starts at 0.
        delayChip = gotChip / 10;
        args = new Hashtable();
        args.Add("from", delayChip);
        args.Add("to", gotChip);
        args.Add("delay", 1.1);
        args.Add("time", 0.5f);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("onupdatetarget", this.gameObject);
        args.Add("onupdate", "ProcessTweenTextGotChip");
        iTween.ValueTo(this.gameObject, args);

        lostGroup.transform.localScale = Vector3.one;
        lostGroup.SetActive(true);
        args = new Hashtable();
        args.Add("x", 0);
        args.Add("y", 0);
        args.Add("easeType", iTween.EaseType.easeOutBack);
        args.Add("delay", 0.8);
        args.Add("time", 0.3);
        args.Add("islocal", true);
        args.Add("onstarttarget", this.gameObject);
        args.Add("onstart", "ActiveLoseChipPanel");
        iTween.ScaleFrom(this.lostGroup, args);

        delayChip = lostChip / 10;
        args = new Hashtable();
        args.Add("from", delayChip);
        args.Add("to", lostChip);
        args.Add("delay", 1.1);
        args.Add("time", 0.5f);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("onupdatetarget", this.gameObject);
        args.Add("onupdate", "ProcessTweenTextLoseChip");
        iTween.ValueTo(this.gameObject, args);

        resultTaxGroup.transform.localScale = Vector3.one;
        resultTaxGroup.SetActive(true);
        args = new Hashtable();
        args.Add("x", 0);
        args.Add("y", 0);
        args.Add("easeType", iTween.EaseType.easeOutBack);
        args.Add("delay", 1.8);
        args.Add("time", 0.3);
        args.Add("islocal", true);
        args.Add("onstarttarget", this.gameObject);
        args.Add("onstart", "ActiveTotalChipPanel");
        iTween.ScaleFrom(this.resultTaxGroup, args);

        // A negative total counts downward in the same way: -2500 goes from -250 to -2500.
        delayChip = sumTotal / 10;
        args = new Hashtable();
        args.Add("from", delayChip);
        args.Add("to", sumTotal);
        args.Add("delay", 1.8);
        args.Add("time", 0.5f);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("onupdatetarget", this.gameObject);
        args.Add("onupdate", "ProcessTweenTextTotalChip");
        iTween.ValueTo(this.gameObject, args);
    }

    private void ProcessTweenTextGotChip(int value)
    {
        // When a bonus exists, the bonus plus the current counted value is added in gold. With a
        // bonus of 200 and a value of 1000, the amount in parentheses is 1200.
        int doubleChip = m_doubleBonusChip + value;
        receiveChip_txt.text = "+ " + FENRARIXHelper.ConvertCurrency(value);
        if (m_haveDoubleChip)
        {
            receiveChip_txt.text += "<color=#FFB900FF> + (" + FENRARIXHelper.ConvertCurrency(doubleChip) + ")" + MessageData.END_COLOR;
        }
    }

    private void ProcessTweenTextLoseChip(int value)
    {
        lostChip_txt.text = "- " + FENRARIXHelper.ConvertCurrency(value);
    }

    private void ProcessTweenTextTotalChip(int value)
    {
        string totalChipValue = string.Empty;

        // Zero counts as a gain. The absolute value goes to ConvertShortCurrency, with true for a
        // gain and false for a loss, so the sign is shown only through colour and notice text.
        if (value >= 0)
        {
            totalChipValue = FENRARIXHelper.ConvertShortCurrency(Mathf.Abs(value), 4, true);

            if (GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
            {
                notice_txt.text = "<color=#" + FENRARIXUnityDebug.colorToHex(receiveColor) + ">" +
                                TextManager.GetText("DEALER_RESULT_GOT_CHIP_MSG", string.Empty, string.Empty, string.Empty) +
                                MessageData.END_COLOR;
            }
            else
            {
                // Outside NORMAL mode a fixed literal replaces the localised gain message.
                notice_txt.text = "<color=#" + FENRARIXUnityDebug.colorToHex(receiveColor) + ">คุณได้รับ" + MessageData.END_COLOR;
            }

            // Alignment is redone on every counter step because the notice text is rewritten each
            // time.
            FENRARIXHelper.AlignRight(noticeOffset_rect, notice_txt);

            totalChip_txt.text = "<color=#" + FENRARIXUnityDebug.colorToHex(receiveColor) + ">" + totalChipValue + " (" +
                                TextManager.GetText("RESULT_TAX_LABEL", string.Empty, string.Empty, string.Empty) +
                                tax_percent + "%)" + MessageData.END_COLOR;
        }
        else
        {
            totalChipValue = FENRARIXHelper.ConvertShortCurrency(Mathf.Abs(value), 4, false);

            if (GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
            {
                notice_txt.text = "<color=#" + FENRARIXUnityDebug.colorToHex(lostColor) + ">" +
                                TextManager.GetText("DEALER_RESULT_LOST_CHIP_MSG", string.Empty, string.Empty, string.Empty) +
                                MessageData.END_COLOR;
            }
            else
            {
                // Outside NORMAL mode a fixed literal replaces the localised loss message.
                notice_txt.text = "<color=#" + FENRARIXUnityDebug.colorToHex(lostColor) + ">คุณเสีย" + MessageData.END_COLOR;
            }

            FENRARIXHelper.AlignRight(noticeOffset_rect, notice_txt);

            totalChip_txt.text = "<color=#" + FENRARIXUnityDebug.colorToHex(lostColor) + ">" + totalChipValue + MessageData.END_COLOR;

        }

    }

    /// <summary>
    /// Called by iTween's oncomplete after the shrink that starts at 5 seconds. It clears the texts
    /// so the next result starts empty.
    /// </summary>
    private void CloseResultPopup()
    {
        mainContent.SetActive(false);
        receiveChip_txt.text = string.Empty;
        lostChip_txt.text = string.Empty;
        totalChip_txt.text = string.Empty;
    }

    /// <summary>
    /// The three Active methods below are onstart targets. Each one reveals its panel only when
    /// that group's pop-in begins.
    /// </summary>
    private void ActiveReceiveChipPanel()
    {
        FENRARIXHelper.SetActive(receiveChip_panel, true);
    }

    private void ActiveLoseChipPanel()
    {
        FENRARIXHelper.SetActive(lostChip_panel, true);
    }

    private void ActiveTotalChipPanel()
    {
        FENRARIXHelper.SetActive(total_panel, true);
    }
}

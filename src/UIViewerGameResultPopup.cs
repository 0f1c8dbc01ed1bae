/*
 * Shows a player's chip result popup. SetResult stores the amounts and picks the heading and text
 * colours, and ShowResult then runs a timed sequence. After a delay the panel scales in and the
 * total counts up to the result and pops; for a positive result the tax text then appears and
 * _onShow fires. Outside the tutorial the panel later shrinks and CloseResultPopup runs the close
 * callback, and Hide takes the same close path right away. Steps are chained by iTween callbacks
 * named as strings, so renaming those methods means changing the strings too.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using Firebase.Messaging;

public class UIViewerGameResultPopup : MonoBehaviour
{
    #region UI
    [Header("Group")]
    public GameObject mainContent;

    [Header("Text")]
    public UnityEngine.UI.Text head_result_txt;
    public UnityEngine.UI.Text resultTotal_txt;
    public Text tax_txt;

    [Header("Rectransform Offset")]
    public RectTransform resultSumTotalOffset_rect;
    public RectTransform taxOffset_rect;

	[Header("Scroll Panel")]
	public UIVJResultItemSrollRect uiResultScrollRect;

    [Header("Color reward text")]
    [SerializeField] Color receiveColor;
    [SerializeField] Color loseColor;
    [SerializeField] Color bonusColor;
    #endregion

    #region Private field
    /// <summary>
    /// Seconds that ShowResult waits before the panel appears.
    /// </summary>
    private float m_delayResult = 2.2f;
    private string m_totalString = string.Empty;
    private int m_tax;
    private int m_result;
    private int m_doubleBonusChip;
    private bool m_haveDoubleChip;
    /// <summary>
    /// When true, ShowResult schedules no automatic shrink and close, so the popup stays until Hide
    /// is called.
    /// </summary>
    private bool inTutorial;
	#endregion

	#region Public field
	/// <summary>
	/// Called by CloseResultPopup before the panel is deactivated, on both the automatic close and
	/// Hide.
	/// </summary>
	public UnityEngine.Events.UnityAction callbackClosePopupResult;
    public UnityEngine.Events.UnityEvent _onShow;
	#endregion

	void Start()
    {
        FENRARIXHelper.SetActive(mainContent, false);
    }

    void Update()
    {

    }

	/// <summary>
	/// Replaces the reward items shown in the scroll panel; a null list empties it.
	/// </summary>
	public void SetRewardItemResult(List<ItemBO> itemsReward)
	{
		uiResultScrollRect.SetData(itemsReward);
		uiResultScrollRect.Refresh();
	}

    /// <summary>
    /// Only stores values and sets the heading and colours; the total and tax texts are written
    /// later by ShowResult's tween callbacks, so call this first. doubleBonusChip only affects
    /// colour here.
    /// </summary>
    public void SetResult(int resultChip, int tax, int doubleBonusChip = 0, bool inTutorial = false)
    {
        m_tax = tax;
        this.inTutorial = inTutorial;
        m_doubleBonusChip = doubleBonusChip;
        m_result = resultChip;
        head_result_txt.text = string.Empty;
        resultTotal_txt.text = string.Empty;
        tax_txt.text = string.Empty;

        // Zero counts as a gain and gets the receive or bonus colour and the gain heading.
        if (resultChip >= 0)
        {
            if (doubleBonusChip > 0)
            {
                head_result_txt.color  = bonusColor;
                resultTotal_txt.color  = bonusColor;
                tax_txt.color          = bonusColor;
            }
            else
            {
                head_result_txt.color  = receiveColor;
                resultTotal_txt.color  = receiveColor;
                tax_txt.color          = receiveColor;
            }

			// The heading comes from TextManager only in NORMAL run mode; other modes use a fixed
			// literal.
			if(GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
			{
				head_result_txt.text = TextManager.GetText("RESULT_TAKE_CHIP_LABEL");
			}else{
				head_result_txt.text = "คุณได้รับ";
			}
        }
        else
        {
            head_result_txt.color  = loseColor; 
            resultTotal_txt.color  = loseColor;
            tax_txt.color          = loseColor;

			if(GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
			{
				head_result_txt.text = TextManager.GetText("RESULT_LOSE_CHIP_LABEL");
			}else{
				head_result_txt.text = "คุณเสีย";
			}
        }
    }

    public void Clear()
    {
        head_result_txt.text = string.Empty;
        resultTotal_txt.text = string.Empty;
        tax_txt.text = string.Empty;

		uiResultScrollRect.Clear();
    }

    public void ShowResult()
    {
		// Hidden first so the panel is not seen during the wait before it scales in.
		mainContent.SetActive(false);

        StartCoroutine(StartProcessShowResult());
    }

    IEnumerator StartProcessShowResult()
    {
        int start = 0;
        float continue_delay = 0f;
        float show_delay = m_delayResult;

        yield return new WaitForSeconds(show_delay);
        mainContent.SetActive(true);
        mainContent.transform.localScale = Vector3.one;
        Hashtable ht = new Hashtable();

        // ScaleFrom starts the panel at a tenth of its size and eases back to its scale of one
        // over 0.3 seconds.
        ht.Add("x", (0.1f));
        ht.Add("y", (0.1f));
        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("time", (0.3));
        ht.Add("islocal", true);
        iTween.ScaleFrom(mainContent.gameObject, ht);

        continue_delay += (0.3f);
        // The count starts at a tenth of the result, and integer division truncates toward zero:
        // 5000 counts from 500, -5000 from -500, and any result from -9 to 9 starts at 0.
        start = m_result/10;

        ht.Clear();
        ht.Add("from", (start));
        ht.Add("to", (m_result));
        ht.Add("time", (1f));
        // Delayed by the scale-in time, so the count starts once the panel is full size.
        ht.Add("delay", (continue_delay));
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("onupdatetarget", (this.gameObject));
        ht.Add("onupdate", ("ProcessTweenResultTotalText"));
        ht.Add("oncompletetarget", (this.gameObject));
        ht.Add("oncomplete", "OnFinishedResultTotal");
        iTween.ValueTo(this.gameObject, ht);
        
        if(!inTutorial)
        {
			// Assigned rather than added: the shrink starts 3 seconds from here, after the 0.3 s
			// scale-in, 1 s count and 0.3 s pop (about 1.6 s in all) have finished.
			continue_delay = 3f;

            ht.Clear();
            ht.Add("x", (0.1f));
            ht.Add("y", (0.1f));
            ht.Add("easeType", iTween.EaseType.linear);
            ht.Add("delay", (continue_delay));
            ht.Add("time", (0.3));
            ht.Add("islocal", true);
            ht.Add("oncompletetarget", (this.gameObject));
            ht.Add("oncomplete", "CloseResultPopup");
            iTween.ScaleTo(mainContent.gameObject, ht);
        }
    }

    /// <summary>
    /// Called by iTween on each update of the count with the current value. The sign is written by
    /// hand and the magnitude is passed through ConvertShortCurrency, so -1500 shows as a minus
    /// followed by the shortened form of 1500.
    /// </summary>
    void ProcessTweenResultTotalText(int value)
    {
        m_totalString = FENRARIXHelper.ConvertCurrency(value);
        string totalText = string.Empty;

        if (value >= 0)
        {
            totalText = FENRARIXHelper.ConvertShortCurrency(Mathf.Abs(value), 4);
            resultTotal_txt.text = "+" + totalText;
            FENRARIXHelper.AlignRight(resultSumTotalOffset_rect, head_result_txt);
        }
        else
        {
            totalText = FENRARIXHelper.ConvertShortCurrency(Mathf.Abs(value), 4, false);
            resultTotal_txt.text = "-" + totalText;
            FENRARIXHelper.AlignRight(resultSumTotalOffset_rect, head_result_txt);
        }
    }

    /// <summary>
    /// Runs when the count ends, then chains to TweenTax once its 0.3 s scale finishes.
    /// </summary>
    void OnFinishedResultTotal()
    {
        Hashtable ht = new Hashtable();

        ht.Add("x", (1));
        ht.Add("y", (1));
        ht.Add("easeType", iTween.EaseType.easeOutBack);
        ht.Add("time", (0.3));
        ht.Add("islocal", true);
        ht.Add("oncompletetarget", (this.gameObject));
        ht.Add("oncomplete", "TweenTax");
        iTween.ScaleFrom(resultTotal_txt.gameObject, ht);
    }

    void TweenTax()
    {
        // The tax text and the _onShow event appear only for a positive result; a zero result or a
        // loss shows neither.
        if (m_result > 0)
        {
			if(GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
			{
	            tax_txt.text = " (" + TextManager.GetText("RESULT_TAX_LABEL") + m_tax + "%)";
			}else{
	            tax_txt.text = " ( ภาษี " + m_tax + "%)";
			}

            FENRARIXHelper.AlignRight(taxOffset_rect, resultTotal_txt);

            if (_onShow != null)
            {
                _onShow.Invoke();
            }
        }
    }

    public void Hide()
    {        
        // The panel is made active so the shrink to zero is visible, and CloseResultPopup runs
        // after 0.3 seconds.
        FENRARIXHelper.SetActive(mainContent.gameObject, true);
        Hashtable ht = new Hashtable();
        ht.Clear();
        ht.Add("x", (0));
        ht.Add("y", (0));
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("time", (0.3));
        ht.Add("islocal", true);
        ht.Add("oncompletetarget", (this.gameObject));
        ht.Add("oncomplete", "CloseResultPopup");
        iTween.ScaleTo(mainContent.gameObject, ht);
    }

    /// <summary>
    /// Shared end point of the automatic close and Hide, reached as an iTween oncomplete callback.
    /// </summary>
    void CloseResultPopup()
    {
        if (callbackClosePopupResult != null)
        {
            callbackClosePopupResult();
        }

        FENRARIXHelper.SetActive(mainContent, false);
        // Only the total is cleared; the heading and tax text stay until SetResult or Clear runs.
        resultTotal_txt.text = string.Empty;
    }
}

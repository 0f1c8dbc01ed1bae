/*
 * Shows a floating chip gain or loss label: one of the Set methods writes the signed amount and
 * picks a color, then ShowPopup raises the label and fades it. isMoving blocks a second ShowPopup
 * until Hide runs at the end of the fade or is called directly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupReceiveChipUnit : MonoBehaviour
{
    #region VARIABLE

    public Text chip_txt;

    public Color double_color = new Color32(255, 192, 0, 255);
    public Color reward_color = Color.green;
    public Color lose_chip_color = Color.red;
    public Color reward_wheel_color = Color.magenta;

    [HideInInspector]
    public float showSpeedTime = 2f;
    [HideInInspector]
    public float showIncreaseDistance = 65f;
    
    [HideInInspector]
    public float hideDelay = 1.3f;
    [HideInInspector]
    public float hideSpeedTime = 0.5f;

    private bool isMoving;

    #endregion

    #region METHOD
    #region GETTER/SETTER

    public bool IsMoving
    {
        get { return isMoving; }
    }

    #endregion

    #region UNITY_FUNCTION

    void Awake()
    {
        chip_txt.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }
    #endregion

    #region GENERAL_FUNCTION

    public void SetIncreaseChip(int chip, bool haveDouble = false)
    {
        // Gains and wheel rewards pass digit 6 while losses pass 4 to the same formatter.
        chip_txt.text = "+" + FENRARIXHelper.ConvertShortCurrency(chip, digit : 6, toUpper : true);
        if (haveDouble)
        {
            chip_txt.color = double_color;
        }
        else
        {
            chip_txt.color = reward_color;
        }
    }

    public void SetDecreaseChip(int lostChip)
    {
        chip_txt.text = "-" + FENRARIXHelper.ConvertShortCurrency(lostChip, digit : 4, toUpper : true);
        chip_txt.color = lose_chip_color;
    }

    public void SetGotReward(int chip)
    {
        chip_txt.text = "+" + FENRARIXHelper.ConvertShortCurrency(chip, digit : 6, toUpper : true);
        chip_txt.color = reward_wheel_color;
    }

    public void ShowPopup()
    {
        // Timeline: the label appears and starts rising at 0.85 s, the fade starts after hideDelay
        // at 2.15 s and ends at 2.65 s, while the 2 s rise would last until 2.85 s.
        float delay = 0.85f;
        if (!isMoving)
        {
            isMoving = true;
            // Hidden until ActiveReceiveChip runs at the same moment the rise begins.
            chip_txt.gameObject.SetActive(false);
            Invoke("ActiveReceiveChip", delay);
            Hashtable ht = new Hashtable();
            // The target height is taken from the current local position; callers place the popup
            // at the seat before each show.
            ht.Add("y", (gameObject.transform.localPosition.y + showIncreaseDistance));
            ht.Add("time", showSpeedTime);
            ht.Add("delay", delay);
            ht.Add("islocal", true);
            ht.Add("easeType", iTween.EaseType.easeOutBack);
            iTween.MoveTo(gameObject, ht);
            //move and hide
            Invoke("FadeOut", delay);
        }
    }

    void ActiveReceiveChip()
    {
        chip_txt.gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Stops every iTween on this object, including the rise if it is still going; the label
        // stays active at alpha 0 until the next FadeOut restores it.
        iTween.Stop(this.gameObject);
        isMoving = false;
    }

    void FadeOut()
    {
        //set alpha to 1
        chip_txt.color = new Color(chip_txt.color.r, chip_txt.color.g, chip_txt.color.b, 1);
        //hide
        Hashtable m_htTween = new Hashtable();
        m_htTween.Add("from", 1);
        m_htTween.Add("to", 0);
        m_htTween.Add("delay", hideDelay);
        m_htTween.Add("time", hideSpeedTime);
        m_htTween.Add("easeType", iTween.EaseType.linear);
        m_htTween.Add("onupdatetarget", this.gameObject);
        m_htTween.Add("onupdate", "UpdateAlpha");
        m_htTween.Add("oncompletetarget", this.gameObject);
        m_htTween.Add("oncomplete", "Hide");
        iTween.ValueTo(this.gameObject, m_htTween);
    }

    void UpdateAlpha(float alpha)
    {
        // Keeps the color chosen by the Set method and changes only alpha.
        chip_txt.color = new Color(chip_txt.color.r, chip_txt.color.g, chip_txt.color.b, alpha);
    }

    #endregion
    #endregion
}

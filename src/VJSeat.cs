/*
 * Drives one seat's result display in a card round: a turn countdown whose radial fills drain each
 * frame, then the result card with its name text, a special-hand animation and a reward multiplier
 * badge, and a card bar that slides or scales in and out. OpenCountdownTurn arms the timer that
 * Update drains, and HideTurn or the timer running out hides it again. ShowScore later empties the
 * same fills and picks its effects from the inherited scoreCard. The card bar's state is one flag
 * shared by the scale and force methods, so a scale-in is ignored while the bar is already up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VJSeat : ResultPopupUnit
{
    [Header("Content & Mask position")]
    public GameObject content;
    public GameObject vjCard_frame;
    public GameObject vjCard_frame_show_mask;
    public GameObject vjCard_frame_hide_mask;

    [Header("Popup Receive Chip")]
    public Transform popupReceiveChipContent;
    
    [Header("Card Unit Content")]
    public Transform cardUnitContent;
    
    [Header("VJ Result")]
    public GameObject detail_frame_obj;
    public Text detail_txt;
    public GameObject vj_countdown_obj;
    public Image vj_countdown_fill_img_right;
    public Image vj_countdown_fill_img_left;
    public Image countdown_fill_img;
    public GameObject countdown_frame_obj;

    public GameObject doublePositionMask1;
    public GameObject doublePositionMask2;
    
    /// <summary>
    /// Supplies the special label units. Awake looks it up in the scene when it is not assigned,
    /// and ShowScore needs it to be present.
    /// </summary>
    private VJChairManager chairManager;

    /// <summary>
    /// start_countdown gates the drain in Update, and current_time counts down in seconds from
    /// max_time, which OpenCountdownTurn sets.
    /// </summary>
    private bool start_countdown = false;
    private float current_time;
    private float max_time;

    private int number;
    private bool isShowTurn = false;

    private Color m_defultColor;
    
    private Hashtable m_htTween = new Hashtable();
    private Hashtable ht_tween = new Hashtable();
    /// <summary>
    /// True from a scale-in or force-show until the scale-out finishes or a force-hide; both scale
    /// methods check it before running.
    /// </summary>
    private bool isCardbarAlreadyScale = false;

    public int Number
    {
        get{return number;}
    }
    
    public bool IsShowTurn
    {
        get{return isShowTurn;}
    }

    /// <summary>
    /// Empties every countdown fill and hides the result, countdown and card bar objects so the
    /// seat starts blank. detail_txt must be assigned because its color is read here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        if(chairManager == null)
        {
            chairManager = FindObjectOfType<VJChairManager>();
        }

        if (countdown_fill_img != null)
        {
            countdown_fill_img.fillAmount = 0;
        }

        if (vj_countdown_fill_img_left != null && vj_countdown_fill_img_right != null)
        {
            vj_countdown_fill_img_right.fillAmount = 0;
            vj_countdown_fill_img_left.fillAmount = 0;
        }
        
        m_defultColor = detail_txt.color;

        FENRARIXHelper.SetActive(doubleFrame_left_obj, false);
        FENRARIXHelper.SetActive(detail_frame_obj,false);
        FENRARIXHelper.SetActive(detail_txt, false);
        FENRARIXHelper.SetActive(doubleFrame_right_obj, false);
        FENRARIXHelper.SetActive(my_doubleFrame_obj, false);
        FENRARIXHelper.SetActive(vj_countdown_obj, false);
        FENRARIXHelper.SetActive(countdown_frame_obj, false);
        FENRARIXHelper.SetActive(vjCard_frame, false);
    }

    void Start()
    {
    }

    void Update()
    {
        if (start_countdown)
        {
            current_time -= Time.deltaTime * 1;
            // The fill is the share of time left, since the *100 and *0.01 cancel out: with
            // max_time 10 and 7.5 s left it gives 0.75.
            float fill = (current_time * 100 / max_time) * 0.01f;
            if (countdown_fill_img != null)
            {
                countdown_fill_img.fillAmount = fill;
            }

            if (vj_countdown_fill_img_left != null && vj_countdown_fill_img_right != null)
            {
                vj_countdown_fill_img_right.fillAmount = fill;
                vj_countdown_fill_img_left.fillAmount = fill;
            }
            
            // When time runs out the countdown hides itself, but isShowTurn stays true until
            // HideTurn clears it.
            if (current_time <= 0)
            {
                start_countdown = false;
                FENRARIXHelper.SetActive(countdown_frame_obj, false);
                FENRARIXHelper.SetActive(vj_countdown_obj, false);
            }
        }
    }

    public void InitChair(int chairNumber)
    {
        number = chairNumber;
    }

    public void SetPlayerData(PlayerData playerData)
    {
        this.playerData = playerData;
    }
    
    /// <summary>
    /// Starts a turn timer of time seconds: the fills go full, the countdown shows and the detail
    /// hides, and Update drains it from the next frame. Calling it again restarts the timer from
    /// full.
    /// </summary>
    public void OpenCountdownTurn(int time)
    {
        current_time = time;
        max_time = time;
        if (countdown_fill_img != null)
        {
            countdown_fill_img.fillAmount = 1;
        }

        if (vj_countdown_fill_img_left != null && vj_countdown_fill_img_right != null)
        {
            vj_countdown_fill_img_right.fillAmount = 1;
            vj_countdown_fill_img_left.fillAmount = 1;
        }
        
        FENRARIXHelper.SetActive(countdown_frame_obj, true);
        FENRARIXHelper.SetActive(vj_countdown_obj, true);
        FENRARIXHelper.SetActive(detail_frame_obj, false);
        FENRARIXHelper.SetActive(detail_txt, false);
        isShowTurn = true;
        start_countdown = true;
    }

    /// <summary>
    /// Acts only if a turn was opened, so a second call changes nothing.
    /// </summary>
    public void HideTurn()
    {
        if (isShowTurn)
        {
            isShowTurn = false;
            start_countdown = false;
            FENRARIXHelper.SetActive(countdown_frame_obj, false);
            FENRARIXHelper.SetActive(vj_countdown_obj, false);
            FENRARIXHelper.SetActive(detail_frame_obj, false);
            FENRARIXHelper.SetActive(detail_txt, false);
        }
    }

    /// <summary>
    /// Presents the scored hand after delay seconds. It readies the special label, schedules the
    /// color and detail calls for each hand type, empties the countdown fills, shows or hides the
    /// multiplier badge, and shows the card bar at once.
    /// </summary>
    public override void ShowScore(float delay)
    {
        base.ShowScore(delay);

        // The label unit is fetched once from chairManager and then kept, so a label equipped
        // later does not replace it. Without an equipped label, the label_1 asset is used.
        if (playerData.special_label_equip != null)
        {
            if (my_special_animevnt == null)
            {
                my_special_animevnt = chairManager.GetSpecialLabelUnit(playerData.special_label_equip.asset_name);
                my_special_animevnt.gameObject.transform.SetParent(my_special_content.transform);
                // The label sits at local (1,1,1) under my_special_content and is left inactive
                // here.
                my_special_animevnt.transform.localPosition = Vector3.one;
                my_special_animevnt.transform.localScale = Vector3.one;
                my_special_animevnt.gameObject.SetActive(false);
            }
        }
        else
        {
            if (my_special_animevnt == null)
            {
                my_special_animevnt = chairManager.GetSpecialLabelUnit("label_1");
                my_special_animevnt.gameObject.transform.SetParent(my_special_content.transform);
                my_special_animevnt.transform.localPosition = Vector3.one;
                my_special_animevnt.transform.localScale = Vector3.one;
                my_special_animevnt.gameObject.SetActive(false);
            }
        }

        if (scoreCard != null)
        {
            switch (scoreCard.type)
            {
                // Normal hands show the detail text at once. ShowScoreDetail runs again, with the
                // normal color, after delay.
                case CardResultType.NORMAL:
                    Invoke("SetNormalTextColor", delay);
                    Invoke("ShowScoreDetail", delay);
                    ShowScoreDetail();
                    break;
                // Each special case resets the label animation and fires its own trigger. It then
                // applies the special color and calls ShowBuyinDetail after delay; types with no
                // case get no text scheduled.
                case CardResultType.STRAIGHT:
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Straight");
                    }

                    Invoke("SetSpecialTextColor", delay);
                    Invoke("ShowBuyinDetail", delay);
                    break;
                case CardResultType.ROYAL:
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Royal");
                    }

                    Invoke("SetSpecialTextColor", delay);
                    Invoke("ShowBuyinDetail", delay);
                    break;
                case CardResultType.KIND:
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Kind");
                    }
                    
                    Invoke("SetSpecialTextColor", delay);
                    Invoke("ShowBuyinDetail", delay);
                    break;
                case CardResultType.POKEIGHT:
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Pok8");
                    }

                    Invoke("SetSpecialTextColor", delay);
                    Invoke("ShowBuyinDetail", delay);
                    break;
                case CardResultType.POKNINE:
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Pok9");
                    }

                    Invoke("SetSpecialTextColor", delay);
                    Invoke("ShowBuyinDetail", delay);
                    break;
                default:
                    break;
            }
            
            // scoreCard is checked for null above, and the multiplier check below checks it
            // again, so a null scoreCard hides the badge.
            isShowResult = true;
        }

        // Empties the countdown fills for the result view.
        if (countdown_fill_img != null)
        {
            countdown_fill_img.fillAmount = 0;
        }

        if (vj_countdown_fill_img_left != null && vj_countdown_fill_img_right != null)
        {
            vj_countdown_fill_img_right.fillAmount = 0;
            vj_countdown_fill_img_left.fillAmount = 0;
        }

        // A multiplier above 1 shows the badge. Cards with a size under 3 use the position of
        // doublePositionMask1, and larger cards use that of doublePositionMask2.
        if (scoreCard != null && scoreCard.doubleReward > 1)
        {
            ShowDouble();
            if (scoreCard.size < 3)
            {
                my_doubleFrame_obj.transform.localPosition = doublePositionMask1.transform.localPosition;
            }
            else
            {
                my_doubleFrame_obj.transform.localPosition = doublePositionMask2.transform.localPosition;
            }

            // The scale is reset to one first because ScaleFrom jumps to the given x and y of 0
            // and grows back to the current scale, here over 0.3 s after delay.
            my_doubleFrame_obj.transform.localScale = Vector3.one;
            my_doubleFrame_obj.SetActive(true);

            m_htTween.Clear();
            m_htTween.Add("x", 0);
            m_htTween.Add("y", 0);
            m_htTween.Add("delay", delay);
            m_htTween.Add("easeType", iTween.EaseType.easeOutBack);
            m_htTween.Add("time", 0.3);
            iTween.ScaleFrom(my_doubleFrame_obj.gameObject, m_htTween);

            my_doubleFrame_obj.SetActive(true);

            if (!isShowDouble)
            {
                isShowDouble = true;
            }
        }
        else
        {
            FENRARIXHelper.SetActive(my_doubleFrame_obj, false);
            FENRARIXHelper.SetActive(doubleFrame_left_obj, false);
            FENRARIXHelper.SetActive(doubleFrame_right_obj, false);
        }

        FENRARIXHelper.SetActive(vjCard_frame, true);
    }
    
    /// <summary>
    /// Picks the badge sprite from doubles_big_sp by multiplier: 2 gives index 0, 3 gives index 1
    /// and 5 gives index 2. Any other value keeps the current sprite. scoreCard must be set before
    /// this is called.
    /// </summary>
    public override void ShowDouble()
    {
        if (scoreCard.doubleReward == 2)
        {
            if (my_doubleFrame_img != null)
            {
                my_doubleFrame_img.sprite = doubles_big_sp[0];
            }
        }
        else if (scoreCard.doubleReward == 3)
        {
            if (my_doubleFrame_img != null)
            {
                my_doubleFrame_img.sprite = doubles_big_sp[1];
            }
        }
        else if (scoreCard.doubleReward == 5)
        {
            if (my_doubleFrame_img != null)
            {
                my_doubleFrame_img.sprite = doubles_big_sp[2];
            }
        }
    }

    /// <summary>
    /// Also applies the inherited special color to this seat's detail text; SetNormalTextColor does
    /// the same with the normal color.
    /// </summary>
    public override void SetSpecialTextColor()
    {
        base.SetSpecialTextColor();
        detail_txt.color = resultSpecialColor;
    }

    public override void SetNormalTextColor()
    {
        base.SetNormalTextColor();
        detail_txt.color = resultNormalColor;
    }
    
    /// <summary>
    /// With a scoreCard set, it empties the countdown fills and shows the card's name in the detail
    /// frame. Without one, only the base behaviour runs.
    /// </summary>
    public override void ShowScoreDetail()
    {
        base.ShowScoreDetail();
        
        if (scoreCard != null)
        {
            if (countdown_fill_img != null)
            {
                countdown_fill_img.fillAmount = 0;
            }

            if (vj_countdown_fill_img_left != null && vj_countdown_fill_img_right != null)
            {
                vj_countdown_fill_img_right.fillAmount = 0;
                vj_countdown_fill_img_left.fillAmount = 0;
            }

            // Concatenating onto an empty string turns a null name into empty text.
            detail_txt.text = string.Empty + scoreCard.name;
            FENRARIXHelper.SetActive(detail_frame_obj, true);
            FENRARIXHelper.SetActive(detail_txt, true);
        }
    }

    /// <summary>
    /// Adds hiding of all three multiplier badge objects to the base reset.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        FENRARIXHelper.SetActive(my_doubleFrame_obj,false);
        FENRARIXHelper.SetActive(doubleFrame_left_obj, false);
        FENRARIXHelper.SetActive(doubleFrame_right_obj, false);
    }

    /// <summary>
    /// Resets through Clear and also hides the detail frame and text. The countdown and the card
    /// bar stay as they are.
    /// </summary>
    public void HideResult()
    {
        Clear();
        FENRARIXHelper.SetActive(detail_frame_obj, false);
        FENRARIXHelper.SetActive(detail_txt, false);
        FENRARIXHelper.SetActive(my_doubleFrame_obj, false);
        FENRARIXHelper.SetActive(doubleFrame_left_obj, false);
        FENRARIXHelper.SetActive(doubleFrame_right_obj, false);
    }

    /// <summary>
    /// Snaps the card bar to the hide marker, then moves it in local space to the show marker's x
    /// and y over 0.5 s; TweenHideTopPanel does the reverse. Neither method changes the scale flag
    /// or whether the bar is active.
    /// </summary>
    public void TweenShowTopPanel()
    {
        if (content != null && vjCard_frame != null)
        {
            vjCard_frame.transform.localPosition = vjCard_frame_hide_mask.transform.localPosition;

            ht_tween.Clear();
            ht_tween.Add("x", vjCard_frame_show_mask.transform.localPosition.x);
            ht_tween.Add("y", vjCard_frame_show_mask.transform.localPosition.y);
            ht_tween.Add("easeType", iTween.EaseType.easeOutBack);
            ht_tween.Add("time", 0.5f);
            ht_tween.Add("islocal", true);
            iTween.MoveTo(vjCard_frame, ht_tween);
        }
    }

    public void TweenHideTopPanel()
    {
        if (content != null && vjCard_frame != null)
        {
            vjCard_frame.transform.localPosition = vjCard_frame_show_mask.transform.localPosition;
            ht_tween.Clear();
            ht_tween.Add("x", vjCard_frame_hide_mask.transform.localPosition.x);
            ht_tween.Add("y", vjCard_frame_hide_mask.transform.localPosition.y);
            ht_tween.Add("easeType", iTween.EaseType.easeOutBack);
            ht_tween.Add("time", 0.5f);
            ht_tween.Add("islocal", true);
            iTween.MoveTo(vjCard_frame, ht_tween);
        }
    }
    
    /// <summary>
    /// Runs only when the bar is not already up. It stops any bar tween, places the bar at the show
    /// marker, activates it and grows it from zero to full size over 0.5 s.
    /// </summary>
    public void TweenScaleShowVJCardBar()
    {
        if (content != null && vjCard_frame != null && !isCardbarAlreadyScale)
        {
            iTween.Stop(vjCard_frame);
            
            vjCard_frame.transform.localPosition = vjCard_frame_show_mask.transform.localPosition;
            vjCard_frame.transform.localScale = Vector3.one;
            
            FENRARIXHelper.SetActive(vjCard_frame, true);
            
            ht_tween.Clear();
            ht_tween.Add("scale", Vector3.zero);
            ht_tween.Add("easeType", iTween.EaseType.easeOutBack);
            ht_tween.Add("time", 0.5f);
            iTween.ScaleFrom(vjCard_frame, ht_tween);

            isCardbarAlreadyScale = true;
        }
    }
    
    /// <summary>
    /// Runs only while the bar is up. Scale is set to zero so that ScaleFrom one shrinks the bar
    /// from full size to nothing. The flag stays true until OnFinishScaleHideCardBar, so a scale-in
    /// during these 0.5 s is ignored.
    /// </summary>
    public void TweenScaleHideCardBar()
    {
        if (content != null && vjCard_frame != null && isCardbarAlreadyScale)
        {
            iTween.Stop(vjCard_frame);
            
            vjCard_frame.transform.localPosition = vjCard_frame_show_mask.transform.localPosition;
            vjCard_frame.transform.localScale = Vector3.zero;
            
            FENRARIXHelper.SetActive(vjCard_frame, true);

            ht_tween.Clear();
            ht_tween.Add("scale", Vector3.one);
            ht_tween.Add("easeType", iTween.EaseType.easeInBack);
            ht_tween.Add("time", 0.5f);
            ht_tween.Add("oncompletetarget", this.gameObject);
            ht_tween.Add("oncomplete", "OnFinishScaleHideCardBar");
            iTween.ScaleFrom(vjCard_frame, ht_tween);
        }
    }

    /// <summary>
    /// iTween calls this when the shrink ends. It deactivates the bar and allows the next scale-in.
    /// </summary>
    void OnFinishScaleHideCardBar()
    {
        isCardbarAlreadyScale = false;
        FENRARIXHelper.SetActive(vjCard_frame, false);
    }

    /// <summary>
    /// Shows the bar at full size with no animation. Stopping the tweens first stops a pending
    /// shrink from finishing and hiding the bar again.
    /// </summary>
    public void ForceShowCardBar()
    {
        if (content != null && vjCard_frame != null)
        {
            iTween.Stop(vjCard_frame);
            
            vjCard_frame.transform.localPosition = vjCard_frame_show_mask.transform.localPosition;
            vjCard_frame.transform.localScale = Vector3.one;
            
            FENRARIXHelper.SetActive(vjCard_frame, true);

            isCardbarAlreadyScale = true;
        }
    }

    /// <summary>
    /// Hides the bar at once and clears the flag itself, because stopping the tween means
    /// OnFinishScaleHideCardBar will not run.
    /// </summary>
    public void ForceHideCardBar()
    {
        if (content != null && vjCard_frame != null)
        {
            iTween.Stop(vjCard_frame);
            
            vjCard_frame.transform.localPosition = vjCard_frame_show_mask.transform.localPosition;
            vjCard_frame.transform.localScale = Vector3.zero;
            
            FENRARIXHelper.SetActive(vjCard_frame, false);
            
            isCardbarAlreadyScale = false;
        }
    }
}

/*
 * A seat in the room that extends the result popup with sitting state, a turn countdown bar, a
 * score label and a profile button. Sit and Stand toggle occupancy; Stand also drops the player
 * and card and clears the popup. OpenCountdownTurn starts a timer that Update drains each frame
 * into countdown_fill_img. The bar is hidden when HideTurn is called or the timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class VJChair : ResultPopupUnit
{
    [Header("UI VJ Chair")]
    public Image countdown_fill_img;
    public GameObject countdown_frame_obj;
    public Text score_txt;

    private ChairManager chairManager;
    private bool isSitting = false;
    public bool IsSitting { get { return isSitting; } }
    /// <summary>
    /// Returns false when the seat has no player.
    /// </summary>
    public bool IsDealer
    {
        get
        {
            if (playerData != null)
            {
                return playerData.isDealer;
            }

            return false;
        }
    }
    private int number;
    public int Number { get { return number; } }

    private bool isShowTurn = false;
    public bool IsShowTurn { get { return isShowTurn; } }

    private bool start_countdown;
    private float current_time;
    private float max_time;

    public void InitChair(int chairNumber)
    {
        this.number = chairNumber;
    }

    protected override void Awake()
    {
        // Runs the base Awake first, looks up a ChairManager when none is set, and hides both win
        // objects, the special animator and the countdown. special_animevnt and
        // countdown_frame_obj must be assigned.
        base.Awake();
        if(chairManager == null)
        {
            chairManager = FindObjectOfType<ChairManager>();
        }
        FENRARIXHelper.SetActive(win_obj, false);
        FENRARIXHelper.SetActive(my_win_obj, false);

        special_animevnt.gameObject.SetActive(false);
        countdown_frame_obj.gameObject.SetActive(false);
        isSitting = false;
    }

    // Use this for initialization
    void Start ()
    {
	}

    private void Update()
    {
        if (start_countdown)
        {
            current_time -= Time.deltaTime * 1;

            // The fill is the fraction of time left. With max_time 10, after 2.5 seconds
            // current_time is 7.5 and the fill is 0.75.
            float fill = ((current_time * 100) / max_time) * 0.01f;
            countdown_fill_img.fillAmount = fill;

            // When time runs out, the bar stops and hides, but isShowTurn stays true until
            // HideTurn is called.
            if(current_time <= 0)
            {
                start_countdown = false;
                countdown_frame_obj.SetActive(false);
            }
        }
    }

    public void SetPlayerData(PlayerData playerData)
    {
        this.playerData = playerData;
    }

    public void SetDealer(bool isDealer)
    {
        if (playerData != null)
        {
            playerData.isDealer = isDealer;
        }
    }

    /// <summary>
    /// These are declared without override, so a call made through a ResultPopupUnit reference
    /// reaches the base hooks instead.
    /// </summary>
    public void SetSpecialTextColor()
    {
        score_txt.color = resultSpecialColor;
    }

    public void SetNormalTextColor()
    {
        score_txt.color = resultNormalColor;
    }

    public void ShowScoreDetail()
    {
        if(scoreCard != null)
        {
            score_txt.text = "" + scoreCard.name;
        }
    }

    public void Sit()
    {
        this.isSitting = true;
    }

    public void Stand()
    {
        // After Stand, ShowScore does nothing until a card is set again.
        this.playerData = null;
        this.scoreCard = null;
        this.isSitting = false;
        Clear();
    }

    public void OpenCountdownTurn(int time)
    {
        // time is in seconds and serves as both the starting value and the total for the fill
        // ratio, so it needs to be above 0.
        current_time = time;
        max_time = time;

        countdown_fill_img.fillAmount = 1f;
        countdown_frame_obj.SetActive(true);
        isShowTurn = true;
        start_countdown = true;
    }

    public void HideTurn()
    {
        if (isShowTurn)
        {
            isShowTurn = false;
            start_countdown = false;
            countdown_frame_obj.SetActive(false);
        }
    }

    public void HideResult()
    {
        Clear();
    }

    public override void Clear()
    {
        base.Clear();
    }

    /// <summary>
    /// The base marks the result shown even when there is no score card; without one the double
    /// frame is hidden.
    /// </summary>
    public override void ShowScore(float delay)
    {
        base.ShowScore(delay);

        // After the base call, a multiplier above 1 sets the sprites through ShowDouble and pops
        // in doubleFrame_left_obj, including for the local player. Otherwise the local player's
        // frame or the left frame is hidden.
        if (scoreCard != null && scoreCard.doubleReward > 1)
        {
            ShowDouble();
            doubleFrame_left_obj.transform.localScale = Vector3.one;
            doubleFrame_left_obj.SetActive(true);

            Hashtable hash = new Hashtable();
            hash.Add("x", 0);
            hash.Add("y", 0);
            hash.Add("delay", delay);
            hash.Add("easeType", iTween.EaseType.easeOutBounce);
            hash.Add("time", 0.3);
            iTween.ScaleFrom(doubleFrame_left_obj.gameObject, hash);

            doubleFrame_left_obj.SetActive(true);

            if (!isShowDouble)
            {
                isShowDouble = true;
            }
        }
        else
        {
            if(playerData != null && playerData.isMe)
            {
                my_doubleFrame_obj.SetActive(false);
            }
            else
            {
                doubleFrame_left_obj.SetActive(false);
            }
        }
        
        // This marks the result shown even when the base returned early for a missing card.
        isShowResult = true;
    }

    /// <summary>
    /// Uses win_obj, never my_win_obj, and only while a player is set. Like HideScore, it is
    /// declared without override.
    /// </summary>
    public void ShowWin(float delay)
    {
        if(playerData != null)
        {
            win_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            win_obj.SetActive(true);

            Hashtable hash = new Hashtable();
            hash.Add("x", 0);
            hash.Add("y", 0);
            hash.Add("delay", delay);
            hash.Add("easeType", iTween.EaseType.easeOutBounce);
            hash.Add("time", 0.3);
            iTween.ScaleFrom(win_obj.gameObject, hash);
        }
    }

    /// <summary>
    /// Only deactivates special_animevnt. Unlike the base version, it keeps the reference and
    /// leaves m_isUsing unchanged.
    /// </summary>
    public void HideScore()
    {
        if (playerData != null)
        {
            special_animevnt.gameObject.SetActive(false);
        }
        isShowSpecical = false;
    }

    public void OnClickedOpenProfile()
    {
        // Nothing happens on an empty seat; chairManager must have been found in Awake.
        if(playerData != null)
        {
            chairManager.OnClickedOpenProfile(3, playerData.uid);
        }
    }
}

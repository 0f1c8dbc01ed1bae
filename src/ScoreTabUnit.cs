/*
 * Shows one seat's score tab: the hand name, an optional multiplier badge, and a win, lose or draw
 * badge that pops in and later shrinks away. Init records the seat position, and SetScore stores
 * the card that ShowScoreName reads. Hide ends in OnFinishHide, which Invoke runs once the shrink
 * tween has had time to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScoreTabUnit : MonoBehaviour
{
    public GameObject frame_obj;
    public Text score_txt;
    public GameObject doubleFrame_obj;
    public Text doubleFrame_txt;
    public GameObject win_obj;
    public GameObject lose_obj;
    public GameObject draw_obj;

    private ScoreCard scoreCard;
    /// <summary>
    /// The seat position passed to Init, read-only from outside.
    /// </summary>
    public int NumberPosition { get { return chairNumberPos; } }
    private int chairNumberPos;

	// Use this for initialization
	void Start ()
    {
        // Start runs before this object's first frame, so a ShowScoreName call made before then is
        // undone here.
        frame_obj.SetActive(false);
        doubleFrame_obj.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Init(int numberPosition)
    {
        chairNumberPos = numberPosition;
    }

    public void SetScore(ScoreCard scoreCard)
    {
        this.scoreCard = scoreCard;
    }

    /// <summary>
    /// SetScore must run first. The multiplier badge appears only for values above 1; for example,
    /// doubleReward 3 shows "x3". For 1 or less the badge keeps its current state, which is hidden
    /// after Start or OnFinishHide.
    /// </summary>
    public void ShowScoreName()
    {
        score_txt.text = "" + scoreCard.name;
        frame_obj.gameObject.SetActive(true);

        if(scoreCard.doubleReward > 1)
        {
            doubleFrame_txt.text = "x" + scoreCard.doubleReward;
            doubleFrame_obj.SetActive(true);
        }
    }

    public void ShowWin(float delay)
    {
        // 0.25 by 0.2 is the badges' resting scale. ScaleFrom animates from 0 up to the scale set
        // here, and Hide and OnFinishHide restore the same value.
        win_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        win_obj.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("delay", delay);
        hash.Add("easeType", iTween.EaseType.easeOutBounce);
        hash.Add("time", 0.3);
        iTween.ScaleFrom(win_obj.gameObject, hash);
    }

    public void ShowLose(float delay)
    {
        lose_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        lose_obj.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("delay", delay);
        hash.Add("easeType", iTween.EaseType.easeOutBounce);
        hash.Add("time", 0.3);
        iTween.ScaleFrom(lose_obj.gameObject, hash);
    }

    public void ShowDraw(float delay)
    {
        draw_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        draw_obj.SetActive(true);

        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("delay", delay);
        hash.Add("easeType", iTween.EaseType.easeOutBounce);
        hash.Add("time", 0.3);
        iTween.ScaleFrom(draw_obj.gameObject, hash);
    }

    public void Hide(float delay)
    {
        // Stopping any running pop-in tweens and resetting the scale gives the shrink tween a
        // fixed starting point, whatever state a Show call left behind.
        iTween.Stop(draw_obj);
        iTween.Stop(win_obj);
        iTween.Stop(lose_obj);

        win_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        lose_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        draw_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);

        //tween ตัวเล็กลงแทน

        Hashtable hash = new Hashtable();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("delay", delay);
        hash.Add("easeType", iTween.EaseType.easeInBounce);
        hash.Add("time", 0.3);
        hash.Add("islocal", true);
        // ScaleTo with islocal shrinks all three badges to 0 in x and y over 0.3 seconds after the
        // delay, including badges that were never shown.
        iTween.ScaleTo(draw_obj, hash);

        hash.Clear();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("delay", delay);
        hash.Add("easeType", iTween.EaseType.easeInBounce);
        hash.Add("time", 0.3);
        hash.Add("islocal", true);
        iTween.ScaleTo(lose_obj, hash);

        hash.Clear();
        hash.Add("x", 0);
        hash.Add("y", 0);
        hash.Add("delay", delay);
        hash.Add("easeType", iTween.EaseType.easeInBounce);
        hash.Add("time", 0.3);
        hash.Add("islocal", true);
        iTween.ScaleTo(win_obj, hash);

        // The timing matches the end of the tween, delay plus 0.3 seconds. OnFinishHide is called
        // by name, so it must keep that name.
        Invoke("OnFinishHide", delay + 0.3f);
    }

    private void OnFinishHide()
    {
        // The resting scale is restored before each badge is deactivated so the next Show starts
        // at the right size; the frame and multiplier badge are hidden too.
        draw_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        draw_obj.SetActive(false);

        win_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        win_obj.SetActive(false);
        lose_obj.transform.localScale = new Vector3(0.25f, 0.2f, 1f);
        lose_obj.SetActive(false);
        frame_obj.gameObject.SetActive(false);

        doubleFrame_obj.SetActive(false);
    }
}

/*
 * Shows one entry of a top-donor list: a frame sprite chosen by rank and the donor's avatar, which
 * fade and move in once the picture has loaded. SetData loads a new donor only when the uid
 * changes. TweenFadeShow and TweenFadeHide run a 0.5 second alpha tween that reaches
 * UpdateTweenAlpha by name, alongside the Effect_Move slide.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TopDonateUnit : MonoBehaviour
{
    [Header("Sprite frame")]
    public Sprite topRank_sp;
    public Sprite normal_sp;

    [Header("UI")]
    public Effect_Move content;
    public Image frame;
    public RawImage player_rwimg;

    private bool haveData = false;
    public bool HaveData { get { return haveData; } }

    /// <summary>
    /// This starts as an empty object rather than null, so the first SetData compares against its
    /// default uid.
    /// </summary>
    private TopDonateBO topDonateBO = new TopDonateBO();
    private bool isLoadPlayerImageSuccess = false;

    private void Awake()
    {
        // The content stays hidden until TweenFadeShow turns it on.
        FENRARIXHelper.SetActive(content.gameObject, false);
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    System.Collections.IEnumerator test()
    {
        yield return new WaitForSeconds(4);
        TweenFadeShow();
    }

    /// <summary>
    /// Compares references, not uid, so a separate object with the same values counts as different.
    /// </summary>
    public bool HaveDifferentData(TopDonateBO topDonateBO)
    {
        if(this.topDonateBO == topDonateBO)
        {
            return false;
        }

        return true;
    }

    public void SetData(TopDonateBO topDonateBO, int rank)
    {
        // A call with the same uid does nothing, so a change of rank alone does not update the
        // frame.
        if(this.topDonateBO != null && this.topDonateBO.uid != topDonateBO.uid)
        {
            //clear data before
            this.topDonateBO = topDonateBO;
            isLoadPlayerImageSuccess = false;

            //set frame
            if (rank == 1)
            {
                frame.sprite = topRank_sp;
            }
            else
            {
                frame.sprite = normal_sp;
            }

            //new player data
            AssetGameManager.Instance.GetPicture(topDonateBO.uid.ToString(), topDonateBO.avatar, (tx2d) =>
            {
                player_rwimg.texture = tx2d;
                isLoadPlayerImageSuccess = true;

                TweenFadeShow();
            });
        }
    }

    public void TweenFadeShow()
    {
        Hashtable hash = new Hashtable();
        FENRARIXHelper.SetActive(content.gameObject, true);

        frame.color = new Color(1f, 1f, 1f, 0);
        player_rwimg.color = new Color(1f, 1f, 1f, 0);

        content.MoveIn();

        hash.Add("from", 0);
        hash.Add("to", 1);
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeInOutSine);
        // onupdatetarget and onupdate make iTween call UpdateTweenAlpha on this object with each
        // value from 0 to 1.
        hash.Add("onupdatetarget", gameObject);
        hash.Add("onupdate", "UpdateTweenAlpha");
        iTween.ValueTo(gameObject, hash);
    }

    public void TweenFadeHide()
    {
        Hashtable hash = new Hashtable();
        FENRARIXHelper.SetActive(content.gameObject, true);

        frame.color = new Color(1f, 1f, 1f, 1f);
        player_rwimg.color = new Color(1f, 1f, 1f, 1f);

        content.MoveOut();

        // After the fade-out, content stays active with an alpha of 0.
        hash.Add("from", 1);
        hash.Add("to", 0);
        hash.Add("time", 0.5f);
        hash.Add("easeType", iTween.EaseType.easeInOutSine);
        hash.Add("onupdatetarget", gameObject);
        hash.Add("onupdate", "UpdateTweenAlpha");
        iTween.ValueTo(gameObject, hash);
    }

    private void UpdateTweenAlpha(float value)
    {
        // Content is re-activated on every step, so it stays on throughout both tweens.
        FENRARIXHelper.SetActive(content.gameObject, true);
        frame.color = new Color(1f, 1f, 1f, value);
        player_rwimg.color = new Color(1f, 1f, 1f, value);
    }
}

/*
 * Drives the result popup over a player's seat. It chooses visuals for a score card, a life count,
 * a reward multiplier and a win state, with the my_ fields used for the local player and the UI
 * PLAYER fields used for every other seat. Most display methods branch on playerData.isMe, so
 * playerData should be set before a result is shown. SetScoreCard stores the card that ShowScore
 * and ShowDouble read. ShowScore starts the hand animation and sound at once and schedules the
 * colour and detail hooks with Invoke after the delay. HideScore and Clear release the animator
 * events, and Clear also hides the win and multiplier objects and resets the flags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Collections;

public class ResultPopupUnit : MovePath
{
    [Header("SPRITE")]
    public Sprite[] doubles_small_sp;
    public Sprite[] doubles_big_sp;
    /// <summary>
    /// ShowLife indexes this by play_life - 1, so a player with 3 lives shows lifes_sprite[2].
    /// </summary>
    public Sprite[] lifes_sprite;

    [Header("UI ME")]
    public GameObject my_special_content;
    public AnimatorEvent my_special_animevnt;
    public Image my_doubleFrame_img;
    public GameObject my_doubleFrame_obj;
    public GameObject my_win_obj;
    public Image my_life_img;

    [Header("UI PLAYER")]
    public GameObject special_content;
    public AnimatorEvent special_animevnt;
    public Image doubleFrame_left_img;
    public GameObject doubleFrame_left_obj;
    public Image doubleFrame_right_img;
    public GameObject doubleFrame_right_obj;
    public GameObject win_obj;
    public Image life_img;
    public AnimatorEvent liftPoint_anim;
    public GameObject lifePoint_particle;

    public Color resultNormalColor = Color.green;
    public Color resultSpecialColor = Color.red;

    public PlayerData playerData;
    protected ScoreCard scoreCard;
    /// <summary>
    /// HideScore resets isShowSpecical, and Clear resets all three flags to false.
    /// </summary>
    protected bool isShowSpecical = false;
    protected bool isShowDouble = false;
    protected bool isShowResult = false;

    // very special case that need to trace variable
    protected int current_play_life = 0;

    /// <summary>
    /// Set at the end of ShowScore when a card is present, and reset to false by Clear.
    /// </summary>
    public bool IsShowResult { get { return isShowResult; } }

    /// <summary>
    /// Call this before ShowScore or ShowDouble; ShowScore does nothing while the card is null.
    /// </summary>
    public void SetScoreCard(ScoreCard scoreCard)
    {
        this.scoreCard = scoreCard;
    }


    public virtual void ShowScore(float delay)
    {
        // This returns before isShowResult is set, so a missing card leaves the result unmarked in
        // this class.
        if (scoreCard == null)
        {
            return;
        }

        // Each special hand (STRAIGHT, ROYAL, KIND, POKEIGHT, POKNINE) plays its animator trigger
        // and sound immediately and delays only the colour and detail calls. NORMAL plays no
        // animation or sound, and any other type only sets isShowResult.
        switch (scoreCard.type)
        {
            case CardResultType.NORMAL:
                // Invoke finds methods by name, so renaming SetNormalTextColor or ShowScoreDetail
                // makes these delayed calls silently stop.
                Invoke("SetNormalTextColor", delay);
                Invoke("ShowScoreDetail", delay);
                break;
            case CardResultType.STRAIGHT:
                // For the local player, nothing plays when my_special_animevnt is null;
                // special_animevnt is not used in its place.
                if (playerData != null && playerData.isMe)
                {
                    if (my_special_animevnt != null)
                    {
                        // Each special branch calls Default before PlayWithTrigger. HideScore and
                        // Clear null these references, so after either runs no hand animation
                        // plays until the field is assigned again.
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Straight");
                    }
                }
                else if (special_animevnt)
                {
                    special_animevnt.Default();
                    special_animevnt.PlayWithTrigger("Straight");
                }
                // POKEIGHT and POKNINE have their own sound clips; the other special hands share
                // this one.
                FENRARIXSoundManager.Instance.PlaySFX("SFX_player special hand", false);

                Invoke("SetSpecialTextColor", delay);
                Invoke("ShowBuyinDetail", delay);
                break;
            case CardResultType.ROYAL:
                if (playerData != null && playerData.isMe)
                {
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Royal");
                    }
                }
                else if (special_animevnt)
                {
                    special_animevnt.Default();
                    special_animevnt.PlayWithTrigger("Royal");
                }
                Invoke("SetSpecialTextColor", delay);
                Invoke("ShowBuyinDetail", delay);
                FENRARIXSoundManager.Instance.PlaySFX("SFX_player special hand", false);
                break;
            case CardResultType.KIND:
                if (playerData != null && playerData.isMe)
                {
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Kind");
                    }
                }
                else if (special_animevnt)
                {
                    special_animevnt.Default();
                    special_animevnt.PlayWithTrigger("Kind");
                }
                Invoke("SetSpecialTextColor", delay);
                Invoke("ShowBuyinDetail", delay);
                FENRARIXSoundManager.Instance.PlaySFX("SFX_player special hand", false);
                break;
            case CardResultType.POKEIGHT:
                if (playerData != null && playerData.isMe)
                {
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Pok8");
                    }
                }
                else if (special_animevnt)
                {
                    special_animevnt.Default();
                    special_animevnt.PlayWithTrigger("Pok8");
                }
                FENRARIXSoundManager.Instance.PlaySFX("SFX_player pok8", false);

                Invoke("SetSpecialTextColor", delay);
                Invoke("ShowBuyinDetail", delay);
                break;
            case CardResultType.POKNINE:
                if (playerData != null && playerData.isMe)
                {
                    if (my_special_animevnt != null)
                    {
                        my_special_animevnt.Default();
                        my_special_animevnt.PlayWithTrigger("Pok9");
                    }
                }
                else if (special_animevnt)
                {
                    special_animevnt.Default();
                    special_animevnt.PlayWithTrigger("Pok9");
                }
                FENRARIXSoundManager.Instance.PlaySFX("SFX_player pok9", false);

                Invoke("SetSpecialTextColor", delay);
                Invoke("ShowBuyinDetail", delay);
                break;
            default:
                break;
        }

        // This is set for every card type, including types the switch ignores.
        isShowResult = true;
    }

    /// <summary>
    /// Waits one second, then runs action. It only runs when started with StartCoroutine.
    /// </summary>
    IEnumerator YeildExcuteMethod(Action action)
    {
        yield return new WaitForSeconds(1f);
        action();
    }

    /// <summary>
    /// These four are empty hooks that ShowScore reaches through Invoke; subclasses give them
    /// behaviour.
    /// </summary>
    public virtual void SetSpecialTextColor()
    {

    }

    public virtual void SetNormalTextColor()
    {

    }

    public virtual void ShowScoreDetail()
    {

    }

    public virtual void ShowBuyinDetail()
    {

    }

    /// <summary>
    /// Applies a life count and shows its sprite. current_play_life holds the last value applied,
    /// with 0 meaning none yet. On the first non-zero value the sprite is only shown. A changed
    /// value also plays liftPoint_anim and restarts the particle, and an equal value shows the
    /// sprite again. For example, 3 followed by 2 plays the effect and shows lifes_sprite[1].
    /// Nothing happens while playerData is null.
    /// </summary>
    public void UpdatePlayLife(int play_life)
    {
        if (playerData != null)
        {
            if (current_play_life == 0)
            {
                playerData.play_life = play_life;
                current_play_life = play_life;

                // A count of 0 is stored without calling ShowLife, so current_play_life stays 0
                // and the next update is treated as a first one.
                if (current_play_life > 0)
                {
                    ShowLife();
                }
            }
            else if (current_play_life != play_life)
            {
                playerData.play_life = play_life;
                current_play_life = play_life;

                //particle
                liftPoint_anim.Play();
                // Switching the particle off and then on restarts it, even if it was already
                // active.
                FENRARIXHelper.SetActive(lifePoint_particle, false);
                FENRARIXHelper.SetActive(lifePoint_particle, true);

                if (current_play_life > 0)
                {
                    ShowLife();
                }
            }
            else
            {
                playerData.play_life = play_life;
                current_play_life = play_life;

                if (current_play_life > 0)
                {
                    ShowLife();
                }
            }
        }
    }

    public void ShowLife()
    {
        // Only other players get a life sprite; for the local player this does nothing. play_life
        // must lie between 1 and lifes_sprite.Length.
        if(playerData != null && playerData.play_life > 0)
        {
            if(playerData != null && playerData.isMe)
            {
            }
            else
            {
                if(life_img != null)
                {
                    life_img.sprite = lifes_sprite[playerData.play_life - 1];
                    life_img.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Picks multiplier sprites from scoreCard.doubleReward: 2, 3 and 5 map to index 0, 1 and 2,
    /// and any other value leaves the sprites unchanged. It sets sprites only and does not activate
    /// the frame objects. scoreCard must be non-null.
    /// </summary>
    public virtual void ShowDouble()
    {
        if (scoreCard.doubleReward == 2)
        {
            if (playerData != null && playerData.isMe)
            {
                if (my_doubleFrame_img != null)
                {
                    my_doubleFrame_img.sprite = doubles_big_sp[0];
                }
            }
            else
            {
                // For other seats, both the left and right frames get the same small sprite.
                if (doubleFrame_left_img != null)
                {
                    doubleFrame_left_img.sprite = doubles_small_sp[0];
                }
                if (doubleFrame_right_img != null)
                {
                    doubleFrame_right_img.sprite = doubles_small_sp[0];
                }
            }
        }
        else if (scoreCard.doubleReward == 3)
        {
            if (playerData != null && playerData.isMe)
            {
                if (my_doubleFrame_img != null)
                {
                    my_doubleFrame_img.sprite = doubles_big_sp[1];
                }
            }
            else
            {
                if (doubleFrame_left_img != null)
                {
                    doubleFrame_left_img.sprite = doubles_small_sp[1];
                }
                if (doubleFrame_right_img != null)
                {
                    doubleFrame_right_img.sprite = doubles_small_sp[1];
                }
            }
        }
        else if (scoreCard.doubleReward == 5)
        {
            if (playerData != null && playerData.isMe)
            {
                if (my_doubleFrame_img != null)
                {
                    my_doubleFrame_img.sprite = doubles_big_sp[2];
                }
            }
            else
            {
                if (doubleFrame_left_img != null)
                {
                    doubleFrame_left_img.sprite = doubles_small_sp[2];
                }
                if (doubleFrame_right_img != null)
                {
                    doubleFrame_right_img.sprite = doubles_small_sp[2];
                }
            }
        }
    }

    public void ShowWin(float delay)
    {
        if (playerData != null && playerData.isMe)
        {
            if (my_win_obj != null)
            {
                // Scale is set to 1 first because ScaleFrom tweens from x and y of 0 back to the
                // current scale. The object therefore bounces from nothing to full size over 0.3
                // seconds after the delay. Without this reset, a scale left small by an earlier
                // tween would become the end size.
                my_win_obj.transform.localScale = new Vector3(1f, 1f, 1f);
                my_win_obj.SetActive(true);

                Hashtable hash = new Hashtable();
                hash.Add("x", 0);
                hash.Add("y", 0);
                hash.Add("delay", delay);
                hash.Add("easeType", iTween.EaseType.easeOutBounce);
                hash.Add("time", 0.3);
                iTween.ScaleFrom(my_win_obj.gameObject, hash);
            }
        }
        else
        {
            if (win_obj != null)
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
    }

    /// <summary>
    /// Hides and releases only the animator event for this player's side and drops the reference;
    /// the win and double objects stay as they are.
    /// </summary>
    public void HideScore()
    {
        if (playerData != null && playerData.isMe)
        {
            if (my_special_animevnt != null)
            {
                my_special_animevnt.Hide();
                // m_isUsing is cleared before the reference is dropped, so the animator event is
                // left marked as not in use.
                my_special_animevnt.m_isUsing = false;
                my_special_animevnt = null;
            }
        }
        else
        {
            if (special_animevnt != null)
            {
                special_animevnt.Hide();
                special_animevnt.m_isUsing = false;
                special_animevnt = null;
            }
        }
        isShowSpecical = false;
    }

    /// <summary>
    /// Works without regard to isMe. Both win objects, all three multiplier frames and both
    /// animator events are hidden, and the flags return to false. The life sprite is not touched.
    /// </summary>
    public virtual void Clear()
    {
        isShowResult = false;
        isShowDouble = false;
        isShowSpecical = false;
        if (win_obj != null)
        {
            win_obj.SetActive(false);
        }
        if (my_win_obj != null)
        {
            my_win_obj.SetActive(false);
        }

        if (doubleFrame_left_obj != null)
        {
            doubleFrame_left_obj.SetActive(false);
        }

        if (doubleFrame_right_obj != null)
        {
            doubleFrame_right_obj.SetActive(false);
        }

        if (my_doubleFrame_obj != null)
        {
            my_doubleFrame_obj.SetActive(false);
        }

        //special
        if (special_animevnt != null)
        {
            special_animevnt.Hide();
            special_animevnt.m_isUsing = false;
            special_animevnt = null;
        }

        //special
        if (my_special_animevnt != null)
        {
            my_special_animevnt.Hide();
            my_special_animevnt.m_isUsing = false;
            my_special_animevnt = null;
        }
    }
}

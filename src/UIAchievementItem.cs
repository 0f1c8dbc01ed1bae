/*
 * Shows one scroller row: an achievement's icon, title, progress and reward. It also runs the
 * claim animation for that row. OnClick on a finished entry plays the Pop animation only when no
 * row is animating and no claim is pending. The static isPlayAnimation and animationObject limit
 * this to one animating row across all rows. An animation event, relayed by
 * UIAchievement_MarkAnimation, calls OnClickAnimationFinish, which clears those flags and passes
 * the claim to UIAchievement. After a successful claim, RefreshData stores the next entry and
 * plays the icon's Refresh animation, whose event calls ReloadData to redraw. SetData is the
 * scroller's entry point and first finishes any claim animation still running on this row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementItem : MonoBehaviour
{
    const string reward_PopAnimation = "Pop";
    const string reward_IdleAnimation = "Idle";
    const string reward_UnclickableIdleAnimation = "IdleUnclickable";
    
    [Space(-10)]
    [Header("UI Object")]
    [SerializeField]private Image icon;
    [SerializeField]private Text header;
    [SerializeField]private Text progressNumber;
    [SerializeField]private Image progressBar;
    [SerializeField]private Image reward_Icon;
    [SerializeField]private Text reward_Amount;
    [SerializeField]private Animator animator;
    [SerializeField]private Animator iconAnimator;
    [SerializeField]private Animation rewardIconAnimator;

    private int id;
    private AchievementData achievementData;

    /// <summary>
    /// Static, so it is shared by every row. This blocks a second row's click while one Pop
    /// animation runs.
    /// </summary>
    private static bool isPlayAnimation = false;
    /// <summary>
    /// Set when the scroller gives this row new data during its animation. While it is set,
    /// RefreshData and ReloadData do nothing, so the claim result cannot overwrite the newly
    /// assigned entry. It is cleared only by the next OnClick.
    /// </summary>
    private bool isRefreshWhilePlayAnimation = false;



    [SerializeField]private float minProgressBarSize = 40;
    [SerializeField]private float maxProgressBarSize = 250;

    // Store the current animation being played.
    // So to stop playing if scroller refresh.
    private static UIAchievementItem animationObject;

    private UIAchievement uiAchievement;

    public void SetData(AchievementData _achievementData) {
        // Fetched here as well as in Start, because the scroller can call SetData on a new row
        // before its Start has run.
        uiAchievement = UI_Page<UIAchievement>.instance;

        // Check if this item is still playing.
        if (animationObject == this && isPlayAnimation) {
            isRefreshWhilePlayAnimation = true;

            // Then stop the animator.
            animator.StopPlayback();
            // This sends the claim for the old entry, because achievementData is replaced only
            // further down.
            OnClickAnimationFinish();
        }
        
        // Both looping animations are placed at the global real time, so every row's loop runs in
        // step no matter when the row was filled.
        rewardIconAnimator["Loop-Scaling"].time = Time.realtimeSinceStartup;
        animator.PlayInFixedTime("label Bounce",1, Time.realtimeSinceStartup);
        iconAnimator.Play("None");
        
        achievementData = _achievementData;

        id = _achievementData.id;
        icon.sprite = _achievementData.icon;
        header.text = _achievementData.title;
        // The fill ratio is progress over progressMax. For example, 3 of 10 gives 0.3.
        progressBar.fillAmount = ((float)_achievementData.progress / (float)_achievementData.progressMax);
        progressNumber.text = _achievementData.progress + " / " + _achievementData.progressMax;

        if (_achievementData.isFinish)
        {
            animator.Play(reward_IdleAnimation, 0, 0);
        }
        else
        {
            animator.Play(reward_UnclickableIdleAnimation, 0, 0);
        }

        reward_Icon.sprite = achievementData.rewardSprite;
        // A quantity of 1 shows no number. Quantities from 10000 up use the short form, and
        // anything else uses the full form, so 12000 is short and 9999 is full.
        if (achievementData.rewardQty == 1)
        {
            reward_Amount.text = "";
        }
        else if (achievementData.rewardQty >= 10000)
        {
            reward_Amount.text = FENRARIXHelper.ConvertShortCurrency(achievementData.rewardQty);
        }
        else
        {
            reward_Amount.text = FENRARIXHelper.ConvertCurrency(achievementData.rewardQty);
        }
    }

    public void OnClick() {
        // Starts only for a finished entry, with no other row animating and no claim waiting for
        // the server.
        if (achievementData.isFinish && !isPlayAnimation && !UIAchievement.isWaitinngResponse) {
            isPlayAnimation = true;
            animationObject = this;
            isRefreshWhilePlayAnimation = false;
            animator.Play(reward_PopAnimation, 0, 0);
            FENRARIXSoundManager.Instance.PlaySFX("SFX_spin table win");
        }
    }

    /// <summary>
    /// Called by the Pop animation's event, or directly from SetData or OnDestroy. The guard makes
    /// sure the claim is forwarded only once per click.
    /// </summary>
    public void OnClickAnimationFinish() {
        if (isPlayAnimation)
        {
            animationObject = null;
            isPlayAnimation = false;
            uiAchievement.ClickOnItem(id, achievementData, this);
        }
    }

    /// <summary>
    /// Does not redraw anything. The Refresh animation's event calls ReloadData later, which shows
    /// the stored entry.
    /// </summary>
    public void RefreshData(AchievementData _achievementData) {
        if (isRefreshWhilePlayAnimation == false)
        {
            achievementData = _achievementData;
            iconAnimator.Play("Refresh");
        }
    }

    /// <summary>
    /// Redraws from the stored entry, in the same way as SetData. The short-currency threshold here
    /// is above 99999, so 50000 shows in full here but in short form from SetData.
    /// </summary>
    public void ReloadData() {
        if (isRefreshWhilePlayAnimation)
        {
            return;
        }
        
        rewardIconAnimator["Loop-Scaling"].time = Time.realtimeSinceStartup;
        animator.PlayInFixedTime("label Bounce",1, Time.realtimeSinceStartup);
        iconAnimator.Play("None");

        id = achievementData.id;
        icon.sprite = achievementData.icon;
        header.text = achievementData.title;
        progressBar.fillAmount = ((float)achievementData.progress / (float)achievementData.progressMax);
        progressNumber.text = achievementData.progress + " / " + achievementData.progressMax;

        if (achievementData.isFinish)
        {
            animator.Play(reward_IdleAnimation, 0, 0);
        }
        else
        {
            animator.Play(reward_UnclickableIdleAnimation, 0, 0);
        }

        reward_Icon.sprite = achievementData.rewardSprite;
        if (achievementData.rewardQty == 1)
        {
            reward_Amount.text = "";
        }
        else if (achievementData.rewardQty>99999)
        {
            reward_Amount.text = FENRARIXHelper.ConvertShortCurrency(achievementData.rewardQty);
        }
        else
        {
            reward_Amount.text = FENRARIXHelper.ConvertCurrency(achievementData.rewardQty);
        }


    }

    public void Start() {
        uiAchievement = UI_Page<UIAchievement>.instance;
    }

    /// <summary>
    /// If this row is destroyed mid-animation, the claim is still forwarded and the static flags
    /// are reset, so other rows can be clicked again.
    /// </summary>
    public void OnDestroy() {
        if (animationObject == this && isPlayAnimation)
        {
            animator.StopPlayback();
            OnClickAnimationFinish();
        }

        if(uiAchievement != null)
        {
            if(uiAchievement.scroller != null)
            {
                if (uiAchievement.scroller.itemDictionary != null)
                {
                    UIAchievementItem temp;
                    // Removes this row's transform from the scroller's cache only when an entry
                    // for it exists.
                    uiAchievement.scroller.itemDictionary.TryGetValue(this.transform, out temp);
                    if (temp != null)
                    {
                        uiAchievement.scroller.itemDictionary.Remove(this.transform);
                    }
                }
            }
        }
    }

}

/*
 * Relays animation events from the wheel's animator to the daily-reward page, which it fetches
 * from the page's static instance in Start. Each handler forwards to the matching EditorAPI
 * method, which is how the page learns that its animations have finished.
 */
using UnityEngine;

public class UI_DailyRewardAnimatorScript : MonoBehaviour
{
    #region Variable
    UI_DailyReward script_DailyReward;
    #endregion

    #region Unity CallBack
    private void Start()
    {
        script_DailyReward = UI_DailyReward.instance;
    }
    #endregion

    #region Animation CallBack
    public void AnimationCall_FinishOpenAnimationAPI()
    {
        script_DailyReward.EditorAPI_OnOpenAnimatorFinish();
    }

    public void AnimationCall_FinishCloseAnimationAPI()
    {
        script_DailyReward.EditorAPI_OnCloseAnimationFinish();
    }

    public void AnimationCall_FinishRewardAnimationAPI()
    {
        script_DailyReward.EditorAPI_OnRewardAnimationFinish();
    }

    public void AnimationCall_StartShowButton()
    {
        script_DailyReward.EditorAPI_ShowButton();
    }

    #endregion
}

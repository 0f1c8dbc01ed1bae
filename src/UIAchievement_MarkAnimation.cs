/*
 * Passes an animation event on to the row's OnClickAnimationFinish.
 */
using UnityEngine;

public class UIAchievement_MarkAnimation : MonoBehaviour
{

    [SerializeField] private UIAchievementItem item;

    public void CallAnimationFinish() {
        item.OnClickAnimationFinish();
    }
        
}

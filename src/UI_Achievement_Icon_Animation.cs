/*
 * Passes an animation event on to the row's ReloadData, so the row redraws with its stored entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Achievement_Icon_Animation : MonoBehaviour
{
    [SerializeField] private UIAchievementItem item;

    public void CallChangeIcon() {
        item.ReloadData();
    }
}

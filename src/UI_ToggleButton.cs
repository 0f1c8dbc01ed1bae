/*
 * Cycles value through setting_StateCount states on each click, playing a button sound and firing
 * one animator trigger; SetButtonState jumps straight to the end of a named state.
 */
using UnityEngine;

public class UI_ToggleButton : MonoBehaviour
{
    [SerializeField] Animator ui_Button_Animator;

    public int value;

    [SerializeField] int setting_StateCount = 2;
    [SerializeField] string setting_Animation_Trigger = string.Empty;

    public void SetButtonState(string _animationState)
    {
        ui_Button_Animator.Play(_animationState, 0, 1f);
    }

    public void OnClick()
    {
        FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
        value++;
        if (value == setting_StateCount)
        {
            value = 0;
        }
        ui_Button_Animator.SetTrigger(setting_Animation_Trigger);
    }
}

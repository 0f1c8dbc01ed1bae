/*
 * Drives the animator of an equip check mark. PlayAnimation fires the Equip or Unequip trigger and
 * marks the mark as playing. SetEquiped jumps to the resting equipped or unequipped state, first
 * waiting out an equip-on or equip-off transition that is still running. Only one SetEquiped wait
 * is pending at a time; a new call cancels the previous one.
 */
using System.Collections;
using UnityEngine;

public class UI_EquipedItem_Mark : MonoBehaviour
{
    //Component
    [SerializeField]
    private AnimatorEvent animEvent = null;
    private Animator anim;

    //Const String
    private const string animation_state_check_equip_on = "check_equip_on";
    private const string animation_state_check_equiped = "check_equiped";
    private const string animation_state_check_equip_off = "check_equip_off";
    private const string animation_state_check_unequiped = "check_unequiped";

    private const string animation_param_equip = "Equip";
    private const string animation_param_unequip = "Unequip";

    //Animation Status
    private bool isPlaying = false;
    public bool IsPlaying { get { return isPlaying; } }

    private Coroutine waitingForSettingEquipment = null;
    public bool IsWaitingForSettingEquipment { get { return (waitingForSettingEquipment != null); } }

    private void Awake()
    {
        anim = animEvent.GetAnimator();
    }

    public void SetEquiped(bool _isEquiped)
    {
        ClearSettingEquipment();
        IEnumerator routine = DelaySettingEquipment(_isEquiped);
        // The first step runs right here. If no transition is playing, the resting state is
        // applied at once, no coroutine starts and IsWaitingForSettingEquipment stays false.
        // Otherwise the partly run routine is handed to StartCoroutine to finish.
        if (routine.MoveNext())
        {
            waitingForSettingEquipment = StartCoroutine(routine);
        }
    }

    private IEnumerator DelaySettingEquipment(bool _isEquiped)
    {
        var stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        //等待廣場動畫播放結束
        if (stateInfo.IsName(animation_state_check_equip_on) || stateInfo.IsName(animation_state_check_equip_off))
        {
            // normalizedTime reaches 1 at the end of one pass through the state, so this polls
            // every frame until the transition clip has played through.
            while (stateInfo.normalizedTime < 1f)
            {
                yield return null;
                stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            }
        }

        isPlaying = false;
        if (_isEquiped)
        {
            animEvent.PlayAnimation(animation_state_check_equiped);
        }
        else
        {
            animEvent.PlayAnimation(animation_state_check_unequiped);
        }

        // Clears the handle so IsWaitingForSettingEquipment reports false once the resting state
        // is set.
        ClearSettingEquipment();
    }

    private void ClearSettingEquipment()
    {
        if (IsWaitingForSettingEquipment)
        {
            StopCoroutine(waitingForSettingEquipment);
            waitingForSettingEquipment = null;
        }
    }

    public void PlayAnimation(bool _isEquiped)
    {
        isPlaying = true;
        if (_isEquiped)
        {
            animEvent.PlayWithTrigger(animation_param_equip);
        }
        else
        {
            animEvent.PlayWithTrigger(animation_param_unequip);
        }
    }

    /// <summary>
    /// 裝備動畫結束
    /// </summary>
    private void OnFinishEquiped()
    {
        isPlaying = false;
        animEvent.PlayAnimation(animation_state_check_equiped);
    }

    private void OnFinishUnequiped()
    {
        isPlaying = false;
        animEvent.PlayAnimation(animation_state_check_unequiped);
    }
}

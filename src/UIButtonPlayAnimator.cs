/*
 * Plays a one-shot animation on a target animator when clicked, with a cooldown. OnClicked sets
 * isClicking and starts EndCountdown, which clears the flag after delay seconds, so clicks inside
 * that window are ignored. The target object is activated, then the first parameter named "active"
 * or "show" decides the action: flip the "active" bool, or fire the "show" trigger. onPlayEvent
 * runs only when something was actually played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EventTrigger))]
public class UIButtonPlayAnimator : MonoBehaviour
{
    public AnimatorEvent animatorEvent;
    public float delay;

    public UnityEvent onPlayEvent;

    private bool isClicking;

    public void OnClicked()
    {
        if (!isClicking)
        {
            isClicking = true;
            StartCoroutine(EndCountdown());
            AnimatorControllerParameter[] parameters = animatorEvent.anim.parameters;
            animatorEvent.gameObject.SetActive(true);
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i].name == "active")
                {
                    bool isActive = animatorEvent.anim.GetBool("active");
                    animatorEvent.PlayWithBool("active", !isActive);
                    if (onPlayEvent != null) { onPlayEvent.Invoke(); }
                    return;
                }
                else if (parameters[i].name == "show")
                {
                    bool isShow = animatorEvent.anim.GetBool("show");
                    // If show is already true, nothing plays and onPlayEvent is skipped, but the
                    // cooldown still runs.
                    if (isShow == false)
                    {
                        animatorEvent.PlayWithTrigger("show");
                        if (onPlayEvent != null) { onPlayEvent.Invoke(); }
                    }
                    return;
                }
            }
        }
    }

    IEnumerator EndCountdown()
    {
        yield return new WaitForSeconds(delay);
        isClicking = false;
    }
}

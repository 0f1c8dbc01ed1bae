/*
 * Controls the reward mark on a gift letter row through an Animator. Play starts the Click state
 * once, and isPlay blocks repeats until FinishAnimation clears it and tells the owning UIInboxItem
 * to send the claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Inbox_Item_Mark
	: MonoBehaviour
{
	#region SetupValue
	[SerializeField] UIInboxItem uiInboxItem;
	[SerializeField] private Animator animator;

	private const string animation_ClickState = "Click";
	private const string animation_IdleState = "Idle";
	private const string animation_IdleClickableState = "IdleClickable";
	#endregion

	private bool isPlay = false;

	public void Play()
	{
		if(isPlay)
		{
			return;
		}

		isPlay = true;
		animator.Play(animation_ClickState, 0, 0f);
	}

	public void SetClickable()
	{
		animator.Play(animation_IdleClickableState, 0, 0f);
	}

	public void Reset()
	{
		// If a click animation is still pending when the row is reused, finishing it here sends
		// that letter's claim before the row shows new data.
		if(isPlay)
		{
			FinishAnimation();			
		}

		// Layer 1's bounce is offset by real time, so every mark bounces in step whenever it is
		// reset.
		animator.PlayInFixedTime("label Bounce", 1, Time.realtimeSinceStartup);
		animator.Play(animation_IdleState, 0, 0f);
	}

	public void FinishAnimation()
	{
		isPlay = false;
		uiInboxItem.OnFinishAnimation();
	}
}

/*
 * Shows a floating text for a wheel-of-fortune outcome, which is a gained amount, a lost amount or
 * a not-enough-chips message, each in its own colour. SetReward and SetLostChip only set the text
 * and colour. TweenPopup then shows the text and plays the animator's Reward trigger, and
 * TweenPopupNotEnoughChip does both steps in one call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWheelofFortunePopup : MonoBehaviour
{
	#region public field
	#endregion

	#region private field
	[SerializeField] Text reward_chip_txt;
	[SerializeField] AnimatorEvent popup_animevnt;
	[SerializeField] Color rewardColorText;
	[SerializeField] Color payChipColorText;
	Vector3 defualt_reward_position;
	#endregion

	#region methord
	// Use this for initialization
	void Start ()
	{
        if(reward_chip_txt == null)
        {
            // When the text is not set in the inspector, it and its AnimatorEvent are found under
            // the object named WheelofFortuneRewardPopup, which must then exist in the scene.
            reward_chip_txt = GameObject.Find("WheelofFortuneRewardPopup").GetComponentInChildren<Text>();
            popup_animevnt = reward_chip_txt.gameObject.GetComponent<AnimatorEvent>();
        }

		reward_chip_txt.gameObject.SetActive(false);
		// The position is read after the lookup, so it is the text's local position as the scene
		// starts.
		defualt_reward_position = reward_chip_txt.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetReward (int reward)
	{
		reward_chip_txt.text = "+" + FENRARIXHelper.ConvertCurrency(reward);
		reward_chip_txt.color = rewardColorText;
	}

	public void TweenPopup ()
	{
		reward_chip_txt.gameObject.SetActive(true);
		// Default runs before the Reward trigger on each call, so each outcome plays through the
		// same call sequence.
		popup_animevnt.Default();
		popup_animevnt.PlayWithTrigger("Reward");
	}

    public void TweenPopupNotEnoughChip()
    {
        reward_chip_txt.gameObject.SetActive(true);
		
		if(GameManager.Instance.runMode == GameManager.RunModeType.NORMAL)
		{
        	// Text comes from TextManager in NORMAL run mode and a fixed literal otherwise, and it
        	// is drawn in white, not in either outcome colour.
        	reward_chip_txt.text = TextManager.GetText("moneynotenough");
		}else{
			reward_chip_txt.text = "ชิปไม่พอ";
		}

        reward_chip_txt.color = Color.white;

        TweenPopup();
    }

	public void SetLostChip(int payChip)
	{
		reward_chip_txt.text = "-" + FENRARIXHelper.ConvertCurrency(payChip);
		reward_chip_txt.color = payChipColorText;
	}

	#endregion
}

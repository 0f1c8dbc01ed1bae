/*
 * Shows one daily reward slot by copying the reward's sprite and writing its amount with thousands
 * separators.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyRewardItem : MonoBehaviour
{
    [SerializeField]
    Image image;

    [SerializeField]
    Text amount;

    public void SetData(DailyRewardData _rewardData)
    {
        image.sprite = _rewardData.rewardSprite;
        amount.text = _rewardData.amount.ToString("N0");
    }
}

/*
 * Turns a DailyRewardBO into display data by choosing a name and sprite for each reward type. Chip
 * and gold rewards pick one of three icons by comparing the amount with thresholds on
 * UI_DailyReward. Item rewards take their name and icon from the attached itemBO.
 */
using UnityEngine;

public class DailyRewardData {
    public int id;
    public int itemID;
    public string rewardName;
    public Sprite rewardSprite;
    public int amount;
    public RewardType rewardType;

    public DailyRewardData(DailyRewardBO _rewardData) {
        id = _rewardData.id;
        itemID = _rewardData.item_id;
        amount = _rewardData.reward_qty;

        switch (_rewardData.type) {
            case "CHIP":
                rewardType = RewardType.CHIP;
                rewardName = "Chip";

                // Thresholds are checked from the largest down; e.g. with a tier-2 threshold of
                // 1000 and a tier-3 threshold of 5000, an amount of 2000 gets the tier-2 icon and
                // 5000 gets the tier-3 icon.
                if(amount >= UI_Page<UI_DailyReward>.instance.setting_ChipIcon3_Qty)
                    rewardSprite = UI_Page<UI_DailyReward>.instance.setting_Chip3_Icon;
                else if(amount >= UI_Page<UI_DailyReward>.instance.setting_ChipIcon2_Qty)
                    rewardSprite = UI_Page<UI_DailyReward>.instance.setting_Chip2_Icon;
                else
                    rewardSprite = UI_Page<UI_DailyReward>.instance.setting_Chip_Icon;

                break;
            case "GOLD":
                rewardType = RewardType.GOLD;
                rewardName = "Diamon";

                if(amount >= UI_Page<UI_DailyReward>.instance.setting_DiamondIcon3_Qty)
                    rewardSprite = UI_Page<UI_DailyReward>.instance.setting_Diamon3_Icon;
                else if(amount >= UI_Page<UI_DailyReward>.instance.setting_DiamondIcon2_Qty)
                    rewardSprite = UI_Page<UI_DailyReward>.instance.setting_Diamon2_Icon;
                else
                    rewardSprite = UI_Page<UI_DailyReward>.instance.setting_Diamon_Icon;
                break;
            // rewardType is not assigned in this case and keeps its default value.
            case "ITEM":
                rewardName = _rewardData.itemBO.name;
                rewardSprite = AssetGameManager.Instance.GetResourceSpriteItemIcon(_rewardData.itemBO.asset_name);
                break;
        }
    }
}

/*
 * Builds the display data for one ad reward kind (1 is chips, 2 is the chip buff, 3 is the exp
 * buff) from the player's stored ad strings and UIAds assets. claimDate is parsed from the stored
 * current date, while expireDate is the current time plus the stored number of seconds.
 */
using UnityEngine;
using System;

public class AdsRewardData {
    public Sprite rewardIcon;
    public string rewardName;
    public string description;
    public int rewardType;
    public DateTime claimDate;
    public DateTime expireDate;

    public AdsRewardData(int _type) {
        GameManager game = GameManager.GetInstance();

        // If any of the three expire strings is null or empty, the constructor returns before
        // setting anything, so every field keeps its default, including rewardType 0.
        if (string.IsNullOrEmpty(game.Me.ads_Chip_ExpireDate) || string.IsNullOrEmpty(game.Me.ads_BuffExp_ExpireDate) || string.IsNullOrEmpty(game.Me.ads_BuffChip_ExpireDate))
            return;

        rewardType = _type;

        // A type other than 1, 2 or 3 keeps rewardType but leaves the icon, the texts and both
        // dates unset.
        switch (_type) {
            case 1: // CHIP REWARD
                rewardIcon = UI_Page<UIAds>.instance.reward_Chip_Sprite;
                rewardName = TextManager.GetText("adreward_gain_name");
                claimDate = DateTime.Parse(game.Me.ads_Chip_CurrentDate);
                // The expire string is parsed as a count of seconds; e.g. "3600" gives a time one
                // hour after this object is built, so the result depends on when the constructor
                // runs.
                expireDate = DateTime.Now.AddSeconds(double.Parse(game.Me.ads_Chip_ExpireDate));
                description = TextManager.GetText(UI_Page<UIAds>.instance.reward_Chip_Description);
                break;
            case 2: // CHIP BUFF
                rewardIcon = UI_Page<UIAds>.instance.reward_ChipBuff_Sprite;
                rewardName = TextManager.GetText(UI_Page<UIAds>.instance.reward_ChipBuff_Text);
                claimDate = DateTime.Parse(game.Me.ads_BuffChip_CurrentDate);
                expireDate = DateTime.Now.AddSeconds(double.Parse(game.Me.ads_BuffChip_ExpireDate));
                description = TextManager.GetText(UI_Page<UIAds>.instance.reward_ChipBuff_Description);
                break;
            case 3: // EXP BUFF
                rewardIcon = UI_Page<UIAds>.instance.reward_ExpBuff_Sprite;
                rewardName = TextManager.GetText(UI_Page<UIAds>.instance.reward_ExpBuff_Text);
                claimDate = DateTime.Parse(game.Me.ads_BuffExp_CurrentDate);
                expireDate = DateTime.Now.AddSeconds(double.Parse(game.Me.ads_BuffExp_ExpireDate));
                description = TextManager.GetText(UI_Page<UIAds>.instance.reward_ExpBuff_Description);
                break;
        }
    }
}

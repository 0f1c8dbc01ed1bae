/*
 * Runs the rewarded-ads page, which has three slots: type 1 chip or gold, type 2 chip buff and
 * type 3 exp buff. A slot click records the type, sets isWaitingResponse and opens an ad. A
 * successful ad asks LobbyManager to claim that type. The server's answer comes back through
 * Server_SetReward and then Server_Response_Complete or Server_Response_Error. Both of these
 * rebuild the reward data, clear the waiting flags and refresh the lobby. Opening the page shows
 * or creates a banner and closing hides it. Initialize must run first because it assigns
 * adsManager.
 */
using DragonBoneCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAds : UI_Page_BasicAnimation<UIAds>
{
    [Space(5)]
    [Header("UI Object Reference")]
    [SerializeField] UIAdsItem[] uiAdsItems;
    [Space(5)]
    [SerializeField] RectTransform ui_BannerRect;
    [Space(5)]
    [SerializeField] RectTransform ui_RootCanvas_Rect;

    // Banner
    const RenderMode setting_canvasRenderMode = RenderMode.ScreenSpaceCamera;
    const string adBannerLabel_name = "UIAdsBanner";

    // Reward Sprite
    public Sprite reward_Chip_Sprite;
    public Sprite reward_Gold_Sprite;
    public Sprite reward_ChipBuff_Sprite;
    public Sprite reward_ExpBuff_Sprite;
    public string reward_Chip_Text = "chip";
    public string reward_Gold_Text = "diamond";
    public string reward_ChipBuff_Text = "Chip Buff";
    public string reward_ExpBuff_Text = "Exp Buff";
    public string reward_Chip_Description;
    public string reward_ChipBuff_Description;
    public string reward_ExpBuff_Description;
    /// <summary>
    /// Set by CallClaimMoneyAds and cleared in Server_ClearWaitResponse.
    /// </summary>
    [HideInInspector]public bool isForcingShowAdsResult;

    // For call back.
    [HideInInspector] public bool isWaitingResponse;
    /// <summary>
    /// Holds 1, 2 or 3, matching the array slot index plus one.
    /// </summary>
    [HideInInspector] public int currentWaitingType;

    AdsRewardData reward_Chip;
    AdsRewardData reward_ChipBuff;
    AdsRewardData reward_ExpBuff;

    LobbyManager lobbyManager;
    AdsManager adsManager;

    #region Static Method

    /// <summary>
    /// Slot 0 holds the type 1 chip reward, so this reports whether that ad can be claimed.
    /// </summary>
    public static bool GetClaimMoneyAdsAvailability() {
        return UI_Page<UIAds>.instance.uiAdsItems[0].GetAvailable();
    }

    /// <summary>
    /// Lets other code trigger the type 1 reward ad the same way a slot click does.
    /// </summary>
    public static void CallClaimMoneyAds() {
        if(UI_Page<UIAds>.instance.isForcingShowAdsResult == false)
        {
            UI_Page<UIAds>.instance.isForcingShowAdsResult = true;
        }

        UI_Page<UIAds>.instance.UI_AdsItem_OnClick(1);
    }

    #endregion

    #region Analytic

    /// <summary>
    /// One package object is reused and cleared before each event is logged.
    /// </summary>
    FirebaseAnalyticPackage temp_analyticPackage = new FirebaseAnalyticPackage();

    #endregion

    #region Start up

    private void Start()
    {
        lobbyManager = LobbyManager.GetInstance();
    }

    #endregion

    #region Server

    /// <summary>
    /// Only "CHIP" and "GOLD" change anything, and both write into the type 1 reward. For example,
    /// "GOLD" with 1500 sets the gold sprite and a name built from ConvertCurrency(1500), a space
    /// and the localized gold text. Analytics is logged for any type.
    /// </summary>
    public void Server_SetReward(string _type, int _qty) {
        switch (_type) {
            case "CHIP":
                reward_Chip.rewardIcon = reward_Chip_Sprite;
                reward_Chip.rewardName = FENRARIXHelper.ConvertCurrency(_qty) + " " + TextManager.GetText(reward_Chip_Text);
                break;
            case "GOLD":
                reward_Chip.rewardIcon = reward_Gold_Sprite;
                reward_Chip.rewardName = FENRARIXHelper.ConvertCurrency(_qty) + " " + TextManager.GetText(reward_Gold_Text);
                break;
        }
        if(FirebaseManager.Instance.IsInitialized){
            temp_analyticPackage.ClearPackage();
            temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_claim_ads_reward);
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_ads_reward_type, "Reward");
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_quanity, _qty.ToString());
            temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_game_currency, _type);
            FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
        }
    }

    public void Server_Response_Complete() {
        // Responses that arrive when no request is waiting are ignored.
        if (isWaitingResponse) {
            switch (currentWaitingType)
            {
                case 1:
                    // Type 1 logs no analytics here, because Server_SetReward already logged the
                    // reward.
                    UI_PopupResultPage.OpenGainADsResult(reward_Chip.rewardName, reward_Chip.rewardIcon, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                    break;
                case 2:
                    UI_PopupResultPage.OpenGainADsResult(reward_ChipBuff.rewardName, reward_ChipBuff.rewardIcon, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                    if (FirebaseManager.Instance.IsInitialized)
                    {
                        temp_analyticPackage.ClearPackage();
                        temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_claim_ads_reward);
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_ads_reward_type, "Buff : Chip");
                        FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
                    }
                    break;
                case 3:
                    UI_PopupResultPage.OpenGainADsResult(reward_ExpBuff.rewardName, reward_ExpBuff.rewardIcon, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                    if (FirebaseManager.Instance.IsInitialized)
                    {
                        temp_analyticPackage.ClearPackage();
                        temp_analyticPackage.SetPackageName(FirebaseAnalyticsDefine.event_claim_ads_reward);
                        temp_analyticPackage.AddContainer(FirebaseAnalyticsDefine.param_ads_reward_type, "Buff : Exp");
                        FirebaseManager.Instance.AnalyticsLogEvent(temp_analyticPackage);
                    }
                    break;
            }
                
            Server_ClearWaitResponse();
        }
    }

    /// <summary>
    /// The message is shown even when no request is waiting.
    /// </summary>
    public void Server_Response_Error(string _message)
    {
        UI_PopupResultPage.OpenTextResult(_message, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
        Server_ClearWaitResponse();
    }

    /// <summary>
    /// The popups are opened before this runs, so rebuilding the reward data afterwards does not
    /// change the text already shown.
    /// </summary>
    private void Server_ClearWaitResponse() {
        RefreshData();
        isWaitingResponse = false;
        isForcingShowAdsResult = false;
        lobbyManager.RefreshLobbyUI();
    }

    #endregion

    /// <summary>
    /// Each slot is rebuilt from a fresh AdsRewardData. The array order must match the types 1 to
    /// 3.
    /// </summary>
    private void RefreshData() {
        reward_Chip = new AdsRewardData(1);
        reward_ChipBuff = new AdsRewardData(2);
        reward_ExpBuff = new AdsRewardData(3);

        uiAdsItems[0].SetData(reward_Chip);
        uiAdsItems[1].SetData(reward_ChipBuff);
        uiAdsItems[2].SetData(reward_ExpBuff);
    }

    /// <summary>
    /// Data is refreshed before the banner appears, and the base open animation runs last. If
    /// ShowBanner reports that nothing was shown, the banner is created instead.
    /// </summary>
    protected override void Internal_OpenPage() {
        RefreshData();
        bool shown = adsManager.ShowBanner(adBannerLabel_name);
        if (shown == false)
        {
            adsManager.CreateBanner(adBannerLabel_name);
        }
        base.Internal_OpenPage();
    }

    /// <summary>
    /// The user data is refreshed and the banner is closed before the close animation starts.
    /// </summary>
    protected override void Internal_ClosePage()
    {
        lobbyManager.RefreshMyUserData();
        adsManager.CloseBanner(adBannerLabel_name);
        base.Internal_ClosePage();
    }

    /// <summary>
    /// Assigns adsManager, which every later banner and ad call depends on.
    /// </summary>
    public override IEnumerator Initialize()
    {
        adsManager = AdsManager.Instance;
        RefreshData();
        adsManager.CreateBanner(adBannerLabel_name);
        yield break;
    }

    public void OpenButton_Click() {
        UI_Page<UIAds>.OpenPage();
    }

    public void CloseButton_Click() {
        UI_Page<UIAds>.ClosePage();
    }

    /// <summary>
    /// Opens the description panel for the tapped slot. Unknown types do nothing.
    /// </summary>
    public void UI_AdsItemPanel_OnClick(int _type) {
        switch (_type) {
            case 1:
                UI_Description.OpenDescription(reward_Chip.rewardName,
                    reward_Chip.rewardIcon,
                    reward_Chip.description,
                    1);
                break;
            case 2:
                UI_Description.OpenDescription(reward_ChipBuff.rewardName,
                    reward_ChipBuff.rewardIcon,
                    reward_ChipBuff.description,
                    1);
                break;
            case 3:
                UI_Description.OpenDescription(reward_ExpBuff.rewardName,
                    reward_ExpBuff.rewardIcon,
                    reward_ExpBuff.description,
                    1);
                break;
        }
    }

    /// <summary>
    /// Type 1 is also the path used by CallClaimMoneyAds.
    /// </summary>
    public void UI_AdsItem_OnClick(int _type) {
        isWaitingResponse = true;
        currentWaitingType = _type;
        adsManager.OpenAds(new AdsResultCallBackMethod(AdsCallBack));
    }

    /// <summary>
    /// Only Success goes on to a server claim. Skip and Fail each show a localized message.
    /// </summary>
    private void AdsCallBack(AdsResult _result)
    {
        switch(_result)
        {
            case AdsResult.Success:
                lobbyManager.ClaimAds(currentWaitingType);
                break;
            case AdsResult.Skip:
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("adreward_adskip"), null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                break;
            case AdsResult.Fail:
                UI_PopupResultPage.OpenTextResult(TextManager.GetText("adreward_failtoload"), null, false, UI_PopupResultPage.PopupHeaderType.Summary);
                break;
        }
    }

}

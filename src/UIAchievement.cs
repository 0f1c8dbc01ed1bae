/*
 * Runs the achievement page. It reduces GameManager.Achievements to one unclaimed AchievementData
 * per achievement type, gives that list to the scroller, and runs the claim flow. ClickOnItem on a
 * finished entry stores the entry and its row, sets the static isWaitinngResponse flag, and asks
 * LobbyManager to claim it. OnClaimSuccess rebuilds the list without redrawing. It then either
 * moves the claimed row on to the next entry of the same type or redraws all cells, shows the
 * reward popup and clears the flag. shouldAlertAchievementFinish records whether any listed entry
 * is finished, and Initialize uses it to switch the lobby's achievement mark on or off.
 */
using DragonBoneCore;
using Stores;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class UIAchievement : UI_Page_BasicAnimation<UIAchievement>
{
    [Space(5)]
    [Header("Other Script")]
    [HideInInspector]public bool shouldAlertAchievementFinish;
    public UIAchievementScroller scroller;
    GameManager gameManager;
    LobbyManager lobbyManager;

    [Space(5)]
    [Header("Setting Data")]
    public Sprite chip_icon;
    public Sprite gold_icon;

    /// <summary>
    /// The scroller receives this same list instance through SetList and SetListWithoutRefresh, so
    /// clearing or filling it also changes what the scroller reads.
    /// </summary>
    List<AchievementData> achievements = new List<AchievementData>();
    /// <summary>
    /// Holds the achievement types already taken in the current pass, so only the first unclaimed
    /// entry of each type is kept.
    /// </summary>
    HashSet<AchievementType> drawList = new HashSet<AchievementType>();

    /// <summary>
    /// Static so UIAchievementItem.OnClick can read it and refuse to start a new claim animation
    /// while a claim is in progress. SendClaimRequest sets it and OnClaimSuccess clears it.
    /// </summary>
    public static bool isWaitinngResponse;

    /// <summary>
    /// Captured when the claim is sent and read in OnClaimSuccess after the list has been rebuilt.
    /// </summary>
    AchievementData claimingAchievementData;
    UIAchievementItem claimingAcievementItem;
    AchievementData nextData;


    public void Start()
    {
        gameManager = GameManager.GetInstance();
        lobbyManager = LobbyManager.GetInstance();
    }

    public void OpenButton()
    {
        UI_Page<UIAchievement>.OpenPage();
    }

    public void CloseButton()
    {
        UI_Page<UIAchievement>.ClosePage();
    }

    public void ClickOnItem(int id, AchievementData _achievementData, UIAchievementItem _item)
    {
        // Unfinished entries are ignored, so only completed achievements can be claimed.
        if (_achievementData.isFinish)
        {
            SendClaimRequest(id, _achievementData, _item);
        }
    }

    public void OnClaimSuccess() {
        // Runs first so that achievements reflects the updated server data before the next-entry
        // search below.
        GetDataFromServerWithoutRefresh();

        bool isFoundNewIcon = false;

        for (int i = 0; i < achievements.Count; i++) {
            // Looks for an unclaimed entry of the claimed type with a different icon, such as the
            // next tier. If one is found, only the claimed row updates, playing its Refresh
            // animation. If none is found, every visible cell is redrawn.
            if (achievements[i].achievementType == claimingAchievementData.achievementType &&
                achievements[i].isClaim == false &&
                (claimingAchievementData.icon != achievements[i].icon))
            {
                isFoundNewIcon = true;
                nextData = achievements[i];
                break;
            }
        }

        if (isFoundNewIcon)
            claimingAcievementItem.RefreshData(nextData);
        else
            scroller.RefreshCells();
        
        lobbyManager.RefreshLobbyUI();

        // The popup uses the entry captured before the rebuild, so it shows the reward that was
        // just claimed.
        UI_PopupResultPage.OpenItemResult(claimingAchievementData.rewardName, claimingAchievementData.rewardSprite, claimingAchievementData.rewardQty, null, false, UI_PopupResultPage.PopupHeaderType.Summary);
        isWaitinngResponse = false;

    }

    private void SendClaimRequest(int id, AchievementData _claimingAchievementData, UIAchievementItem _item) {
        isWaitinngResponse = true;
        claimingAchievementData = _claimingAchievementData;
        claimingAcievementItem = _item;

        lobbyManager.ClaimAchievement(id);
    }

    /// <summary>
    /// Uses the same filter as Initialize but calls SetListWithoutRefresh, so visible rows keep
    /// their old content until OnClaimSuccess updates them. Example: the entries [A claimed, A tier
    /// 2, A tier 3, B] become [A tier 2, B].
    /// </summary>
    private void GetDataFromServerWithoutRefresh()
    {
        achievements.Clear();
        drawList.Clear();
        shouldAlertAchievementFinish = false;

        List<AchievementBO> lstAchievements = gameManager.Achievements;
        for (int i = 0; i < lstAchievements.Count; i++)
        {
            AchievementData currentData = new AchievementData(lstAchievements[i]);
            if (currentData.isClaim || drawList.Contains(currentData.achievementType))
            {
                continue;
            }
            
            if (currentData.isFinish && shouldAlertAchievementFinish == false)
            {
                shouldAlertAchievementFinish = true;
            }
            
            drawList.Add(currentData.achievementType);
            achievements.Add(currentData);
        }

        this.scroller.SetListWithoutRefresh(achievements);
    }

    /// <summary>
    /// Re-reads each existing entry in place. Unlike the other builders, it removes nothing: the
    /// skip only affects shouldAlertAchievementFinish, and every current entry goes to the
    /// scroller.
    /// </summary>
    private void RefreshData()
    {
        drawList.Clear();
        shouldAlertAchievementFinish = false;

        for (int i = 0; i < achievements.Count; i++)
        {
            achievements[i].RefreshData();

            if (achievements[i].isClaim || drawList.Contains(achievements[i].achievementType))
            {
                continue;
            }

            if (achievements[i].isFinish && shouldAlertAchievementFinish == false)
            {
                shouldAlertAchievementFinish = true;
            }

            drawList.Add(achievements[i].achievementType);
        }


        this.scroller.SetList(achievements);
    }


    /// <summary>
    /// The base open animation starts first. The data is then refreshed, and RefillCells rebuilds
    /// the cells from the new list.
    /// </summary>
    protected override void Internal_OpenPage()
    {
        base.Internal_OpenPage();
        RefreshData();
        scroller.RefillCells();
    }

    /// <summary>
    /// Runs as a coroutine that finishes in a single step. Besides building the list, it sets the
    /// lobby's achievement mark from shouldAlertAchievementFinish.
    /// </summary>
    public override IEnumerator Initialize()
    {
        achievements.Clear();
        drawList.Clear();
        shouldAlertAchievementFinish = false;

        List<AchievementBO> lstAchievements = gameManager.Achievements;
        for (int i = 0; i < lstAchievements.Count; i++)
        {
            AchievementData currentData = new AchievementData(lstAchievements[i]);
            if (currentData.isClaim || drawList.Contains(currentData.achievementType))
            {
                continue;
            }

            if (currentData.isFinish && shouldAlertAchievementFinish == false)
            {
                shouldAlertAchievementFinish = true;
            }

            drawList.Add(currentData.achievementType);
            achievements.Add(currentData);
        }

        if (shouldAlertAchievementFinish)
            lobbyManager.achievement_Mark.enabled = true;
        else
            lobbyManager.achievement_Mark.enabled = false;

        scroller.SetList(achievements);
        yield break;
    }
}

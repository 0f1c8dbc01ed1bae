/*
 * Maps bottom-menu presses to lobby actions. OnClickMenu takes a key from bottomMenuList by index.
 * A coroutine opens the page matching that key and then blocks further presses for 0.2 seconds
 * through isClicking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_BotttomMenu : MonoBehaviour
{
    [SerializeField]
    private string[] bottomMenuList;

    private bool isClicking = false;
    /// <summary>
    /// The wait object is created once and reused for every cooldown.
    /// </summary>
    private WaitForSeconds coolDownButton = new WaitForSeconds(0.2f);

    public void OnClickMenu(int index)
    {
        if (!isClicking)
        {
            isClicking = true;
            if (bottomMenuList != null && index < bottomMenuList.Length)
                StartCoroutine(OpenMenu(bottomMenuList[index]));
        }
    }

    private IEnumerator OpenMenu(string menu)
    {
        // A key with no matching case opens nothing but still waits through the cooldown before
        // the next press is accepted.
        switch (menu)
        {
            case "ui_achievement":
                UI_Page<UIAchievement>.instance.OpenButton();
                break;
            case "ui_shop":
                UI_Page<UIShop>.instance.ButtonOpenShopMenu();
                break;
            case "quick_play":
                LobbyManager.Instance.OnClickedQuickPlay();
                break;
            case "ui_inbox":
                UI_Page<UIInbox>.instance.OpenPageButton_Click();
                break;
            case "ui_inventory":
                UI_Page<UIInventory>.instance.OpenButton();
                break;
        }
        yield return coolDownButton;
        isClicking = false;
    }
}

/*
 * Lobby page that lists live VJ rooms in three sort modes, with a row of right-side menu buttons
 * that animate in and out. Picking a sort mode highlights its button, dims the old one, asks the
 * lobby manager to refresh the rooms and re-sorts the list it already holds. Room data passed to
 * SetData is sorted by the current mode. A coroutine fires the menu buttons' Open or Close
 * triggers one after another, and any running one is stopped before a new one starts.
 */
using DG;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static GameManager;

public class UI_VJLobby : UI_Page<UI_VJLobby>
{
    #region Field

    /// <summary>
    /// Values match indices 0, 1 and 2 of the button arrays, and UI_SortButton_OnClick casts its
    /// int argument straight to this enum.
    /// </summary>
    public enum SortType
    {
        Viewer,
        LiveTime,
        Follow,
    }

    [Header("UI Object")]
    [SerializeField]
    private Image[] ui_SortButtonParent;

    [SerializeField]
    private Image[] ui_SortButton;

    [SerializeField]
    private Image[] ui_SortButton_Image;

    [Space(5)]
    [SerializeField]
    private UI_VJLobbyScroller ui_VJListScroller;

    private SortType currentSortType;

    #region Setting

    [Space(5)]
    [Header("Setting")]
    public Texture2D setting_EmptyVJImage;

    private const string rightMenu_StateName_Idle = "IdleCloseAnimation";
    private const string rightMenu_Trigger_Open = "Open";
    private const string rightMenu_Trigger_Close = "Close";

    private const string rightMenu_Trigger_Bounce = "bounce";


    [Header("Right Menu Setting")]
    [SerializeField]
    private Animator[] rightMenu_Buttons_Animator;

    [SerializeField]
    private Button[] rightMenu_Buttons;

    private Coroutine rightMenuAnimationCoroutine;
    #endregion

    #endregion

    public void Init()
    {
        SetType(SortType.Viewer, true);

        isOpen = true;

        RightMenu_CloseMenu();
        RightMenu_SetActive(true);
    }

    public void SetData(List<VJRoomData> list)
    {
        ui_VJListScroller.SetRoomData(list);
        Sort();
    }


    /// <summary>
    /// The active button moves to the last sibling slot, which draws it on top, and turns white. An
    /// inactive button goes back to sibling index 2 - index and is dimmed, so Viewer (0) goes to 2
    /// and Follow (2) goes to 0.
    /// </summary>
    private void SetSortButtonActive(SortType _sortType, bool _status)
    {
        int index = 0;

        switch (_sortType)
        {
            case SortType.Follow:
                index = 2;
                break;
            case SortType.LiveTime:
                index = 1;
                break;
            case SortType.Viewer:
                index = 0;
                break;
        }

        if (_status)
        {
            ui_SortButtonParent[index].transform.SetAsLastSibling();
            ui_SortButtonParent[index].color = Color.white;
            ui_SortButton[index].color = Color.white;
            ui_SortButton_Image[index].color = Color.white;
        }
        else
        {
            ui_SortButtonParent[index].transform.SetSiblingIndex(2 - index);
            ui_SortButtonParent[index].color = FENRARIXUtilityValue.DimColor;
            ui_SortButton[index].color = FENRARIXUtilityValue.DimColor;
            ui_SortButton_Image[index].color = FENRARIXUtilityValue.DimColor;
        }
    }

    /// <summary>
    /// With _force the same type is applied again. On the first call currentSortType still has its
    /// default, Viewer, so Viewer is dimmed and then highlighted again at once.
    /// </summary>
    private void SetType(SortType _sortType, bool _force = false)
    {
        if (currentSortType == _sortType && !_force)
            return;

        SetSortButtonActive(currentSortType, false);

        currentSortType = _sortType;
        SetSortButtonActive(_sortType, true);

        // The refresh is only requested here; the list the scroller already holds is sorted right
        // away.
        LobbyManager.GetInstance().OnClickedRefreshRoom();

        Sort();
    }

    private void Sort()
    {
        switch (currentSortType)
        {
            case SortType.LiveTime:
                ui_VJListScroller.Sort_LiveTime();
                break;
            case SortType.Viewer:
                ui_VJListScroller.Sort_Viewer();
                break;
            case SortType.Follow:
                ui_VJListScroller.Sort_Follow();
                break;
        }

        // Redraws the visible cells in the new order.
        ui_VJListScroller.RefillCells();
    }

    /// <summary>
    /// These loops stop at the animator array's length but index the button array, so both arrays
    /// must match in length and order.
    /// </summary>
    private void RightMenu_SetActive(bool status)
    {
        if (status)
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; ++i)
            {
                rightMenu_Buttons[i].interactable = true;
            }
        }
        else
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; ++i)
            {
                rightMenu_Buttons[i].interactable = false;
            }
        }

        RightMenu_CallAnimation(status);
    }

    /// <summary>
    /// Stops any running sequence and sets every button straight to the closed idle state, with no
    /// transition.
    /// </summary>
    private void RightMenu_CloseMenu()
    {
        if (rightMenuAnimationCoroutine != null)
        {
            StopCoroutine(rightMenuAnimationCoroutine);
            rightMenuAnimationCoroutine = null;
        }

        for (int i = 0; i < rightMenu_Buttons_Animator.Length; ++i)
        {
            rightMenu_Buttons_Animator[i].Play(rightMenu_StateName_Idle, 0);
        }
    }

    private void RightMenu_CallAnimation(bool _status)
    {
        if (rightMenuAnimationCoroutine != null)
        {
            StopCoroutine(rightMenuAnimationCoroutine);
            rightMenuAnimationCoroutine = null;
        }
        rightMenuAnimationCoroutine = StartCoroutine(RightMenuAnimationCoroutine(_status));
    }

    /// <summary>
    /// Opening runs from the first button to the last and closing runs from the last to the first,
    /// 0.04 s apart. Each step clears the opposite trigger so a pending one cannot fire afterwards.
    /// </summary>
    private IEnumerator RightMenuAnimationCoroutine(bool _status)
    {
        if (_status)
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; ++i)
            {
                rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Close);
                rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Open);
                yield return new WaitForSeconds(0.04f);
            }
        }
        else
        {
            for (int i = rightMenu_Buttons_Animator.Length - 1; i >= 0; --i)
            {
                rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Open);
                rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Close);
                yield return new WaitForSeconds(0.04f);
            }
        }
    }

    /// <summary>
    /// Each time the page opens, it goes back to Viewer sorting and replays the menu from its
    /// closed state.
    /// </summary>
    protected override void Internal_OpenPage()
    {
        base.Internal_OpenPage();
        SetType(SortType.Viewer, true);
        RightMenu_CloseMenu();
        RightMenu_SetActive(true);
    }

    public void UI_SortButton_OnClick(int _id)
    {
        SetType((SortType)_id);

        rightMenu_Buttons_Animator[_id].SetTrigger(rightMenu_Trigger_Bounce);
    }
}

/*
 * Tutorial page with two snapping screens and left and right arrows. Opening the page always goes
 * back to screen 0. Scroll changes and arrow clicks keep currentPage in step, and on each screen
 * only the arrow pointing to the other screen is enabled.
 */
using DG;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Tutorial : UI_Page_BasicAnimation<UI_Tutorial>
{
    [Header("UI Object")]
    [SerializeField]
    private ScrollRectSnap ui_ScrollRectSnap;

    [SerializeField]
    private Image ui_LeftArrow;

    [SerializeField]
    private Image ui_RightArrow;

    private int screenCount = 2;

    /// <summary>
    /// Starts at -1 so the first page update is not skipped by the equal-page check.
    /// </summary>
    private int currentPage = -1;

    private void Start()
    {
        ui_ScrollRectSnap.Setup();
        ui_ScrollRectSnap.SetScreens(screenCount);
    }

    public void ClosePage()
    {
        Internal_ClosePage();
    }

    protected override void Internal_OpenPage()
    {
        ui_ScrollRectSnap.MoveHorizontalTo(0);
        TutorialScroller_OnValueChange(0);
        base.Internal_OpenPage();
    }

    public void TutorialScroller_OnValueChange()
    {
        int tempPage;
        ui_ScrollRectSnap.GetCurrentHorizonPage(out tempPage);
        if (currentPage == tempPage)
            return;

        if (tempPage == 0)
        {
            ui_LeftArrow.enabled = false;
            ui_RightArrow.enabled = true;
        }
        else if (tempPage == 1)
        {
            ui_LeftArrow.enabled = true;
            ui_RightArrow.enabled = false;
        }

        currentPage = tempPage;
    }

    public void TutorialScroller_OnValueChange(int _currentPage)
    {
        if (currentPage == _currentPage)
            return;

        if (_currentPage == 0)
        {
            ui_LeftArrow.enabled = false;
            ui_RightArrow.enabled = true;
        }
        else if (_currentPage == 1)
        {
            ui_LeftArrow.enabled = true;
            ui_RightArrow.enabled = false;
        }

        currentPage = _currentPage;
    }

    public void UI_ArrowButton_Left()
    {
        // Wraps around: on screen 0, currentPage is set to screenCount and the pre-decrement then
        // moves to screen 1.
        if (currentPage == 0)
        {
            currentPage = screenCount;
        }

        ui_ScrollRectSnap.MoveHorizontalTo(--currentPage);
    }

    public void UI_ArrowButton_Right()
    {
        // On the last screen, currentPage is set to -1 and the pre-increment then moves to screen
        // 0.
        if (currentPage == screenCount - 1)
        {
            currentPage = -1;
        }

        ui_ScrollRectSnap.MoveHorizontalTo(++currentPage);
    }
}

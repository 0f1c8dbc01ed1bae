/*
 * Loading screen page that adds a timeout watchdog and a close callback to UI_Page_BasicAnimation.
 * OpenPage shows the page, enables the loading animator, registers CallBack_FinishClose through
 * SetClosePageCallBack and, unless told to ignore the timeout, starts a 45-second timer. If that
 * timer runs out, the code reports a connection timeout, or a lobby connection failure on the
 * login scene. ClosePage stops the timer and stores the caller's callback, which
 * CallBack_FinishClose runs once and then clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_LoadingPage : UI_Page_BasicAnimation<UI_LoadingPage>
{
    //
    // Edit On Inspector
    //
    [Header("Loading Page Content")]
    [SerializeField] Animator loadingAnimator;

    //
    // Public Method
    //
    public static void ClosePage(CallBackMethod _callBack = null)
    {
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }

        instance.Internal_ClosePage(_callBack);
    }

    //
    // Private Method
    //
    void Internal_ClosePage(CallBackMethod _callBack)
    {
        Internal_ClosePage();

        ClearCheckingTimeout();

        // Kept for CallBack_FinishClose; a second ClosePage before that runs replaces the first
        // callback.
        callBack_finishClose = _callBack;
    }

    //
    // Public Method
    //
    public static void OpenPage(bool _ignoreTimeout = false)
    {
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }

        instance.Internal_OpenPage(_ignoreTimeout);
    }

    //
    // Private Method
    //
    void Internal_OpenPage(bool _ignoreTimeout)
    {
        Internal_OpenPage();

        SetClosePageCallBack(CallBack_FinishClose);

        // Picks by name between starting and stopping the timer, so renaming either method breaks
        // this call.
        Invoke((!_ignoreTimeout) ? "Internal_SetCheckingTimeout" : "ClearCheckingTimeout", 0);

        loadingAnimator.enabled = true;
    }

    //
    // Public Method
    //
    public static void SetCheckingTimeout(bool _enable)
    {
        if (instance == null)
        {
            Debug.LogWarning("Page GameObject Not Found");
            return;
        }

        instance.Invoke((_enable) ? "Internal_SetCheckingTimeout" : "ClearCheckingTimeout", 0);
    }

    //
    // Private Method
    //
    void Internal_SetCheckingTimeout()
    {
        // The timer only starts for an open page, and any running timer is stopped first so that
        // only one exists.
        if (!isOpen)
        {
            return;
        }

        ClearCheckingTimeout();

        checkingTimeoutCoroutine = StartCoroutine(StartCheckingTimeout());
    }

    Coroutine checkingTimeoutCoroutine;

    float loadingTimeoutDuration = 45f;
    IEnumerator StartCheckingTimeout()
    {
        float timeStart = Time.time;

        // Time.time is scaled time, so the 45 seconds stretch when timeScale is below 1 and never
        // end at 0.
        while (Time.time < timeStart + loadingTimeoutDuration)
        {
            yield return null;
        }

        string currentScene = FENRARIXSceneManager.GetCurrentSceneName();

        // The scene name is compared as an exact literal.
        if (currentScene != "LoginScene")
        {
            FENRARIXConnectionManager.Instance.OnLeaveTimeout();
        }
        else
        {
            FENRARIXCoreManager.Instance.OnLobbyConnectionFail(string.Empty);
        }

        ClearCheckingTimeout();
    }

    //
    // Private Method
    //
    void ClearCheckingTimeout()
    {
        if (checkingTimeoutCoroutine != null)
        {
            StopCoroutine(checkingTimeoutCoroutine);

            checkingTimeoutCoroutine = null;
        }
    }

    //
    // Private Method
    //
    CallBackMethod callBack_finishClose;
    int CallBack_FinishClose()
    {
        // The loading animation is stopped only when the close finishes, not when ClosePage is
        // called.
        loadingAnimator.enabled = false;

        if (callBack_finishClose != null)
        {
            callBack_finishClose.Invoke();

            callBack_finishClose = null;
        }

        return 0;
    }

}

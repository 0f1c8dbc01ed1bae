/*
 * Runs the lobby tutorial scene. Awake blocks the play area, fills the room card with the fixed
 * sample VJ from TutorialVJTempalte, sets GM.inTutorial, logs a tutorial-begin analytics event
 * when Firebase is ready, and closes the loading page. Start waits startDelay seconds and then
 * shows the first TutorialController page. Clicking the sample room hides the pages, opens the
 * loading page and loads the viewer VJ scene a second later. EndTutorial clears the tutorial flag
 * and goes back to the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialInLobby : FENRARIXBase
{

    //
    // Edit On Inspector
    //

    [Header("Object")]
    public GameObject block_area;
    public Animator fadeBlackScreen;

    [Header("UI : Room Channel")]
    public Text vj_name_txt;
    public Text vj_current_view_txt;
    public Text vj_limit_rate_txt;

    [Header("Controller")]
    public TutorialController tutorialController;

    [Header("Config")]
    public float startDelay = 1f;

    protected override void Awake()
    {
        base.Awake();

        Initialize();
    }

    private void Start()
    {
        StartCoroutine(StartTutorial());
    }

    private void Initialize()
    {
        FENRARIXHelper.SetActive(block_area, true);

        // Has to run before the reads below, because it sets the profile fields they display.
        TutorialVJTempalte.Initialize();

        vj_name_txt.text = TutorialVJTempalte.GetVJProfileData().name;
        vj_current_view_txt.text = FENRARIXHelper.ConvertCurrency(TutorialVJTempalte.CurrentView);
        vj_limit_rate_txt.text = FENRARIXHelper.ConvertCurrency(TutorialVJTempalte.RoomLimitMinRate) + "/" + FENRARIXHelper.ConvertCurrency(TutorialVJTempalte.RoomLimitMaxRate);
        GM.inTutorial = true;
        // Analytics are only sent once Firebase reports it is initialized; otherwise the begin
        // event is dropped, not queued.
        if (FirebaseManager.Instance.IsInitialized)
        {
            FirebaseAnalyticPackage package = new FirebaseAnalyticPackage(FirebaseAnalyticsDefine.event_tutorial_begin);
            FirebaseManager.Instance.AnalyticsLogEvent(package);
            FirebaseManager.Instance.AnalyticsSetCurrentScene(FirebaseAnalyticsDefine.screen_name_tutorial, FirebaseAnalyticsDefine.screen_class_default);
        }
        UI_LoadingPage.ClosePage();
    }

    IEnumerator StartTutorial()
    {
        // Scaled time, so a timeScale of 0 holds back the first page.
        yield return new WaitForSeconds(startDelay);
        tutorialController.FirstPage();
    }

    void GoToPlayerChallengeVJScene()
    {
        StartCoroutine(ProcessGoToPlayerChallengeVJScene());
    }

    IEnumerator ProcessGoToPlayerChallengeVJScene()
    {
        yield return new WaitForSeconds(1f);
        FENRARIXScene.LoadVeiwerVJ();
    }

    public void EndTutorial()
    {
        // The first-play flag is zeroed after the completion event is logged, so later runs of the
        // tutorial do not log it again.
        if (PlayerPrefs.GetInt("KEYACCOUNT_FIRST_PLAY") >= 1)
        {
            PlayerPrefs.SetInt("KEYACCOUNT_FIRST_PLAY", 0);
            if (FirebaseManager.Instance.IsInitialized)
            {
                FirebaseAnalyticPackage package = new FirebaseAnalyticPackage(FirebaseAnalyticsDefine.event_tutorial_complete);
                FirebaseManager.Instance.AnalyticsLogEvent(package);
            }
        }


        GM.inTutorial = false;

        UI_LoadingPage.OpenPage();
        FENRARIXScene.LoadLobby();
    }

    public void OnClickedTutorialRoomVJ()
    {
        // The flag is set before the scene switch begins so that repeated clicks skip the work;
        // this class never clears it.
        if (!isClicking)
        {
            isClicking = true;

            tutorialController.HideAll();
            UI_LoadingPage.OpenPage();
            GoToPlayerChallengeVJScene();
        }
    }


}

/*
 * A page that opens and closes through its UI_Page_BasicAnimation base: the public click handlers
 * and each override pass straight to the base implementation, adding no behaviour of their own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyMission : UI_Page_BasicAnimation<UIDailyMission>
{
    [SerializeField]
    private Slider missionProgessBar;

    public void OnClickedOpen()
    {
        Internal_OpenPage();
    }

    public void OnClickedClose()
    {
        Internal_ClosePage();
    }

    protected override void Internal_OpenPage()
    {
        base.Internal_OpenPage();
    }

    protected override void Internal_ClosePage()
    {
        base.Internal_ClosePage();
    }

    public override IEnumerator Initialize()
    {
        return base.Initialize();
    }
}

using UnityEngine;

public class UI_Option : UI_Page_BasicAnimation<UI_Option>
{
    #region UI References
    [SerializeField]
    private UI_ToggleButton ui_OptionSfx;
    [SerializeField]
    private UI_ToggleButton ui_OptionBGM;
    [SerializeField]
    private UI_ToggleButton ui_Option_VJSound;
    #endregion

    #region Class Variable
    private FENRARIXSoundManager _soundManager;
    #endregion

    #region Internal_Method
    public void OnClickedOpenPage()
    {
        // These buttons call the internal open and close methods directly instead of the public
        // page methods.
        Internal_OpenPage();
    }

    public void OnClickedClosePage()
    {
        Internal_ClosePage();
    }

    public void InitUI()
    {
        if (_soundManager == null)
        {
            _soundManager = FENRARIXSoundManager.Instance;
        }

        // A toggle shows "on" when the sound is not muted; these strings name states in the
        // toggle's animation.
        ui_OptionSfx.SetButtonState(InitUI_Internal_GetStateAnimationName(!_soundManager.IsMuteSoundSFX));
        ui_OptionBGM.SetButtonState(InitUI_Internal_GetStateAnimationName(!_soundManager.IsMuteSoundMusic));
        ui_Option_VJSound.SetButtonState(InitUI_Internal_GetStateAnimationName(!_soundManager.IsMuteSoundVJ));
    }

    private string InitUI_Internal_GetStateAnimationName(bool _value)
    {
        if (_value)
        {
            return "on";
        }
        else
        {
            return "off";
        }
    }
    #endregion

    #region Access_Method
    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_ShowTutorialButton_Click()
    {
        UI_Tutorial.OpenPage();
    }

    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_LogoutButton_Click()
    {
        LobbyManager.Instance.Logout();
    }

    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_SetOptionSfx_Click()
    {
        // _soundManager is only assigned in InitUI, so the page has to be opened once before these
        // toggles are used.
        _soundManager.MuteSFX(!_soundManager.IsMuteSoundSFX);
    }
    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_SetOptionBGM_Click()
    {
        _soundManager.MuteMusic(!_soundManager.IsMuteSoundMusic);
    }
    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_SetOptionVJ_Click()
    {
        _soundManager.MuteVJSound(!_soundManager.IsMuteSoundVJ);
    }
    #endregion

    protected override void Internal_OpenPage()
    {
        base.Internal_OpenPage();

        // The toggles are synced with the sound manager on every open, so changes made elsewhere
        // show up here.
        InitUI();
    }

    private static int ConvertBoolToInt(bool _result)
    {
        if (_result) { return 1; } else { return 0; }
    }
}

/*
 * Character creation page. Picking a gender switches which mark image is shown. The confirm button
 * registers a guest account through LoginManager, with a random name drawn from that gender's name
 * list asset. Each opening of the page resets the choice to male.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CreateCharacter : UI_Page_BasicAnimation<UI_CreateCharacter>
{
    [SerializeField]
    private Image ui_Male_Mark = null;
    [SerializeField]
    private Image ui_Female_Mark = null;

    [Space(-5f), Header("Other Script"), SerializeField]
    private LoginManager loginManager = null;

    [Header("Asset"), SerializeField]
    private TextAsset setting_MaleNameList_Asset = null;
    [SerializeField]
    private TextAsset setting_FemaleNameList_Asset = null;

    /// <summary>
    /// 性別
    /// </summary>
    private int currentGender = (int)GameConfig.GenderType.MALE;

    /// <summary>
    /// Holds the lines of the last name list read; GetRandomName refills it on every call.
    /// </summary>
    private string[] cacheStrings;
    private char[] setting_SplitChar = new char[] { '\n' };

    protected override void Internal_OpenPage()
    {
        base.Internal_OpenPage();

        Internal_SetGender((int)GameConfig.GenderType.MALE);
    }

    public void UI_CloseButton_Click()
    {
        ClosePage();
    }

    public void UI_MaleButton_Click()
    {
        Internal_SetGender((int)GameConfig.GenderType.MALE);
    }

    public void UI_FemaleButton_Click()
    {
        Internal_SetGender((int)GameConfig.GenderType.FEMALE);
    }

    public void UI_CreateConfirmButton_Click()
    {
        // The random name is drawn at confirm time; if no asset is set for the gender, null is
        // passed as the name.
        loginManager.OnRegisterGuestClicked(GetRandomName(currentGender), currentGender);
    }

    [ContextMenu("test")]
    public void GetRandomNameContent()
    {
        // Editor context-menu check that logs a random name for gender value 1.
        Debug.Log(GetRandomName(1));
    }

    /// <summary>
    /// 設置性別
    /// </summary>
    /// <param name="_gender"></param>
    private void Internal_SetGender(int _gender)
    {
        //Set Before To False
        Internal_SetGenderMark(currentGender, false);
        //Set Current Gender
        currentGender = _gender;
        //Set Current Gender To True
        Internal_SetGenderMark(_gender, true);
    }

    private void Internal_SetGenderMark(int _gender, bool _status)
    {
        // A gender value that matches neither case changes no mark.
        switch (_gender)
        {
            //男
            case (int)GameConfig.GenderType.MALE:
                ui_Male_Mark.enabled = _status;
                break;
            //女
            case (int)GameConfig.GenderType.FEMALE:
                ui_Female_Mark.enabled = _status;
                break;
        }
    }

    /// <summary>
    /// 隨機名稱
    /// </summary>
    /// <param name="_gender"></param>
    /// <returns></returns>
    private string GetRandomName(int _gender)
    {
        TextAsset _nameListAsset = null;
        switch (_gender)
        {
            //男
            case (int)GameConfig.GenderType.MALE:
                _nameListAsset = setting_MaleNameList_Asset;
                break;
            //女
            case (int)GameConfig.GenderType.FEMALE:
                _nameListAsset = setting_FemaleNameList_Asset;
                break;
        }
        if (_nameListAsset == null)
        {
            return null;
        }

        // Windows line endings are converted first so names carry no trailing carriage return, and
        // blank lines are dropped. Lines "first", "", "second" give two names.
        cacheStrings = _nameListAsset.text.Replace("\r\n", "\n").Split(setting_SplitChar,System.StringSplitOptions.RemoveEmptyEntries);

        // The integer Random.Range excludes its upper bound, so each index from 0 to Length − 1 is
        // equally likely.
        return cacheStrings[Random.Range(0, cacheStrings.Length)] ;
    }

}

/*
 * Builds a create-room page that offers bet options from room group configs, filtered by the
 * player's current chips, and lets the player choose a minimum bet and an optional password before
 * requesting a new room. Init flattens every group's room configs into options. Each time the page
 * opens, it rebuilds the dropdown items from those options and then resets the selection and the
 * password. Dropdown items report clicks through UI_DropDownItem_Click, which stores the chosen
 * bet and highlights the matching item. A three-state field tracks whether the page is closed,
 * open, or open with the password field selected. A state counter created on password deselect
 * makes cancel and select call its CheckPoint instead of closing the page outright.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
// Ignore Spelling: val

public class UI_CreateRoom : UI_Page_BasicAnimation<UI_CreateRoom>
{
    #region enum
    /// <summary>
    /// OpenTwoPage is entered only from OpenOnePage, when the password field is selected, and
    /// deselecting the field returns the page to OpenOnePage.
    /// </summary>
    private enum UICreateRoomState
    {
        Close,
        OpenOnePage,
        OpenTwoPage
    }
    #endregion

    #region Object Reference
    [Space(-5)]
    [Header("UI Object")]
    [SerializeField] private GameObject ui_DropDown;
    [SerializeField] private Transform ui_DropDownContent;
    [SerializeField] private TMP_Text ui_DropDown_PlaceHolder;
    [SerializeField] private TMP_Text ui_DropDown_Text;
    [SerializeField] private ScrollRect ui_DropDown_ScrollRect;
    [SerializeField] private TMP_InputField ui_PasswordField_Field;
    [SerializeField] private Effect_Move ui_PasswordField_Effect;
    [SerializeField] private Effect_Move ui_PasswordTextLabel_Effect;

    [Space(-5)]
    [Header("Page Setting")]
    [SerializeField] private GameObject setting_DropDownItem;
    #endregion

    #region Variable
    private UICreateRoomState _currentUIState;
    /// <summary>
    /// Created on a password deselect when none exists, and set back to null by its finish
    /// callback; while it exists, a non-forced cancel from OpenOnePage calls CheckPoint instead of
    /// closing.
    /// </summary>
    private FENRARIXStateCounter m_deselectInputState;
    #endregion

    #region Data
    private List<RoomGroupConfig> roomGroupConfigList;
    /// <summary>
    /// One option per room config across all groups, built by Init and kept between openings; the
    /// chip filter is applied only when items are rebuilt.
    /// </summary>
    private List<Data_CreateRoom_DropDownOption> data_DropDownOptions = new List<Data_CreateRoom_DropDownOption>();
    /// <summary>
    /// Item scripts currently under the dropdown content; all are destroyed and recreated on every
    /// page open.
    /// </summary>
    private List<UI_CreateRoom_DropDownItem> data_DropDownItems = new List<UI_CreateRoom_DropDownItem>();

    /// <summary>
    /// A negative value means no bet is chosen, and the confirm button shows an error popup while
    /// it stays negative.
    /// </summary>
    private int data_Room_MinBet = -1;
    private string data_Room_Password;
    #endregion

    #region Main Method
    private void Awake()
    {
        ui_PasswordField_Field.onEndEdit.AddListener(UI_PasswordField_EndEdit);
        ui_PasswordField_Field.onSelect.AddListener(UI_PasswordField_OnSelect);
        ui_PasswordField_Field.onDeselect.AddListener(UI_PasswordField_OnDeselect);

        _currentUIState = UICreateRoomState.Close;
    }
    #endregion

    #region Init
    public void Init(List<RoomGroupConfig> _roomGroupConfigList)
    {
        // Cleared first so a repeated Init replaces the options instead of appending. Example: two
        // groups with 3 and 2 room configs give 5 options, each carrying its own group's player
        // chip limit.
        data_DropDownOptions.Clear();

        roomGroupConfigList = _roomGroupConfigList;
        for (int i = 0; i < _roomGroupConfigList.Count; i++)
        {
            for (int j = 0; j < _roomGroupConfigList[i].roomConfig.Count; j++)
            {
                data_DropDownOptions.Add(new Data_CreateRoom_DropDownOption(_roomGroupConfigList[i].roomConfig[j].min_buyin, _roomGroupConfigList[i].roomConfig[j].min_bet, roomGroupConfigList[i].group_limit_player_chip));
            }
        }
    }
    #endregion

    #region Refresh UI
    private void RefreshUI()
    {
        // Removes and destroys items from the front until the list is empty, so no stale item
        // survives a rebuild.
        while (data_DropDownItems.Count > 0)
        {
            UI_CreateRoom_DropDownItem _object = data_DropDownItems[0];
            data_DropDownItems.RemoveAt(0);
            Destroy(_object.gameObject);
        }

        for (int i = 0; i < data_DropDownOptions.Count; i++)
        {
            int _currentChip = LobbyManager.GetInstance().GM.Me.currentChip;

            // An option is listed only when the chips strictly exceed its buy-in and stay below
            // the group limit, and a limit of 0 means no upper bound. Example: with 5,000 chips, a
            // 5,000 buy-in is hidden, while a 1,000 buy-in with limit 0 or 10,000 is shown.
            if (_currentChip > data_DropDownOptions[i].min_BuyIn)
            {
                if (_currentChip < data_DropDownOptions[i].playerLimitChip || data_DropDownOptions[i].playerLimitChip == 0)
                {
                    GameObject _object = GameObject.Instantiate(setting_DropDownItem, ui_DropDownContent, false);
                    UI_CreateRoom_DropDownItem _script = _object.GetComponent<UI_CreateRoom_DropDownItem>();
                    data_DropDownItems.Add(_script);

                    // The item stores the min bet as its value and the buy-in as its shown amount,
                    // and it hands both back on click.
                    _script.SetData(data_DropDownOptions[i].min_Bet, data_DropDownOptions[i].min_BuyIn);
                }
            }
        }
    }
    #endregion

    #region Page Method
    protected override void Internal_OpenPage()
    {
        // Rebuilding comes before ClearData, so the highlight reset inside ClearData runs over the
        // fresh items.
        RefreshUI();
        ClearData();

        _currentUIState = UICreateRoomState.OpenOnePage;
        base.Internal_OpenPage();
    }

    protected override void Internal_ClosePage()
    {
        _currentUIState = UICreateRoomState.Close;
        base.Internal_ClosePage();
    }
    #endregion

    #region UI Callback
    public void UI_DropDownItem_Click(int _value, int _showValue)
    {
        UI_DropDown_SetValue(_value, _showValue);
        SetActiveDropDownMenu(false);
    }

    public void UI_OpenDropDownButton_Click()
    {
        SetActiveDropDownMenu(!ui_DropDown.activeSelf);
    }

    public void UI_ConfirmButton_Click()
    {
        // Guards the -1 "nothing chosen" value set by ClearData.
        if (data_Room_MinBet < 0)
        {
            UI_PopupResultPage.OpenTextResult(TextManager.GetText("emptyminbet"), null, false);
            return;
        }

        // An empty or null password is sent as "-".
        if (string.IsNullOrEmpty(data_Room_Password))
        {
            data_Room_Password = "-";
        }

        LobbyManager.Instance.CreateRoom(data_Room_MinBet, data_Room_Password);
        // Only a loading page is opened here; the create-room page itself is not closed.
        UI_LoadingPage.OpenPage(false);
    }

    public void UI_CancelButton_Click(bool forceQuit)
    {
        // A forced quit always closes the page, calling the pending counter's CheckPoint first if
        // one exists.
        if (forceQuit)
        {
            if (m_deselectInputState == null)
            {
                UI_Page<UI_CreateRoom>.ClosePage();
            }
            else
            {
                m_deselectInputState.CheckPoint();
                UI_Page<UI_CreateRoom>.ClosePage();
            }
        }
        else
        {
            // A normal cancel depends on the current state and on the deselect counter; see
            // CheckUICreateRoomState.
            CheckUICreateRoomState();
        }
    }

    public void UI_PasswordField_EndEdit(string password)
    {
        // The stored password changes only here, so edits count once editing ends or ClearData and
        // SetShowPassword reset the field.
        data_Room_Password = password;
    }

    public void UI_PasswordField_OnSelect(string password)
    {
        if (_currentUIState == UICreateRoomState.OpenOnePage)
        {
            _currentUIState = UICreateRoomState.OpenTwoPage;
        }

        if (m_deselectInputState != null)
        {
            m_deselectInputState.CheckPoint();
        }
    }

    public void UI_PasswordField_OnDeselect(string password)
    {
        if (_currentUIState == UICreateRoomState.OpenTwoPage)
        {
            _currentUIState = UICreateRoomState.OpenOnePage;
        }

        if (m_deselectInputState == null)
        {
            // The counter is built with 1 and with a callback that drops it again; later deselects
            // call CheckPoint on the existing one.
            m_deselectInputState = new FENRARIXStateCounter(1, CallbackOnFinishDeselectPasswordField);
        }
        else
        {
            m_deselectInputState.CheckPoint();
        }
    }

    public void UI_PasswordToggle(bool _value)
    {
        SetShowPassword(_value);
    }

    public void UI_PasswordField_Clear()
    {
        ui_PasswordField_Field.text = string.Empty;
    }

    private void CallbackOnFinishDeselectPasswordField()
    {
        // Clearing the field lets the next deselect create a fresh counter and lets a cancel close
        // the page again.
        if (m_deselectInputState != null)
        {
            m_deselectInputState = null;
        }
    }

    #endregion

    #region Private Method
    private void SetActiveDropDownMenu(bool _status)
    {
        ui_DropDown.SetActive(_status);
    }

    private void CheckUICreateRoomState()
    {
        // Close does nothing. OpenOnePage closes the page unless a counter exists. OpenTwoPage
        // never closes the page here; it only calls CheckPoint when a counter exists.
        switch (_currentUIState)
        {
            case UICreateRoomState.Close:
                break;
            case UICreateRoomState.OpenOnePage:
                if (m_deselectInputState == null)
                {
                    UI_Page<UI_CreateRoom>.ClosePage();
                }
                else
                {
                    m_deselectInputState.CheckPoint();
                }
                break;

            case UICreateRoomState.OpenTwoPage:
                if (m_deselectInputState != null)
                {
                    m_deselectInputState.CheckPoint();
                }
                break;
            default:
                break;
        }
    }

    private void ClearData()
    {
        // A value of 1 scrolls the list back to its top.
        ui_DropDown_ScrollRect.verticalNormalizedPosition = 1;
        // A -1 value shows the placeholder and leaves no item highlighted, as long as no item
        // holds -1.
        UI_DropDown_SetValue(-1, -1);
        // The stored password is cleared both here and through the EndEdit call below.
        data_Room_Password = string.Empty;

        SetActiveDropDownMenu(false);

        ui_PasswordField_Field.text = string.Empty;
        UI_PasswordField_EndEdit(string.Empty);
    }

    private void UI_DropDown_SetValue(int _value, int _showValue)
    {
        data_Room_MinBet = _value;
        if (_value < 0)
        {
            ui_DropDown_PlaceHolder.enabled = true;
            ui_DropDown_Text.enabled = false;
        }
        else
        {
            ui_DropDown_PlaceHolder.enabled = false;
            ui_DropDown_Text.enabled = true;
            // The text shows the buy-in amount, while data_Room_Minbet keeps the bet value.
            ui_DropDown_Text.text = _showValue.ConvertShortCurrency(false);
        }
        // Every item whose stored bet equals the value is highlighted, so items that share a bet
        // light up together.
        for (int i = 0; i < data_DropDownItems.Count; i++)
        {
            if (data_DropDownItems[i].value == _value)
            {
                data_DropDownItems[i].SetHilight(true);
            }
            else
            {
                data_DropDownItems[i].SetHilight(false);
            }
        }
    }

    private void SetShowPassword(bool _value)
    {
        if (_value)
        {
            ui_PasswordField_Effect.MoveIn();
            ui_PasswordTextLabel_Effect.MoveIn();
        }
        else
        {
            // Hiding the password also empties the field, the stored password and the UI
            // selection, so a hidden password is never sent.
            ui_PasswordField_Effect.MoveOut();
            ui_PasswordTextLabel_Effect.MoveOut();
            ui_PasswordField_Field.text = string.Empty;
            UI_PasswordField_EndEdit(string.Empty);
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
    #endregion
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Lobby : MonoBehaviour
{
    #region Enum
    private enum LobbyType
    {
        Player,
        VJ,
        None
    }
    #endregion

    #region UI References
    [Space(-10f)]
    [Header("Lobby Type Button")]
    [SerializeField]
    private Image ui_PlayerLobbyButton;
    [SerializeField]
    private Image ui_VJLobbyButton;
    #endregion

    #region Class Variable
    /// <summary>
    /// The field starts as VJ, so asking for the VJ lobby before anything has been set returns
    /// early and does nothing.
    /// </summary>
    private LobbyType currentType = LobbyType.VJ;
    #endregion

    #region Behaviour
    /// <summary>
    /// This method is used to call the vj lobby's initialize
    /// </summary>
    /// <returns></returns>
    public IEnumerator Initialize()
    {
        //Setup lobby type
        if (GameManager.Instance.vjRoomDataList.Count > 0)
        {
            UI_Page<UI_VJLobby>.instance.Init();
        }
        else
        {
            // With no VJ rooms, the VJ page is marked open before switching to the player lobby,
            // so the switch runs its close call on that page.
            UI_Page<UI_VJLobby>.isOpen = true;

            SetLobbyType(LobbyType.Player);
        }

        yield break;
    }
    #endregion

    #region Internal_Method
    /// <summary>
    /// This method is used to change the Lobby Type
    /// </summary>
    /// <param name="_type"></param>
    private void SetLobbyType(LobbyType _type)
    {
        if(currentType == _type) { return; }

        currentType = _type;

        switch (_type)
        {
            case LobbyType.Player:

                // The selected tab is moved to the last sibling so it draws on top of the other
                // tab.
                ui_PlayerLobbyButton.transform.SetAsLastSibling();
                ui_PlayerLobbyButton.color = Color.white;
                ui_VJLobbyButton.transform.SetAsFirstSibling();
                ui_VJLobbyButton.color = FENRARIXUtilityValue.DimColor;

                // The new page is opened before the old one closes, so the screen is never left
                // empty.
                UI_Page<UI_PlayerLobby>.OpenPage();

                if (UI_Page<UI_VJLobby>.isOpen) { UI_Page<UI_VJLobby>.ClosePage(); }

                break;
            case LobbyType.VJ:

                ui_VJLobbyButton.transform.SetAsLastSibling();
                ui_VJLobbyButton.color = Color.white;
                ui_PlayerLobbyButton.transform.SetAsFirstSibling();
                ui_PlayerLobbyButton.color = FENRARIXUtilityValue.DimColor;

                UI_Page<UI_VJLobby>.OpenPage();

                if (UI_Page<UI_PlayerLobby>.isOpen) { UI_Page<UI_PlayerLobby>.ClosePage(); }

                break;
        }
    }
    #endregion

    #region Access_Method
    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_PlayerLobbyTypeButton_Click()
    {
        SetLobbyType(LobbyType.Player);
    }
    /// <summary>
    /// Access method for the UI Button return on onclick
    /// </summary>
    public void UI_VJLobbyTypeButton_Click()
    {
        SetLobbyType(LobbyType.VJ);
    }
    #endregion
}

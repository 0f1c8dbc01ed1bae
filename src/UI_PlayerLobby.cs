/*
 * Drives the lobby page: it picks a room group, switches between the lobby and search canvases,
 * highlights the matching group button and animates a column of right-menu buttons. Opening the
 * page forces the group that the player's chip count allows. It then snaps the menu animators to
 * idle before playing a staggered open sequence. Group changes from the buttons go through
 * SetRoomGroup, which dims the old button, lights the new one and passes the group to the channel
 * view and to LobbyManager. currentGroupID is the state these calls share.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerLobby : UI_Page<UI_PlayerLobby>
{
    #region UI Object

    [Header("UI Object")]

    [SerializeField]
    Canvas ui_SearchPage_Canvas;

    [SerializeField]
    GraphicRaycaster ui_SearchPage_Raycaster;

    [SerializeField]
    Canvas ui_LobbyPage_Canvas;

    [SerializeField]
    GraphicRaycaster ui_LobbyPage_Raycaster;    

    [Space(5)]
    [SerializeField]
    Canvas ui_UpArrow_Canvas;

    [SerializeField]
    Canvas ui_DownArrow_Canvas;

    [Space(5)]
    [SerializeField]
    Transform[] ui_GroupButton_Parents;

    [SerializeField]
    Image[] ui_GroupButton0_Images;

    [SerializeField]
    Image[] ui_GroupButton1_Images;

    [SerializeField]
    Image[] ui_GroupButton2_Images;

    [SerializeField]
    Image[] ui_GroupButton3_Images;

    [Header("Other Script")]

    [SerializeField]
    UI_LobbyBackground ui_Lobby_Background;

    [SerializeField]
    UILobbyChannel ui_Lobby_Channel;
    #endregion

    [Header("Right Menu Setting")]

    [SerializeField]
    Animator[] rightMenu_Buttons_Animator;
    [SerializeField]
    UnityEngine.UI.Button[] rightMenu_Buttons;
    Color temp_Color;
    Image[] temp_ImageArray;

    #region Animator

    /// <summary>
    /// These names must match states and triggers in the buttons' Animator controllers.
    /// </summary>
    const string rightMenu_StateName_Idle = "IdleCloseAnimation";
    const string rightMenu_Trigger_Open = "Open";
    const string rightMenu_Trigger_Close = "Close";
    const string rightMenu_Trigger_Bounce = "bounce";

    /// <summary>
    /// Holds the running open or close sequence, so that a new one can stop it first.
    /// </summary>
    private Coroutine rightMenuAnimationCoroutine;

    #endregion

    int currentGroupID;
    protected override void Internal_OpenPage()
    {
        // The call is forced so the group is re-applied even when it equals currentGroupID from
        // the last visit.
        SetRoomGroup(GetPlayerLowestPlayableRoom(),true);
        base.Internal_OpenPage();
        // Snapping every animator to idle before the open sequence makes it start from a closed
        // menu each time.
        RightMenu_CloseMenu();
        RightMenu_SetActive(true);
    }

    private int GetPlayerLowestPlayableRoom()
    {
        var instance = GameManager.GetInstance();
        int _playerChip = instance.Me.currentChip;
        // Returns the first group whose chip limit is above the player's chips. With limits 1000
        // and 10000 and 5000 chips, it returns 1; if no limit is above, it falls back to 2.
        for (int i = 0; i < instance.roomGroupConfigList.Count; i++)
        {
            if (_playerChip < instance.roomGroupConfigList[i].group_limit_player_chip)
            {
                return i;
            }
        }

        return 2;
    }

    //* ######## เลือก Group ##############
	private void SetRoomGroup(int _groupID,bool _force = false)
    {
        if (currentGroupID == _groupID && !_force) return;

        ui_Lobby_Channel.gameObject.SetActive(false);

        // The previous group's button is dimmed before the new one is lit, so the pair of calls
        // still ends highlighted when both ids are the same.
        SetRoomGroupButton(currentGroupID, false);
        SetRoomGroupButton(_groupID, true);

		switch (_groupID)
        {
            case 0:
			case 1:
			case 2:
				ui_SearchPage_Canvas.enabled = false;
				ui_SearchPage_Raycaster.enabled = false;
				ui_LobbyPage_Canvas.enabled = true;
                ui_LobbyPage_Raycaster.enabled = true;

                ui_Lobby_Background.MoveTo(_groupID);

				ui_Lobby_Channel.currentSortType = UILobbyChannel.SortType.min_ID;

				LobbyManager.Instance.LoadRoomData(_groupID);
				break;
			// Id 4 is the search page. Ids outside 0, 1, 2 and 4 change no canvas but still update
			// currentGroupID and the channel.
			case 4:
				ui_SearchPage_Canvas.enabled = true;
				ui_SearchPage_Raycaster.enabled = true;
				ui_LobbyPage_Canvas.enabled = false;
				ui_LobbyPage_Raycaster.enabled = false;
				break;
        }

		currentGroupID = _groupID;

		ui_Lobby_Channel.SetRoomGroup(_groupID);
	}

    private void SetRoomGroupButton(int _id, bool _status)
    {
        switch (_id)
        {
            case 0:
                temp_ImageArray = ui_GroupButton0_Images;
                break;

            case 1:
                temp_ImageArray = ui_GroupButton1_Images;
                break;

            case 2:
                temp_ImageArray = ui_GroupButton2_Images;
                break;

            // Group id 4 uses the fourth button slot, so _id becomes 3 to index the parents array.
            case 4:
                _id = 3;
                temp_ImageArray = ui_GroupButton3_Images;
                break;
        }

        if (_status)
        {
            ui_GroupButton_Parents[_id].SetAsLastSibling();
            temp_Color = Color.white;
        }
        else
        {
            // Unselected buttons go back to index 3 - id, so slot 0 goes to index 3 and slot 3 to
            // index 0. The selected button is moved last so it draws on top.
            ui_GroupButton_Parents[_id].SetSiblingIndex(3 - _id);
            temp_Color = FENRARIXUtilityValue.DimColor;
        }

        for (int i = 0; i < temp_ImageArray.Length; i++)
        {
            temp_ImageArray[i].color = temp_Color;
        }
    }


    #region Right Menu
    void RightMenu_SetActive(bool status)
    {
        if(status)
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
            {
                rightMenu_Buttons[i].interactable = true;
            }
        }
        else
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
            {
                rightMenu_Buttons[i].interactable = false;
            }
        }

        RightMenu_CallAnimation(status);
    }

    void RightMenu_CloseMenu()
    {
        if(rightMenuAnimationCoroutine != null)
        {
            StopCoroutine(rightMenuAnimationCoroutine);
            rightMenuAnimationCoroutine = null;
        }


        for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
        {
            rightMenu_Buttons_Animator[i].Play(rightMenu_StateName_Idle, 0);
        }
    }

    void RightMenu_CallAnimation(bool _status)
    {
        if(rightMenuAnimationCoroutine != null)
        {
            StopCoroutine(rightMenuAnimationCoroutine);
            rightMenuAnimationCoroutine = null;
        }

        // Stopping the old sequence first keeps an open and a close from setting triggers on the
        // same buttons at once.
        rightMenuAnimationCoroutine = StartCoroutine(RightMenuAnimationCoroutine(_status));
    }

    System.Collections.IEnumerator RightMenuAnimationCoroutine(bool _status)
    {
        if(_status)
        {
            for (int i = 0; i < rightMenu_Buttons_Animator.Length; i++)
            {
                // Clearing the opposite trigger stops a queued Close from firing after this Open.
                // Buttons open first to last, 0.04 s apart.
                rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Close);
                rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Open);
                yield return new WaitForSeconds(0.04f);
            }
        }
        else
        {
            // Closing runs last to first, so the menu folds in the reverse of its opening order.
            for (int i = rightMenu_Buttons_Animator.Length-1; i >= 0; i--)
            {
                rightMenu_Buttons_Animator[i].ResetTrigger(rightMenu_Trigger_Open);
                rightMenu_Buttons_Animator[i].SetTrigger(rightMenu_Trigger_Close);
                yield return new WaitForSeconds(0.04f);
            }
        }
    }
	#endregion



    //* ######### UI Event #############
    public void UI_LobbyGroup_Click(int _id)
    {
        SetRoomGroup(_id);

        // Ids 0 to 2 bounce their own right-menu button; any other id, such as 4 for search,
        // bounces button 3.
        if (_id < 3)
        {
            rightMenu_Buttons_Animator[_id].SetTrigger(rightMenu_Trigger_Bounce);
        }
        else
        {
            rightMenu_Buttons_Animator[3].SetTrigger(rightMenu_Trigger_Bounce);
        }
    }
}

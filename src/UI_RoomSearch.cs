/*
 * Room search page where a room ID and a password are entered and sent to LobbyManager to join a
 * room. A three-value state tracks whether the page is closed, open, or open with an input field
 * selected; selecting or deselecting either field moves between the last two. Deselecting also
 * creates or advances a FENRARIXStateCounter, and that counter's finish callback clears it. A
 * non-forced close request closes the page only when it is open, no field is selected and no
 * counter is pending. Otherwise the request just advances the counter.
 */
using UnityEngine;
using TMPro;

public class UI_RoomSearch : UI_Page_BasicAnimation<UI_RoomSearch>
{
	private enum UIRoomSearchState
	{
		Close,
		OpenOnePage,
		OpenTwoPage
	}

	[SerializeField] TMP_InputField search_roomId_infd;
	[SerializeField] TMP_InputField search_password_infd;

	UIRoomSearchState _currentUIState;

	FENRARIXStateCounter m_deselectInputState;

	private void Awake ()
	{
		search_roomId_infd.onSelect.AddListener (OnSelectInputField);
		search_roomId_infd.onDeselect.AddListener (OnDeselectInputField);

		search_password_infd.onSelect.AddListener (OnSelectInputField);
		search_password_infd.onDeselect.AddListener (OnDeselectInputField);

		_currentUIState = UIRoomSearchState.Close;
	}

	private void CheckUIRoomSearchState ()
	{
		switch (_currentUIState)
		{
			case UIRoomSearchState.Close:
			break;

			case UIRoomSearchState.OpenOnePage:

			// With a counter pending, the close click advances the counter instead of closing the
			// page.
			if (m_deselectInputState == null)
			{
				ClosePage ();
			}
			else
			{
				m_deselectInputState.CheckPoint ();
			}
			break;

			// While a field is selected, a non-forced close never closes the page.
			case UIRoomSearchState.OpenTwoPage:
			if (m_deselectInputState != null)
			{
				m_deselectInputState.CheckPoint ();
			}
			break;

			default:
			break;
		}
	}

	private void OnSelectInputField (string message)
	{
		if (_currentUIState == UIRoomSearchState.OpenOnePage)
		{
			_currentUIState = UIRoomSearchState.OpenTwoPage;
		}

		if (m_deselectInputState != null)
		{
			m_deselectInputState.CheckPoint ();
		}
	}

	private void OnDeselectInputField (string message)
	{
		if (_currentUIState == UIRoomSearchState.OpenTwoPage)
		{
			_currentUIState = UIRoomSearchState.OpenOnePage;
		}

		if (m_deselectInputState == null)
		{
			// The first deselect creates a counter with a count of 1 whose finish callback is
			// CallbackOnFinishDeselectInput. Later deselects advance the existing counter.
			m_deselectInputState = new FENRARIXStateCounter (1, CallbackOnFinishDeselectInput);
		}
		else
		{
			m_deselectInputState.CheckPoint ();
		}
	}

	private void CallbackOnFinishDeselectInput ()
	{
		if (m_deselectInputState != null)
		{
			m_deselectInputState = null;
		}
	}

	protected override void Internal_OpenPage ()
	{
		base.Internal_OpenPage ();

		// Both fields are emptied on every open, and the state is set after the base open has run.
		search_roomId_infd.text = string.Empty;
		search_password_infd.text = string.Empty;

		_currentUIState = UIRoomSearchState.OpenOnePage;
	}

	protected override void Internal_ClosePage ()
	{
		base.Internal_ClosePage ();

		_currentUIState = UIRoomSearchState.Close;
	}

	public void UI_SearchButton_OnClick ()
	{
		int roomId;
		// Nothing happens if the room ID text is not a valid integer. The password is sent exactly
		// as typed, even when empty.
		if (int.TryParse (search_roomId_infd.text, out roomId))
		{
			LobbyManager.Instance.JoinRoom (roomId, search_password_infd.text);
		}
	}

	public void UI_ClosePageButton_OnClick (bool forceQuit)
	{
		// A forced close advances any pending counter, then closes the page whatever the state.
		if (forceQuit)
		{
			if (m_deselectInputState == null)
			{
				ClosePage ();
			}
			else
			{
				m_deselectInputState.CheckPoint ();
				ClosePage ();
			}
		}
		else
		{
			CheckUIRoomSearchState ();
		}
	}
}

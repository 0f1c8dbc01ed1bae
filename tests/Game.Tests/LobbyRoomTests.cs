using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The lobby's room jobs (B1-B9) as the player drives them, against the server stand-in.
public class LobbyRoomTests
{
    // A new guest (50,000 chips) or a returning one (Somchai, 200,000 chips) reaches the lobby.
    static string Lobby(Play play, bool newGuest = true)
    {
        return newGuest ? play.NewGuest() : play.Somchai();
    }

    /// <summary>
    /// The trailing newline keeps one id from matching the start of a longer one, such as "101"
    /// inside "1010". IndexOf gives -1 when the row is absent, so "&lt; 0" means not listed, and
    /// comparing two results compares list order.
    /// </summary>
    static int Row(string screen, string roomId)
    {
        return screen.IndexOf("UILobbyChannel/Content/Cell/roomId_txt: " + roomId + "\n");
    }

    [Fact]
    public void TabsSwitchBetweenHostRoomsAndPlayerRooms()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            Assert.True(UI_Page<UI_VJLobby>.isOpen);

            string screen = play.Run("tap UI_Lobby.UI_PlayerLobbyTypeButton_Click", "wait 1", "show");
            Assert.True(UI_Page<UI_PlayerLobby>.isOpen);
            Assert.False(UI_Page<UI_VJLobby>.isOpen);
            // Room 101 is in the lowest group, which is the one a 50,000-chip guest is opened on.
            Assert.True(Row(screen, "101") >= 0);

            play.Run("tap UI_Lobby.UI_VJLobbyTypeButton_Click", "wait 1");
            Assert.True(UI_Page<UI_VJLobby>.isOpen);
            Assert.False(UI_Page<UI_PlayerLobby>.isOpen);
        }
    }

    [Fact]
    public void PlayerLobbyOpensOnTheLowestGroupForTheBalanceAndAGroupShowsItsRooms()
    {
        using (Play play = new Play())
        {
            // The returning guest's 200,000 chips open a higher group than the new guest's, so
            // room 201 is listed and 101 is not.
            Lobby(play, false);
            string screen = play.Run("tap UI_Lobby.UI_PlayerLobbyTypeButton_Click", "wait 1", "show");
            Assert.Contains("UILobbyChannel/Content/Cell/roomId_txt: 201", screen);
            Assert.True(Row(screen, "101") < 0);

            // Group 0 is the lowest. Its room 101 shows a bet of 100, a buy-in range of 1,000 to
            // 10 K and six seats.
            screen = play.Run("tap UI_PlayerLobby.UI_LobbyGroup_Click 0", "wait 1", "show");
            Assert.Contains("UILobbyChannel/Content/Cell/roomId_txt: 101\nUILobbyChannel/Content/Cell/bet_txt: 100\n" +
                "UILobbyChannel/Content/Cell/range_txt: 1,000/10 K\nUILobbyChannel/Content/Cell/playerSize_txt: 0/6", screen);
            Assert.Contains("UILobbyChannel/Content/Cell/playerSize_txt: 0/4", screen);
            Assert.True(Row(screen, "102") < 0);   // the password room is not listed
            Assert.True(Row(screen, "201") < 0);
        }
    }

    [Fact]
    public void SortButtonsReorderTheListAndASecondClickReverses()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_Lobby.UI_PlayerLobbyTypeButton_Click", "wait 1");
            string screen = play.Run("tap UILobbyChannel.Button_Sort_ID", "wait 1", "show");
            // The first ID sort puts 103 above 101, and so does the first player-count sort. Only
            // a second tap on the same button flips the order.
            Assert.True(Row(screen, "103") < Row(screen, "101"));
            screen = play.Run("tap UILobbyChannel.Button_Sort_Player", "wait 1", "show");
            Assert.True(Row(screen, "103") < Row(screen, "101"));
            screen = play.Run("tap UILobbyChannel.Button_Sort_Player", "wait 1", "show");
            Assert.True(Row(screen, "101") < Row(screen, "103"));
        }
    }

    [Fact]
    public void JoiningARoomFromTheListShowsItsTable()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_Lobby.UI_PlayerLobbyTypeButton_Click", "wait 1", "tap UIRoom.OnClickedJoinRoom");
            string screen = play.WaitFor("ROOM ID : 101");
            Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
            Assert.Contains("GamePlayManager/room_txt: UID : ", screen);
        }
    }

    [Fact]
    public void SearchGroupShowsTheSearchPageWhichOpensClearedAndCloses()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_Lobby.UI_PlayerLobbyTypeButton_Click", "wait 1");
            // Group 4 is not a room group. It swaps the lobby canvas for the search canvas, so no
            // channel rows are drawn.
            string screen = play.Run("tap UI_PlayerLobby.UI_LobbyGroup_Click 4", "wait 1", "show");
            UI_PlayerLobby lobby = UI_Page<UI_PlayerLobby>.instance;
            Assert.True(Play.Field<Canvas>(lobby, "ui_SearchPage_Canvas").enabled);
            Assert.False(Play.Field<Canvas>(lobby, "ui_LobbyPage_Canvas").enabled);
            Assert.DoesNotContain("UILobbyChannel/", screen);

            UI_RoomSearch search = UI_Page<UI_RoomSearch>.instance;
            // Text typed before closing must not survive; the reopen below checks that both fields
            // come back empty.
            play.Run("tap UI_RoomSearch.Internal_OpenPage", "type UI_RoomSearch.search_roomId_infd 102",
                "type UI_RoomSearch.search_password_infd 1234", "tap UI_RoomSearch.UI_ClosePageButton_OnClick false", "wait 1");
            Assert.False(UI_Page<UI_RoomSearch>.isOpen);
            play.Run("tap UI_RoomSearch.Internal_OpenPage", "wait 1");
            Assert.True(UI_Page<UI_RoomSearch>.isOpen);
            Assert.Equal("", Play.Field<TMPro.TMP_InputField>(search, "search_roomId_infd").text);
            Assert.Equal("", Play.Field<TMPro.TMP_InputField>(search, "search_password_infd").text);
            play.Run("tap UI_RoomSearch.UI_ClosePageButton_OnClick true", "wait 1");
            Assert.False(UI_Page<UI_RoomSearch>.isOpen);
        }
    }

    [Fact]
    public void SearchJoinsARoomByItsIdAndPassword()
    {
        using (Play play = new Play())
        {
            Lobby(play, false);
            play.Run("tap UI_Lobby.UI_PlayerLobbyTypeButton_Click", "wait 1", "tap UI_PlayerLobby.UI_LobbyGroup_Click 4", "wait 1");
            Assert.True(Play.Field<Canvas>(UI_Page<UI_RoomSearch>.instance, "canvas").enabled);

            // No room id sends nothing; a wrong password is refused and leaves the player in the lobby.
            play.Run("tap UI_RoomSearch.UI_SearchButton_OnClick");
            // An empty room id sends no join, so the joining flag stays down.
            Assert.False(GameManager.Instance.isJoiningGameplayRoom);
            play.Run("type UI_RoomSearch.search_roomId_infd 102", "type UI_RoomSearch.search_password_infd 4321", "tap UI_RoomSearch.UI_SearchButton_OnClick");
            Assert.Contains("topNotic_txt: Wrong password", play.WaitFor("Wrong password"));
            // The refusal must leave the scene and the joining state as they were, or the retry
            // with the right password could not go through.
            Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);

            play.Run("type UI_RoomSearch.search_password_infd 1234", "tap UI_RoomSearch.UI_SearchButton_OnClick");
            play.WaitFor("ROOM ID : 102");
            Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void QuickPlaySeatsThePlayerInARoomTheServerPicks()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_BotttomMenu.OnClickMenu 2");
            play.WaitFor("ROOM ID : 101");
            Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void CreateRoomOffersOnlyAffordableBetsRefusesNoBetAndOpensTheNewTable()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            // Confirming with no bet chosen brings up the popup. The open list already shows which
            // bets a 50,000-chip wallet can cover.
            string screen = play.Run("tap LobbyManager.OnClickedCreateRoom", "wait 1", "tap UI_CreateRoom.UI_ConfirmButton_Click", "wait 1", "show");
            Assert.Contains("UI_PopupResultPage/ui_Text_Text: Choose a minimum bet.", screen);
            Assert.Contains("setting_DropDownItem(Clone)/text: 10 K", screen);
            Assert.DoesNotContain("setting_DropDownItem(Clone)/text: 100 K", screen);   // 50,000 chips do not reach its buy-in
            Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);

            play.Run("tap UI_PopupResultPage.UI_CloseButton_OnClick", "tap UI_CreateRoom.UI_OpenDropDownButton_Click", "tap UI_CreateRoom_DropDownItem.OnClick",
                "tap UI_CreateRoom.UI_PasswordToggle true", "tap UI_CreateRoom.UI_PasswordField_EndEdit 4321", "tap UI_CreateRoom.UI_ConfirmButton_Click");
            play.WaitFor("ROOM ID : 902");
            Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
            // The password entered while the toggle was on is carried into the new room's
            // connection data.
            Assert.Equal("4321", GameManager.Instance.roomConnectionData.Password);
        }
    }

    [Fact]
    public void APasswordSwitchedOffBeforeCreatingLeavesTheNewTableOpen()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap LobbyManager.OnClickedCreateRoom", "wait 1", "tap UI_CreateRoom.UI_OpenDropDownButton_Click", "tap UI_CreateRoom_DropDownItem.OnClick",
                "tap UI_CreateRoom.UI_PasswordToggle true", "tap UI_CreateRoom.UI_PasswordField_EndEdit 4321", "tap UI_CreateRoom.UI_PasswordToggle false",
                "tap UI_CreateRoom.UI_ConfirmButton_Click");
            play.WaitFor("ROOM ID : 902");
            // Turning the toggle off after typing discards the typed password; "-" is what an open
            // room carries.
            Assert.Equal("-", GameManager.Instance.roomConnectionData.Password);
        }
    }

    [Fact]
    public void HostRoomsSortByLiveTimeAndFollowShowsOnlyFollowedHosts()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            // Sort 1 orders the host rooms by live time.
            string screen = play.Run("tap UI_VJLobby.UI_SortButton_OnClick 1", "wait 1", "show");
            Assert.True(screen.IndexOf("ui_VJName: Nok's Table") < screen.IndexOf("ui_VJName: Lina's Table"));
            Assert.Contains("ui_VJBetCondition: 1 K/10 K", screen);

            // With no followed host, the list keeps one row with its data hidden instead of
            // emptying.
            play.Run("tap UI_VJLobby.UI_SortButton_OnClick 2", "wait 1");   // a new guest follows no host
            UI_VJLobby_Item item = Object.FindObjectOfType<UI_VJLobby_Item>();
            Assert.False(Play.Field<GameObject>(item, "ui_DataParent").activeSelf);
            Assert.Single(Object.FindObjectsOfType<UI_VJLobby_Item>());
        }
    }

    [Fact]
    public void WatchingAHostRoomOpensTheViewerScene()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap UI_VJLobby_Item.OnClick");   // the first row of the viewer sort
            Assert.Contains("ViewerManager/name_txt: VJ Lina", play.WaitFor("ViewerManager/name_txt"));
            Assert.Equal("ViewerVJScene", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void AJoinTheServerRefusesLeavesThePlayerInTheLobbyFreeToJoinAgain()
    {
        using (Play play = new Play())
        {
            Lobby(play);
            play.Run("tap LobbyManager.JoinRoom 999");
            Assert.Contains("topNotic_txt: Room not found", play.WaitFor("topNotic_txt: Room not found"));
            Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
            play.Run("tap LobbyManager.JoinRoom 103");
            play.WaitFor("ROOM ID : 103");
            Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
        }
    }
}

/*
 * Lobby room list built on a recycling vertical scroll view. SetRoomData copies in the rooms that
 * have no password and sets totalCount. RefreshSort reorders that list by currentSortType and
 * refills the cells. OnShowScrollView then hands each visible row's room data and a group-specific
 * bar sprite to that row's UIRoom. The sort buttons only change currentSortType and ask
 * LobbyManager to refresh the rooms; the reordering itself happens in RefreshSort. OnValueChange
 * shows or hides the up and down arrow canvases from the scroll position and the range of items on
 * screen.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILobbyChannel : LoopVerticalScrollRect
{
    /// <summary>
    /// Filtered rooms in display order; a cell's index is used directly as an index into this list.
    /// </summary>
    public List<RoomData> roomDataList = new List<RoomData>();

    [Header("UI Room Group")]
    [SerializeField]
    private UI_LobbyBackground ui_LobbyBackGround;
    /// <summary>
    /// The scroll arrows can appear only when totalCount is greater than this value.
    /// </summary>
    [SerializeField]
    private int maxShowObjectAtOnce;
    [SerializeField]
    private Canvas upArrowCanvas;
    [SerializeField]
    private Canvas downArrowCanvas;

    [Header("Setting Data")]
    [Space(-5)]
    [SerializeField]
    private Sprite type1_itemSprite = null;
    [SerializeField]
    private Sprite type2_itemSprite = null;
    [SerializeField]
    private Sprite type3_itemSprite = null;

    /// <summary>
    /// Values come in pairs: the min_ variant sorts ascending and the max_ variant descending on
    /// its main key.
    /// </summary>
    public enum SortType
    {
        min_ID, max_ID,
        min_minBet, max_minBet,
        min_maxBet, max_maxBet,
        min_MinBuyIn, max_MinBuyIn,
        min_MaxBuyIn, max_MaxBuyIn,
        min_MaxPlayer, max_MaxPlayer
    }
    public SortType currentSortType;
    /// <summary>
    /// Chooses the row sprite. It is kept across SetRoomData calls and changes only through
    /// SetRoomGroup.
    /// </summary>
    private int current_room_group = 0;

    /// <summary>
    /// Only stores the group; rows already on screen keep their old sprite until the cells are
    /// refreshed, for example by ShowGroup.
    /// </summary>
    public void SetRoomGroup(int _current_room_group)
    {
        current_room_group = _current_room_group;
    }

    public int CurrentTab
    {
        get
        {
            return current_room_group;
        }
    }

    /// <summary>
    /// Fills the cells once at startup, which happens even while roomDataList is still empty.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        RefillCells();
    }

    #region Sorting Button Control

    /// <summary>
    /// The first press sorts ascending and a second press switches to descending. Any later press
    /// from descending goes back to ascending, because only min_ID counts as already active.
    /// </summary>
    public void Button_Sort_ID()
    {
        if (currentSortType != SortType.min_ID)
        {
            currentSortType = SortType.min_ID;
        }
        else
        {
            currentSortType = SortType.max_ID;
        }
        LobbyManager.GetInstance().OnClickedRefreshRoom();
    }

    public void Button_Sort_Bet()
    {
        if (currentSortType != SortType.min_minBet)
        {
            currentSortType = SortType.min_minBet;
        }
        else
        {
            currentSortType = SortType.max_minBet;
        }
        LobbyManager.GetInstance().OnClickedRefreshRoom();
    }

    /// <summary>
    /// Toggles between ascending minimum buy-in and descending maximum buy-in, not between two
    /// orders of one key.
    /// </summary>
    public void Button_Sort_Chip()
    {
        if (currentSortType != SortType.min_MinBuyIn)
        {
            currentSortType = SortType.min_MinBuyIn;
        }
        else
        {
            currentSortType = SortType.max_MaxBuyIn;
        }
        LobbyManager.GetInstance().OnClickedRefreshRoom();
    }

    /// <summary>
    /// The player sort puts full rooms last in both directions; see the comparers in RefreshSort.
    /// </summary>
    public void Button_Sort_Player()
    {
        if (currentSortType != SortType.min_MaxPlayer)
        {
            currentSortType = SortType.min_MaxPlayer;
        }
        else
        {
            currentSortType = SortType.max_MaxPlayer;
        }
        LobbyManager.GetInstance().OnClickedRefreshRoom();
    }

    #endregion Sorting Button Control

    /// <summary>
    /// Each arrow's canvas is changed only when its state must flip. Example: with 20 rooms and
    /// maxShowObjectAtOnce 6, the down arrow stays on until itemTypeEnd reaches 20 and the position
    /// reaches 0.9. The up arrow turns off only when itemTypeStart is 0 and the position is at most
    /// 0.1.
    /// </summary>
    public void OnValueChange(Vector2 distance)
    {
        if (totalCount > maxShowObjectAtOnce)
        {
            if (!upArrowCanvas.enabled)
            {
                if (itemTypeStart != 0 || verticalNormalizedPosition > 0.1f)
                    upArrowCanvas.enabled = true;
            }
            else
            {
                if (itemTypeStart == 0 && verticalNormalizedPosition <= 0.1f)
                    upArrowCanvas.enabled = false;
            }

            if (!downArrowCanvas.enabled)
            {
                if (itemTypeEnd != totalCount || verticalNormalizedPosition < 0.9f)
                    downArrowCanvas.enabled = true;
            }
            else
            {
                if (itemTypeEnd == totalCount && verticalNormalizedPosition >= 0.9f)
                    downArrowCanvas.enabled = false;
            }
        }
        else
        {
            // When every room fits on screen, both arrows are hidden whatever the scroll position.
            if (upArrowCanvas.enabled)
                upArrowCanvas.enabled = false;
            if (downArrowCanvas.enabled)
                downArrowCanvas.enabled = false;
        }
    }

    #region UI Data Controller

    /// <summary>
    /// The parameter shadows the field, so this. marks the stored list. Rooms with a password are
    /// dropped: 10 rooms with 3 locked give a totalCount of 7. The list is not sorted here.
    /// </summary>
    public void SetRoomData(List<RoomData> roomDataList)
    {
        this.roomDataList.Clear();
        for (int i = 0; i < roomDataList.Count; i++)
        {
            if (!roomDataList[i].hasPassword)
            {
                this.roomDataList.Add(roomDataList[i]);
            }
        }
        totalCount = this.roomDataList.Count;
        RefreshCells();
    }

    /// <summary>
    /// Redraws the rows, for example with a new group sprite, and jumps back to the start position.
    /// </summary>
    public void ShowGroup()
    {
        RefreshCells();
        SetToScrollStartPosition();
    }

    /// <summary>
    /// OnValueChange is called directly so the arrows match the new position even when no scroll
    /// event fires.
    /// </summary>
    public void SetToScrollStartPosition()
    {
        verticalNormalizedPosition = 0f;
        OnValueChange(Vector2.one);
    }

    /// <summary>
    /// List.Sort is not stable, so rooms equal on both keys may swap places. The secondary key
    /// stays ascending even in the max_ cases. Under max_minBet, rooms (100,500), (100,200) and
    /// (50,900) become (100,200), (100,500), (50,900).
    /// </summary>
    public void RefreshSort()
    {
        switch (currentSortType)
        {
            case SortType.min_ID:
                roomDataList.Sort(delegate (RoomData a, RoomData b) { return a.roomId.CompareTo(b.roomId); });
                break;

            case SortType.max_ID:
                roomDataList.Sort(delegate (RoomData a, RoomData b) { return b.roomId.CompareTo(a.roomId); });
                break;

            case SortType.min_minBet:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = a.minBet.CompareTo(b.minBet);
                    if (result == 0)
                        return a.maxBet.CompareTo(b.maxBet);
                    else
                        return result;
                });
                break;

            case SortType.max_minBet:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = b.minBet.CompareTo(a.minBet);
                    if (result == 0)
                        return a.maxBet.CompareTo(b.maxBet);
                    else
                        return result;
                });
                break;

            case SortType.min_maxBet:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = a.maxBet.CompareTo(b.maxBet);
                    if (result == 0)
                        return a.minBet.CompareTo(b.minBet);
                    else
                        return result;
                });
                break;

            case SortType.max_maxBet:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = b.maxBet.CompareTo(a.maxBet);
                    if (result == 0)
                        return a.minBet.CompareTo(b.minBet);
                    else
                        return result;
                });
                break;
            case SortType.min_MinBuyIn:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = a.minBuyin.CompareTo(b.minBuyin);
                    if (result == 0)
                        return a.maxBuyin.CompareTo(b.maxBuyin);
                    else
                        return result;
                });
                break;
            case SortType.max_MinBuyIn:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = b.minBuyin.CompareTo(a.minBuyin);
                    if (result == 0)
                        return a.maxBuyin.CompareTo(b.maxBuyin);
                    else
                        return result;
                });
                break;
            case SortType.min_MaxBuyIn:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = a.maxBuyin.CompareTo(b.maxBuyin);
                    if (result == 0)
                        return a.minBuyin.CompareTo(b.minBuyin);
                    else
                        return result;
                });
                break;
            case SortType.max_MaxBuyIn:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    int result = b.maxBuyin.CompareTo(a.maxBuyin);
                    if (result == 0)
                        return a.minBuyin.CompareTo(b.minBuyin);
                    else
                        return result;
                });
                break;
            // A room with no free seat (maxPlayerSize equal to currentSittedSize) goes after any
            // room with a free seat. Full rooms are ordered by seat count. Other rooms are ordered
            // by seat count, then by seated players. Rooms A 6/6, B 2/9 and C 3/6 end up as C, B,
            // A.
            case SortType.min_MaxPlayer:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    if ((a.maxPlayerSize - a.currentSittedSize) == 0)
                    {
                        if ((b.maxPlayerSize - b.currentSittedSize) == 0)
                        {
                            return a.maxPlayerSize.CompareTo(b.maxPlayerSize);
                        }
                        return 1;
                    }
                    else if ((b.maxPlayerSize - b.currentSittedSize) == 0)
                    {
                        return -1;
                    }
                    int result = a.maxPlayerSize.CompareTo(b.maxPlayerSize);
                    if (result == 0)
                        return a.currentSittedSize.CompareTo(b.currentSittedSize);
                    else
                        return result;
                });
                break;
            // Full rooms still go last. Open rooms are ordered by descending seat count, then by
            // descending seated players.
            case SortType.max_MaxPlayer:
                roomDataList.Sort(delegate (RoomData a, RoomData b)
                {
                    if ((a.maxPlayerSize - a.currentSittedSize) == 0)
                    {
                        if ((b.maxPlayerSize - b.currentSittedSize) == 0)
                        {
                            return b.maxPlayerSize.CompareTo(a.maxPlayerSize);
                        }
                        return 1;
                    }
                    else if ((b.maxPlayerSize - b.currentSittedSize) == 0)
                    {
                        return -1;
                    }
                    int result = b.maxPlayerSize.CompareTo(a.maxPlayerSize);
                    if (result == 0)
                        return b.currentSittedSize.CompareTo(a.currentSittedSize);
                    else
                        return result;
                });
                break;
            default:
                break;
        }
        // Rebuilds the visible cells from the start so they show the new order.
        RefillCells();
    }

    /// <summary>
    /// Runs for each cell the scroll view shows. The index &lt; totalCount check skips cells that
    /// have no room behind them.
    /// </summary>
    protected override void OnShowScrollView(Transform go, int index)
    {
        base.OnShowScrollView(go, index);

        if (roomDataList != null && roomDataList.Count > 0 && index < totalCount)
        {
            Sprite tmpSprite = null;
            switch (current_room_group)
            {
                case 0:
                    tmpSprite = type1_itemSprite;
                    break;
                case 1:
                    tmpSprite = type2_itemSprite;
                    break;
                case 2:
                    tmpSprite = type3_itemSprite;
                    break;
                default:
                    break;
            }

            // Each cell object must carry a UIRoom component, which receives every room field plus
            // the group sprite.
            go.GetComponent<UIRoom>().SetData(
                    index,
                    roomDataList[index].roomId,
                    roomDataList[index].minBet,
                    roomDataList[index].maxBet,
                    roomDataList[index].minBuyin,
                    roomDataList[index].maxBuyin,
                    roomDataList[index].currentSittedSize,
                    roomDataList[index].maxPlayerSize,
                    roomDataList[index].hasPassword,
                    tmpSprite);
        }
    }

    #endregion UI Data Controller
}

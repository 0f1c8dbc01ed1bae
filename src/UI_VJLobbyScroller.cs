/*
 * Lobby list of VJ rooms on a recycling vertical scroll view. SetRoomData keeps the rooms that are
 * open or owned by the local player. Each Sort method copies or filters that list, orders it and
 * hands it to SetShowRoomData, which sets the cell count and refreshes the cells. OnShowScrollView
 * then binds each recycled cell to its room and a rank badge. SetRoomData on its own changes
 * nothing on screen until a Sort method runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_VJLobbyScroller : LoopVerticalScrollRect
{
    [Space(-5f), Header("UI Object"), SerializeField]
    private Canvas ui_UpArrowCanvas = null;
    [SerializeField]
    private Canvas ui_DownArrowCanvas = null;
    [Space(5f), SerializeField]
    private Image ui_PressMeImage = null;

    [Space(-5f), Header("Setting"), SerializeField]
    private int setting_MaxShowObject;
    [Space(5f), SerializeField]
    private Sprite _rank1Badge;
    [SerializeField]
    private Sprite _rank2Badge;
    [SerializeField]
    private Sprite _rank3Badge;

    /// <summary>
    /// Caches each recycled cell's item component by its transform, so GetComponent runs only the
    /// first time a cell is shown.
    /// </summary>
    private Dictionary<Transform, UI_VJLobby_Item> loopItemScript = new Dictionary<Transform, UI_VJLobby_Item>();

    private List<VJRoomData> roomList = new List<VJRoomData>();
    private List<VJRoomData> showRoomList = new List<VJRoomData>();

    public void SetRoomData(List<VJRoomData> _roomList)
    {
        roomList.Clear();
        for (var i = 0; i < _roomList.Count; i++)
        {
            if (_roomList[i].isOpen || _roomList[i].vj_uid== GameManager.Instance.Me.uid)
            {
                roomList.Add(_roomList[i]);
            }
           
        }
    }

    public void SetShowRoomData(List<VJRoomData> _showRoomList)
    {
        // The list is kept by reference, not copied; each Sort method passes a new list.
        showRoomList = _showRoomList;
        if (_showRoomList.Count > 0)
        {
            totalCount = _showRoomList.Count;
            vertical = true;
            ui_PressMeImage.enabled = true;
        }
        else
        {
            // An empty list still gets one cell with scrolling turned off, so OnShowScrollView can
            // draw a placeholder through SetData with no arguments.
            totalCount = 1;
            vertical = false;
            ui_PressMeImage.enabled = false;
        }

        RefreshCells();
        SetArrow();
    }

    private void SetArrow()
    {
        // Arrows show only when there are more cells than setting_MaxShowObject. Each canvas is
        // switched only when its condition flips, not on every scroll event.
        if (totalCount > setting_MaxShowObject)
        {
            if (ui_UpArrowCanvas.enabled)
            {
                // The up arrow hides when itemTypeStart is 0 and the position is at most 0.1. The
                // down arrow hides when itemTypeEnd equals totalCount (20 for 20 rooms) and the
                // position is at least 0.9.
                if (itemTypeStart == 0 && verticalNormalizedPosition <= 0.1f)
                {
                    ui_UpArrowCanvas.enabled = false;
                }
            }
            else
            {
                if (itemTypeStart != 0 || verticalNormalizedPosition > 0.1f)
                {
                    ui_UpArrowCanvas.enabled = true;
                }
            }

            if (ui_DownArrowCanvas.enabled)
            {
                if (itemTypeEnd == totalCount && verticalNormalizedPosition >= 0.9f)
                {
                    ui_DownArrowCanvas.enabled = false;
                }
            }
            else
            {
                if (itemTypeEnd != totalCount || verticalNormalizedPosition < 0.9f)
                {
                    ui_DownArrowCanvas.enabled = true;
                }
            }
        }
        else
        {
            if (ui_UpArrowCanvas.enabled)
            {
                ui_UpArrowCanvas.enabled = false;
            }
            if (ui_DownArrowCanvas.enabled)
            {
                ui_DownArrowCanvas.enabled = false;
            }
        }
    }

    public void OnValueChange(Vector2 _distance)
    {
        // Recomputes both arrows from the current scroll position.
        SetArrow();
    }

    protected override void OnShowScrollView(Transform obj, int index)
    {
        if (showRoomList != null)
        {
            UI_VJLobby_Item loopItem = null;

            Sprite _badge = null;
            loopItemScript.TryGetValue(obj, out loopItem);

            if (loopItem == null)
            {
                loopItem = obj.GetComponent<UI_VJLobby_Item>();

                loopItemScript.Add(obj, loopItem);
            }

            if (showRoomList.Count == 0)
            {
                loopItem.SetData();
            }
            else
            {
                // Only indexes 0, 1 and 2 get a badge and later rows get null, so the badges mark
                // the top three of whatever sort is shown.
                switch (index)
                {
                    case 0:
                        _badge = _rank1Badge;
                        break;
                    case 1:
                        _badge = _rank2Badge;
                        break;
                    case 2:
                        _badge = _rank3Badge;
                        break;
                }

                loopItem.SetData(index, showRoomList[index], _badge);
            }

        }
    }

    public void Sort_Viewer()
    {
        var _roomDataList = new List<VJRoomData>();

        for (var i = 0; i < roomList.Count; i++)
        {
            _roomDataList.Add(roomList[i]);
        }

        _roomDataList.Sort(delegate (VJRoomData a, VJRoomData b)
        {
            // Comparing b with a gives descending order, most viewers first; List.Sort is not
            // stable, so rooms with equal counts may come out in either order.
            return b.room_view.CompareTo(a.room_view);
        });


        SetShowRoomData(_roomDataList);
    }

    public void Sort_LiveTime()
    {
        var _roomDataList = new List<VJRoomData>();

        for (var i = 0; i < roomList.Count; i++)
        {
            _roomDataList.Add(roomList[i]);
        }

        _roomDataList.Sort(delegate (VJRoomData a, VJRoomData b)
        {
            // Both create_time strings are parsed on each comparison, newest first; a string
            // DateTime.Parse cannot read throws from inside the sort.
            return DateTime.Parse(b.create_time).CompareTo(DateTime.Parse(a.create_time));
        });


        SetShowRoomData(_roomDataList);
    }

    public void Sort_Follow()
    {
        var _roomDataList = new List<VJRoomData>();

        // Walks the favorites in stored order and collects each room whose VJ matches; a VJ listed
        // twice adds its room twice. The result is then re-sorted by viewers.
        for (var i = 0; i < GameManager.GetInstance().Me.favoriteVJId.Count; i++)
        {
            for (int k = 0; k < roomList.Count; k++)
            {
                if (roomList[k].vj_uid == GameManager.GetInstance().Me.favoriteVJId[i])
                {
                    _roomDataList.Add(roomList[k]);
                }
            }
        }

        _roomDataList.Sort(delegate (VJRoomData a, VJRoomData b)
        {
            return b.room_view.CompareTo(a.room_view);
        });

        SetShowRoomData(_roomDataList);
    }

}

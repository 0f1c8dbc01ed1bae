/*
 * Shows one VJ room in the lobby list (picture, title, viewer count, start time, bet range,
 * ranking and VIP badges) and joins that room on click. The parameterless SetData blanks the row
 * for an empty slot and sets roomID to -1, which makes OnClick do nothing.
 */
using DG;
using DG.Tweening;
using Game;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UI_VJLobby_Item : MonoBehaviour
{
    [Space(-5)]
    [Header("UI Object")]
    [SerializeField]
    private RawImage ui_VJImage;

    [SerializeField]
    private Text ui_VJName;

    [SerializeField]
    private Text ui_VJStartTime;

    [SerializeField]
    private Text ui_VJViewers;

    [SerializeField]
    private Text ui_VJBetCondition;

    [SerializeField]
    private Image ui_VJRankingBadge;

    [SerializeField]
    private Image ui_VJVipBadge;

    [SerializeField]
    private Button ui_VJButton;

    [Space(5)]
    [SerializeField]
    private GameObject ui_DataParent;

    private int roomID;

    private Vector2 temp_Vector = new Vector2();

    public void SetData(int _index, VJRoomData _roomData, Sprite _rankingBadge = null)
    {
        ui_DataParent.SetActive(true);
        ui_VJButton.interactable = true;

        roomID = _roomData.roomId;
        // Kept in a local variable so the picture callback compares against the room this call
        // asked for, not whatever roomID holds when the picture arrives.
        int requestedRoomID = roomID;
        ui_VJName.text = _roomData.title;

        // Find VJ Picture
        AssetGameManager.Instance.GetPicture(_roomData.vj_uid.ToString(), 570, 320, _roomData.room_pic, (tx2d) =>
        {
            // The picture arrives later through a callback. This check skips rows destroyed or
            // refilled for another room by then, and a null texture falls back to setting_EmptyVJImage.
            if (ui_VJImage != null && roomID == requestedRoomID)
            {
                ui_VJImage.texture = tx2d != null ? tx2d : UI_VJLobby.instance.setting_EmptyVJImage;
            }
        });

        // N0 adds group separators and drops decimals; under an English culture, 12345 becomes
        // 12,345.
        ui_VJViewers.text = _roomData.room_view.ToString("N0") + " คน";
        // create_time is parsed with the current culture and shown as a short time; a string that
        // cannot be parsed makes DateTime.Parse throw.
        ui_VJStartTime.text = DateTime.Parse(_roomData.create_time).ToShortTimeString();
        ui_VJBetCondition.text = FENRARIXHelper.ConvertShortCurrency(_roomData.minBet, false) + "/" + FENRARIXHelper.ConvertShortCurrency(_roomData.maxBet, false);
        // Widens the bet label to its preferred width and keeps its height.
        temp_Vector = ui_VJBetCondition.rectTransform.sizeDelta;
        temp_Vector.x = ui_VJBetCondition.preferredWidth;
        ui_VJBetCondition.rectTransform.sizeDelta = temp_Vector;
 
        if(_rankingBadge == null)
        {
            ui_VJRankingBadge.enabled = false;
        }
        else
        {
            ui_VJRankingBadge.enabled = true;
            ui_VJRankingBadge.sprite = _rankingBadge;
        }

        // The VIP badge is shown only when wacth_condition is exactly 1.
        if (_roomData.wacth_condition == 1)
        {
            ui_VJVipBadge.enabled = true;
        }
        else
        {
            ui_VJVipBadge.enabled = false;
        }
    }

    public void SetData()
    {
        roomID = -1;
        ui_VJImage.texture = UI_VJLobby.instance.setting_EmptyVJImage;
        ui_DataParent.SetActive(false);
        ui_VJButton.interactable = false;
    }

    public void OnClick()
    {
        if(roomID > -1)
        {
            LobbyManager.GetInstance().JoinVJRoom(roomID);
        }
    }
}

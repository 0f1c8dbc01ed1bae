/*
 * Shows a popup when a live host closes the room, with the host's name, picture and a follow
 * button, and lets a caller register leave-room actions. Start subscribes OnHandleFollowVJ to CM's
 * host user data, so incoming data feeds SetData, and it hides the content. Open scales the
 * content in. Close scales it out, and CallbackClosed hides it once that animation finishes.
 */
using CALRILIO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIResultCloseRoom : FENRARIXBase
{
    [Header("Content")]
    public Effect_Scaling content;
    public GameObject close_area_btn;

    [Header("Picture VJ")]
    public RawImage pic_rwimg;

    [Header("Detail")]
    public Text detail_txt;

    [Header("Follow Button")]
    public GameObject follow_btn;

    private int vj_uid;
    private bool isFollowVJ;
    /// <summary>
    /// Set by the first SetData. The picture is requested only once, so later calls update the text
    /// and follow button but keep the first texture, even for a different uid.
    /// </summary>
    private bool isAlreadyLoaded;
    private UnityEvent _leaveRoomEvent;

    protected override void Start()
    {
        base.Start();

        CM.AddGetVJUserData(OnHandleFollowVJ);

        FENRARIXHelper.SetActive(content.gameObject, false);
        FENRARIXHelper.SetActive(close_area_btn.gameObject, false);
    }

    private void Update()
    {
    }

    private void OnHandleFollowVJ(VJPlayerData vjPlayerData)
    {
        SetData(vjPlayerData.isFollowing, vjPlayerData.uid, vjPlayerData.pic_url, vjPlayerData.name);
    }

    private void CallbackClosed()
    {
        content.RemoveAllOnFinishedEvent();
        FENRARIXHelper.SetActive(content.gameObject, false);
    }

    public void SetData(bool isFollow, int uid, string avatar, string name)
    {
        vj_uid = uid;
        isFollowVJ = isFollow;
        // Puts a fixed literal label on a second line under the host name.
        detail_txt.text = name + "\nปิดการ Live";

        if (isFollow)
        {
            FENRARIXHelper.SetActive(follow_btn, false);
        }
        else
        {
            FENRARIXHelper.SetActive(follow_btn, true);
        }

        // The picture is requested under the avatar string with "_sd" added, so "abc" becomes
        // "abc_sd".
        string avatar_sd = avatar + "_sd";
        if (!isAlreadyLoaded)
        {
            AssetGameManager.Instance.GetPicture(uid.ToString(), avatar_sd, (Texture2D tx2d) =>
            {
                pic_rwimg.texture = tx2d;
            });
        }
        isAlreadyLoaded = true;
    }

    /// <summary>
    /// Listeners pile up until RemoveLeaveRoomClicked runs or a leave click clears them.
    /// </summary>
    public void AddLeaveRoomClicked(UnityAction action)
    {
        if (_leaveRoomEvent == null)
        {
            _leaveRoomEvent = new UnityEvent();
        }

        _leaveRoomEvent.AddListener(action);
    }

    public void RemoveLeaveRoomClicked()
    {
        if (_leaveRoomEvent != null)
        {
            _leaveRoomEvent.RemoveAllListeners();
        }
    }

    public void Open()
    {
        FENRARIXHelper.SetActive(content.gameObject, true);
        FENRARIXHelper.SetActive(close_area_btn.gameObject, true);
        content.ScaleIn();
    }

    /// <summary>
    /// The content stays active during the scale-out. CallbackClosed hides it and removes the
    /// finished-event handlers, so the callback does not stay registered for a later scale.
    /// </summary>
    public void Close()
    {
        FENRARIXHelper.SetActive(content.gameObject, true);
        FENRARIXHelper.SetActive(close_area_btn.gameObject, false);
        content.AddOnFinishedEvent(CallbackClosed);
        content.ScaleOut();
    }

    /// <summary>
    /// isClicking is set and cleared within the same call. A follow request goes out only when the
    /// host is not already followed. isFollowVJ itself changes only on the next SetData.
    /// </summary>
    public void OnClickedFollow()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            if (!isFollowVJ)
            {
                CM.FollowVJ(vj_uid, true);
            }

            isClicking = false;
        }
    }

    /// <summary>
    /// Registered actions run once and are then all removed, so each AddLeaveRoomClicked
    /// registration fires at most one time.
    /// </summary>
    public void OnClickedLeaveRoom()
    {
        if (!isClicking)
        {
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            isClicking = true;

            if (_leaveRoomEvent != null)
            {
                _leaveRoomEvent.Invoke();
                RemoveLeaveRoomClicked();
            }
        }
    }
}

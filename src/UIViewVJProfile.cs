/*
 * Shows a popup profile for one player and lets the viewer follow or unfollow them. SetProfile
 * fills the name, ID and formatted totals, picks the follow-button sprite and passes the player's
 * donor list to the top-donate scroller. The avatar is loaded asynchronously and applied whenever
 * its callback fires. Open grows the content in with iTween, and Close shrinks it before
 * deactivating it through a named callback. Awake must run before Open or Close so the resting
 * scale is captured. Follow clicks go to a ViewerManager found in the scene, and isClicking
 * ignores a click while one is being handled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UIViewVJProfile : MonoBehaviour
{
    /// <summary>
    /// The flag that OnClickedClose and OnClickedFollow check, so outside code can also block or
    /// release clicks.
    /// </summary>
    public bool IsClicking
    {
        set { isClicking = value; }
        get { return isClicking; }
    }

    #region PUBLIC_VARIABLES
    public GameObject content;

    [Header("Profile")]
    public RawImage vj_profile_rwimg;
    public Text name_txt;
    public Text uid_txt;
    public Text viewer_txt;
    public Text like_txt;
    public Text favorite_txt;
    public GameObject wallPanel;
    public Image follow_or_unfollow_btn;
    public Sprite follow_sp;
    public Sprite unfollow_sp;
    [Header("VIP")]
    public UIViewVJProfileMenuTopdonate uiMenuTopDonate;
    #endregion

    #region HIDDEN_VARIABLES
    ViewerManager viewerManager;
    VJPlayerData playerData;
    Vector3 defualt_scale;
    bool isClicking = false;
    #endregion

    #region UNITY_CALLBACKS
    void Awake()
    {
        if (viewerManager == null)
        {
            // Looked up once, so a ViewerManager must exist in the scene before OnClickedFollow is
            // used.
            viewerManager = FindObjectOfType<ViewerManager>();
        }
        // Both animations reset to this scale first, because ScaleFrom and ScaleTo work from the
        // current scale.
        defualt_scale = content.transform.localScale;

        content.SetActive(false);
    }

    void Start()
    {

    }
    void Update()
    {

    }
    #endregion

    #region PRIVATE_METHODS
    void OnFinishedClose()
    {
        content.SetActive(false);
    }
    #endregion

    #region GETTER/SETTER
    public bool IsFollowing
    {
        get { return isFollowing; }
    }
    /// <summary>
    /// Overwritten from the player data on every non-null SetProfile; the click handlers read it
    /// but never change it.
    /// </summary>
    public bool isFollowing = false;

    public bool HaveData
    {
        get
        {
            if (playerData != null)
            {
                return true;
            }
            return false;
        }
    }
    #endregion

    #region CALLBACK_METHODS
    /// <summary>
    /// Releases the click guard from outside this class.
    /// </summary>
    public void OnCallbackFollow()
    {
        isClicking = false;
    }

    #endregion

    #region PUBLIC_METHODS
    public void Open()
    {
        wallPanel.SetActive(true);
        content.transform.localScale = defualt_scale;
        content.SetActive(true);

        Hashtable parameters = new Hashtable();
        // ScaleFrom starts x and y at 0.1 and grows back to the default scale over 0.3 seconds; z
        // is not animated.
        parameters.Add("x", 0.1);
        parameters.Add("y", 0.1);
        parameters.Add("easeType", iTween.EaseType.easeOutBack);
        parameters.Add("time", 0.3);

        iTween.ScaleFrom(content.gameObject, parameters);
    }
    public void Close()
    {
        // Stops any running Open tween so it cannot fight the scale reset and shrink below.
        iTween.Stop(content.gameObject);
        content.transform.localScale = defualt_scale;
        // Content stays active while it shrinks and is hidden only in OnFinishedClose.
        content.SetActive(true);
        wallPanel.SetActive(false);

        Hashtable parameters = new Hashtable();
        parameters.Add("x", 0.1);
        parameters.Add("y", 0.1);
        parameters.Add("easeType", iTween.EaseType.easeInBack);
        parameters.Add("time", 0.3);
        parameters.Add("oncompletetarget", gameObject);
        // iTween calls this method by name on this object, so renaming OnFinishedClose stops the
        // content from being hidden.
        parameters.Add("oncomplete", "OnFinishedClose");
        iTween.ScaleTo(content.gameObject, parameters);
    }
    private void Hide()
    {
        content.SetActive(false);
    }
    public void SetProfile(VJPlayerData playerData)
    {
        if (playerData != null)
        {
            FENRARIXUnityDebug.Log("SET VJ PROFILE ...", Color.green);
            FENRARIXUnityDebug.Log("CURRENT FOLLOW STATUS : " + isFollowing.ToString(), Color.green);
            FENRARIXUnityDebug.Log("IS FOLLOWING : " + playerData.isFollowing, Color.green);
            // The requested picture name is pic_url with "_sd" appended.
            string pic = playerData.pic_url + "_sd";
            AssetGameManager.Instance.GetPicture(playerData.uid.ToString(), pic, delegate (Texture2D tx2d)
            {
                SetSprite(tx2d);
            });
            // Storing the data makes HaveData true; a null argument leaves the previous profile
            // and texts untouched.
            this.playerData = playerData;
            isFollowing = playerData.isFollowing;
            name_txt.text = playerData.name;
            uid_txt.text = "ID : " + playerData.uid;
            viewer_txt.text = FENRARIXHelper.ConvertCurrency(this.playerData.sum_vj_view);
            like_txt.text = FENRARIXHelper.ConvertCurrency(this.playerData.sum_vj_like);
            favorite_txt.text = FENRARIXHelper.ConvertCurrency(this.playerData.sum_vj_follow);

            // Already following shows the unfollow sprite, and not following shows the follow
            // sprite.
            if (isFollowing)
            {
                follow_or_unfollow_btn.sprite = unfollow_sp;
            }
            else
            {
                follow_or_unfollow_btn.sprite = follow_sp;
            }

            uiMenuTopDonate.SetData(playerData.uid, playerData.donateBOList);
        }


    }
    public void SetSprite(Texture tx)
    {
        vj_profile_rwimg.texture = tx;
    }
    #endregion

    public void OnClickedClose()
    {
        if (!isClicking)
        {
            isClicking = true;
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
            Close();
            isClicking = false;
        }
    }
    public void OnClickedFollow()
    {
        if (!isClicking)
        {
            isClicking = true;
            FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);

            // Uses the follow state last set by SetProfile to pick the request.
            if (IsFollowing)
            {
                FENRARIXUnityDebug.Log("REQUEST UNFOLLOW VJ ...", Color.red);
                viewerManager.RequestUnfollowVJ();
            }
            else
            {
                FENRARIXUnityDebug.Log("REQUEST FOLLOW VJ ...", Color.blue);
                viewerManager.RequestFollowVJ();
            }

            isClicking = false;
        }
    }
}

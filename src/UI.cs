/*
 * Three menu panels driven by button callbacks and iTween. UIOptionInViewerMenu grows and shrinks
 * an options panel's height between two fixed values and shows its buttons while it is open.
 * UIVJOption slides a content object between two marker positions. UMenuVJHistoryPanel switches
 * between a gift tab and a top-donate tab, and asks VJGameplayManager to load top-donate data when
 * that tab is shown without loaded data. Each keeps its state in private fields and rebuilds what
 * is visible from them on every toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIOptionInViewerMenu : MonoBehaviour
{
    public GameObject option_offset_obj;
    public RectTransform option_panel_rect;
    public GameObject close_btn;

    [Header("Area Button")]
    public GameObject option_area_btn;
    public GameObject lobby_area_btn;
    public GameObject guide_area_btn;

    [Header("Check Mask Animator")]
    public Animator lobby_area_anim;

    private bool isOpenOption;
    private bool isGoingToLobby;

    public bool IsOpen
    {
        get { return isOpenOption; }
    }

    private Vector2 m_option_panel_size;
    private float height_start = 70.0f;
    private float height_destination = 212.76f;

    [Header("Time Speed")]
    public float time_speed = 0.3f;

    private void Awake()
    {
        // Keeps the designed width for later tweens; the panel then starts collapsed at
        // height_start, with all its buttons and the lobby animator hidden.
        m_option_panel_size = new Vector2(option_panel_rect.sizeDelta.x, option_panel_rect.sizeDelta.y);
        option_panel_rect.sizeDelta = new Vector2(option_panel_rect.sizeDelta.x, height_start);
        FENRARIXHelper.SetActive(close_btn, false);
        FENRARIXHelper.SetActive(option_area_btn, false);
        FENRARIXHelper.SetActive(lobby_area_btn, false);
        FENRARIXHelper.SetActive(guide_area_btn, false);
        FENRARIXHelper.SetActive(lobby_area_anim.gameObject, false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Target of the iTween onupdate callback, which passes each interpolated height, for example
    /// values rising from 70 toward 212.76 over time_speed seconds.
    /// </summary>
    void UpdateOptionHeight(float height)
    {
        option_panel_rect.sizeDelta = new Vector2(option_panel_rect.sizeDelta.x, height);
    }

    /// <summary>
    /// The guard makes the lobby animation trigger at most once; nothing shown here resets
    /// isGoingToLobby.
    /// </summary>
    public void SelectedGotoLobby()
    {
        if (!isGoingToLobby)
        {
            isGoingToLobby = true;
            FENRARIXHelper.SetActive(lobby_area_anim.gameObject, true);
            lobby_area_anim.SetTrigger("On");
        }
    }

    void TweenOpenOption()
    {
        // Snapping to the start height and stopping any running tween first keeps a half-finished
        // close from competing with this open.
        option_panel_rect.sizeDelta = new Vector2(m_option_panel_size.x, height_start);
        iTween.Stop(this.gameObject);

        Hashtable args = new Hashtable();
        args.Add("from", height_start);
        args.Add("to", height_destination);
        args.Add("time", time_speed);
        args.Add("onupdatetarget", this.gameObject);
        args.Add("onupdate", "UpdateOptionHeight");

        iTween.ValueTo(this.gameObject, args);
    }

    void TweenCloseOption()
    {
        // Mirrors the open reset; only the close tween gets a completion callback, which hides
        // option_offset_obj after the panel has shrunk.
        option_panel_rect.sizeDelta = new Vector2(m_option_panel_size.x, height_destination);
        iTween.Stop(this.gameObject);

        Hashtable args = new Hashtable();
        args.Add("from", height_destination);
        args.Add("to", height_start);
        args.Add("time", time_speed);
        args.Add("onupdatetarget", this.gameObject);
        args.Add("onupdate", "UpdateOptionHeight");
        args.Add("oncompletetarget", this.gameObject);
        args.Add("oncomplete", "OnFinishTweenCloseOption");
        iTween.ValueTo(this.gameObject, args);
    }

    void OnFinishTweenCloseOption()
    {
        option_offset_obj.SetActive(false);
    }

    /// <summary>
    /// Toggles on isOpenOption; opening activates option_offset_obj before the tween so the growing
    /// panel is visible, while closing leaves it active until OnFinishTweenCloseOption runs.
    /// </summary>
    public void OnClickOption()
    {
        if (isOpenOption)
        {
            isOpenOption = false;
            close_btn.SetActive(false);
            option_area_btn.SetActive(false);
            lobby_area_btn.SetActive(false);
            guide_area_btn.SetActive(false);
            TweenCloseOption();
        }
        else 
        {
            isOpenOption = true;
            option_offset_obj.SetActive(true);
            option_area_btn.SetActive(true);
            lobby_area_btn.SetActive(true);
            guide_area_btn.SetActive(true);
            close_btn.SetActive(true);
            TweenOpenOption();
        }
    }

    /// <summary>
    /// Always closes, even when the panel is already closed, which replays the shrink tween from
    /// height_destination.
    /// </summary>
    public void OnClickedClose()
    {
        isOpenOption = false;
        close_btn.SetActive(false);
        option_area_btn.SetActive(false);
        lobby_area_btn.SetActive(false);
        guide_area_btn.SetActive(false);
        TweenCloseOption();
    }
}

public class UIVJOption : MonoBehaviour
{
    [Header("UI")]
    public GameObject content;
    public GameObject wall_are_btn;

    [Header("Mask transform")]
    public GameObject mask_hide_content;
    public GameObject mask_show_content;

    private bool isOpenOption;
    /// <summary>
    /// Shared by both tweens and cleared before each fill, because Hashtable.Add throws on a key
    /// that is already present.
    /// </summary>
    private Hashtable m_tween = new Hashtable();

    void Start()
    {
        isOpenOption = false;
        // Starts hidden by placing content on the hide marker without animation, matching
        // isOpenOption being false.
        content.transform.localPosition = mask_hide_content.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void TweenOpen()
    {
        m_tween.Clear();
        m_tween.Add("x", mask_show_content.transform.localPosition.x);
        m_tween.Add("y", mask_show_content.transform.localPosition.y);
        // easeOutBack overshoots the marker slightly before settling; islocal makes iTween read x
        // and y as local positions, like the marker values read here.
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("islocal", true);

        iTween.MoveTo(content, m_tween);
    }

    void TweenClose()
    {
        m_tween.Clear();
        m_tween.Add("x", mask_hide_content.transform.localPosition.x);
        m_tween.Add("y", mask_hide_content.transform.localPosition.y);
        m_tween.Add("easeType", iTween.EaseType.easeOutBack);
        m_tween.Add("time", 0.5f);
        m_tween.Add("islocal", true);

        iTween.MoveTo(content, m_tween);
    }

    /// <summary>
    /// wall_are_btn is shown only while the content is open.
    /// </summary>
    public void OnClickedOption()
    {
        if (isOpenOption)
        {
            TweenClose();
            isOpenOption = false;
            FENRARIXHelper.SetActive(wall_are_btn, false);
        }
        else
        {
            TweenOpen();
            FENRARIXHelper.SetActive(wall_are_btn, true);
            isOpenOption = true;
        }
    }
}

public class UMenuVJHistoryPanel : MonoBehaviour
{
    [Header("Gameplay Manager")]
    public VJGameplayManager gameplayManager;

    [Header("Setting Page")]
    public HistorySetting startPage;
    public enum HistorySetting
    {
        OPEN_GIFT_PAGE,
        OPEN_TOPDONATE_PAGE
    }

    [Header("Content")]
    public Canvas gift_content;
    public Canvas top_donate_content;

    [Header("Gift Panel")]
    public GameObject gift_unselect_frame;
    public GameObject gift_selected_frame;

    [Header("Top Donate Panel")]
    public UIMenuVJTopdonatePlayerRank uiMenuVJTopdonate;
    public GameObject topdonate_unselect_frame;
    public GameObject topdonate_selected_frame;

    /// <summary>
    /// The page that Show renders; set from startPage in Start and from SelectShowUI.
    /// </summary>
    private HistorySetting current_page;
    /// <summary>
    /// True only from the moment SetTopdonateData stores data until the top-donate tab is next
    /// shown, which consumes the flag.
    /// </summary>
    private bool isTopDonateDataLoaded;
    private bool canOpenTopdonatePanel;
    private int uid;
    private List<TopDonateBO> topdonateList = new List<TopDonateBO>();

    public bool IsTopdonateLoaded
    {
        get { return isTopDonateDataLoaded; }
    }

    // Use this for initialization
    void Start()
    {
        current_page = startPage;
        Show();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stores the data, passes it to the rank view and re-renders; if the top-donate tab is already
    /// current, Show refreshes it at once and clears the loaded flag again.
    /// </summary>
    public void SetTopdonateData(int uid, List<TopDonateBO> topdonateList)
    {
        this.uid = uid;
        this.topdonateList = topdonateList;
        uiMenuVJTopdonate.SetData(uid, topdonateList);

        isTopDonateDataLoaded = true;
        Show();
    }

    public void SelectShowUI(HistorySetting selectPage)
    {
        current_page = selectPage;
        Debug.Log("SelectShowUI");

        Show();
    }

    private void Show()
    {
        if (current_page == HistorySetting.OPEN_GIFT_PAGE)
        {
            gift_content.enabled = true;
            top_donate_content.enabled = false;

            FENRARIXHelper.SetActive(gift_unselect_frame, false);
            FENRARIXHelper.SetActive(gift_selected_frame, true);
            FENRARIXHelper.SetActive(topdonate_unselect_frame, true);
            FENRARIXHelper.SetActive(topdonate_selected_frame, false);
        }
        else if (current_page == HistorySetting.OPEN_TOPDONATE_PAGE)
        {
            gift_content.enabled = false;
            top_donate_content.enabled = true;

            FENRARIXHelper.SetActive(gift_unselect_frame, true);
            FENRARIXHelper.SetActive(gift_selected_frame, false);
            FENRARIXHelper.SetActive(topdonate_unselect_frame, false);
            FENRARIXHelper.SetActive(topdonate_selected_frame, true);

            // Trace: while the gift tab is shown, data arrives and the flag becomes true. Opening
            // top donate refreshes the view and clears the flag. Leaving and returning then calls
            // LoadVJData again, so every visit after a refresh requests the data anew.
            if (!isTopDonateDataLoaded)
            {
                gameplayManager.LoadVJData();
            }
            else
            {
                uiMenuVJTopdonate.Refresh();
                isTopDonateDataLoaded = false;
            }
        }
    }

    /// <summary>
    /// Acts only when switching from the other tab, so clicking the tab that is already selected
    /// does not rerun Show or reload data.
    /// </summary>
    public void OnClieckedGiftPage()
    {
        if (current_page == HistorySetting.OPEN_TOPDONATE_PAGE)
        {
            SelectShowUI(HistorySetting.OPEN_GIFT_PAGE);
        }
    }
    
    public void OnClickedTopDonatePage()
    {
        if (current_page == HistorySetting.OPEN_GIFT_PAGE)
        {
            SelectShowUI(HistorySetting.OPEN_TOPDONATE_PAGE);
        }
    }
}

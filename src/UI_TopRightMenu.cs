/*
 * Top-right lobby menu. Refresh shows the player's equipped seat asset as the profile frame, or
 * the base frame when nothing is equipped. Update plays the ads button's Animate clip again and
 * again, each time after a random wait between min_randomPlayTime and max_randomPlayTime. The pack
 * button has the same timer logic, gated by packs_IsPlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TopRightMenu : MonoBehaviour
{
    [SerializeField]
    private Animator ui_AdsButton_Animator;
    [SerializeField]
    private Animator ui_PackButton_Animator;

    [Space(5)]
    [SerializeField]
    private Image ui_PlayerProfile_Frame_Image;
    [SerializeField]
    private LobbyManager lobbyManager;

    private GameManager gameManager;

    [Space(5)]
    [SerializeField]
    private Sprite setting_BasePlayerFrame;
    [SerializeField]
    private float min_randomPlayTime = 5.0f;
    [SerializeField]
    private float max_randomPlayTime = 10.0f;

    #region Ads/Packs button

    private const string ads_Animation_Name = "Animate";
    /// <summary>
    /// A negative interval means no wait has been drawn yet, which forces a draw on the next
    /// update.
    /// </summary>
    private float ads_Animation_Time = -1;
    private float ads_Animation_Counter = 0;

    private const string packs_Animation_Name = "Animate";
    private bool packs_IsPlay = true;
    private float packs_Animation_Time = -1;
    private float packs_Animation_Counter = 0;

    #endregion Ads/Packs button

    /// <summary>
    /// Reads gameManager, which Start sets, so Refresh must run after Start. An equipped seat with
    /// an empty asset name also falls back to the base frame.
    /// </summary>
    public void Refresh()
    {
        if (gameManager.Me.seat_equip != null && !string.IsNullOrEmpty(gameManager.Me.seat_equip.asset_name))
        {
            ui_PlayerProfile_Frame_Image.sprite = AssetGameManager.Instance.GetAssetMyChairGame(gameManager.Me.seat_equip.asset_name);
        }
        else
        {
            ui_PlayerProfile_Frame_Image.sprite = setting_BasePlayerFrame;
        }
    }

    private void Start()
    {
        lobbyManager = LobbyManager.GetInstance();
        gameManager = GameManager.GetInstance();
    }

    #region Ads Button

    private void Update()
    {
        AdsButton_Update();
    }

    /// <summary>
    /// The counter adds up frame time until it reaches the drawn interval. At that point the clip
    /// plays and a new interval is drawn with the counter reset. An interval of 7.3 seconds plays
    /// the clip after about 7.3 seconds of frames.
    /// </summary>
    private void AdsButton_Update()
    {
        if (ads_Animation_Time < 0)
            AdsButton_GetRandomTime();

        if (ads_Animation_Counter >= ads_Animation_Time)
        {
            ui_AdsButton_Animator.Play(ads_Animation_Name);
            AdsButton_GetRandomTime();
        }

        ads_Animation_Counter += Time.deltaTime;
    }

    private void AdsButton_GetRandomTime()
    {
        // With float arguments, Random.Range can return any value from 5 to 10 with both ends
        // included.
        ads_Animation_Time = UnityEngine.Random.Range(min_randomPlayTime, max_randomPlayTime);
        ads_Animation_Counter = 0;
    }

    #endregion Ads Button

    #region Packs Button

    /// <summary>
    /// Hiding the button clears the interval so a new wait is drawn when it becomes active again;
    /// showing it resumes the timer.
    /// </summary>
    private void PacksButton_SetActive(bool _status)
    {
        ui_PackButton_Animator.gameObject.SetActive(_status);
        packs_IsPlay = _status;
        if (!_status)
        {
            packs_Animation_Time = -1;
        }
    }

    private void PackButton_Update()
    {
        // While packs_IsPlay is false, the counter neither grows nor triggers the clip.
        if (!packs_IsPlay)
            return;

        if (packs_Animation_Time < 0)
            PackButton_GetRandomTime();

        if (packs_Animation_Counter >= packs_Animation_Time)
        {
            ui_PackButton_Animator.Play(packs_Animation_Name);
            PackButton_GetRandomTime();
        }

        packs_Animation_Counter += Time.deltaTime;
    }

    private void PackButton_GetRandomTime()
    {
        packs_Animation_Time = UnityEngine.Random.Range(min_randomPlayTime, max_randomPlayTime);
        packs_Animation_Counter = 0;
    }

    #endregion Packs Button
}

/*
 * Runs a daily-reward wheel page. On open it copies the game manager's reward list, shuffles it
 * onto the slot items, and fades a dimmer in. Clicking the button starts a coroutine that speeds
 * the wheel up, claims the reward from the lobby manager, and keeps spinning until
 * ServerConnect_CallBack maps the reply to a slot index or 20 seconds pass. The wheel then eases
 * to that slot. The wheel position is an animator float kept in [0, 8), and the final target for
 * index i is i plus two full cycles. Animation events relayed by a helper component reveal the
 * button, open the reward popup and finish closing; the popup's callback closes the page and
 * refreshes the lobby.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System;
using DG.Tweening.Core.Easing;
using System.Collections.Generic;
// Ignore Spelling: rnd

public class UI_DailyReward : UI_Page<UI_DailyReward>
{
    #region object reference

    [Header("UI Object")]
    [SerializeField] Animator ui_PageAnimator;

    [Space(5)]
    [SerializeField] private Image ui_Dimmer;

    [Space(5)]
    [SerializeField] private Canvas ui_FrontUI_Canvas;

    [Space(5)]
    [SerializeField] private Canvas ui_ClickMenu_Canvas;
    [SerializeField] private GraphicRaycaster ui_ClickMenu_Raycaster;

    [Space(5)]
    [SerializeField] private Transform ui_WheelObject;

    [Space(5)]
    [SerializeField] private ParticleSystem ui_Reward_Particle;
    [SerializeField] private AudioSource ui_Reward_Particle_Sound;

    [Space(5)]
    [SerializeField]
    UIDailyRewardItem[] ui_RewardItems;

    [Header("Setting")]
    public Sprite setting_Chip_Icon;
    public Sprite setting_Chip2_Icon;
    public Sprite setting_Chip3_Icon;
    public Sprite setting_Diamon_Icon;
    public Sprite setting_Diamon2_Icon;
    public Sprite setting_Diamon3_Icon;

    public int setting_ChipIcon2_Qty = 20000;
    public int setting_ChipIcon3_Qty = 100000;
    public int setting_DiamondIcon2_Qty = 100;
    public int setting_DiamondIcon3_Qty = 200;

    //Private
    LobbyManager script_LobbyManager;
    GameManager script_GameManager;
    #endregion

    #region const variable
    //Page Animator
    const string setting_PageAnimation_StateName_Open = "popup";
    const string setting_PageAnimation_StateName_Close = "close";
    const string setting_PageAnimation_StateName_Idle = "idle";
    const string setting_PageAnimation_StateName_Spin = "spindaily";
    const string setting_PageAnimation_StateName_Reward = "result";

    //Spin Control Setting
    const string setting_SpinControl_StartSpinSound = "SFX_spin daily spin";
    const string setting_SpinControl_StopSpinSound = "SFX_spin daily result";
    const string setting_SpinControl_SpinAnimationVariableName = "spinValue";
    /// <summary>
    /// Length of one wheel cycle in the animator float; SpinControl_SetWheel wraps every position
    /// into [0, 8).
    /// </summary>
    const float setting_SpinControl_MaxValue = 8f;
    const float setting_SpinControl_StartValue = 0.6f;
    /// <summary>
    /// Full spin speed in wheel units per second; at 11, one 8-unit cycle takes about 0.73 seconds.
    /// </summary>
    const float setting_SpinControl_MaxRotationSpeed = 11f;
    const float setting_SpinControl_AccerationTime = 1f;
    const float setting_SpinControl_StopTime = 5f;
    const float setting_SpinControl_StopSpeed = 0.25f;
    /// <summary>
    /// Whole cycles added to the landing index, so the wheel turns at least two more cycles before
    /// it stops.
    /// </summary>
    const float setting_SpinControl_SpinExtraRound = 2f;

    //Server Connection Setting
    const float setting_ServerConnect_TimeOut = 20f;
    #endregion

    #region Data
    //Reward Setting
    DailyRewardData[] data_Rewards;
    #endregion

    #region Variable

    //Spin Control
    Coroutine spinControl_AnimationCoroutine;
    int spinControl_SpinAnimationVariableID;
    float spinControl_CurrentValue;
    float spinControl_CurrentSpeed;
    int spinControl_SpinAnimationVariableIndex;
    float spinControl_MaxValue_Inverse;

    //Server Connection
    bool serverConnect_isWaitingForResponse;
    /// <summary>
    /// Index into data_Rewards, set to -1 when a request starts and to the matched slot when the
    /// reply arrives.
    /// </summary>
    int serverConnect_Result;
    float serverConnect_FloatResult;

    //Temporyry
    Hashtable temp_Hashtable = new Hashtable();
    #endregion

    #region Editor API

    private void Awake()
    {
        // Gives 0.125, so the wrap step can multiply instead of divide.
        spinControl_MaxValue_Inverse = 1 / setting_SpinControl_MaxValue;

        //Transform Animation setting
        spinControl_SpinAnimationVariableID = Animator.StringToHash(setting_SpinControl_SpinAnimationVariableName);
    }
    void Start()
    {
        script_LobbyManager = LobbyManager.Instance;
        script_GameManager = GameManager.Instance;
    }

    public void EditorAPI_OnOpenAnimatorFinish()
    {
    }

    public void EditorAPI_OnCloseAnimationFinish()
    {
        // The looping spin sound is stopped here, and the base close is reached only once the
        // close animation has played.
        StopSFXSpin();
        PageAnimation_ClosePage_AnimationCall();
    }

    public void EditorAPI_OnRewardAnimationFinish()
    {
        // Valid only after a completed spin, since serverConnect_Result is a slot index only once
        // a reply has matched.
        DailyRewardData _reward = data_Rewards[serverConnect_Result];
        UI_PopupResultPage.OpenItemResult(_reward.rewardName, _reward.rewardSprite, _reward.amount, PopUpCallBack_RewardPopUp);
    }

    public void EditorAPI_ShowButton()
    {
        ClickMenuAnimation_Open();
    }

    //UI
    public void UI_ClickMeButton_OnClick()
    {
        SpinControl_CallSpinAnimation();
        ClickMenuAnimation_Close();
    }

    #endregion

    #region Override Method
    protected override void Internal_OpenPage()
    {
        // Slots are filled before the base open and the animation, so the page never shows stale
        // rewards.
        GetData_RewardData();
        base.Internal_OpenPage();

        PageAnimation_OpenAnimation();
        SpinControl_SetWheel(setting_SpinControl_StartValue);
    }

    protected override void Internal_ClosePage()
    {
        PageAnimation_CloseAnimation();
    }

    protected override void SetActive(bool status)
    {
        ui_PageAnimator.enabled = status;
        base.SetActive(status);

        ui_FrontUI_Canvas.enabled = status;

        // Turning the page off also hides the click menu and stops any running spin coroutine.
        if (status == false)
        {
            ClickMenu_SetActive(false);

            if (spinControl_AnimationCoroutine != null)
            {
                StopCoroutine(spinControl_AnimationCoroutine);
            }
        }
    }
    #endregion

    #region Reward Data
    private void GetData_RewardData()
    {
        List<DailyRewardBO> _boList = script_GameManager.DialyRewardList;

        data_Rewards = new DailyRewardData[_boList.Count];

        for (int i = 0; i < _boList.Count; i++)
        {
            //To prevent ref issue
            data_Rewards[i] = new DailyRewardData(_boList[i]);
        }

        //Shuffle random item
        System.Random rnd = new System.Random();
        // Sorting by a fresh random key for each element gives a random order.
        data_Rewards = data_Rewards.OrderBy(x => rnd.Next()).ToArray();

        // Needs ui_RewardItems to hold at least as many entries as there are rewards.
        for (int i = 0; i < _boList.Count; i++)
        {
            ui_RewardItems[i].SetData(data_Rewards[i]);
        }
    }
    #endregion

    #region Page Animation
    private void PageAnimation_OpenAnimation()
    {
        ui_PageAnimator.Play(setting_PageAnimation_StateName_Open, 0);

        ui_Dimmer.color = Color.clear;
        iTween.Stop(ui_Dimmer.gameObject);

        temp_Hashtable.Clear();
        temp_Hashtable.Add("from", Color.clear);
        temp_Hashtable.Add("to", FENRARIXUtilityValue.AlphaDimColor);
        temp_Hashtable.Add("easeType", iTween.EaseType.easeInQuint);
        temp_Hashtable.Add("time", 0.3f);
        // iTween calls PageAnimation_UpdateDimmer by name on this object on every update, passing
        // the tweened colour.
        temp_Hashtable.Add("onupdatetarget", this.gameObject);
        temp_Hashtable.Add("onupdate", "PageAnimation_UpdateDimmer");

        iTween.ValueTo(ui_Dimmer.gameObject, temp_Hashtable);
    }

    private void PageAnimation_CloseAnimation()
    {
        ui_PageAnimator.Play(setting_PageAnimation_StateName_Close, 0);

        iTween.Stop(ui_Dimmer.gameObject);

        temp_Hashtable.Clear();
        // Starts from the current colour, so a close during the open fade goes on from wherever
        // the dimmer is.
        temp_Hashtable.Add("from", ui_Dimmer.color);
        temp_Hashtable.Add("to", Color.clear);
        temp_Hashtable.Add("easeType", iTween.EaseType.easeInQuint);
        temp_Hashtable.Add("time", 0.3f);
        temp_Hashtable.Add("onupdatetarget", this.gameObject);
        temp_Hashtable.Add("onupdate", "PageAnimation_UpdateDimmer");
        iTween.ValueTo(ui_Dimmer.gameObject, temp_Hashtable);
    }

    private void PageAnimation_UpdateDimmer(Color _value)
    {
        ui_Dimmer.color = _value;
    }


    private void PageAnimation_ClosePage_AnimationCall()
    {
        // The override of Internal_ClosePage only starts the animation, so this is where the page
        // really closes.
        base.Internal_ClosePage();
    }
    #endregion

    #region UI Method

    void ClickMenu_SetActive(bool _status)
    {
        ui_ClickMenu_Canvas.enabled = _status;
        ui_ClickMenu_Raycaster.enabled = _status;
    }

    void ClickMenuAnimation_Open()
    {
        ClickMenu_SetActive(true);
        // Vector3.forward sets x and y to zero, so the menu starts flat and scales up to one.
        ui_ClickMenu_Canvas.transform.localScale = Vector3.forward;
        iTween.Stop(ui_ClickMenu_Canvas.gameObject);

        temp_Hashtable.Clear();
        temp_Hashtable.Add("x", 1);
        temp_Hashtable.Add("y", 1);
        temp_Hashtable.Add("z", 1);
        temp_Hashtable.Add("easeType", iTween.EaseType.easeOutBack);
        temp_Hashtable.Add("time", 0.3f);

        iTween.ScaleTo(ui_ClickMenu_Canvas.gameObject, temp_Hashtable);
    }

    void ClickMenuAnimation_Close()
    {
        ui_ClickMenu_Canvas.transform.localScale = Vector3.one;

        temp_Hashtable.Clear();
        // Input is cut right away so the button cannot be clicked again while it shrinks; the
        // canvas itself is hidden when the shrink completes.
        ui_ClickMenu_Raycaster.enabled = false;
        iTween.Stop(ui_ClickMenu_Canvas.gameObject);
        temp_Hashtable.Add("x", 0);
        temp_Hashtable.Add("y", 0);
        temp_Hashtable.Add("oncompletetarget", this.gameObject);
        temp_Hashtable.Add("oncomplete", "ClickMenuAnimation_CallBack_FinishClose");
        temp_Hashtable.Add("easeType", iTween.EaseType.easeInBack);
        temp_Hashtable.Add("time", 0.3);

        iTween.ScaleTo(ui_ClickMenu_Canvas.gameObject, temp_Hashtable);
    }

    void ClickMenuAnimation_CallBack_FinishClose()
    {
        ClickMenu_SetActive(false);
    }
    #endregion

    #region FX

    void RewardParticle_Play()
    {
        ui_Reward_Particle.Play();
        ui_Reward_Particle_Sound.Play();
    }

    #endregion

    #region Server Connection

    private void ServerConnect_RequestDailyReward()
    {
        serverConnect_isWaitingForResponse = true;
        // The flag is set before the claim call, so replies that arrive while it is false are
        // ignored.
        serverConnect_Result = -1;

        script_LobbyManager.ClaimDailyRewardData();
    }

    /// <summary>
    /// Ignores late or duplicate replies. An id absent from the list is ignored too, so the wheel
    /// keeps waiting until the time-out's lost-connection popup.
    /// </summary>
    public void ServerConnect_CallBack(int _rewardID)
    {
        if (!serverConnect_isWaitingForResponse)
        {
            return;
        }

        for (int i = 0; i < data_Rewards.Length; i++)
        {
            // A match keeps the integer and float copies of the slot index, and the float one
            // becomes the landing target.
            if (_rewardID == data_Rewards[i].id)
            {
                serverConnect_isWaitingForResponse = false;
                serverConnect_Result = i;
                serverConnect_FloatResult = i;
                break;
            }
        }
    }


    private int ServerConnect_Error_CallBack()
    {
        script_LobbyManager.GoToLogin();
        // Returns 0 to fit the popup callback's signature.
        return 0;
    }
    #endregion

    #region Spin Animation

    void SpinControl_CallSpinAnimation()
    {
        // A new click restarts the spin from the beginning instead of running two coroutines.
        if (spinControl_AnimationCoroutine != null)
        {
            StopCoroutine(spinControl_AnimationCoroutine);
        }

        spinControl_AnimationCoroutine = StartCoroutine(SpinControl_SpinAnimation());
    }

    IEnumerator SpinControl_SpinAnimation()
    {
        float _timeCounter = 0;

        //Play spin sound
        FENRARIXSoundManager.Instance.PlaySFX(setting_SpinControl_StartSpinSound, isLoop: true);

        //Accelerate
        spinControl_CurrentSpeed = 0;
        ui_PageAnimator.Play(setting_PageAnimation_StateName_Spin, 0);
        // The time counter is also passed as SmoothDamp's velocity, so it collects both elapsed
        // time and SmoothDamp's changes. The loop ends once the speed is about 11.
        while (!Mathf.Approximately(spinControl_CurrentSpeed, setting_SpinControl_MaxRotationSpeed))
        {
            _timeCounter += Time.deltaTime;
            spinControl_CurrentSpeed = Mathf.SmoothDamp(spinControl_CurrentSpeed, setting_SpinControl_MaxRotationSpeed, ref _timeCounter, setting_SpinControl_AccerationTime);
            SpinControl_SpinWheel(spinControl_CurrentSpeed * Time.deltaTime);

            yield return null;
        }

        //Wait for reward
        ServerConnect_RequestDailyReward();

        _timeCounter = 0;

        while (serverConnect_isWaitingForResponse)
        {
            _timeCounter += Time.deltaTime;

            SpinControl_SpinWheel(spinControl_CurrentSpeed * Time.deltaTime);

            yield return null;

            // Checked after each frame; once more than 20 seconds add up, the coroutine ends and
            // the lost-connection popup's callback sends the player to login.
            if (_timeCounter > setting_ServerConnect_TimeOut)
            {
                //Over time wait
                StopCoroutine(spinControl_AnimationCoroutine);

                UI_PopupResultPage.OpenTextResult(TextManager.GetText("server_connection_lost_msg"),
                    ServerConnect_Error_CallBack);
                yield break;
            }
        }

        //Start Slow down
        float _calculateCurrentValue = spinControl_CurrentValue;
        // The target is not wrapped. Example: result 3 with the wheel at 5.2 eases from 5.2 up to
        // 19, and the displayed value wraps, so 19 shows as 3.
        serverConnect_FloatResult += setting_SpinControl_SpinExtraRound * setting_SpinControl_MaxValue;

        while (!Mathf.Approximately(_calculateCurrentValue, serverConnect_FloatResult))
        {
            // The spin speed is passed both as SmoothDamp's velocity and as its speed cap, with a
            // smoothing time of 5 seconds. The unwrapped value is eased while the animator gets
            // the wrapped one.
            _calculateCurrentValue = Mathf.SmoothDamp(_calculateCurrentValue, serverConnect_FloatResult, ref spinControl_CurrentSpeed, setting_SpinControl_StopTime, spinControl_CurrentSpeed);
            SpinControl_SetWheel(_calculateCurrentValue);
            yield return null;
        }

        FENRARIXSoundManager.Instance.StopSFX(setting_SpinControl_StartSpinSound);
        FENRARIXSoundManager.Instance.PlaySFX(setting_SpinControl_StopSpinSound);

        RewardParticle_Play();
        // The result animation's event later calls EditorAPI_OnRewardAnimationFinish to open the
        // reward popup.
        ui_PageAnimator.Play(setting_PageAnimation_StateName_Reward);
    }

    public void StopSFXSpin()
    {
        FENRARIXSoundManager.Instance.StopSFX(setting_SpinControl_StartSpinSound);
    }

    private void SpinControl_SetWheel(float _value)
    {
        // Example: 19 becomes 19 − 2 × 8 = 3, and −0.5 becomes −0.5 − (−1 × 8) = 7.5, so negative
        // values wrap too.
        if (_value >= setting_SpinControl_MaxValue || _value < 0f)
        {
            _value -= (Mathf.FloorToInt(_value * spinControl_MaxValue_Inverse) * setting_SpinControl_MaxValue);
        }

        spinControl_CurrentValue = _value;
        ui_PageAnimator.SetFloat(spinControl_SpinAnimationVariableID, _value);
    }
    private void SpinControl_SpinWheel(float _value)
    {
        // Moves the wheel by a delta from its last wrapped position; the spin phases use this with
        // speed × deltaTime.
        SpinControl_SetWheel(spinControl_CurrentValue + _value);
    }

    #endregion

    #region Reward PopUp

    private int PopUpCallBack_RewardPopUp()
    {
        // The popup's confirm closes the page first, then refreshes the lobby and opens the inbox;
        // 0 fits the callback signature.
        UI_Page<UI_DailyReward>.ClosePage();
        script_LobbyManager.RefreshLobbyUI();
        UIInbox.OpenFromNews();
        return 0;
    }
    #endregion
}

/*
 * Runs the fortune wheel spin from click to result. Spin, or BreakEnoughChip when the player lacks
 * chips, copies a speed profile into the m_ fields and sets the flags. Update then turns the wheel
 * and swings the pin. A server result in OnSpinWheellOfFortune picks a target angle from wheelSlot
 * and switches from free spin to deceleration. Once the wheel has slowed and is within 20 degrees
 * of the target, an iTween rotation settles it there and a completion callback plays the win or
 * lose effects. spinOn gates Update, isTweening means Update drives the rotation, isSpinng marks
 * the free spin, and isClicking blocks repeated clicks until a finish callback or refusal clears
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WheelFortuneManager : FENRARIXBase {

    [Header("Game Object")]
    public GameObject pin_obj;
    public SpriteRenderer cycle_obj;
    public AnimatorEvent wheelLight_anim;

    public GameObject wheelofFortuneFail_particle;
    public GameObject firework_particle;
    public GameObject start_yellow_particle_x5;
    public GameObject firework_particle_x10;

    [Header("Wheel Data Config")]
    public List<WheelData> wheelSlot = new List<WheelData>();

    private AnimatorEvent reward_chip_anim;
    [Header("Popup")]
    public static Text reward_chip_txt;

    [Header("Option")]
    public float speed = 2000.0f;
    public float time = 0.5f;

    [Space(10)]
    public float timeDelayBeforeStop = 1.0f;
    public float timeDelayForceDecrease = 1.0f;
    public float forceDecrease = 100.0f;
    public float min_limit_speed_cycle = 100;
    public float min_limit_speed_pin = 700;


    [Space(10)]
    public float noChip_timeDelayBeforeStop = 1.0f;
    public float noChip_timeDelayBreakDecrease = 0.1f;
    public float noChip_forceDecrease = 100.0f;
    public float noChip_min_limit_speed_cycle = 700;
    public float noChip_min_limit_speed_pin = 700;

    [Space(10)]
    public float minDurationStop = 0.5f;
    public float maxDurationStop = 1.0f;

    [Space(10)]
    public int min_angle_pin = -14;
    public int max_angle_pin = 20;

    float showSpeedTime = 2.0f;         // CONSTANT 
    float showIncreaseDistance = 50f;   // CONSTANT 
    float hideDelay = 1.3f;             // CONSTANT 
    float hideSpeedTime = 0.5f;         // CONSTANT 

    private GamePlayManager gamePlayManager;
    private UIWheelofFortunePopup uiWheelofFortunePopup;
    private ChairManager chairManager;

    private int price = 0;
    private bool spinOn = false;
    private bool isSpinng = false;
    private bool isTweening = false;
    private bool notEnoughChip = false;
    private WheelofFortuneBO wheelBO;
    private Vector3 defualt_reward_position;

    /// <summary>
    /// Working copies loaded by Spin or BreakEnoughChip, so both profiles share one Update path.
    /// </summary>
    private float m_speed = 0;
    private float m_force_decrease = 0;
    private float m_timeDelayBeforeStop = 0;
    private float m_timeDelayBreakDecrease = 0;
    private float m_min_limit_speed_cycle = 0;
    private float m_min_limit_speed_pin = 0;

    private float m_current_angle_pin = 0;
    private float m_target_angle_pin = 0;
    private float m_target_radius = 0;

    protected override void Awake()
    {
        base.Awake();
        if(gamePlayManager == null) gamePlayManager = FindObjectOfType<GamePlayManager>();
        if(chairManager == null) chairManager = FindObjectOfType<ChairManager>();
        if(uiWheelofFortunePopup == null) uiWheelofFortunePopup = GameObject.Find("WheelofFortuneRewardPopup").GetComponentInChildren<UIWheelofFortunePopup>();

        CM.AddSpinWheelofFortune(OnSpinWheellOfFortune);
        CM.AddAlertEvent(OnNotification);
    }

    protected override void Start()
    {
		base.Start();
    }

    void Update()
    {
        if (spinOn)
        {
            // Lerp only approaches its target, so the 2-degree margin is what turns the pin
            // around; with -14 and 20, reaching -12 or below snaps to -14 and aims at 20.
            if (m_current_angle_pin <= min_angle_pin + 2.0f)
            {
                m_current_angle_pin = min_angle_pin;
                m_target_angle_pin = max_angle_pin;
            }

            if (m_current_angle_pin >= max_angle_pin - 2.0f)
            {
                m_current_angle_pin = max_angle_pin;
                m_target_angle_pin = min_angle_pin;
            }

            // The pin's lerp rate follows wheel speed divided by 100 but never drops below the pin
            // floor; speed 2000 gives 20, and below 700 it stays at 7.
            float calSpeedPin = m_speed * 0.01f;
            if (m_speed <= m_min_limit_speed_pin)
            {
                calSpeedPin = m_min_limit_speed_pin * 0.01f;
            }

            if (isTweening)
            {
                m_current_angle_pin = (Mathf.Lerp(m_current_angle_pin, m_target_angle_pin, Time.deltaTime * calSpeedPin));
                pin_obj.transform.localEulerAngles = new Vector3(0, 0, m_current_angle_pin);

                if (isSpinng)
                {
                    // Until a result arrives the wheel turns at the configured speed and ignores
                    // m_speed.
                    cycle_obj.transform.Rotate(0, 0, Time.deltaTime * -speed);
                }
                else
                {
                    // Once this timer expires, m_force_decrease is subtracted every frame, not
                    // every second; from 2000 at 100 per frame the floor of 100 is reached after
                    // 19 frames.
                    m_timeDelayBreakDecrease -= Time.deltaTime * 1.0f;
                    if (m_timeDelayBreakDecrease < 0f)
                    {
                        m_speed -= m_force_decrease;
                    }

                    // Runs on its own timer; when it reaches zero the lights return to Idle, and
                    // the stop check below also waits for it.
                    if (m_timeDelayBeforeStop <= 0f)
                    {
                        m_timeDelayBeforeStop = 0f;
                        wheelLight_anim.PlayWithTrigger("Idle");
                    }
                    else
                    {
                        m_timeDelayBeforeStop -= Time.deltaTime * 1.0f;
                    }

                    if (m_speed < m_min_limit_speed_cycle)
                    {
                        m_speed = m_min_limit_speed_cycle;
                    }
                  
                    cycle_obj.transform.Rotate(0, 0, Time.deltaTime * -m_speed);

                    // The wheel stops only when both timers have run out, speed sits at the floor
                    // and the angle is within 20 degrees of the target; eulerAngles.z lies in [0,
                    // 360), so a target of 90 accepts 70 to 110.
                    if (m_timeDelayBeforeStop <= 0f && m_speed <= m_min_limit_speed_cycle)
                    {
                        if (cycle_obj.transform.eulerAngles.z > (m_target_radius - 20f))
                        {
                            if (cycle_obj.transform.eulerAngles.z < (m_target_radius + 20f))
                            {
                                // Handing control to iTween stops Update from rotating the wheel
                                // and pin.
                                isTweening = false;

                                // On the no-chip path spinOn ends here; on the reward path it
                                // stays true until OnFinishTweenReward.
                                if (notEnoughChip)
                                {
                                    spinOn = false;
                                    notEnoughChip = false;
                                    TweenNotEnoughChip();
                                }
                                else
                                {
                                    // The int overload excludes the upper bound, so this yields 0
                                    // or 1 and picks between the overshooting and the linear
                                    // settle.
                                    int randAction = UnityEngine.Random.Range(0, 2);

                                    if (randAction == 0)
                                        TweenRewardAct1();
                                    else if (randAction == 1)
                                        TweenRewardAct2();
                                }
                            }
                        }
                    }      

                }

            }

           
        }


    }

    ////////////////////////////////////////////////// Call Back /////////////////////////////////////////
    void OnSpinWheellOfFortune(WheelofFortuneBO wheelBO)
    {
        // Only the local player's result is applied, and only while a spin is running. The first
        // slot whose multiplier matches supplies a random stop angle, and isSpinng false with
        // m_speed reset to speed starts deceleration. If no slot matches, the wheel keeps free
        // spinning and isClicking is cleared.
        if (GM.Me.uid == wheelBO.uid)
        {
            if (isTweening)
            {
                int rand = 0;

                for (int i = 0; i < wheelSlot.Count; i++)
                {
                    if (wheelSlot[i].double_reward == wheelBO.double_reward)
                    {
                        this.wheelBO = wheelBO;

                        rand = UnityEngine.Random.Range(0, wheelSlot[i].radius.Length);
                        m_target_radius = wheelSlot[i].radius[rand];

                        isSpinng = false;

                        m_speed = speed;

                        if (FirebaseManager.Instance.IsInitialized)
                        {
                            FirebaseAnalyticPackage package = new FirebaseAnalyticPackage(FirebaseAnalyticsDefine.event_spin_wheelfortune);
                            if (wheelBO != null)
                            {
                                package.AddContainer(FirebaseAnalyticsDefine.param_quanity, wheelBO.reward.ToString());
                                package.AddContainer(FirebaseAnalyticsDefine.param_double_reward, wheelBO.double_reward.ToString());
                                package.AddContainer(FirebaseAnalyticsDefine.param_user_current_chip, wheelBO.user_current_chip.ToString());
                            }
                            FirebaseManager.Instance.AnalyticsLogEvent(package);
                        }

                        return;
                    }
                }
                this.isClicking = false;
            }
        }
        else
        {
            // Results for other players only show a reward popup at their chair.
            chairManager.ShowPopupGotRewardWheel(wheelBO.uid, wheelBO.reward);
        }
    }

    void OnNotification(int id, string type, string message)
    {
        // An alert with id 1 during a spin turns it into the no-chip stop.
        if (id == 1)
        {
            if (isTweening)
            {
                BreakEnoughChip();
            }
        }
    }
    ////////////////////////////////////////////// Tween ///////////////////////////////////////
    public void TweenRewardAct1()
    {
        // A random duration varies the settle; easeOutBack overshoots the target and then returns.
        float duration = UnityEngine.Random.Range(minDurationStop, maxDurationStop);
        // Stops any running tween on the wheel so two rotations never compete.
        iTween.Stop(cycle_obj.gameObject);
        Hashtable hash = new Hashtable();
        hash.Add("z", m_target_radius);
        hash.Add("isLocal", true);
        hash.Add("easeType", iTween.EaseType.easeOutBack);
        hash.Add("time", duration);
        hash.Add("oncompletetarget", this.gameObject);
        // iTween calls this method by name on this object, so renaming OnFinishTweenReward breaks
        // the callback without an error.
        hash.Add("oncomplete", "OnFinishTweenReward");
        iTween.RotateTo(cycle_obj.gameObject, hash);
        TweenBreakPin(duration);
    }

    public void TweenRewardAct2()
    {
        float duration = UnityEngine.Random.Range(minDurationStop, maxDurationStop);
        iTween.Stop(cycle_obj.gameObject);
        Hashtable hash = new Hashtable();
        hash.Add("z", m_target_radius);
        hash.Add("isLocal", true);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("time", duration);
        hash.Add("oncompletetarget", this.gameObject);
        hash.Add("oncomplete", "OnFinishTweenReward");
        iTween.RotateTo(cycle_obj.gameObject, hash);
        TweenBreakPin(duration);
    }

    public void TweenNotEnoughChip()
    {
        // The no-chip stop always uses the shortest duration.
        float duration = minDurationStop;
        iTween.Stop(cycle_obj.gameObject);

        // wheel anim
        wheelLight_anim.PlayWithTrigger("Idle");

        Hashtable hash = new Hashtable();
        hash.Add("z", m_target_radius);
        hash.Add("isLocal", true);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("time", duration);
        hash.Add("oncompletetarget", this.gameObject);
        // Must match the callback's exact name, OnFinishTweenNotEnougChip.
        hash.Add("oncomplete", "OnFinishTweenNotEnougChip");
        iTween.RotateTo(cycle_obj.gameObject, hash);
        TweenBreakPin(duration);
    }

    /// <summary>
    /// Returns the pin to 0 over the same duration, so the pin and wheel come to rest together.
    /// </summary>
    void TweenBreakPin(float time)
    {
        iTween.Stop(pin_obj.gameObject);

        Hashtable hash = new Hashtable();
        hash.Add("z", 0);
        hash.Add("isLocal", true);
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("time", time);
        iTween.RotateTo(pin_obj.gameObject, hash);
    }   

    void OnFinishTweenNotEnougChip()
    {
        uiWheelofFortunePopup.TweenPopupNotEnoughChip();
        // Clearing isClicking lets the player press spin again.
        this.isClicking = false;
    }

    void OnFinishTweenReward()
    {
        // A multiplier above zero is a win, and effects stack by threshold: 2 plays fireworks
        // only, 5 adds the yellow stars, and 10 or more adds the red particles too.
        if (wheelBO.double_reward > 0)
        {
            if (firework_particle != null)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_spin table win", false);
                // Deactivating and then reactivating restarts the particle effect even if it is
                // still playing.
                firework_particle.SetActive(false);
                firework_particle.SetActive(true);
            }

            if (wheelBO.double_reward >= 5)
            {
                if (start_yellow_particle_x5 != null)
                {
                    start_yellow_particle_x5.gameObject.SetActive(false);
                    start_yellow_particle_x5.gameObject.SetActive(true);
                }
            }
            else
            {
                if (start_yellow_particle_x5 != null)
                {
                    start_yellow_particle_x5.gameObject.SetActive(false);
                }    
            }

            if (wheelBO.double_reward >= 10)
            {
                // Red particle
                if (firework_particle_x10 != null)
                {
                    firework_particle_x10.gameObject.SetActive(false);
                    firework_particle_x10.gameObject.SetActive(true);
                }
            }
            else
            {
                // Red particle
                if (firework_particle_x10 != null)
                {
                    firework_particle_x10.gameObject.SetActive(false);
                }    
            }

            uiWheelofFortunePopup.SetReward(wheelBO.reward);
            uiWheelofFortunePopup.TweenPopup();
        }
        else
        {
            if (wheelofFortuneFail_particle != null)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_spin table lose", false);
                wheelofFortuneFail_particle.gameObject.SetActive(false);
                wheelofFortuneFail_particle.gameObject.SetActive(true);
            }
        }
        // Ends the spin and unlocks clicking, whatever the result.
        spinOn = false;
        this.isClicking = false;
    }

    ////////////////////////////////////////////// Logic /////////////////////////////////////
    public void SetPrice(int price)
    {
        this.price = price;
    }

    public void Spin()
    {
        // Spinning is allowed only while seated, except in test mode.
        if (chairManager.AmSitting || GM.runMode == RunMode.TEST_MODE)
        {
            if (spinOn == false)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_spin table", false);

                // Loads the normal profile into the working fields that Update reads.
                m_speed = speed;
                m_force_decrease = forceDecrease;
                m_timeDelayBreakDecrease = timeDelayForceDecrease;
                m_timeDelayBeforeStop = timeDelayBeforeStop;

                m_current_angle_pin = min_angle_pin;
                m_target_angle_pin = max_angle_pin;

                m_min_limit_speed_cycle = min_limit_speed_cycle;
                m_min_limit_speed_pin = min_limit_speed_pin;

                isTweening = true;
                isSpinng = true;
                spinOn = true;
                wheelLight_anim.PlayWithTrigger("Spin");

                // The result arrives asynchronously through OnSpinWheellOfFortune; until then
                // Update free spins.
                CM.SpinWheelofFortune();
                CM.GetMyUserData();

                // The popup first shows the price paid for the spin.
                uiWheelofFortunePopup.SetLostChip(price);
                uiWheelofFortunePopup.TweenPopup();
            }
        }
        else
        {
            // Block spin wheel fortune while playing can't sit.
            UI_PopupResultPage.OpenTextResult(TextManager.GetText("CAN_NOT_SPIN_YOU_STILL_STAND_MSG"), null, false, UI_PopupResultPage.PopupHeaderType.Summary);
            // No spin started, so the click lock is released immediately.
            this.isClicking = false;
        }
    }

    /// <summary>
    /// Plays a losing spin locally without asking the server. It loads the no-chip profile, sets
    /// notEnoughChip so Update ends with TweenNotEnoughChip, and feeds a result with double_reward
    /// 0 into OnSpinWheellOfFortune. That call replaces m_target_radius with an angle from the slot
    /// whose multiplier is 0.
    /// </summary>
    void BreakEnoughChip()
    {
        notEnoughChip = true;
        isTweening = true;
        isSpinng = true;
        isClicking = false;
        spinOn = true;

        wheelLight_anim.PlayWithTrigger("Fail");

        m_speed = speed;
        m_timeDelayBreakDecrease = noChip_timeDelayBreakDecrease;
        m_timeDelayBeforeStop = noChip_timeDelayBeforeStop;
        m_force_decrease = noChip_forceDecrease;
        m_min_limit_speed_cycle = noChip_min_limit_speed_cycle;
        m_min_limit_speed_pin = noChip_min_limit_speed_pin;

        m_current_angle_pin = min_angle_pin;
        m_target_angle_pin = max_angle_pin;

        WheelofFortuneBO wheelBO = new WheelofFortuneBO();
        wheelBO.uid = GM.Me.uid;
        wheelBO.double_reward = 0;
        m_target_radius = wheelSlot[0].radius[0];

        OnSpinWheellOfFortune(wheelBO);	
    }

    ////////////////////////////////////////////// UI ///////////////////////////////////////

    public void OnClickedSpin()
    {
        if (GM.runMode == RunMode.TEST_MODE)
        {
            if (this.isClicking == false)
            {
                this.isClicking = true;  // Start 
                BreakEnoughChip();
            }
        }
        else
        {
            if (this.isClicking == false)
            {
                FENRARIXUnityDebug.Log("Min bet : " + gamePlayManager.MinBet, Color.green);
                FENRARIXUnityDebug.Log("Current CHip : " + GM.Me.currentChip, Color.green);

                // E.g. with MinBet 1000 and 800 chips the player gets the no-chip animation
                // instead of a real spin.
                if (gamePlayManager.MinBet <= GM.Me.currentChip)
                {
                    this.isClicking = true;  // Start 
                    Spin();
                }
                else
                {
                    this.isClicking = true;  // Start 
                    BreakEnoughChip();
                }
            }
        }
    }
}

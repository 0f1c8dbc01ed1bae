/*
 * Tweens this object's local scale between startScale and targetScale with iTween, where ScaleIn
 * moves toward targetScale and ScaleOut moves back toward startScale. Each public call sets
 * isScaling, stops any running scale tween, cancels pending calls in both directions and schedules
 * the Process method 0.1 s later. The Process method snaps the scale to the path's start,
 * activates the object and starts ScaleTo with OnStartScale and OnScaleCompelete as callbacks on
 * this object; the latter clears isScaling and raises _onFinishedEvent. Awake applies startScale
 * through Default, and Start plays automatically when autoPlay is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Effect_Scaling : MonoBehaviour
{

    public bool isUseSpeed;
    public float speed = 0.5f;
    [Space(5)] public bool pingpongLoop = false;
    public bool autoPlay = false;
    public bool reverse = false;

    public UnityEvent _onFinishedEvent;

    /// <summary>
    /// True from ScaleIn or ScaleOut until the tween completes; Default does not clear it.
    /// </summary>
    public bool isScaling;

    [Header("Comment : this component support on transform local.")]
    [Space(2)]
    [Header("Start default scale")]
    public Vector3 startScale = new Vector3(0, 0, 0);


    /// <summary>
    /// Both vectors default to zero, so unless they are set in the inspector or through
    /// SetPathScale, Awake shrinks the object to zero scale.
    /// </summary>
    [Header("Target scale")]
    public Vector3 targetScale = new Vector3(0, 0, 0);

    public float time = 0.5f;
    /// <summary>
    /// With the defaults the tween starts 0.1 s + 0.5 s after the call and, when time is used,
    /// lasts 0.5 s, so scale 0 to 1 runs from about 0.6 s to 1.1 s.
    /// </summary>
    public float delay = 0.5f;

    public iTween.EaseType easeType = iTween.EaseType.linear;

    Hashtable m_htTween = new Hashtable();


    private void Awake()
    {
        Default();
    }

    // Use this for initialization
    private void Start()
    {
        if (autoPlay)
        {
            if (reverse)
            {
                ScaleOut();
            }
            else
            {
                ScaleIn();
            }
        }

    }

    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Default state
    /// </summary>
    public void Default()
    {
        // Unlike Effect_Move.Default, this does not activate the object; the stop is skipped while
        // the object is inactive.
        if (gameObject.activeSelf) iTween.Stop(gameObject, "Scale");
        gameObject.transform.localScale = startScale;
    }

    public void SetDelay(float delay)
    {
        this.delay = delay;
    }

    public void SetTime(float time)
    {
        this.time = time;
    }

    public void SetSpeed(bool isUseSpeed, float speed)
    {
        this.isUseSpeed = isUseSpeed;
        this.speed = speed;
    }

    /// <summary>
    /// Changes only the stored path; a tween already started keeps the float targets it was given.
    /// </summary>
    public void SetPathScale(Vector3 startScale, Vector3 targetScale)
    {
        this.startScale = startScale;
        this.targetScale = targetScale;
    }

    public void AddOnFinishedEvent(UnityAction action)
    {
        if (_onFinishedEvent == null)
        {
            _onFinishedEvent = new UnityEvent();
        }

        _onFinishedEvent.AddListener(action);
    }

    public void RemoveOnFinishedEvent(UnityAction action)
    {
        if (_onFinishedEvent != null)
        {
            _onFinishedEvent.RemoveListener(action);
        }
    }

    /// <summary>
    /// RemoveAllListeners clears listeners added at runtime; listeners set in the inspector remain.
    /// </summary>
    public void RemoveAllOnFinishedEvent()
    {
        if (_onFinishedEvent != null)
        {
            _onFinishedEvent.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Process scaling into target scale
    /// </summary>
    private void ProcessScaleIn()
    {
        // Force start time entering for first appear
        gameObject.SetActive(true);
        gameObject.transform.localScale = startScale;

        m_htTween.Clear();


        m_htTween.Add("y", targetScale.y);
        m_htTween.Add("x", targetScale.x);
        // z goes to targetScale.z, so scaling in changes all three axes.
        m_htTween.Add("z", targetScale.z);

        m_htTween.Add("isLocal", true);
        m_htTween.Add("delay", delay);

        if (pingpongLoop == true)
        {
            m_htTween.Add("looptype", "pingPong");
        }

        m_htTween.Add("easeType", easeType);

        if (isUseSpeed)
        {
            m_htTween.Add("speed", speed);
        }
        else
        {
            m_htTween.Add("time", time);
        }

        m_htTween.Add("onstart", "OnStartScale");
        m_htTween.Add("onstarttarget", gameObject);
        m_htTween.Add("oncomplete", "OnScaleCompelete");
        m_htTween.Add("oncompletetarget", gameObject);

        iTween.ScaleTo(gameObject, m_htTween);
    }

    /// <summary>
    /// Process scaling back to start scale
    /// </summary>
    private void ProcessScaleOut()
    {
        // Force start time entering for first appear
        gameObject.SetActive(true);
        // Starting from targetScale makes ScaleOut jump to the full target size first, even if
        // ScaleIn had not finished.
        gameObject.transform.localScale = targetScale;

        m_htTween.Clear();

        m_htTween.Add("y", startScale.y);
        m_htTween.Add("x", startScale.x);
        m_htTween.Add("z", startScale.z);

        m_htTween.Add("isLocal", true);
        m_htTween.Add("delay", delay);

        // With pingPong the scale keeps bouncing between the two sizes.
        if (pingpongLoop == true)
        {
            m_htTween.Add("looptype", "pingPong");
        }

        m_htTween.Add("easeType", easeType);
        if (isUseSpeed)
        {
            m_htTween.Add("speed", speed);
        }
        else
        {
            m_htTween.Add("time", time);
        }

        m_htTween.Add("onstart", "OnStartScale");
        m_htTween.Add("onstarttarget", gameObject);
        m_htTween.Add("oncomplete", "OnScaleCompelete");
        // iTween resolves the callbacks by name on this object, so the strings must match
        // OnStartScale and OnScaleCompelete.
        m_htTween.Add("oncompletetarget", gameObject);

        iTween.ScaleTo(gameObject, m_htTween);
    }

    /// <summary>
    /// Scale in 
    /// </summary>
    public void ScaleIn()
    {
        isScaling = true;
        // Stopping and cancelling both directions means only the last ScaleIn or ScaleOut called
        // within 0.1 s takes effect.
        iTween.Stop(gameObject, "Scale");
        CancelInvoke("ProcessScaleIn");
        CancelInvoke("ProcessScaleOut");

        Invoke("ProcessScaleIn", 0.1f);
    }

    /// <summary>
    /// Scale out
    /// </summary>
    public void ScaleOut()
    {
        isScaling = true;
        iTween.Stop(gameObject, "Scale");
        CancelInvoke("ProcessScaleOut");
        CancelInvoke("ProcessScaleIn");
        Invoke("ProcessScaleOut", 0.1f);
    }

    #region Default Handler, Callback final
    void OnStartScale()
    {
        // Use this when deactivate object that scalesing during process
        gameObject.SetActive(true);
    }

    void OnScaleCompelete()
    {
        isScaling = false;

        if (_onFinishedEvent != null)
        {
            _onFinishedEvent.Invoke();
        }
    }
    #endregion
}

/*
 * Tweens this object's local x and y between startPosition and targetPosition with iTween, where
 * MoveIn goes from start to target and MoveOut from target to start. Both public calls stop any
 * running MoveTo tween, cancel any pending scheduled move and schedule the real work 0.1 s later,
 * so the last call made within that window wins. The scheduled Process method snaps the object to
 * the path's start, activates it, builds the tween arguments in a reused Hashtable and names
 * OnStartMove and OnMoveCompelete as iTween callbacks on this object. Awake resets to
 * startPosition through Default, and Start plays automatically when autoPlay is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Effect_Move : MonoBehaviour
{
    /// <summary>
    /// True until a move completes; while it is true, ProcessMoveIn also raises
    /// _onFirstStartMoveEvent. Default and SetFirstTime can set it back.
    /// </summary>
    public bool isFirst = true;

    /// <summary>
    /// When true, the tween gets speed and no time, so its duration depends on the distance; when
    /// false, it uses time.
    /// </summary>
    public bool isUseSpeed;
    public float speed = 0.5f;
    [Space(5)] public bool pingpongLoop = false;
    public bool autoPlay = false;
    public bool reverse = false;

    public UnityEvent _onStartMoveEvent;
    public UnityEvent _onFirstStartMoveEvent;

    public UnityEvent _onFinishedEvent;

    public bool isScaling;

    [Header("Comment : this component support on transform local.")]
    [Space(2)]
    [Header("Start Position Group")]
    public Vector3 startPosition = new Vector3(0, 0, 0);


    [Header("Target Position Group")]
    public Vector3 targetPosition = new Vector3(0, 0, 0);

    public float time = 0.5f;
    /// <summary>
    /// Applied by iTween after the 0.1 s scheduling wait, so with the defaults the move begins
    /// about 0.6 s after MoveIn.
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
                MoveOut();
            }
            else
            {
                MoveIn();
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
        // iTween.Stop is called only while the object is active; either way, the object ends
        // active at startPosition.
        if (gameObject.activeSelf)
        {
            iTween.Stop(gameObject, "MoveTo");
        }

        isFirst = true;
        gameObject.SetActive(true);
        gameObject.transform.localPosition = startPosition;
    }

    public void SetDelay(float delay)
    {
        this.delay = delay;
    }

    public void SetTime(float time)
    {
        this.time = time;
    }

    public void SetFirstTime(bool isFirst)
    {
        this.isFirst = isFirst;
    }

    public void SetSpeed(bool isUseSpeed, float speed)
    {
        this.isUseSpeed = isUseSpeed;
        this.speed = speed;
    }

    public void SetPathPosition(Vector3 defaultPosition, Vector3 targetPosition)
    {
        this.startPosition = defaultPosition;
        this.targetPosition = targetPosition;
    }

    public void SetEaseType(iTween.EaseType easeType)
    {
        this.easeType = easeType;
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
    public void RemoveAllOnFinishedEvent(UnityAction action)
    {
        if (_onFinishedEvent != null)
        {
            _onFinishedEvent.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Process moving object into screen
    /// </summary>
    private void ProcessMoveIn()
    {
        if (_onStartMoveEvent != null)
        {
            _onStartMoveEvent.Invoke();
        }

        // Fires only while isFirst is true, so it runs for the first move-in after a reset.
        if (_onFirstStartMoveEvent != null && isFirst)
        {
            _onFirstStartMoveEvent.Invoke();
        }

        gameObject.transform.localPosition = startPosition;

        // Force start time entering for first appear
        gameObject.SetActive(true);
        m_htTween.Clear();


        // Only x and y are tweened; z keeps whatever value startPosition set.
        m_htTween.Add("y", targetPosition.y);
        m_htTween.Add("x", targetPosition.x);
        m_htTween.Add("isLocal", true);
        m_htTween.Add("delay", delay);

        if (pingpongLoop == true)
        {
            // With pingPong the object keeps travelling back and forth between the two points.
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

        // iTween calls these methods by name on the target object, so the strings must match
        // OnStartMove and OnMoveCompelete below.
        m_htTween.Add("onstart", "OnStartMove");
        m_htTween.Add("onstarttarget", gameObject);
        m_htTween.Add("oncomplete", "OnMoveCompelete");
        m_htTween.Add("oncompletetarget", gameObject);

        iTween.MoveTo(gameObject, m_htTween);
    }

    /// <summary>
    /// Process moving object out of screen
    /// </summary>
    private void ProcessMoveOut()
    {
        if (_onStartMoveEvent != null)
        {
            _onStartMoveEvent.Invoke();
        }

        // Unlike ProcessMoveIn, this raises _onFirstStartMoveEvent without checking isFirst.
        if (_onFirstStartMoveEvent != null)
        {
            _onFirstStartMoveEvent.Invoke();
        }

        // Snapping to targetPosition first makes MoveOut start from the full target even if a
        // MoveIn had not finished.
        gameObject.transform.localPosition = targetPosition;

        // Force start time entering for first appear
        gameObject.SetActive(true);
        m_htTween.Clear();


        m_htTween.Add("y", startPosition.y);
        m_htTween.Add("x", startPosition.x);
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

        m_htTween.Add("onstart", "OnStartMove");
        m_htTween.Add("onstarttarget", gameObject);
        m_htTween.Add("oncomplete", "OnMoveCompelete");
        m_htTween.Add("oncompletetarget", gameObject);

        iTween.MoveTo(gameObject, m_htTween);
    }

    /// <summary>
    /// Move object into screen
    /// </summary>
    public void MoveIn()
    {
        iTween.Stop(gameObject, "MoveTo");
        // Both pending calls are cancelled, so a MoveOut scheduled within the last 0.1 s cannot
        // run after this MoveIn.
        CancelInvoke("ProcessMoveIn");
        CancelInvoke("ProcessMoveOut");
        Invoke("ProcessMoveIn", 0.1f);
    }

    /// <summary>
    /// Move Object out of screen
    /// </summary>
    public void MoveOut()
    {
        iTween.Stop(gameObject, "MoveTo");
        CancelInvoke("ProcessMoveOut");
        CancelInvoke("ProcessMoveIn");
        Invoke("ProcessMoveOut", 0.1f);
    }

    #region Default Handler, Callback final
    void OnStartMove()
    {
        // Use this when deactivate object that moving during process
        gameObject.SetActive(true);
    }

    void OnMoveCompelete()
    {
        isScaling = false;
        // Clearing isFirst stops later move-ins from raising _onFirstStartMoveEvent until it is
        // set back.
        isFirst = false;

        if (_onFinishedEvent != null)
        {
            _onFinishedEvent.Invoke();
        }
    }
    #endregion
}

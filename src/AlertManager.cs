/*
 * Shows a top-of-screen notification panel that slides down, stays for a set time and slides back
 * up, with queued messages served one at a time. Callers enqueue through ShowTopNotificationQueue.
 * Update dequeues a message only when no notification is in progress, and ShowTopNotification
 * starts the slide-in tween. iTween's completion callback OnFinishShowTopNotification then starts
 * the hold timer that Update counts. When the timer runs out, or OnClickHideTopNotification is
 * called, the flags are reset and HideTopNotification slides the panel back, letting the next
 * queued message start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Noticiation Data
/// </summary>
public class NotificationData {
    public string message;
    /// <summary>
    /// Seconds the panel stays fully shown after sliding in; defaults to 2, and a value of zero or
    /// less keeps it shown until OnClickHideTopNotification.
    /// </summary>
    public float time;

    public NotificationData() {
        this.message = string.Empty;
        this.time = 2f;
    }
}

/// <summary>
/// Alert Manager
/// </summary>
public class AlertManager : FENRARIXBase {
    [Header("Main")]
    public Canvas canvas;
    public GameObject black_obj;

    [Header("UI Top notification")]
    public RectTransform topNotification;
    public Text topNotic_txt;
    [Header("Setting")]
    public float topNotificationHeight = 80;
    private Vector3 startPos;
    private Vector3 destinationPos;
    /// <summary>
    /// True from dequeuing a message until it is hidden; blocks Update from starting the next one.
    /// </summary>
    private bool isQueuingTopNotic;
    /// <summary>
    /// Set only after the slide-in tween finishes, so the hold time is counted from then.
    /// </summary>
    private bool isShowingTopNotic;
    private float topNotic_offset = 1.2f;
    private float timeTopNotic;
    /// <summary>
    /// Seconds elapsed in the current hold.
    /// </summary>
    private float m_timeTopNotic_cal;
    private static AlertManager instance;
    Queue<NotificationData> notification_queue_msg = new Queue<NotificationData>();

    /// <summary>
    /// Instance
    /// </summary>
    public static AlertManager Instance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// Get Instance
    /// </summary>
    /// <returns></returns>
    public static AlertManager GetInstance() {
        // Falls back to any AlertManager in the scene, then to a new persistent object; a created
        // one has no canvas assigned.
        if (instance == null) {
            instance = FindObjectOfType<AlertManager>();
            if (instance == null) {
                GameObject go = new GameObject("AlertManager");
                instance = go.AddComponent<AlertManager>();
                DontDestroyOnLoad(go);
                if (instance.canvas != null) {
                    DontDestroyOnLoad(instance.canvas.gameObject);
                }
            }
        }
        return instance;
    }

    /// <summary>
    /// On Awake
    /// </summary>
    protected override void Awake() {
        base.Awake();
        if (instance != null && instance != this) {
            Destroy(gameObject);
        } else {
            instance = this;
            if (instance.canvas != null) { DontDestroyOnLoad(instance.canvas.gameObject); }
        }
        UpdateCanvas();
		// "th" selects Thai; "eng" and any other value select English.
		switch (TextManager.currentLanguage) {
			case "th":
				MessageData.Init(MessageData.LanguageType.TH);
				break;
			case "eng":
				MessageData.Init(MessageData.LanguageType.EN);
				break;
			default:
				MessageData.Init(MessageData.LanguageType.EN);
				break;
		}
        // The authored position becomes the shown position; the panel is then raised by
        // topNotificationHeight and that becomes the hidden start, e.g. authored y -40 with height
        // 80 gives a start y of 40.
        destinationPos = topNotification.transform.localPosition;
        float y = topNotification.transform.localPosition.y + topNotificationHeight;
        topNotification.anchoredPosition = new Vector3(topNotification.transform.localPosition.x, y, topNotification.transform.localPosition.z);
        startPos = topNotification.transform.localPosition;
    }

    /// <summary>
    /// On Start
    /// </summary>
    protected override void Start() {

    }

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		// Rechecked every frame, so a world camera that is destroyed and reads as null is replaced
		// with Camera.main.
		UpdateCanvas();
        if (notification_queue_msg.Count > 0 && !isQueuingTopNotic) {
            isQueuingTopNotic = true;
            NotificationData data = new NotificationData();
            data = notification_queue_msg.Dequeue();
            ShowTopNotification(data.message, data.time);
        }

        if (isShowingTopNotic) {
            // Example: timeLive 2 gives a 0.3 second slide-in, 2 seconds held, then a 0.3 second
            // slide-out.
            if (m_timeTopNotic_cal < timeTopNotic) {
                m_timeTopNotic_cal += Time.deltaTime * 1;
            } else {
                // Clearing isQueuingTopNotic lets the next queued message start on the following
                // frame; its ShowTopNotification stops this slide-out and snaps the panel back to
                // startPos.
                isQueuingTopNotic = false;
                isShowingTopNotic = false;
                m_timeTopNotic_cal = 0;
                timeTopNotic = 0;
                HideTopNotification();
            }
        }        
    }

    /// <summary>
    /// UpdateCanvas
    /// </summary>
    public void UpdateCanvas() {
        if (canvas.worldCamera == null) {
            canvas.worldCamera = Camera.main;
        }
    }

    /// <summary>
    /// Show Notice Queue
    /// </summary>
    /// <param name="message"></param>
    /// <param name="timeLive"></param>
    public void ShowTopNotificationQueue(string message, float timeLive) {
        NotificationData data = new NotificationData();
        data.message = message;
        data.time = timeLive;
        if (notification_queue_msg == null) {
            notification_queue_msg = new Queue<NotificationData>();
        }
        notification_queue_msg.Enqueue(data);
    }

    /// <summary>
    /// Notification Top
    /// </summary>
    public void ShowTopNotification(string message, float timeLive) {
        topNotic_txt.text = message;
        topNotification.transform.localPosition = startPos;
        topNotification.gameObject.SetActive(true);
        this.timeTopNotic = timeLive;
        // Stops any running slide so the new move starts from startPos.
        iTween.Stop(topNotification.gameObject);
        Hashtable inParam = new Hashtable();
        inParam.Add("x", 0);
        inParam.Add("y", destinationPos.y);
        inParam.Add("z", 0);
        inParam.Add("easeType", iTween.EaseType.linear);
        inParam.Add("time", 0.3);
        inParam.Add("isLocal", true);
        // Without the completion callback isShowingTopNotic never becomes true, so Update never
        // times the panel out.
        if (timeLive > 0) {
            inParam.Add("oncompletetarget", gameObject);
            // iTween calls this by name on this GameObject, so the method must keep that name.
            inParam.Add("oncomplete", "OnFinishShowTopNotification");
        }
        iTween.MoveTo(topNotification.gameObject, inParam);
    }

    /// <summary>
    /// Hide Top Notification
    /// </summary>
    public void HideTopNotification() {
        Hashtable inParam = new Hashtable();
        inParam.Add("x", 0);
        inParam.Add("y", startPos.y);
        inParam.Add("z", 0);
        inParam.Add("easeType", iTween.EaseType.linear);
        inParam.Add("time", 0.3);
        inParam.Add("isLocal", true);
        inParam.Add("oncompletetarget", gameObject);
        // The panel is deactivated once it is back out of view.
        inParam.Add("oncomplete", "OnFinishHideTopNotification");
        iTween.MoveTo(topNotification.gameObject, inParam);
    }

    /// <summary>
    /// OnFinishShowTopNotification
    /// </summary>
    public void OnFinishShowTopNotification() {
        isShowingTopNotic = true;
    }

    /// <summary>
    /// OnFinishHideTopNotification
    /// </summary>
    public void OnFinishHideTopNotification() {
        topNotification.gameObject.SetActive(false);
    }

    /// <summary>
    /// OnHide Notification
    /// </summary>
    public void OnClickHideTopNotification() {
        isQueuingTopNotic = false;
        isShowingTopNotic = false;
        m_timeTopNotic_cal = 0;
        timeTopNotic = 0;
        HideTopNotification();
    }

    /// <summary>
    /// Counter appended to test messages, e.g. HELLO1, then HELLO2.
    /// </summary>
    int param_test1 = 1;

    /// <summary>
    /// OnClickTestShowTopNotification
    /// </summary>
    public void OnClickTestShowTopNotification() {
        ShowTopNotificationQueue("HELLO" + param_test1, 2);
        param_test1++;
    }
}

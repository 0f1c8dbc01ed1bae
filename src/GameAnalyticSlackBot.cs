/*
 * Collects a title and name/value pairs, builds a JSON message with one attachment holding one
 * field, and posts it to url from a queue. A single instance lives across scenes: GetInstance
 * finds or creates it, and Awake destroys any later copy. Send queues only when activate is true,
 * and Update starts one post coroutine per frame while the queue holds payloads. Pairs added with
 * AddLog stay until Clear is called, so each Send includes every pair added since the last Clear.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GameAnalyticSlackBot : MonoBehaviour
{
    public bool activate = false;
    private static GameAnalyticSlackBot instance = null;
    private Queue<Payload> requestSlackQueues = new Queue<Payload>();
    private string title = string.Empty;
    private string color_hex = "#FFFFFF";
    private string color_error = "#e01f1f";
    private string color_log_event = "#2b16e2";
    private string color_set_property = "#09c61f";

    private List<string> parameter_names = new List<string>();

    private List<string> parameter_values = new List<string>();

    private string url = "https://hooks.slack.com/services/YOUR_WEBHOOK_PATH";

    #region Json Build
    private class Payload
    {
        public Attachments[] attachments;
        public string text = string.Empty;
        public Payload()
        {
            text = string.Empty;
            attachments = new Attachments[0];
        }
    }
    private class Attachments
    {
        public Fields[] fields;
        public string color = string.Empty;
        public Attachments()
        {
            color = "danger";
            fields = new Fields[0];
        }
    }
    private class Fields
    {
        public string title = string.Empty;
        public string value = string.Empty;
        public Fields() { }
    }
    #endregion
    #region UnityStandard Function
    public static GameAnalyticSlackBot Instance
    {
        get
        {
            return GetInstance(); ;
        }
    }
    // call GameAnalyticSlackBot.GetInstance() in another class to get the singleton
    public static GameAnalyticSlackBot GetInstance()
    {
        // Looks for an instance in the scene before creating a new GameObject, and marks whichever
        // one it uses to survive scene loads.
        if (instance == null)
        {
            instance = FindObjectOfType<GameAnalyticSlackBot>();
            if (instance == null)
            {
                GameObject analyticObj = new GameObject("GameAnalyticSlackBot");
                instance = analyticObj.AddComponent<GameAnalyticSlackBot>();
                DontDestroyOnLoad(analyticObj);
            }
            else
            {
                DontDestroyOnLoad(instance);
            }
        }

        return instance;
    }

    void Awake()
    {
        // Keeps the first instance; any later copy destroys its own GameObject.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        SetColor("#FFFFFF");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (requestSlackQueues.Count > 0)
        {
            // Posts one payload per frame, so a burst of Send calls goes out over successive
            // frames.
            instance.StartCoroutine(WaitForPost(requestSlackQueues.Dequeue()));
        }
    }
    #endregion
    public void SetTitleEvent(string title)
    {
        instance.title = title;
    }
    public void SetTitleEvent(string title, string color)
    {
        instance.title = title;
        color_hex = color;
    }
    public void SetColor(string color)
    {
        color_hex = color;
    }
    public void AddLog(string parameter_name, string parameter_value)
    {
        parameter_names.Add(parameter_name);
        parameter_values.Add(parameter_value);
    }
    public void Clear()
    {
        title = string.Empty;
        parameter_names.Clear();
        parameter_values.Clear();
    }
    /// <summary>
    /// Turns the pairs into lines of name : value in a single field value; for example, AddLog
    /// level 3 then AddLog mode x gives two lines, level : 3 and mode : x. The title goes in the
    /// field's title and color_hex in the attachment color.
    /// </summary>
    public void Send()
    {
        Payload payload = new Payload();
        payload.attachments = new Attachments[1];
        Attachments a = new Attachments();
        Fields f = new Fields();
        f.title = title;
        for (int i = 0; i < parameter_names.Count; i++)
        {
            if (i > 0)
            {
                f.value += "\n";
            }
            f.value += parameter_names[i] + " : " + parameter_values[i];
        }
        a.color = color_hex;
        a.fields = new Fields[1];
        a.fields[0] = f;
        payload.attachments[0] = a;

        a = new Attachments();
        f = new Fields();

        if (activate)
        {
            requestSlackQueues.Enqueue(payload);
        }
    }
    /// <summary>
    /// Fills the text line at post time with the device model and platform. The JSON goes in a form
    /// field named payload, and a failed request logs the response text.
    /// </summary>
    private IEnumerator WaitForPost(Payload payload)
    {
        WWWForm data = new WWWForm();
        string json = string.Empty;
        payload.text = "LOG" +  " : " + SystemInfo.deviceModel + " : " + GameManager.Instance.Platform.ToString();
        json = JsonMapper.ToJson(payload);

        data.AddField("payload", json);
        WWW post = new WWW(url, data);
        yield return post;
        if (!string.IsNullOrEmpty(post.error))
        {
            Debug.LogError("error : " + post.text);
        }
    }
}

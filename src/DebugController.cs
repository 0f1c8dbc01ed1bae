/*
 * An on-screen message log for a Unity scene. Callers push strings through SetMessage, which keeps
 * a short rolling list, and OnGUI draws a checkbox, two clear buttons and a scrollable text field
 * showing the joined list. One instance is kept across scene loads: Instance finds it lazily and
 * Awake removes extra copies. Nothing is drawn unless onTest is set, and the log panel appears
 * only while openGUI is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugController : MonoBehaviour
{

    /// <summary>
    /// Cached singleton, set by the first Awake or by the scene search in Instance.
    /// </summary>
    private static DebugController _instance;

    public static DebugController Instance
    {
        get
        {
            if (_instance == null)
            {
                // Searches the loaded scenes when Awake has not run yet. If no DebugController
                // exists the result stays null, and nothing is created.
                _instance = FindObjectOfType<DebugController>();
            }
            return _instance;

        }
    }

    // Use this for initialization
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            // Keeps the first instance alive across scene loads.
            DontDestroyOnLoad(_instance);
        }
        else if(this!=_instance)
        {
            // A later copy removes only this component; its GameObject stays.
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool openGUI = false;

    private Vector2 scrollPosition = Vector2.zero;
    private string statusMessage = string.Empty;
    private float scrollbarValue = 0.0f;
    private float hSbarValue = 0.0f;
    private float leftPosition = 10f;
    private float rightPosition = 10f;

    /// <summary>
    /// Minimum size of the scroll view, taken from the screen size when the component is created.
    /// </summary>
    protected int scrollingWidth = Screen.width - 30;    // Width Of Window
    protected int mainWindowFullWidth = Screen.width;        // Full Width Of Window

    protected int scrollingHeight = Screen.height - 100;   // Height Of Window
    protected int mainWindowFullHeight = Screen.height;      // Full Height Of Window

    /// <summary>
    /// Maximum width and minimum height of each text field in the scroll view.
    /// </summary>
    public float scaleX = 1500f;
    public float scaleY = 1050f;

    private string firstMessage = string.Empty;
    private string lastMessage = string.Empty;

    /// <summary>
    /// Rolling log. Entries are stored with a leading newline, so joining them in OnGUI puts each
    /// one on its own line.
    /// </summary>
    private List<string> massage = new List<string>();

    /// <summary>
    /// Gates all drawing in OnGUI. While it is false, even the checkbox is hidden.
    /// </summary>
    public bool onTest = true;

    public void SetMessage(string str)
    {
        SetMessage(str, false);
    }

    public void SetMessage(string str, bool onDebugLog)
    {

        if (onDebugLog) Debug.Log(str);

        if (massage.Count < 0 || massage == null)
        {
            massage.Add(str);
        }
        else
        {
            // Caps the list at 12 entries: when it already holds 12, the oldest is dropped before
            // the new one is added.
            if (massage.Count >= (12))
            {
                massage.RemoveAt(0);
            }

            // Walks the list summing entry lengths. At each step where the running total is above
            // 1400, the oldest entry is dropped, so long logs are also trimmed by character count.
            int tmp = 0;
            for (int i = 0; i < massage.Count; ++i)
            {
                tmp += massage[i].Length;
                if (tmp > 1400)
                {
                    massage.RemoveAt(0);
                }
            }

            massage.Add("\n" + str);
        }

    }

    public void OpenDebugMode()
    {
        onTest = true;
        openGUI = true;
    }

    public void ToggleGUI()
    {
        openGUI = !openGUI;
    }

    private void OnGUI()
    {

        if (onTest)
        {
            GUILayout.BeginHorizontal();
            // Unlabelled checkbox that shows or hides the panel and writes the result back into
            // openGUI.
            openGUI = GUILayout.Toggle(openGUI, string.Empty);
            GUILayout.Space(10);
            GUILayout.EndHorizontal();

            if (openGUI)
            {

                GUILayout.BeginHorizontal();
                if (Button("Clear First"))
                {
                    if (massage.Count > 0)
                    {
                        massage.RemoveAt(0);
                    }
                }

                if (Button("Clear ALL"))
                {
                    if (massage.Count > 0)
                    {
                        massage.Clear();
                    }
                    statusMessage = string.Empty;
                }
                GUILayout.EndHorizontal();


                GUILayout.BeginHorizontal();

                // On touch screens, dragging the first finger scrolls the log by the finger's
                // vertical movement.
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
                    }
                }

                scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(scrollingWidth), GUILayout.MinHeight(scrollingHeight));

                if (massage.Count > 0)
                {
                    string tmp = string.Empty;
                    for (int i = 0; i < massage.Count; ++i)
                    {
                        tmp += massage[i];
                    }

                    // Joined text longer than 15000 characters is cut to its first 14999.
                    if (tmp.Length > 15000)
                    {
                        tmp = tmp.Substring(0, 14999);
                    }

                    // The field starts with the character count of the text shown.
                    GUILayout.TextField("str_message : " + tmp.Length + "\n" + tmp, GUILayout.MinHeight(scaleY), GUILayout.MaxWidth(scaleX));
                }

                if (statusMessage.Length > 0)
                {
                    GUILayout.TextField(statusMessage, GUILayout.MinHeight(scaleY), GUILayout.MaxWidth(scaleX));
                }

                GUILayout.EndScrollView();

                GUILayout.EndHorizontal();
            }
        }



    }

    bool Button(string label)
    {
        // Shared button size for the panel: at least 60 high and at most 100 wide.
        return GUILayout.Button(label, GUILayout.MinHeight(60), GUILayout.MaxWidth(100));
    }


}

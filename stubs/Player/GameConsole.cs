// Stands in for the player's taps and the screen: the console commands of the Unity player
// stand-in (tap, type, show, wait, quit), also called by tests.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class GameConsole
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;

    // Runs one command; false when it is `quit`. `wait` here steps the frames ten times faster
    // than real time, so that replies from the network still come in between them.
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Wait(WaitSeconds(line));
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "tap":
                    Tap(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "type":
                    Type(words[1], words.Length > 2 ? words[2] : "");
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
        }
        return true;
    }

    // The seconds of a `wait N` command, or -1 for any other command.
    public static float WaitSeconds(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != 2 || words[0] != "wait")
            return -1f;
        return float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
    }

    public static void Wait(float seconds)
    {
        int frames = Mathf.RoundToInt(seconds / EngineLoop.FixedStep);
        for (int i = 0; i < frames; i++)
        {
            long start = Environment.TickCount64;
            EngineLoop.Step();
            Thread.Sleep(Math.Max(1, (int)(EngineLoop.FixedStep * 100f) - (int)(Environment.TickCount64 - start)));
        }
    }

    // Presses a button wired to Class.Method: the method is called on the active instance of Class.
    public static void Tap(string target, string arg)
    {
        // An immediate-mode button is pressed by its label: GUILayout.Button answers true for it in the next OnGUI pass.
        if (target == "GUILayout.Button")
        {
            GUILayout.pressed = arg;
            return;
        }
        Component owner = Find(target, out string member);
        MethodInfo method = owner.GetType().GetMethods(Members)
            .Where(m => m.Name == member && m.GetParameters().Length == (arg == null && !TakesEvent(m) ? 0 : 1))
            .OrderBy(m => m.IsPublic ? 0 : 1).FirstOrDefault();
        if (method == null)
            throw new MissingMethodException(target);
        // A pointer handler gets the click's event, as the event system would hand it.
        object[] args = arg == null ? (TakesEvent(method) ? new object[] { new UnityEngine.EventSystems.PointerEventData() } : new object[0])
            : new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType) };
        method.Invoke(owner, args);
    }

    static bool TakesEvent(MethodInfo method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        return parameters.Length == 1 && typeof(UnityEngine.EventSystems.BaseEventData).IsAssignableFrom(parameters[0].ParameterType);
    }

    // Types into the input field held in Class.field.
    public static void Type(string target, string text)
    {
        Component owner = Find(target, out string member);
        FieldInfo field = FieldOf(owner.GetType(), member);
        object input = field.GetValue(owner);
        input.GetType().GetProperty("text").SetValue(input, text);
    }

    // The screen: each shown GameObject's path with its text, where it has one.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            string text = TextOf(go);
            if (!string.IsNullOrEmpty(text) && Shown(go))
                screen.Append(PathOf(go.transform)).Append(": ").AppendLine(text.Replace("\n", " "));
        }
        return screen.ToString();
    }

    static string TextOf(GameObject go)
    {
        // Only what the object holds: GetComponent on a blank placeholder would add a blank one.
        UnityEngine.UI.Text text = go.GetComponents<UnityEngine.UI.Text>().FirstOrDefault();
        if (text != null && text.enabled)
            return text.text;
        TMPro.TMP_Text tmp = go.GetComponents<TMPro.TMP_Text>().FirstOrDefault();
        if (tmp != null && tmp.enabled)
            return tmp.text;
        // Else what its components' OnGUI laid out this frame.
        return GUILayout.laidOut.TryGetValue(go, out string laidOut) ? laidOut : null;
    }

    // Hidden under a switched-off page: a page (UI_Page) turns its `canvas` off instead of its
    // GameObject, and the scene would hold the page's content under that canvas.
    static bool Shown(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            foreach (MonoBehaviour behaviour in t.GetComponents<MonoBehaviour>())
                for (System.Type type = behaviour.GetType(); type != null; type = type.BaseType)
                {
                    Canvas canvas = type.GetField("canvas", Members | BindingFlags.DeclaredOnly)?.GetValue(behaviour) as Canvas;
                    if (canvas != null && !canvas.enabled)
                        return false;
                }
        return true;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static Component Find(string target, out string member)
    {
        int dot = target.LastIndexOf('.');
        string className = target.Substring(0, dot);
        member = target.Substring(dot + 1);
        System.Type type = typeof(GameConsole).Assembly.GetTypes().FirstOrDefault(t => t.Name == className)
            ?? throw new ArgumentException("no class " + className);
        return (UnityEngine.Object.FindObjectOfType(type) as Component) ?? throw new ArgumentException("no active " + className);
    }

    static FieldInfo FieldOf(System.Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
            if (field != null)
                return field;
        }
        throw new MissingFieldException(name);
    }
}

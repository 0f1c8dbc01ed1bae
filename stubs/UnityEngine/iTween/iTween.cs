// Stands in for iTween (the tween library, global namespace): a tween is an iTween component on the
// target GameObject. After its delay it moves, scales, rotates or counts a value to its end over its
// time (run by Time.deltaTime), sending onupdate with the value as it goes, then oncomplete by name
// (SendMessage) to oncompletetarget, or to its own GameObject.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuint, easeOutQuad, easeOutQuart, easeOutExpo, easeOutSine, easeInOutSine,
        easeInBack, easeOutBack, easeInBounce, easeOutBounce, easeOutElastic, linear
    }

    string type;
    string method;
    Hashtable args;
    EaseType ease;
    bool pingPong;
    bool reverse;
    float delay;
    float time;
    float elapsed;
    bool begun;
    bool stopped;
    bool isLocal;
    Vector3[] points;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Dispose();
    }

    // "MoveTo" stops the move-to tweens, "Scale" every scale tween: the type is matched against the
    // start of type + method.
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            if ((tween.type + tween.method).StartsWith(type, StringComparison.OrdinalIgnoreCase))
                tween.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.method = method;
        tween.args = Clean(args);
        tween.delay = tween.Number("delay", 0f);
        tween.time = tween.Number("time", 1f);
        // Only an EaseType value is taken here; iTween also accepts the ease type's name as a
        // string, which this cast does not.
        tween.ease = tween.args.Contains("easetype") ? (EaseType)tween.args["easetype"] : EaseType.easeOutExpo;
        // Only the string "pingpong" starts a ping-pong. iTween also takes its loop type as an
        // enum value, and there "loop" repeats the tween; here either of these gives a single run.
        tween.pingPong = "pingpong".Equals(tween.args["looptype"] as string, StringComparison.OrdinalIgnoreCase);
        tween.isLocal = tween.args.Contains("islocal") && (bool)tween.args["islocal"];
    }

    // A copy (callers reuse their table) with lower-case keys and numbers as floats; the ends of a
    // value tween keep their type, so onupdate gets an int for int ends.
    static Hashtable Clean(Hashtable args)
    {
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            string key = entry.Key.ToString().ToLower();
            object value = entry.Value;
            if (value == null)
                continue;
            if (value is double || (value is int && key != "from" && key != "to"))
                value = Convert.ToSingle(value);
            clean[key] = value;
        }
        return clean;
    }

    float Number(string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    void Update()
    {
        if (stopped)
            return;
        elapsed += Time.deltaTime;
        if (!begun)
        {
            if (elapsed < delay)
                return;
            elapsed -= delay;
            begun = true;
            Begin();
            if (stopped)
                return;
        }
        float percentage = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        Apply(reverse ? 1f - percentage : percentage);
        if (stopped || percentage < 1f)
            return;
        if (pingPong)
        {
            reverse = !reverse;
            elapsed = 0f;
        }
        else
            Dispose();
        CallBack("oncomplete", args["oncompleteparams"]);
    }

    void Begin()
    {
        CallBack("onstart", args["onstartparams"]);
        if (type != "value")
            foreach (iTween other in GetComponents<iTween>())
                if (other != this && other.begun && !other.stopped && other.type == type && other.method == method)
                    other.Dispose();
        if (type == "value")
            return;
        Vector3 current = type == "move" ? (isLocal ? transform.localPosition : transform.position)
            : type == "scale" ? transform.localScale
            : (isLocal ? transform.localEulerAngles : transform.eulerAngles);
        // The end comes from x, y and z, plus scale for a scale tween; the position and rotation
        // keys that iTween also reads are ignored here.
        Vector3 end = type == "scale" && args.Contains("scale") ? (Vector3)args["scale"] : current;
        end.x = Number("x", end.x);
        end.y = Number("y", end.y);
        end.z = Number("z", end.z);
        if (type == "rotate")
            end = new Vector3(Clerp(current.x, end.x), Clerp(current.y, end.y), Clerp(current.z, end.z));
        if (type == "move" && args.Contains("path"))
        {
            Vector3[] path = (Vector3[])args["path"];
            points = new Vector3[path.Length + 1];
            points[0] = current;
            path.CopyTo(points, 1);
        }
        else
            points = method == "from" ? new[] { end, current } : new[] { current, end };
        if (args.Contains("speed"))
        {
            float length = 0f;
            for (int i = 1; i < points.Length; i++)
                length += (points[i] - points[i - 1]).magnitude;
            float speed = Number("speed", 0f);
            time = speed > 0f ? length / speed : 0f;
        }
        Apply(0f);
    }

    // Puts the target at the eased point of the way from start to end.
    void Apply(float percentage)
    {
        float eased = Ease(ease, percentage);
        if (type == "value")
        {
            CallBack("onupdate", Value(args["from"], args["to"], eased));
            return;
        }
        // A path runs along its points, each leg an equal share of the way.
        float along = eased * (points.Length - 1);
        // iTween runs a path along a smooth curve through its points, but this stub joins them
        // with straight legs. With three points and eased at 0.75, along is 1.5, so the target
        // sits halfway along the second leg.
        int leg = Math.Max(0, Math.Min((int)Math.Floor(along), points.Length - 2));
        Vector3 a = points[leg], b = points[leg + 1];
        Vector3 point = a + (b - a) * (along - leg);
        if (type == "move")
        {
            if (isLocal)
                transform.localPosition = point;
            else
                transform.position = point;
        }
        else if (type == "scale")
            transform.localScale = point;
        else if (isLocal)
            transform.localEulerAngles = point;
        else
            transform.eulerAngles = point;
        CallBack("onupdate", args["onupdateparams"]);
    }

    static object Value(object from, object to, float eased)
    {
        if (from is Color && to is Color)
        {
            Color a = (Color)from, b = (Color)to;
            return new Color(a.r + (b.r - a.r) * eased, a.g + (b.g - a.g) * eased, a.b + (b.b - a.b) * eased, a.a + (b.a - a.a) * eased);
        }
        float start = Convert.ToSingle(from), end = Convert.ToSingle(to);
        float value = start + (end - start) * eased;
        if (from is int && to is int)
            return (int)Math.Round(value);
        return value;
    }

    // The end angle taken at most one turn round from the start, as iTween does.
    static float Clerp(float start, float end)
    {
        if (end - start < -180f)
            return 360f + end;
        if (end - start > 180f)
            return end - 360f;
        return end;
    }

    // The eased share of the way at t (0 to 1).
    static float Ease(EaseType ease, float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeOutQuart: return 1f - (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
            case EaseType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
            case EaseType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
            case EaseType.easeInOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            case EaseType.easeInBounce: return 1f - Bounce(1f - t);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f)
                    return t <= 0f ? 0f : 1f;
                return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * (2f * MathF.PI) / 0.3f) + 1f;
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f)
            return 7.5625f * t * t;
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    // Sends a callback by name to its target object, or to this tween's own object.
    void CallBack(string callback, object parameter)
    {
        string name = args[callback] as string;
        if (name == null)
            return;
        GameObject target = args.Contains(callback + "target") ? args[callback + "target"] as GameObject : gameObject;
        if (target == null)
            return;
        target.SendMessage(name, parameter, SendMessageOptions.DontRequireReceiver);
    }

    void Dispose()
    {
        stopped = true;
        Destroy(this);
    }
}

// Stands in for the engine's player loop: one Step is one frame of a fixed step. Message methods (Awake, Start,
// Update, ...) are found by name on the concrete class, at any accessibility, the most derived declaration first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FixedStep = 1f / 30f;

        internal class Invocation { public MonoBehaviour owner; public string name; public float at; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool inFrame;

        // One frame: Start for new behaviours, FixedUpdate, Update, coroutines, Invoke timers, destroys, OnGUI (its
        // GUILayout text kept for this frame), then a scene load asked for during the frame.
        public static void Step()
        {
            inFrame = true;
            Time.frames++;
            foreach (MonoBehaviour m in Live())
                if (!m.started && m.isOn) { m.started = true; Send(m, "Start", null); }
            // FixedUpdate runs exactly once per Step, before Update, whereas Unity runs it zero or
            // more times in a frame, as many as the elapsed game time calls for.
            foreach (MonoBehaviour m in Live()) if (m.started && m.isOn) Send(m, "FixedUpdate", null);
            foreach (MonoBehaviour m in Live()) if (m.started && m.isOn) Send(m, "Update", null);

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.go.activeInHierarchy)) c.done = true;
                if (!c.done && Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Invocation i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time + 1e-4f < i.at || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                // A name with no matching method is passed over silently here, because Send only
                // returns false, whereas Unity logs an error that the invoked method couldn't be
                // called.
                Send(i.owner, i.name, null);
            }

            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            GUILayout.laidOut.Clear();
            // OnGUI is sent once per frame here, with no GUI event behind it, unlike Unity, which
            // calls it at least twice a frame (layout and repaint) and again for each input event.
            foreach (MonoBehaviour m in Live()) if (m.started && m.isOn) { GUILayout.drawing = m.go; Send(m, "OnGUI", null); }
            GUILayout.drawing = null;
            GUILayout.pressed = null;
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }

        // Destroys every object, DontDestroyOnLoad ones too, and sets the clock back (for tests).
        public static void Reset()
        {
            // Objects that OnDestroy messages make on the way (lazy managers) go too, or they would live on unseen.
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
                foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            Time.frames = 0;
            inFrame = false;
            SceneManagement.SceneManager.ResetState();
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        // A new instance of t, through its parameterless constructor where it has one.
        internal static object Blank(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type k = t; k != null && found == null && k != typeof(object); k = k.BaseType)
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
            methods[key] = found;
            return found;
        }

        // Calls the message on target; an exception is logged, as the engine does. False when there is no such method.
        internal static bool Send(Object target, string name, object arg)
        {
            MethodInfo m = arg == null ? FindMethod(target.GetType(), name, 0) : null;
            if (m == null) m = FindMethod(target.GetType(), name, 1);
            if (m == null) m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
                if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (m.destroyed) return;
            if (!m.awoken) { m.awoken = true; Send(m, "Awake", null); }
            if (m.enabled_ && !m.isOn && !m.destroyed && m.go.activeInHierarchy) { m.isOn = true; Send(m, "OnEnable", null); }
        }
        internal static void Sleep(MonoBehaviour m)
        {
            if (m.isOn) { m.isOn = false; Send(m, "OnDisable", null); }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.activeInHierarchy) GameObject.Deactivate(g, true);
                var all = new List<GameObject>();
                Collect(g, all);
                foreach (GameObject x in all)
                    foreach (Component c in x.components.ToArray())
                        if (c is MonoBehaviour && c.awoken) Send(c, "OnDestroy", null);
                g.transform.SetParentRaw(null);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
                return;
            }
            Component comp = o as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (comp is MonoBehaviour)
            {
                MonoBehaviour m = (MonoBehaviour)comp;
                m.StopAllCoroutines();
                Sleep(m);
                if (m.awoken) Send(m, "OnDestroy", null);
            }
            if (comp != null && comp.go != null) comp.go.components.Remove(comp);
            o.destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children) Collect(c.gameObject, list);
        }

        // Coroutines: run at once up to the first yield, then resumed each frame when what they wait for is done.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines) if ((object)c.owner == owner && match(c)) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitFrame == Time.frames) return false;
            object w = c.wait;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= c.resumeAt;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.wait = y;
                c.waitFrame = Time.frames;
                if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(new Invocation { owner = owner, name = name, at = Time.time + time });
        }
    }
}

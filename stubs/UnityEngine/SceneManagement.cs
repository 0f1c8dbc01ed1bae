// Stands in for the engine: UnityEngine.SceneManagement. A scene is built from the scene table (stubs/Player):
// one GameObject for each root component, its null serialized references filled as a scene file would fill them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// One root component of a scene; counts gives the size of an array or list field ("Class.field" -> count).
public class SceneRoot
{
    public Type type;
    public Dictionary<string, int> counts = new Dictionary<string, int>();
    // Values the scene file gives the root's own fields (field name -> value), e.g. a list of menu keys.
    public Dictionary<string, object> values = new Dictionary<string, object>();
    // The root GameObject's name where the scene's differs from the type's (code finds it by name).
    public string name;
    // What else the scene file wires, run on the filled root before Awake (its events' listeners, where a child sits).
    public Action<Component> setup;

    public SceneRoot(Type type, params (string field, int count)[] counts)
    {
        this.type = type;
        foreach (var c in counts) this.counts[c.field] = c.count;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        const int MaxDepth = 3;
        static string s_Active = "";
        static string s_Pending;
        static LoadSceneMode s_PendingMode;
        static List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        static List<Component> s_Roots = new List<Component>();
        static Dictionary<string, int> s_Counts = new Dictionary<string, int>();

        public static Scene GetActiveScene() { return new Scene { name = s_Active }; }

        // Inside a frame the load happens at the end of that frame, as in the engine; outside one, at once.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending = sceneName;
            s_PendingMode = mode;
            if (!EngineLoop.inFrame) LoadPending();
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_PendingOps.Add(op);
            LoadScene(sceneName, mode);
            return op;
        }

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            if (s_PendingMode == LoadSceneMode.Single)
            {
                foreach (GameObject g in EngineLoop.objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && !g.keep) EngineLoop.DestroyNow(g);
                s_Roots.Clear();
                s_Counts.Clear();
            }
            s_Active = name;
            var made = new List<Component>();
            SceneRoot[] table = SceneTable.Roots(name);
            foreach (SceneRoot e in table)
            {
                var g = new GameObject(e.name ?? e.type.Name);
                g.placeholder = true;
                made.Add(g.AddRaw(e.type));
                foreach (var v in e.values) e.type.GetField(v.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(made[made.Count - 1], v.Value);
                foreach (var c in e.counts) s_Counts[c.Key] = c.Value;
            }
            s_Roots.AddRange(made);
            foreach (Component c in made) Fill(c, c.gameObject, 0);
            for (int i = 0; i < made.Count; i++) if (table[i].setup != null) table[i].setup(made[i]);
            foreach (Component c in made) GameObject.Activate(c.gameObject);
            foreach (AsyncOperation op in s_PendingOps) op.Done();
            s_PendingOps.Clear();
        }

        internal static void ResetState()
        {
            s_Active = ""; s_Pending = null; s_PendingOps.Clear(); s_Roots.Clear(); s_Counts.Clear();
        }

        // A component that a blank placeholder gives when asked for one it lacks, filled like a scene's.
        internal static Component AddFilled(GameObject g, Type type, int depth)
        {
            Component c = g.AddRaw(type);
            Fill(c, g, depth);
            // The blank children that Fill made wake with it, as a prefab's do.
            if (g.activeInHierarchy) GameObject.Activate(g);
            return c;
        }

        // The fields a scene file sets: public or [SerializeField], not [NonSerialized].
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        // Fills the null serialized fields of target; blank children go under owner, at the given depth.
        static void Fill(object target, GameObject owner, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                object v = f.GetValue(target);
                int count;
                if (!s_Counts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out count)) s_Counts.TryGetValue(target.GetType().Name + "." + f.Name, out count);
                // A list that the scene gives a count replaces the field's own empty one, as the scene file's data would.
                if ((v is Object ? (Object)v != null : v != null) && !(count > 0 && v is IList && ((IList)v).Count == 0)) continue;
                v = Make(f.FieldType, f.Name, owner, depth + 1, count);
                if (v != null) f.SetValue(target, v);
            }
        }

        static object Make(Type t, string name, GameObject owner, int depth, int count)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = t.IsArray ? (IList)Array.CreateInstance(e, count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < count; i++)
                {
                    object item = Make(e, name + "[" + i + "]", owner, depth, 0);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                Component root = s_Roots.FirstOrDefault(r => !r.destroyed && t.IsInstanceOfType(r));
                if (root != null) return root;
                // Another scene's root (a manager, a page) is no part of this scene: the field
                // holds it only where it lives on from an earlier scene.
                if (SceneTable.IsRoot(t)) return Object.FindObjectOfType(t);
                // A prefab's part that points back at the script above it (a letter's mark at its letter).
                if (typeof(MonoBehaviour).IsAssignableFrom(t))
                    for (Transform p = owner.transform.parent; p != null; p = p.parent)
                        foreach (Component up in p.gameObject.components) if (t.IsInstanceOfType(up)) return up;
                if (depth > MaxDepth || t.IsAbstract) return null;
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
                {
                    // A data asset the scene holds ships as a file under Resources named after the field.
                    return Resources.Load(name, t) ?? Resources.Blank(t, name);
                }
                var g = new GameObject(name);
                g.placeholder = true;
                g.transform.SetParentRaw(owner.transform);
                if (t == typeof(GameObject)) return g;
                if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
                Component c = g.AddRaw(t);
                Fill(c, g, depth);
                return c;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
                && (depth <= MaxDepth || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t))) // a serialized event is never null
            {
                object o = EngineLoop.Blank(t);
                Fill(o, owner, depth);
                return o;
            }
            return null;
        }
    }
}

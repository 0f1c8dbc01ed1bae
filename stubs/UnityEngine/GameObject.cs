// Stands in for the engine: UnityEngine.GameObject (components, active state, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keep;        // DontDestroyOnLoad
        internal bool placeholder; // a blank stand-in for a prefab or scene object: GetComponent<T>() adds a T
        internal bool asset;       // a loaded prefab: outside the scene, never active, kept over scene loads
        readonly Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every GameObject carries a RectTransform, so UI code that casts its transform finds one.
            m_Transform = new RectTransform();
            m_Transform.go = this;
            components.Add(m_Transform);
            if (register) EngineLoop.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get { return activeSelf_ && !destroyed && !asset && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (was != activeInHierarchy) { if (value) Activate(this); else Deactivate(this, true); }
        }

        // Awake/OnEnable (or OnDisable) for the hierarchy under g, whose effective active state just changed.
        internal static void Activate(GameObject g)
        {
            if (!g.activeSelf_ || g.destroyed) return;
            foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) EngineLoop.Wake((MonoBehaviour)c);
            foreach (Transform t in g.m_Transform.children.ToArray()) Activate(t.gameObject);
        }
        internal static void Deactivate(GameObject g, bool root)
        {
            if (!root && !g.activeSelf_) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour) { ((MonoBehaviour)c).StopAllCoroutines(); EngineLoop.Sleep((MonoBehaviour)c); }
            foreach (Transform t in g.m_Transform.children.ToArray()) Deactivate(t.gameObject, false);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            if (c is MonoBehaviour && activeInHierarchy) EngineLoop.Wake((MonoBehaviour)c);
            return c;
        }
        internal Component AddRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            Component c = (Component)EngineLoop.Blank(type);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            // On a placeholder, a missing non-abstract component is handed to
            // SceneManager.AddFilled instead of giving null, as Unity would for a component the
            // object does not have.
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return SceneManagement.SceneManager.AddFilled(this, type, 1);
            return null;
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length > 0) return all[0];
            if (placeholder && (includeInactive || activeInHierarchy)) return GetComponent<T>();
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Gather(this, includeInactive, list);
            return list.ToArray();
        }
        static void Gather<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.components.OfType<T>());
            foreach (Transform t in g.m_Transform.children) Gather(t.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.components) if (c is T) return (T)(object)c;
            return default(T);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject g in EngineLoop.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                Transform t = g.m_Transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
            }
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag is accepted here and an unknown one gives an empty array, unlike Unity,
            // which throws a UnityException for a tag that is not defined.
            return EngineLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // Both callers (iTween, Animator clip ends) say DontRequireReceiver.
            if (!activeInHierarchy) return;
            // The options argument is ignored, so a missing receiver is never reported, whereas
            // Unity logs an error when RequireReceiver is given and no component has the method.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) EngineLoop.Send(c, methodName, value);
        }
    }
}

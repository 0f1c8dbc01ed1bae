// Stands in for the engine: UnityEngine.Object (fake-null equality, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            if (Dead(x) || Dead(y)) return Dead(x) && Dead(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !Dead(exists); }
        public override bool Equals(object other)
        {
            if (other == null) return Dead(this);
            Object o = other as Object;
            return (object)o != null && this == o;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Instantiate: clones a GameObject hierarchy (or the hierarchy of a component), its components and
        // their serialized field values; references into the cloned hierarchy are pointed at the clones.
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)Clone(original, null, false, null);
            Transform t = clone is GameObject ? (clone as GameObject).transform : clone is Component ? (clone as Component).transform : null;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }

        static Object Clone(Object original, Transform parent, bool worldPositionStays, object unused)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            var map = new Dictionary<Object, Object>();
            if (srcRoot == null)
            {
                Object copy = (Object)EngineLoop.Blank(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcs = new List<GameObject>();
            Collect(srcRoot, srcs);
            foreach (GameObject s in srcs)
            {
                var g = new GameObject(s.name, false);
                g.activeSelf_ = s.activeSelf; g.tag = s.tag; g.layer = s.layer; g.placeholder = s.placeholder;
                map[s] = g;
                map[s.transform] = g.transform;
                foreach (Component c in s.components)
                    if (!(c is Transform))
                    {
                        Component n = (Component)EngineLoop.Blank(c.GetType()); n.go = g; g.components.Add(n); map[c] = n;
                        if (c is Behaviour) ((Behaviour)n).enabled_ = ((Behaviour)c).enabled_;
                    }
            }
            foreach (GameObject s in srcs)
            {
                GameObject g = (GameObject)map[s];
                s.transform.CopyTo(g.transform);
                if (s != srcRoot) g.transform.SetParentRaw(((GameObject)map[s.transform.parent.gameObject]).transform);
                for (int i = 1; i < s.components.Count; i++) CopyFields(s.components[i], g.components[i], map);
            }
            GameObject root = (GameObject)map[srcRoot];
            root.name = srcRoot.name + "(Clone)";
            if (parent != null)
            {
                Vector3 world = srcRoot.transform.position;
                root.transform.SetParentRaw(parent);
                // Only the world position is put back here; Unity, when it instantiates in world
                // space, also keeps the clone's world rotation and scale.
                if (worldPositionStays) root.transform.position = world;
            }
            foreach (GameObject s in srcs) EngineLoop.Register((GameObject)map[s]);
            if (root.activeInHierarchy) GameObject.Activate(root);
            return map[original];
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children) Collect(c.gameObject, list);
        }

        // The fields a clone gets: the serialized ones (public or [SerializeField], not [NonSerialized]) of
        // the project's classes, and every field of the engine stand-in's own classes.
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro"));
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
            }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                if (Copyable(f.FieldType)) f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field whose type is a [Serializable] class stays null in the clone here,
            // whereas Unity's serializer gives the clone a new instance of that class.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (depth > 8 || !Copyable(v.GetType())) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CloneValue(e, map, depth + 1));
                return n;
            }
            object copy = EngineLoop.Blank(v.GetType());
            // Every field of a [Serializable] class instance is copied here, private and
            // [NonSerialized] ones included; Unity's clone gets only that class's serialized
            // fields.
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        // Destroy: takes effect at the end of the frame (EngineLoop.Step).
        public static void Destroy(Object obj) { if (obj != null) EngineLoop.pendingDestroy.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            // Here a child's whole root hierarchy is kept; Unity applies DontDestroyOnLoad only to
            // a root GameObject and just logs a warning for one that has a parent.
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        // Find*: components (or GameObjects) of active GameObjects only.
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in EngineLoop.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (Component c in g.components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }
}

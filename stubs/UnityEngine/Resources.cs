// Stands in for the engine: UnityEngine.Resources. A file under the program's Resources folder (copied from
// src/Resources) loads as a TextAsset; any other asset asked for by type is a blank placeholder of that type.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            // An untyped load (src's GetPrefab) is of a prefab.
            if (systemTypeInstance == typeof(Object)) systemTypeInstance = typeof(GameObject);
            if (systemTypeInstance.IsAbstract) return null;
            return Blank(systemTypeInstance, Path.GetFileName(path));
        }
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        public static void UnloadAsset(Object assetToUnload) { }

        // A blank asset named name: a GameObject (or a component on one) is a placeholder prefab, outside the scene.
        internal static Object Blank(Type type, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name, false);
                g.placeholder = true;
                g.asset = true;
                return type == typeof(GameObject) ? g : (Object)g.GetComponent(type);
            }
            Object o = (Object)EngineLoop.Blank(type);
            o.name = name;
            // An empty asset, as the engine loads one: its serialized arrays and lists are empty, not null.
            for (Type t = type; t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(o) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))))
                        f.SetValue(o, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            return o;
        }
    }
}

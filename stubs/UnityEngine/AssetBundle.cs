// Stands in for the engine: UnityEngine.AssetBundle and AssetBundleManifest. Art is not shipped, so an asset
// is a blank placeholder of the type asked for, named as asked. A bundle file here is plain UTF-8 text, one
// entry a line (other lines are ignored):
//   bundle NAME HASH   - a bundle and its 32-digit hex hash, listed by the manifest that this file holds
//                        (LoadAsset<AssetBundleManifest>(anyName) gives it); a file of one such line is that
//                        bundle, whose name is NAME
//   asset NAME         - an asset the bundle holds; LoadAllAssets(type) gives one blank asset of that type for each
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        List<string[]> m_Bundles = new List<string[]>();
        List<string> m_Assets = new List<string>();
        Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var b = new AssetBundle();
            foreach (string line in Encoding.UTF8.GetString(binary ?? new byte[0]).Split('\n'))
            {
                string[] p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length >= 3 && p[0] == "bundle") b.m_Bundles.Add(new[] { p[1], p[2] });
                else if (p.Length >= 2 && p[0] == "asset") b.m_Assets.Add(p[1]);
            }
            // A file of one bundle is that bundle and bears its name; a manifest's is given by its file.
            if (b.m_Bundles.Count == 1) b.name = b.m_Bundles[0][0];
            return b;
        }
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            AssetBundle b = LoadFromMemory(File.ReadAllBytes(path));
            if (string.IsNullOrEmpty(b.name)) b.name = Path.GetFileName(path);
            return b;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            r.Done();
            return r;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            string key = type.FullName + ":" + name;
            Object o;
            if (m_Loaded.TryGetValue(key, out o) && o != null) return o;
            if (type == typeof(AssetBundleManifest)) o = new AssetBundleManifest { name = name, bundles = m_Bundles };
            else o = Resources.Blank(type, name);
            m_Loaded[key] = o;
            return o;
        }
        public Object[] LoadAllAssets(Type type) { return m_Assets.Select(n => LoadAsset(n, type)).ToArray(); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in m_Loaded.Values) EngineLoop.DestroyNow(o);
            destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        internal List<string[]> bundles = new List<string[]>();

        public string[] GetAllAssetBundles() { return bundles.Select(b => b[0]).ToArray(); }
        // Bundle names with a variant carry it after a dot ("name.variant").
        public string[] GetAllAssetBundlesWithVariant() { return bundles.Select(b => b[0]).Where(n => n.Contains('.')).ToArray(); }
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            string[] b = bundles.FirstOrDefault(x => x[0] == assetBundleName);
            return b == null ? new Hash128() : Hash128.Parse(b[1]);
        }
    }
}

// Stands in for the engine: UnityEngine.PlayerPrefs, kept in the JSON file PlayerPrefs.json under
// Application.persistentDataPath (read again whenever that folder changes).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>(); public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>(); }

        static Store s_Store;
        static string s_File;

        static Store Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != s_File)
                {
                    s_File = file;
                    s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                }
                return s_Store;
            }
        }
        /// <summary>
        /// Each SetInt or SetString, and each DeleteKey that removes something, writes the file at
        /// once here; Unity holds changes in memory until PlayerPrefs.Save or the application
        /// quits.
        /// </summary>
        static void Save() { File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store)); }

        public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || Prefs.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.ints.Remove(key) | Prefs.strings.Remove(key)) Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Prefs.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Prefs.strings.Remove(key); Prefs.ints[key] = value; Save(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Prefs.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Prefs.ints.Remove(key); Prefs.strings[key] = value ?? ""; Save(); }
    }
}

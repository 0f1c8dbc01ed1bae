// Stands in for the engine: UnityEngine.Application for the phone player run as a console program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The folder named by GAME_PERSISTENT_DATA_PATH, else one under the user's home.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

#if UNITY_ANDROID
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
#else
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
#endif
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        // The player is the console program; it ends after the frame in which Quit was called, or on its own "quit" command.
        public static bool quitRequested;
        public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
    }
}

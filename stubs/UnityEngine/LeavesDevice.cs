// Stands in for the Unity engine's device side (Screen, SystemInfo, Input, Touch, TouchPhase, KeyCode,
// TouchScreenKeyboard, RuntimePlatform): a console player with no touches, keys or touch keyboard.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    // The screen of the player: a landscape 1920x1080 at 320 dpi.
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static float dpi { get { return 320f; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Console"; } }
    }

    // Commands come through the console, not the keys: no key is ever down and no finger touches.
    public static class Input
    {
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public class TouchScreenKeyboard
    {
        public static bool isSupported { get { return false; } }
    }
}

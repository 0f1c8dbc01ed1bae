// Stands in for the Unity engine's drawing side (Renderer, SpriteRenderer, Camera, Canvas, RenderMode, SortingLayer,
// ParticleSystem, Rigidbody, Gizmos, GUILayout): nothing is drawn or simulated; the settings are kept as set, and
// the text that this frame's OnGUI laid out is kept for the console's show.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }

    public struct SortingLayer { }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        // The first active camera, else one made on the spot.
        public static Camera main
        {
            get
            {
                Camera cam = FindObjectOfType<Camera>();
                return cam != null ? cam : new GameObject("Main Camera").AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        // The world is seen one unit to a screen pixel, from the bottom left corner.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(position);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Rigidbody : Component
    {
        public float drag { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public void MoveRotation(Quaternion rot) { rotation = rot; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public sealed class GUILayoutOption { }

    // The immediate mode GUI draws nothing: each control hands back the value it was given, and its text is kept
    // under the GameObject of the component whose OnGUI drew it, until the next frame's OnGUI pass.
    public class GUILayout
    {
        internal static Dictionary<GameObject, string> laidOut = new Dictionary<GameObject, string>();
        internal static GameObject drawing;
        internal static string pressed;   // the label of the button that the console pressed, until this frame's OnGUI pass ends

        static void LayOut(string text)
        {
            if (drawing != null && !string.IsNullOrEmpty(text))
                laidOut[drawing] = laidOut.TryGetValue(drawing, out string before) ? before + "\n" + text : text;
        }

        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static bool Button(string text, params GUILayoutOption[] options) { LayOut(text); return text == pressed; }
        public static string TextField(string text, params GUILayoutOption[] options) { LayOut(text); return text; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { LayOut(text); return value; }
    }
}

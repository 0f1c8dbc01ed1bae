// Stands in for UnityEngine.UI's layout and raycaster types (uGUI). Nothing is laid out here: a
// rebuild does nothing and a preferred size is the rect's own size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        Vector2 m_CellSize = new Vector2(100f, 100f);

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
    }

    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect)
        {
            return rect.sizeDelta.x;
        }

        public static float GetPreferredHeight(RectTransform rect)
        {
            return rect.sizeDelta.y;
        }
    }

    public class GraphicRaycaster : BaseRaycaster { }

    // A part that the prefab holds under a control (its content, label, scrollbar, a scroll cell),
    // made when the control first needs it: a blank placeholder, which answers for its components.
    static class UIChild
    {
        public static T Make<T>(Component owner, string name) where T : Component
        {
            GameObject child = new GameObject(name);
            child.placeholder = true;
            child.transform.SetParent(owner.transform, false);
            if (typeof(T) == typeof(RectTransform) || typeof(T) == typeof(Transform))
                return child.transform as T;
            return child.AddComponent<T>();
        }
    }
}

// Stands in for UnityEngine.UI.ScrollRect (uGUI): the content, the scrollbar and the normalized
// positions; nothing is dragged, so a position moves only when the code sets it.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        RectTransform m_Content;
        Scrollbar m_VerticalScrollbar;
        bool m_Horizontal = true;
        bool m_Vertical = true;
        bool m_Inertia = true;
        Vector2 m_Position = new Vector2(0f, 1f);
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        // Both are held by the prefab under the scroll view.
        public RectTransform content
        {
            get { return m_Content != null ? m_Content : (m_Content = UIChild.Make<RectTransform>(this, "Content")); }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar != null ? m_VerticalScrollbar : (m_VerticalScrollbar = UIChild.Make<Scrollbar>(this, "Scrollbar Vertical")); }
        }

        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        /// <summary>
        /// Always zero here, whereas Unity reports how fast the content is scrolling.
        /// </summary>
        public Vector2 velocity { get { return Vector2.zero; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float horizontalNormalizedPosition
        {
            get { return m_Position.x; }
            set { SetPosition(new Vector2(value, m_Position.y)); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_Position.y; }
            set { SetPosition(new Vector2(m_Position.x, value)); }
        }

        /// <summary>
        /// Only the stored value changes and the event fires; the content is not moved, unlike
        /// Unity, where setting a normalized position moves the content.
        /// </summary>
        void SetPosition(Vector2 position)
        {
            if (position.x == m_Position.x && position.y == m_Position.y)
                return;
            m_Position = position;
            m_OnValueChanged.Invoke(position);
        }
    }
}

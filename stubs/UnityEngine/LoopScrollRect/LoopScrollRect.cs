// Stands in for LoopScrollRect (the recycling scroll view, namespace UnityEngine.UI) in the old
// customised form that src/ derives from: a subclass fills each cell in OnShowScrollView. Nothing is
// laid out or dragged here, so a refill shows every index from its start to totalCount at once.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public int totalCount;

        protected int itemTypeStart = 0;
        protected int itemTypeEnd = 0;
        protected float threshold = 0f;
        protected int directionSign = 0;
        protected GridLayoutGroup m_GridLayout = null;

        RectTransform m_Content;
        readonly List<RectTransform> m_Cells = new List<RectTransform>();
        bool m_Vertical = true;
        Vector2 m_Position;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        // Held by the prefab under the scroll view; the cells are its children.
        public RectTransform content
        {
            // When no content is set, this stub makes a child named Content on first use; the real
            // view returns only the content assigned in the Inspector.
            get { return m_Content != null ? m_Content : (m_Content = UIChild.Make<RectTransform>(this, "Content")); }
        }

        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // No layout group gives a spacing here.
        protected float contentSpacing { get { return 0f; } }

        public Vector2 normalizedPosition { get { return m_Position; } }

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

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected virtual void OnShowScrollView(Transform go, int index) { }

        public void RefillCells(int offset = 0)
        {
            Fill(offset);
        }

        public void RefreshCells()
        {
            Fill(itemTypeStart);
        }

        public void ClearCells()
        {
            itemTypeStart = 0;
            itemTypeEnd = 0;
            totalCount = 0;
            while (m_Cells.Count > 0)
                RemoveCell(m_Cells.Count - 1);
        }

        /// <summary>
        /// Does nothing in this stub, since nothing is laid out; the real scroll view marks its
        /// layout for a rebuild here.
        /// </summary>
        public void SetDirty() { }

        protected float NewItemAtStart()
        {
            if (itemTypeStart <= 0)
                return 0f;
            itemTypeStart--;
            RectTransform cell = AddCell(true);
            OnShowScrollView(cell, itemTypeStart);
            return GetSize(cell);
        }

        protected float NewItemAtEnd()
        {
            if (itemTypeEnd >= totalCount)
                return 0f;
            RectTransform cell = AddCell(false);
            OnShowScrollView(cell, itemTypeEnd);
            itemTypeEnd++;
            return GetSize(cell);
        }

        protected float DeleteItemAtStart()
        {
            if (m_Cells.Count == 0)
                return 0f;
            float size = GetSize(m_Cells[0]);
            RemoveCell(0);
            itemTypeStart++;
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            if (m_Cells.Count == 0)
                return 0f;
            float size = GetSize(m_Cells[m_Cells.Count - 1]);
            RemoveCell(m_Cells.Count - 1);
            itemTypeEnd--;
            return size;
        }

        // Shows the indices from start to totalCount, one cell each, reusing the cells there are.
        void Fill(int start)
        {
            itemTypeStart = Mathf.Clamp(start, 0, Mathf.Max(totalCount, 0));
            int count = Mathf.Max(totalCount - itemTypeStart, 0);
            while (m_Cells.Count > count)
                RemoveCell(m_Cells.Count - 1);
            while (m_Cells.Count < count)
                AddCell(false);
            for (int i = 0; i < count; i++)
                OnShowScrollView(m_Cells[i], itemTypeStart + i);
            itemTypeEnd = itemTypeStart + count;
        }

        // A cell stands for the item prefab: a blank object that answers for the item's components.
        RectTransform AddCell(bool atStart)
        {
            RectTransform cell = UIChild.Make<RectTransform>(content, "Cell");
            if (atStart)
            {
                cell.SetAsFirstSibling();
                m_Cells.Insert(0, cell);
            }
            else
                m_Cells.Add(cell);
            return cell;
        }

        void RemoveCell(int index)
        {
            RectTransform cell = m_Cells[index];
            m_Cells.RemoveAt(index);
            cell.SetParent(null);
            Destroy(cell.gameObject);
        }

        /// <summary>
        /// This stub stores the position as given and fires onValueChanged at once; the real view
        /// moves the content and fires the event on a later update.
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

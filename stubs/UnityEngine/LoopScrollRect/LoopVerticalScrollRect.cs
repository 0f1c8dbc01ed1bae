// Stands in for LoopVerticalScrollRect (LoopScrollRect's vertical form, namespace UnityEngine.UI).
namespace UnityEngine.UI
{
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            float size = contentSpacing;
            if (m_GridLayout != null)
                size += m_GridLayout.cellSize.y;
            else
                size += LayoutUtility.GetPreferredHeight(item);
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0f, value);
        }

        protected override void Awake()
        {
            base.Awake();
            directionSign = -1;
        }

        // Every index is shown at refill, so there is nothing to add or trim as the view moves.
        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            return false;
        }
    }
}

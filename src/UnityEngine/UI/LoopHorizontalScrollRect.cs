/*
 * Horizontal form of LoopScrollRect. Each item's size is its grid cell width, or its preferred
 * width, plus spacing. UpdateItems adds an item at a side where the viewport extends past the
 * content, and removes one where the content extends past the viewport by more than threshold.
 */
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50)]
	[DisallowMultipleComponent]
	public class LoopHorizontalScrollRect : LoopScrollRect
	{
		protected override float GetSize(RectTransform item)
		{
			float size = contentSpacing;
			if (m_GridLayout != null)
			{
				size += m_GridLayout.cellSize.x;
			}
			else
			{
				size += LayoutUtility.GetPreferredWidth(item);
			}
			return size;
		}

		protected override float GetDimension(Vector2 vector)
		{
			return vector.x;
		}

		protected override Vector2 GetVector(float value)
		{
			// Content moves left as scroll offset grows, hence the negated x.
			return new Vector2(0f - value, 0f);
		}

		protected override void Awake()
		{
			base.Awake();
			directionSign = 1;
		}

		protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
		{
			bool result = false;
			if (viewBounds.max.x > contentBounds.max.x)
			{
				float size = NewItemAtEnd();
				if (size > 0f)
				{
					// Threshold grows to 1.1 times the largest added item (a 100-wide item gives
					// 110), so an item just added is not removed on the next pass.
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					result = true;
				}
			}
			else if (viewBounds.max.x < contentBounds.max.x - threshold)
			{
				float size = DeleteItemAtEnd();
				if (size > 0f)
				{
					result = true;
				}
			}
			if (viewBounds.min.x < contentBounds.min.x)
			{
				float size = NewItemAtStart();
				if (size > 0f)
				{
					if (threshold < size)
					{
						threshold = size * 1.1f;
					}
					result = true;
				}
			}
			else if (viewBounds.min.x > contentBounds.min.x + threshold)
			{
				float size = DeleteItemAtStart();
				if (size > 0f)
				{
					result = true;
				}
			}
			return result;
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Lays its children out one after another in a row or a column, keeping each child's margin.
	/// </summary>
	public abstract class HorizontalOrVerticalLayoutGroupExtended : LayoutGroup
	{
		[SerializeField]
		protected float m_Spacing = 0;

		/// <summary>
		/// Space between neighbouring children on the main axis.
		/// </summary>
		public float spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; SetDirty(); }
		}

		/// <summary>
		/// Sets the group's min, preferred and flexible size on the axis from its children.
		/// </summary>
		/// <param name="axis">0 for width, 1 for height.</param>
		/// <param name="isVertical">True when the children form a column.</param>
		protected void CalcAlongAxisExtended(int axis, bool isVertical)
		{
			float paddingSize = axis == 0 ? padding.horizontal : padding.vertical;
			// The main axis sums the children; the other axis takes the largest one.
			bool alongMain = (axis == 1) == isVertical;
			float totalMin = paddingSize, totalPreferred = paddingSize, totalFlexible = 0;

			foreach (RectTransform child in rectChildren)
			{
				RectOffset margin = LayoutUtilityExtended.GetMargin(child);
				float marginSize = axis == 0 ? margin.horizontal : margin.vertical;
				float min = LayoutUtility.GetMinSize(child, axis) + marginSize;
				float preferred = LayoutUtility.GetPreferredSize(child, axis) + marginSize;
				float flexible = LayoutUtility.GetFlexibleSize(child, axis);
				if (alongMain)
				{
					totalMin += min + spacing;
					totalPreferred += preferred + spacing;
					totalFlexible += flexible;
				}
				else
				{
					totalMin = Mathf.Max(totalMin, min + paddingSize);
					totalPreferred = Mathf.Max(totalPreferred, preferred + paddingSize);
					totalFlexible = Mathf.Max(totalFlexible, flexible);
				}
			}

			// Spacing goes only between children, not after the last one.
			if (alongMain && rectChildren.Count > 0)
			{
				totalMin -= spacing;
				totalPreferred -= spacing;
			}
			SetLayoutInputForAxis(totalMin, totalPreferred, totalFlexible, axis);
		}

		/// <summary>
		/// Places and sizes the children on the axis. Each child gets its preferred size.
		/// </summary>
		/// <param name="axis">0 for width, 1 for height.</param>
		/// <param name="isVertical">True when the children form a column.</param>
		protected void SetChildrenAlongAxisExtended(int axis, bool isVertical)
		{
			float paddingSize = axis == 0 ? padding.horizontal : padding.vertical;
			bool alongMain = (axis == 1) == isVertical;
			float pos = GetStartOffset(axis, GetTotalPreferredSize(axis) - paddingSize);

			foreach (RectTransform child in rectChildren)
			{
				RectOffset margin = LayoutUtilityExtended.GetMargin(child);
				// Leading is left or top, trailing right or bottom.
				float leading = axis == 0 ? margin.left : margin.top;
				float trailing = axis == 0 ? margin.right : margin.bottom;
				float size = LayoutUtility.GetPreferredSize(child, axis);
				if (alongMain)
				{
					SetChildAlongAxis(child, axis, pos + leading, size);
					pos += leading + size + trailing + spacing;
				}
				else
				{
					SetChildAlongAxis(child, axis, GetStartOffset(axis, leading + size + trailing) + leading, size);
				}
			}
		}
	}
}

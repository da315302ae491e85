namespace UnityEngine.UI
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
	[AddComponentMenu("Layout/Layout Element Extended", 140)]
	public class LayoutElementExtended : LayoutElement, ILayoutElementExtended
	{
		/// <summary>
		/// This starts as all-zero offsets.
		/// </summary>
		[SerializeField]
		private RectOffset m_Margin = new RectOffset();

		/// <summary>
		/// Margin info for the object.
		/// </summary>
		public virtual RectOffset margin 
		{ 
			get { return m_Margin;  }
			// SetDirty makes the layout recalculate with the new margin.
			set { m_Margin = value; SetDirty();  }
		}

		/// <summary>
		/// Called by the layout system.
		/// </summary>
		public override void CalculateLayoutInputHorizontal()
		{
		}

		/// <summary>
		/// Called by the layout system.
		/// </summary>
		public override void CalculateLayoutInputVertical()
		{
		}
	}
}

using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	/// <summary>
	/// Helper functions for calculating layout inputs.
	/// </summary>
	public static class LayoutUtilityExtended
	{
		/// <summary>
		/// Returns the summed margin of the enabled LayoutElementExtended components.
		/// </summary>
		/// <param name="rect">The rect to use.</param>
		/// <returns>The summed margin.</returns>
		public static RectOffset GetMargin(RectTransform rect)
		{
			// A fresh zero offset is used because the other overload adds into the object it is
			// given.
			return GetMargin(rect, new RectOffset(0, 0, 0, 0));
		}

		/// <summary>
		/// Returns the summed margin of the enabled LayoutElementExtended components, added to the given value.
		/// </summary>
		/// <param name="rect">The rect to use.</param>
		/// <param name="defaultValue">The margin the component margins are added to.</param>
		/// <returns>The summed margin.</returns>
		public static RectOffset GetMargin(RectTransform rect, RectOffset defaultValue)
		{
			// A null rect gives zero margin and ignores defaultValue.
			if (rect == null)
				return new RectOffset(0, 0, 0, 0);

			// The caller's object is changed in place and returned.
			RectOffset margin = defaultValue;
			var components = rect.GetComponents<LayoutElementExtended>();
			foreach (var layoutElementExtended in components)
			{
				// Disabled components add nothing.
				if (!layoutElementExtended.enabled)
					continue;

				RectOffset o = layoutElementExtended.margin;

				// Margins of several components sum. For example, left 5 and left 3 give 8.
				margin.top += o.top;
				margin.bottom += o.bottom;
				margin.left += o.left;
				margin.right += o.right;
			}

			return margin;
		}
	}
}

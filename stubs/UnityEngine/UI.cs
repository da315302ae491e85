// Stand-in for Unity's UI library (UnityEngine.UI): graphics, controls and the layout system.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	/// <summary>
	/// Neither Text nor Image implements ILayoutElement here, unlike Unity's, so LayoutUtility and
	/// layout groups get no size from their content.
	/// </summary>
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour { }

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Slider : Selectable
	{
		public float minValue = 0, maxValue = 1;
		[SerializeField]
		float m_Value;
		public float value
		{
			get { return m_Value; }
			// Setting value only clamps it, unlike Unity's Slider, which also fires
			// onValueChanged.
			set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	[System.Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal => left + right;
		public int vertical => top + bottom;
	}

	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}

	// Sizes a layout group gives its object; -1 leaves a size unset.
	public class LayoutElement : MonoBehaviour, ILayoutElement
	{
		[SerializeField] float m_MinWidth = -1, m_MinHeight = -1, m_PreferredWidth = -1, m_PreferredHeight = -1, m_FlexibleWidth = -1, m_FlexibleHeight = -1;
		[SerializeField] bool m_IgnoreLayout;
		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; SetDirty(); } }
		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; SetDirty(); } }
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; SetDirty(); } }
		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; SetDirty(); } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; SetDirty(); } }
		public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; SetDirty(); } }
		public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; SetDirty(); } }
		public virtual int layoutPriority => 1;
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		// The layout pass runs every frame, so nothing has to be marked.
		protected void SetDirty() { }
	}

	public static class LayoutUtility
	{
		public static float GetMinSize(RectTransform rect, int axis) =>
			Get(rect, axis == 0 ? e => e.minWidth : e => e.minHeight, 0);

		// Unset preferred sizes keep the rect's current size.
		public static float GetPreferredSize(RectTransform rect, int axis) => Mathf.Max(GetMinSize(rect, axis),
			Get(rect, axis == 0 ? e => e.preferredWidth : e => e.preferredHeight, rect.rect.size[axis]));

		public static float GetFlexibleSize(RectTransform rect, int axis) =>
			Get(rect, axis == 0 ? e => e.flexibleWidth : e => e.flexibleHeight, 0);

		// The largest set value (>= 0) among the enabled elements of the highest priority that set one.
		static float Get(RectTransform rect, System.Func<ILayoutElement, float> size, float fallback)
		{
			float best = fallback;
			int priority = int.MinValue;
			foreach (var e in rect.GetComponents<ILayoutElement>())
			{
				float v = size(e);
				if (e is Behaviour b && !b.enabled || v < 0 || e.layoutPriority < priority)
					continue;
				if (e.layoutPriority > priority || v > best)
					best = v;
				priority = e.layoutPriority;
			}
			return best;
		}
	}

	public abstract class LayoutGroup : MonoBehaviour, ILayoutElement
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment = TextAnchor.UpperLeft;
		Vector2 m_Min, m_Preferred, m_Flexible;
		protected List<RectTransform> rectChildren = new List<RectTransform>();
		protected RectTransform rectTransform => transform as RectTransform;

		public float minWidth => m_Min.x;
		public float preferredWidth => m_Preferred.x;
		public float flexibleWidth => m_Flexible.x;
		public float minHeight => m_Min.y;
		public float preferredHeight => m_Preferred.y;
		public float flexibleHeight => m_Flexible.y;
		public int layoutPriority => 0;

		// Collects the active children that take part in the layout.
		public virtual void CalculateLayoutInputHorizontal()
		{
			rectChildren.Clear();
			for (int i = 0; i < transform.childCount; i++)
			{
				var child = transform.GetChild(i) as RectTransform;
				if (child == null || !child.gameObject.activeInHierarchy)
					continue;
				bool ignore = false;
				foreach (var le in child.GetComponents<LayoutElement>())
					ignore |= le.enabled && le.ignoreLayout;
				if (!ignore)
					rectChildren.Add(child);
			}
		}

		public abstract void CalculateLayoutInputVertical();
		public abstract void SetLayoutHorizontal();
		public abstract void SetLayoutVertical();

		protected void SetLayoutInputForAxis(float min, float preferred, float flexible, int axis)
		{
			m_Min[axis] = min;
			m_Preferred[axis] = preferred;
			m_Flexible[axis] = flexible;
		}

		protected float GetTotalMinSize(int axis) => m_Min[axis];
		protected float GetTotalPreferredSize(int axis) => m_Preferred[axis];
		protected float GetTotalFlexibleSize(int axis) => m_Flexible[axis];

		// Distance from the leading edge where content of the given size starts: the leading padding
		// plus the share of the free space that childAlignment puts before it.
		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float free = rectTransform.rect.size[axis] - requiredSpaceWithoutPadding - (axis == 0 ? padding.horizontal : padding.vertical);
			float align = (axis == 0 ? (int)childAlignment % 3 : (int)childAlignment / 3) * 0.5f;
			return (axis == 0 ? padding.left : padding.top) + free * align;
		}

		// pos runs from this rect's left edge rightwards (axis 0) or from its top edge downwards (axis 1).
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			Vector2 s = rect.sizeDelta;
			s[axis] = size;
			rect.sizeDelta = s;
			Rect r = rectTransform.rect;
			Vector2 p = rect.anchoredPosition;
			p[axis] = axis == 0 ? r.xMin + pos + size * rect.pivot.x : r.yMax - pos - size * (1 - rect.pivot.y);
			rect.anchoredPosition = p;
		}

		// The layout pass runs every frame, so nothing has to be marked.
		protected void SetDirty() { }

		// Sizes are gathered from the deepest groups up, positions set from the outermost down.
		internal static void LayoutPass()
		{
			var groups = new List<LayoutGroup>();
			foreach (var g in FindObjectsOfType<LayoutGroup>())
				if (g.enabled && g.rectTransform != null)
					groups.Add(g);
			groups.Sort((a, b) => Depth(b) - Depth(a));
			foreach (var g in groups)
				g.CalculateLayoutInputHorizontal();
			for (int i = groups.Count - 1; i >= 0; i--)
				groups[i].SetLayoutHorizontal();
			foreach (var g in groups)
				g.CalculateLayoutInputVertical();
			for (int i = groups.Count - 1; i >= 0; i--)
				groups[i].SetLayoutVertical();
		}

		static int Depth(Component c)
		{
			int d = 0;
			for (Transform t = c.transform; t != null; t = t.parent)
				d++;
			return d;
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>
	/// A layout element that also keeps empty space around itself.
	/// </summary>
	public interface ILayoutElementExtended : ILayoutElement
	{
		/// <summary>
		/// Space kept free on each side of the element.
		/// </summary>
		RectOffset margin { get; set; }
	}
}

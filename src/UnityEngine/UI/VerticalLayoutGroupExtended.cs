/*
 * A vertical layout group that sends layout calculation and child placement on both axes through
 * the base class's Extended helpers, passing true as their flag. The horizontal input pass runs
 * the base calculation first.
 */
namespace UnityEngine.UI
{
	[AddComponentMenu("Layout/Vertical Layout Group Extended", 151)]
	public class VerticalLayoutGroupExtended : HorizontalOrVerticalLayoutGroupExtended
	{
		public override void CalculateLayoutInputHorizontal()
		{
			base.CalculateLayoutInputHorizontal();
			CalcAlongAxisExtended(0, true);
		}

		public override void CalculateLayoutInputVertical()
		{
			CalcAlongAxisExtended(1, true);
		}

		public override void SetLayoutHorizontal()
		{
			SetChildrenAlongAxisExtended(0, true);
		}

		public override void SetLayoutVertical()
		{
			SetChildrenAlongAxisExtended(1, true);
		}
	}
}

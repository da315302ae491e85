/*
 * A horizontal layout group that sends layout calculation and child placement on both axes through
 * the base class's Extended helpers, passing false as their flag. The horizontal input pass runs
 * the base calculation first.
 */
namespace UnityEngine.UI
{
	[AddComponentMenu("Layout/Horizontal Layout Group Extended", 150)]
	public class HorizontalLayoutGroupExtended : HorizontalOrVerticalLayoutGroupExtended
	{
		public override void CalculateLayoutInputHorizontal()
		{
			base.CalculateLayoutInputHorizontal();
			CalcAlongAxisExtended(0, false);
		}

		public override void CalculateLayoutInputVertical()
		{
			CalcAlongAxisExtended(1, false);
		}

		public override void SetLayoutHorizontal()
		{
			SetChildrenAlongAxisExtended(0, false);
		}

		public override void SetLayoutVertical()
		{
			SetChildrenAlongAxisExtended(1, false);
		}
	}
}

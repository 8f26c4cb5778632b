using Prism.Regions;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Region adapter of a TabControl: each view is a tab, the selected tab is the active view
	/// (as for any Selector, in the order the views were added).
	/// </summary>
	public class TabControlRegionAdapter : NoSortSelectorRegionAdapter
	{
		public TabControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
			: base(regionBehaviorFactory)
		{
		}
	}
}

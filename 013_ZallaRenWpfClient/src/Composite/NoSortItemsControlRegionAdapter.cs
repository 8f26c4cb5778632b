using System.Windows.Controls;
using Prism.Regions;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Shows every view of the region in an ItemsControl, in the order the views were added (no
	/// sorting by sort hints); all views are active.
	/// </summary>
	public class NoSortItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
	{
		public NoSortItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
			: base(regionBehaviorFactory)
		{
		}

		protected override void Adapt(IRegion region, ItemsControl regionTarget)
		{
			if (regionTarget.Items.Count > 0)
				throw new InvalidOperationException("The ItemsControl of a region must be empty: its items are the region's views.");

			regionTarget.ItemsSource = region.Views;
		}

		protected override IRegion CreateRegion() => new AllActiveRegion();
	}
}

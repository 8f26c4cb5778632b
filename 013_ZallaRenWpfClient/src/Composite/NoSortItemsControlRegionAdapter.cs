using System.Windows.Controls;
using Prism.Regions;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Shows every view of the region in an ItemsControl, in the order the views were added (no
	/// sorting by sort hints); all views are active. Items declared in the control's markup
	/// become the region's first views.
	/// </summary>
	public class NoSortItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
	{
		public NoSortItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
			: base(regionBehaviorFactory)
		{
		}

		protected override void Adapt(IRegion region, ItemsControl regionTarget)
		{
			if (regionTarget.ItemsSource != null)
				throw new InvalidOperationException("The ItemsControl of a region must not be bound: its items are the region's views.");

			foreach (var item in regionTarget.Items.Cast<object>().ToList())
				region.Add(item);
			regionTarget.Items.Clear();
			regionTarget.ItemsSource = region.Views;
		}

		protected override IRegion CreateRegion() => new AllActiveRegion();
	}
}

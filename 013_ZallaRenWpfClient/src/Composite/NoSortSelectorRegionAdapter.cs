using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Prism.Regions;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Shows the views of the region in a Selector (a tab control, a list), in the order they were
	/// added; the selected item is the region's active view, and the first view added is selected.
	/// Items declared in the control's markup become the region's first views.
	/// </summary>
	public class NoSortSelectorRegionAdapter : RegionAdapterBase<Selector>
	{
		public NoSortSelectorRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
			: base(regionBehaviorFactory)
		{
		}

		protected override void Adapt(IRegion region, Selector regionTarget)
		{
			if (regionTarget.ItemsSource != null)
				throw new InvalidOperationException("The Selector of a region must not be bound: its items are the region's views.");

			foreach (var item in regionTarget.Items.Cast<object>().ToList())
				region.Add(item);
			regionTarget.Items.Clear();
			regionTarget.ItemsSource = region.Views;

			// The selection follows the active view, and the active view follows the selection.
			region.ActiveViews.CollectionChanged += (_, _) =>
			{
				var active = region.ActiveViews.FirstOrDefault();
				if (!ReferenceEquals(regionTarget.SelectedItem, active))
					regionTarget.SelectedItem = active;
			};
			regionTarget.SelectionChanged += (_, e) =>
			{
				// Only the selector's own items: the selection changes of controls inside a view
				// bubble up to here too.
				if (!ReferenceEquals(e.OriginalSource, regionTarget))
					return;

				var selected = regionTarget.SelectedItem;
				if (selected != null && region.Views.Contains(selected))
					region.Activate(selected);
				else
				{
					foreach (var removed in e.RemovedItems)
					{
						if (region.ActiveViews.Contains(removed))
							region.Deactivate(removed);
					}
				}
			};
			region.Views.CollectionChanged += (_, e) =>
			{
				if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
					region.Activate(e.NewItems![0]!);
			};

			var first = region.Views.FirstOrDefault();
			if (first != null && !region.ActiveViews.Any())
				region.Activate(first);
			regionTarget.SelectedItem = region.ActiveViews.FirstOrDefault();
		}

		protected override IRegion CreateRegion() => new SingleActiveRegion();
	}
}

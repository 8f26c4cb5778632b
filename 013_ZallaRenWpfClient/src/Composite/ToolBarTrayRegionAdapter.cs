using System.Collections.Specialized;
using System.Windows.Controls;
using Prism.Regions;

namespace ZallaRen.WpfClient.Composite
{
	/// <summary>
	/// Puts the views of the region, tool bars, into a ToolBarTray, in the order they were added;
	/// all are active.
	/// </summary>
	public class ToolBarTrayRegionAdapter : RegionAdapterBase<ToolBarTray>
	{
		public ToolBarTrayRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
			: base(regionBehaviorFactory)
		{
		}

		protected override void Adapt(IRegion region, ToolBarTray regionTarget)
		{
			foreach (ToolBar toolBar in region.Views)
				regionTarget.ToolBars.Add(toolBar);

			region.Views.CollectionChanged += (_, e) =>
			{
				if (e.Action == NotifyCollectionChangedAction.Reset)
				{
					regionTarget.ToolBars.Clear();
					foreach (ToolBar toolBar in region.Views)
						regionTarget.ToolBars.Add(toolBar);
					return;
				}

				foreach (ToolBar toolBar in e.OldItems ?? Array.Empty<object>())
					regionTarget.ToolBars.Remove(toolBar);
				foreach (ToolBar toolBar in e.NewItems ?? Array.Empty<object>())
					regionTarget.ToolBars.Add(toolBar);
			};
		}

		protected override IRegion CreateRegion() => new AllActiveRegion();
	}
}

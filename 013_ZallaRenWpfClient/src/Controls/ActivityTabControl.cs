using System.Windows.Controls;
using Prism.Regions;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The tab control of the main window's activities: it is the region "ActivityRegion", in which
	/// the activity modules add their views and the activity manager activates the current one.
	/// </summary>
	public class ActivityTabControl : TabControl
	{
		public const string ActivityRegionName = "ActivityRegion";

		public ActivityTabControl()
		{
			RegionManager.SetRegionName(this, ActivityRegionName);
		}
	}
}

using System.Windows.Controls;
using Prism.Regions;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The tab control of an activity's document list: it is the region "DocumentRegion", in which
	/// the document controller adds a view per document and activates the active document's view.
	/// </summary>
	public class DocumentTabControl : TabControl
	{
		public const string DocumentRegionName = "DocumentRegion";

		public DocumentTabControl()
		{
			RegionManager.SetRegionName(this, DocumentRegionName);
		}
	}
}

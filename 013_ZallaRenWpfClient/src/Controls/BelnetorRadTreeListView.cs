using Telerik.Windows.Controls;

namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The tree list view of the application's views (the start page, the list picker): the
	/// Telerik tree list with the application's defaults.
	/// </summary>
	public class BelnetorRadTreeListView : RadTreeListView
	{
	}
}

/*
 * Modes the entity browser can run in; Browse is the zero default.
 */
namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public enum BrowseMode {
		Browse,
		TimeSeries,
		Search,
		SelectSimpleSeries,
		BrowseWithJustOneInstance,
		BrowseAndSelect
	}
}

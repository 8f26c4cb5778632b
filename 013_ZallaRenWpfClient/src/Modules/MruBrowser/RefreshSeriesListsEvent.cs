using Prism.Events;

namespace ZallaRen.WpfClient.Modules.MruBrowser
{
	/// <summary>
	/// Published when the shown lists of series are to be loaded again.
	/// </summary>
	public class RefreshSeriesListsEvent : PubSubEvent
	{
	}
}

using Prism.Events;

namespace ZallaRen.WpfClient.Modules.MruBrowser
{
	/// <summary>
	/// Published when the list of recent series is about to be shown, so that its rows are loaded.
	/// </summary>
	public class ForceRecentExpressionInitializeEvent : PubSubEvent
	{
	}
}

using System.Collections.Generic;

using Prism.Events;

namespace ZallaRen.WpfClient.Modules.MruBrowser
{
	/// <summary>
	/// Published with the names of the series and expressions to take out of the recent expressions.
	/// </summary>
	public class DeleteRecentExpressionsEvent : PubSubEvent<IEnumerable<string>>
	{
	}
}

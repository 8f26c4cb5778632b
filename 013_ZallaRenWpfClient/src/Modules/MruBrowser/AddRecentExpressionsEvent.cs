using System.Collections.Generic;

using Prism.Events;

namespace ZallaRen.WpfClient.Modules.MruBrowser
{
	/// <summary>
	/// Published with the names of the series and expressions just used, so that they are added
	/// to the recent expressions.
	/// </summary>
	public class AddRecentExpressionsEvent : PubSubEvent<IEnumerable<string>>
	{
	}
}

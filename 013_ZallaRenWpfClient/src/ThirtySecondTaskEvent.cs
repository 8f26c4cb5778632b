using Prism.Events;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// A Prism event with no payload, published by the BackgroundTaskService every thirty seconds. Publish() takes
	/// no argument and subscribers receive nothing.
	/// </summary>
	public class ThirtySecondTaskEvent : PubSubEvent
	{
	}
}

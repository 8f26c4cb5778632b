using Prism.Events;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// A Prism event with no payload, published by the BackgroundTaskService every five minutes. Publish() takes
	/// no argument and subscribers receive nothing.
	/// </summary>
	public class FiveMinuteTaskEvent : PubSubEvent
	{
	}
}

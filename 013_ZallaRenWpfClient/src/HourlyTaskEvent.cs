using Prism.Events;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// A Prism event with no payload, published by the BackgroundTaskService once an hour. Publish() takes no
	/// argument and subscribers receive nothing.
	/// </summary>
	public class HourlyTaskEvent : PubSubEvent
	{
	}
}

/*
 * Prism pub/sub event with no payload; subscribers get a bare notification.
 */
using Prism.Events;

namespace ZallaRen.WpfClient
{
	public class DailyTaskEvent : PubSubEvent
	{
	}
}

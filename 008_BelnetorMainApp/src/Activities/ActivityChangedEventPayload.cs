/*
 * A Prism pub/sub event that announces an activity switch. Its payload carries the new activity as
 * a read-only property set at construction.
 */
using ZallaRen.WpfClient.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Activities
{
    public sealed class ActivityChangedEvent : PubSubEvent<ActivityChangedEventPayload> { }

    public sealed class ActivityChangedEventPayload
    {
        public ActivityChangedEventPayload(IActivity newActivity)
        {
            NewActivity = newActivity;
        }

        public IActivity NewActivity { get; }
    }
}

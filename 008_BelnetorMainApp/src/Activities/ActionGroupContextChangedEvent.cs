using Prism.Events;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// Published through Prism's event aggregator when the context that the action groups are
    /// offered in changes; the activity manager publishes it with the name of the new current
    /// activity.
    /// </summary>
    public sealed class ActionGroupContextChangedEvent : PubSubEvent<ActionGroupContextChangedPayload> { }

    public sealed class ActionGroupContextChangedPayload
    {
        public ActionGroupContextChangedPayload(string context)
        {
            Context = context;
        }

        /// <summary>
        /// The name of the context (the current activity).
        /// </summary>
        public string Context { get; }
    }
}

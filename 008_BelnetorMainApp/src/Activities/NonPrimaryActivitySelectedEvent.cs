/*
 * Prism pub-sub event whose subscribers receive a payload of type object.
 */
using Prism.Events;


namespace Belnetor.MainApp.Activities;

public sealed class NonPrimaryActivitySelectedEvent : PubSubEvent<object>
{
}

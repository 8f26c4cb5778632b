using Prism.Events;

namespace Belnetor.MainApp.Activities;

// Problem? We just want a notification that the view is ready. Any other arguments (like the actual view instance
// that triggered this notification) are not really needed
public sealed class VisibleNonPrimaryActivityInitializedEvent : PubSubEvent<object>
{
}

/*
 * Prism pub-sub event whose subscribers receive an OpenTemplateData payload; it adds no members.
 */
using Prism.Events;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public sealed class OpenTemplateEvent : PubSubEvent<OpenTemplateData>
    { }
}

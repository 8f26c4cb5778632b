using ZallaRen.PublishDocument;
using Prism.Events;

namespace Belnetor.MainApp.Modules.PublishWebActivity
{
    /// <summary>
    /// A document that the user confirmed in the publish dialog opened from a chart; the publish web
    /// activity publishes it.
    /// </summary>
    public sealed class PublishDocumentEvent : PubSubEvent<PublishDocumentPayload>
    {
    }

    public sealed record PublishDocumentPayload(IPublishableDocument Document);
}

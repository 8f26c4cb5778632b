using ZallaRen.WpfClient.Documents;
using Prism.Events;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// Published through Prism's event aggregator when a file document was saved under its path
    /// again or closed while others still hold it: its holders detach from it and load it again.
    /// </summary>
    public sealed class DetachAndReloadDocumentEvent : PubSubEvent<IFileDocument> { }
}

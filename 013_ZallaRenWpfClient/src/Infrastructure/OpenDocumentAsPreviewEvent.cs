using Prism.Events;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Infrastructure;

/// <summary>
/// Published with the path of a document to open as a preview (from the start page); the
/// document activity that opens such documents subscribes.
/// </summary>
public class OpenDocumentAsPreviewEvent : PubSubEvent<Mri>
{
}

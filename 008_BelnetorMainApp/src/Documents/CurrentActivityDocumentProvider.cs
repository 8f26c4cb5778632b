/*
 * Exposes the document of the currently active activity as an XDocument. Both members rely on
 * TryGetDocument, which succeeds only when the current activity is a document activity whose
 * active document is a file document. GetXDocument writes that document into memory through Store
 * and parses the bytes back as XML.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Belnetor.MainApp.Activities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using JetBrains.Annotations;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Gets the active document from the currently active activity.
/// </summary>
[UsedImplicitly]
public sealed class CurrentActivityDocumentProvider : IActiveDocumentProvider
{
    private readonly IActivityManager m_activityManager;

    public CurrentActivityDocumentProvider(IActivityManager activityManager)
    {
        m_activityManager = activityManager;       
    }

    public bool HasActiveDocument => TryGetDocument(out _);

    async Task<XDocument?> IActiveDocumentProvider.GetXDocument(bool embedInHouseSeries)
    {
        if (!TryGetDocument(out var document))
        {
            return null;
        }

        using var stream = new MemoryStream();
        await document.Store(stream, false, true, embedInHouseSeries).ConfigureAwait(false);
        // Writing advances the stream's position, so without rewinding the reader would start
        // after the written data.
        stream.Position = 0;
        using var xmlReader = XmlReader.Create(stream);
        return XDocument.Load(xmlReader);
    }

    private bool TryGetDocument(out IFileDocument? document)
    {
        if (m_activityManager.Current is IDocumentActivity documentActivity && documentActivity.ActiveDocument is IFileDocument fileDocument)
        {
            document = fileDocument;
            return true;
        }

        document = null;
        return false;
    }
}

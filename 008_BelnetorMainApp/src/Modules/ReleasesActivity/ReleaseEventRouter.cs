/*
 * Routes OpenMriEvent paths, picking the target by file extension: ".mbnd" paths open as documents
 * with an empty Guid, and ".mbndw" paths open in the "watchlist" activity. The subscription is
 * made in the constructor, so routing starts only once the router is resolved.
 */
using System;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using Prism.Events;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.ReleasesActivity;

public sealed class ReleaseEventRouter
{
    private readonly IActivityManager m_activityManager;
    private readonly IDocumentManager m_documentManager;

    public ReleaseEventRouter(IActivityManager activityManager, IDocumentManager documentManager, IEventAggregator eventAggregator)
    {
        m_activityManager = activityManager;
        m_documentManager = documentManager;
        eventAggregator.GetEvent<OpenMriEvent>().Subscribe(HandleOpenMri);
    }
    private void HandleOpenMri(Mri path)
    {
        switch (path.FileExtension)
        {
            case ".mbnd":
                m_documentManager.OpenDocument(path, Guid.Empty);
                break;
            case ".mbndw":
                m_activityManager.Open(new[] { path }, "watchlist");
                break;
            default:
                // The string switch is case-sensitive, so ".MBND" or any other extension throws
                // from inside the event handler.
                throw new InvalidOperationException(FormattableString.Invariant($"Invalid path: {path}"));
        }
    }
}

/*
 * Provides the watchlist XML namespace and two stateless helpers. One decides whether an item
 * should show an alert from its oldest update time. The other works out a watchlist document's
 * state and full path. It matches the client path's host to exactly one storage definition and
 * then picks between the client and server paths.
 */
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;
using System;
using System.Linq;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Watchlist;

public static class WatchlistUtilities
{
    public static readonly XNamespace XmlNamespace =
        "http://schemas.example/2018/watchlist";

    public static bool CalculateIsItemAlerted(
        int? dayInterval,
        IClock clock,
        DateTimeOffset? oldestUpdate,
        bool alertOnUpdated)
    {
        // True only when alerts are on, both values are present and the oldest update is no more
        // than dayInterval days old. With dayInterval 7, an update 3.5 days ago gives true and one
        // 8 days ago gives false.
        return alertOnUpdated &&
               dayInterval != null &&
               oldestUpdate != null &&
               (clock.Now -
                    oldestUpdate)
               .Value.TotalDays <= dayInterval;
    }

    public static (
        WatchlistItemDocumentState DocumentState,
        Mri DocumentPath)
        EvaluateDocumentState(
            IProviderConfiguration providerConfiguration,
            string? serverDocumentPath,
            string clientDocumentPath)
    {
        var host = providerConfiguration.HostFromRelativePath(
            clientDocumentPath);

        // Without a host no definition can be matched, so this fails at once with the client path
        // in the message.
        if (host == null)
            throw new InvalidOperationException(
                "Could not find host from client path: " +
                clientDocumentPath);

        // Exactly one definition in the North group may share the host; none or several both
        // throw, and the message says when several matched.
        var definition = providerConfiguration
            .ListDefinitions(StorageGroup.North)
            .Where(x => x.Path.Host == host)
            .SingleIfOnlyOneOrDefault(
                out bool moreThanOne) ??
                         throw new InvalidOperationException(
                             "Could not find find definition from '" +
                             host + "'." +
                             (moreThanOne
                                 ? " Found more than one match."
                                 : string.Empty));

        WatchlistItemDocumentState documentState;
        string documentPath;
        // Without AlwaysShowSeriesRelations the server path is ignored and the client path is used
        // as Ok. Otherwise an empty server path means Deleted and one containing "-Waste.Bin"
        // means Recycled, both keeping the client path. Any other server path is Ok and replaces
        // the client path.
        if (!definition.AlwaysShowSeriesRelations)
        {
            documentState = WatchlistItemDocumentState.Ok;
            documentPath = clientDocumentPath;
        }
        else if (string.IsNullOrEmpty(serverDocumentPath))
        {
            documentState = WatchlistItemDocumentState.Deleted;
            documentPath = clientDocumentPath;
        }
        else if (serverDocumentPath.Contains("-Waste.Bin"))
        {
            documentState = WatchlistItemDocumentState.Recycled;
            documentPath = clientDocumentPath;
        }
        else
        {
            documentState = WatchlistItemDocumentState.Ok;
            documentPath = serverDocumentPath;
        }

        // The chosen path is escaped and appended to the matched host to form the returned
        // address.
        var path = new Mri(
            $"quanovel://{host}" +
            Mri.EscapePath(documentPath));

        return (documentState, path);
    }
}

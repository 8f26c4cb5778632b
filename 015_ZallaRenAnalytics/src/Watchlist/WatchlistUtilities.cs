/*
 * Provides static helpers for watchlist items. CalculateIsItemAlerted decides whether an item
 * counts as alerted from its oldest data update and a day window. EvaluateDocumentState finds the
 * file-storage definition for a document's host, decides whether the document is fine, deleted or
 * recycled, and builds the Mri that points to it.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.FileStorage.Remote;

namespace ZallaRen.Analytics.Watchlist
{
    public static class WatchlistUtilities
    {
        public static readonly XNamespace XmlNamespace = "http://schemas.garderen.eu/2018/watchlist";

        public static bool CalculateIsItemAlerted(int? dayInterval, IClock clock, DateTimeOffset? oldestUpdate, bool alertOnUpdated)
        {
            // Every condition must hold. For example, with dayInterval 7 and an oldest update 3
            // days ago, 3 <= 7 gives true, while an update 8 days ago gives false.
            return alertOnUpdated
                   && dayInterval.HasValue
                   && oldestUpdate.HasValue
                   && (clock.Now - oldestUpdate).Value.TotalDays <= dayInterval;
        }

        public static (WatchlistItemDocumentState, Mri) EvaluateDocumentState(IProviderConfiguration providerConfiguration, string serverDocumentPath, string clientDocumentPath)
        {
            string host = providerConfiguration.HostFromRelativePath(clientDocumentPath);
            if (host == null)
            {
                throw new InvalidOperationException("Could not find host from client path: " + clientDocumentPath);
            }

            // Only a single matching definition is used. Finding none, or more than one as
            // reported by foundMoreThanOne, leads to the exception below.
            DirectoryDefinition definition = providerConfiguration.ListDefinitions(StorageGroup.File)
                .Where(x => x.Path.Host == host)
                .SingleIfOnlyOneOrDefault(out bool foundMoreThanOne);

            if (definition == null)
            {
                throw new InvalidOperationException("Could not find find definition from '" + host + "'." + (foundMoreThanOne ? " Found more than one match." : string.Empty));
            }

            WatchlistItemDocumentState state;
            string fixedDocumentPath;
            // When AlwaysShowSeriesRelations is false, the server path is ignored and the client
            // path is always treated as Ok.
            if (definition.AlwaysShowSeriesRelations == false)
            {
                state = WatchlistItemDocumentState.Ok;
                fixedDocumentPath = clientDocumentPath;
            }
            else if (string.IsNullOrEmpty(serverDocumentPath))
            {
                state = WatchlistItemDocumentState.Deleted;
                fixedDocumentPath = clientDocumentPath;
            }
            else if (serverDocumentPath.Contains("-Waste.Bin"))
            {
                state = WatchlistItemDocumentState.Recycled;
                fixedDocumentPath = clientDocumentPath;
            }
            else
            {
                state = WatchlistItemDocumentState.Ok;
                fixedDocumentPath = serverDocumentPath;
            }

            // The path is escaped before it is added to the host, so characters that are not valid
            // in an Mri are encoded.
            string mriString = "quanovel://" + host + Mri.EscapePath(fixedDocumentPath);
            return (state, new Mri(mriString));
        }
    }
}

/*
 * Connects a series list's channels to the contents of the document lists they reference. It asks
 * the provider for source information on every known list, fills in missing identifiers on the
 * embedded list downloads, and turns each identified download into a download result. Each
 * distinct channel Data or Denominator reference that points at a list is then given list item
 * references, taken from the downloaded or looked-up list or from the embedded copy, or else given
 * an error message. Identifiers are written back onto `properties.ListDownloads` before the
 * download results are built, because only identified downloads produce a result. The channel
 * references and `result.UsedEmbeddedLists` are changed in place, and the download results are
 * returned.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Logging;
using FormulaLanguage;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using static ZallaRen.AnalyticsProperties.Calculate.InputReference;

namespace ZallaRen.Analytics.Analyses.SeriesList;

public partial class RelativeReferenceHelper : IResolveRelativeReferences
{
    /// <summary>
    /// Download the document lists.
    /// </summary>
    /// <param name="properties">Properties.</param>
    /// <returns>Document lists.</returns>
    private async Task<List<DownloadResult<IListProperties>>> DownloadDocumentListsAsync(
        Dictionary<string, ListPropertiesBase> listLookup,
        CalculationResult result,
        SeriesListProperties properties,
        IFunctionProvider functionProvider,
        Dictionary<string, FormulaDocumentVariable> variableLookup,
        List<InputChannel> channels,
        IEnumerable<string> variableLists,
        CalculationContext calculationContext,
        CancellationToken cancellationToken)
    {
        // Each request uses the list's `Identifier`, or its converted `ActualIdentifier` when that
        // is null. The replies are keyed by identifier, so two replies with the same identifier
        // make `ToDictionary` throw.
        var listSourceIds = (await m_listSourceIdHelper.GetProviderSourceIds(
            listLookup.Values.Cast<IListPropertiesBase>().Select(lp =>
                new ProviderSourceIdRequest(lp.Identifier ?? lp.ActualIdentifier.ConvertAllToString(), lp.Source)).ToList(), functionProvider, cancellationToken).ConfigureAwait(false))
            .ToDictionary(x => x.Identifier);

        // The identifiers of all embedded downloads are resolved at the same time. Each one yields
        // a pair of identifier and list.
        var localLists = await Task.WhenAll(properties.ListDownloads.Select(async list =>
        {
            // For `.mbsf` sources this gives the default pair, with both parts null. The later
            // filters on `Item1` and `Item2` then drop these sources.
            if (list.Source.FileExtension == ".mbsf")
            {
                return default((string, MyListProperties));
            }
            else if (!String.IsNullOrEmpty(list.Identifier))
            {
                return ValueTuple.Create(list.Identifier, list);
            }
            else
            {
                // A download with no identifier gets one from its source path through the
                // translator.
                return ValueTuple.Create(await m_myListTranslator.GetIdentifierFromPath(list.Source).ConfigureAwait(false), list);
            }
        })).ConfigureAwait(false);

        // `Distinct` removes repeated pairs, so one list listed twice under one identifier is
        // fine. Two different lists that share an identifier still make `ToDictionary` throw.
        var idToEmbeddedList = localLists.Where(x => x.Item1 != null).Distinct().ToDictionary(x => x.Item1, x => x.Item2);


        // As the list identifiers in the descriptions were missing we need to translate them all anew
        var lookup3 = localLists.Where(x => x.Item2 != null).ToDictionary(x => x.Item2, x => x.Item1);
        // The resolved identifier is written back onto each download found in the lookup. `.mbsf`
        // downloads are skipped because their pair has no list.
        foreach (var list in properties.ListDownloads)
        {
            if (lookup3.TryGetValue(list, out var r))
            {
                list.Identifier = r;
            }
        }

        // Only downloads that have an identifier by this point become download results.
        var linkedListDocuments = properties.ListDownloads
            .Where(l => !String.IsNullOrEmpty(l.Identifier))
            .Select(
                l =>
                {
                    // A list the provider did not report gives `ds` as null. Its result then
                    // carries the "List Not Found" error and default values.
                    var ds = listSourceIds.TryGetValue(l.Identifier, out var dpsr) ? dpsr : null;

                    // A data series identifier is passed only when the series is not deleted and
                    // its status is `Final`. A deleted series gets the error message as well.
                    return new DownloadResult<IListProperties>(
                    l.Identifier,
                    l,
                    ds?.SeriesIsNotDeleted == true && ds.Status == ListStatus.Final ? ds as DataSeriesIdentifier : null,
                    ds?.SeriesIsNotDeleted == true ? null : "List Not Found",
                    ds?.IndexPeriodicity ?? default,
                    ds?.GetLatestEligibleHistoryRevision() ?? default,
                    ds?.Status ?? default,
                    ds?.IsPublished ?? default,
                    ds?.looseAncestorData?.Revision,
                    ds?.looseAncestorData?.Status,
                    ds?.looseAncestorData?.IsPublished ?? false,
                    ds?.SourceId ?? default);
                })
            .ToList();


        // Results are split by whether they carry an error. Both lookups are keyed by the request
        // identifier and are used below when resolving list references.
        var inHouseListErrorLookup = linkedListDocuments.Where(x => x.ErrorMessage != null).ToDictionary(x => x.DownloadRequest.Identifier, x => new DownloadException(x.ErrorMessage));
        var inHouseListLookup = linkedListDocuments.Where(x => x.ErrorMessage == null).ToDictionary(x => x.DownloadRequest.Identifier, x => x.DownloadRequest);

        // Each channel is paired with whichever of its Data and Denominator references are not
        // null. The pairs are grouped by reference, so a reference shared by several channels is
        // resolved once.
        var channelsReferencingList = from channel in channels
                                      from er in new[] { channel.Data, channel.Denominator }.Where(x => x != null)
                                      group (er, channel) by er;
        var groups = channelsReferencingList.Select(
            g =>
            {
                var entityReference = g.Key;

                // An item that carries an error becomes a reference with an empty identifier and
                // the item's error as `AnnounceError`. Any other item becomes a reference at the
                // group reference's revision, with one nested reference for each macro argument.
                EntityReference ToEntityReference(IListProperties list, IListChannelProperties item)
                {
                    if (item.ErrorMessage != null)
                    {
                        return new EntityReference(g.Key.Context, new ItemIdentifier(string.Empty, null), item, false, null)
                        {
                            AnnounceError = item.ErrorMessage
                        };
                    }

                    return new EntityReference(
                        g.Key.Context,
                        item.ActualIdentifier.FromContext(entityReference.Identifier.Revision, null),
                        item,
                        false,
                        item.MacroArguments.Select(
                            m => new EntityReference(
                                g.Key.Context,
                                m,
                                false,
                                true,
                                null))
                        .ToArray())
                    {
                        List = list
                    };
                }

                // At the start, each channel in the group is paired only with the group reference
                // itself.
                var references = g.Select(p => (p.Item2, entityReference)).ToList();

                // Only references marked as lists get list item references. Other references keep
                // only the pairing above.
                if (entityReference.IsList)
                {
                    inHouseListLookup.TryGetValue(entityReference.Identifier.Name, out var inHouseList);
                    // maybe its a non-inhouse list?
                    listLookup.TryGetValue(entityReference.Identifier.Name, out var list2);
                    var list = inHouseList ?? list2;
                    if (list != null)
                    {
                        // The embedded copy is used only when the provider's source id differs
                        // from the embedded list's. For example, an embedded `SourceId` of 5
                        // against a provider value of 7 picks the embedded copy, while 5 against 5
                        // keeps `list`.
                        var s = idToEmbeddedList.TryGetValue(entityReference.Identifier.Name, out var embeddedList) && listSourceIds.TryGetValue(entityReference.Identifier.Name, out var dpsr) && dpsr.SourceId != embeddedList.SourceId;
                        if (s)
                        {
                            entityReference.List = embeddedList;
                            entityReference.ListReferences = embeddedList.ListItems
                                .Select(c => ToEntityReference(embeddedList, c))
                                .ToList();

                            // Every item reference is paired with every channel in the group. With
                            // two channels and three items, this adds six pairs.
                            references = references.Concat(g.SelectMany(p => entityReference.ListReferences.Select(item => (p.Item2, item)))).ToList();

                            result.UsedEmbeddedLists.Add(embeddedList);
                        }
                        else
                        {
                            entityReference.List = list;
                            // `NameError` is read only from the `listLookup` entry. The error is
                            // set before the checks below, so it leaves the reference with no
                            // items.
                            if (list2?.NameError is { } ne)
                            {
                                entityReference.AnnounceError = $"{entityReference.Identifier} : Error in document list: {ne}";
                            }

                            // `.mbsf` lists are rejected here, and this message replaces any name
                            // error.
                            if (list is ListProperties listProperties && listProperties.Source?.FileExtension == ".mbsf")
                            {
                                entityReference.AnnounceError = "Cannot use lists of regions in Series list";
                                entityReference.ListReferences = Array.Empty<EntityReference>();
                            }
                            else if (entityReference.AnnounceError != null)
                            {
                                entityReference.ListReferences = Array.Empty<EntityReference>();
                            }
                            else
                            {
                                // In `Ignore` mode, items without an `ActualIdentifier` are
                                // dropped; every other mode keeps them all. For items A
                                // (identified) and B (null), `Ignore` yields only A, and other
                                // modes yield A and B.
                                entityReference.ListReferences = list.ListItems
                                    .Where(x => properties.SelectedMissingInputMode != MissingInputMode.Ignore || x.ActualIdentifier != null)
                                           .Select(c => ToEntityReference(list, c))
                                           .ToList();


                                references = references.Concat(g.SelectMany(p => entityReference.ListReferences.Select(item => (p.Item2, item)))).ToList();
                            }
                        }
                    }
                    else
                    {
                        // When the list is in neither lookup but its download failed, the embedded
                        // copy is used if one exists. Otherwise the download error is reported.
                        if (inHouseListErrorLookup.TryGetValue(entityReference.Identifier.Name, out var downloadException))
                        {
                            if (idToEmbeddedList.TryGetValue(entityReference.Identifier.Name, out var embeddedList))
                            {
                                entityReference.List = embeddedList;
                                entityReference.ListReferences = embeddedList.ListItems
                                            .Select(c => ToEntityReference(embeddedList, c))
                                            .ToList();

                                references = references.Concat(g.SelectMany(p => entityReference.ListReferences.Select(item => (p.Item2, item)))).ToList();

                                result.UsedEmbeddedLists.Add(embeddedList);

                            }
                            else
                            {
                                entityReference.AnnounceError = $"{entityReference.Identifier} : {downloadException.Message}";
                                entityReference.ListReferences = Array.Empty<EntityReference>();
                            }

                        }
                        else
                        {
                            // No lookup, error entry or embedded copy exists for this name.
                            entityReference.AnnounceError = $"{entityReference.Identifier} : Not found";
                            entityReference.ListReferences = Array.Empty<EntityReference>();
                        }
                    }
                }

                return references;
            })
            .SelectMany(x => x)
            .ToList();


        // The grouped references above are built only for their side effects on the channel
        // references and `result`. Calling `ToList` forces those effects to run before this
        // return.
        return linkedListDocuments;
    }
}

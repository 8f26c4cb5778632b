/*
 * Resolves a series list's references by kind and records on each reference either an entity or an
 * error. Document references are matched only against the embedded channels. In-house references
 * first have their source ids loaded, and each one either reuses its embedded series or goes on to
 * a download list. That list, together with the relative references, is then passed to the
 * relative reference resolver. The caller's embedded lookup is shared and may lose entries while
 * in-house references are handled.
 */
using Antlr4.Runtime.Tree;

using ZallaRen;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Analyses.SeriesList;

/// <summary>
/// This class is responsible for blending embedded channels with inhouse and external references and resolve vintages, fixed or relative ones, as well.
/// </summary>
public partial class RelativeReferenceHelper : IResolveRelativeReferences
{
    private async Task ProcessSeriesListChannels2(
        IEnumerable<EntityReference> references,
        string entityType,
        SeriesListProperties seriesListProperties,
        CachePreference cachePreference,
        CalculationContext calculationContext,
        Dictionary<ItemIdentifier, SeriesListEmbeddedSeriesChannelProperties> embeddedSeriesLookup,
        CancellationToken cancellationToken)
    {
        // Grouping by kind lets each kind be handled in its own pass. Looking up a kind that is
        // absent gives an empty sequence, so the Contains checks only skip work.
        var referencesByKind = references.ToLookup(r => r.Kind);

        if (referencesByKind.Contains(ReferenceKind.Document))
        {
            foreach (var localReference in referencesByKind[ReferenceKind.Document])
            {
                // Document references are looked up by the bare identifier name, while in-house
                // references below are looked up by their context identifier.
                if (embeddedSeriesLookup.TryGetValue(localReference.Identifier.Name, out var embeddedChannel))
                {
                    // Embedded channels keep no history, so a request for a revision gets an error
                    // and no entity.
                    if (localReference.Identifier.HasRevision)
                    {
                        localReference.AnnounceError = localReference.Identifier + " : No revision history";
                        continue;
                    }

                    // The assignment inside the parentheses stores the embedded series on the
                    // reference, and that same series is then turned into the entity.
                    localReference.Entity = (localReference.Series = embeddedChannel.Series).ToEntity();
                }
                else if (!localReference.IsList)
                {
                    // Missing list references get no error here. They are also filtered out before
                    // resolution, so they end with neither an entity nor an error.
                    localReference.AnnounceError = localReference.Identifier + " : Not found";
                }
            }
        }

        // In-house channels can be of 2 kind; "old" in-house without embedded channels and the new ones with embedded series.
        List<EntityReference> inHouseNotUsingEmbeddedData = new();

        if (referencesByKind.Contains(ReferenceKind.InHouse))
        {
            // Requests are made with a null second argument, and the awaited results are paired
            // with the in-house references by position.
            var sourceIdResults = await Task.WhenAll(m_sourceIdCatalog.LoadSeriesSourceIds(referencesByKind[ReferenceKind.InHouse].Select(r => new ItemRequest(r.Identifier, null)),
                                                                   calculationContext, cancellationToken))
                                       .ConfigureAwait(false);

            // DistinctBy keeps the first result for each identifier name, so ToDictionary does not
            // throw when two references share a name. This lookup is used to check macro argument
            // source ids.
            var sourceIdLookup = ((IEnumerable<(EntityReference reference, DownloadResult<ProviderSourceIdResult> sourceIdResult)>)referencesByKind[ReferenceKind.InHouse].Zip(sourceIdResults, (r, s) => (r, s)))
                                    .DistinctBy(v => v.reference.Identifier.Name)
                                    .ToDictionary(v => v.reference.Identifier.Name, v => v.sourceIdResult);

            foreach (var (reference, sourceIdResult) in referencesByKind[ReferenceKind.InHouse].Zip(sourceIdResults, (r, s) => (r, s)))
            {
                // A missing result counts as not found, so a failed load cannot leave the data
                // null.
                var sourceIdResultData = sourceIdResult.Data ?? ProviderSourceIdResult.NotFound;

                // A macro whose provider exists but reports no source id always goes to download.
                // Its embedded entry is removed from the caller's dictionary, so later lookups
                // with that key miss it.
                if (reference.Identifier.IsMacro && sourceIdResultData.ProviderFound && sourceIdResultData.SourceId == null)
                {
                    embeddedSeriesLookup.Remove(reference.Identifier.Name);
                    inHouseNotUsingEmbeddedData.Add(reference);
                    continue;
                }

                if (embeddedSeriesLookup.TryGetValue(reference.ContextIdentifier, out var embeddedChannel))
                {
                    // The embedded series is used when any of these holds: no provider was found,
                    // the source ids differ, or a macro argument's loaded source id is missing or
                    // differs from the stored one. Only when all of them match does the reference
                    // fall through.
                    if (!sourceIdResultData.ProviderFound ||
                        embeddedChannel.SourceId != sourceIdResultData.SourceId ||
                        !embeddedChannel.MacroArguments.Items.All(m =>
                                                                  sourceIdLookup.TryGetValue(m.Identifier, out var sir) && sir.Data is not null &&
                                                                  sir.Data.SourceId == m.SourceId))
                    {
                        reference.Entity = (reference.Series = embeddedChannel.Series).ToEntity();
                        reference.SourceId = embeddedChannel.SourceId;
                        reference.IsUsingEmbeddedSeries = true;
                        continue;
                    }
                }

                // Did not find the entity, so prepare to download it
                if (!reference.IsMacroArgument)
                {
                    inHouseNotUsingEmbeddedData.Add(reference);
                    reference.SourceId = sourceIdResultData.SourceId;
                }
            }
        }

        // All references minus common lists
        IEnumerable<EntityReference> referencesWithoutEmbedded = inHouseNotUsingEmbeddedData;
        if (referencesByKind.Contains(ReferenceKind.Relative))
            referencesWithoutEmbedded = referencesWithoutEmbedded.Concat(referencesByKind[ReferenceKind.Relative]);

        // References that already carry an error, and list references, are not resolved.
        var withoutErrors = referencesWithoutEmbedded.Where(x => !x.IsList && string.IsNullOrEmpty(x.AnnounceError)).ToList();
        // nameof gives the key "EntityParameter". The dictionary is shared by every request, or
        // left null when no parameter is set.
        IDictionary<string, string>? parameter = string.IsNullOrEmpty(seriesListProperties.EntityParameter)
                                                        ? null
                                                        : new Dictionary<string, string>
                                                        {
                                                            { nameof(seriesListProperties.EntityParameter), seriesListProperties.EntityParameter }
                                                        };

        var docs = await m_relativeReferenceResolver.ResolveRelativeReferences(withoutErrors.Select(er => (er.Identifier, parameter)), calculationContext, cancellationToken)
                                            .ConfigureAwait(false);

        // Zip pairs references with results by position and stops at the shorter sequence. A
        // reference left without a result keeps whatever state it had.
        foreach (var (reference, doc) in withoutErrors.Zip(docs, (r, d) => (r, d)))
        {
            if (doc is null)
            {
                reference.AnnounceError = $"Reference '{reference.Identifier}' not found.";
                continue;
            }

            if (doc.DownloadError is not null)
            {
                var message = reference.Identifier + " : " + doc.DownloadError.Message;
                m_logger.LogWarning(doc.DownloadError, message);
                reference.AnnounceError = message;
                continue;
            }

            // The entity type check is skipped for macro arguments and when entityType is null.
            // Those references always take the resolved entity.
            if (!reference.IsMacroArgument && entityType is not null && doc.Data.EntityType != entityType)
            {
                reference.AnnounceError = $"{reference.Identifier} : The entity is not a '{entityType}' but a '{doc.Data.EntityType}'";
            }
            else
            {
                reference.Entity = doc.Data;
            }
        }
    }
}

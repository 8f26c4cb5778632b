/*
 * Prepares a series list's referenced entities for use. It stamps each reference with a context
 * identifier and parses every embedded series channel from XML. It then builds a lookup of those
 * channels by identifier and hands it to LoadReferencedEntitiesInner. After that load, each
 * distinct list gets its error state, its default description and its shared metadata, all derived
 * from the title generator's common and unique attributes. SetListName assigns list full names
 * separately and flags duplicates through a seenNames dictionary that the caller keeps across
 * calls.
 */
#nullable enable

using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using System.Text.Json;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.CorporateAction;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Entity.ExchangeRate;
using ZallaRen.Communication.Entity.PxValue;
using ZallaRen.Communication.Entity.Resolver;
using ZallaRen.Communication.Indexing;
using ZallaRen.Communication.Logging;
using ZallaRen.Communication.Revision.List.Dto;
using ZallaRen.Constants;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Lists;
using ZallaRen.Utilities;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    /// <summary>
    /// Implements IResolveRelativeReferences to resolve.
    /// </summary>
    public partial class RelativeReferenceHelper : IResolveRelativeReferences
    {
        /// <summary>
        /// Used by ParseSeries to turn each channel's XML SeriesData into a series object.
        /// </summary>
        private readonly ISeriesSerializer m_seriesSerializer;

        /// <summary>
        /// Computes common and unique title attributes across entities and assembles them into
        /// title strings.
        /// </summary>
        private readonly ITitleGenerator m_titleGenerator;

        /// <inheritdoc />
        [MustUseReturnValue]
        public async Task<Dictionary<ItemIdentifier, SeriesListEmbeddedSeriesChannelProperties>> LoadReferencedEntities([JetBrains.Annotations.NotNull] IReadOnlyCollection<EntityReference> references, HashSet<string>? usedEmbeddedLists, [System.Diagnostics.CodeAnalysis.AllowNull] string entityType, SeriesListProperties seriesListProperties, CachePreference cachePreference, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            // Set the context identifier
            foreach (var reference in references!)
            {
                // The identifier is resolved against the context's revision and current time; with
                // no context, both arguments are null.
                reference.ContextIdentifier = reference.Identifier.FromContext(calculationContext?.Revision, calculationContext?.Now);
            }

            // Document channels come first and embedded channels are appended after them; with
            // neither present, the sequence is empty.
            var embeddedSeriesChannels = seriesListProperties!.DocumentSeriesProperties?.Channels ?? Enumerable.Empty<SeriesListEmbeddedSeriesChannelProperties>();
            if (seriesListProperties.EmbeddedSeriesProperties is { } embeddedSeriesProperties)
            {
                embeddedSeriesChannels = embeddedSeriesChannels.Concat(embeddedSeriesProperties.Channels);
            }

            foreach (var embeddedSeriesChannel in embeddedSeriesChannels)
            {
                // Parsing runs before the lookup and the inner load, so each channel already has
                // its Series set when the inner load uses it; malformed XML throws and aborts the
                // whole load.
                ParseSeries(embeddedSeriesChannel);
            }

            // DistinctBy keeps the first channel per identifier, so a document channel wins over
            // an embedded one with the same identifier, and ToDictionary cannot hit a duplicate
            // key.
            var embeddedSeriesLookup = embeddedSeriesChannels
                .DistinctBy(p => p.Identifier).ToDictionary(p => p.Identifier, p => p);
            await LoadReferencedEntitiesInner(references, entityType, seriesListProperties, cachePreference, calculationContext, embeddedSeriesLookup, cancellationToken).ConfigureAwait(false);
            // References that share a list are handled once, and the first such reference supplies
            // ListReferences.
            foreach (var listReference in references.Where(r => r!.List != null).DistinctBy(r => r!.List))
            {
                var list = listReference!.List!;
                foreach (var listItemReference in listReference.ListReferences!)
                {
                    listItemReference!.ListItem!.ExpressionError = listItemReference.AnnounceError;
                }

                // A list already in error, for example a duplicate flagged by SetListName, keeps
                // its existing error instead of taking one from its items.
                if (list is ListPropertiesBase listPropertiesBase && !listPropertiesBase.HasError)
                {
                    // The tooltip holds the first non-null error message among the list's items.
                    listPropertiesBase.ToolTipError = listPropertiesBase.ListItems.Select(item => item.ErrorMessage).WhereNotNull().FirstOrDefault();
                    listPropertiesBase.HasError = !string.IsNullOrEmpty(listPropertiesBase.ToolTipError);
                }

                // A null entityType falls back to "TimeSeries", and only references that have an
                // entity contribute attributes.
                var titleAttributes = await m_titleGenerator.GetCommonAndUniqueTitleAttributesForEntities(entityType ?? "TimeSeries", listReference.ListReferences!.Where(r => r.Entity != null).Select(r => r!.Entity!.MetaAttributes), null, EmptyTitleTreatment.Value, cancellationToken).ConfigureAwait(false);
                list.DefaultDescription = await m_titleGenerator.AssembleTitle(titleAttributes.CommonAttributes, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                // Determine the full list description
                if (!string.IsNullOrEmpty(list.Description))
                {
                    // An explicit description takes precedence; otherwise the generated title is
                    // used, and if that is empty the list name is used.
                    list.DefaultDescriptionAttributes = new(new[] { new TitleValue("FullDescription", list.Description) }, list.Description);
                }
                else if (string.IsNullOrEmpty(list.DefaultDescription))
                {
                    list.DefaultDescription = list.Name;
                    list.DefaultDescriptionAttributes = new(new[] { new TitleValue("FullDescription", list.Name) }, list.Name);
                }
                else
                {
                    list.DefaultDescriptionAttributes = new(titleAttributes.CommonAttributes.AsReadOnlyList(), list.DefaultDescription);
                }

                // Zip pairs entity-bearing references with the unique attribute sets by position,
                // using the same filter and order as the title call, and it stops at the shorter
                // sequence.
                foreach (var (reference, metaData) in listReference.ListReferences!.Where(r => r.Entity != null).Zip(titleAttributes.UniqueAttributeSets))
                {
                    var groupName = metaData.AsReadOnlyList();
                    var groupNameString = await m_titleGenerator.AssembleTitle(metaData, null, CultureInfo.CurrentCulture, null, cancellationToken).ConfigureAwait(false);
                    var titleFull = new TitleWithMetadata(groupName, groupNameString);
                    reference.ListItem!.Description = titleFull.DefaultTitle;
                    // Delisted entities are marked discontinued; otherwise, an entity with
                    // alternatives and a state of 0 is marked as having alternative series.
                    if (reference.Entity.MetaAttributes.TryGetFirstValue<int>("EntityState", out var state) && state == (int)EntityStates.Delisted)
                    {
                        reference.ListItem.IsDiscontinued = true;
                    }
                    else if (reference.Entity.MetaAttributes?.Any(a => a.Key == "EntityAlternatives") == true && state == 0)
                    {
                        reference.ListItem.HasAlternativeSeries = true;
                    }

                    // Per-item key descriptions are set only when the list has no attribute key,
                    // and only on channel items.
                    if (list.AttributeKey == null)
                    {
                        if (reference.ListItem is ListChannelProperties channelProperties)
                        {
                            channelProperties.DefaultKeyDescription = titleFull;
                        }
                    }
                }

                // The list's metadata is the intersection of the meta attributes of all
                // entity-bearing references.
                var commonMeta = MetaAttributeCollectionUtilities.Intersect(
                    listReference.ListReferences.Where(r => r.Entity != null).Select(r => r.Entity!.MetaAttributes).ToList());
                if (!string.IsNullOrEmpty(list.Description))
                {
                    // With an explicit description, the common metadata is extended with
                    // FullDescription and made immutable.
                    list.Meta = new MetaAttributeCollection(commonMeta, false)
                    {
                        { "FullDescription", list.Description },
                    }.MakeImmutable();
                }
                else
                {
                    list.Meta = commonMeta;
                }
            }

            // The returned lookup holds the parsed channels built before the inner load.
            return embeddedSeriesLookup;
        }

        private void ParseSeries(SeriesListEmbeddedSeriesChannelProperties properties)
        {
            var document = XElement.Parse(properties.SeriesData);
            // isDelta false loads the series from the XML as a full series.
            var series = m_seriesSerializer.LoadFromXml(document, isDelta: false);
            properties.Series = series;
        }

        internal static void SetListName(Dictionary<string, ListPropertiesBase> seenNames, ListPropertiesBase list)
        {
            // An existing FullName is kept; otherwise it is "list:doc:" plus the lower-cased name,
            // so "Rates" becomes "list:doc:rates".
            list.FullName ??= "list:doc:" + list.Name.ToLowerInvariant();
            var key = list.FullName;
            // The name error is the validator's message, which may be null.
            list.NameError = PrimaryNameValidator.IsPrimaryNameValid(list.Name, PrimaryNameValidationFlags.AllowNumericSeparatorPrefix | PrimaryNameValidationFlags.IsForListOrSeriesName).ErrorMessage;
            list.HasError = list.NameError != null;
            list.ToolTipError = list.NameError;

            // Duplicates are matched on full name, so "Rates" and "RATES" collide, and both lists
            // get the same error and error flags.
            if (seenNames.TryGetValue(key, out var existingList))
            {
                list.NameError = existingList.NameError = "Duplicate name is not allowed";
                list.HasError = existingList.HasError = true;
                list.ToolTipError = existingList.ToolTipError = list.NameError;
            }

            // A later list replaces the earlier one under the same key, so a third duplicate is
            // checked against the second.
            seenNames[key] = list;
        }

        /// <summary>
        /// Carries a success flag and the pairs of source names and source ids that were
        /// duplicated.
        /// </summary>
        private sealed record SeriesDuplicationResult(bool Successful, IEnumerable<(string SourceName, string SourceId)> DuplicatedIds) : ISeriesDuplicationResult;
    }
}

/*
 * Builds one descriptive text for the series shown on a graph, naming what they share once and
 * then what tells them apart. PrepareContext registers each channel's meta attributes in the
 * shared context's TitleGeneratingSeries, and IsTitleListGraph later reads those registrations.
 * FormatValue hands the channels to BuildGraphText. BuildGraphText first splits the title
 * attributes into common and per-series sets. It then returns either one shared full description
 * or a common title followed by per-series parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.DynamicText.PropertyValues
{
    internal sealed class GraphTextValue : LeafValue
    {
        private readonly IExpressionContext m_context;
        /// <summary>
        /// Channel id paired with that series' meta attributes. Order matters, since per-series
        /// text is emitted in this order.
        /// </summary>
        private readonly List<(string Channel, MetaAttributeCollection MetaAttributes)> m_result;
        private readonly ITitleGenerator m_titleGenerator;
        public GraphTextValue(Expression expression, IExpressionContext context, string propertyName,
            string propertyComment,
            List<(string Channel, MetaAttributeCollection MetaAttributes)> result,
            ITitleGenerator titleGenerator)
            : base(expression, propertyName, propertyComment)
        {
            m_context = context;
            m_result = result;
            m_titleGenerator = titleGenerator;
        }

        public override System.TypeCode ResultType => System.TypeCode.String;

        /// <summary>
        /// Writes to shared context state, so every graph value's channels are visible when any of
        /// them builds its text.
        /// </summary>
        public override void PrepareContext()
        {
            foreach (var gt in m_result)
            {
                // The indexer overwrites, so a channel listed twice keeps its last meta
                // attributes.
                m_context.TitleGeneratingSeries[gt.Channel] = gt.MetaAttributes;
            }
        }

        public override async Task<IReadOnlyCollection<string>> FormatValue(
            IExpressionContext context,
            bool ignoreFormatErrors,
            CancellationToken cancellationToken)
        {
            var value = await BuildGraphText(context, m_result, cancellationToken).ConfigureAwait(false);
            // Always exactly one string, however many series the graph has.
            return new[] { value };
        }

        private async Task<string> BuildGraphText(IExpressionContext context,
            IReadOnlyCollection<(string Channel, MetaAttributeCollection MetaAttributes)> graphTextResult,
            CancellationToken cancellationToken)
        {
            // Check if we need to calculate title attributes
            IReadOnlyList<List<TitleValue>> unique = null;
            List<TitleValue> common;
            // Reuses precomputed title attribute sets only when every channel has one; a single
            // missing channel sends all channels through the title generator.
            if (graphTextResult.Any(gt => !context.TitleAttributeSets.ContainsKey(gt.Channel)))
            {
                // Only in case not all descriptions are set, need to do the more costly calculations below
                var commonAndUnique = await m_titleGenerator.GetCommonAndUniqueTitleAttributesForEntities(
                    "TimeSeries", graphTextResult.Select(gt => gt.MetaAttributes),
                    context.UseListDescription ? null : new[] { "ListDescription" },
                    EmptyTitleTreatment.Avoid,
                    cancellationToken).ConfigureAwait(false);
                common = commonAndUnique.CommonAttributes.ToList();
                unique = commonAndUnique.UniqueAttributeSets;
            }
            else
            {
                // Attribute sets are looked up in graphTextResult order, so unique[i] belongs to
                // the i-th series.
                var titles = graphTextResult.Select(gt => context.TitleAttributeSets[gt.Channel]).ToList();
                // Calculate common and unique attributes
                var hashSet = new HashSet<TitleValue>(titles[0]);
                foreach (var attr in titles.Skip(1))
                {
                    hashSet.IntersectWith(attr);
                }
                common = hashSet.ToList();
                unique = titles.Select(attr => attr.Except(common).ToList()).ToList();
            }

            var fulldescriptions = await Task.WhenAll(
                graphTextResult.Select(async gt =>
                {
                    string result = null;
                    // Per series, a string FullDescription is used as is and title metadata is
                    // assembled into text. A null value becomes an empty string, and any other
                    // type throws. A series without the attribute yields null.
                    if (gt.MetaAttributes.TryGetFirstValue("FullDescription", out object value))
                    {
                        switch (value)
                        {
                            case string s:
                                result = s;
                                break;
                            case TitleWithMetadata twm:
                                result = await m_titleGenerator.AssembleTitle(twm.TitleValues,
                                    language: context.DataLanguage, formatProvider: context.OutputCulture,
                                    frequencyLanguageProvider: context.FrequencyLanguageProvider,
                                    cancellationToken: cancellationToken).ConfigureAwait(false);
                                break;
                            case null:
                                result = string.Empty;
                                break;
                            default:
                                throw new System.NotImplementedException();
                        }
                    }

                    return result;
                })).ConfigureAwait(false);
            // A value from AllSameOrDefault here is what makes the early return below possible.
            var fullDescription = fulldescriptions.AllSameOrDefault();
            // We do not need either if all series have observation period, in that case a combination of observation period + description above is enough!
            var allHasObservationPeriod =
                graphTextResult.All(gt => gt.MetaAttributes.TryGetFirstValue("ObservationPeriod", out string _));

            // Resolves the series' ListDescription values, collapsed by AllSameOrDefault, into
            // text: plain text as is, title metadata assembled, a translated string in the data
            // language, and null when there is none. Any other type throws.
            async Task<string> AssembleListDescriptionTitle()
            {
                switch (graphTextResult
                            .Select(gt => gt.MetaAttributes.TryGetFirstValue("ListDescription", out object value) ? value : null)
                            .AllSameOrDefault())
                {
                    case string text:
                        return text;
                    case TitleWithMetadata twm:
                        return await m_titleGenerator.AssembleTitle(twm.TitleValues,
                            language: context.DataLanguage, formatProvider: context.OutputCulture,
                            frequencyLanguageProvider: context.FrequencyLanguageProvider,
                            cancellationToken: cancellationToken).ConfigureAwait(false);
                    case StringWithTranslation multiString:
                        return multiString.GetTranslation(context.DataLanguage);
                    case null:
                        return null;
                    default:
                        throw new InvalidOperationException();
                }
            }

            var listDescription = await AssembleListDescriptionTitle().ConfigureAwait(false);

            // A shared full description wins unless every series has an observation period. It is
            // prefixed with the list description only when list descriptions are used and the
            // registered title series do not collapse to one list id.
            if (fullDescription != null && !allHasObservationPeriod)
            {
                return listDescription != null && context.UseListDescription && !IsTitleListGraph()
                    ? listDescription.JoinNotEmptyWithComma(fullDescription)
                    : fullDescription;
            }

            // Check if there are per series attributes, skip if not
            bool hasPerSeriesAttributes = unique.Any(list => list.Count > 0);

            bool hasAnySeriesWithFullDescription = graphTextResult.Any(gt =>
                gt.MetaAttributes.HasAttribute("FullDescription"));

            // Extract ObservationPeriod claimed value from common attributes if all graphs has value, to make dynamic graph text shorter.
            if (allHasObservationPeriod)
            {
                string[] attributesToKeep = context.UseListDescription
                    ? new[] { "ObservationPeriod", "ListDescription" }
                    : new[] { "ObservationPeriod" };
                common.RemoveAll(p => !attributesToKeep.Contains(p.Name));
            }

            var commonTitle = await m_titleGenerator.AssembleTitle(common, context.DataLanguage,
                    formatProvider: context.OutputCulture,
                    frequencyLanguageProvider: context.FrequencyLanguageProvider,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false);

            var description = new System.Text.StringBuilder(commonTitle);
            // If any series carries a FullDescription, every series gets its own part after the
            // common title; otherwise the unique attributes are merged into one title.
            if (hasAnySeriesWithFullDescription)
            {
                // The list description is put in front only when it is not already among the
                // common attributes. This also needs this graph's series to collapse to one list
                // id while the registered title series do not.
                if (context.UseListDescription &&
                    common.None(v => v.Name == "ListDescription") &&
                    IsListPartial() && !IsTitleListGraph())
                {
                    // Could not contain the total list description since only part of the list and no selector in title
                    string res = description.ToString();
                    description = new System.Text.StringBuilder(
                        listDescription.JoinNotEmptyWithComma(listDescription == res ? null : res));
                }

                // The " : " separator only follows a non-empty prefix, so a graph without a common
                // title starts straight with the per-series parts.
                if (description.Length > 0)
                {
                    description.Append(" : ");
                }

                int gtIndex = 0;
                foreach (var (_, metaAttributes) in graphTextResult)
                {
                    if (gtIndex != 0)
                    {
                        description.Append(", ");
                    }

                    // gtIndex walks unique in step with graphTextResult, so both must hold the
                    // series in the same order.
                    var attr = unique[gtIndex];

                    if (metaAttributes.HasAttribute("FullDescription"))
                    {
                        // A series with its own FullDescription gets a full entity title instead
                        // of just its distinguishing attributes.
                        description.Append(await m_titleGenerator.GetTitleForEntity(
                                "TimeSeries", metaAttributes, language: context.DataLanguage,
                                excludedAttributes: null,
                                titleGenerationFlags: TitleGenerationFlags.None,
                                cancellationToken: cancellationToken)
                            .ConfigureAwait(false));
                    }
                    else
                    {
                        description.Append(await m_titleGenerator.AssembleTitle(attr, language: context.DataLanguage,
                            formatProvider: context.OutputCulture,
                            frequencyLanguageProvider: null,
                            cancellationToken: cancellationToken).ConfigureAwait(false));
                    }

                    gtIndex++;
                }
            }
            else if (hasPerSeriesAttributes)
            {
                if (description.Length > 0)
                {
                    description.Append(" : ");
                }

                // All per-series attributes are flattened into a single assembled title rather
                // than one part per series.
                description.Append(await m_titleGenerator.AssembleTitle(unique.SelectMany(attr => attr),
                        language: context.DataLanguage,
                        formatProvider: context.OutputCulture,
                        frequencyLanguageProvider: null,
                        cancellationToken: cancellationToken)
                    .ConfigureAwait(false));
            }

            return description.ToString();

            // A channel absent from AllSeries gives null, which keeps the checks below from
            // collapsing to a list id.
            string GetSeriesListId(string channelId) =>
                context.AllSeries.TryGetValue(channelId, out var data) ? data.ListId : null;

            // True when AllSameOrDefault over every registered title series' list id gives a
            // non-null id.
            bool IsTitleListGraph() =>
                context.TitleGeneratingSeries.Keys.Select(GetSeriesListId).AllSameOrDefault() != null;

            // Same check as above, but only over this graph's own channels.
            bool IsListPartial() =>
                graphTextResult.Select(gt => GetSeriesListId(gt.Channel)).AllSameOrDefault() != null;
        }
    }
}

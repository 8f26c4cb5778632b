/*
 * Evaluates a tree of dynamic text groups in three phases. First it parses every item's text into
 * an expression and starts its preparation against the item's context. Next it fills
 * document-level data: source titles, abbreviations, databases and the last revision. It also
 * computes shared number formatting per formatting group and builds title and legend texts from a
 * tree of title groups. Finally it evaluates every item concurrently. A shared contexts dictionary
 * holds a group's or item's context only when it differs from its parent's, and every lookup falls
 * back to the parent. Legend items are evaluated against read-only copies, so they cannot change
 * group state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.DynamicText
{
    public class DynamicTextProcessor : IDynamicTextProcessor
    {
        /// <summary>
        /// Evaluated text longer than this is cut to its first 5000 characters in EvaluateItem; for
        /// example, a 6000-character result keeps only characters 0–4999.
        /// </summary>
        private const int MaxTextOutputLength = 5000;

        private readonly DynamicTextProvider m_provider;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IEntityCatalog m_entityCatalog;
        /// <summary>
        /// One parse configuration is shared by every Parse call this instance makes.
        /// </summary>
        private readonly ParseConfiguration m_parseConfiguration = new ParseConfiguration { FailFast = true };

        public DynamicTextProcessor(DynamicTextProvider provider, ITitleGenerator titleGenerator, IEntityCatalog entityCatalog)
        {
            m_provider = provider;
            m_titleGenerator = titleGenerator;
            m_entityCatalog = entityCatalog;
        }

        /// <summary>
        /// The steps run in a fixed order. All preparations finish before document data,
        /// observation values and title-generating series are read. Titles and legends are assigned
        /// before rootContext.Prepare. Prepare receives the formatted values before EvaluateCore
        /// starts any item. The result is the root context's title attribute sets.
        /// </summary>
        public async Task<IDictionary<string, List<TitleValue>>> Process(IExpressionContext rootContext, IDynamicTextGroup target, CalculationContext calculationContext, CancellationToken cancellationToken)
        {
            var contexts = new Dictionary<object, IExpressionContext>();
            var legendTargets = new List<(IExpressionContext context, IEnumerable<object> legendValueSources)>();
            var prepareTasks = new List<Task>();
            // Fills contexts, legendTargets and prepareTasks in one recursive pass over the group
            // tree; preparations start immediately and run concurrently.
            ParseCore(contexts, legendTargets, prepareTasks, rootContext, target, calculationContext.CachePreferenceOrDownloadIfExpired(), cancellationToken);
            // If any preparation faults, WhenAll rethrows here and nothing further runs.
            await Task.WhenAll(prepareTasks).ConfigureAwait(false);

            // Get information about data sources
            // NB: Don't use CalculationContext.DataSourcePreference here since we may want to load sources that are not necessarily used by the calculation,
            // but that may be expected to exist independent of the calculation itself
            if (rootContext.ReferencedDocumentData.ContainsKey("DocumentSources") || rootContext.ReferencedDocumentData.ContainsKey("DocumentSourceAbbreviations"))
            {
                // The condition accepts either key, but only the DocumentSources value is read; a
                // stored value of another type makes the cast throw InvalidCastException.
                var sources = (IReadOnlyCollection<string>)rootContext.DocumentData["DocumentSources"];

                if (sources != null)
                {
                    // Sources whose loaded Data is null are dropped from both the titles and the
                    // abbreviations, so both sequences follow the order of the sources that did
                    // load.
                    var sourcesWithData = await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(sources, calculationContext, cancellationToken)).ConfigureAwait(false);
                    var titles = await Task.WhenAll(sourcesWithData.Where(d => d.Data != null).Select(d => m_titleGenerator.GetTitleForEntity(d.Data, null, cancellationToken))).ConfigureAwait(false);

                    // Update sequence of named sources
                    rootContext.UpdateDocumentData("DocumentSources", titles);

                    // Update abbreviations
                    var abbreviations = sourcesWithData.Where(d => d.Data != null).ZipSafe(titles, (result, v) =>
                    {
                        // An entity's own Abbreviation meta attribute wins; otherwise its title
                        // stands in. For example, a source with abbreviation "X" and another
                        // titled "Bee" with none yield ["X", "Bee"].
                        if (result.Data.MetaAttributes.TryGetFirstValue("Abbreviation", out string cl))
                        {
                            return cl;
                        }

                        return v;
                    }).ToArray();
                    rootContext.UpdateDocumentData("DocumentSourceAbbreviations", abbreviations);
                }
            }

            if (rootContext.ReferencedDocumentData.ContainsKey("DocumentDatabases"))
            {
                // The cast throws InvalidCastException if the stored value is not a string
                // collection; a null value leaves the document data untouched.
                var value = (IReadOnlyCollection<string>)rootContext.DocumentData["DocumentDatabases"];
                if (value != null)
                {
                    rootContext.UpdateDocumentData("DocumentDatabases", value);
                }
            }

            // Get latest revision of data	
            if (rootContext.ReferencedDocumentData.ContainsKey("DocumentLastDataRevision"))
            {
                // A stored value that is not a DateTime or null makes this unboxing cast throw
                // InvalidCastException.
                var value = (DateTime?)rootContext.DocumentData["DocumentLastDataRevision"];
                if (value != null)
                {
                    rootContext.UpdateDocumentData("DocumentLastDataRevision", value);
                }
            }

            // Keys are formatting group names compared case-insensitively, so "Main" and "main"
            // share one entry.
            var formattedValues = new Dictionary<string, IDictionary<ObservationValue, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var (formattingGroupName, usedValues) in rootContext.ObservationValues)
            {
                if (!rootContext.FormattingGroups.TryGetValue(formattingGroupName, out int sampleSize))
                {
                    // A formatting group without a configured sample size uses 3.
                    sampleSize = 3;
                }

                // One decimals and significant-figures setting is derived from all values of the
                // group, so every value in that group is formatted with the same precision.
                NumericalUtilities.SuggestDoubleFormatting(usedValues, sampleSize, out var decimals, out var maxSigFigs);
                var localizedValues = new Dictionary<ObservationValue, string>(usedValues.Count);
                foreach (var v in usedValues)
                {
                    localizedValues[v] = v.ToString(maxSigFigs, decimals, rootContext.OutputCulture, rootContext.MagnitudeNameProvider, rootContext.UseThousandSeparator);
                }

                // Wrapped read-only before being handed to the contexts.
                formattedValues[formattingGroupName] = new ReadOnlyDictionary<ObservationValue, string>(localizedValues);
            }

            // Assign tasks for collecting title attributes
            var rootTitleGroup = BuildTitleGroupTreeRoot(contexts, rootContext, target);
            // Null when the target's context has no title group name; title, legend and
            // title-attribute work is then skipped entirely.
            if (rootTitleGroup != null)
            {
                // Gathers title-generating series from the whole title group tree. Distinct
                // compares only the series key and keeps the first occurrence, which lets
                // ToDictionary run without duplicate-key errors.
                var titleGenerating = EnumerableExtensions.Yield(rootTitleGroup)
                    .SelectRecursive(c => c.Children)
                    .SelectMany(c => c.Context.TitleGeneratingSeries)
                    .Distinct(KeyComparer)
                    .ToDictionary(x => x.Key, x => x.Value);

                // Splits the series' title attributes into those common to all series and one
                // unique set per series.
                var titleAttributes = await m_titleGenerator.GetCommonAndUniqueTitleAttributesForEntities("TimeSeries", titleGenerating.Select(x => x.Value), null, EmptyTitleTreatment.Avoid, cancellationToken).ConfigureAwait(false);
                var (commonAttributes, uniqueAttributes) = (titleAttributes.CommonAttributes, titleAttributes.UniqueAttributeSets);

                if (!rootContext.UseListDescription)
                {
                    // With list descriptions turned off, the ListDescription attribute never
                    // reaches the common title.
                    commonAttributes = commonAttributes.Where(p => p.Name != "ListDescription").ToList();
                }
                else
                {
                    // When no ListDescription attribute exists, the default entry's Value is null,
                    // neither case below matches, and commonAttributes stays as it is.
                    var listDescriptionValue = commonAttributes.FirstOrDefault(p => p.Name == "ListDescription").Value;
                    switch (listDescriptionValue)
                    {
                        case TitleWithMetadata title:
                            // A structured list description drops the title values it is composed
                            // of from the common attributes.
                            commonAttributes = commonAttributes.Except(title.TitleValues).ToList();
                            break;

                        // A plain-text list description is dropped only when assembling the other
                        // common attributes yields exactly the same text.
                        case string listDescription when await m_titleGenerator.AssembleTitle(commonAttributes.Where(p => p.Name != "ListDescription"), rootContext.DataLanguage, rootContext.OutputCulture, rootContext.FrequencyLanguageProvider, cancellationToken).ConfigureAwait(false) == listDescription:
                            commonAttributes = commonAttributes.Where(p => p.Name != "ListDescription").ToList();
                            break;
                    }
                }

                var titleAttributeSets = new Dictionary<string, List<TitleValue>>();
                // Pairs each series key with a unique attribute set by position; the keys are
                // already distinct, so Add does not throw.
                titleGenerating.ZipSafe(uniqueAttributes).ForEach(p => titleAttributeSets.Add(p.Item1.Key, p.Item2));
                // The single-legend flag is true only when exactly one legend group exists in the
                // whole tree.
                await PrepareTitleGroups(rootTitleGroup, rootTitleGroup.LegendGroups.Count == 1, commonAttributes, titleAttributeSets, cancellationToken).ConfigureAwait(false);

                // Legend groups are evaluated after titles are stored, and their text is keyed by
                // each group's Key.
                var legendValues = await EvaluateLegendItems(contexts, rootTitleGroup.LegendGroups, formattedValues, cancellationToken).ConfigureAwait(false);

                // When there is exactly one legend group, its text replaces the root title
                // assigned just above.
                ProcessSingleLegendItems(rootTitleGroup);

                // Runs after legend text is known, because the targets refer to legend groups by
                // key.
                PropagateLegendToGroups(legendValues, legendTargets);
            }

            rootContext.Prepare(formattedValues);

            var tasks = new List<Task>();
            // Only starts the item evaluations; they run concurrently and are awaited together
            // below.
            EvaluateCore(contexts, tasks, rootContext, target, cancellationToken);

            await Task.WhenAll(tasks).ConfigureAwait(false);

            // PrepareTitleGroups sets this only when a title group tree exists; otherwise whatever
            // the root context already holds is returned.
            return rootContext.TitleAttributeSets;
        }

        /// <summary>
        /// Maps each target's legend source keys to evaluated legend text and skips keys without
        /// text. For example, sources [k1, k2] with only k1 evaluated give the target ["text of
        /// k1"].
        /// </summary>
        private static void PropagateLegendToGroups(Dictionary<object, string> legendValues, List<(IExpressionContext context, IEnumerable<object> legendValueSources)> legendTargets)
        {
            foreach (var (context, legendValueSources) in legendTargets)
            {
                context.OverrideParentLegendText(legendValueSources.Select(k => legendValues.TryGetValue(k, out var v) ? v : null).Where(v => v != null).ToList());
            }
        }

        /// <summary>
        /// With exactly one legend group, the root title becomes the concatenated legend text and
        /// every descendant title group's title is set to empty.
        /// </summary>
        private static void ProcessSingleLegendItems(TitleGroupTree titleGroupTree)
        {
            if (titleGroupTree.LegendGroups.Count == 1)
            {
                var legendGroup = titleGroupTree.LegendGroups[0];

                var sb = new StringBuilder();
                foreach (var item in legendGroup.LegendItems)
                {
                    var value = item.TextOutput;
                    // Leading spaces and commas are trimmed while nothing has been appended yet. A
                    // null or empty first value leaves the buffer empty, so the next value is
                    // trimmed instead. For example, ", GDP" then ", CPI" give "GDP, CPI".
                    if (value != null && sb.Length == 0)
                    {
                        value = value.TrimStart(' ', ',');
                    }

                    sb.Append(value);
                }

                titleGroupTree.Context.UpdateDocumentData(titleGroupTree.Name, sb.ToString());
                ClearGroupTitle(titleGroupTree.Children);
            }
        }

        /// <summary>
        /// Sets every descendant's title to an empty string, depth first.
        /// </summary>
        private static void ClearGroupTitle(IEnumerable<TitleGroupTree> children)
        {
            foreach (var item in children)
            {
                item.Context.UpdateDocumentData(item.Name, string.Empty);
                ClearGroupTitle(item.Children);
            }
        }

        /// <summary>
        /// Each legend group must have its own entry in contexts, or the indexer below throws
        /// KeyNotFoundException. Items within a group are evaluated one after another so their text
        /// can be concatenated in order.
        /// </summary>
        private static async Task<Dictionary<object, string>> EvaluateLegendItems(Dictionary<object, IExpressionContext> contexts, IEnumerable<IGroupWithLegend> legendItemGroups, Dictionary<string, IDictionary<ObservationValue, string>> formattedValues, CancellationToken cancellationToken)
        {
            var result = new Dictionary<object, string>();

            foreach (var legendItemGroup in legendItemGroups)
            {
                var groupContext = contexts[legendItemGroup];

                var sb = new StringBuilder();
                foreach (var legendItem in legendItemGroup.LegendItems)
                {
                    // Use the context of the parent dynamic text group unless there's an individual context for the item
                    if (!contexts.TryGetValue(legendItem, out var legendItemContext))
                    {
                        legendItemContext = groupContext;
                    }

                    // Evaluate at the item level with a copy of the context so that we don't affect the group's context
                    await EvaluateItem(new ExpressionContextCopy(legendItemContext, formattedValues), legendItem, cancellationToken).ConfigureAwait(false);

                    var value = legendItem.TextOutput;
                    if (value != null && sb.Length == 0)
                    {
                        // Same leading trim as in ProcessSingleLegendItems, so the joined text
                        // never starts with a separator.
                        value = value.TrimStart(' ', ',');
                    }

                    sb.Append(value);
                }

                var textOutput = sb.ToString();

                // The group receives its whole legend as a single string.
                groupContext.OverrideParentLegendText(new[] { textOutput });

                result[legendItemGroup.Key] = textOutput;
            }

            return result;
        }

        /// <summary>
        /// Assembles this group's title from commonAttributes and stores it under the group name.
        /// Each child with series then gets, as its common attributes, the intersection of its
        /// series' remaining sets, which are reduced by that intersection. For example, series a
        /// {X, Y} and b {X, Z} give the child common {X}, with a {Y} and b {Z}.
        /// </summary>
        private async Task PrepareTitleGroups(TitleGroupTree titleGroup, bool hasSingleLegendItem, List<TitleValue> commonAttributes, Dictionary<string, List<TitleValue>> titleAttributeSets, CancellationToken cancellationToken)
        {
            var title = await m_titleGenerator.AssembleTitle(commonAttributes, titleGroup.Context.DataLanguage, titleGroup.Context.OutputCulture, titleGroup.Context.FrequencyLanguageProvider, cancellationToken).ConfigureAwait(false);
            titleGroup.Context.UpdateDocumentData(titleGroup.Name, title);
            titleGroup.Context.TitleAttributeSets = titleAttributeSets;

            foreach (var item in titleGroup.Children)
            {
                if (item.Context.TitleGeneratingSeries.Count == 0)
                {
                    // Children without title-generating series are skipped, so titles in their
                    // subtrees are not assembled here.
                    continue;
                }

                if (hasSingleLegendItem)
                {
                    // With one legend group, every child reuses the parent's attributes and
                    // therefore gets the same title.
                    await PrepareTitleGroups(item, true, commonAttributes, titleAttributeSets, cancellationToken).ConfigureAwait(false);
                    continue;
                }

                // Each series key of the child must be present in titleAttributeSets, or the
                // indexer throws KeyNotFoundException.
                var titleAtributeSetPairs = item.Context.TitleGeneratingSeries.Keys.Select(id => Pair.Create(id, titleAttributeSets[id])).ToList();

                // At least one pair exists here, because children with no series were skipped
                // above.
                var t1 = titleAtributeSetPairs[0];
                var distinctAttributes = new HashSet<TitleValue>(t1.Second);
                foreach (var nextPair in titleAtributeSetPairs.Skip(1))
                {
                    distinctAttributes.IntersectWith(nextPair.Second);
                }

                var distinctAttributesList = distinctAttributes.ToList();

                // Subtract DistinctAttributes from all sets etc.
                var subtractResult = new Dictionary<string, List<TitleValue>>();
                var tSetEmptied = false;
                foreach (var currentPair in titleAtributeSetPairs)
                {
                    var updatedTitleAttributes = currentPair.Second.Except(distinctAttributesList).ToList();
                    subtractResult[currentPair.First] = updatedTitleAttributes;
                    if (updatedTitleAttributes.Count == 0)
                    {
                        // Marks that some series had only shared attributes left.
                        tSetEmptied = true;
                    }
                }

                // If a set was emptied and the child has children of its own, one shared attribute
                // moves back into every set: Description if present, otherwise the last shared
                // one. For example, a {X} and b {X, Z} give common {X} with a {} emptied; X then
                // moves back, leaving common {} with a {X} and b {Z, X}.
                if (tSetEmptied && item.Children.Count > 0)
                {
                    var descriptionAttribute = distinctAttributesList.FirstOrDefault(a => a.Name == "Description");
                    // A default TitleValue, from finding no Description, is recognised by its null
                    // Value.
                    if (descriptionAttribute.Value == null)
                    {
                        // Use the last attribute instead.
                        descriptionAttribute = distinctAttributesList.LastOrDefault();
                    }

                    if (descriptionAttribute.Value != null)
                    {
                        distinctAttributesList.Remove(descriptionAttribute);
                        foreach (var attrList in subtractResult.Values)
                        {
                            attrList.Add(descriptionAttribute);
                        }
                    }
                }

                // A new dictionary over the same lists, so later changes to its entries do not
                // affect the caller's map.
                var titleAttributeSetsUpdated = subtractResult.ToDictionary(p => p.Key, p => p.Value);

                await PrepareTitleGroups(item, false, distinctAttributesList, titleAttributeSetsUpdated, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Compares pairs by Key alone, hashing the key; the attribute collections are ignored.
        /// </summary>
        private static readonly IEqualityComparer<KeyValuePair<string, MetaAttributeCollection>> KeyComparer = new DelegatedEqualityComparer<KeyValuePair<string, MetaAttributeCollection>>((x, y) => Equals(x.Key, y.Key), x => x.Key.GetHashCode());

        /// <summary>
        /// Builds the root node even when no descendant is named. Legend groups collected by direct
        /// title-group children are merged first. The target's own legend group is added after
        /// them, only if it has at least one item.
        /// </summary>
        private static TitleGroupTree BuildTitleGroupTreeRoot(Dictionary<object, IExpressionContext> contexts, IExpressionContext parentContext, IDynamicTextGroup target)
        {
            if (!contexts.TryGetValue(target, out var ctx))
            {
                ctx = parentContext;
            }

            if (ctx.TitleGroupName == null)
            {
                return null;
            }

            var titleGroupTree = new TitleGroupTree(ctx.TitleGroupName, ctx);
            foreach (var child in target.Children)
            {
                BuildTitleGroupTree(contexts, ctx, child, titleGroupTree);
            }

            foreach (var childGroup in titleGroupTree.Children)
            {
                titleGroupTree.LegendGroups.AddRange(childGroup.LegendGroups);
            }

            if (target is IGroupWithLegend legendItemGroup
                && legendItemGroup.LegendItems != null
                && legendItemGroup.LegendItems.Count > 0)
            {
                titleGroupTree.LegendGroups.Add(legendItemGroup);
            }

            return titleGroupTree;
        }

        /// <summary>
        /// Recursively build a tree that reflects the structure of the outline tree but
        /// only includes those nodes that are tagged with a title group name.
        /// </summary>
        private static void BuildTitleGroupTree(IDictionary<object, IExpressionContext> contexts, IExpressionContext parentContext, IDynamicTextGroup target, TitleGroupTree currentTitleGroup)
        {
            if (!contexts.TryGetValue(target, out var ctx))
            {
                ctx = parentContext;
            }

            var legendItemGroup = target as IGroupWithLegend;
            if (ctx.TitleGroupName != null)
            {
                var newTitleGroup = new TitleGroupTree(ctx.TitleGroupName, ctx);
                currentTitleGroup.Children.Add(newTitleGroup);
                foreach (var child in target.Children)
                {
                    BuildTitleGroupTree(contexts, ctx, child, newTitleGroup);
                }

                foreach (var childGroup in newTitleGroup.Children)
                {
                    newTitleGroup.LegendGroups.AddRange(childGroup.LegendGroups);
                }

                if (legendItemGroup?.LegendItems != null)
                {
                    newTitleGroup.LegendGroups.Add(legendItemGroup);
                }

                return;
            }

            foreach (var child in target.Children)
            {
                BuildTitleGroupTree(contexts, ctx, child, currentTitleGroup);
            }

            if (legendItemGroup?.LegendItems != null && legendItemGroup.LegendItems.Count > 0)
            {
                currentTitleGroup.LegendGroups.Add(legendItemGroup);
            }
        }

        /// <summary>
        /// Creates the group's context and parses both its items and its legend items. A context is
        /// stored only when it is a different object from the parent's, which is what the parent
        /// fallback in later lookups relies on.
        /// </summary>
        private void ParseCore(IDictionary<object, IExpressionContext> contexts, List<(IExpressionContext context, IEnumerable<object> legendValues)> legendTargets, IList<Task> prepareTasks, IExpressionContext parentContext, IDynamicTextGroup target, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var context = target.CreateContext(parentContext);
            if (context != parentContext)
            {
                contexts[target] = context;
            }

            var items = target.Items.Concat((target as IGroupWithLegend)?.LegendItems ?? Enumerable.Empty<IDynamicTextItem>());
            foreach (var item in items)
            {
                var itemContext = item.CreateContext(context);
                if (itemContext != context)
                {
                    contexts[item] = itemContext;
                }

                // A null item text is parsed as an empty string.
                var expression = m_provider.Parse(m_parseConfiguration, item.GetText(itemContext) ?? string.Empty);
                // The expression is kept even when it has errors, because EvaluateItem later
                // evaluates every item's expression.
                item.DynamicText = expression;

                // Only error-free expressions are prepared.
                if (expression.Errors == null || expression.Errors.Count == 0)
                {
                    prepareTasks.Add(expression.Prepare(itemContext, cachePreference, cancellationToken));
                }

                // Items that draw their legend from other groups are recorded here so
                // PropagateLegendToGroups can fill them later.
                if (item is ILegendTarget legendTarget && legendTarget.LegendSources != null)
                {
                    legendTargets.Add((itemContext, legendTarget.LegendSources));
                }
            }

            foreach (var child in target.Children)
            {
                ParseCore(contexts, legendTargets, prepareTasks, context, child, cachePreference, cancellationToken);
            }
        }

        /// <summary>
        /// Walks only the groups' ordinary items; legend items are evaluated in EvaluateLegendItems
        /// instead. The context resolution mirrors ParseCore.
        /// </summary>
        private static void EvaluateCore(IDictionary<object, IExpressionContext> contexts, List<Task> evaluationTasks, IExpressionContext parentContext, IDynamicTextGroup target, CancellationToken cancellationToken)
        {
            if (!contexts.TryGetValue(target, out var context))
            {
                context = parentContext;
            }

            foreach (var item in target.Items)
            {
                if (!contexts.TryGetValue(item, out var itemContext))
                {
                    itemContext = context;
                }

                var itemTask = EvaluateItem(itemContext, item, cancellationToken);
                evaluationTasks.Add(itemTask);
            }

            foreach (var child in target.Children)
            {
                EvaluateCore(contexts, evaluationTasks, context, child, cancellationToken);
            }
        }

        /// <summary>
        /// Evaluates the item's expression, optionally flattens line breaks, truncates to
        /// MaxTextOutputLength and stores the result in TextOutput. The text may be null.
        /// </summary>
        private static async Task EvaluateItem(IExpressionContext itemContext, IDynamicTextItem item, CancellationToken cancellationToken)
        {
            var text = await item.DynamicText.Evaluate(itemContext, item.AlwaysEmptyIfError, cancellationToken).ConfigureAwait(false);
            if (item.RemoveNewLines)
            {
                text = ReplaceNewLine(text);
            }

            if (text != null && text.Length > MaxTextOutputLength)
            {
                text = text.Substring(0, MaxTextOutputLength);
            }

            item.TextOutput = text;
        }

        /// <summary>
        /// Empty entries are dropped when splitting, so consecutive line breaks collapse into one
        /// space and leading or trailing breaks vanish.
        /// </summary>
        private static string ReplaceNewLine(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var lines = text.Split(StringConstants.NewLineCharacters, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", lines);
        }

        /// <summary>
        /// A read-only context built from another: every value the source exposes at construction
        /// is taken over, except three. ChildContexts starts empty, PrepareDone is true and the
        /// formatted values come from the caller. Every mutating member routes to CheckPrepared, so
        /// any write attempt throws.
        /// </summary>
        private sealed class ExpressionContextCopy : IExpressionContext, IExpressionContextData
        {
            public ExpressionContextCopy(IExpressionContext sourceContext, Dictionary<string, IDictionary<ObservationValue, string>> formattedValues)
            {
                PrepareDone = true;
                CreateSample = sourceContext.CreateSample;
                MagnitudeNameProvider = sourceContext.MagnitudeNameProvider;
                FrequencyLanguageProvider = sourceContext.FrequencyLanguageProvider;
                OutputCulture = sourceContext.OutputCulture;
                DataLanguage = sourceContext.DataLanguage;
                AllSeries = sourceContext.AllSeries;
                AliasToId = sourceContext.AliasToId;
                UseListDescription = sourceContext.UseListDescription;
                Calendar = sourceContext.Calendar;
                DocumentDataMetadata = sourceContext.DocumentDataMetadata;
                DocumentData = sourceContext.DocumentData;
                ReferencedDocumentData = sourceContext.ReferencedDocumentData;
                Variables = sourceContext.Variables;
                ObservationValues = sourceContext.ObservationValues;
                FormattingGroups = sourceContext.FormattingGroups;
                TitleGeneratingSeries = sourceContext.TitleGeneratingSeries;
                SeriesAndDefaultFormattingGroup = sourceContext.SeriesAndDefaultFormattingGroup;
                CustomValues = sourceContext.CustomValues;
                DisplayRangeCalendar = sourceContext.DisplayRangeCalendar;
                Index = sourceContext.Index;
                IndexIsEndOfInterval = sourceContext.IndexIsEndOfInterval;
                DisabledProperties = sourceContext.DisabledProperties;
                LegendText = sourceContext.LegendText;
                DefaultTexts = sourceContext.DefaultTexts;
                // The copy never reports child contexts.
                ChildContexts = Array.Empty<IExpressionContext>();
                UseThousandSeparator = sourceContext.UseThousandSeparator;
                TitleAttributeSets = sourceContext.TitleAttributeSets;
                FormattedObservationValues = formattedValues;
            }

            public IExpressionContext CreateChildContext()
            {
                CheckPrepared();
                return null;
            }

            public IReadOnlyCollection<IExpressionContext> ChildContexts { get; }
            public void Prepare(IDictionary<string, IDictionary<ObservationValue, string>> formattedValues) => CheckPrepared();
            public bool PrepareDone { get; }

            public bool CreateSample { get; }
            public IScaleMagnitudeNameProvider MagnitudeNameProvider { get; }
            public IFrequencyLanguageProvider FrequencyLanguageProvider { get; }
            public CultureInfo OutputCulture { get; }
            public Language DataLanguage { get; }
            public IDictionary<string, SeriesData> AllSeries { get; }
            public IDictionary<string, string> AliasToId { get; }
            public SeriesCalendar Calendar { get; }
            public void SetDocumentData(DocumentPropertyMetadata metadata, object value) => CheckPrepared();

            public void UpdateDocumentData(string name, object value) => CheckPrepared();

            public void ReferenceDocumentData(string name) => CheckPrepared();

            public IDictionary<string, DocumentPropertyMetadata> DocumentDataMetadata { get; }
            public IDictionary<string, object> DocumentData { get; }
            public IReadOnlyDictionary<string, bool> ReferencedDocumentData { get; }
            public IReadOnlyDictionary<string, AnalyticsProperties.Analyses.DocumentVariable> Variables { get; }

            public IDictionary<string, int> FormattingGroups { get; }

            public void AddUsedValue(string formattingGroup, ObservationValue value) => CheckPrepared();
            public IEnumerable<(string, IReadOnlyCollection<ObservationValue>)> ObservationValues { get; }

            public IDictionary<string, IDictionary<ObservationValue, string>> FormattedObservationValues { get; }

            /// <summary>
            /// Not taken from the source, so it stays null unless set.
            /// </summary>
            public string TitleGroupName { get; set; }
            public IDictionary<string, MetaAttributeCollection> TitleGeneratingSeries { get; }
            public IDictionary<string, List<TitleValue>> TitleAttributeSets { get; set; }

            public IReadOnlyList<(string, string)> SeriesAndDefaultFormattingGroup { get; }

            public ICustomValueProvider CustomValues { get; }
            public SeriesCalendar DisplayRangeCalendar { get; }
            public PointInTime Index { get; }
            public bool IndexIsEndOfInterval { get; }
            public IDefaultTexts DefaultTexts { get; }
            public void SetDefaultText(string name, string value) => CheckPrepared();

            public void OverrideParent(IReadOnlyList<(string, string)> seriesAndDefaultFormattingGroup) => CheckPrepared();
            public void OverrideParent(ICustomValueProvider customValues) => CheckPrepared();
            public void OverrideParent(SeriesCalendar displayRangeCalendar) => CheckPrepared();
            public void OverrideParent(PointInTime index, bool indexIsEndOfInterval) => CheckPrepared();

            public IReadOnlyCollection<string> LegendText { get; }
            public void OverrideParentLegendText(IReadOnlyCollection<string> legendText) => CheckPrepared();

            public IReadOnlyDictionary<string, string> DisabledProperties { get; }
            public bool UseThousandSeparator { get; }
            public bool UseListDescription { get; }
            public void AddDisabledProperty(string propertyName, string reason) => CheckPrepared();

            /// <summary>
            /// Always throws; this is what makes the copy reject writes.
            /// </summary>
            private static void CheckPrepared()
            {
                throw new InvalidOperationException("Context is prepared (read-only).");
            }
        }

        /// <summary>
        /// A node of the title group tree. It pairs the document-data name that receives a title
        /// with the context that owns it. Children holds nested named groups, and LegendGroups
        /// holds the legend groups collected from its subtree. The constructor rejects a null name
        /// or context.
        /// </summary>
        private sealed class TitleGroupTree
        {
            public TitleGroupTree(string name, IExpressionContext context)
            {
                Name = name ?? throw new ArgumentNullException(nameof(name));
                Context = context ?? throw new ArgumentNullException(nameof(context));
                Children = new List<TitleGroupTree>();
                LegendGroups = new List<IGroupWithLegend>();
            }

            public string Name { get; }
            public IExpressionContext Context { get; }
            public List<TitleGroupTree> Children { get; }
            public List<IGroupWithLegend> LegendGroups { get; }
        }
    }
}

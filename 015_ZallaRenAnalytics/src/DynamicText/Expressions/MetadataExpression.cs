/*
 * Resolves a series reference in dynamic text and walks its dotted member chain to a final value
 * that EvaluateCore returns. The series comes from an explicit name, from the context's implicit
 * series groups (optionally narrowed by a numeric index), or from an overriding custom value, and
 * a non-overriding custom value wraps the series value. On the pass after preparation, with
 * sampling on, each chain step is annotated with its value and a text sample. Preparation always
 * signals completion through a lazily created task, which lets member suggestions wait until the
 * annotations exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using ExpressionType = ZallaRen.Analytics.DynamicText.ExpressionType;

namespace ZallaRen.Analytics.DynamicText.Expressions
{
    internal sealed class MetadataExpression : Expression
    {
        /// <summary>
        /// One placeholder is created per expression and shared by every SeriesValue it builds.
        /// </summary>
        private readonly PropertyValues.PlaceholderValue m_legendTextPlaceholder;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IDictionaryAttributeCollectionSource m_attributeSource;
        private readonly IEntityDefinitionCollectionSource m_definitionSource;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly ILogger m_logger;
        /// <summary>
        /// Created on demand by PreparedTask and completed in PrepareOverride's finally block; it
        /// stays null if no suggestion source asks for it.
        /// </summary>
        private volatile TaskCompletionSource<bool> m_preparedTask;
        /// <summary>
        /// Lets a task created after preparation has finished be completed immediately.
        /// </summary>
        private volatile bool m_prepareCompleted;

        public MetadataExpression(DynamicTextParser.ExpressionContext context, Dictionary<IRuleNode, Annotation> annotations, ITitleGenerator titleGenerator, IDictionaryAttributeCollectionSource attributeSource, IEntityDefinitionCollectionSource definitionSource, IEntityCatalog entityCatalog, ILogger logger)
            : base(ExpressionType.Series, annotations)
        {
            m_titleGenerator = titleGenerator;
            m_legendTextPlaceholder = new PropertyValues.PlaceholderValue(this, "Legend text", null);
            m_attributeSource = attributeSource;
            m_definitionSource = definitionSource;
            m_entityCatalog = entityCatalog;
            m_logger = logger;
            Context = context;
        }

        private DynamicTextParser.ExpressionContext Context { get; }

        protected override async Task PrepareOverride(IExpressionContext context, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            try
            {
                var rootProperty = Context.property();
                var indexNode = rootProperty?.INDEX();
                // The implicit series from the context, as (SeriesId, DefaultFormatting) pairs;
                // this list is replaced when a name or index picks a single series.
                var propertyGroups = (IReadOnlyList<(string SeriesId, string DefaultFormatting)>)context.SeriesAndDefaultFormattingGroup;

                var propertyName = rootProperty?.PROPERTY()?.Symbol.Text;
                if (String.IsNullOrEmpty(propertyName))
                {
                    // An overriding custom value is used without any series: an index is rejected,
                    // and the chain is walked from a CustomValue that has no inner value.
                    if (context.CustomValues != null && context.CustomValues.IsOverride)
                    {
                        if (indexNode != null)
                        {
                            ReportError(new TextErrorData("Index is not supported.", indexNode.Symbol));
                            return;
                        }

                        var customValue = new PropertyValues.CustomValue(this, context, null);
                        if (rootProperty != null && context.CreateSample && context.PrepareDone)
                        {
                            GetOrCreateAnnotation(rootProperty).Value = customValue;
                        }

                        await DetermineIntermediateResult(context, customValue, rootProperty?.property(), cachePreference, cancellationToken).ConfigureAwait(false);
                        return;
                    }

                    // The error is anchored on the first token that exists among the dot, the
                    // index and the expression-type token.
                    if (propertyGroups.Any() == false)
                    {
                        ReportError(new TextErrorData("No implicit series found in context.", rootProperty?.DOT()?.Symbol ?? rootProperty?.INDEX()?.Symbol ?? Context.EXPRESSION_TYPE().Symbol, TextError.NoImplicitSeries));
                        return;
                    }

                    if (indexNode != null)
                    {
                        // The numeric index is read from an annotation already stored for the root
                        // property. Without that annotation, preparation stops silently and leaves
                        // no result.
                        if (Annotations.TryGetValue(rootProperty, out var annotation))
                        {
                            if (annotation.Index.HasValue == false)
                            {
                                ReportError(new TextErrorData("Must use numeric indexer.", indexNode.Symbol));
                                return;
                            }

                            var index = annotation.Index.Value;

                            // With three implicit series, index 1 keeps only the second one, while
                            // index 3 or -1 is reported as out of range.
                            if (index < 0 || index >= propertyGroups.Count)
                            {
                                ReportError(new TextErrorData("Index out of range.", indexNode.Symbol));
                                return;
                            }

                            propertyGroups = new[] { propertyGroups[index] };
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (indexNode != null)
                    {
                        ReportError(new TextErrorData("Index is not supported.", indexNode.Symbol));
                        return;
                    }

                    // An explicit name becomes a single group with empty formatting, so its label
                    // falls back to "#" plus the name.
                    propertyGroups = new[] { (propertyName, String.Empty) };
                }

                var chosenChannelMetaAttributes = new List<(SeriesData SeriesData, string Label)>(propertyGroups.Count);
                // Every group must resolve to a series that is not in error; the first failure
                // reports an error and abandons the whole expression.
                foreach (var (p_seriesId, defaultFormatting) in propertyGroups)
                {
                    if (context.AllSeries.TryGetValue(p_seriesId, out var channel))
                    {
                        if (channel.IsError)
                        {
                            ReportPropertyChannelErrorProperty(rootProperty, channel);
                            return;
                        }

                        var label = defaultFormatting;
                        if (String.IsNullOrEmpty(label))
                        {
                            // For example, series id "S1" with empty default formatting gets the
                            // label "#S1".
                            label = "#" + p_seriesId;
                        }
                        chosenChannelMetaAttributes.Add((channel, label));
                    }
                    else
                    {
                        // The failed lookup leaves channel null, so the reported message falls
                        // back to "Series not found".
                        ReportPropertyChannelErrorProperty(rootProperty, channel);
                        return;
                    }
                }

                PropertyValues.PropertyValue value = new PropertyValues.SeriesValue(chosenChannelMetaAttributes, this, context, m_legendTextPlaceholder, m_titleGenerator, m_attributeSource, m_definitionSource, m_entityCatalog, m_logger);
                // A custom value that does not override wraps the series value instead of
                // replacing it.
                if (context.CustomValues != null && context.CustomValues.IsOverride == false)
                {
                    value = new PropertyValues.CustomValue(this, context, value);
                }

                if (rootProperty != null && context.CreateSample && context.PrepareDone)
                {
                    var annotation = GetOrCreateAnnotation(rootProperty);
                    // Titles are generated only for series that carry meta attributes, and the
                    // unique titles, joined by newlines, become the annotation's name.
                    var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", chosenChannelMetaAttributes.Where(s => s.SeriesData.MetaAttributes != null).Select(s => s.SeriesData.MetaAttributes), null, default, cancellationToken).ConfigureAwait(false);
                    annotation.PropertyName = String.Join("\n", titles.UniqueTitles);
                    annotation.Value = value;
                }

                // The chain starts at the root property's child, because the root itself named the
                // series.
                await DetermineIntermediateResult(context, value, rootProperty?.property(), cachePreference, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                // Runs on every early return and on exceptions too, so suggestion sources waiting
                // on PreparedTask are always released. The flag is set before the task is
                // completed.
                m_prepareCompleted = true;
                m_preparedTask?.TrySetResult(true);
            }
        }

        /// <summary>
        /// Each loop step asks the current value for the member named by propertyContext and then
        /// moves to that context's child. For a chain root.p1.p2, p1 is resolved on the series
        /// value, then p2 on p1's result, and the loop stops because p2 has no child. A null step
        /// ends the walk, which leaves a null result with TypeCode.Empty. With no chain, the value
        /// is still queried once, with a null context.
        /// </summary>
        private async Task DetermineIntermediateResult(IExpressionContext context, PropertyValues.PropertyValue value, DynamicTextParser.PropertyContext propertyContext, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var annotate = context.PrepareDone && context.CreateSample;

            do
            {
                value = await value.TryGetPropertyValue(propertyContext, cachePreference, cancellationToken).ConfigureAwait(false);
                if (value == null)
                {
                    break;
                }

                if (annotate && propertyContext != null)
                {
                    var annotation = GetOrCreateAnnotation(propertyContext);
                    annotation.Value = value;

                    // Each step's annotation gets the value, a text sample built from it, and any
                    // further details the value adds itself.
                    annotation.PropertySample = await BuildText(context, value, true, cancellationToken).ConfigureAwait(false);
                    await value.Annotate(annotation, cancellationToken).ConfigureAwait(false);
                }

                propertyContext = propertyContext?.property();
            } while (propertyContext != null);

            // Only the final value in the chain has its context prepared.
            value?.PrepareContext();

            IntermediateResult = value;
            ResultType = value?.ResultType ?? TypeCode.Empty;
        }

        internal override PropertyValues.PropertyValue EvaluateCore(IExpressionContext context)
        {
            // Returns whatever preparation stored; this is null before preparation or after it
            // stopped on an error.
            return IntermediateResult;
        }

        public override SuggestionSource TryGetSuggestionSource(int offset, bool force, IExpressionContext context)
        {
            if (Context == null)
            {
                return null;
            }

            var property = Context.property();
            if (property == null)
            {
                // Without a property, only a forced request with nothing but spaces after the
                // expression-type token gets the series list; the scan below matches the one in
                // DocumentExpression.
                if (force)
                {
                    var expressionType = Context.EXPRESSION_TYPE();
                    if (expressionType == null)
                    {
                        return null;
                    }

                    var stream = Context.Start.InputStream;
                    var text = stream.GetText(new Interval(0, stream.Size));

                    if (text[offset - 1] != ' ')
                    {
                        return null;
                    }

                    for (int i = offset - 1; i >= 0; i--)
                    {
                        var c = text[i];
                        if (i <= expressionType.Symbol.StopIndex)
                        {
                            break;
                        }
                        if (c != ' ')
                        {
                            return null;
                        }
                    }

                    return new SeriesSuggestionSource(context, offset);
                }

                return null;
            }

            // Narrows to the innermost property node that contains the character before the
            // cursor.
            property = property.FindContext(offset - 1) as DynamicTextParser.PropertyContext;
            if (property == null)
            {
                return null;
            }

            var dot = property.DOT()?.Symbol;
            var prop = property.PROPERTY()?.Symbol;

            // With the cursor just after a dot, suggestions list the members of the value
            // annotated on this property and replace any child name already typed.
            if (dot?.StopIndex + 1 == offset)
            {
                var existingText = property.property()?.PROPERTY()?.GetText() ?? String.Empty;
                return new PropertyValueSuggestionSource(PreparedTask, Annotations, property, offset, existingText);
            }

            // With the cursor on or just after a member name, the members come from the parent's
            // annotated value and replace the text from the name's start.
            if (prop != null && prop.StartIndex <= offset && prop.StopIndex + 1 >= offset)
            {
                if (property.Parent is DynamicTextParser.PropertyContext parent)
                {
                    return new PropertyValueSuggestionSource(PreparedTask, Annotations, parent, prop.StartIndex, prop.Text ?? String.Empty);
                }
            }

            return null;
        }

        /// <summary>
        /// Uses CompareExchange so that callers racing to create the task all get the same
        /// instance. If preparation has already flagged completion, the new task is completed at
        /// once, and TrySetResult makes a second completion from the finally block harmless.
        /// </summary>
        private Task PreparedTask
        {
            get
            {
                var tcs = m_preparedTask;
                if (tcs != null)
                {
                    return tcs.Task;
                }

                var newSource = new TaskCompletionSource<bool>();
                var previousSource = Interlocked.CompareExchange(ref m_preparedTask, newSource, null);
                if (previousSource != null)
                {
                    return previousSource.Task;
                }

                if (m_prepareCompleted)
                {
                    newSource.TrySetResult(true);
                }

                return newSource.Task;
            }
        }

        private void ReportPropertyChannelErrorProperty(DynamicTextParser.PropertyContext rootProperty, SeriesData channel)
        {
            // The series description is used as the message when a series was found in error;
            // otherwise the message is "Series not found".
            var message = channel?.Description ?? "Series not found";

            // The error is anchored on the most specific node available: the property name token,
            // then the whole root property, then the expression-type token.
            var rootListPropertyToken = rootProperty?.PROPERTY()?.Symbol;

            if (rootListPropertyToken != null)
            {
                ReportError(new TextErrorData(message, rootListPropertyToken));
                return;
            }

            if (rootProperty != null)
            {
                ReportError(new TextErrorData(message, rootProperty, TextError.Error));
                return;
            }

            ReportError(new TextErrorData(message, Context.EXPRESSION_TYPE().Symbol));
        }

        /// <summary>
        /// Lists every series id with its description, in dictionary order, inserted at the offset
        /// with no existing text.
        /// </summary>
        private sealed class SeriesSuggestionSource : SuggestionSource
        {
            private readonly IExpressionContext m_context;
            private readonly int m_offset;

            public SeriesSuggestionSource(IExpressionContext context, int offset)
            {
                m_context = context;
                m_offset = offset;
            }

            public override Task<(int, string, IReadOnlyCollection<(string, string, string)>)> LoadSuggestions(CancellationToken cancellationToken)
            {
                var suggestions = new List<(string, string, string)>(m_context.AllSeries.Count);
                foreach (var kvp in m_context.AllSeries)
                {
                    suggestions.Add((kvp.Key, kvp.Value.Description, null));
                }
                return Task.FromResult((m_offset, String.Empty, (IReadOnlyCollection<(string, string, string)>)suggestions));
            }
        }

        /// <summary>
        /// Lists the members of an annotated value once preparation has filled the annotations.
        /// </summary>
        private sealed class PropertyValueSuggestionSource : SuggestionSource
        {
            private readonly Task m_prepareDoneTask;
            private readonly Dictionary<IRuleNode, Annotation> m_annotations;
            private readonly DynamicTextParser.PropertyContext m_property;
            private readonly int m_offset;
            private readonly string m_existingText;

            public PropertyValueSuggestionSource(Task prepareDoneTask, Dictionary<IRuleNode, Annotation> annotations, DynamicTextParser.PropertyContext property, int offset, string existingText)
            {
                m_prepareDoneTask = prepareDoneTask;
                m_annotations = annotations;
                m_property = property;
                m_offset = offset;
                m_existingText = existingText;
            }

            public override async Task<(int, string, IReadOnlyCollection<(string, string, string)>)> LoadSuggestions(CancellationToken cancellationToken)
            {
                // The annotation map is filled during preparation, so it is read only after the
                // prepare task completes.
                await m_prepareDoneTask.ConfigureAwait(false);

                if (m_annotations.TryGetValue(m_property, out var annotation) &&
                    annotation.Value != null)
                {
                    var suggestions = await annotation.Value.ListProperties(cancellationToken).ConfigureAwait(false);
                    return (m_offset, m_existingText, suggestions);
                }
                // With no annotation, or no value on it, an empty list is returned along with the
                // same offset and text.
                return (m_offset, m_existingText, Array.Empty<(string, string, string)>());
            }
        }
    }
}

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ZallaRen.Analytics.Analyses.Models;
    using ZallaRen.Analytics.Analyses.SeriesList;
    using ZallaRen.Analytics.DynamicText;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Extensions;
    using ZallaRen.Communication.Entity;

    /// <summary>
    /// Gives the analysis properties to the dynamic text engine to access.
    /// </summary>
    public class TimeChartDynamicTextGroup : IDynamicTextGroup
    {
        /// <summary>
        /// Metadata definition for left axis designator.
        /// </summary>
        private static readonly DocumentPropertyMetadata LeftAxisDesignatorMetadata = new DocumentPropertyMetadata("LeftAxisDesignator", "Left axis designator", TypeCode.String, true);

        /// <summary>
        /// Metadata definition for right axis designator.
        /// </summary>
        private static readonly DocumentPropertyMetadata RightAxisDesignatorMetadata = new DocumentPropertyMetadata("RightAxisDesignator", "Right axis designator", TypeCode.String, true);

        /// <summary>
        /// Constant string for the full description property name.
        /// </summary>
        private const string FullDescription = "FullDescription";

        /// <summary>
        /// Constant string for the full description metadata comment.
        /// </summary>
        private const string FullDescriptionComment = "Full description";

        /// <summary>
        /// Constant string for the value label property name.
        /// </summary>
        private const string ValueLabel = "ValueLabel";

        /// <summary>
        /// Constant string for the value label metadata comment.
        /// </summary>
        private const string ValueLabelComment = "Value label";

        /// <summary>
        /// Constant string for the value property name.
        /// </summary>
        private const string Value = "Value";

        /// <summary>
        /// Constant string for the date property name.
        /// </summary>
        private const string Date = "Date";

        /// <summary>
        /// Constant string for the ordinal property name.
        /// </summary>
        private const string Ordinal = "Ordinal";

        /// <summary>
        /// The time chart analysis properties being described.
        /// </summary>
        private readonly TimeChartProperties m_properties;

        /// <summary>
        /// All the children dynamic text groups.
        /// </summary>
        private readonly List<IDynamicTextGroup> m_children;

        /// <summary>
        /// The horizontal axis unit.
        /// </summary>
        private string m_horizontalUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeChartDynamicTextGroup" /> class.
        /// </summary>
        /// <param name="analysisInformation">The analysis information being described.</param>
        /// <param name="properties">The analysis properties.</param>
        /// <param name="seriesDisplayUnit">The series display unit metadata attribute definition.</param>
        /// <param name="seriesCurrency">The series worksheet currency metadata attribute definition.</param>
        /// <param name="seriesUnit">The series worksheet unit metadata attribute definition.</param>
        /// <param name="horizontalCalendarAxis">The value indicating whether the horizontal axis has a calendar (as opposed to ordinal or none).</param>
        public TimeChartDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartProperties properties, DictionaryAttributeDefinition seriesDisplayUnit, DictionaryAttributeDefinition seriesCurrency, DictionaryAttributeDefinition seriesUnit, bool horizontalCalendarAxis)
        {
            m_properties = properties;
            // This must run after m_properties is assigned, because it reads the channels from it.
            // The value is consumed later in CreateContext.
            SetHorizontalUnit(seriesDisplayUnit, seriesCurrency, seriesUnit);

            // Graph groups of type None are kept out of every pane.
            var graphs = properties.Channels
                .Where(c => c.GraphGroupType != GraphGroupType.NotUsed)
                .ToLookup(g => g.PaneId);

            // On an ILookup, a missing key gives an empty sequence, not an exception. Graphs with
            // no pane id belong to the main area, which is always pane 1.
            var ungroupedGraphs = graphs[null];

            m_children = new List<IDynamicTextGroup>(properties.Panes.Channels.Count + 1)
            {
                new PaneDynamicTextGroup(analysisInformation, properties, properties, 1, ungroupedGraphs.AsReadOnlyCollection(), seriesDisplayUnit, seriesCurrency, seriesUnit, horizontalCalendarAxis),
            };

            // Numbering starts at 2 because the main area took index 1. Indexes above 1 become
            // axis-name suffixes, so the second pane uses XAXIS2, YAXISMAIN2 and YAXISALTERNATE2.
            var paneIndex = 2;
            foreach (var pane in properties.Panes.Channels)
            {
                m_children.Add(new PaneDynamicTextGroup(analysisInformation, properties, pane, paneIndex++, graphs[pane.ChannelId].AsReadOnlyCollection(), seriesDisplayUnit, seriesCurrency, seriesUnit, horizontalCalendarAxis));
            }

            m_children.Add(new ChartDynamicTextGroup(properties));
        }

        /// <inheritdoc/>
        public IEnumerable<IDynamicTextGroup> Children => m_children;

        /// <inheritdoc/>
        public IEnumerable<IDynamicTextItem> Items { get; } = Array.Empty<IDynamicTextItem>();

        /// <inheritdoc/>
        public IExpressionContext CreateContext(IExpressionContext context)
        {
            var childContext = context.CreateChildContext();
            // The automatic horizontal unit is the consensus value from SetHorizontalUnit; an
            // empty string means mixed or unknown units.
            childContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitXAxisMetadata, m_horizontalUnit);
            childContext.SetDocumentData(LeftAxisDesignatorMetadata, m_properties.LeftAxisDesignator);
            childContext.SetDocumentData(RightAxisDesignatorMetadata, m_properties.RightAxisDesignator);
            // Graphs whose legend mode is Automatic read this default through
            // DefaultTexts["LegendText"].
            childContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);
            childContext.TitleGroupName = "AutomaticTitle";

            // The legend gets its own child context so that disabling AutomaticTitle does not
            // affect the title texts that share childContext.
            var legendContext = childContext.CreateChildContext();
            legendContext.AddDisabledProperty("AutomaticTitle", "AutomaticTitle cannot be used in legend text.");
            // The legend keeps this context so its text can be evaluated later with the same
            // restrictions.
            m_properties.Legend.ExpressionContext = legendContext;

            return childContext;
        }

        /// <summary>
        /// Determines the unit information to use on all the series.
        /// </summary>
        /// <param name="seriesDisplayUnit">The series display unit metadata attribute definition.</param>
        /// <param name="seriesCurrency">The series worksheet currency metadata attribute definition.</param>
        /// <param name="seriesUnit">The series worksheet unit metadata attribute definition.</param>
        private void SetHorizontalUnit(DictionaryAttributeDefinition seriesDisplayUnit, DictionaryAttributeDefinition seriesCurrency, DictionaryAttributeDefinition seriesUnit)
        {
            string unit = null;
            // Only XY and plot-on-calendar groups drive the horizontal unit. Their first subgraph
            // is the horizontal-value series.
            foreach (var group in m_properties.Channels.Where(g => g.GraphGroupType == GraphGroupType.ScatterLine || g.GraphGroupType == GraphGroupType.ScatterBubble))
            {
                if (group.SubGraphs.Count > 0)
                {
                    // The evaluation blocks until the display unit is resolved, because this runs
                    // inside the constructor.
                    var displayUnitText = GetDisplayUnit(group.SubGraphs[0].Series, seriesDisplayUnit, seriesCurrency, seriesUnit, m_properties.DataLanguage).Result;
                    // This is a unit consensus. The first unit seen is kept, and any later
                    // different unit collapses the result to empty, which then stays empty. For
                    // example, "%", "%" gives "%", while "%", "USD", "%" gives "".
                    if (unit == null)
                    {
                        unit = displayUnitText;
                    }
                    else if (displayUnitText != unit)
                    {
                        unit = string.Empty;
                    }
                }
            }

            // With no qualifying group, or none with subgraphs, the unit stays null and is stored
            // as empty.
            m_horizontalUnit = unit ?? string.Empty;
        }

        /// <summary>
        /// Resolves the display unit of a series.
        /// </summary>
        /// <param name="series">The series for which the display unit is to be resolved.</param>
        /// <param name="seriesDisplayUnit">The series display unit metadata attribute definition.</param>
        /// <param name="seriesCurrency">The series worksheet currency metadata attribute definition.</param>
        /// <param name="seriesUnit">The series worksheet unit metadata attribute definition.</param>
        /// <param name="language">The language in which to format the display unit.</param>
        /// <returns>A <see cref="Task"/> that contains the display unit.</returns>
        private static async Task<string> GetDisplayUnit(Series series, DictionaryAttributeDefinition seriesDisplayUnit, DictionaryAttributeDefinition seriesCurrency, DictionaryAttributeDefinition seriesUnit, ZallaRen.Common.Translations.Language language)
        {
            // A subgraph without a series contributes an empty unit. This still counts in the
            // consensus, so one empty series mixed with "%" gives "".
            if (series == null)
            {
                return string.Empty;
            }

            // Percentage-sign metadata short-circuits the lookup and returns the translated
            // display unit. The ?. means this path can return null when no display unit is
            // attached.
            if (AnalysisUnits.TryGetDisplayUnit(series.MetaAttributes, out var unitsFromMetadata) && unitsFromMetadata.Equals(AnalysisUnits.PercentageSign))
            {
                return unitsFromMetadata.SeriesDisplayUnit?.GetTranslation(language);
            }

            // The second argument is passed as null. The boolean reports whether the text came
            // from the series' own metadata.
            var (displayUnitText, metaDataHasValue) = await SeriesListProcessor.EvaluateDisplayUnitWithSource(series.MetaAttributes, null, seriesUnit, seriesCurrency, language, CancellationToken.None).ConfigureAwait(false);

            // The evaluated text wins when it came from metadata, or when no display-unit
            // attribute exists to fall back on.
            if (displayUnitText != null && (metaDataHasValue || seriesDisplayUnit == null))
            {
                return displayUnitText;
            }

            // The fallback presents the metadata display unit through the attribute definition. If
            // either of them is missing, the result is empty.
            if (seriesDisplayUnit != null && unitsFromMetadata.SeriesDisplayUnit != null)
            {
                return await seriesDisplayUnit.GetValuePresentationText(unitsFromMetadata.SeriesDisplayUnit).ConfigureAwait(false);
            }

            return string.Empty;
        }

        /// <summary>
        /// Structure which describes the top level chart settings.
        /// </summary>
        private sealed class ChartDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// The chart properties.
            /// </summary>
            private readonly TimeChartProperties m_properties;

            /// <summary>
            /// Initializes a new instance of the <see cref="ChartDynamicTextGroup" /> class.
            /// </summary>
            /// <param name="properties">The chart properties.</param>
            public ChartDynamicTextGroup(TimeChartProperties properties)
            {
                m_properties = properties;
                Children = Array.Empty<IDynamicTextGroup>();
                Items = new IDynamicTextItem[]
                {
                    new MainTitleDynamicTextItem(properties.MainTitle),
                    new SubTitleDynamicTextItem(properties.Subtitle),
                    new HorizontalAxisTitleDynamicTextItem(properties.HorizontalScale),
                    new HorizontalValueAxisTitleDynamicTextItem(properties),
                    new HorizontalLabelPrefixDynamicTextItem(properties),
                    new HorizontalLabelSuffixDynamicTextItem(properties),
                    new CopyrightTitleDynamicTextItem(properties.Copyright),
                    new ToolTipPointInTimeDynamicTextItem(properties.ToolTipStyle.PointInTime),
                    new ToolTipValueDynamicTextItem(properties.ToolTipStyle.Value),
                };
            }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <inheritdoc />
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var childContext = context.CreateChildContext();

                // At chart level every plotted series is visible, but none of them has a default
                // format group.
                var seriesAndDefaultFormattingGroup = m_properties.Channels
                    .Where(c => c.GraphGroupType != GraphGroupType.NotUsed)
                    .SelectMany(c => c.SubGraphs)
                    .Select(sg => (inputChannelIds: sg.InputChannelId, defaultFormatGroup: string.Empty))
                    .ToList();

                childContext.OverrideParent(seriesAndDefaultFormattingGroup);

                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart main title settings.
        /// </summary>
        private sealed class MainTitleDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart main title properties.
            /// </summary>
            private readonly MainTitleProperties m_mainTitleProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="MainTitleDynamicTextItem" /> class.
            /// </summary>
            /// <param name="mainTitleProperties">The chart main title properties.</param>
            public MainTitleDynamicTextItem(MainTitleProperties mainTitleProperties)
            {
                m_mainTitleProperties = mainTitleProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                // Automatic mode emits the AutomaticTitle placeholder, which resolves through the
                // title group named by the root context. Modes other than Automatic and Custom
                // give an empty title.
                if (m_mainTitleProperties.TitleMode == ChartTitleMode.Automatic)
                {
                    return "{c AutomaticTitle}";
                }
                else if (m_mainTitleProperties.TitleMode == ChartTitleMode.Custom)
                {
                    return m_mainTitleProperties.CustomTitle;
                }

                return string.Empty;
            }

            /// <inheritdoc/>
            public string TextOutput
            {
                get => m_mainTitleProperties.TitleResult;
                set => m_mainTitleProperties.TitleResult = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_mainTitleProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart sub title settings.
        /// </summary>
        private sealed class SubTitleDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart sub title properties.
            /// </summary>
            private readonly SubtitleProperties m_subTitleProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="SubTitleDynamicTextItem" /> class.
            /// </summary>
            /// <param name="subTitleProperties">The chart sub title properties.</param>
            public SubTitleDynamicTextItem(SubtitleProperties subTitleProperties)
            {
                m_subTitleProperties = subTitleProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_subTitleProperties.Title;
            }

            /// <inheritdoc/>
            public string TextOutput
            {
                get => m_subTitleProperties.TitleResult;
                set => m_subTitleProperties.TitleResult = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_subTitleProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraphs panes settings.
        /// </summary>
        private sealed class PaneDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// The chart graph subgraph groups.
            /// </summary>
            private readonly IReadOnlyCollection<TimeChartGraphGroupProperties> m_groups;

            /// <summary>
            /// All the children dynamic text groups.
            /// </summary>
            private readonly List<IDynamicTextGroup> m_children;

            /// <summary>
            /// The observation label default text.
            /// </summary>
            private readonly string m_defaultObservationLabelText;

            /// <summary>
            /// The horizontal axis value label default text.
            /// </summary>
            private readonly string m_defaultAxisValueLabelText;

            /// <summary>
            /// The pane properties.
            /// </summary>
            private readonly IPaneProperties m_paneProperties;

            /// <summary>
            /// The horizontal axis name.
            /// </summary>
            private readonly string m_horizontalAxisName;

            /// <summary>
            /// The main axis name.
            /// </summary>
            private readonly string m_verticalAxisMain;

            /// <summary>
            /// The alternate axis name.
            /// </summary>
            private readonly string m_verticalAxisAlternate;

            /// <summary>
            /// The main axis unit.
            /// </summary>
            private string m_mainUnit;

            /// <summary>
            /// The alternate axis unit.
            /// </summary>
            private string m_alternateUnit;

            /// <summary>
            /// The value indicating whether an alternate scale exists.
            /// </summary>
            private bool m_hasAlternateScale;

            /// <summary>
            /// The value indicating whether a main scale exists.
            /// </summary>
            private bool m_hasMainScale;

            /// <summary>
            /// Initializes a new instance of the <see cref="PaneDynamicTextGroup"/> class.
            /// </summary>
            /// <param name="analysisInformation">The analysis information being described.</param>
            /// <param name="chartProperties">The time chart analysis properties.</param>
            /// <param name="paneProperties">The chart pane properties.</param>
            /// <param name="paneIndex">Index of the pane.</param>
            /// <param name="groups">The chart graph subgraph groups.</param>
            /// <param name="unitAttributeDefinition">The unit attribute definition to use on the all the series.</param>
            /// <param name="currencyAttributeDefinition">The currency attribute definition.</param>
            /// <param name="seriesUnit">The series worksheet unit metadata attribute definition.</param>
            /// <param name="horizontalCalendarAxis">The value indicating whether the horizontal axis has a calendar (as opposed to ordinal or none).</param>
            public PaneDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartProperties chartProperties, IPaneProperties paneProperties, int paneIndex, IReadOnlyCollection<TimeChartGraphGroupProperties> groups, DictionaryAttributeDefinition unitAttributeDefinition, DictionaryAttributeDefinition currencyAttributeDefinition, DictionaryAttributeDefinition seriesUnit, bool horizontalCalendarAxis)
            {
                m_groups = groups;
                m_paneProperties = paneProperties;

                m_horizontalAxisName = "XAXIS";
                m_verticalAxisMain = "YAXISMAIN";
                m_verticalAxisAlternate = "YAXISALTERNATE";

                // Pane 1 keeps the unsuffixed names, so its format groups match those used by the
                // main area.
                if (paneIndex > 1)
                {
                    m_horizontalAxisName += paneIndex.ToString();
                    m_verticalAxisMain += paneIndex.ToString();
                    m_verticalAxisAlternate += paneIndex.ToString();
                }

                m_defaultObservationLabelText = m_paneProperties.DefaultObservationLabelText;
                m_defaultAxisValueLabelText = m_paneProperties.DefaultAxisValueLabelText;

                // Synchronisation is read once, here, and then passed both to the unit merge and
                // to the axis groups, so they cannot disagree.
                var syncValues = m_paneProperties.GraphArea.SyncScaleMode == SyncScaleMode.Values;

                // This call also sets m_hasMainScale and m_hasAlternateScale, which
                // CreatePaneGroups reads in the statement further down. It must therefore run
                // first.
                var showMainAndAlternateScaleSuffix = DetermineUnitsAndScaleUse(unitAttributeDefinition, currencyAttributeDefinition, seriesUnit, chartProperties.DataLanguage, syncValues);

                // Value labels only matter for calendar axes. Ordinal or absent axes pass null.
                var labels = horizontalCalendarAxis ? LookupValueLabels(chartProperties) : null;

                // This map is built lazily, on the first annotation that needs it, and is shared
                // by every annotation in the pane. Keys are AnalysisChannelId values, so they must
                // be unique within the pane: ToDictionary throws on a duplicate key. Graphs with a
                // null id are left out.
                var graphIdToSeriesId = new Lazy<Dictionary<string, (TimeChartGraphProperties graph, string[] seriesIds)>>(
                    () => groups
                        .SelectMany(group =>
                        {
                            // When each subgraph has its own legend, each subgraph is an
                            // addressable graph with its single series. Otherwise the group is the
                            // graph, and it carries all of its subgraph series.
                            if (group.GroupInformation.HasOneLegendPerSubGraph)
                            {
                                return group.SubGraphs.Select(sg => ((TimeChartGraphProperties)sg, new[] { sg.InputChannelId }));
                            }

                            var groupGraph = ((TimeChartGraphProperties)group, group.SubGraphs.Select(sg => sg.InputChannelId).ToArray());
                            return groupGraph.Yield();
                        })
                        .Where(graph => graph.Item1.AnalysisChannelId != null)
                        .ToDictionary(
                            g => g.Item1.AnalysisChannelId,
                            g => g));

                IEnumerable<IDynamicTextItem> items = paneProperties.OrnamentCollection.Ornaments
                    .Select(annotation => new AnnotationDynamicTextItem(annotation, graphIdToSeriesId));

                // Pane 1 is the main area, whose subtitle is the chart subtitle handled by the
                // chart-level group. Only additional panes carry their own subtitle item.
                if (paneIndex > 1)
                {
                    items = items.Append(new SubTitleDynamicTextItem(paneProperties.Subtitle));
                }

                // The item sequence is materialised here, so that one annotation item exists per
                // ornament rather than a new item on every enumeration.
                Items = items.ToList();

                // The children are built in this order: graph groups, then axis groups, then axis
                // annotations. The engine receives them in this sequence.
                m_children = m_groups
                    .Select(g => (IDynamicTextGroup)new GraphGroupDynamicTextGroup(
                        analysisInformation,
                        g,
                        showMainAndAlternateScaleSuffix && g.GraphGroupType != GraphGroupType.Fill,
                        m_paneProperties.GraphArea.MainScaleToTheRight,
                        chartProperties.Legend.ShowAnalysisInLegend,
                        m_horizontalAxisName,
                        m_verticalAxisMain,
                        m_verticalAxisAlternate))
                    .Concat(CreatePaneGroups(m_paneProperties, syncValues))
                    .Concat(paneProperties.AxisAnnotationCollection.Annotations.Select(annotation => new AxisAnnotationValueLabelDynamicTextGroup(annotation, horizontalCalendarAxis, GetAxisFormatGroupName(annotation), chartProperties.DefaultHorizontalAxisValueLabelText, labels)))
                    .ToList();
            }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextGroup> Children => m_children;

            /// <inheritdoc />
            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <inheritdoc />
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                // Create context
                var childContext = context.CreateChildContext();

                var seriesAndDefaultFormattingGroup = new List<(string inputChannelIds, string defaultFormatGroup)>();

                foreach (var graph in m_groups)
                {
                    // Per-subgraph legends use each subgraph's own scale flag.
                    if (graph.GroupInformation.HasOneLegendPerSubGraph)
                    {
                        foreach (var subGraph in graph.SubGraphs)
                        {
                            seriesAndDefaultFormattingGroup.Add((subGraph.InputChannelId, subGraph.UseAlternateScale ? m_verticalAxisAlternate : m_verticalAxisMain));
                        }
                    }
                    else
                    {
                        var defaultGroup = graph.UseAlternateScale ? m_verticalAxisAlternate : m_verticalAxisMain;
                        // In XY-style groups the first subgraph supplies horizontal values and is
                        // formatted with the horizontal axis group. The remaining subgraphs use
                        // the group's vertical axis.
                        if (graph.GraphGroupType == GraphGroupType.ScatterLine || graph.GraphGroupType == GraphGroupType.ScatterBubble)
                        {
                            if (graph.SubGraphs.Count > 0)
                            {
                                seriesAndDefaultFormattingGroup.Add((graph.SubGraphs[0].InputChannelId, m_horizontalAxisName));
                            }

                            if (graph.SubGraphs.Count > 1)
                            {
                                seriesAndDefaultFormattingGroup.AddRange(graph.SubGraphs.Skip(1).Select(sg => (sg.InputChannelId, defaultGroup)));
                            }
                        }
                        else
                        {
                            seriesAndDefaultFormattingGroup.AddRange(graph.SubGraphs.Select(sg => (sg.InputChannelId, defaultGroup)));
                        }
                    }
                }

                childContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitYAxisMainMetadata, m_mainUnit);
                childContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitYAxisAlternateMetadata, m_alternateUnit);
                // Every series in the pane is exposed here with the axis whose formatting it
                // should borrow by default. Child groups narrow this list.
                childContext.OverrideParent(seriesAndDefaultFormattingGroup);
                childContext.SetDefaultText("ObservationLabelText", m_defaultObservationLabelText);
                childContext.SetDefaultText("AxisValueLabelText", m_defaultAxisValueLabelText);
                // The pane keeps its context so that texts evaluated later see the pane units and
                // defaults.
                m_paneProperties.PaneContext = childContext;

                return childContext;
            }

            /// <summary>
            /// Determines the unit information to use on all the series.
            /// </summary>
            /// <param name="unitAttributeDefinition">The unit attribute definition to use on the all the series.</param>
            /// <param name="currencyAttributeDefinition">The currency attribute definition.</param>
            /// <param name="seriesUnit">The series worksheet unit metadata attribute definition.</param>
            /// <param name="language">The data language to format with.</param>
            /// <param name="syncValues">True if all values should use the same scale, false to use wherever the individual values are mapped.</param>
            /// <returns>True if the series suffix displaying the active scale should be added, else false.</returns>
            private bool DetermineUnitsAndScaleUse(DictionaryAttributeDefinition unitAttributeDefinition, DictionaryAttributeDefinition currencyAttributeDefinition, DictionaryAttributeDefinition seriesUnit, ZallaRen.Common.Translations.Language language, bool syncValues)
            {
                string mainUnit = null;
                string alternateUnit = null;

                var hasMultipleMainUnits = false;
                var hasMultipleAlternateUnits = false;

                var showMainSuffix = false;
                var showAlternateSuffix = false;

                // For each scale, this collects a unit consensus and records whether any series
                // uses that scale. The hasMultiple flags are true as soon as one series is mapped
                // to the scale, whatever the number of units.
                foreach (var graph in m_groups)
                {
                    if (graph.GraphGroupType == GraphGroupType.ScatterLine || graph.GraphGroupType == GraphGroupType.ScatterBubble)
                    {
                        // XY and plot-on-calendar groups put their vertical series in the second
                        // subgraph. Groups with fewer than two subgraphs add nothing to either
                        // scale.
                        if (graph.SubGraphs.Count > 1)
                        {
                            var displayUnitText = GetDisplayUnit(graph.SubGraphs[1].Series, unitAttributeDefinition, currencyAttributeDefinition, seriesUnit, language).Result;
                            // XY-style groups choose the scale with the group flag, not per
                            // subgraph.
                            if (graph.UseAlternateScale)
                            {
                                if (alternateUnit == null)
                                {
                                    alternateUnit = displayUnitText;
                                }
                                else if (displayUnitText != alternateUnit)
                                {
                                    alternateUnit = string.Empty;
                                }

                                hasMultipleAlternateUnits = true;

                                // A suffix is only needed when at least one series on that scale
                                // appears in the legend. Hidden series still count toward the unit
                                // and the scale's existence.
                                if (!graph.HideFromLegend)
                                {
                                    showAlternateSuffix = true;
                                }
                            }
                            else
                            {
                                if (mainUnit == null)
                                {
                                    mainUnit = displayUnitText;
                                }
                                else if (displayUnitText != mainUnit)
                                {
                                    mainUnit = string.Empty;
                                }

                                hasMultipleMainUnits = true;

                                if (!graph.HideFromLegend)
                                {
                                    showMainSuffix = true;
                                }
                            }
                        }
                    }
                    else if (!graph.GroupInformation.AlternateScaleIsSetPerGroup)
                    {
                        foreach (var subGraph in graph.SubGraphs)
                        {
                            var displayUnitText = GetDisplayUnit(subGraph.Series, unitAttributeDefinition, currencyAttributeDefinition, seriesUnit, language).Result;
                            if (subGraph.UseAlternateScale)
                            {
                                if (alternateUnit == null)
                                {
                                    alternateUnit = displayUnitText;
                                }
                                else if (displayUnitText != alternateUnit)
                                {
                                    alternateUnit = string.Empty;
                                }

                                hasMultipleAlternateUnits = true;

                                if (!subGraph.HideFromLegend)
                                {
                                    showAlternateSuffix = true;
                                }
                            }
                            else
                            {
                                if (mainUnit == null)
                                {
                                    mainUnit = displayUnitText;
                                }
                                else if (displayUnitText != mainUnit)
                                {
                                    mainUnit = string.Empty;
                                }

                                hasMultipleMainUnits = true;

                                if (!subGraph.HideFromLegend)
                                {
                                    showMainSuffix = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the group sets the scale for all its subgraphs, the group's
                        // HideFromLegend decides the suffix, not each subgraph's.
                        if (graph.UseAlternateScale)
                        {
                            foreach (var subGraph in graph.SubGraphs)
                            {
                                var displayUnitText = GetDisplayUnit(subGraph.Series, unitAttributeDefinition, currencyAttributeDefinition, seriesUnit, language).Result;
                                if (alternateUnit == null)
                                {
                                    alternateUnit = displayUnitText;
                                }
                                else if (displayUnitText != alternateUnit)
                                {
                                    alternateUnit = string.Empty;
                                }
                            }

                            hasMultipleAlternateUnits = true;

                            if (!graph.HideFromLegend)
                            {
                                showAlternateSuffix = true;
                            }
                        }
                        else
                        {
                            foreach (var subGraph in graph.SubGraphs)
                            {
                                var displayUnitText = GetDisplayUnit(subGraph.Series, unitAttributeDefinition, currencyAttributeDefinition, seriesUnit, language).Result;
                                if (mainUnit == null)
                                {
                                    mainUnit = displayUnitText;
                                }
                                else if (displayUnitText != mainUnit)
                                {
                                    mainUnit = string.Empty;
                                }
                            }

                            hasMultipleMainUnits = true;

                            if (!graph.HideFromLegend)
                            {
                                showMainSuffix = true;
                            }
                        }
                    }
                }

                // With synchronised values both axes show one unit. A side with no series takes
                // the other side's unit, and differing units clear both. For example, main "%" and
                // alternate null give "%" on both; "%" and "USD" give "" on both.
                if (syncValues)
                {
                    if (mainUnit == null)
                    {
                        mainUnit = alternateUnit;
                    }

                    if (alternateUnit == null)
                    {
                        alternateUnit = mainUnit;
                    }

                    if (mainUnit != alternateUnit)
                    {
                        mainUnit = null;
                        alternateUnit = null;
                    }
                }

                // Null here means no series, or conflicting units under synchronisation. Either
                // way the stored unit is empty.
                m_mainUnit = mainUnit ?? string.Empty;
                m_alternateUnit = alternateUnit ?? string.Empty;
                m_hasMainScale = hasMultipleMainUnits;
                m_hasAlternateScale = hasMultipleAlternateUnits;

                // Scale suffixes are only added when the scales are independent and both of them
                // have a series shown in the legend. Otherwise the designator would not tell the
                // reader anything.
                return !syncValues && showMainSuffix && showAlternateSuffix;
            }

            /// <summary>
            /// Finds the value labels used for table items, if all series are using the same value labels.
            /// </summary>
            /// <param name="properties">The time chart properties.</param>
            /// <returns>The value labels if there is only one set of value labels used, else null.</returns>
            private static ValueLabels LookupValueLabels(TimeChartProperties properties)
            {
                // Hidden value labels give null, the same result as series with differing labels.
                if (!properties.HorizontalScale.ShowValueLabels)
                {
                    return null;
                }

                // Labels are only shared when every non-null series in a non-None group has labels
                // equal under the full-description comparer. Otherwise the result is the default,
                // null.
                return properties.Channels
                    .Where(sg => sg.GraphGroupType != GraphGroupType.NotUsed)
                    .SelectMany(g => g.SubGraphs.Select(sg => sg.Series))
                    .WhereNotNull()
                    .Select(s => s.Labels)
                    .AllSameOrDefault(ValueLabelLanguageComprarer.Default);
            }

            /// <summary>
            /// Gets the axis format group name for the annotation.
            /// </summary>
            /// <param name="annotation">The annotation.</param>
            /// <returns>The axis format group name for the annotation.</returns>
            private string GetAxisFormatGroupName(AxisAnnotationProperties annotation)
            {
                // A vertical annotation marks a horizontal position, so it is formatted with the
                // horizontal axis group. A horizontal one uses the vertical axis it is drawn
                // against.
                if (annotation.Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    return m_horizontalAxisName;
                }

                return annotation.UseAlternateScale ? m_verticalAxisAlternate : m_verticalAxisMain;
            }

            /// <summary>
            /// Creates the axis groups.
            /// </summary>
            /// <param name="paneProperties">The pane properties.</param>
            /// <param name="syncValues">True if all values should use the same scale, false to use wherever the individual values are mapped.</param>
            /// <returns>The axis groups.</returns>
            private IEnumerable<IDynamicTextGroup> CreatePaneGroups(IPaneProperties paneProperties, bool syncValues)
            {
                // With synchronised values both axis groups are always created, because every
                // series belongs to both. Otherwise an axis group exists only when some series is
                // mapped to that scale.
                if (syncValues || m_hasMainScale)
                {
                    yield return new VerticalAxisDynamicTextGroup(m_groups, paneProperties.MainScale, false, syncValues, m_verticalAxisMain, m_verticalAxisAlternate);
                }

                if (syncValues || m_hasAlternateScale)
                {
                    yield return new VerticalAxisDynamicTextGroup(m_groups, paneProperties.AlternateScale, true, syncValues, m_verticalAxisMain, m_verticalAxisAlternate);
                }
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraph label properties settings.
        /// </summary>
        private sealed class GraphGroupDynamicTextGroup : IGroupWithLegend
        {
            /// <summary>
            /// The chart graph subgraph group.
            /// </summary>
            private readonly TimeChartGraphGroupProperties m_group;

            /// <summary>
            /// The horizontal axis name.
            /// </summary>
            private readonly string m_horizontalAxisName;

            /// <summary>
            /// The main vertical axis name.
            /// </summary>
            private readonly string m_verticalAxisMainName;

            /// <summary>
            /// The alternate vertical axis name.
            /// </summary>
            private readonly string m_verticalAxisAlternateName;

            /// <summary>
            /// The items to include in the drawing.
            /// </summary>
            private readonly IList<IDynamicTextItem> m_items;

            /// <summary>
            /// The items to include in the legend.
            /// </summary>
            private readonly List<IDynamicTextItem> m_legendItems;

            /// <summary>
            /// Initializes a new instance of the <see cref="GraphGroupDynamicTextGroup" /> class.
            /// </summary>
            /// <param name="analysisInformation">The analysis information being described.</param>
            /// <param name="group">The chart graph subgraph group.</param>
            /// <param name="showMainAndAlternateScaleSuffix">If true, the graph descriptions for graphs using the alternate scale will have a suffix.</param>
            /// <param name="mainScaleToTheRight">If true, the main scale is drawn on the right of the main area.</param>
            /// <param name="showAnalysisInLegend">The value indicating whether the analysis information should be shown in the legend.</param>
            /// <param name="horizontalAxisName">The horizontal axis name.</param>
            /// <param name="verticalAxisMainName">The main vertical axis name.</param>
            /// <param name="verticalAxisAlternateName">The alternate vertical axis name.</param>
            public GraphGroupDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartGraphGroupProperties group, bool showMainAndAlternateScaleSuffix, bool mainScaleToTheRight, bool showAnalysisInLegend, string horizontalAxisName, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                m_group = group;
                m_horizontalAxisName = horizontalAxisName;
                m_verticalAxisMainName = verticalAxisMainName;
                m_verticalAxisAlternateName = verticalAxisAlternateName;

                var groupInformation = m_group.GroupInformation;

                // With one legend per subgraph, each subgraph becomes a child group. Its scale
                // comes from the group when the group sets it, and otherwise from the subgraph.
                if (groupInformation.HasOneLegendPerSubGraph)
                {
                    Children = m_group.SubGraphs.Select(sg => (IDynamicTextGroup)new SubGraphDynamicTextGroup(analysisInformation, sg, showMainAndAlternateScaleSuffix, groupInformation.AlternateScaleIsSetPerGroup ? group.UseAlternateScale : sg.UseAlternateScale, mainScaleToTheRight, showAnalysisInLegend, m_verticalAxisMainName, m_verticalAxisAlternateName)).ToList();

                    // In that case the group has no items of its own; every text lives in the
                    // subgraph children.
                    m_items = new List<IDynamicTextItem>();
                }
                else
                {
                    Children = Array.Empty<IDynamicTextGroup>();

                    m_items = new List<IDynamicTextItem>();
                    // Axis value labels are only created when the analysis supports them, the
                    // group has no input error and a display calendar exists. One label is created
                    // per subgraph.
                    if (analysisInformation.SupportsAxisValueLabels && !m_group.HasInputError && m_group.DisplayRangeCalendar != null)
                    {
                        foreach (var subGraph in m_group.SubGraphs)
                        {
                            m_items.Add(new AxisValueLabelDynamicTextItem(subGraph, m_group.DisplayRangeCalendar));
                        }
                    }

                    // With legend mode Hidden, the description and its suffix are evaluated as
                    // ordinary items and the legend list stays empty. In every other mode they are
                    // evaluated as legend items.
                    if (m_group.LegendTextMode == ChartTitleMode.Hidden)
                    {
                        m_items.Add(new GraphPropertyDynamicTextItem(m_group));
                        m_items.Add(new GraphDescriptionSuffixDynamicTextItem(group, showMainAndAlternateScaleSuffix, group.UseAlternateScale, mainScaleToTheRight, showAnalysisInLegend));

                        m_legendItems = new List<IDynamicTextItem>();
                    }
                    else
                    {
                        m_legendItems = new List<IDynamicTextItem>(2)
                        {
                            new GraphPropertyDynamicTextItem(m_group),
                            new GraphDescriptionSuffixDynamicTextItem(group, showMainAndAlternateScaleSuffix, group.UseAlternateScale, mainScaleToTheRight, showAnalysisInLegend),
                        };
                    }
                }
            }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextItem> Items => m_items;

            /// <inheritdoc />
            public object Key => m_group;

            /// <inheritdoc />
            public IReadOnlyCollection<IDynamicTextItem> LegendItems => m_legendItems;

            /// <inheritdoc />
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var childContext = context.CreateChildContext();

                List<(string inputChannelIds, string defaultFormatGroup)> seriesAndDefaultFormattingGroup;

                if (!m_group.GroupInformation.HasOneLegendPerSubGraph)
                {
                    // XY-style groups give their three roles three format groups. Subgraph 0 uses
                    // the horizontal axis, subgraph 1 uses the vertical axis, and any further
                    // subgraphs get no default group.
                    if (m_group.GraphGroupType == GraphGroupType.ScatterLine || m_group.GraphGroupType == GraphGroupType.ScatterBubble)
                    {
                        var verticalAxisGroup = m_group.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName;
                        seriesAndDefaultFormattingGroup = new List<(string inputChannelIds, string defaultFormatGroup)>();

                        if (m_group.SubGraphs.Count > 0)
                        {
                            seriesAndDefaultFormattingGroup.Add((m_group.SubGraphs[0].InputChannelId, m_horizontalAxisName));
                        }

                        if (m_group.SubGraphs.Count > 1)
                        {
                            seriesAndDefaultFormattingGroup.Add((m_group.SubGraphs[1].InputChannelId, verticalAxisGroup));
                        }

                        seriesAndDefaultFormattingGroup.AddRange(m_group.SubGraphs.Skip(2).Select(sg => (sg.InputChannelId, string.Empty)));
                    }
                    else if (m_group.GroupInformation.AlternateScaleIsSetPerGroup)
                    {
                        var verticalAxisGroup = m_group.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName;
                        seriesAndDefaultFormattingGroup = m_group.SubGraphs.Select(sg => (sg.InputChannelId, verticalAxisGroup)).ToList();
                    }
                    else
                    {
                        seriesAndDefaultFormattingGroup = m_group.SubGraphs.Select(sg => (sg.InputChannelId, sg.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName)).ToList();
                    }

                    // Groups with a single combined legend replace the inherited legend texts with
                    // an empty set.
                    childContext.OverrideParentLegendText(Array.Empty<string>());
                }
                else if (m_group.GroupInformation.AlternateScaleIsSetPerGroup)
                {
                    var verticalAxisGroup = m_group.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName;
                    seriesAndDefaultFormattingGroup = m_group.SubGraphs.Select(sg => (sg.InputChannelId, verticalAxisGroup)).ToList();
                }
                else
                {
                    seriesAndDefaultFormattingGroup = m_group.SubGraphs.Select(sg => (sg.InputChannelId, sg.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName)).ToList();
                }

                childContext.OverrideParent(seriesAndDefaultFormattingGroup);

                m_group.ExpressionContext = childContext;

                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraph label properties settings.
        /// </summary>
        private sealed class GraphPropertyDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart graph subgraph properties.
            /// </summary>
            private readonly TimeChartGraphProperties m_graphProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="GraphPropertyDynamicTextItem" /> class.
            /// </summary>
            /// <param name="graphProperties">The chart graph subgraph properties.</param>
            public GraphPropertyDynamicTextItem(TimeChartGraphProperties graphProperties)
            {
                m_graphProperties = graphProperties;
            }

            /// <summary>
            /// Gets or sets the parsed dynamic text owned by this instance.
            /// </summary>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var childContext = parentContext.CreateChildContext();
                // Legend descriptions may not use AutomaticTitle. The engine reports the given
                // message when a text tries to.
                childContext.AddDisabledProperty("AutomaticTitle", "AutomaticTitle cannot be used in legend text.");
                // The legend-text override is reset with null here. The single-legend and
                // range-label contexts pass an empty array instead.
                childContext.OverrideParentLegendText(null);

                // The graph keeps this child context, not the parent context, so later evaluations
                // see the same restrictions.
                m_graphProperties.ExpressionContext = childContext;
                return childContext;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                // When the graph has a chart error, the current description is returned as the
                // template. The error text is then kept, whatever the legend mode is.
                if (m_graphProperties.HasChartError)
                {
                    return m_graphProperties.Description;
                }

                if (m_graphProperties.LegendTextMode == ChartTitleMode.Automatic)
                {
                    // Automatic legend text comes from the default that the root group sets with
                    // SetDefaultText("LegendText").
                    return context.DefaultTexts["LegendText"];
                }
                else if (m_graphProperties.LegendTextMode == ChartTitleMode.Hidden)
                {
                    return string.Empty;
                }

                return m_graphProperties.CustomLegendText;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_graphProperties.Description;
                set => m_graphProperties.Description = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;
        }

        /// <summary>
        /// Structure which describes the chart subgraph graph group settings.
        /// </summary>
        private sealed class GraphDescriptionSuffixDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart graph group.
            /// </summary>
            private readonly TimeChartGraphProperties m_properties;

            /// <summary>
            /// The value indicating whether the graph group should show the main and alternate scale suffix.
            /// </summary>
            private readonly bool m_showMainAndAlternateScaleSuffix;

            /// <summary>
            /// The value indicating whether the graph property is using the alternate scale.
            /// </summary>
            private readonly bool m_isUsingAlternateScale;

            /// <summary>
            /// The value indicating whether the main scale should be on the right.
            /// </summary>
            private readonly bool m_mainScaleToTheRight;

            /// <summary>
            /// The value indicating whether the analysis description should be shown in the legend for this graph group.
            /// </summary>
            private readonly bool m_showAnalysisInLegend;

            /// <summary>
            /// Initializes a new instance of the <see cref="GraphDescriptionSuffixDynamicTextItem" /> class.
            /// </summary>
            /// <param name="properties">The chart graph group.</param>
            /// <param name="showMainAndAlternateScaleSuffix">The value indicating whether the graph group should show the main and alternate scale suffix.</param>
            /// <param name="isUsingAlternateScale">The value indicating whether the graph property is using the alternate scale.</param>
            /// <param name="mainScaleToTheRight">The value indicating whether the main scale should be on the right.</param>
            /// <param name="showAnalysisInLegend">The value indicating whether the analysis description should be shown in the legend for this graph group.</param>
            public GraphDescriptionSuffixDynamicTextItem(TimeChartGraphProperties properties, bool showMainAndAlternateScaleSuffix, bool isUsingAlternateScale, bool mainScaleToTheRight, bool showAnalysisInLegend)
            {
                m_properties = properties;
                m_showMainAndAlternateScaleSuffix = showMainAndAlternateScaleSuffix;
                m_isUsingAlternateScale = isUsingAlternateScale;
                m_mainScaleToTheRight = mainScaleToTheRight;
                m_showAnalysisInLegend = showAnalysisInLegend;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                var suffix = string.Empty;
                if (m_showMainAndAlternateScaleSuffix)
                {
                    // The designator names the side where the series' scale is drawn. An
                    // alternate-scale series is on the side opposite the main scale. For example,
                    // with the main scale to the right, alternate series get the left designator
                    // and main series get the right one.
                    if (m_isUsingAlternateScale)
                    {
                        // RemoveNewLines is true for this item, so a designator or description
                        // containing line breaks stays on one line.
                        suffix = m_mainScaleToTheRight ? "{c LeftAxisDesignator}" : "{c RightAxisDesignator}";
                    }
                    else
                    {
                        suffix = m_mainScaleToTheRight ? "{c RightAxisDesignator}" : "{c LeftAxisDesignator}";
                    }
                }

                if (m_showAnalysisInLegend)
                {
                    // The analysis description is appended with a leading space. When there is no
                    // designator, the suffix therefore starts with that space.
                    suffix += " {s .AnalysesDescription -p [ -s ] -m}";
                }

                return suffix;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_properties.DescriptionSuffix;
                set => m_properties.DescriptionSuffix = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => true;

            /// <inheritdoc/>
            public bool RemoveNewLines => true;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // This is evaluated in its own child context, so the AutomaticTitle restriction
                // stays local to the suffix.
                var context = parentContext.CreateChildContext();
                context.AddDisabledProperty("AutomaticTitle", "AutomaticTitle cannot be used in legend suffix.");
                context.OverrideParentLegendText(null);
                return context;
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraphs settings.
        /// </summary>
        private sealed class SubGraphDynamicTextGroup : IGroupWithLegend
        {
            /// <summary>
            /// The chart subgraph.
            /// </summary>
            private readonly TimeChartSubGraphProperties m_subGraph;

            /// <summary>
            /// The value indicating whether the graph property is using the alternate scale.
            /// </summary>
            private readonly bool m_isUsingAlternateScale;

            /// <summary>
            /// The main vertical axis name.
            /// </summary>
            private readonly string m_verticalAxisMainName;

            /// <summary>
            /// The alternate vertical axis name.
            /// </summary>
            private readonly string m_verticalAxisAlternateName;

            /// <summary>
            /// The items to include in the legend.
            /// </summary>
            private readonly List<IDynamicTextItem> m_legendItems;

            /// <summary>
            /// Initializes a new instance of the <see cref="SubGraphDynamicTextGroup" /> class.
            /// </summary>
            /// <param name="analysisInformation">The analysis information being described.</param>
            /// <param name="subGraph">The chart subgraph.</param>
            /// <param name="showMainAndAlternateScaleSuffix">If true, the graph descriptions for graphs using the alternate scale will have a suffix.</param>
            /// <param name="isUsingAlternateScale">The value indicating whether the graph property is using the alternate scale.</param>
            /// <param name="mainScaleToTheRight">If true, the main scale is drawn on the right of the main area.</param>
            /// <param name="showAnalysisInLegend">The value indicating whether the analysis information should be shown in the legend.</param>
            /// <param name="verticalAxisMainName">The main vertical axis name.</param>
            /// <param name="verticalAxisAlternateName">The alternate vertical axis name.</param>
            public SubGraphDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartSubGraphProperties subGraph, bool showMainAndAlternateScaleSuffix, bool isUsingAlternateScale, bool mainScaleToTheRight, bool showAnalysisInLegend, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                m_subGraph = subGraph;
                m_isUsingAlternateScale = isUsingAlternateScale;
                m_verticalAxisMainName = verticalAxisMainName;
                m_verticalAxisAlternateName = verticalAxisAlternateName;

                // Each subgraph owns one value-labels container, which has one child group per
                // label.
                Children = new IDynamicTextGroup[]
                {
                    new ValueLabelsDynamicTextGroup(subGraph.LegendLabelProperties),
                };

                var items = new List<IDynamicTextItem>();
                m_legendItems = new List<IDynamicTextItem>();

                // The same routing applies per subgraph: mode Hidden puts the description among the
                // plain items, and any other mode puts it among the legend items.
                if (m_subGraph.LegendTextMode == ChartTitleMode.Hidden)
                {
                    items.Add(new GraphPropertyDynamicTextItem(subGraph));
                    items.Add(new GraphDescriptionSuffixDynamicTextItem(subGraph, showMainAndAlternateScaleSuffix, isUsingAlternateScale, mainScaleToTheRight, showAnalysisInLegend));
                }
                else
                {
                    m_legendItems.Add(new GraphPropertyDynamicTextItem(subGraph));
                    m_legendItems.Add(new GraphDescriptionSuffixDynamicTextItem(subGraph, showMainAndAlternateScaleSuffix, isUsingAlternateScale, mainScaleToTheRight, showAnalysisInLegend));
                }

                // The axis value label requires analysis support, no input error and a display
                // calendar.
                if (analysisInformation.SupportsAxisValueLabels && !m_subGraph.HasInputError && m_subGraph.DisplayRangeCalendar != null)
                {
                    items.Add(new AxisValueLabelDynamicTextItem(subGraph, m_subGraph.DisplayRangeCalendar));
                }

                Items = items;
            }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <inheritdoc />
            public object Key => m_subGraph;

            /// <inheritdoc />
            public IReadOnlyCollection<IDynamicTextItem> LegendItems => m_legendItems;

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var verticalAxisGroup = m_isUsingAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName;
                // A subgraph context exposes only its own series, with the axis its scale maps to.
                var seriesAndDefaultFormattingGroup = new[]
                    {
                        (m_subGraph.InputChannelId, verticalAxisGroup),
                    };

                var graphChildContext = context.CreateChildContext();
                graphChildContext.OverrideParent(seriesAndDefaultFormattingGroup);

                // The inherited legend texts are cleared for the subgraph, as they are for
                // single-legend groups.
                graphChildContext.OverrideParentLegendText(Array.Empty<string>());

                m_subGraph.ExpressionContext = graphChildContext;

                return graphChildContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraph label properties settings.
        /// </summary>
        private sealed class ValueLabelsDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ValueLabelsDynamicTextGroup" /> class.
            /// </summary>
            /// <param name="valueLabels">The value labels properties.</param>
            public ValueLabelsDynamicTextGroup(ChartLabelProperties valueLabels)
            {
                Children = valueLabels.Labels.Select(l => new ValueLabelDynamicTextGroup(l)).ToList();
                Items = Array.Empty<IDynamicTextItem>();
            }

            /// <inheritdoc/>
            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <inheritdoc/>
            /// <remarks>Value Labels are only a container, all they describe is their children, so do not have any Items..</remarks>
            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                // The container adds nothing to the context, so its children inherit the subgraph
                // context directly.
                return context;
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraph value label settings.
        /// </summary>
        private sealed class ValueLabelDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// The value label properties.
            /// </summary>
            private readonly ValueLabelProperties m_valueLabelProperties;

            /// <summary>
            /// The dynamic item that stores the value label text.
            /// </summary>
            private readonly ValueLabelDynamicTextItem m_labelItem;

            /// <summary>
            /// Initializes a new instance of the <see cref="ValueLabelDynamicTextGroup" /> class.
            /// </summary>
            /// <param name="valueLabelProperties">The value label properties.</param>
            public ValueLabelDynamicTextGroup(ValueLabelProperties valueLabelProperties)
            {
                m_valueLabelProperties = valueLabelProperties;
                Children = Array.Empty<IDynamicTextGroup>();
                m_labelItem = new ValueLabelDynamicTextItem(valueLabelProperties);
            }

            /// <inheritdoc/>
            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <inheritdoc/>
            public IEnumerable<IDynamicTextItem> Items
            {
                get
                {
                    yield return m_labelItem;
                }
            }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var childContext = context.CreateChildContext();

                // Each value label evaluates at its own point in time.
                childContext.OverrideParent(m_valueLabelProperties.PointInTime, true);

                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart pane axis settings.
        /// </summary>
        private sealed class VerticalAxisDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// The chart graph subgraph group properties.
            /// </summary>
            private readonly IEnumerable<TimeChartGraphGroupProperties> m_properties;

            /// <summary>
            /// The value indicating whether the axis should be the alternate scale.
            /// </summary>
            private readonly bool m_isAlternateScale;

            /// <summary>
            /// The value indicating whether the scale should synchronise values.
            /// </summary>
            private readonly bool m_syncValues;

            /// <summary>
            /// The main vertical axis name.
            /// </summary>
            private readonly string m_verticalAxisMainName;

            /// <summary>
            /// The alternate vertical axis name.
            /// </summary>
            private readonly string m_verticalAxisAlternateName;

            /// <summary>
            /// Initializes a new instance of the <see cref="VerticalAxisDynamicTextGroup"/> class.
            /// </summary>
            /// <param name="properties">The chart graph subgraph group properties.</param>
            /// <param name="axisProperties">The axis properties.</param>
            /// <param name="isAlternateScale">The value indicating whether the axis should be the alternate scale.</param>
            /// <param name="syncValues">The value indicating whether the scale should synchronise values.</param>
            /// <param name="verticalAxisMainName">The main vertical axis name.</param>
            /// <param name="verticalAxisAlternateName">The alternate vertical axis name.</param>
            public VerticalAxisDynamicTextGroup(IEnumerable<TimeChartGraphGroupProperties> properties, ValueAxisProperties axisProperties, bool isAlternateScale, bool syncValues, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                m_properties = properties;
                m_isAlternateScale = isAlternateScale;
                m_syncValues = syncValues;
                m_verticalAxisMainName = verticalAxisMainName;
                m_verticalAxisAlternateName = verticalAxisAlternateName;

                Children = Array.Empty<IDynamicTextGroup>();
                Items = new IDynamicTextItem[]
                {
                    new VerticalAxisTitleDynamicTextItem(axisProperties, m_isAlternateScale),
                    new VerticalLabelPrefixDynamicTextItem(axisProperties),
                    new VerticalLabelSuffixDynamicTextItem(axisProperties),
                };
            }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <inheritdoc />
            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var defaultFormatGroup = m_isAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName;
                var seriesAndDefaultFormattingGroup = new List<(string inputChannelIds, string defaultFormatGroup)>();
                // The list contains only the series that are formatted against this axis. Under
                // synchronisation that is every series, whatever its scale flag.
                foreach (var graph in m_properties)
                {
                    if (graph.GroupInformation.HasOneLegendPerSubGraph)
                    {
                        foreach (var subGraph in graph.SubGraphs)
                        {
                            // Per-subgraph legends filter by each subgraph's own scale flag. All
                            // other groups filter by the group flag.
                            if (m_syncValues || subGraph.UseAlternateScale == m_isAlternateScale)
                            {
                                seriesAndDefaultFormattingGroup.Add((subGraph.InputChannelId, defaultFormatGroup));
                            }
                        }
                    }
                    else
                    {
                        if (m_syncValues || graph.UseAlternateScale == m_isAlternateScale)
                        {
                            // XY-style groups contribute only their second subgraph, the vertical
                            // series. The first one belongs to the horizontal axis.
                            if (graph.GraphGroupType == GraphGroupType.ScatterLine || graph.GraphGroupType == GraphGroupType.ScatterBubble)
                            {
                                if (graph.SubGraphs.Count > 1)
                                {
                                    seriesAndDefaultFormattingGroup.Add((graph.SubGraphs[1].InputChannelId, defaultFormatGroup));
                                }
                            }
                            else
                            {
                                seriesAndDefaultFormattingGroup.AddRange(graph.SubGraphs.Select(sg => (sg.InputChannelId, defaultFormatGroup)));
                            }
                        }
                    }
                }

                var childContext = context.CreateChildContext();
                childContext.OverrideParent(seriesAndDefaultFormattingGroup);

                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart pane axis title settings.
        /// </summary>
        private sealed class VerticalAxisTitleDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The axis properties.
            /// </summary>
            private readonly ValueAxisProperties m_axisProperties;

            /// <summary>
            /// The value indicating whether the axis should be the alternate scale.
            /// </summary>
            private readonly bool m_isAlternateScale;

            /// <summary>
            /// Initializes a new instance of the <see cref="VerticalAxisTitleDynamicTextItem" /> class.
            /// </summary>
            /// <param name="axisProperties">The axis properties.</param>
            /// <param name="isAlternateScale">The value indicating whether the axis should be the alternate scale.</param>
            public VerticalAxisTitleDynamicTextItem(ValueAxisProperties axisProperties, bool isAlternateScale)
            {
                m_axisProperties = axisProperties;
                m_isAlternateScale = isAlternateScale;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                // Automatic vertical titles resolve to the pane's merged unit for that scale,
                // which may be empty when units are mixed.
                if (m_axisProperties.TitleMode == ChartTitleMode.Automatic)
                {
                    if (!m_isAlternateScale)
                    {
                        return "{c AutomaticUnitYAxisMain}";
                    }
                    else
                    {
                        return "{c AutomaticUnitYAxisAlternate}";
                    }
                }
                else if (m_axisProperties.TitleMode == ChartTitleMode.Custom)
                {
                    return m_axisProperties.CustomTitle;
                }

                return string.Empty;
            }

            /// <inheritdoc/>
            public string TextOutput
            {
                get => m_axisProperties.Title;
                set => m_axisProperties.Title = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_axisProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart pane vertical axis prefix settings.
        /// </summary>
        private sealed class VerticalLabelPrefixDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The axis properties.
            /// </summary>
            private readonly ValueAxisProperties m_axisProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="VerticalLabelPrefixDynamicTextItem" /> class.
            /// </summary>
            /// <param name="axisProperties">The axis properties.</param>
            public VerticalLabelPrefixDynamicTextItem(ValueAxisProperties axisProperties)
            {
                m_axisProperties = axisProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_axisProperties.LabelPrefix;
            }

            /// <inheritdoc/>
            public string TextOutput
            {
                get => m_axisProperties.FormattedLabelPrefix;
                set => m_axisProperties.FormattedLabelPrefix = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => true;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_axisProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart pane vertical axis suffix settings.
        /// </summary>
        private sealed class VerticalLabelSuffixDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The axis properties.
            /// </summary>
            private readonly ValueAxisProperties m_axisProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="VerticalLabelSuffixDynamicTextItem" /> class.
            /// </summary>
            /// <param name="axisProperties">The axis properties.</param>
            public VerticalLabelSuffixDynamicTextItem(ValueAxisProperties axisProperties)
            {
                m_axisProperties = axisProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_axisProperties.LabelSuffix;
            }

            /// <inheritdoc/>
            public string TextOutput
            {
                get => m_axisProperties.FormattedLabelSuffix;
                set => m_axisProperties.FormattedLabelSuffix = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => true;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_axisProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart main horizontal axis title settings.
        /// </summary>
        private sealed class HorizontalAxisTitleDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart axis properties.
            /// </summary>
            private readonly TimeAxisProperties m_axisProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="HorizontalAxisTitleDynamicTextItem" /> class.
            /// </summary>
            /// <param name="axisProperties">The chart axis properties.</param>
            public HorizontalAxisTitleDynamicTextItem(TimeAxisProperties axisProperties)
            {
                m_axisProperties = axisProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                // The automatic horizontal title resolves to the chart-wide horizontal unit from
                // SetHorizontalUnit.
                if (m_axisProperties.TitleMode == ChartTitleMode.Automatic)
                {
                    return "{c AutomaticUnitXAxis}";
                }
                else if (m_axisProperties.TitleMode == ChartTitleMode.Custom)
                {
                    return m_axisProperties.CustomTitle;
                }

                return string.Empty;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_axisProperties.Title;
                set => m_axisProperties.Title = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_axisProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart main horizontal axis title settings.
        /// </summary>
        private sealed class HorizontalValueAxisTitleDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart properties.
            /// </summary>
            private readonly TimeChartProperties m_properties;

            /// <summary>
            /// Initializes a new instance of the <see cref="HorizontalValueAxisTitleDynamicTextItem" /> class.
            /// </summary>
            /// <param name="properties">The chart properties.</param>
            public HorizontalValueAxisTitleDynamicTextItem(TimeChartProperties properties)
            {
                m_properties = properties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                if (m_properties.HorizontalValueScale.TitleMode == ChartTitleMode.Automatic)
                {
                    return "{c AutomaticUnitXAxis}";
                }
                else if (m_properties.HorizontalValueScale.TitleMode == ChartTitleMode.Custom)
                {
                    return m_properties.HorizontalValueScale.CustomTitle;
                }

                return string.Empty;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_properties.HorizontalValueScale.Title;
                set => m_properties.HorizontalValueScale.Title = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // The horizontal-value texts see only the first subgraph of each XY-style group
                // that has subgraphs, which is the horizontal series of each group.
                var groups = m_properties.Channels
                    .Where(c => (c.GraphGroupType == GraphGroupType.ScatterLine || c.GraphGroupType == GraphGroupType.ScatterBubble) && c.SubGraphs.Count > 0)
                    .Select(c => (inputChannelId: c.SubGraphs[0].InputChannelId, defaultFormatGroup: "XAxis"))
                    .ToList();

                var childContext = parentContext.CreateChildContext();
                childContext.OverrideParent(groups);

                // The prefix, suffix and title of the horizontal value scale all build equal
                // contexts and store them on the same scale. Whichever is evaluated last is the
                // one that remains stored.
                m_properties.HorizontalValueScale.ExpressionContext = childContext;
                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart main horizontal axis prefix settings.
        /// </summary>
        private sealed class HorizontalLabelPrefixDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart properties.
            /// </summary>
            private readonly TimeChartProperties m_properties;

            /// <summary>
            /// Initializes a new instance of the <see cref="HorizontalLabelPrefixDynamicTextItem" /> class.
            /// </summary>
            /// <param name="axisProperties">The chart properties.</param>
            public HorizontalLabelPrefixDynamicTextItem(TimeChartProperties axisProperties)
            {
                m_properties = axisProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_properties.HorizontalValueScale.LabelPrefix;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_properties.HorizontalValueScale.FormattedLabelPrefix;
                set => m_properties.HorizontalValueScale.FormattedLabelPrefix = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => true;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var groups = m_properties.Channels
                    .Where(c => (c.GraphGroupType == GraphGroupType.ScatterLine || c.GraphGroupType == GraphGroupType.ScatterBubble) && c.SubGraphs.Count > 0)
                    .Select(c => (inputChannelId: c.SubGraphs[0].InputChannelId, defaultFormatGroup: "XAxis"))
                    .ToList();

                var childContext = parentContext.CreateChildContext();
                childContext.OverrideParent(groups);

                m_properties.HorizontalValueScale.ExpressionContext = childContext;
                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart main horizontal axis suffix settings.
        /// </summary>
        private sealed class HorizontalLabelSuffixDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart axis properties.
            /// </summary>
            private readonly TimeChartProperties m_properties;

            /// <summary>
            /// Initializes a new instance of the <see cref="HorizontalLabelSuffixDynamicTextItem" /> class.
            /// </summary>
            /// <param name="axisProperties">The chart axis properties.</param>
            public HorizontalLabelSuffixDynamicTextItem(TimeChartProperties axisProperties)
            {
                m_properties = axisProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_properties.HorizontalValueScale.LabelSuffix;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_properties.HorizontalValueScale.FormattedLabelSuffix;
                set => m_properties.HorizontalValueScale.FormattedLabelSuffix = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => true;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var groups = m_properties.Channels
                    .Where(c => (c.GraphGroupType == GraphGroupType.ScatterLine || c.GraphGroupType == GraphGroupType.ScatterBubble) && c.SubGraphs.Count > 0)
                    .Select(c => (inputChannelId: c.SubGraphs[0].InputChannelId, defaultFormatGroup: "XAxis"))
                    .ToList();

                var childContext = parentContext.CreateChildContext();
                childContext.OverrideParent(groups);

                m_properties.HorizontalValueScale.ExpressionContext = childContext;
                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart copyright title settings.
        /// </summary>
        private sealed class CopyrightTitleDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart copyright properties.
            /// </summary>
            private readonly CopyrightProperties m_properties;

            /// <summary>
            /// Initializes a new instance of the <see cref="CopyrightTitleDynamicTextItem" /> class.
            /// </summary>
            /// <param name="properties">The chart copyright properties.</param>
            public CopyrightTitleDynamicTextItem(CopyrightProperties properties)
            {
                m_properties = properties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_properties.CustomTitle;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_properties.Title;
                set => m_properties.Title = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_properties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the tooltip text settings.
        /// </summary>
        private sealed class ToolTipPointInTimeDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The text properties.
            /// </summary>
            private readonly ToolTipTextProperties m_textProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="ToolTipPointInTimeDynamicTextItem"/> class.
            /// </summary>
            /// <param name="textProperties">The text properties.</param>
            public ToolTipPointInTimeDynamicTextItem(ToolTipTextProperties textProperties)
            {
                m_textProperties = textProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_textProperties.Text;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_textProperties.TextOutput;
                set => m_textProperties.TextOutput = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // The tooltip texts each get a child context, so overrides made during evaluation
                // stay local to that tooltip.
                var childContext = parentContext.CreateChildContext();
                m_textProperties.ExpressionContext = childContext;
                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the tooltip text settings.
        /// </summary>
        private sealed class ToolTipValueDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The text properties.
            /// </summary>
            private readonly ToolTipTextProperties m_textProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="ToolTipValueDynamicTextItem"/> class.
            /// </summary>
            /// <param name="textProperties">The text properties.</param>
            public ToolTipValueDynamicTextItem(ToolTipTextProperties textProperties)
            {
                m_textProperties = textProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_textProperties.Text;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_textProperties.TextOutput;
                set => m_textProperties.TextOutput = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var childContext = parentContext.CreateChildContext();
                m_textProperties.ExpressionContext = childContext;
                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the value label settings.
        /// </summary>
        private sealed class ValueLabelDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The value label properties.
            /// </summary>
            private readonly ValueLabelProperties m_valueLabelProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="ValueLabelDynamicTextItem" /> class.
            /// </summary>
            /// <param name="valueLabelProperties">The value label properties.</param>
            public ValueLabelDynamicTextItem(ValueLabelProperties valueLabelProperties)
            {
                m_valueLabelProperties = valueLabelProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                return m_valueLabelProperties.CustomLabelText;
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_valueLabelProperties.LabelText;
                set => m_valueLabelProperties.LabelText = value;
            }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_valueLabelProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart pane annotation settings.
        /// </summary>
        private sealed class AnnotationDynamicTextItem : IDynamicTextItem, ILegendTarget
        {
            /// <summary>
            /// The annotation.
            /// </summary>
            private readonly OrnamentProperties m_annotation;

            /// <summary>
            /// The graph ID to graph map.
            /// </summary>
            private readonly Lazy<Dictionary<string, (TimeChartGraphProperties graph, string[] seriesIds)>> m_graphIdToGraph;

            /// <summary>
            /// Initializes a new instance of the <see cref="AnnotationDynamicTextItem"/> class.
            /// </summary>
            /// <param name="annotation">The annotation.</param>
            /// <param name="graphIdToGraph">The graph ID to graph map.</param>
            public AnnotationDynamicTextItem(OrnamentProperties annotation, Lazy<Dictionary<string, (TimeChartGraphProperties graph, string[] seriesIds)>> graphIdToGraph)
            {
                m_annotation = annotation;
                m_graphIdToGraph = graphIdToGraph;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                // Range labels in automatic mode use the pane's default observation label text.
                // Every other annotation uses its stored text as the template.
                if (m_annotation is RangeObservationLabelProperties rangeAnnotation && rangeAnnotation.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["ObservationLabelText"];
                }
                else
                {
                    return m_annotation.Text;
                }
            }

            /// <inheritdoc/>
            public string TextOutput
            {
                get => m_annotation.TextResult;
                set => m_annotation.TextResult = value;
            }

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // Non-range annotations reuse the pane context unchanged. Only range observation
                // labels get their own child context.
                var childContext = parentContext;

                if (m_annotation is RangeObservationLabelProperties rangeObservationAnnotation)
                {
                    var calendar = childContext.Calendar;

                    // Graph ids that are missing from the pane's map yield a default tuple whose
                    // graph is null. These are filtered out, so links to graphs in other panes, or
                    // to deleted graphs, are skipped.
                    var graphChannelIds = rangeObservationAnnotation.Channels
                        .Select(gr => m_graphIdToGraph.Value.TryGetValue(gr.GraphId, out var graph) ? graph : default)
                        .Where(graph => graph.graph != null)
                        .ToList();

                    // A child context is always created for range labels, even when no calendar or
                    // graph is available. The overrides below must never land on the shared pane
                    // context.
                    childContext = childContext.CreateChildContext();
                    // The calendar is only narrowed when at least one linked graph is found and
                    // the ambient context has a calendar. Otherwise the label keeps the inherited
                    // calendar.
                    if (graphChannelIds.Count > 0 && calendar != null)
                    {
                        var firstGraph = graphChannelIds[0].graph;
                        // This folds the data ranges of every linked graph into one span: the
                        // smallest start and the largest end. For example, ranges (5, 12) and (3,
                        // 9) give (3, 12). The seed is the first graph, so the list must not be
                        // empty; the Count check above guarantees that.
                        var (low, high) = graphChannelIds.Skip(1).Aggregate(
                            (firstGraph.DataRangeStart, firstGraph.DataRangeEnd),
                            (p, c) => (Math.Min(p.Item1, c.graph.DataRangeStart), Math.Max(p.Item2, c.graph.DataRangeEnd)));

                        // The offset calendar is widened or narrowed to the union of the linked
                        // graphs' data ranges. The two integers are deltas from the ambient
                        // calendar's first and last index. For example, a calendar with StartIndex
                        // 10 and Count 20 has its last index at 29. With low 12 and high 25, the
                        // deltas are 12 - 10 = 2 and 25 - 29 = -4.
                        var offset = new SeriesCalendar(calendar, low - calendar.StartIndex, high - (calendar.StartIndex + calendar.Count - 1));

                        // The annotation's range start and end are resolved against the data-range
                        // calendar, not the ambient one. A null or invalid position is first
                        // turned into an empty one. The trailing true on the end call marks that
                        // bound as the end of the range.
                        low = rangeObservationAnnotation.RangeStart.EmptyIfNullOrInvalid(calendar).GetCalendarIndex(offset);
                        high = rangeObservationAnnotation.RangeEnd.EmptyIfNullOrInvalid(calendar).GetCalendarIndex(offset, true);

                        // This second calendar is built the same way as the offset calendar, but
                        // from the annotation's own range. Placeholders in the label therefore see
                        // only the periods the annotation covers.
                        var commonCalendar = new SeriesCalendar(calendar, low - calendar.StartIndex, high - (calendar.StartIndex + calendar.Count - 1));
                        childContext.OverrideParent(commonCalendar);
                    }

                    // The label's series are every series id of the linked graphs, with no default
                    // format group. A group-level graph contributes all of its subgraph ids.
                    childContext.OverrideParent(graphChannelIds.SelectMany(gr => gr.seriesIds).Select(id => (id, string.Empty)).ToList());

                    childContext.OverrideParentLegendText(Array.Empty<string>());
                }

                m_annotation.ExpressionContext = childContext;
                return childContext;
            }

            /// <inheritdoc />
            public IEnumerable<object> LegendSources
            {
                get
                {
                    // Only range observation labels have legend sources. Every other annotation
                    // reports null rather than an empty sequence.
                    if (!(m_annotation is RangeObservationLabelProperties rangeObservationAnnotation))
                    {
                        return null;
                    }

                    // The legend sources are resolved through the same map as the context, so the
                    // two agree on which graphs are linked. The sequence is evaluated each time it
                    // is enumerated.
                    return rangeObservationAnnotation.Channels.Select(gr => m_graphIdToGraph.Value.TryGetValue(gr.GraphId, out var graph) ? graph.graph : null).Where(graph => graph != null);
                }
            }
        }

        /// <summary>
        /// Structure which describes the chart subgraph axis label settings.
        /// </summary>
        private sealed class AxisValueLabelDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart graph subgraph properties.
            /// </summary>
            private readonly TimeChartSubGraphProperties m_subGraph;

            /// <summary>
            /// The calendar of the subgraph.
            /// </summary>
            private readonly SeriesCalendar m_displayRangeCalendar;

            /// <summary>
            /// Initializes a new instance of the <see cref="AxisValueLabelDynamicTextItem" /> class.
            /// </summary>
            /// <param name="subGraph">The chart graph subgraph properties.</param>
            /// <param name="displayRangeCalendar">The calendar of the subgraph.</param>
            public AxisValueLabelDynamicTextItem(TimeChartSubGraphProperties subGraph, SeriesCalendar displayRangeCalendar)
            {
                m_subGraph = subGraph;
                m_displayRangeCalendar = displayRangeCalendar;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                if (m_subGraph.AxisLabel.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }
                else
                {
                    return m_subGraph.AxisLabel.Text;
                }
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_subGraph.AxisLabel.TextResult;
                set => m_subGraph.AxisLabel.TextResult = value;
            }

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // This looks up the format group that the parent assigned to this subgraph's
                // series. When the series is not listed, the value is null.
                var subGraphId = parentContext.SeriesAndDefaultFormattingGroup.Where(t => t.id == m_subGraph.InputChannelId).Select(t => t.group).FirstOrDefault();
                var childContext = parentContext.CreateChildContext();
                // The label is evaluated over the subgraph's display calendar and only its own
                // series.
                childContext.OverrideParent(m_displayRangeCalendar);
                childContext.OverrideParent(new[] { (m_subGraph.InputChannelId, subGraphId) });
                m_subGraph.AxisLabel.ExpressionContext = childContext;

                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart axis annotation label settings.
        /// </summary>
        private sealed class AxisAnnotationValueLabelDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// The axis annotation properties.
            /// </summary>
            private readonly AxisAnnotationProperties m_annotationProperties;

            /// <summary>
            /// A value indicating whether the horizontal axis is a real calendar.
            /// </summary>
            private readonly bool m_horizontalCalendarAxis;

            /// <summary>
            /// The axis format group name.
            /// </summary>
            private readonly string m_axisFormatGroupName;

            /// <summary>
            /// The default value for the horizontal calendar axis label.
            /// </summary>
            private readonly string m_defaultHorizontalAxisValueLabelText;

            /// <summary>
            /// The value label show on the horizontal axis.
            /// </summary>
            private readonly ValueLabels m_valueLabels;

            /// <summary>
            /// Initializes a new instance of the <see cref="AxisAnnotationValueLabelDynamicTextGroup" /> class.
            /// </summary>
            /// <param name="annotationProperties">The axis annotation properties.</param>
            /// <param name="horizontalCalendarAxis">The value indicating whether the horizontal axis has a calendar (as opposed to ordinal or none).</param>
            /// <param name="axisFormatGroupName">The axis format group name.</param>
            /// <param name="defaultHorizontalAxisValueLabelText">The default value label for the horizontal calendar axis.</param>
            /// <param name="valueLabels">The value label show on the horizontal axis.</param>
            public AxisAnnotationValueLabelDynamicTextGroup(AxisAnnotationProperties annotationProperties, bool horizontalCalendarAxis, string axisFormatGroupName, string defaultHorizontalAxisValueLabelText, ValueLabels valueLabels)
            {
                m_annotationProperties = annotationProperties;
                m_horizontalCalendarAxis = horizontalCalendarAxis;
                m_axisFormatGroupName = axisFormatGroupName;
                m_defaultHorizontalAxisValueLabelText = defaultHorizontalAxisValueLabelText;
                m_valueLabels = valueLabels;

                Items = new IDynamicTextItem[]
                {
                    new AxisAnnotationValueLabelDynamicTextItem(annotationProperties),
                    new AxisAnnotationAxisValueLabelDynamicTextItem(annotationProperties),
                };
            }

            /// <inheritdoc/>
            public IEnumerable<IDynamicTextGroup> Children => Array.Empty<IDynamicTextGroup>();

            /// <inheritdoc/>
            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var childContext = parentContext.CreateChildContext();

                // Vertical annotations on a calendar axis expose their position as a date, or as
                // an ordinal when the calendar has no frequency. Without a calendar, only
                // FullDescription is available.
                if (m_annotationProperties.Orientation == System.Windows.Controls.Orientation.Vertical && m_horizontalCalendarAxis)
                {
                    var calendar = parentContext.Calendar;
                    if (calendar == null)
                    {
                        childContext.OverrideParent(new DateCustomValueProvider(null, m_annotationProperties.Orientation));
                    }
                    else if (calendar.Frequency == SeriesCalendarFrequency.None)
                    {
                        childContext.OverrideParent(new OrdinalCustomValueProvider(m_annotationProperties.Orientation, m_valueLabels));
                    }
                    else
                    {
                        childContext.OverrideParent(new DateCustomValueProvider(calendar, m_annotationProperties.Orientation));
                    }
                }
                else
                {
                    // Every other annotation exposes its numeric position, formatted with the axis
                    // group chosen by GetAxisFormatGroupName.
                    var obsValue = new ObservationValue(m_annotationProperties.PositionValue);
                    var formattedValue = (obsValue, m_axisFormatGroupName);
                    childContext.OverrideParent(new ObservationValueCustomValueProvider(formattedValue, m_annotationProperties.Orientation));
                }

                var annotationPropertiesPositionPointInTime = m_annotationProperties.PositionPointInTime;
                // The position point in time is applied as well. The true flag is the same one
                // used for value labels.
                childContext.OverrideParent(annotationPropertiesPositionPointInTime, true);

                // Only vertical annotations, which are positions on the horizontal axis, take the
                // chart's horizontal axis-value default. Horizontal ones keep the pane default.
                if (m_annotationProperties.Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    childContext.SetDefaultText("AxisValueLabelText", m_defaultHorizontalAxisValueLabelText);
                }

                // The axis-label item stores this same context again in its own CreateContext, so
                // both items of the group share it.
                m_annotationProperties.AxisLabel.ExpressionContext = childContext;

                return childContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart annotation axis label settings.
        /// </summary>
        private sealed class AxisAnnotationAxisValueLabelDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart annotation axis properties.
            /// </summary>
            private readonly AxisAnnotationProperties m_annotationProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="AxisAnnotationAxisValueLabelDynamicTextItem" /> class.
            /// </summary>
            /// <param name="annotationProperties">The chart annotation axis properties.</param>
            public AxisAnnotationAxisValueLabelDynamicTextItem(AxisAnnotationProperties annotationProperties)
            {
                m_annotationProperties = annotationProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                if (m_annotationProperties.AxisLabel.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }
                else
                {
                    return m_annotationProperties.AxisLabel.Text;
                }
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_annotationProperties.AxisLabel.TextResult;
                set => m_annotationProperties.AxisLabel.TextResult = value;
            }

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_annotationProperties.AxisLabel.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Structure which describes the chart annotation group axis label settings.
        /// </summary>
        private sealed class AxisAnnotationValueLabelDynamicTextItem : IDynamicTextItem
        {
            /// <summary>
            /// The chart annotation axis properties.
            /// </summary>
            private readonly AxisAnnotationProperties m_annotationProperties;

            /// <summary>
            /// Initializes a new instance of the <see cref="AxisAnnotationValueLabelDynamicTextItem" /> class.
            /// </summary>
            /// <param name="annotationProperties">The chart annotation axis properties.</param>
            public AxisAnnotationValueLabelDynamicTextItem(AxisAnnotationProperties annotationProperties)
            {
                m_annotationProperties = annotationProperties;
            }

            /// <inheritdoc/>
            public string GetText(IExpressionContext context)
            {
                if (m_annotationProperties.Label.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }
                else
                {
                    return m_annotationProperties.Label.Text;
                }
            }

            /// <summary>
            /// Gets or sets the text result.
            /// </summary>
            public string TextOutput
            {
                get => m_annotationProperties.Label.TextResult;
                set => m_annotationProperties.Label.TextResult = value;
            }

            /// <inheritdoc/>
            public ParsedText DynamicText { get; set; }

            /// <inheritdoc/>
            public bool AlwaysEmptyIfError => false;

            /// <inheritdoc/>
            public bool RemoveNewLines => false;

            /// <inheritdoc/>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_annotationProperties.Label.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// A custom property provider for an observation value.
        /// </summary>
        private sealed class ObservationValueCustomValueProvider : ICustomValueProvider
        {
            /// <summary>
            /// The value.
            /// </summary>
            private readonly (ObservationValue observationValue, string formattingGroup)[] m_value;

            /// <summary>
            /// The axis orientation.
            /// </summary>
            private readonly System.Windows.Controls.Orientation m_orientation;

            /// <summary>
            /// Initializes a new instance of the <see cref="ObservationValueCustomValueProvider"/> class.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="orientation">The axis orientation.</param>
            public ObservationValueCustomValueProvider((ObservationValue observationValue, string formattingGroup) value, System.Windows.Controls.Orientation orientation)
            {
                m_value = new[] { value };
                m_orientation = orientation;
            }

            /// <summary>
            /// Gets a value indicating whether this instance is an override context.
            /// </summary>
            public bool IsOverride => true;

            /// <summary>
            /// Gets the dictionary of all supported property metadata.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        { Value.ToUpperInvariant(), new DocumentPropertyMetadata(Value, Value, TypeCode.Double, false) },
                        { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) },
                    };
                }
            }

            /// <summary>
            /// Attempts to get the value.
            /// </summary>
            /// <param name="propertyName">The property name.</param>
            /// <param name="value">The value.</param>
            /// <returns>True if the provider knows about the given property and the value has been successfully retrieved, otherwise false.</returns>
            public bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value)
            {
                // Names are matched upper-invariant, so placeholders are case-insensitive. The
                // keys of AllProperties use the same casing rule.
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        // The value is wrapped in a one-element array paired with its axis format
                        // group, so the engine formats it like an axis value.
                        value = (Value, Value, m_value);
                        return true;
                    case "FULLDESCRIPTION":
                        value = (FullDescription, FullDescriptionComment, new[] { m_orientation == System.Windows.Controls.Orientation.Vertical ? "Vertical line" : "Horizontal line" });
                        return true;
                }

                value = default;
                return false;
            }
        }

        /// <summary>
        /// A custom property provider for a date.
        /// </summary>
        private sealed class DateCustomValueProvider : ICustomValueProvider
        {
            /// <summary>
            /// The calendar.
            /// </summary>
            private readonly SeriesCalendar m_calendar;

            /// <summary>
            /// The axis orientation.
            /// </summary>
            private readonly System.Windows.Controls.Orientation m_orientation;

            /// <summary>
            /// Initializes a new instance of the <see cref="DateCustomValueProvider"/> class.
            /// </summary>
            /// <param name="calendar">The calendar.</param>
            /// <param name="orientation">The axis orientation.</param>
            public DateCustomValueProvider(SeriesCalendar calendar, System.Windows.Controls.Orientation orientation)
            {
                m_calendar = calendar;
                m_orientation = orientation;
            }

            /// <summary>
            /// Gets a value indicating whether this instance is an override context.
            /// </summary>
            public bool IsOverride => true;

            /// <summary>
            /// Gets the dictionary of all supported property metadata.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    // Without a calendar, Value and Date are not advertised, and TryGetValue
                    // returns false for them.
                    if (m_calendar == null)
                    {
                        return new Dictionary<string, DocumentPropertyMetadata>
                        {
                           { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) },
                        };
                    }

                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        { Value.ToUpperInvariant(), new DocumentPropertyMetadata(Value, Value, TypeCode.DateTime, false) },
                        { Date.ToUpperInvariant(), new DocumentPropertyMetadata(Date, Date, TypeCode.DateTime, false) },
                        { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) },
                    };
                }
            }

            /// <summary>
            /// Attempts to get the value.
            /// </summary>
            /// <param name="propertyName">The property name.</param>
            /// <param name="value">The value.</param>
            /// <returns>True if the provider knows about the given property and the value has been successfully retrieved, otherwise false.</returns>
            public bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        if (m_calendar != null)
                        {
                            value = (Value, Value, new DateIndexProperty(m_calendar));
                            return true;
                        }

                        break;
                    case "DATE":
                        if (m_calendar != null)
                        {
                            value = (Date, Date, new DateIndexProperty(m_calendar));
                            return true;
                        }

                        break;
                    case "FULLDESCRIPTION":
                        value = (FullDescription, FullDescriptionComment, new[] { m_orientation == System.Windows.Controls.Orientation.Vertical ? "Vertical line" : "Horizontal line" });
                        return true;
                }

                value = default;
                return false;
            }
        }

        /// <summary>
        /// Custom property: date.
        /// </summary>
        private sealed class DateIndexProperty : ICustomIndexedProperty
        {
            /// <summary>
            /// The calendar.
            /// </summary>
            private readonly SeriesCalendar m_calendar;

            /// <summary>
            /// Initializes a new instance of the <see cref="DateIndexProperty"/> class.
            /// </summary>
            /// <param name="calendar">The calendar.</param>
            public DateIndexProperty(SeriesCalendar calendar)
            {
                m_calendar = calendar;
            }

            /// <summary>
            /// Gets the property type used by this index.
            /// </summary>
            public TypeCode PropertyType => TypeCode.DateTime;

            /// <summary>
            /// Gets the property value given the observation period index.
            /// </summary>
            /// <param name="index">The observation period index.</param>
            /// <returns>The property value.</returns>
            public object this[int index]
            {
                get
                {
                    // The observation index is converted through the annotation's calendar and
                    // returned as a one-element array.
                    var date = m_calendar.GetTimeFromIndex(index);
                    return new[] { date };
                }
            }
        }

        /// <summary>
        /// Custom property: ordinal index.
        /// </summary>
        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            /// <summary>
            /// Gets the property type used by this index.
            /// </summary>
            public TypeCode PropertyType => TypeCode.Int32;

            /// <summary>
            /// Gets the property value given the observation period index.
            /// </summary>
            /// <param name="index">The observation period index.</param>
            /// <returns>The property value.</returns>
            public object this[int index] => new[] { index };
        }

        /// <summary>
        /// Custom property: value label.
        /// </summary>
        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            /// <summary>
            /// The value labels.
            /// </summary>
            private readonly ValueLabels m_labels;

            /// <summary>
            /// Initializes a new instance of the <see cref="ValueLabelProperty"/> class.
            /// </summary>
            /// <param name="labels">The value labels.</param>
            public ValueLabelProperty(ValueLabels labels)
            {
                m_labels = labels;
            }

            /// <summary>
            /// Gets the property type used by this index.
            /// </summary>
            public TypeCode PropertyType => TypeCode.String;

            /// <summary>
            /// Gets the property value given the observation period index.
            /// </summary>
            /// <param name="index">The observation period index.</param>
            /// <returns>The property value.</returns>
            public object this[int index]
            {
                // The value-label text for the index is looked up with a null second argument.
                get => new[] { m_labels.GetFullDescription(index, null) };
            }
        }

        /// <summary>
        /// A custom property provider for an ordinal.
        /// </summary>
        private sealed class OrdinalCustomValueProvider : ICustomValueProvider
        {
            /// <summary>
            /// The axis orientation.
            /// </summary>
            private readonly System.Windows.Controls.Orientation m_orientation;

            /// <summary>
            /// The value labels.
            /// </summary>
            private readonly ValueLabels m_valueLabels;

            /// <summary>
            /// Initializes a new instance of the <see cref="OrdinalCustomValueProvider"/> class.
            /// </summary>
            /// <param name="orientation">The axis orientation.</param>
            /// <param name="valueLabels">The value labels.</param>
            public OrdinalCustomValueProvider(System.Windows.Controls.Orientation orientation, ValueLabels valueLabels)
            {
                m_orientation = orientation;
                m_valueLabels = valueLabels;
            }

            /// <summary>
            /// Gets a value indicating whether this instance is an override context.
            /// </summary>
            public bool IsOverride => true;

            /// <summary>
            /// Gets the dictionary of all supported property metadata.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    var result = new Dictionary<string, DocumentPropertyMetadata>
                    {
                        { Value.ToUpperInvariant(), new DocumentPropertyMetadata(Value, Value, TypeCode.DateTime, false) },
                        { Ordinal.ToUpperInvariant(), new DocumentPropertyMetadata(Ordinal, Ordinal, TypeCode.Int32, false) },
                        { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) },
                    };

                    // ValueLabel is only advertised when shared labels exist, which keeps
                    // AllProperties consistent with TryGetValue.
                    if (m_valueLabels != null)
                    {
                        result.Add(ValueLabel.ToUpperInvariant(), new DocumentPropertyMetadata(ValueLabel, ValueLabelComment, TypeCode.String, false));
                    }

                    return result;
                }
            }

            /// <summary>
            /// Attempts to get the value.
            /// </summary>
            /// <param name="propertyName">The property name.</param>
            /// <param name="value">The value.</param>
            /// <returns>True if the provider knows about the given property and the value has been successfully retrieved, otherwise false.</returns>
            public bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        // Value maps to value-label text when shared labels exist, and to the
                        // plain ordinal index otherwise. Ordinal always gives the index.
                        if (m_valueLabels != null)
                        {
                            value = (Value, Value, new ValueLabelProperty(m_valueLabels));
                        }
                        else
                        {
                            value = (Value, Value, new OrdinalIndexProperty());
                        }

                        return true;
                    case "ORDINAL":
                        value = (Ordinal, Ordinal, new OrdinalIndexProperty());
                        return true;
                    case "FULLDESCRIPTION":
                        value = (FullDescription, FullDescriptionComment, new[] { m_orientation == System.Windows.Controls.Orientation.Vertical ? "Vertical line" : "Horizontal line" });
                        return true;
                    case "VALUELABEL":
                        // Without labels, the case falls through to return false.
                        if (m_valueLabels != null)
                        {
                            value = (ValueLabel, ValueLabelComment, new ValueLabelProperty(m_valueLabels));
                            return true;
                        }

                        break;
                }

                value = default;
                return false;
            }
        }
    }
}

/*
 * Builds the tree of dynamic-text groups and items through which a time chart's titles, legends,
 * axis titles, annotations and axis labels are evaluated. The root holds a group for the default
 * pane, one per extra pane and a chart-level group; panes hold graph-group, vertical-axis and
 * axis-annotation groups, which hold items. Constructors work out axis units once from series
 * DisplayUnit metadata; each CreateContext layers a child expression context over the one it is
 * given, adding units, default texts and series-to-axis formatting suffixes, and often stores it
 * on the matching properties object. Items return raw text from GetText and expose a TextOutput
 * property that writes to a result field such as TitleResult.
 */
using ZallaRen.Analytics.DynamicText;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    /// <summary>
    /// Root group: it has no items of its own. The pane groups and the chart group are its
    /// children, and its context adds the chart-wide horizontal unit, both axis designators and the
    /// default legend text.
    /// </summary>
    public class TimeChartDynamicTextGroup : IDynamicTextGroup
    {
        /// <summary>
        /// Registered as document data in CreateContext under the name LeftAxisDesignator, the same
        /// name GraphDescriptionSuffixDynamicTextItem puts in its {c LeftAxisDesignator}
        /// placeholder; the right-axis metadata below pairs with {c RightAxisDesignator} the same
        /// way.
        /// </summary>
        private static readonly DocumentPropertyMetadata LeftAxisDesignatorMetadata = new DocumentPropertyMetadata("LeftAxisDesignator", "Left axis designator", TypeCode.String, true);
        private static readonly DocumentPropertyMetadata RightAxisDesignatorMetadata = new DocumentPropertyMetadata("RightAxisDesignator", "Right axis designator", TypeCode.String, true);
        /// <summary>
        /// Property names and comments offered by the custom value providers near the end of the
        /// file; lookups compare the upper-invariant form, so VALUE, Value and value all reach the
        /// same entry.
        /// </summary>
        private const string FullDescription = "FullDescription";
        private const string FullDescriptionComment = "Full description";
        private const string ValueLabel = "ValueLabel";
        private const string ValueLabelComment = "Value label";
        private const string Value = "Value";
        private const string Date = "Date";
        private const string Ordinal = "Ordinal";
        /// <summary>
        /// Chart properties shared by reference with every child built in the constructor;
        /// CreateContext also writes the legend context back into it.
        /// </summary>
        private readonly TimeChartProperties<PaneProperties> m_properties;
        private readonly List<IDynamicTextGroup> m_children;
        /// <summary>
        /// Common horizontal unit across scatter groups, set once by FindUnit during construction;
        /// empty when there are no scatter groups or when their units differ.
        /// </summary>
        private string m_horizontalUnit;

        /// <summary>
        /// FindUnit runs first so the horizontal unit is ready before any context is created.
        /// Children are built in a fixed order: the default pane numbered 1, then each extra pane
        /// numbered from 2, then the chart group. The default pane receives the chart properties
        /// object twice, as both the chart and the pane properties.
        /// </summary>
        public TimeChartDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartProperties<PaneProperties> properties, Communication.Entity.DictionaryAttributeDefinition unitAttributeDefinition, bool horizontalCalendarAxis)
        {
            m_properties = properties;
            FindUnit(unitAttributeDefinition);

            // Groups of type None are left out of every pane. Grouping by PaneId lets each pane
            // fetch its own groups; a lookup returns an empty sequence for a key with no groups,
            // so a pane without graphs gets an empty collection rather than an error.
            ILookup<string, TimeChartGraphGroupProperties> paneGroupLookup = m_properties.Channels.Where(c => c.GraphGroupType != GraphGroupType.None).ToLookup(g => g.PaneId);
            // Lookups accept null keys, so the groups whose PaneId is null are the ones given to
            // the default pane.
            IEnumerable<TimeChartGraphGroupProperties> defaultPaneGroups = paneGroupLookup[null];

            m_children = new List<IDynamicTextGroup>(properties.Panes.Channels.Count + 1)
            {
                new PaneDynamicTextGroup(analysisInformation, properties, properties, 1, defaultPaneGroups.AsReadOnlyCollection(), unitAttributeDefinition, horizontalCalendarAxis)
            };

            // The number passed to each pane becomes a suffix on its axis names from 2 upward; for
            // example the second extra pane gets 3 and formats with XAXIS3, YAXISMAIN3 and
            // YAXISALTERNATE3.
            int index = 2;
            foreach (PaneProperties paneProperties in properties.Panes.Channels)
            {
                m_children.Add(new PaneDynamicTextGroup(analysisInformation, properties, paneProperties, index++, paneGroupLookup[paneProperties.ChannelId].AsReadOnlyCollection(), unitAttributeDefinition, horizontalCalendarAxis));
            }
           
            // The chart group comes after all panes; it holds the titles that are not tied to a
            // single pane.
            m_children.Add(new ChartDynamicTextGroup(properties));
        }

        /// <summary>
        /// Only scatter-line and scatter-bubble groups feed the horizontal unit, and only through
        /// their first subgraph, the one the pane context formats with the horizontal axis name.
        /// The first unit seen is kept while later units match; one mismatch turns it into an empty
        /// string, and it stays empty afterwards because a later non-empty unit never equals it.
        /// For units m, m, s the result is empty; for m, m it is m.
        /// </summary>
        private void FindUnit(Communication.Entity.DictionaryAttributeDefinition unitAttribute)
        {
            string commonUnit = null;

            foreach (TimeChartGraphGroupProperties group in m_properties.Channels.Where(g => g.GraphGroupType == GraphGroupType.ScatterLine || g.GraphGroupType == GraphGroupType.ScatterBubble))
            {
                // Groups without subgraphs are skipped so that reading the first subgraph below
                // cannot go out of range.
                if (group.SubGraphs.Count == 0 && group.SubGraphs.Count <=0)
                {
                    continue;
                }

                string unit = GetUnit(group.SubGraphs[0].Series, unitAttribute);

                if (commonUnit == null)
                {
                    commonUnit = unit;
                }
                else if (unit != commonUnit)
                {
                    commonUnit = string.Empty;
                }
            }

            // Null here means no scatter group contributed a unit; it is stored as empty so the
            // document data never receives null.
            m_horizontalUnit = commonUnit ?? string.Empty;
        }

        /// <summary>
        /// Resolves a series' display unit text: the DisplayUnit meta attribute is read and turned
        /// into presentation text by the unit attribute definition. A null series, a null
        /// definition or a missing attribute each give an empty string, which the callers compare
        /// like any other unit, so a unitless series next to one with a unit makes the shared unit
        /// empty.
        /// </summary>
        private static string GetUnit(Series series, Communication.Entity.DictionaryAttributeDefinition unitAttribute)
        {
            if (series == null)
            {
                return string.Empty;
            }

            string unitMetadata;
            // The presentation text is requested with no cancellation and waited for synchronously
            // through Result, so this call blocks until the text is available.
            return unitAttribute != null && series.MetaAttributes.TryGetFirstValue("DisplayUnit", out unitMetadata)
                ? unitAttribute.GetValuePresentationText(unitMetadata, CancellationToken.None).Result
                : string.Empty;
        }

        /// <summary>
        /// Children are fixed at construction; Items is always empty because the root contributes
        /// only context, not text.
        /// </summary>
        public IEnumerable<IDynamicTextGroup> Children => m_children;

        public IEnumerable<IDynamicTextItem> Items => Enumerable.Empty<IDynamicTextItem>();

        /// <summary>
        /// Adds chart-wide data to a child of the given context: the common horizontal unit, both
        /// axis designators and the LegendText default that GraphPropertyDynamicTextItem reads in
        /// automatic mode. The returned context is the one the children build on, so AutomaticTitle
        /// stays usable there; only the separate legend context refuses it.
        /// </summary>
        public IExpressionContext CreateContext(IExpressionContext context)
        {
            IExpressionContext localContext = context.CreateChildContext();

            localContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitXAxisMetadata, m_horizontalUnit);
            localContext.SetDocumentData(LeftAxisDesignatorMetadata, m_properties.LeftAxisDesignator);
            localContext.SetDocumentData(RightAxisDesignatorMetadata, m_properties.RightAxisDesignator);
            localContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);

            // The title group name uses the same AutomaticTitle name that the main title item
            // places in its automatic placeholder.
            localContext.TitleGroupName = "AutomaticTitle";

            // The legend context is a child of the local context, so it still sees the units and
            // designators set above while AutomaticTitle is refused there with the given message.
            // It is handed to the legend properties rather than returned, so no group below
            // inherits the restriction.
            IExpressionContext legendContext = localContext.CreateChildContext();
            legendContext.AddDisabledProperty(WellKnownChartDocumentProperties.AutomaticTitleUpper, "AutomaticTitle cannot be used in legend text.");

            m_properties.Legend.ExpressionContext = legendContext;
            return localContext;
        }

        private sealed class ChartDynamicTextGroup : IDynamicTextGroup
        {
            private readonly TimeChartProperties<PaneProperties> m_properties;

            public ChartDynamicTextGroup(TimeChartProperties<PaneProperties> properties)
            {
                m_properties = properties;

                Children = Enumerable.Empty<IDynamicTextGroup>();
                Items = new IDynamicTextItem[]
                {
                    new MainTitleDynamicTextItem(properties.MainTitle),
                    new SubTitleDynamicTextItem(properties.Subtitle),
                    new HorizontalAxisTitleDynamicTextItem(properties.HorizontalScale),
                    new HorizontalValueAxisTitleDynamicTextItem(properties),
                    new CopyrightTitleDynamicTextItem(properties.Copyright)
                };
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Pairs the input channel of every subgraph in every non-None group, across all panes,
            /// with an empty default suffix and passes that list to OverrideParent, so the chart
            /// titles see every series with an empty suffix instead of one of the pane axis names.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext localContext = context.CreateChildContext();

                List<(string SeriesId, string DefaultSuffix)> idToFormattingGroupSuffix = m_properties.Channels
                    .Where(c => c.GraphGroupType != GraphGroupType.None)
                    .SelectMany(c => c.SubGraphs)
                    .Select(sg => (sg.InputChannelId, ""))
                    .ToList();
                
                localContext.OverrideParent(idToFormattingGroupSuffix);

                return localContext;
            }
        }

        /// <summary>
        /// Main title text: automatic mode yields a placeholder string rather than finished text,
        /// custom mode yields the stored custom title, and any other mode yields empty text.
        /// </summary>
        private sealed class MainTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly MainTitleProperties m_mainTitleProperties;

            public MainTitleDynamicTextItem(MainTitleProperties mainTitleProperties)
            {
                m_mainTitleProperties = mainTitleProperties;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_mainTitleProperties.TitleMode)
                {
                    case ChartTitleMode.Automatic:
                        return "{c AutomaticTitle}";

                    case ChartTitleMode.Custom:
                        return m_mainTitleProperties.CustomTitle;

                    default:
                        return string.Empty;
                }
            }

            /// <summary>
            /// Reads and writes TitleResult, a field separate from CustomTitle, so writing output
            /// never changes the text GetText returns.
            /// </summary>
            public string TextOutput
            {
                get { return m_mainTitleProperties.TitleResult; }
                set { m_mainTitleProperties.TitleResult = value; }
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Adds no layer of its own: the parent context is stored on the title properties and
            /// returned unchanged, so the title sees exactly the chart group's context.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_mainTitleProperties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Subtitle text is returned as stored whatever the mode; this item serves the chart
        /// subtitle and the subtitles of panes numbered above 1.
        /// </summary>
        private sealed class SubTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly SubtitleProperties m_subTitleProperties;

            public SubTitleDynamicTextItem(SubtitleProperties subTitleProperties)
            {
                m_subTitleProperties = subTitleProperties;
            }

            public string GetText(IExpressionContext context)
            {
                return m_subTitleProperties.Title;
            }

            /// <summary>
            /// Output goes to TitleResult, apart from the Title that GetText returns.
            /// </summary>
            public string TextOutput
            {
                get { return m_subTitleProperties.TitleResult; }
                set { m_subTitleProperties.TitleResult = value; }
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Stores and returns the parent context unchanged, as the main title item does.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_subTitleProperties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// One pane's group: works out the pane's axis units and which vertical scales are used,
        /// names the pane's axes, and holds its annotation items plus its graph, vertical-axis and
        /// axis-annotation groups.
        /// </summary>
        private sealed class PaneDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// Graph groups drawn in this pane, already filtered to exclude type None; the vertical
            /// axis groups created for the pane read the same collection.
            /// </summary>
            private readonly IReadOnlyCollection<TimeChartGraphGroupProperties> m_groups;
            private readonly List<IDynamicTextGroup> m_children;
            /// <summary>
            /// Default observation and axis value label texts copied from the pane properties when
            /// the group is built; later changes to the pane properties do not reach these fields.
            /// </summary>
            private readonly string m_defaultObservationLabelText;
            private readonly string m_defaultAxisValueLabelText;
            private readonly IPaneProperties m_paneProperties;
            /// <summary>
            /// Axis formatting group names; pane 1 keeps the bare names and higher panes append
            /// their number.
            /// </summary>
            private readonly string m_horizontalAxisName;
            private readonly string m_verticalAxisMain;
            private readonly string m_verticalAxisAlternate;

            /// <summary>
            /// Set only by DetermineUnitsAndScaleUse in the constructor; the units feed the pane
            /// context and the two flags decide which vertical axis groups CreatePaneGroups yields.
            /// </summary>
            private string m_mainUnit;
            private string m_alternateUnit;
            private bool m_hasAlternateScale;
            private bool m_hasMainScale;

            public PaneDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartProperties<PaneProperties> chartProperties, IPaneProperties paneProperties, int paneIndex, IReadOnlyCollection<TimeChartGraphGroupProperties> groups, Communication.Entity.DictionaryAttributeDefinition unitAttributeDefinition, bool horizontalCalendarAxis)
            {
                m_groups = groups;
                m_paneProperties = paneProperties;
                int paneCounter = paneIndex;

                m_horizontalAxisName = "XAXIS";
                m_verticalAxisMain = "YAXISMAIN";
                m_verticalAxisAlternate = "YAXISALTERNATE";

                // Only panes above 1 get a numeric suffix, so the default pane's names have none;
                // pane 2 becomes XAXIS2, YAXISMAIN2 and YAXISALTERNATE2.
                if (paneCounter > 1)
                {
                    m_horizontalAxisName += paneCounter;
                    m_verticalAxisMain += paneCounter;
                    m_verticalAxisAlternate += paneCounter;
                }

                m_defaultObservationLabelText = m_paneProperties.DefaultObservationLabelText;
                m_defaultAxisValueLabelText = m_paneProperties.DefaultAxisValueLabelText;

                // With values synchronised between the scales, both axes share one unit, both
                // vertical axis groups are always created and no main/alternate designator suffix
                // is shown.
                bool syncValues = m_paneProperties.GraphArea.SyncScaleMode == SyncScaleMode.Values;
                // Must run before the children are built below, because CreatePaneGroups reads the
                // scale flags this call sets.
                bool showMainAndAlternateScaleSuffix = DetermineUnitsAndScaleUse(unitAttributeDefinition, syncValues);

                // Value labels are looked up only for a calendar horizontal axis; otherwise the
                // axis annotation groups receive null.
                ValueLabels labels = horizontalCalendarAxis ? LookupValueLabels(chartProperties) : null;

                // Maps each legend-bearing graph's AnalysisChannelId to the graph and the input
                // channel ids of its series, for observation annotations to resolve their
                // references. Lazy defers the build until an annotation first reads it, and all
                // annotations of the pane share the one map. AnalysisChannelId values must be
                // unique within the pane, since ToDictionary throws on a repeated key.
                Lazy<Dictionary<string, (TimeChartGraphProperties Graph, string[] SeriesIds)>> graphIdToSeriesId = new Lazy<Dictionary<string, (TimeChartGraphProperties, string[])>>(() =>
                    groups.SelectMany(group =>
                    {
                        // A group with one legend per subgraph contributes each subgraph as its
                        // own graph with a single series id; any other group contributes itself
                        // once with the ids of all its subgraphs.
                        if (group.GroupInformation.HasOneLegendPerSubGraph)
                        {
                            return group.SubGraphs.Select(sg => ((TimeChartGraphProperties)sg, new[] { sg.InputChannelId }));
                        }

                        var result = ( Graph: (TimeChartGraphProperties)group, SeriesIds: group.SubGraphs.Select(sg => sg.InputChannelId).ToArray() );
                        return result.Yield();
                    })
                    .ToDictionary(g => g.Item1.AnalysisChannelId));

                // Ornaments from both ornament collections become annotation items, each holding
                // the pane's shared lazy graph map.
                IEnumerable<IDynamicTextItem> expressionItems =
                    paneProperties.OrnamentCollection.Ornaments
                        .Concat(paneProperties.OrnamentCollection2.Ornaments)
                        .Select(annotation => new AnnotationDynamicTextItem(annotation, graphIdToSeriesId));

                // Only panes numbered above 1 get a subtitle item of their own, appended after the
                // annotations.
                if (paneCounter > 1)
                {
                    expressionItems = expressionItems.Concat(new[] { new SubTitleDynamicTextItem(paneProperties.Subtitle) });
                }

                // Materialised once so the annotation items are not recreated on each enumeration
                // of Items.
                Items = expressionItems.ToList();

                // Children in order: one group per graph group, then the vertical axis groups,
                // then one group per axis annotation. Fill groups never get the main/alternate
                // scale suffix even when the pane shows it for other groups.
                m_children = groups.Select(g => new GraphGroupDynamicTextGroup(analysisInformation, g, showMainAndAlternateScaleSuffix && g.GraphGroupType != GraphGroupType.Fill, m_paneProperties.GraphArea.MainScaleToTheRight, chartProperties.Legend.ShowAnalysisInLegend, m_horizontalAxisName, m_verticalAxisMain, m_verticalAxisAlternate))
                    .Concat(CreatePaneGroups(m_paneProperties, syncValues))
                    .Concat(m_paneProperties.AxisAnnotationCollection.Annotations.Select(annotation => new AxisAnnotationValueLabelDynamicTextGroup(annotation, horizontalCalendarAxis, GetAxisFormatGroupName(annotation), chartProperties.DefaultHorizontalAxisValueLabelText, labels)))
                    .ToList();
            }

            /// <summary>
            /// Returns the value labels used by the ordinal axis annotation provider, or null when
            /// the horizontal scale hides value labels.
            /// </summary>
            private static ValueLabels LookupValueLabels(TimeChartProperties<PaneProperties> properties)
            {
                if (!properties.HorizontalScale.ShowValueLabels)
                {
                    return null;
                }

                // If all graphs in the chart represent the same value labels, return them. Otherwise,
                // return null.
                return properties.Channels.Where(sg => sg.GraphGroupType != GraphGroupType.None).SelectMany(g => g.SubGraphs).Where(sg => sg.Series != null).Select(sg => sg.Series.Labels).AllSameOrDefault();
            }

            /// <summary>
            /// Chooses the formatting group for an axis annotation's value: a vertical line marks a
            /// position on the horizontal axis, so it uses the pane's horizontal axis name; a
            /// horizontal line uses the main or alternate vertical axis name according to its
            /// scale. In pane 2 a vertical line gives XAXIS2.
            /// </summary>
            private string GetAxisFormatGroupName(AxisAnnotationProperties annotation)
            {
                if (annotation.Orientation == Orientation.Vertical)
                {
                    return m_horizontalAxisName;
                }

                if (annotation.UseAlternateScale)
                {
                    return m_verticalAxisAlternate;
                }

                return m_verticalAxisMain;
            }

            /// <summary>
            /// Yields a vertical axis group for each scale that holds at least one series, or for
            /// both when values are synchronised; as an iterator it runs during the ToList in the
            /// constructor, after the scale flags have been set.
            /// </summary>
            private IEnumerable<IDynamicTextGroup> CreatePaneGroups(IPaneProperties paneProperties, bool syncValues)
            {
                if (syncValues || m_hasMainScale)
                {
                    yield return new VerticalAxisDynamicTextGroup(m_groups, paneProperties.MainScale, false, syncValues, m_verticalAxisMain, m_verticalAxisAlternate);
                }
                
                if (syncValues || m_hasAlternateScale)
                {
                    yield return new VerticalAxisDynamicTextGroup(m_groups, paneProperties.AlternateScale, true, syncValues, m_verticalAxisMain, m_verticalAxisAlternate);
                }
            }

            public IEnumerable<IDynamicTextGroup> Children => m_children;

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Builds the pane's series-to-axis map before creating the child context. Scatter
            /// groups send their first subgraph to the horizontal axis and the rest to the group's
            /// vertical axis; other groups send every subgraph to the group's vertical axis; groups
            /// with one legend per subgraph use each subgraph's own scale flag.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var axisOverrideNames = new List<(string SeriesId, string DefaultSuffix)>();

                foreach (TimeChartGraphGroupProperties g in m_groups)
                {
                    // Handled first and left with continue, so the scatter and per-group rules
                    // below never see these groups.
                    if (g.GroupInformation.HasOneLegendPerSubGraph)
                    {
                        foreach (TimeChartSubGraphProperties subGraph in g.SubGraphs)
                        {
                            var name = subGraph.UseAlternateScale ? m_verticalAxisAlternate : m_verticalAxisMain;
                            axisOverrideNames.Add((subGraph.InputChannelId, name));
                        }
                        continue;
                    }

                    string defaultGroup = g.UseAlternateScale ? m_verticalAxisAlternate : m_verticalAxisMain;

                    // Example: a scatter group with subgraphs x, y, z on the main scale in pane 1
                    // maps x to XAXIS and both y and z to YAXISMAIN.
                    if (g.GraphGroupType == GraphGroupType.ScatterLine || g.GraphGroupType == GraphGroupType.ScatterBubble)
                    {
                        if (g.SubGraphs.Count > 0)
                        {
                            axisOverrideNames.Add((g.SubGraphs[0].InputChannelId, m_horizontalAxisName));
                        }
                        if (g.SubGraphs.Count > 1)
                        {
                            axisOverrideNames.AddRange(g.SubGraphs.Skip(1).Select(sg => (sg.InputChannelId, defaultGroup)));
                        }
                    }
                    else
                    {
                        axisOverrideNames.AddRange(g.SubGraphs.Select(sg => (sg.InputChannelId, defaultGroup)));
                    }
                }

                IExpressionContext localContext = context.CreateChildContext();

                // Units computed in the constructor are published as document data on the pane
                // context, one entry per vertical scale.
                localContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitYAxisMainMetadata,  m_mainUnit);
                localContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitYAxisAlternateMetadata, m_alternateUnit);

                localContext.OverrideParent(axisOverrideNames);
                // Pane defaults for observation and axis value label text; items in automatic mode
                // read them through DefaultTexts, and axis annotation groups for vertical lines
                // replace the second one.
                localContext.SetDefaultText("ObservationLabelText", m_defaultObservationLabelText);
                localContext.SetDefaultText("AxisValueLabelText", m_defaultAxisValueLabelText);

                // The context is stored on the pane properties as well as returned.
                m_paneProperties.PaneContext = localContext;

                return localContext;
            }

            /// <summary>
            /// Classifies every series of the pane onto the main or alternate scale, merges their
            /// units per scale and records which scales are used. Merging keeps null until a unit
            /// is seen, keeps that unit while later ones match and turns it empty on a mismatch.
            /// Returns whether legend entries need a designator suffix: only when values are not
            /// synchronised and each scale has at least one series not hidden from the legend.
            /// </summary>
            private bool DetermineUnitsAndScaleUse(Communication.Entity.DictionaryAttributeDefinition unitAttributeDefinition, bool syncValues)
            {
                string mainAxisUnit = null;
                string alternateAxisUnit = null;
                bool hasMainSeries = false;
                bool hasAlternateSeries = false;
                bool hasVisibleMainSeries = false;
                bool hasVisibleAlternateSeries = false;

                foreach (TimeChartGraphGroupProperties group in m_groups)
                {
                    // Scatter groups are judged by their second subgraph only, using the group's
                    // scale and HideFromLegend; one with fewer than two subgraphs adds neither a
                    // unit nor a scale flag.
                    if (group.GraphGroupType == GraphGroupType.ScatterLine || group.GraphGroupType == GraphGroupType.ScatterBubble)
                    {
                        if (group.SubGraphs.Count <= 1)
                        {
                            continue;
                        }
                        TimeChartSubGraphProperties subGraph = group.SubGraphs[1];
                        string unit = GetUnit(subGraph.Series, unitAttributeDefinition);
                        if (group.UseAlternateScale)
                        {
                            if (alternateAxisUnit == null)
                            {
                                alternateAxisUnit = unit;
                            }
                            else if (unit != alternateAxisUnit)
                            {
                                alternateAxisUnit = string.Empty;
                            }
                                        
                            hasAlternateSeries = true;
                            if (!group.HideFromLegend)
                            {
                                hasVisibleAlternateSeries = true;
                            }
                        }
                        else
                        {       
                            if (mainAxisUnit == null)
                            {
                                mainAxisUnit = unit;
                            }
                            else if (unit != mainAxisUnit)
                            {
                                mainAxisUnit = string.Empty;
                            }
                        
                            // The used-scale flag counts hidden series too, so a scale holding
                            // only series hidden from the legend still gets its axis group but no
                            // designator suffix.
                            hasMainSeries = true;
                            if (!group.HideFromLegend)
                            {
                                hasVisibleMainSeries = true;
                            }
                        }
                    }
                    else
                    {
                        // The alternate scale is set per group.
                        if (group.GroupInformation.AlternateScaleIsSetPerGroup)
                        {
                            // Every subgraph's unit goes to the group's scale and the group's own
                            // HideFromLegend decides visibility; the scale counts as used even
                            // when the group has no subgraphs.
                            if (group.UseAlternateScale)
                            {
                                foreach (TimeChartSubGraphProperties subGraph in group.SubGraphs)
                                {
                                    string unit = GetUnit(subGraph.Series, unitAttributeDefinition);
                                    if (alternateAxisUnit == null)
                                    {
                                        alternateAxisUnit = unit;
                                    }
                                    else if (unit != alternateAxisUnit)
                                    {
                                        alternateAxisUnit = string.Empty;
                                    }
                                }

                                hasAlternateSeries = true;
                                if (!group.HideFromLegend)
                                {
                                    hasVisibleAlternateSeries = true;
                                }
                            }
                            else
                            {
                                foreach (TimeChartSubGraphProperties subGraph in group.SubGraphs)
                                {
                                    string unit = GetUnit(subGraph.Series, unitAttributeDefinition);
                                    if (mainAxisUnit == null)
                                    {
                                        mainAxisUnit = unit;
                                    }
                                    else if (unit != mainAxisUnit)
                                    {
                                        mainAxisUnit = string.Empty;
                                    }
                                }

                                hasMainSeries = true;
                                if (!group.HideFromLegend)
                                {
                                    hasVisibleMainSeries = true;
                                }
                            }
                        }
                        else
                        {
                            // The alternate scale is set per subgraph, so loop over each subgraph.
                            foreach (TimeChartSubGraphProperties subGraph in group.SubGraphs)
                            {
                                string unit = GetUnit(subGraph.Series, unitAttributeDefinition);
                                // Here each subgraph picks its own scale, and its own
                                // HideFromLegend decides visibility.
                                if (subGraph.UseAlternateScale)
                                {
                                    if (alternateAxisUnit == null)
                                    {
                                        alternateAxisUnit = unit;
                                    }
                                    else if (unit != alternateAxisUnit)
                                    {
                                        alternateAxisUnit = string.Empty;
                                    }
                                        
                                    hasAlternateSeries = true;
                                    if (!subGraph.HideFromLegend)
                                    {
                                        hasVisibleAlternateSeries = true;
                                    }
                                }
                                else
                                {       
                                    if (mainAxisUnit == null)
                                    {
                                        mainAxisUnit = unit;
                                    }
                                    else if (unit != mainAxisUnit)
                                    {
                                        mainAxisUnit = string.Empty;
                                    }
                        
                                    hasMainSeries = true;
                                    if (!subGraph.HideFromLegend)
                                    {
                                        hasVisibleMainSeries = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (syncValues)
                {
                    // Make the axis share unit if one axis has no units defined
                    if (mainAxisUnit == null)
                    {
                        mainAxisUnit = alternateAxisUnit;
                    }

                    if (alternateAxisUnit == null)
                    {
                        alternateAxisUnit = mainAxisUnit;
                    }

                    // Example: main kg with no alternate series gives kg on both axes; main kg and
                    // alternate lb give null on both, which becomes empty below.
                    if (mainAxisUnit != alternateAxisUnit)
                    {
                        mainAxisUnit = null;
                        alternateAxisUnit = null;
                    }
                }

                // Null, meaning no unit was merged for that scale, is stored as an empty string.
                m_mainUnit = mainAxisUnit ?? string.Empty;
                m_alternateUnit = alternateAxisUnit ?? string.Empty;
                m_hasMainScale = hasMainSeries;
                m_hasAlternateScale = hasAlternateSeries;

                // Example: unsynchronised, with one visible main series and one visible alternate
                // series the result is true; if every alternate series is hidden from the legend
                // it is false.
                return !syncValues && hasVisibleMainSeries && hasVisibleAlternateSeries;
            }
        }

        /// <summary>
        /// Group for one graph group. A group with one legend per subgraph hands each subgraph to a
        /// SubGraphDynamicTextGroup; otherwise the group itself carries the legend text and suffix
        /// items and, when supported, an axis value label item per subgraph.
        /// </summary>
        private sealed class GraphGroupDynamicTextGroup : IGroupWithLegend
        {
            private readonly TimeChartGraphGroupProperties m_group;
            private readonly string m_horizontalAxisName;
            private readonly string m_verticalAxisMainName;
            private readonly string m_verticalAxisAlternateName;
            private readonly IList<IDynamicTextItem> m_items;
            private readonly List<IDynamicTextItem> m_legendItems;

            public GraphGroupDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartGraphGroupProperties group, bool showMainAndAlternateScaleSuffix, bool mainScaleToTheRight, bool showAnalysisInLegend, string horizontalAxisName, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                m_group = group;
                m_horizontalAxisName = horizontalAxisName;
                m_verticalAxisMainName = verticalAxisMainName;
                m_verticalAxisAlternateName = verticalAxisAlternateName;

                GraphGroupInformation groupInformation = m_group.GroupInformation;
                if (groupInformation.HasOneLegendPerSubGraph)
                {
                    // The scale passed to each subgraph group comes from the group when the group
                    // sets it for all subgraphs, otherwise from the subgraph; the group keeps no
                    // items itself in this case.
                    Children = m_group.SubGraphs.Select(sg => new SubGraphDynamicTextGroup(analysisInformation, sg, showMainAndAlternateScaleSuffix, groupInformation.AlternateScaleIsSetPerGroup? group.UseAlternateScale : sg.UseAlternateScale, mainScaleToTheRight, showAnalysisInLegend, m_verticalAxisMainName, m_verticalAxisAlternateName)).ToList();
                    m_items = new List<IDynamicTextItem>();
                    return;
                }

                Children = Enumerable.Empty<IDynamicTextGroup>();
                m_items = new List<IDynamicTextItem>();

                // Axis value label items need analysis support, no input error on the group and a
                // display range calendar; all subgraphs share the group's calendar.
                if (analysisInformation.SupportsAxisValueLabels && !m_group.HasInputError && m_group.DisplayRangeCalendar != null)
                {
                    foreach (TimeChartSubGraphProperties subGraph in m_group.SubGraphs)
                    {
                        m_items.Add(new AxisValueLabelDynamicTextItem(subGraph, m_group.DisplayRangeCalendar));
                    }
                }

                // With legend text hidden, the text and suffix items go into Items and LegendItems
                // stays empty; in every other mode they appear only in LegendItems.
                if (m_group.LegendTextMode == ChartTitleMode.Hidden)
                {
                    m_items.Add(new GraphPropertyDynamicTextItem(m_group));
                    m_items.Add(new GraphDescriptionSuffixDynamicTextItem(group, showMainAndAlternateScaleSuffix, group.UseAlternateScale, mainScaleToTheRight, showAnalysisInLegend));
                    m_legendItems = new List<IDynamicTextItem>();
                }
                else
                {
                    m_legendItems = new List<IDynamicTextItem>
                    {
                        new GraphPropertyDynamicTextItem(m_group),
                        new GraphDescriptionSuffixDynamicTextItem(group, showMainAndAlternateScaleSuffix, group.UseAlternateScale, mainScaleToTheRight, showAnalysisInLegend)
                    };
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items => m_items;

            /// <summary>
            /// The graph group object itself serves as this group's key.
            /// </summary>
            public object Key => m_group;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems => m_legendItems;

            /// <summary>
            /// Maps each of the group's series to a formatting group and passes the list to
            /// OverrideParent. A combined scatter group sends subgraph 0 to the horizontal axis,
            /// subgraph 1 to its vertical axis and further subgraphs to an empty suffix; other
            /// groups use the group's scale when it is set per group and each subgraph's scale
            /// otherwise.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext localContext = context.CreateChildContext();

                List<(string SeriesId, string DefaultSuffix)> idToFormattingGroupSuffix;

                if (!m_group.GroupInformation.HasOneLegendPerSubGraph)
                {
                    if (m_group.GraphGroupType == GraphGroupType.ScatterLine || m_group.GraphGroupType == GraphGroupType.ScatterBubble)
                    {
                        string verticalAxisGroup = m_group.UseAlternateScale
                            ? m_verticalAxisAlternateName
                            : m_verticalAxisMainName;

                        idToFormattingGroupSuffix = new List<(string SeriesId, string DefaultSuffix)>();

                        if (m_group.SubGraphs.Count > 0)
                        {
                            idToFormattingGroupSuffix.Add((m_group.SubGraphs[0].InputChannelId, m_horizontalAxisName));
                        }

                        if (m_group.SubGraphs.Count > 1)
                        {
                            idToFormattingGroupSuffix.Add((m_group.SubGraphs[1].InputChannelId, verticalAxisGroup));
                        }

                        // Example: subgraphs a, b, c of a scatter group on the alternate scale in
                        // pane 1 map to XAXIS, YAXISALTERNATE and an empty suffix.
                        idToFormattingGroupSuffix.AddRange(m_group.SubGraphs.Skip(2).Select(sg => (sg.InputChannelId, "")));
                    }
                    else if (m_group.GroupInformation.AlternateScaleIsSetPerGroup)
                    {
                        string verticalAxisGroup = m_group.UseAlternateScale
                            ? m_verticalAxisAlternateName
                            : m_verticalAxisMainName;

                        idToFormattingGroupSuffix = m_group.SubGraphs.Select(sg => (sg.InputChannelId, verticalAxisGroup)).ToList();
                    }
                    else
                    {
                        idToFormattingGroupSuffix = m_group.SubGraphs.Select(sg => (sg.InputChannelId, sg.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName)).ToList();
                    }

                    // Combined groups also override the parent legend text with an empty array;
                    // groups with one legend per subgraph leave that to each
                    // SubGraphDynamicTextGroup.
                    localContext.OverrideParentLegendText(ArrayEx.Empty<string>());
                }
                else
                {
                    if (m_group.GroupInformation.AlternateScaleIsSetPerGroup)
                    {
                        string verticalAxisGroup = m_group.UseAlternateScale
                            ? m_verticalAxisAlternateName : m_verticalAxisMainName;

                        idToFormattingGroupSuffix = m_group.SubGraphs.Select(sg => (sg.InputChannelId, verticalAxisGroup)).ToList();
                    }
                    else
                    {
                        idToFormattingGroupSuffix = m_group.SubGraphs.Select(sg => (sg.InputChannelId, sg.UseAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName)).ToList();
                    }
                }

                localContext.OverrideParent(idToFormattingGroupSuffix);

                // Stored on the group properties as well as returned.
                m_group.ExpressionContext = localContext;
                return localContext;
            }
        }

        /// <summary>
        /// Legend text for one graph group or subgraph; its output is written to Description.
        /// </summary>
        private sealed class GraphPropertyDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartGraphProperties m_graphProperties;

            public GraphPropertyDynamicTextItem(TimeChartGraphProperties graphProperties)
            {
                m_graphProperties = graphProperties;
            }

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Creates a child context that refuses AutomaticTitle and passes null to
            /// OverrideParentLegendText, then stores it on the graph properties and returns it.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext localContext = parentContext.CreateChildContext();

                localContext.AddDisabledProperty(WellKnownChartDocumentProperties.AutomaticTitleUpper, "AutomaticTitle cannot be used in legend text.");
                localContext.OverrideParentLegendText(null);

                m_graphProperties.ExpressionContext = localContext;
                return localContext;
            }

            /// <summary>
            /// With an input error the current Description, the same field TextOutput writes, is
            /// returned as is. Automatic mode reads the LegendText default that the root context
            /// sets from the chart's default legend text; Hidden gives empty text; every other mode
            /// gives the custom legend text.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                if (m_graphProperties.HasInputError)
                {
                    return m_graphProperties.Description;
                }
                switch (m_graphProperties.LegendTextMode)
                {
                    case ChartTitleMode.Automatic:
                        return context.DefaultTexts["LegendText"];

                    case ChartTitleMode.Hidden:
                        return string.Empty;

                    default:
                        return m_graphProperties.CustomLegendText;
                }
            }

            public string TextOutput
            {
                get { return m_graphProperties.Description; }
                set { m_graphProperties.Description = value; }
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;
        }

        /// <summary>
        /// Suffix for a legend entry built from two optional parts: an axis designator placeholder
        /// and an analyses placeholder.
        /// </summary>
        private sealed class GraphDescriptionSuffixDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartGraphProperties m_properties;
            private readonly bool m_showMainAndAlternateScaleSuffix;
            private readonly bool m_isUsingAlternateScale;
            private readonly bool m_mainScaleToTheRight;
            private readonly bool m_showAnalysisInLegend;

            public GraphDescriptionSuffixDynamicTextItem(TimeChartGraphProperties properties, bool showMainAndAlternateScaleSuffix, bool isUsingAlternateScale, bool mainScaleToTheRight, bool showAnalysisInLegend)
            {
                m_properties = properties;
                m_showMainAndAlternateScaleSuffix = showMainAndAlternateScaleSuffix;
                m_isUsingAlternateScale = isUsingAlternateScale;
                m_mainScaleToTheRight = mainScaleToTheRight;
                m_showAnalysisInLegend = showAnalysisInLegend;
            }

            /// <summary>
            /// The designator names the side the series' scale is drawn on. Example: with the main
            /// scale on the right, an alternate-scale series gets the left designator and a
            /// main-scale series the right one; with the main scale on the left the choice flips.
            /// With neither option on, the result is empty.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                string scaleText = string.Empty;
                if(m_showMainAndAlternateScaleSuffix)
                {
                    if (m_isUsingAlternateScale)
                    {
                        scaleText = m_mainScaleToTheRight ? "{c LeftAxisDesignator}" : "{c RightAxisDesignator}";
                    }
                    else
                    {
                        scaleText = m_mainScaleToTheRight ? "{c RightAxisDesignator}" : "{c LeftAxisDesignator}";
                    }
                }

                string analysisText = string.Empty;
                if (m_showAnalysisInLegend)
                {
                    // The leading space is part of the text, so it is present even when no
                    // designator precedes it.
                    analysisText = " {s .AnalysesDescription -p [ -s ] -m}";
                }

                return scaleText + analysisText;
            }

            public string TextOutput
            {
                // Output goes to DescriptionSuffix, separate from the Description written by the
                // legend text item.
                get => m_properties.DescriptionSuffix;
                set => m_properties.DescriptionSuffix = value;
            }

            /// <summary>
            /// Unlike every other item in this file, this one reports true for both
            /// AlwaysEmptyIfError and RemoveNewLines.
            /// </summary>
            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Builds the same restricted child context as the legend text item but, unlike it,
            /// does not store the context on the graph properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext localContext = parentContext.CreateChildContext();

                localContext.AddDisabledProperty(WellKnownChartDocumentProperties.AutomaticTitleUpper, "AutomaticTitle cannot be used in legend suffix.");
                localContext.OverrideParentLegendText(null);

                return localContext;
            }
        }

        /// <summary>
        /// Group for one subgraph of a group with a legend per subgraph; it holds the subgraph's
        /// legend items, an optional axis value label item and a child group for its value labels.
        /// </summary>
        private sealed class SubGraphDynamicTextGroup : IGroupWithLegend
        {
            private readonly TimeChartSubGraphProperties m_subGraph;
            private readonly bool m_isUsingAlternateScale;
            private readonly string m_verticalAxisMainName;
            private readonly string m_verticalAxisAlternateName;

            private readonly List<IDynamicTextItem> m_legendItems;

            public SubGraphDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartSubGraphProperties subGraph, bool showMainAndAlternateScaleSuffix, bool isUsingAlternateScale, bool mainScaleToTheRight, bool showAnalysisInLegend, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                m_subGraph = subGraph;
                m_isUsingAlternateScale = isUsingAlternateScale;
                m_verticalAxisMainName = verticalAxisMainName;
                m_verticalAxisAlternateName = verticalAxisAlternateName;

                // Its only child is the group built from the subgraph's legend label properties.
                Children = new IDynamicTextGroup[] { new ValueLabelsDynamicTextGroup(subGraph.LegendLabelProperties) };

                var items = new List<IDynamicTextItem>();
                m_legendItems = new List<IDynamicTextItem>();
                // Same split as the graph group: hidden legend text moves the text and suffix
                // items into Items, otherwise they are legend items.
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

                // Unlike the graph group, the axis value label here uses the subgraph's own
                // display range calendar.
                if (analysisInformation.SupportsAxisValueLabels && !subGraph.HasInputError && subGraph.DisplayRangeCalendar != null)
                {
                    items.Add(new AxisValueLabelDynamicTextItem(subGraph, subGraph.DisplayRangeCalendar));
                }

                Items = items;
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            public object Key => m_subGraph;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems => m_legendItems;

            /// <summary>
            /// Overrides the parent with this single series mapped to the vertical axis of its
            /// scale and with an empty legend text array, then stores the context on the subgraph.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IReadOnlyList<(string SeriesId, string DefaultSuffix)> formats = new (string SeriesId, string DefaultSuffix)[] { (m_subGraph.InputChannelId, m_isUsingAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName) };

                IExpressionContext localContext = context.CreateChildContext();
                localContext.OverrideParent(formats);
                localContext.OverrideParentLegendText(ArrayEx.Empty<string>());

                m_subGraph.ExpressionContext = localContext;

                return localContext;
            }
        }

        /// <summary>
        /// Pass-through group: one child per value label and no items; CreateContext returns the
        /// given context unchanged, so the labels build directly on the subgraph's context.
        /// </summary>
        private sealed class ValueLabelsDynamicTextGroup : IDynamicTextGroup
        {
            public ValueLabelsDynamicTextGroup(ChartLabelProperties valueLabels)
            {
                Children = valueLabels.Labels.Select(l => new ValueLabelDynamicTextGroup(l)).ToList();
                Items = Enumerable.Empty<IDynamicTextItem>();
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            public IExpressionContext CreateContext(IExpressionContext context)
            {
                return context;
            }
        }

        /// <summary>
        /// Group for a single value label; its context pins the label's point in time.
        /// </summary>
        private sealed class ValueLabelDynamicTextGroup : IDynamicTextGroup
        {
            private readonly ValueLabelProperties m_valueLabelProperties;
            private readonly ValueLabelDynamicTextItem m_labelItem;

            public ValueLabelDynamicTextGroup(ValueLabelProperties valueLabelProperties)
            {
                m_valueLabelProperties = valueLabelProperties;

                Children = Enumerable.Empty<IDynamicTextGroup>();
                m_labelItem = new ValueLabelDynamicTextItem(valueLabelProperties);
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            /// <summary>
            /// An iterator yielding the single item built in the constructor, so every enumeration
            /// returns the same instance.
            /// </summary>
            public IEnumerable<IDynamicTextItem> Items
            {
                get
                {
                    yield return m_labelItem;
                }
            }

            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext localContext = context.CreateChildContext();

                // The label's PointInTime is passed with true to OverrideParent, affecting only
                // this label's context.
                localContext.OverrideParent(m_valueLabelProperties.PointInTime, true);

                return localContext;
            }
        }

        /// <summary>
        /// Group for one vertical axis of a pane, holding that axis's title item; its context lists
        /// which of the pane's series are formatted with this axis.
        /// </summary>
        private class VerticalAxisDynamicTextGroup : IDynamicTextGroup
        {
            private readonly IEnumerable<TimeChartGraphGroupProperties> m_properties;
            private readonly bool m_isAlternateScale;
            private readonly bool m_syncValues;
            private readonly string m_verticalAxisMainName;
            private readonly string m_verticalAxisAlternateName;

            public VerticalAxisDynamicTextGroup(IEnumerable<TimeChartGraphGroupProperties> properties, ValueAxisProperties axisProperties, bool isAlternateScale, bool syncValues, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                m_properties = properties;
                m_isAlternateScale = isAlternateScale;
                m_syncValues = syncValues;
                m_verticalAxisMainName = verticalAxisMainName;
                m_verticalAxisAlternateName = verticalAxisAlternateName;

                Children = Enumerable.Empty<IDynamicTextGroup>();
                Items = new[]
                {
                    new VerticalAxisTitleDynamicTextItem(axisProperties, m_isAlternateScale)
                };
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Collects the series drawn on this axis, or all series when values are synchronised,
            /// and maps them to this axis's name. For a scatter group only the second subgraph is
            /// included; the first belongs to the horizontal axis and later ones are left out.
            /// Example: for an unsynchronised alternate axis, a line group on the main scale is
            /// skipped and one on the alternate scale contributes all its subgraphs.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                string defaultFormatGroup = m_isAlternateScale ? m_verticalAxisAlternateName : m_verticalAxisMainName;
                var axisOverrideNames = new List<(string SeriesId, string DefaultSuffix)>();

                foreach (TimeChartGraphGroupProperties g in m_properties)
                {
                    if (g.GroupInformation.HasOneLegendPerSubGraph)
                    {
                        foreach (TimeChartSubGraphProperties subGraph in g.SubGraphs)
                        {
                            if (m_syncValues || (subGraph.UseAlternateScale == m_isAlternateScale))
                            {
                                axisOverrideNames.Add((subGraph.InputChannelId, defaultFormatGroup));
                            }
                        }
                        continue;
                    }

                    if (m_syncValues || (g.UseAlternateScale == m_isAlternateScale))
                    {
                        if (g.GraphGroupType == GraphGroupType.ScatterLine || g.GraphGroupType == GraphGroupType.ScatterBubble)
                        {
                            if (g.SubGraphs.Count > 1)
                            {
                                axisOverrideNames.Add((g.SubGraphs[1].InputChannelId, defaultFormatGroup));
                            }
                        }
                        else
                        {
                            axisOverrideNames.AddRange(g.SubGraphs.Select(sg => (sg.InputChannelId, defaultFormatGroup)));
                        }
                    }
                }

                IExpressionContext localContext = context.CreateChildContext();
                localContext.OverrideParent(axisOverrideNames);

                return localContext;
            }
        }

        /// <summary>
        /// Vertical axis title: automatic mode yields the unit placeholder for its own scale,
        /// custom mode the custom title, any other mode empty text.
        /// </summary>
        private sealed class VerticalAxisTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly ValueAxisProperties m_axisProperties;
            private readonly bool m_isAlternateScale;

            public VerticalAxisTitleDynamicTextItem(ValueAxisProperties axisProperties, bool isAlternateScale)
            {
                m_axisProperties = axisProperties;
                m_isAlternateScale = isAlternateScale;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_axisProperties.TitleMode)
                {
                    case ChartTitleMode.Automatic:
                        return m_isAlternateScale ? "{c AutomaticUnitYAxisAlternate}" : "{c AutomaticUnitYAxisMain}";
                    case ChartTitleMode.Custom:
                        return m_axisProperties.CustomTitle;
                    default:
                        return string.Empty;
                }
            }

            /// <summary>
            /// Output goes to Title, separate from the CustomTitle that custom mode returns.
            /// </summary>
            public string TextOutput
            {
                get => m_axisProperties.Title;
                set => m_axisProperties.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// No own layer: the vertical axis group's context is stored and returned unchanged.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_axisProperties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Title of the time axis; automatic mode yields the same horizontal unit placeholder as
        /// the value-axis title.
        /// </summary>
        private sealed class HorizontalAxisTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeAxisProperties m_axisProperties;

            public HorizontalAxisTitleDynamicTextItem(TimeAxisProperties axisProperties)
            {
                m_axisProperties = axisProperties;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_axisProperties.TitleMode)
                {
                    case ChartTitleMode.Automatic:
                        return "{c AutomaticUnitXAxis}";
                    case ChartTitleMode.Custom:
                        return m_axisProperties.CustomTitle;
                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get => m_axisProperties.Title;
                set => m_axisProperties.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Stores and returns the parent context unchanged.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_axisProperties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Title of the horizontal value scale; it reads the scale from the chart properties on
        /// each call rather than keeping its own reference.
        /// </summary>
        private sealed class HorizontalValueAxisTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartProperties<PaneProperties> m_properties;

            public HorizontalValueAxisTitleDynamicTextItem(TimeChartProperties<PaneProperties> properties)
            {
                m_properties = properties;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_properties.HorizontalValueScale.TitleMode)
                {
                    case ChartTitleMode.Automatic:
                        return "{c AutomaticUnitXAxis}";

                    case ChartTitleMode.Custom:
                        return m_properties.HorizontalValueScale.CustomTitle;

                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get => m_properties.HorizontalValueScale.Title;
                set => m_properties.HorizontalValueScale.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Maps the first subgraph of every scatter group in the chart, in any pane, to the
            /// XAxis suffix, skipping scatter groups without subgraphs, and stores the resulting
            /// child context on the horizontal value scale.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                List<(string SeriesId, string DefaultSuffix)> axisOverrideNames = m_properties.Channels.Where(c => (c.GraphGroupType == GraphGroupType.ScatterLine || c.GraphGroupType == GraphGroupType.ScatterBubble) && c.SubGraphs.Count > 0).Select(c => (c.SubGraphs[0].InputChannelId, "XAxis")).ToList();

                IExpressionContext localContext = parentContext.CreateChildContext();
                localContext.OverrideParent(axisOverrideNames);

                m_properties.HorizontalValueScale.ExpressionContext = localContext;

                return localContext;
            }
        }

        private sealed class CopyrightTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly CopyrightProperties m_properties;

            public CopyrightTitleDynamicTextItem(CopyrightProperties properties)
            {
                m_properties = properties;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_properties.TitleMode)
                {
                    case ChartTitleMode.Custom:
                        return m_properties.CustomTitle;

                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get => m_properties.Title;
                set => m_properties.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Stores and returns the parent context unchanged.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_properties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// A value label's text is its custom label text whatever its mode; output goes to
        /// LabelText.
        /// </summary>
        private sealed class ValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly ValueLabelProperties m_valueLabelProperties;

            public ValueLabelDynamicTextItem(ValueLabelProperties valueLabelProperties)
            {
                m_valueLabelProperties = valueLabelProperties;
            }

            public string GetText(IExpressionContext context)
            {
                return m_valueLabelProperties.CustomLabelText;
            }

            public string TextOutput
            {
                get => m_valueLabelProperties.LabelText;
                set => m_valueLabelProperties.LabelText = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Stores and returns the parent context unchanged.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_valueLabelProperties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Text of a pane ornament. Observation ornaments, RangeObservationLabelProperties, also
        /// name the graphs they refer to, and those graphs drive both their context and their
        /// legend sources.
        /// </summary>
        private sealed class AnnotationDynamicTextItem : IDynamicTextItem, ILegendTarget
        {
            private readonly OrnamentProperties m_annotation;
            private readonly Lazy<Dictionary<string, (TimeChartGraphProperties Graph, string[] SeriesIds)>> m_graphIdToGraph;

            public AnnotationDynamicTextItem(OrnamentProperties annotation, Lazy<Dictionary<string, (TimeChartGraphProperties Graph, string[] SeriesIds)>> graphIdToGraph)
            {
                m_annotation = annotation;
                m_graphIdToGraph = graphIdToGraph;
            }

            public string GetText(IExpressionContext context)
            {
                // Special case for "Observation" text. It can use the default text from the pane.
                var annotation = m_annotation as RangeObservationLabelProperties;
                // Only an observation in automatic mode uses the pane default; every other
                // ornament, and an observation in another mode, returns its stored Text.
                if (annotation != null && annotation.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["ObservationLabelText"];
                }

                return m_annotation.Text;
            }

            public string TextOutput
            {
                get => m_annotation.TextResult;
                set => m_annotation.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            /// <summary>
            /// Non-observation ornaments use the parent context as is. An observation gets a child
            /// context whose calendar is narrowed to its own range within the referenced graphs'
            /// data, and whose series list holds only the referenced graphs' series.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext localContext = parentContext;

                // If this annotation is an Observation, fix its calendar index so that
                // any duration-placeholders do not resize when the observation moves around the chart.
                var annotation = m_annotation as RangeObservationLabelProperties;
                if (annotation != null)
                {
                    // The calendar is read from the parent before the child context is created.
                    SeriesCalendar calendar = localContext.Calendar;

                    // Graph ids missing from the pane's map give a default tuple with a null
                    // Graph, which the Where then removes.
                    List<(TimeChartGraphProperties Graph, string[] SeriesIds)> graphRefs =
                        annotation.Channels
                            .Select(gr =>
                            {
                                return m_graphIdToGraph.Value.TryGetValue(gr.GraphId, out var g)? g : default((TimeChartGraphProperties, string[]));
                            })
                            .Where(graph => graph.Graph != null)
                            .ToList();

                    localContext = localContext.CreateChildContext();
                    // Without resolved graphs or without a calendar the calendar is left alone,
                    // though the series and legend overrides below still apply.
                    if (graphRefs.Count > 0 && calendar != null)
                    {
                        // Aggregates the widest data range over the referenced graphs, starting
                        // from the first. Example: graphs spanning 10..20 and 5..15 give 5..20.
                        TimeChartGraphProperties sampleGraph = graphRefs[0].Graph;
                        (int DataRangeStart, int DataRangeEnd) range = graphRefs.Skip(1).Aggregate((sampleGraph.DataRangeStart, sampleGraph.DataRangeEnd), (p, c) => (Math.Min(p.DataRangeStart, c.Graph.DataRangeStart), Math.Max(p.DataRangeEnd, c.Graph.DataRangeEnd)));

                        // Example for the calendar built below: with a calendar starting at index
                        // 0 with 30 entries and a range of 5..20, the two offsets passed are 5 and
                        // 20 - 29 = -9, the distances from the calendar's first and last index.
                        int relativeDataRangeStart = range.DataRangeStart;
                        int relativeDataRangeEnd = range.DataRangeEnd;

                        // Simulate an ordinal chart that starts and ends at the relative bounds of what we've calculated the operational range to be
                        // according to the graph data that it refers to.
                        // Use the actual annotation values as bounds in case the graph calendars are themselves larger.
                        SeriesCalendar simulatedCalendar = new SeriesCalendar(calendar, relativeDataRangeStart - calendar.StartIndex, relativeDataRangeEnd - (calendar.StartIndex + calendar.Count - 1));

                        // The annotation's own start and end are converted to indices in the
                        // simulated calendar, with false for the start and true for the end, after
                        // EmptyIfNullOrInvalid checks each against the real calendar.
                        relativeDataRangeStart = annotation.RangeStart.EmptyIfNullOrInvalid(calendar).GetCalendarIndex(simulatedCalendar, false);
                        relativeDataRangeEnd = annotation.RangeEnd.EmptyIfNullOrInvalid(calendar).GetCalendarIndex(simulatedCalendar, true);

                        // A second calendar is built the same way from those indices and becomes
                        // this context's calendar, so the observation evaluates against its own
                        // range rather than the whole chart's.
                        SeriesCalendar simulatedEdgeCalendar = new SeriesCalendar(calendar, relativeDataRangeStart - calendar.StartIndex, relativeDataRangeEnd - (calendar.StartIndex + calendar.Count - 1));
                        localContext.OverrideParent(simulatedEdgeCalendar);
                    }

                    // Every series of every referenced graph is paired with an empty suffix, and
                    // the legend text is overridden with an empty array.
                    localContext.OverrideParent(graphRefs.SelectMany(graph => graph.SeriesIds).Select(id => (id, "")).ToList());
                    localContext.OverrideParentLegendText(ArrayEx.Empty<string>());
                }

                // Every ornament, observation or not, stores the context it ends up with.
                m_annotation.ExpressionContext = localContext;
                return localContext;
            }

            /// <summary>
            /// Null for non-observation ornaments. For an observation, a deferred sequence of its
            /// resolved graphs; the pane's lazy map is built, if not already, when the sequence is
            /// first enumerated, and unknown ids are skipped.
            /// </summary>
            public IEnumerable<object> LegendSources
            {
                get
                {
                    RangeObservationLabelProperties annotation = m_annotation as RangeObservationLabelProperties;
                    if (annotation == null)
                    {
                        return null;
                    }

                    // Get all of the referenced graphs.
                    return
                        annotation.Channels
                        .Select(gr =>
                        {
                            return m_graphIdToGraph.Value.TryGetValue(gr.GraphId, out var g) ? g.Graph : default(TimeChartGraphProperties);
                        })
                        .Where(graph => graph != null);
                }
            }
        }

        /// <summary>
        /// Axis value label of one subgraph, evaluated against the display range calendar given at
        /// construction.
        /// </summary>
        private sealed class AxisValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartSubGraphProperties m_subGraph;
            private readonly SeriesCalendar m_displayRangeCalendar;

            public AxisValueLabelDynamicTextItem(TimeChartSubGraphProperties subGraph, SeriesCalendar displayRangeCalendar)
            {
                m_subGraph = subGraph;
                m_displayRangeCalendar = displayRangeCalendar;
            }

            /// <summary>
            /// Automatic mode reads the pane's AxisValueLabelText default; otherwise the stored
            /// axis label text is returned.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                if (m_subGraph.AxisLabel.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }

                return m_subGraph.AxisLabel.Text;
            }

            public string TextOutput
            {
                get => m_subGraph.AxisLabel.TextResult;
                set => m_subGraph.AxisLabel.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            /// <summary>
            /// Keeps the formatting suffix an enclosing group already gave this series in the
            /// context it receives, taking the first pair for its channel, or null when there is
            /// none, then re-pins just this series with that suffix under the display range
            /// calendar. The context is stored on the axis label.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                string defaultFormatName = parentContext.SeriesAndDefaultFormattingGroup.Where(t => t.SeriesId == m_subGraph.InputChannelId).Select(t => t.DefaultSuffix).FirstOrDefault();

                IExpressionContext localContext = parentContext.CreateChildContext();
                localContext.OverrideParent(m_displayRangeCalendar);
                localContext.OverrideParent(new[] { (m_subGraph.InputChannelId, defaultFormatName) });

                m_subGraph.AxisLabel.ExpressionContext = localContext;
                return localContext;
            }
        }

        /// <summary>
        /// Group for one axis annotation line, holding the label item and the axis value label
        /// item; its context supplies the value the line marks through a custom value provider.
        /// </summary>
        private sealed class AxisAnnotationValueLabelDynamicTextGroup : IDynamicTextGroup
        {
            private readonly AxisAnnotationProperties m_annotationProperties;
            private readonly bool m_horizontalCalendarAxis;
            private readonly string m_axisFormatGroupName;
            private readonly string m_defaultHorizontalAxisValueLabelText;
            private readonly ValueLabels m_valueLabels;

            public AxisAnnotationValueLabelDynamicTextGroup(AxisAnnotationProperties annotationProperties, bool horizontalCalendarAxis, string axisFormatGroupName, string defaultHorizontalAxisValueLabelText, ValueLabels valueLabels)
            {
                m_annotationProperties = annotationProperties;
                m_horizontalCalendarAxis = horizontalCalendarAxis;
                m_axisFormatGroupName = axisFormatGroupName;
                m_defaultHorizontalAxisValueLabelText = defaultHorizontalAxisValueLabelText;
                m_valueLabels = valueLabels;
                // Both items work with this group's context; the label item writes output to
                // Label, the other to AxisLabel.
                Items = new IDynamicTextItem[] { new AxisAnnotationValueLabelDynamicTextItem(annotationProperties), new AxisAnnotationAxisValueLabelDynamicTextItem(annotationProperties) };
            }

            public IEnumerable<IDynamicTextGroup> Children => Enumerable.Empty<IDynamicTextGroup>();

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Chooses the provider by orientation and axis kind. A vertical line on a calendar
            /// axis gets a date provider, an ordinal one when the parent calendar's frequency is
            /// Ordinal, or a date provider without calendar when the parent has none. Any other
            /// line, including a vertical one on a non-calendar axis, gets its PositionValue paired
            /// with the formatting group name chosen by the pane.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext localContext = parentContext.CreateChildContext();
                if (m_annotationProperties.Orientation == Orientation.Vertical && m_horizontalCalendarAxis)
                {
                     SeriesCalendar parentContextCalendar = parentContext.Calendar;
                    if (parentContextCalendar == null)
                    {
                        localContext.OverrideParent(new DateCustomValueProvider(null, m_annotationProperties.Orientation));
                    }
                    else if(parentContextCalendar.Frequency == SeriesCalendarFrequency.Ordinal)
                    {
                        // The value labels are null unless the horizontal scale shows value labels
                        // and every graph carries the same ones.
                        localContext.OverrideParent(new OrdinalCustomValueProvider(m_annotationProperties.Orientation, m_valueLabels));
                    }
                    else
                    {
                        localContext.OverrideParent(new DateCustomValueProvider(parentContextCalendar, m_annotationProperties.Orientation));
                    }
                }
                else
                {
                    // Example: a horizontal line on the alternate scale in pane 2 is formatted
                    // with YAXISALTERNATE2; a vertical line on a non-calendar axis there uses
                    // XAXIS2.
                    var valueAndFormat = (new ObservationValue(m_annotationProperties.PositionValue), m_axisFormatGroupName);
                    localContext.OverrideParent(new ObservationValueCustomValueProvider(valueAndFormat, m_annotationProperties.Orientation));
                }

                // The point in time is pinned for every orientation and axis kind.
                PointInTime pit = m_annotationProperties.PositionPointInTime;
                localContext.OverrideParent(pit, true);

                // Vertical lines use the chart's horizontal axis default for AxisValueLabelText
                // instead of the pane default; horizontal lines keep the pane default.
                if (m_annotationProperties.Orientation == Orientation.Vertical)
                {
                    localContext.SetDefaultText("AxisValueLabelText", m_defaultHorizontalAxisValueLabelText);
                }

                // Stored on AxisLabel; the axis value label item also stores the context it
                // receives on the same property.
                m_annotationProperties.AxisLabel.ExpressionContext = localContext;

                return localContext;
            }
        }

        /// <summary>
        /// Axis value label of an axis annotation; automatic mode reads AxisValueLabelText, which
        /// for a vertical line is the chart's horizontal default set by the group.
        /// </summary>
        private sealed class AxisAnnotationAxisValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly AxisAnnotationProperties m_annotationProperties;

            public AxisAnnotationAxisValueLabelDynamicTextItem(AxisAnnotationProperties annotationProperties)
            {
                m_annotationProperties = annotationProperties;
            }

            public string GetText(IExpressionContext context)
            {
                if (m_annotationProperties.AxisLabel.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }
                
                  return m_annotationProperties.AxisLabel.Text;
            }

            public string TextOutput
            {
                get => m_annotationProperties.AxisLabel.TextResult;
                set => m_annotationProperties.AxisLabel.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            /// <summary>
            /// Stores the parent context on AxisLabel and returns it unchanged.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_annotationProperties.AxisLabel.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Main label of an axis annotation; in automatic mode it shares the AxisValueLabelText
        /// default with the axis value label, otherwise it returns Label.Text.
        /// </summary>
        private sealed class AxisAnnotationValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly AxisAnnotationProperties m_annotationProperties;

            public AxisAnnotationValueLabelDynamicTextItem(AxisAnnotationProperties annotationProperties)
            {
                m_annotationProperties = annotationProperties;
            }

            public string GetText(IExpressionContext context)
            {
                if (m_annotationProperties.Label.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }

                return m_annotationProperties.Label.Text;
            }

            public string TextOutput
            {
                get => m_annotationProperties.Label.TextResult;
                set => m_annotationProperties.Label.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            /// <summary>
            /// Stores the parent context on Label and returns it unchanged.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_annotationProperties.Label.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Value provider for a line placed at a numeric value: it exposes Value and
        /// FullDescription.
        /// </summary>
        private sealed class ObservationValueCustomValueProvider : ICustomValueProvider
        {
            private readonly (ObservationValue MetadataValue, string FormatGroup)[] m_value;
            private readonly Orientation m_orientation;

            /// <summary>
            /// The single value and format pair is wrapped in a one-element array, the shape
            /// returned for Value.
            /// </summary>
            public ObservationValueCustomValueProvider((ObservationValue, string) value, Orientation orientation)
            {
                m_value = new[] { value };
                m_orientation = orientation;
            }

            public bool IsOverride => true;

            /// <summary>
            /// A new dictionary on each access, keyed by upper-case names to match the upper-cased
            /// lookup in TryGetValue.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties => new Dictionary<string, DocumentPropertyMetadata>
            {
                { Value.ToUpperInvariant(), new DocumentPropertyMetadata(Value, Value, TypeCode.Double, false) },
                { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) }
            };

            /// <summary>
            /// Matches names case-insensitively. FullDescription is a one-element string array
            /// naming the line's orientation; an unknown name returns false with a default tuple.
            /// </summary>
            public bool TryGetValue(string propertyName, out (string Name, string Comment, object IndexedProperty) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        value = (Value, Value, m_value);
                        return true;
                    case "FULLDESCRIPTION":
                        value = (
                            FullDescription,
                            FullDescriptionComment,
                            new[] { (m_orientation == Orientation.Horizontal ? "Horizontal line" : "Vertical line") });
                        return true;
                }

                value = default((string, string, object));
                return false;
            }
        }

        /// <summary>
        /// Value provider for a vertical line on a date axis: Value and Date both index the
        /// calendar and FullDescription names the orientation.
        /// </summary>
        private sealed class DateCustomValueProvider : ICustomValueProvider
        {
            private readonly SeriesCalendar m_calendar;
            private readonly Orientation m_orientation;

            public DateCustomValueProvider(SeriesCalendar calendar, Orientation orientation)
            {
                m_calendar = calendar;
                m_orientation = orientation;
            }

            public bool IsOverride => true;

            /// <summary>
            /// Without a calendar only FullDescription is listed, consistent with TryGetValue
            /// refusing Value and Date in that case.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties => m_calendar == null
                ? new Dictionary<string, DocumentPropertyMetadata>
                {
                    { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) }
                }
                : new Dictionary<string, DocumentPropertyMetadata>
                {
                    { Value.ToUpperInvariant(), new DocumentPropertyMetadata(Value, Value, TypeCode.DateTime, false) },
                    { Date.ToUpperInvariant(), new DocumentPropertyMetadata(Date, Date, TypeCode.DateTime, false) },
                    { FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false) }
                };

            public bool TryGetValue(string propertyName, out (string Name, string Comment, object IndexedProperty) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    // Value and Date return separate DateIndexProperty instances over the same
                    // calendar; with no calendar the break leads to the false return.
                    case "VALUE":
                        if (m_calendar == null) break;
                        value = (Value, Value, new DateIndexProperty(m_calendar));
                        return true;

                    case "DATE":
                        if (m_calendar == null) break;
                        value = (Date, Date, new DateIndexProperty(m_calendar));
                        return true;

                    case "FULLDESCRIPTION":
                        value = (
                            FullDescription,
                            FullDescriptionComment,
                            new[] { (m_orientation == Orientation.Horizontal ? "Horizontal line" : "Vertical line") });
                        return true;
                }

                value = default((string, string, object));
                return false;
            }
        }

        /// <summary>
        /// Turns a calendar index into its time, wrapped in a one-element DateTime array.
        /// </summary>
        private sealed class DateIndexProperty : ICustomIndexedProperty
        {
            private readonly SeriesCalendar m_calendar;

            public DateIndexProperty(SeriesCalendar calendar)
            {
                m_calendar = calendar;
            }

            public TypeCode PropertyType => TypeCode.DateTime;

            /// <summary>
            /// Looks the time up on every read; nothing is cached.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    DateTime value = m_calendar.GetTimeFromIndex(index);
                    return new[] { value };
                }
            }
        }

        /// <summary>
        /// Returns the index itself in a one-element array; index 4 gives [4].
        /// </summary>
        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            public TypeCode PropertyType => TypeCode.Int32;

            public object this[int index]
            {
                get { return new[] { index }; }
            }
        }

        /// <summary>
        /// Returns the value labels' full description for an index in a one-element array.
        /// </summary>
        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            private readonly ValueLabels m_labels;

            public ValueLabelProperty(ValueLabels labels)
            {
                m_labels = labels;
            }

            public TypeCode PropertyType => TypeCode.String;

            public object this[int index]
            {
                get
                {
                    return new[] { m_labels.GetFullDescription(index) };
                }
            }
        }

        /// <summary>
        /// Value provider for a vertical line on an ordinal axis: Ordinal always gives the index,
        /// Value gives the value label when labels exist and the index otherwise, and ValueLabel
        /// exists only with labels.
        /// </summary>
        private sealed class OrdinalCustomValueProvider : ICustomValueProvider
        {
            private readonly Orientation m_orientation;
            private readonly ValueLabels m_valueLabels;

            public OrdinalCustomValueProvider(Orientation orientation, ValueLabels valueLabels)
            {
                m_orientation = orientation;
                m_valueLabels = valueLabels;
            }

            public bool IsOverride => true;

            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    Dictionary<string, DocumentPropertyMetadata> dictionary = new Dictionary<string, DocumentPropertyMetadata>
                    {
                        {Value.ToUpperInvariant(), new DocumentPropertyMetadata(Value, Value, TypeCode.DateTime, false)},
                        {Ordinal.ToUpperInvariant(), new DocumentPropertyMetadata(Ordinal, Ordinal, TypeCode.Int32, false)},
                        {FullDescription.ToUpperInvariant(), new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false)}
                    };

                    // ValueLabel is listed only when value labels exist, matching TryGetValue.
                    if (m_valueLabels != null)
                    {
                        dictionary.Add(ValueLabel.ToUpperInvariant(), new DocumentPropertyMetadata(ValueLabel, ValueLabelComment, TypeCode.String, false));
                    }

                    return dictionary;
                }
            }

            public bool TryGetValue(string propertyName, out (string Name, string Comment, object IndexedProperty) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    // Example: at index 4 without labels Value gives [4]; with labels it gives the
                    // labels' full description for index 4.
                    case "VALUE":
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
                        value = (
                            FullDescription,
                            FullDescriptionComment,
                            new[] { (m_orientation == Orientation.Horizontal ? "Horizontal line" : "Vertical line") });
                        return true;

                    // Without labels the break leads to the false return with a default tuple.
                    case "VALUELABEL":
                        if (m_valueLabels != null)
                        {
                            value = (ValueLabel, ValueLabelComment, new ValueLabelProperty(m_valueLabels));

                            return true;
                        }
                        break;
                }

                value = default((string, string, object));
                return false;
            }
        }
    }
}

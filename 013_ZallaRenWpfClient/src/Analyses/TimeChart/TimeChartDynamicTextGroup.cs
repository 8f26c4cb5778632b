using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Root of the text tree. It owns no items itself; all text lives in its children. Its own
    /// context adds the horizontal unit, the axis designators, the default legend text and the
    /// title group name.
    /// </summary>
    public class TimeChartDynamicTextGroup : IDynamicTextGroup
    {
        /// <summary>
        /// Chart properties shared with the nested groups. CreateContext reads the designators, the
        /// default legend text and the legend from it.
        /// </summary>
        private readonly TimeChartProperties<PaneProperties> m_properties;
        /// <summary>
        /// Filled in the constructor in a fixed order: the top pane (index 1), the configured panes
        /// (index 2 upward), then the chart-level group last.
        /// </summary>
        private readonly List<IDynamicTextGroup> m_children;
        /// <summary>
        /// Set once by FindUnit. It is empty rather than null when no XY-plot or error-bar group
        /// supplies a unit or when their units disagree.
        /// </summary>
        private string m_horizontalUnit;

        /// <summary>
        /// Builds the whole child tree eagerly. The unit attribute definition and the calendar-axis
        /// flag are passed unchanged to every pane group.
        /// </summary>
        public TimeChartDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartProperties<PaneProperties> properties, ZallaRen.Communication.Entity.DictionaryAttributeDefinition unitAttributeDefinition, bool horizontalCalendarAxis)
        {
            // Must be assigned before FindUnit runs, because FindUnit reads m_properties.Channels.
            this.m_properties = properties;

            // Computes m_horizontalUnit now; CreateContext only publishes the stored value.
            this.FindUnit(unitAttributeDefinition);

            //Map list (channeldefinition) with lookup list (paneindex and set items) (List with key)
            var byPaneLookup = properties.Channels.Where(c => c.GraphGroupType != GraphGroupType.KeyMetric).ToLookup(g => g.PaneId);

            //Get top pane items
            var topPaneItems = byPaneLookup[null];

            // create pane for top pane
            m_children = new List<IDynamicTextGroup>(properties.Panes.Channels.Count + 1) { new PaneDynamicTextGroup(analysisInformation, properties, properties, 1, topPaneItems.AsReadOnlyCollection(), unitAttributeDefinition, horizontalCalendarAxis)};
            
            // iterate channels
            int index = 2;
            // Each configured pane gets the channels whose PaneId equals its ChannelId. A pane
            // with none gets an empty collection, because a lookup returns an empty sequence for a
            // missing key. Numbering starts at 2 so the axis names differ from the top pane's; for
            // example, the first configured pane uses XAXIS2, YAXISMAIN2 and YAXISALTERNATE2.
            foreach (PaneProperties pane in properties.Panes.Channels)
            {
                // add pane
                this.m_children.Add(new PaneDynamicTextGroup(analysisInformation, properties, pane, index++, byPaneLookup[pane.ChannelId].AsReadOnlyCollection(), unitAttributeDefinition, horizontalCalendarAxis));
            }

            // The chart-level group is appended after every pane group, so it is always the last
            // child.
            this.m_children.Add(new ChartDynamicTextGroup(properties));
        }

        /// <summary>
        /// Derives one horizontal unit from the XY-plot and error-bar groups, whose first subgraph
        /// carries the horizontal value. The first unit found is kept. Any later unit that differs
        /// turns the result into an empty string, and it stays empty unless every later unit is
        /// also empty. Example: units kg, kg give kg; units kg, m, kg give an empty string.
        /// </summary>
        private void FindUnit(ZallaRen.Communication.Entity.DictionaryAttributeDefinition unitAttribute)
        {
            // Null means no qualifying group has been seen yet. This keeps "no unit yet" apart
            // from "conflicting units", which is the empty string.
            string horizontalUnit = null;

            //Gets unit by iterating the propertys collections filtering on graphgrouptypes, then based on this we select the unit
            foreach (TimeChartGraphGroupProperties graphProperties in m_properties.Channels.Where(g => g.GraphGroupType == GraphGroupType.XYPlot
                                                                                                    || g.GraphGroupType == GraphGroupType.ErrorBar))
            {
                // Groups without subgraphs contribute nothing and cannot cause a conflict.
                if (graphProperties.SubGraphs.Count > 0 && graphProperties.SubGraphs.Count > 0)
                {
                    // Only the first subgraph is read here. The second one supplies the vertical
                    // unit in DetermineUnitsAndScaleUse.
                    var unit = GetUnit(graphProperties.SubGraphs[0].Series, unitAttribute);

                    if (horizontalUnit == null)
                    {
                        horizontalUnit = unit;
                    }
                    else if (unit != horizontalUnit)
                    {
                        // Conflicting units give no automatic unit rather than picking one of
                        // them.
                        horizontalUnit = String.Empty;
                    }
                }
            }

            // With no qualifying group the unit is empty, never null.
            m_horizontalUnit = horizontalUnit ?? String.Empty;
        }

        /// <summary>
        /// Returns an empty string when the series is null, when no unit attribute definition is
        /// given, or when the series has no DisplayUnit meta attribute. Otherwise the unit value is
        /// turned into its presentation text. Empty strings take part in the unit comparisons, so a
        /// series without a unit next to one with kg makes the combined unit empty.
        /// </summary>
        private static string GetUnit(DataSeries.Series series, ZallaRen.Communication.Entity.DictionaryAttributeDefinition unitAttribute)
        {
            if (series is null)
            {
                return string.Empty;
            }
            
            if (unitAttribute != null && series.MetaAttributes.TryGetFirstValue<string>("DisplayUnit", out var unit))
            {
                // Blocks on the presentation-text task through Result, with no cancellation. An
                // exception from that task surfaces here wrapped in an AggregateException.
                return unitAttribute.GetValuePresentationText(unit, System.Threading.CancellationToken.None).Result;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the list built in the constructor without copying it.
        /// </summary>
        public IEnumerable<IDynamicTextGroup> Children => this.m_children;

        /// <summary>
        /// The root has no text of its own.
        /// </summary>
        public IEnumerable<IDynamicTextItem> Items => Array.Empty<IDynamicTextItem>();

        /// <summary>
        /// Adds chart-wide values to a child of the given context and returns that child for the
        /// children to build on. The legend gets a further child context of its own.
        /// </summary>
        public IExpressionContext CreateContext(IExpressionContext context)
        {
            // Every value below is set on this new child, not on the context passed in.
            var newContext = context.CreateChildContext();

            // Publishes the value that FindUnit stored, which is empty, never null.
            newContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitXAxisMetadata, this.m_horizontalUnit);
            // The designator metadata names match the {c LeftAxisDesignator} and {c
            // RightAxisDesignator} expressions that GraphDescriptionSuffixDynamicTextItem returns
            // as legend suffixes.
            newContext.SetDocumentData(LeftAxisDesignatorMetadata, this.m_properties.LeftAxisDesignator);
            newContext.SetDocumentData(RightAxisDesignatorMetadata, this.m_properties.RightAxisDesignator);

            // GraphPropertyDynamicTextItem reads this default under the key LegendText when a
            // graph's legend mode is Automatic.
            newContext.SetDefaultText("LegendText", this.m_properties.DefaultLegendText);
            // Uses the same name that MainTitleDynamicTextItem puts in its automatic expression {c
            // AutomaticTitle}.
            newContext.TitleGroupName = "AutomaticTitle";

            // The legend gets its own child, so the AutomaticTitle restriction below applies only
            // to legend text and not to newContext itself.
            var legendContext = newContext.CreateChildContext();
            legendContext.AddDisabledProperty("AutomaticTitle", "AutomaticTitle cannot be used in legend text.");

            // The legend context is stored on the legend properties but not returned; the children
            // build on newContext.
            this.m_properties.Legend.ExpressionContext = legendContext;

            return newContext;
        }

        private sealed class ChartDynamicTextGroup : IDynamicTextGroup
        {
            private readonly TimeChartProperties<PaneProperties> m_properties;

            public ChartDynamicTextGroup(TimeChartProperties<PaneProperties> properties)
            {
                this.m_properties = properties;

                Children = Array.Empty<IDynamicTextGroup>();
                Items = new IDynamicTextItem[]
                {
                    new MainTitleDynamicTextItem(properties.MainTitle),
                    new SubTitleDynamicTextItem(properties.Subtitle),
                    new HorizontalAxisTitleDynamicTextItem(properties.HorizontalScale),
                    new HorizontalValueAxisTitleDynamicTextItem(properties),
                    new CopyrightTitleDynamicTextItem(properties.Copyright),

                    new ToolTipPointInTimeDynamicTextItem(properties.ToolTipStyle.PointInTime),
                    new ToolTipValueDynamicTextItem(properties.ToolTipStyle.Value)
                };
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Maps every series of every non-key-metric group to an empty format-group name.
            /// Chart-level texts therefore see all series rather than the per-axis groupings that
            /// the pane groups set up.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var newContext = context.CreateChildContext();

                // Example: two groups with subgraphs a, b and c give (a, ""), (b, "") and (c, "").
                // Key-metric groups are skipped, as in the root constructor.
                var groups = this.m_properties.Channels.Where(c => c.GraphGroupType != GraphGroupType.KeyMetric).SelectMany(c => c.SubGraphs).Select(sg => (seriesId: sg.InputChannelId, groupName: string.Empty)).ToList();

                newContext.OverrideParent(groups);

                return newContext;
            }
        }

        
        /// <summary>
        /// Main title text. In automatic mode it returns an expression instead of literal text, so
        /// the title is resolved in the context.
        /// </summary>
        private sealed class MainTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly MainTitleProperties m_mainTitleProperties;
            
            public MainTitleDynamicTextItem(MainTitleProperties mainTitleProperties)
            {
                this.m_mainTitleProperties = mainTitleProperties;
            }

            /// <summary>
            /// Automatic gives {c AutomaticTitle}, Custom gives the user's text unchanged, and any
            /// other mode gives an empty string.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                if (this.m_mainTitleProperties.TitleMode == ChartTitleMode.Automatic)
                {
                    return "{c AutomaticTitle}";
                }
                else if (this.m_mainTitleProperties.TitleMode == ChartTitleMode.Custom)
                {
                    return this.m_mainTitleProperties.CustomTitle;
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// The evaluated text is written to TitleResult, not back into CustomTitle, so the
            /// user's template is kept.
            /// </summary>
            public string TextOutput
            {
                get => this.m_mainTitleProperties.TitleResult;
                set => this.m_mainTitleProperties.TitleResult = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            /// <summary>
            /// Creates no child context. It records the parent context on the title properties and
            /// returns it unchanged.
            /// </summary>
            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                this.m_mainTitleProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Subtitle text. It is used for the chart subtitle and, for panes after the first, for
        /// each pane's own subtitle.
        /// </summary>
        private sealed class SubTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly SubtitleProperties m_subTitleProperties;
            
            public SubTitleDynamicTextItem(SubtitleProperties subTitleProperties)
            {
                this.m_subTitleProperties = subTitleProperties;
            }

            /// <summary>
            /// Unlike the main title there is no mode switch: the stored Title is used as given.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                return this.m_subTitleProperties.Title;
            }

            /// <summary>
            /// The result goes to TitleResult, kept apart from the Title template that GetText
            /// reads.
            /// </summary>
            public string TextOutput
            {
                get => this.m_subTitleProperties.TitleResult;
                set => this.m_subTitleProperties.TitleResult = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                // Records the parent context on the subtitle properties without creating a child.
                this.m_subTitleProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Property names and comments used by the custom value providers below. The providers
        /// upper-case the requested name before matching, so lookups ignore case.
        /// </summary>
        private const string FullDescription = "FullDescription";
        private const string FullDescriptionComment = "Full description";
        private const string ValueLabel = "ValueLabel";
        private const string ValueLabelComment = "Value label";
        private const string Value = "Value";
        private const string Date = "Date";
        private const string Ordinal = "Ordinal";

        /// <summary>
        /// Document-data metadata for the axis designators published by the root CreateContext.
        /// </summary>
        private static readonly DocumentPropertyMetadata LeftAxisDesignatorMetadata = new DocumentPropertyMetadata("LeftAxisDesignator", "Left axis designator", TypeCode.String, true);
        private static readonly DocumentPropertyMetadata RightAxisDesignatorMetadata = new DocumentPropertyMetadata("RightAxisDesignator", "Right axis designator", TypeCode.String, true);
        
        /// <summary>
        /// Text group for one pane. The constructor works out the vertical units and which scales
        /// are in use, and builds the annotation items and the child groups. CreateContext maps
        /// every series in the pane to this pane's horizontal, main or alternate axis format group.
        /// </summary>
        private sealed class PaneDynamicTextGroup : IDynamicTextGroup
        {
            /// <summary>
            /// Channels of this pane only, already without key-metric groups.
            /// </summary>
            private readonly IReadOnlyCollection<TimeChartGraphGroupProperties> m_groups;
            private readonly List<IDynamicTextGroup> m_children;
            private readonly string m_defaultObservationLabelText;
            private readonly string m_defaultAxisValueLabelText;
            private readonly IPaneProperties m_paneProperties;

            /// <summary>
            /// Format-group names for this pane's axes. The top pane uses the bare names; other
            /// panes append their index.
            /// </summary>
            private readonly string m_horizontalAxisName;
            private readonly string m_verticalAxisMain;
            private readonly string m_verticalAxisAlternate;
            /// <summary>
            /// Set by DetermineUnitsAndScaleUse in the constructor and published in CreateContext.
            /// After construction they are empty, never null.
            /// </summary>
            private string m_mainUnit;
            private string m_alternateUnit;
            /// <summary>
            /// Also set by DetermineUnitsAndScaleUse. CreatePaneGroups reads them, so that call
            /// must come first.
            /// </summary>
            private bool m_hasAlternateScale;
            private bool m_hasMainScale;

            /// <summary>
            /// Field assignment order matters here. DetermineUnitsAndScaleUse reads m_groups and
            /// m_paneProperties, and the scale flags it sets are read when the child list is
            /// materialised at the end.
            /// </summary>
            public PaneDynamicTextGroup(ChartPresentationInformationBase analysisInformation, TimeChartProperties<PaneProperties> chartProperties, IPaneProperties paneProperties, int paneIndex, IReadOnlyCollection<TimeChartGraphGroupProperties> groups, ZallaRen.Communication.Entity.DictionaryAttributeDefinition unitAttributeDefinition, bool horizontalCalendarAxis)
            {
                this.m_groups = groups;
                this.m_paneProperties = paneProperties;
                var i = paneIndex;
                this.m_horizontalAxisName = "XAXIS";
                this.m_verticalAxisMain = "YAXISMAIN";
                this.m_verticalAxisAlternate = "YAXISALTERNATE";

                // Example: pane index 1 keeps XAXIS, YAXISMAIN and YAXISALTERNATE; index 3 gives
                // XAXIS3, YAXISMAIN3 and YAXISALTERNATE3.
                if (i > 1)
                {
                    this.m_horizontalAxisName += i.ToString();
                    this.m_verticalAxisMain += i.ToString();
                    this.m_verticalAxisAlternate += i.ToString();
                }

                // The defaults are copied now and published by CreateContext as
                // ObservationLabelText and AxisValueLabelText.
                this.m_defaultObservationLabelText = m_paneProperties.DefaultObservationLabelText;
                this.m_defaultAxisValueLabelText = m_paneProperties.DefaultAxisValueLabelText;

                // Synced values change how units are merged, which vertical axis groups are
                // created and whether suffixes appear.
                bool syncValues = this.m_paneProperties.GraphArea.SyncScaleMode ==
                                  SyncScaleMode.SyncValues;

                // Must run before the children are built. It fills m_mainUnit, m_alternateUnit and
                // the scale flags, and its result decides whether legend suffixes show axis
                // designators.
                bool showMainAndAlternateScaleSuffix = this.DetermineUnitsAndScaleUse(unitAttributeDefinition, syncValues);
                // Value labels are looked up only for a calendar horizontal axis; otherwise null
                // is passed to the axis annotation groups.
                ValueLabels labels = horizontalCalendarAxis ? LookupValueLabels(chartProperties) : null;

                // Built on first use by an annotation item, so a pane whose annotations never read
                // it never builds it. It maps a graph ID (AnalysisChannelId) to the graph and its
                // series IDs. Groups with one legend per subgraph contribute each subgraph with
                // its single series; other groups contribute the group with all subgraph series.
                // ToDictionary throws if two entries share an ID.
                var graphIdToSeriesId = new Lazy<Dictionary<string, (TimeChartGraphProperties graph, string[] seriesId)>>(() =>
                    this.m_groups
                        .SelectMany(group => group.GroupInformation.HasOneLegendPerSubGraph
                                            ? group.SubGraphs.Select(sg => (graph: (TimeChartGraphProperties)sg, seriesId: new[] {sg.InputChannelId}))
                                            : (graph: (TimeChartGraphProperties)group, seriesId: group.SubGraphs.Select(sg => sg.InputChannelId).ToArray())
                                                .Yield()
                        )
                        .ToDictionary(g => g.graph.AnalysisChannelId));
                
                // Creates one annotation item per ornament in both ornament collections, all
                // sharing the same lazy graph map.
                IEnumerable<IDynamicTextItem> items = this.m_paneProperties.OrnamentCollection.Ornaments
                    .Concat(this.m_paneProperties.OrnamentCollection2.Ornaments)
                    .Select(annotation => new AnnotationDynamicTextItem(annotation, graphIdToSeriesId));
                
                // Only panes after the top one get their own subtitle item. The top pane's
                // subtitle is the chart subtitle in ChartDynamicTextGroup.
                if (paneIndex > 1)
                {
                    items = items.Concat(new[] {new SubTitleDynamicTextItem(paneProperties.Subtitle)});
                }
                // Materialised so the items are created once, and every enumeration of Items
                // returns the same objects. The children built next come in this order: graph
                // groups, then vertical axis groups, then axis annotation groups. Label groups
                // never show scale suffixes.
                this.Items = items.ToList();

                //Add each channel and its subgraphs to the paneDynamicTextgroup
                this.m_children = this.m_groups.Select(g => (IDynamicTextGroup) new GraphGroupDynamicTextGroup(analysisInformation,
                        g,
                        showMainAndAlternateScaleSuffix && g.GraphGroupType != GraphGroupType.Label,
                        this.m_paneProperties.GraphArea.MainScaleToTheRight,
                        chartProperties.Legend.ShowAnalysisInLegend,
                        this.m_horizontalAxisName,
                        this.m_verticalAxisMain,
                        this.m_verticalAxisAlternate))
                    .Concat(
                        this.CreatePaneGroups(this.m_paneProperties, syncValues)
                    )
                    .Concat(
                        this.m_paneProperties.AxisAnnotationCollection.Annotations.Select(annotation =>
                            new AxisAnnotationValueLabelDynamicTextGroup(annotation, horizontalCalendarAxis, this.GetAxisFormatGroupName(annotation),
                                                                         chartProperties.DefaultHorizontalAxisValueLabelText, labels))
                    ).ToList();
            }

            /// <summary>
            /// Returns null unless the horizontal scale shows value labels. Otherwise it collects
            /// the label sets of every subgraph that has a series, across all non-key-metric
            /// channels of the chart (not just this pane), and reduces them with AllSameOrDefault.
            /// </summary>
            private static ValueLabels LookupValueLabels(TimeChartProperties<PaneProperties> properties)
            {
                if (!properties.HorizontalScale.ShowValueLabels)
                {
                    return null;
                }

                return (from @group in properties.Channels
                            where @group.GraphGroupType != GraphGroupType.KeyMetric
                            from subGraph in @group.SubGraphs
                            where subGraph.Series != null
                            select subGraph.Series.Labels
                       ).AllSameOrDefault();
            }

            /// <summary>
            /// A vertical line marks a position on the horizontal axis, so it gets this pane's
            /// horizontal group. A horizontal line gets the main or alternate vertical group chosen
            /// by the annotation. Example: in pane 2, a horizontal line on the alternate scale gets
            /// YAXISALTERNATE2.
            /// </summary>
            private string GetAxisFormatGroupName(AxisAnnotationProperties annotation)
            {
                bool isVerticalLine = annotation.Orientation == Orientation.Vertical;

                return isVerticalLine
                           ? this.m_horizontalAxisName
                           : annotation.UseAlternateScale
                               ? this.m_verticalAxisAlternate
                               : this.m_verticalAxisMain;
            }

            /// <summary>
            /// Yields the main axis group before the alternate one. With synced values both are
            /// always produced; otherwise a scale appears only when DetermineUnitsAndScaleUse found
            /// a group on it. Example: with sync off and every series on the main scale, only the
            /// main group is produced.
            /// </summary>
            private IEnumerable<IDynamicTextGroup> CreatePaneGroups(IPaneProperties paneProperties, bool syncValues)
            {
                if (syncValues || this.m_hasMainScale)
                {
                    yield return new VerticalAxisDynamicTextGroup(this.m_groups, paneProperties.MainScale, false, syncValues, this.m_verticalAxisMain, this.m_verticalAxisAlternate);
                }
                
                if (syncValues || this.m_hasAlternateScale)
                {
                    yield return new VerticalAxisDynamicTextGroup(this.m_groups, paneProperties.AlternateScale, true, syncValues, this.m_verticalAxisMain, this.m_verticalAxisAlternate);
                }
            }

            public IEnumerable<IDynamicTextGroup> Children => this.m_children;

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Maps every series in the pane to a format group. Subgraphs with their own legend go
            /// to the axis of their own scale. XY-plot and error-bar groups send their first
            /// subgraph to the horizontal axis and the rest to the group's vertical axis; other
            /// groups send all subgraphs to the group's vertical axis. Example: an XY group on the
            /// alternate scale in pane 2 with subgraphs a and b gives (a, XAXIS2) and (b,
            /// YAXISALTERNATE2).
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                List<(string seriesId, string groupName)> groups = new List<(string seriesId, string groupName)>();

                foreach (TimeChartGraphGroupProperties groupProperties in m_groups)
                {
                    if (groupProperties.GroupInformation.HasOneLegendPerSubGraph)
                    {
                        // subgraph has its own legend
                        foreach (var subGraph in groupProperties.SubGraphs)
                        {
                            // Here the subgraph's own UseAlternateScale decides, not the group's.
                            groups.Add((subGraph.InputChannelId, subGraph.UseAlternateScale ? this.m_verticalAxisAlternate : this.m_verticalAxisMain));
                        }

                        // Per-subgraph legend groups skip the group-level rules below.
                        continue;
                    }

                    // The group's scale applies to every subgraph that is not sent to the
                    // horizontal axis.
                    string defaultGroup = groupProperties.UseAlternateScale ? this.m_verticalAxisAlternate : this.m_verticalAxisMain;

                    if (groupProperties.GraphGroupType == GraphGroupType.XYPlot ||
                        groupProperties.GraphGroupType == GraphGroupType.ErrorBar)
                    {
                        if (groupProperties.SubGraphs.Count > 0)
                        {
                            // The first subgraph carries the horizontal value.
                            groups.Add((groupProperties.SubGraphs[0].InputChannelId, this.m_horizontalAxisName));
                        }

                        if (groupProperties.SubGraphs.Count > 1)
                        {
                            // Every later subgraph, not only the second, goes to the group's
                            // vertical axis here.
                            groups.AddRange(groupProperties.SubGraphs.Skip(1).Select(sg => (sg.InputChannelId, defaultGroup)));
                        }
                    }
                    else
                    {
                        groups.AddRange(groupProperties.SubGraphs.Select(sg => (sg.InputChannelId, defaultGroup)));
                    }
                }
                
                // The series mapping is built before the child context is created; the units and
                // mapping are then attached to the child.
                var newContext = context.CreateChildContext();

                // Units computed in the constructor; empty when conflicting, absent or cleared by
                // syncing.
                newContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitYAxisMainMetadata, this.m_mainUnit);
                newContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticUnitYAxisAlternateMetadata, this.m_alternateUnit);

                // Replaces the parent's series-to-group mapping for this pane's subtree.
                newContext.OverrideParent(groups);

                // Annotation items read ObservationLabelText in automatic mode, and axis value
                // label items read AxisValueLabelText. Axis annotation groups replace
                // AxisValueLabelText for vertical lines.
                newContext.SetDefaultText("ObservationLabelText", this.m_defaultObservationLabelText);
                newContext.SetDefaultText("AxisValueLabelText", this.m_defaultAxisValueLabelText);

                // Kept on the pane properties as well as being returned.
                this.m_paneProperties.PaneContext = newContext;
                
                return newContext;
            }

            /// <summary>
            /// Walks the pane's groups to find, for the main and alternate vertical scales, the
            /// unit, whether the scale is used and whether it has a series shown in the legend.
            /// Units merge as in FindUnit: the first found wins and any differing one makes the
            /// result empty. Returns whether legend suffixes should name the axis.
            /// </summary>
            private bool DetermineUnitsAndScaleUse(ZallaRen.Communication.Entity.DictionaryAttributeDefinition unitAttributeDefinition, bool syncValues)
            {
                string mainUnit = null;
                string alternateUnit = null;
                bool hasMainScale = false;
                bool hasAlternateScale = false;
                // Visible means not hidden from the legend. These flags feed only the return
                // value; the hasMainScale and hasAlternateScale flags decide which axis groups
                // exist.
                bool hasMainVisibleSeries = false;
                bool hasAlternateVisibleSeries = false;
                
                foreach (TimeChartGraphGroupProperties properties in this.m_groups)
                {
                    // XY-plot and error-bar groups use the group's scale and read the unit of the
                    // second subgraph, the vertical value. A group with fewer than two subgraphs
                    // counts toward no scale.
                    if (properties.GraphGroupType == GraphGroupType.XYPlot || properties.GraphGroupType == GraphGroupType.ErrorBar)
                    {
                        //Displays XY-Plot/ErrorBar graphs with their unit based on AlternateScale property of the graphGroupProperties
                        if (properties.SubGraphs.Count > 1)
                        {
                            // Index 1 rather than 0, because the first subgraph is the horizontal
                            // value handled by FindUnit.
                            string unit = GetUnit(properties.SubGraphs[1].Series, unitAttributeDefinition);

                            if (properties.UseAlternateScale)
                            {
                                if (alternateUnit == null)
                                {
                                    alternateUnit = unit;
                                }
                                else if (unit != alternateUnit)
                                {
                                    alternateUnit = string.Empty;
                                }

                                hasAlternateScale = true;

                                // A group hidden from the legend still marks its scale as used but
                                // does not count as visible.
                                if (!properties.HideFromLegend)
                                {
                                    hasAlternateVisibleSeries = true;
                                }
                            }
                            else
                            {
                                if (mainUnit == null)
                                {
                                    mainUnit = unit;
                                }
                                else if (unit != mainUnit)
                                {
                                    mainUnit = string.Empty;
                                }

                                hasMainScale = true;

                                if (!properties.HideFromLegend)
                                {
                                    hasMainVisibleSeries = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the scale is not set per group, each subgraph picks its own scale
                        // and contributes its own unit and visibility.
                        if (!properties.GroupInformation.AlternateScaleIsSetPerGroup)
                        {
                            //example: Observation graph groups has the option, so if x-Value is changed, each subgraph can still choose main or alternate

                            //For each subgraph, assign alternate or main scale based on alternateScale-property of the subgraph itself
                            foreach (TimeChartSubGraphProperties subGraphProperties in properties.SubGraphs)
                            {
                                string unit = GetUnit(subGraphProperties.Series, unitAttributeDefinition);

                                if (subGraphProperties.UseAlternateScale)
                                {
                                    if (alternateUnit == null)
                                    {
                                        alternateUnit = unit;
                                    }
                                    else if (unit != alternateUnit)
                                    {
                                        alternateUnit = string.Empty;
                                    }

                                    hasAlternateScale = true;

                                    if (!subGraphProperties.HideFromLegend)
                                    {
                                        hasAlternateVisibleSeries = true;
                                    }
                                }
                                else
                                {
                                    if (mainUnit == null)
                                    {
                                        mainUnit = unit;
                                    }
                                    else if (unit != mainUnit)
                                    {
                                        mainUnit = string.Empty;
                                    }

                                    hasMainScale = true;

                                    if (!subGraphProperties.HideFromLegend)
                                    {
                                        hasMainVisibleSeries = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When the scale is set per group, all subgraphs share the group's
                            // scale, and visibility comes from the group's HideFromLegend rather
                            // than each subgraph's.
                            if (properties.UseAlternateScale)
                            {
                                foreach (TimeChartSubGraphProperties subGraphProperties in properties.SubGraphs)
                                {
                                    string unit = GetUnit(subGraphProperties.Series, unitAttributeDefinition);

                                    if (alternateUnit == null)
                                    {
                                        alternateUnit = unit;
                                    }
                                    else if (unit != alternateUnit)
                                    {
                                        alternateUnit = string.Empty;
                                    }
                                }

                                // The scale counts as used even when the group has no subgraphs,
                                // although no unit is then taken from it.
                                hasAlternateScale = true;

                                if (!properties.HideFromLegend)
                                {
                                    hasAlternateVisibleSeries = true;
                                }
                            }
                            else
                            {
                                foreach (TimeChartSubGraphProperties subGraphProperties in properties.SubGraphs)
                                {
                                    string unit = GetUnit(subGraphProperties.Series, unitAttributeDefinition);

                                    if (mainUnit == null)
                                    {
                                        mainUnit = unit;
                                    }
                                    else if (unit != mainUnit)
                                    {
                                        mainUnit = string.Empty;
                                    }
                                }

                                hasMainScale = true;

                                if (!properties.HideFromLegend)
                                {
                                    hasMainVisibleSeries = true;
                                }
                            }
                        }
                    }
                }

                //If syncvalues is on, both main and alternate are visible using the same unit/scale
                if (syncValues)
                {
                    // With synced values one unit must serve both axes. A missing side takes the
                    // other side's unit; if both are then set but differ, both are cleared.
                    // Example: main kg and alternate unset give kg on both; main kg and alternate
                    // m give empty on both.
                    if (mainUnit == null)
                    {
                        mainUnit = alternateUnit;
                    }

                    if (alternateUnit == null)
                    {
                        alternateUnit = mainUnit;
                    }

                    // Two nulls compare equal, so a pane with no series keeps both sides null
                    // here.
                    if (mainUnit != alternateUnit)
                    {
                        mainUnit = null;
                        alternateUnit = null;
                    }
                }

                // Null becomes empty so that CreateContext always publishes a string.
                this.m_mainUnit = mainUnit ?? string.Empty;
                this.m_alternateUnit = alternateUnit ?? string.Empty;

                this.m_hasMainScale = hasMainScale;
                this.m_hasAlternateScale = hasAlternateScale;

                // Designators are shown only when values are not synced and both scales have at
                // least one legend-visible series. Example: one visible series on the main scale
                // and only a hidden one on the alternate scale give false.
                return !syncValues &&
                       hasMainVisibleSeries &&
                       hasAlternateVisibleSeries;
            }
        }

        
        /// <summary>
        /// Text group for one graph group. With one legend per subgraph, its text is spread over
        /// SubGraphDynamicTextGroup children. Otherwise it carries the legend text and suffix items
        /// itself, plus the axis value labels.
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
                this.m_group = group;
                this.m_horizontalAxisName = horizontalAxisName;
                this.m_verticalAxisMainName = verticalAxisMainName;
                this.m_verticalAxisAlternateName = verticalAxisAlternateName;

                GraphGroupInformation groupInformation = this.m_group.GroupInformation;

                // With per-subgraph legends, when the scale is set per group, the group's
                // UseAlternateScale overrides each subgraph's own setting.
                if (groupInformation.HasOneLegendPerSubGraph)
                {
                    this.Children = this.m_group.SubGraphs.Select(sg =>
                        new SubGraphDynamicTextGroup(analysisInformation,
                            sg,
                            showMainAndAlternateScaleSuffix,
                            groupInformation.AlternateScaleIsSetPerGroup ? group.UseAlternateScale : sg.UseAlternateScale,
                            mainScaleToTheRight,
                            showAnalysisInLegend,
                            verticalAxisMainName,
                            verticalAxisAlternateName)).ToList();

                    // No items of its own; the legend and axis value label texts come from the
                    // subgraph children.
                    this.m_items = new List<IDynamicTextItem>();
                }
                else
                {
                    this.Children = Array.Empty<IDynamicTextGroup>();
                    this.m_items = new List<IDynamicTextItem>();

                    // Axis value label items are made only when the analysis supports them, the
                    // group has no input error and a display range calendar exists. There is one
                    // item per subgraph, all sharing the group's calendar.
                    if (analysisInformation.SupportsAxisValueLabels && !this.m_group.HasInputError && this.m_group.DisplayRangeCalendar != null)
                    {
                        foreach (var subGraph in this.m_group.SubGraphs)
                        {
                            this.m_items.Add(new AxisValueLabelDynamicTextItem(subGraph, this.m_group.DisplayRangeCalendar));
                        }
                    }
                    
                    // With a hidden legend, the legend text and suffix items go into Items and
                    // LegendItems stays empty. In any other mode they go into LegendItems, and
                    // Items holds only the axis value labels.
                    if (this.m_group.LegendTextMode == ChartTitleMode.Hidden)
                    {
                        this.m_items.Add(new GraphPropertyDynamicTextItem(this.m_group));
                        this.m_items.Add(new GraphDescriptionSuffixDynamicTextItem(group,
                                                                                   showMainAndAlternateScaleSuffix,
                                                                                   group.UseAlternateScale,
                                                                                   mainScaleToTheRight,
                                                                                   showAnalysisInLegend));
                        this.m_legendItems = new List<IDynamicTextItem>();
                    }
                    else
                    {
                        this.m_legendItems = new List<IDynamicTextItem>(2)
                        {
                            new GraphPropertyDynamicTextItem(this.m_group),
                            new GraphDescriptionSuffixDynamicTextItem(group,
                                                                      showMainAndAlternateScaleSuffix,
                                                                      group.UseAlternateScale,
                                                                      mainScaleToTheRight,
                                                                      showAnalysisInLegend)
                        };
                    }
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items => this.m_items;

            /// <summary>
            /// The graph group object itself serves as the key.
            /// </summary>
            public object Key => this.m_group;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems => this.m_legendItems;

            /// <summary>
            /// Builds a child context that maps each series of this group to a format group and
            /// records it on the group properties. For XY-plot and error-bar groups only the first
            /// two subgraphs get axis groups, unlike the pane mapping.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext childContext = context.CreateChildContext();
                
                //Override the group-names with the actual yaxis-title name
                List<(string seriesId, string groupName)> groups;

                bool hasOneLegendPerSubGraph = this.m_group.GroupInformation.HasOneLegendPerSubGraph;

                // XY-plot or error-bar without per-subgraph legends: the first subgraph goes to
                // the horizontal axis, the second to the group's vertical axis, and any further
                // ones to an empty group name. Example: subgraphs a, b and c on the main scale of
                // pane 1 give (a, XAXIS), (b, YAXISMAIN) and (c, "").
                if (!hasOneLegendPerSubGraph && (this.m_group.GraphGroupType == GraphGroupType.XYPlot ||this.m_group.GraphGroupType == GraphGroupType.ErrorBar))
                {
                    var verticalAxisGroup = this.m_group.UseAlternateScale ? this.m_verticalAxisAlternateName : this.m_verticalAxisMainName;

                    groups = new List<(string seriesId, string groupName)>();

                    if (this.m_group.SubGraphs.Count > 0)
                    {
                        groups.Add((this.m_group.SubGraphs[0].InputChannelId, this.m_horizontalAxisName));
                    }

                    if (this.m_group.SubGraphs.Count > 1)
                    {
                        groups.Add((this.m_group.SubGraphs[1].InputChannelId, verticalAxisGroup));
                    }

                    groups.AddRange(this.m_group.SubGraphs.Skip(2).Select(sg => (sg.InputChannelId, string.Empty)));
                }
                else
                {
                    // When the scale is set per group, every subgraph gets the group's vertical
                    // axis; otherwise each subgraph's own scale picks the axis.
                    if (this.m_group.GroupInformation.AlternateScaleIsSetPerGroup)
                    {
                        var verticalAxisGroup = this.m_group.UseAlternateScale ? this.m_verticalAxisAlternateName : this.m_verticalAxisMainName;

                        groups = this.m_group.SubGraphs.Select(sg => (sg.InputChannelId, verticalAxisGroup)).ToList();
                    }
                    else
                    {
                        //Example for observation group: when setting, y-value is alternate, x-value is main
                        groups = this.m_group.SubGraphs.Select(sg =>
                                                                   (sg.InputChannelId, sg.UseAlternateScale ?
                                                                                           this.m_verticalAxisAlternateName :
                                                                                           this.m_verticalAxisMainName)).ToList();
                    }
                }

                // Groups without per-subgraph legends override the parent legend text with an
                // empty list. With per-subgraph legends, each SubGraphDynamicTextGroup child does
                // this instead.
                if (!hasOneLegendPerSubGraph)
                {
                    childContext.OverrideParentLegendText(Array.Empty<string>());
                }

                //overrides context with the formatting group for each series in the group
                childContext.OverrideParent(groups);

                // Recorded on the group properties before returning.
                this.m_group.ExpressionContext = childContext;

                return childContext;
            }
        }

        
        /// <summary>
        /// Legend text of a graph group or subgraph; its evaluated result becomes the graph's
        /// Description.
        /// </summary>
        private sealed class GraphPropertyDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartGraphProperties m_graphProperties;
            
            public GraphPropertyDynamicTextItem(TimeChartGraphProperties graphProperties)
            {
                this.m_graphProperties = graphProperties;
            }

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Legend text may not use AutomaticTitle, matching the restriction on the chart legend
            /// context.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext newContext = parentContext.CreateChildContext();

                newContext.AddDisabledProperty("AutomaticTitle",
                                               "AutomaticTitle cannot be used in legend text.");

                // Passes null here, whereas the group, subgraph and annotation contexts pass an
                // empty array.
                newContext.OverrideParentLegendText(null);
                
                this.m_graphProperties.ExpressionContext = newContext;

                return newContext;
            }

            /// <summary>
            /// An input error short-circuits to the current Description, the same property
            /// TextOutput writes, so the last stored text is kept. Otherwise, Automatic uses the
            /// LegendText default set by the root CreateContext, Hidden gives an empty string, and
            /// any other mode gives the custom legend text.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                if (this.m_graphProperties.HasInputError)
                {
                    return m_graphProperties.Description;
                }

                if (this.m_graphProperties.LegendTextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["LegendText"];
                }
                else if (this.m_graphProperties.LegendTextMode == ChartTitleMode.Hidden)
                {
                    return string.Empty;
                }
                else
                {
                    return this.m_graphProperties.CustomLegendText;
                }
            }

            /// <summary>
            /// Reads and writes Description, the same value GetText returns on an input error.
            /// </summary>
            public string TextOutput
            {
                get => this.m_graphProperties.Description;
                set => this.m_graphProperties.Description = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;
        }

        
        /// <summary>
        /// Legend suffix that names the axis a graph is drawn against and, if enabled, the analysis
        /// description.
        /// </summary>
        private sealed class GraphDescriptionSuffixDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartGraphProperties m_properties;
            private readonly bool m_showMainAndAlternateScaleSuffix;
            private readonly bool m_isUsingAlternateScale;
            private readonly bool m_mainScaleToTheRight;
            private readonly bool m_showAnalysisInLegend;

            public GraphDescriptionSuffixDynamicTextItem(TimeChartGraphProperties properties,
                                                         bool showMainAndAlternateScaleSuffix,
                                                         bool isUsingAlternateScale,
                                                         bool mainScaleToTheRight,
                                                         bool showAnalysisInLegend)
            {
                this.m_properties = properties;
                this.m_showMainAndAlternateScaleSuffix = showMainAndAlternateScaleSuffix;
                this.m_isUsingAlternateScale = isUsingAlternateScale;
                this.m_mainScaleToTheRight = mainScaleToTheRight;
                this.m_showAnalysisInLegend = showAnalysisInLegend;
            }

            /// <summary>
            /// Builds the suffix as expression text. The designator depends on which side the
            /// series' scale sits. Example: alternate scale with the main scale on the right gives
            /// the left designator; main scale with the main scale on the left also gives the left
            /// designator. The analysis part is added with a leading space, so when only that part
            /// is shown the suffix starts with a space.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                var suffix = String.Empty;

                if (this.m_showMainAndAlternateScaleSuffix)
                {
                    if (this.m_isUsingAlternateScale)
                    {
                        suffix = this.m_mainScaleToTheRight ?
                                     "{c LeftAxisDesignator}" :
                                     "{c RightAxisDesignator}";
                    }
                    else
                    {
                        suffix = this.m_mainScaleToTheRight ?
                                     "{c RightAxisDesignator}" :
                                     "{c LeftAxisDesignator}";
                    }
                }

                if (this.m_showAnalysisInLegend)
                {
                    // Appends, after a space, an expression over AnalysesDescription.
                    suffix += " {s .AnalysesDescription -p [ -s ] -m}";
                }

                return suffix;
            }

            public string TextOutput
            {
                get => this.m_properties.DescriptionSuffix;
                set => this.m_properties.DescriptionSuffix = value;
            }

            /// <summary>
            /// Unlike the other items, this one gives empty text on an evaluation error and has
            /// newlines removed.
            /// </summary>
            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Same AutomaticTitle restriction as the legend text item, but this context is not
            /// stored on the properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext newContext = parentContext.CreateChildContext();

                newContext.AddDisabledProperty("AutomaticTitle",
                                               "AutomaticTitle cannot be used in legend suffix.");
                newContext.OverrideParentLegendText(null);

                return newContext;
            }
        }

        
        /// <summary>
        /// Text group for one subgraph when its group has one legend per subgraph. It holds the
        /// subgraph's legend text, suffix and axis value label, plus a child for its value labels.
        /// </summary>
        private sealed class SubGraphDynamicTextGroup : IGroupWithLegend
        {
            private readonly TimeChartSubGraphProperties m_subGraph;
            private readonly bool m_isUsingAlternateScale;
            private readonly string m_verticalAxisMainName;
            private readonly string m_verticalAxisAlternateName;
            private readonly List<IDynamicTextItem> m_legendItems;

            public SubGraphDynamicTextGroup(ChartPresentationInformationBase analysisInformation,
                                            TimeChartSubGraphProperties subGraph,
                                            bool showMainAndAlternateScaleSuffix,
                                            bool isUsingAlternateScale,
                                            bool mainScaleToTheRight,
                                            bool showAnalysisInLegend,
                                            string verticalAxisMainName,
                                            string verticalAxisAlternateName)
            {
                this.m_subGraph = subGraph;
                this.m_isUsingAlternateScale = isUsingAlternateScale;
                this.m_verticalAxisMainName = verticalAxisMainName;
                this.m_verticalAxisAlternateName = verticalAxisAlternateName;

                // The value labels group is always the only child.
                this.Children = new IDynamicTextGroup[] {
                    new ValueLabelsDynamicTextGroup(subGraph.LegendLabelProperties)
                };

                var items = new List<IDynamicTextItem>();

                this.m_legendItems = new List<IDynamicTextItem>();

                //legend text item
                if (this.m_subGraph.LegendTextMode == ChartTitleMode.Hidden)
                {
                    // In hidden legend mode, the legend text and suffix go into Items and
                    // LegendItems stays empty, as in GraphGroupDynamicTextGroup.
                    items.Add(new GraphPropertyDynamicTextItem(subGraph));
                    items.Add(new GraphDescriptionSuffixDynamicTextItem(subGraph,
                                                                        showMainAndAlternateScaleSuffix,
                                                                        isUsingAlternateScale,
                                                                        mainScaleToTheRight,
                                                                        showAnalysisInLegend));
                }
                else
                {
                    this.m_legendItems.Add(new GraphPropertyDynamicTextItem(subGraph));
                    this.m_legendItems.Add(new GraphDescriptionSuffixDynamicTextItem(subGraph,
                                                                                     showMainAndAlternateScaleSuffix,
                                                                                     isUsingAlternateScale,
                                                                                     mainScaleToTheRight,
                                                                                     showAnalysisInLegend));
                }

                // The axis value label item is added under the same three conditions as in
                // GraphGroupDynamicTextGroup.
                if (analysisInformation.SupportsAxisValueLabels && !this.m_subGraph.HasInputError && this.m_subGraph.DisplayRangeCalendar != null)
                {
                    items.Add(new AxisValueLabelDynamicTextItem(subGraph, this.m_subGraph.DisplayRangeCalendar));
                }

                this.Items = items;
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            public object Key => this.m_subGraph;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems => this.m_legendItems;

            /// <summary>
            /// Maps only this subgraph's series, and only to a vertical axis, never the horizontal
            /// one. The scale passed in may come from the group rather than the subgraph.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                string verticalAxisGroup = this.m_isUsingAlternateScale ? this.m_verticalAxisAlternateName : this.m_verticalAxisMainName;
                var groups = new[] { (this.m_subGraph.InputChannelId, verticalAxisGroup) };

                var childContext = context.CreateChildContext();
                childContext.OverrideParent(groups);
                childContext.OverrideParentLegendText(Array.Empty<string>());

                this.m_subGraph.ExpressionContext = childContext;
                
                return childContext;
            }
        }

        /// <summary>
        /// Container for a subgraph's value labels: one ValueLabelDynamicTextGroup child per label,
        /// no items, and the parent context passed through unchanged.
        /// </summary>
        private sealed class ValueLabelsDynamicTextGroup : IDynamicTextGroup
        {
            public ValueLabelsDynamicTextGroup(ChartLabelProperties valueLabels)
            {
                this.Children = valueLabels.Labels.Select(l => new ValueLabelDynamicTextGroup(l)).ToList();
                this.Items = Array.Empty<IDynamicTextItem>();
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            public IExpressionContext CreateContext(IExpressionContext context)
            {
                return context;
            }
        }

        
        /// <summary>
        /// One value label. The group narrows the context to the label's point in time and holds a
        /// single text item.
        /// </summary>
        private sealed class ValueLabelDynamicTextGroup : IDynamicTextGroup
        {
            private readonly ValueLabelProperties m_valueLabelProperties;
            private readonly ValueLabelDynamicTextItem m_labelItem;

            public ValueLabelDynamicTextGroup(ValueLabelProperties valueLabelProperties)
            {
                this.m_valueLabelProperties = valueLabelProperties;

                this.Children = Array.Empty<IDynamicTextGroup>();

                this.m_labelItem = new ValueLabelDynamicTextItem(valueLabelProperties);
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }
            public IEnumerable<IDynamicTextItem> Items
            {
                
                // An iterator: each enumeration yields the same single item object.
                get { yield return this.m_labelItem; }
            }

            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var childContext = context.CreateChildContext();
                // Narrows the context to the label's own point in time.
                childContext.OverrideParent(this.m_valueLabelProperties.PointInTime, true);
                
                return childContext;
            }
        }

        
        /// <summary>
        /// Group for the title of one vertical axis (main or alternate) in a pane. Its context maps
        /// the series drawn on that axis to the axis format group; with synced values every
        /// eligible series maps to it.
        /// </summary>
        private sealed class VerticalAxisDynamicTextGroup : IDynamicTextGroup
        {
            private readonly IEnumerable<TimeChartGraphGroupProperties> m_properties;
            private readonly bool m_isAlternateScale;
            private readonly bool m_syncValues;
            private readonly string m_verticalAxisMainName;
            private readonly string m_verticalAxisAlternateName;

            public VerticalAxisDynamicTextGroup(IEnumerable<TimeChartGraphGroupProperties> properties, ValueAxisProperties axisProperties, bool isAlternateScale, bool syncValues, string verticalAxisMainName, string verticalAxisAlternateName)
            {
                this.m_properties = properties;
                this.m_isAlternateScale = isAlternateScale;
                this.m_syncValues = syncValues;
                this.m_verticalAxisMainName = verticalAxisMainName;
                this.m_verticalAxisAlternateName = verticalAxisAlternateName;
                this.Children = Array.Empty<IDynamicTextGroup>();
                // The single item is the axis title, which is told which scale it belongs to.
                this.Items = new[] {new VerticalAxisTitleDynamicTextItem(axisProperties, this.m_isAlternateScale)};
            }

            public IEnumerable<IDynamicTextGroup> Children { get; }

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// Collects the series shown on this axis. Per-subgraph legends go by each subgraph's
            /// own scale. XY-plot and error-bar groups contribute only their second subgraph, the
            /// vertical value; other groups contribute all subgraphs. Example with sync off, main
            /// axis of pane 1: a non-XY group on main with a and b, plus an XY group on the
            /// alternate scale, give only (a, YAXISMAIN) and (b, YAXISMAIN).
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var defaultFormatGroup = this.m_isAlternateScale ? this.m_verticalAxisAlternateName : this.m_verticalAxisMainName;

                var groups = new List<(string seriesId, string groupName)>();

                foreach (var graphGroup in this.m_properties)
                {
                    if (graphGroup.GroupInformation.HasOneLegendPerSubGraph)
                    {
                        // subgraph has its own legend
                        foreach (var subGraph in graphGroup.SubGraphs)
                        {
                            // With synced values the scale check is skipped and every subgraph of
                            // a per-subgraph legend group is mapped.
                            if (this.m_syncValues || subGraph.UseAlternateScale == this.m_isAlternateScale)
                            {
                                groups.Add((subGraph.InputChannelId, defaultFormatGroup));
                            }
                        }

                        continue;
                    }

                    if (this.m_syncValues || graphGroup.UseAlternateScale == this.m_isAlternateScale)
                    {
                        if (graphGroup.GraphGroupType == GraphGroupType.XYPlot ||
                            graphGroup.GraphGroupType == GraphGroupType.ErrorBar)
                        {
                            // The first subgraph is the horizontal value and is left out, so a
                            // group with a single subgraph adds nothing.
                            if (graphGroup.SubGraphs.Count > 1)
                            {
                                groups.Add((graphGroup.SubGraphs[1].InputChannelId, defaultFormatGroup));
                            }
                        }
                        else
                        {
                            groups.AddRange(graphGroup.SubGraphs.Select(sg => (sg.InputChannelId, defaultFormatGroup)));
                        }
                    }
                }

                // The mapping replaces the parent's for this axis title only.
                var childContext = context.CreateChildContext();
                childContext.OverrideParent(groups);

                return childContext;
            }
        }

        
        /// <summary>
        /// Title text of one vertical axis.
        /// </summary>
        private sealed class VerticalAxisTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly ValueAxisProperties m_axisProperties;
            private readonly bool m_isAlternateScale;
            
            public VerticalAxisTitleDynamicTextItem(ValueAxisProperties axisProperties, bool isAlternateScale)
            {
                this.m_axisProperties = axisProperties;
                this.m_isAlternateScale = isAlternateScale;
            }

            /// <summary>
            /// Automatic gives an expression for the automatic unit of its own scale, Custom gives
            /// the custom title, and any other mode gives an empty string.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                if (this.m_axisProperties.TitleMode == ChartTitleMode.Automatic)
                {
                    return this.m_isAlternateScale ?
                                             "{c AutomaticUnitYAxisAlternate}" :
                                             "{c AutomaticUnitYAxisMain}";
                }
                else if (this.m_axisProperties.TitleMode == ChartTitleMode.Custom)
                {
                    return this.m_axisProperties.CustomTitle;
                }
                else
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// The result is written to Title, while GetText reads CustomTitle.
            /// </summary>
            public string TextOutput
            {
                get => this.m_axisProperties.Title;
                set => this.m_axisProperties.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                // Records the parent context on the axis properties and returns it unchanged.
                this.m_axisProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        
        /// <summary>
        /// Title of the time-based horizontal axis. In automatic mode it returns the same
        /// expression as the horizontal value axis title.
        /// </summary>
        private sealed class HorizontalAxisTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeAxisProperties m_axisProperties;
            
            public HorizontalAxisTitleDynamicTextItem(TimeAxisProperties axisProperties)
            {
                this.m_axisProperties = axisProperties;
            }

            public string GetText(IExpressionContext context)
            {
                if (this.m_axisProperties.TitleMode == ChartTitleMode.Automatic)
                {
                    // Automatic mode refers to the unit that the root context publishes from
                    // FindUnit.
                    return "{c AutomaticUnitXAxis}";
                }
                else if (this.m_axisProperties.TitleMode == ChartTitleMode.Custom)
                {
                    return this.m_axisProperties.CustomTitle;
                }
                else
                {
                    return string.Empty;
                }
            }

            public string TextOutput
            {
                get => this.m_axisProperties.Title;
                set => this.m_axisProperties.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                // Records the parent context unchanged; no series mapping is added for this axis.
                this.m_axisProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Title of the horizontal value axis. Its context maps the first subgraph of every XY-plot
        /// and error-bar group in the chart to the group name XAxis.
        /// </summary>
        private sealed class HorizontalValueAxisTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartProperties<PaneProperties> m_properties;
            
            public HorizontalValueAxisTitleDynamicTextItem(TimeChartProperties<PaneProperties> properties)
            {
                this.m_properties = properties;
            }

            public string GetText(IExpressionContext context)
            {
                if (this.m_properties.HorizontalValueScale.TitleMode == ChartTitleMode.Automatic)
                {
                    return "{c AutomaticUnitXAxis}";
                }
                else if (this.m_properties.HorizontalValueScale.TitleMode == ChartTitleMode.Custom)
                {
                    return this.m_properties.HorizontalValueScale.CustomTitle;
                }
                else
                {
                    return string.Empty;
                }
            }

            public string TextOutput
            {
                get => this.m_properties.HorizontalValueScale.Title;
                set => this.m_properties.HorizontalValueScale.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // Includes qualifying groups from all panes and drops groups without subgraphs.
                // Example: two XY groups whose first subgraphs are a and d give (a, XAxis) and (d,
                // XAxis).
                var groups = this.m_properties.Channels
                                 .Where(c => c.GraphGroupType == GraphGroupType.XYPlot || c.GraphGroupType == GraphGroupType.ErrorBar)
                                 .Where(c => c.SubGraphs.Count > 0)
                                 .Select(c => (c.SubGraphs[0].InputChannelId, "XAxis")).ToList();

                var newContext = parentContext.CreateChildContext();
                newContext.OverrideParent(groups);

                // Stored on the value-scale properties; the time-axis title item stores the parent
                // context instead.
                this.m_properties.HorizontalValueScale.ExpressionContext = newContext;

                return newContext;
            }
        }

        
        private sealed class CopyrightTitleDynamicTextItem : IDynamicTextItem
        {
            private readonly CopyrightProperties m_properties;
            
            public CopyrightTitleDynamicTextItem(CopyrightProperties properties)
            {
                this.m_properties = properties;
            }

            public string GetText(IExpressionContext context)
            {
                return this.m_properties.CustomTitle;
            }

            public string TextOutput
            {
                get => this.m_properties.Title;
                set => this.m_properties.Title = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                this.m_properties.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        
        /// <summary>
        /// Point-in-time tooltip text. It reads Text as the template and writes the result to
        /// TextOutput on the same properties.
        /// </summary>
        private sealed class ToolTipPointInTimeDynamicTextItem : IDynamicTextItem
        {
            private ToolTipTextProperties m_textProperties;
            
            public ToolTipPointInTimeDynamicTextItem(ToolTipTextProperties textProperties)
            {
                this.m_textProperties = textProperties;
            }

            public string GetText(IExpressionContext context)
            {
                return this.m_textProperties.Text;
            }

            public string TextOutput
            {
                get => this.m_textProperties.TextOutput;
                set => this.m_textProperties.TextOutput = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                // Unlike the title items, each tooltip item records a fresh child context rather
                // than the parent itself.
                IExpressionContext newContext = parentContext.CreateChildContext();
                
                this.m_textProperties.ExpressionContext = newContext;

                return newContext;
            }
        }

        
        /// <summary>
        /// Value tooltip text, with the same shape as the point-in-time item but over the other
        /// ToolTipTextProperties.
        /// </summary>
        private sealed class ToolTipValueDynamicTextItem : IDynamicTextItem
        {
            private ToolTipTextProperties m_textProperties;
            
            public ToolTipValueDynamicTextItem(ToolTipTextProperties textProperties)
            {
                this.m_textProperties = textProperties;
            }

            public string GetText(IExpressionContext context)
            {
                return m_textProperties.Text;
            }

            public string TextOutput
            {
                get => m_textProperties.TextOutput;
                set => m_textProperties.TextOutput = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                IExpressionContext newContext = parentContext.CreateChildContext();
                
                this.m_textProperties.ExpressionContext = newContext;

                return newContext;
            }
        }

        
        /// <summary>
        /// Text of one value label: CustomLabelText is the template and the result goes to
        /// LabelText.
        /// </summary>
        private sealed class ValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly ValueLabelProperties m_valueLabelProperties;
            
            public ValueLabelDynamicTextItem(ValueLabelProperties valueLabelProperties)
            {
                this.m_valueLabelProperties = valueLabelProperties;
            }

            public string GetText(IExpressionContext context)
            {
                return this.m_valueLabelProperties.CustomLabelText;
            }

            public string TextOutput
            {
                get => this.m_valueLabelProperties.LabelText;
                set => this.m_valueLabelProperties.LabelText = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public  ParsedText DynamicText { get;  set; }

            public IExpressionContext CreateContext(
                IExpressionContext parentContext)
            {
                // Records the parent context on the label properties and returns it unchanged.
                this.m_valueLabelProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        
        /// <summary>
        /// Text of one pane annotation (ornament). Range observation labels also get a context
        /// limited to the graphs they reference, and expose those graphs as legend sources.
        /// </summary>
        private sealed class AnnotationDynamicTextItem : IDynamicTextItem, ILegendTarget
        {
            private readonly OrnamentProperties m_annotation;
            /// <summary>
            /// Shared with every annotation item of the pane; reading Value builds the map on first
            /// use.
            /// </summary>
            private readonly Lazy<Dictionary<string, (TimeChartGraphProperties graph, string[] seriesIds)>> m_graphIdToGraph;

            public AnnotationDynamicTextItem(OrnamentProperties annotation, Lazy<Dictionary<string,(TimeChartGraphProperties graph, string[] seriesId)>> graphIdToGraph)
            {
                this.m_annotation = annotation;
                this.m_graphIdToGraph = graphIdToGraph;
            }
            
            /// <summary>
            /// Range observation labels in automatic mode use the pane's ObservationLabelText
            /// default; every other annotation uses its own Text.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                if (this.m_annotation is RangeObservationLabelProperties rangeAnnotation &&
                    rangeAnnotation.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["ObservationLabelText"];
                }

                return this.m_annotation.Text;
            }

            public string TextOutput
            {
                get => this.m_annotation.TextResult;
                set => this.m_annotation.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // Only range observation labels get a child context; other annotations record and
                // return the parent context itself.
                IExpressionContext childContext = parentContext;

                // Graph IDs not found in the pane's map are dropped, keeping the order of
                // properties.Channels. If none match, the child is still created and receives an
                // empty series mapping.
                if (this.m_annotation is RangeObservationLabelProperties properties)
                {
                    // filter graphs to those referenced in the annotation
                    var orderedGraphs = properties.Channels
                                                  .Select(gr => this.m_graphIdToGraph.Value.TryGetValue(gr.GraphId, out var g) ? g : default)
                                                  .Where(graph => graph.Item1 != null)
                                                  .ToList();

                    // override calendar with intersection of selected graphs ranges
                    var graphCalendar = childContext.Calendar;

                    // The parent's calendar is read before the child is created and is used as the
                    // base for the narrowed calendars.
                    childContext = childContext.CreateChildContext();

                    // The calendar is narrowed only when at least one graph matched and the parent
                    // has a calendar.
                    if (orderedGraphs.Count > 0 && graphCalendar != null)
                    {
                        var firstRange = orderedGraphs[0].Item1;

                        // Takes the smallest data-range start and the largest data-range end over
                        // the matched graphs. Example: graphs spanning 10..20 and 15..30 give (10,
                        // 30).
                        var (min, max) = orderedGraphs.Skip(1).Aggregate((min: firstRange.DataRangeStart, max: firstRange.DataRangeEnd),
                                                                         (p, c) => (min: Math.Min(p.min, c.graph.DataRangeStart), max: Math.Max(p.max, c.graph.DataRangeEnd)));


                        // The offsets are measured from the parent calendar's first and last
                        // index. Example: StartIndex 0, Count 50 and range (10, 30) pass 10 and 30
                        // - 49 = -19.
                        var requestedCalendar = new SeriesCalendar(graphCalendar, min - graphCalendar.StartIndex, max - (graphCalendar.StartIndex + graphCalendar.Count - 1));

                        // The annotation's range start and end are resolved to indices against
                        // this requested calendar.
                        var start = properties.RangeStart.EmptyIfNullOrInvalid(graphCalendar).GetCalendarIndex(requestedCalendar, false);
                        var end = properties.RangeEnd.EmptyIfNullOrInvalid(graphCalendar).GetCalendarIndex(requestedCalendar, true);

                        // Uses the same offset form as above, now between the resolved start and
                        // end.
                        var intersection = new SeriesCalendar(graphCalendar, start - graphCalendar.StartIndex, end - (graphCalendar.StartIndex + graphCalendar.Count - 1));

                        // The narrowed calendar applies only to this annotation's child context.
                        childContext.OverrideParent(intersection);
                    }

                    // override point in time to cover all selected graphs
                    childContext.OverrideParent(orderedGraphs.SelectMany(graph => graph.seriesIds).Select(id => (id, string.Empty)).ToList());
                    
                    // Overrides the parent legend text with an empty list, as the graph groups do.
                    childContext.OverrideParentLegendText(Array.Empty<string>());
                }

                // Records whichever context was chosen: the child for range labels, the parent
                // otherwise.
                this.m_annotation.ExpressionContext = childContext;
                return childContext;
            }

            /// <summary>
            /// Null for annotations that are not range observation labels. Otherwise it returns a
            /// lazy sequence of the referenced graphs found in the map, re-evaluated on each
            /// enumeration.
            /// </summary>
            public IEnumerable<object> LegendSources
            {
                get
                {
                    if (!(this.m_annotation is RangeObservationLabelProperties properties))
                    {
                        return null;
                    }

                    // filter graphs to those referenced in the annotation
                    return properties.Channels
                                     .Select(gr => this.m_graphIdToGraph.Value.TryGetValue(gr.GraphId, out var g) ? g.Item1 : null)
                                     .Where(graph => graph != null);
                }
            }
        }

        
        /// <summary>
        /// Axis value label text of one subgraph, evaluated over the subgraph's display range
        /// calendar.
        /// </summary>
        private sealed class AxisValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly TimeChartSubGraphProperties m_subGraph;
            private readonly SeriesCalendar m_displayRangeCalendar;
            
            public AxisValueLabelDynamicTextItem(TimeChartSubGraphProperties subGraph, SeriesCalendar displayRangeCalendar)
            {
                this.m_subGraph = subGraph;
                this.m_displayRangeCalendar = displayRangeCalendar;
            }

            public string GetText(IExpressionContext context)
            {
                // Automatic mode uses the AxisValueLabelText default published by the pane
                // context.
                if (this.m_subGraph.AxisLabel.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }

                return this.m_subGraph.AxisLabel.Text;
            }

            public string TextOutput
            {
                get => this.m_subGraph.AxisLabel.TextResult;
                set => this.m_subGraph.AxisLabel.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // Reuses the format group that the parent context assigned to this subgraph's
                // series. If the series has no entry, FirstOrDefault gives null, and null is what
                // gets mapped.
                string defaultFormatGroup = parentContext.SeriesAndDefaultFormattingGroup.Where(t => t.seriesId == this.m_subGraph.InputChannelId).Select(t => t.groupName)
                                                         .FirstOrDefault();

                // use the range of the axis
                IExpressionContext newContext = parentContext.CreateChildContext();
                // Narrows the calendar to the display range given at construction.
                newContext.OverrideParent(this.m_displayRangeCalendar);
                
                // set the format group to that of the subIndicator
                newContext.OverrideParent(new[] { (this.m_subGraph.InputChannelId, defaultFormatGroup) });

                // Recorded on the axis label of the subgraph properties.
                this.m_subGraph.AxisLabel.ExpressionContext = newContext;

                return newContext;
            }
        }

        
        /// <summary>
        /// Group for one axis annotation line, holding its value label and axis value label items.
        /// Its context exposes the line's position through a custom value provider chosen by
        /// orientation and axis type.
        /// </summary>
        private sealed class AxisAnnotationValueLabelDynamicTextGroup : IDynamicTextGroup
        {
            private readonly AxisAnnotationProperties m_annotationProperties;
            private readonly bool m_horizontalCalendarAxis;
            private readonly string m_axisFormatGroupName;
            private readonly string m_defaultHorizontalAxisValueLabelText;
            private readonly ValueLabels m_valueLabels;

            public AxisAnnotationValueLabelDynamicTextGroup(
                AxisAnnotationProperties annotationProperties,
                bool horizontalCalendarAxis,
                string axisFormatGroupName,
                string defaultHorizontalAxisValueLabelText,
                ValueLabels valueLabels)
            {
                m_annotationProperties = annotationProperties;
                m_horizontalCalendarAxis = horizontalCalendarAxis;
                m_axisFormatGroupName = axisFormatGroupName;
                m_defaultHorizontalAxisValueLabelText = defaultHorizontalAxisValueLabelText;
                m_valueLabels = valueLabels;

                // Both items read the same annotation properties but different labels: Label and
                // AxisLabel.
                this.Items = new IDynamicTextItem[] {
                    new AxisAnnotationValueLabelDynamicTextItem(annotationProperties),
                    new AxisAnnotationAxisValueLabelDynamicTextItem(annotationProperties) };
            }

            public IEnumerable<IDynamicTextGroup> Children => Array.Empty<IDynamicTextGroup>();

            public IEnumerable<IDynamicTextItem> Items { get; }

            /// <summary>
            /// A vertical line on a calendar horizontal axis exposes dates or ordinals for the
            /// indexed position. Every other line exposes its numeric PositionValue, paired with
            /// the axis format group name given at construction.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var newContext = parentContext.CreateChildContext();
                
                if (this.m_annotationProperties.Orientation == Orientation.Vertical && this.m_horizontalCalendarAxis)
                {
                    var parentCalendar = parentContext.Calendar;

                    // Without a calendar, the date provider offers only FULLDESCRIPTION.
                    if (parentCalendar == null)
                    {
                        newContext.OverrideParent(new DateCustomValueProvider(null, this.m_annotationProperties.Orientation));
                    }
                    else if (((GenesisCalendar)parentCalendar).Frequency == SeriesCalendarFrequency.None)
                    {
                        // A calendar whose frequency is None gets the ordinal provider, which also
                        // offers value labels when they were found.
                        newContext.OverrideParent(new OrdinalCustomValueProvider(this.m_annotationProperties.Orientation, this.m_valueLabels));
                    }
                    else
                    {
                        newContext.OverrideParent(new DateCustomValueProvider(parentCalendar, this.m_annotationProperties.Orientation));
                    }
                }
                else
                {
                    // The position value is paired with the axis format group name chosen by
                    // GetAxisFormatGroupName.
                    ObservationValue value = new ObservationValue(this.m_annotationProperties.PositionValue);

                    var observation = (value, this.m_axisFormatGroupName);

                    newContext.OverrideParent(new ObservationValueCustomValueProvider(observation, this.m_annotationProperties.Orientation));
                }

                var positionPointInTime = this.m_annotationProperties.PositionPointInTime;

                // Applied for both orientations: the context is also narrowed to the line's point
                // in time.
                newContext.OverrideParent(positionPointInTime, true);

                // only override the text when its a graph with an x-value
                if (this.m_annotationProperties.Orientation == Orientation.Vertical)
                {
                    // Vertical lines replace the pane's AxisValueLabelText default with the
                    // chart's horizontal one; horizontal lines keep the pane default.
                    newContext.SetDefaultText("AxisValueLabelText", this.m_defaultHorizontalAxisValueLabelText);
                }

                // Recorded on the axis label properties of the annotation.
                this.m_annotationProperties.AxisLabel.ExpressionContext = newContext;

                return newContext;
            }
        }

        
        /// <summary>
        /// Axis label text of an axis annotation; in automatic mode it uses whichever
        /// AxisValueLabelText default is in effect.
        /// </summary>
        private sealed class AxisAnnotationAxisValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly AxisAnnotationProperties m_annotationProperties;

            public AxisAnnotationAxisValueLabelDynamicTextItem(AxisAnnotationProperties annotationProperties)
            {
                this.m_annotationProperties = annotationProperties;
            }

            public string GetText(IExpressionContext context)
            {
                if (this.m_annotationProperties.AxisLabel.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }

                return this.m_annotationProperties.AxisLabel.Text;
            }

            public string TextOutput
            {
                get => this.m_annotationProperties.AxisLabel.TextResult;
                set => this.m_annotationProperties.AxisLabel.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                this.m_annotationProperties.AxisLabel.ExpressionContext = parentContext;

                return parentContext;
            }
        }


        
        /// <summary>
        /// Label text of an axis annotation. It uses Label rather than AxisLabel, with the same
        /// automatic default key.
        /// </summary>
        private sealed class AxisAnnotationValueLabelDynamicTextItem : IDynamicTextItem
        {
            private readonly AxisAnnotationProperties m_annotationProperties;

            public AxisAnnotationValueLabelDynamicTextItem(AxisAnnotationProperties annotationProperties)
            {
                this.m_annotationProperties = annotationProperties;
            }

            public string GetText(IExpressionContext context)
            {
                if (this.m_annotationProperties.Label.TextMode == ChartTitleMode.Automatic)
                {
                    return context.DefaultTexts["AxisValueLabelText"];
                }

                return this.m_annotationProperties.Label.Text;
            }

            public string TextOutput
            {
                get => this.m_annotationProperties.Label.TextResult;
                set => this.m_annotationProperties.Label.TextResult = value;
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                this.m_annotationProperties.Label.ExpressionContext = parentContext;
                
                return parentContext;
            }
        }

        
        /// <summary>
        /// Exposes the fixed position of an axis line. VALUE gives a one-element array holding the
        /// observation value and its format group name; FULLDESCRIPTION names the line's
        /// orientation. Names are matched case-insensitively.
        /// </summary>
        private sealed class ObservationValueCustomValueProvider : ICustomValueProvider
        {
            private readonly (ObservationValue, string)[] m_value;
            private readonly Orientation m_orientation;

            public ObservationValueCustomValueProvider((ObservationValue, string) value, Orientation orientation)
            {
                this.m_value = new[] { value };
                this.m_orientation = orientation;
            }

            public bool IsOverride => true;

            /// <summary>
            /// A new dictionary is built on each access, with upper-case keys matching the lookups
            /// in TryGetValue.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties =>
                new Dictionary<string, DocumentPropertyMetadata>
                {
                    {"VALUE", new DocumentPropertyMetadata(Value, Value, TypeCode.Double, false)},
                    {"FULLDESCRIPTION", new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false)}
                };

            /// <summary>
            /// Unknown names return false with a default value.
            /// </summary>
            public bool TryGetValue(string propertyName, out (string propertyName, string comment, object value) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        value = (propertyName: Value, comment: Value, value: this.m_value);

                        return true;
                    case "FULLDESCRIPTION":
                        value = (propertyName: FullDescription, comment: FullDescriptionComment, value: new[] { this.m_orientation == Orientation.Vertical ? "Vertical line" : "Horizontal line" });

                        return true;
                }

                value = default;
                return false;
            }
        }

        /// <summary>
        /// Exposes the date at an indexed position of a calendar. With a calendar, VALUE and DATE
        /// both return a DateIndexProperty over it. Without one, only FULLDESCRIPTION is available
        /// and the other names return false.
        /// </summary>
        private sealed class DateCustomValueProvider : ICustomValueProvider
        {
            private readonly SeriesCalendar m_calendar;
            private readonly Orientation m_orientation;

            public DateCustomValueProvider(SeriesCalendar calendar, Orientation orientation)
            {
                this.m_calendar = calendar;
                this.m_orientation = orientation;
            }

            public bool IsOverride => true;

            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    // The advertised names follow the same calendar check as TryGetValue.
                    if (m_calendar == null)
                    {
                        return new Dictionary<string, DocumentPropertyMetadata>
                        {
                            {"FULLDESCRIPTION", new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false)}
                        };
                    }

                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        {"VALUE", new DocumentPropertyMetadata(Value, Value, TypeCode.DateTime, false)},
                        {"DATE", new DocumentPropertyMetadata(Date, Date, TypeCode.DateTime, false)},
                        {"FULLDESCRIPTION", new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false)}
                    };
                }
            }
            
            public bool TryGetValue(string propertyName, out (string propertyName, string comment, object value) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        if (this.m_calendar != null)
                        {
                            value = (propertyName: Value, comment: Value, value: new DateIndexProperty(this.m_calendar));
                        
                            return true;
                        }
                        // Without a calendar, the case falls through to the false return below.
                        break;
                    case "DATE":
                        if (this.m_calendar != null)
                        {
                            value = (propertyName: Date, comment: Date, value: new DateIndexProperty(this.m_calendar));
                        
                            return true;
                        }
                        break;
                    case "FULLDESCRIPTION":
                        value = (propertyName: FullDescription, comment: FullDescriptionComment, value: new[] { this.m_orientation == Orientation.Vertical ? "Vertical line" : "Horizontal line" });

                        return true;
                }

                value = default;
                return false;
            }
        }

        /// <summary>
        /// Indexed property that returns the calendar time at an index, wrapped in a one-element
        /// array.
        /// </summary>
        private sealed class DateIndexProperty : ICustomIndexedProperty
        {
            private readonly SeriesCalendar m_calendar;

            public DateIndexProperty(SeriesCalendar calendar)
            {
                this.m_calendar = calendar;
            }

            public TypeCode PropertyType => TypeCode.DateTime;

            public object this[int index]
            {
                get
                {
                    var date = this.m_calendar.GetTimeFromIndex(index);

                    return new[] { date };
                }
            }
        }

        /// <summary>
        /// Indexed property that returns the index itself as a one-element array; it holds no
        /// state.
        /// </summary>
        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            public TypeCode PropertyType => TypeCode.Int32;

            public object this[int index] => new[] { index };
        }

        /// <summary>
        /// Indexed property that returns the full description of the value label at an index.
        /// </summary>
        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            private readonly ValueLabels m_labels;

            public ValueLabelProperty(ValueLabels labels)
            {
                this.m_labels = labels;
            }

            public TypeCode PropertyType => TypeCode.String;

            public object this[int index] => new[] { this.m_labels.GetFullDescription(index) };
        }

        /// <summary>
        /// Provider for vertical lines on a calendar whose frequency is None. VALUE yields value
        /// labels when there are any, otherwise the ordinal. ORDINAL always yields the ordinal, and
        /// VALUELABEL exists only when value labels are present.
        /// </summary>
        private sealed class OrdinalCustomValueProvider : ICustomValueProvider
        {
            private readonly Orientation m_orientation;
            private readonly ValueLabels m_valueLabels;

            public OrdinalCustomValueProvider(Orientation orientation, ValueLabels valueLabels)
            {
                this.m_orientation = orientation;
                this.m_valueLabels = valueLabels;
            }

            public bool IsOverride => true;

            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    var properties = new Dictionary<string, DocumentPropertyMetadata>
                    {
                        { "VALUE", new DocumentPropertyMetadata(Value, Value, TypeCode.DateTime, false)},
                        { "ORDINAL", new DocumentPropertyMetadata(Ordinal, Ordinal, TypeCode.Int32, false)},
                        { "FULLDESCRIPTION", new DocumentPropertyMetadata(FullDescription, FullDescriptionComment, TypeCode.String, false)}
                    };
                    
                    // VALUELABEL is advertised only when labels exist, matching TryGetValue.
                    if (this.m_valueLabels != null)
                    {
                        properties.Add("VALUELABEL", new DocumentPropertyMetadata(ValueLabel, ValueLabelComment, TypeCode.String, false));
                    }

                    return properties;
                }
            }

            public bool TryGetValue(string propertyName, out (string propertyName, string comment, object value) value)
            {
                switch (propertyName.ToUpperInvariant())
                {
                    case "VALUE":
                        // The same name gives different kinds of value: labels when present, plain
                        // indices otherwise.
                        if (this.m_valueLabels != null)
                        {
                            value = (propertyName: Value, comment: Value, value: new ValueLabelProperty(this.m_valueLabels));
                        }
                        else
                        {
                            value = (propertyName: Value, comment: Value, value: new OrdinalIndexProperty());
                        }
                        
                        return true;
                    case "ORDINAL":
                        value = (propertyName: Ordinal, comment: Ordinal, value: new OrdinalIndexProperty());

                        return true;     
                    case "FULLDESCRIPTION":
                        value = (propertyName: FullDescription, comment: FullDescriptionComment, value: new [] {this.m_orientation == Orientation.Vertical ? "Vertical line" : "Horizontal line"});

                        return true;
                    case "VALUELABEL":
                        if (this.m_valueLabels != null)
                        {
                            value = (propertyName: ValueLabel, comment: ValueLabelComment, value: new ValueLabelProperty(this.m_valueLabels));
                        
                            return true;
                        }
                        // Without labels, VALUELABEL falls through to the false return.
                        break;
                }

                value = default;
                return false;
            }
        }
    }
}

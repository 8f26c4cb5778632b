/*
 * Builds the tree of dynamic text groups and items for a bar chart, each of which yields template
 * text and receives its evaluated result. The root group holds one column group per column; each
 * column holds one graph-group node per graph group; a graph group may hold one node per graph.
 * Each group's CreateContext derives a child expression context that layers on default texts, the
 * channel ids in scope and a LabelProvider, and some store that context on their properties. The
 * root must have Initialize called before Children or Items are read, while the nested groups
 * build themselves in their constructors. LabelProvider resolves the "Label" property to value
 * labels, ordinal indices or dates, depending on the calendar's frequency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// Root group of the tree. The properties, calendar and value labels it is given are passed
    /// down to the nested groups and label providers it creates.
    /// </summary>
    public class BarChartDynamicTextGroup : IDynamicTextGroup
    {
        private readonly BarChartProperties m_properties;
        private readonly SeriesCalendar m_calendar;
        private readonly ValueLabels m_valueLabels;

        public BarChartDynamicTextGroup(BarChartProperties properties, SeriesCalendar calendar, ValueLabels valueLabels)
        {
            m_properties = properties;
            m_calendar = calendar;
            m_valueLabels = valueLabels;
        }

        /// <summary>
        /// Children and Items stay null until this runs, and each call rebuilds both lists from the
        /// current Channels. The four subtitle items are created without a default name, so in
        /// Default mode they yield empty text. Only the main title falls back to the "MainTitle"
        /// default text.
        /// </summary>
        public void Initialize()
        {
            Children = m_properties.Channels.Select(c => new ColumnDynamicTextGroup(m_properties, c, m_calendar)).ToList();
            Items = new List<IDynamicTextItem>
            {
                new TextDynamicTextItem(m_properties.MainTitle, "MainTitle"),
                new TextDynamicTextItem(m_properties.SubtitleTop),
                new TextDynamicTextItem(m_properties.SubtitleLeft),
                new TextDynamicTextItem(m_properties.SubtitleRight),
                new TextDynamicTextItem(m_properties.SubtitleBottom),
                new CopyrightDynamicTextItem(m_properties.Copyright, m_properties.Template.Copyright),
            };
        }

        public IEnumerable<IDynamicTextGroup> Children { get; private set; }

        public IEnumerable<IDynamicTextItem> Items { get; private set; }

        /// <summary>
        /// Creates the chart-level context that every column, graph group and chart item evaluates
        /// against. The default texts registered here are what the items' GetText methods read back
        /// through DefaultTexts.
        /// </summary>
        public IExpressionContext CreateContext(IExpressionContext context)
        {
            IExpressionContext chartContext = context.CreateChildContext();

            chartContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);
            // The main title's default is an expression that refers to the automatic title, which
            // ties it to the TitleGroupName set below.
            chartContext.SetDefaultText("MainTitle", "{c AutomaticTitle}");
            // The legend's own setting wins only when UseCustomShowAnalysisInLegend is set;
            // otherwise the template's setting applies. For example, if the custom flag is false
            // and the template shows the analysis, every legend suffix defaults to the analyses
            // description expression; if the chosen flag is false, the suffix defaults to empty.
            chartContext.SetDefaultText("LegendSuffix", (m_properties.Legend.UseCustomShowAnalysisInLegend
                ? m_properties.Legend.ShowAnalysisInLegend
                : m_properties.Template.Legend.ShowAnalysisInLegend)
                ? " {s .AnalysesDescription -p [ -s ] -m}"
                : string.Empty);

            chartContext.SetDefaultText("HeaderText", m_properties.DefaultHeaderText);
            chartContext.SetDefaultText("FooterText", m_properties.DefaultFooterText);
            chartContext.SetDefaultText("CellText", m_properties.DefaultCellText);

            chartContext.TitleGroupName = "AutomaticTitle";

            // Flattens three levels (columns, then graph groups, then graphs) so that the chart
            // context sees every input channel of the chart, each paired with an empty string.
            var channelIds = m_properties.Channels.SelectMany(g => g.Channels).SelectMany(g => g.Channels)
                .Select(g => (g.InputChannelId, string.Empty)).ToList();
            chartContext.OverrideParent(channelIds);

            // At chart level, labels come from the value labels given to the constructor rather
            // than from any one series.
            chartContext.OverrideParent(new LabelProvider(m_valueLabels, m_calendar));
            m_properties.Legend.ExpressionContext = chartContext;

            // This context is derived from the incoming context, not from chartContext, so it is a
            // sibling of the chart context and not its child. Its AutomaticColumnTitleMetadata
            // document data is cleared before it is handed to the header defaults.
            IExpressionContext itemContext = context.CreateChildContext();
            itemContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticColumnTitleMetadata, null);
            m_properties.HeaderDefaultExpressionContext = itemContext;

            return chartContext;
        }

        /// <summary>
        /// One column of the chart. It builds its children and items in its constructor, so it is
        /// ready as soon as the root group's Initialize creates it.
        /// </summary>
        private sealed class ColumnDynamicTextGroup : IDynamicTextGroup
        {
            private readonly BarChartProperties m_chart;
            private readonly ColumnProperties m_columnProperties;
            private readonly SeriesCalendar m_calendar;

            public ColumnDynamicTextGroup(BarChartProperties chart, ColumnProperties columnProperties, SeriesCalendar calendar)
            {
                m_chart = chart;
                m_columnProperties = columnProperties;
                m_calendar = calendar;

                Initialize();
            }

            private void Initialize()
            {
                ColumnInformation groupInformation = m_columnProperties.ColumnInformation;

                // One graph-group node is created for each entry in the column's Channels.
                var childTextGroups = m_columnProperties.Channels.Select(g => new GraphGroupDynamicTextGroup(g, m_calendar)).ToList();

                List<IDynamicTextItem> items;
                // Cell text items exist only when the column reports HasCellText. Without it the
                // list starts empty, and the header and footer are still appended. The resulting
                // item order is cells, then header, then footer.
                if (groupInformation.HasCellText)
                {
                    items = m_columnProperties.Cells.Channels.Select(r => new CellTextDynamicTextItem(r)).ToList<IDynamicTextItem>();
                }
                else
                {
                    items = new List<IDynamicTextItem>(1);
                }

                items.Add(new TextDynamicTextItem(m_columnProperties.Header, "HeaderText"));
                items.Add(new TextDynamicTextItem(m_columnProperties.Footer, "FooterText"));

                Items = items;
                Children = childTextGroups;
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }

            public IEnumerable<IDynamicTextItem> Items { get; private set; }

            /// <summary>
            /// Narrows the parent context to this column. Cell items created under it read the
            /// "CellText" default set here.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext columnContext = context.CreateChildContext();
                // The column's own default cell text is used only when UseCustomCellText is set;
                // otherwise the chart-wide default is used.
                columnContext.SetDefaultText("CellText", m_columnProperties.UseCustomCellText ? m_columnProperties.DefaultCellText : m_chart.DefaultCellText);

                // Two levels are flattened here (graph groups, then graphs), so the column context
                // lists only the input channels inside this column.
                var channelIds = m_columnProperties.Channels.SelectMany(g => g.Channels)
                    .Select(g => (g.InputChannelId, string.Empty)).ToList();
                columnContext.OverrideParent(channelIds);

                // Collects each graph's series labels, with null where a graph has no series, and
                // reduces them through AllSameOrDefault to the single ValueLabels used by this
                // column's label provider.
                var labels = m_columnProperties.Channels.SelectMany(g => g.Channels).Select(g => g.Series?.Labels).AllSameOrDefault();
                columnContext.OverrideParent(new LabelProvider(labels, m_calendar));

                // Switches the title group to the column title and clears the column-title
                // metadata on this context.
                columnContext.TitleGroupName = "AutomaticColumnTitle";
                columnContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticColumnTitleMetadata, null);

                // The context is stored on the column properties, so it must be created before
                // anything reads ColumnProperties.ExpressionContext.
                m_columnProperties.ExpressionContext = columnContext;
                return columnContext;
            }
        }

        /// <summary>
        /// A graph group within a column. The way its legend and description items are split
        /// depends on whether the legend is per graph and whether the group is included in the
        /// legend.
        /// </summary>
        private sealed class GraphGroupDynamicTextGroup : IGroupWithLegend
        {
            private readonly GraphGroupProperties m_graphGroupProperties;
            private readonly SeriesCalendar m_calendar;

            public GraphGroupDynamicTextGroup(GraphGroupProperties graphGroupProperties, SeriesCalendar calendar)
            {
                m_graphGroupProperties = graphGroupProperties;
                m_calendar = calendar;
                Initialize();
            }

            private void Initialize()
            {
                GraphGroupInformation groupInformation = m_graphGroupProperties.GroupInformation;
                // There are three outcomes. With a legend per graph, each graph becomes a child
                // group and this node has no items of its own; LegendItems is not assigned in that
                // branch. Otherwise, when IncludeInLegend is set, the legend and suffix items go
                // to LegendItems and only the full description goes to Items. When it is not set,
                // all three items go to Items and LegendItems is empty.
                if (groupInformation.IsLegendPerGraph)
                {
                    var childTextGroups = m_graphGroupProperties.Channels.Select(g => new GraphDynamicTextGroup(g, m_calendar, groupInformation)).ToList();
                    Children = childTextGroups;
                    Items = Array.Empty<IDynamicTextItem>();
                }
                else
                {
                    Children = Array.Empty<IDynamicTextGroup>();

                    if (groupInformation.IncludeInLegend)
                    {
                        Items = new[] { new FullDescriptionDynamicTextItem(m_graphGroupProperties) };
                        LegendItems = new IDynamicTextItem[]
                        {
                            new LegendDynamicTextItem(m_graphGroupProperties),
                            new LegendSuffixDynamicTextItem(m_graphGroupProperties),
                        };
                    }
                    else
                    {
                        Items = new IDynamicTextItem[]
                        {
                            new LegendDynamicTextItem(m_graphGroupProperties),
                            new LegendSuffixDynamicTextItem(m_graphGroupProperties),
                            new FullDescriptionDynamicTextItem(m_graphGroupProperties),
                        };
                        LegendItems = Array.Empty<IDynamicTextItem>();
                    }
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }

            public IEnumerable<IDynamicTextItem> Items { get; private set; }

            /// <summary>
            /// The key is the graph-group properties instance itself.
            /// </summary>
            public object Key => m_graphGroupProperties;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems { get; private set; }

            /// <summary>
            /// The context covers this group's input channels and a label provider built from its
            /// graphs' series labels.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext graphGroupContext = context.CreateChildContext();

                var channelIds = m_graphGroupProperties.Channels.Select(g => (g.InputChannelId, string.Empty)).ToList();
                graphGroupContext.OverrideParent(channelIds);

                var labels = m_graphGroupProperties.Channels.Select(g => g.Series?.Labels).AllSameOrDefault();
                graphGroupContext.OverrideParent(new LabelProvider(labels, m_calendar));

                // The parent legend text is overridden with an empty array only when the group
                // itself contributes a single legend entry. This is the same condition under which
                // Initialize places the legend items in LegendItems.
                if (!m_graphGroupProperties.GroupInformation.IsLegendPerGraph &&
                    m_graphGroupProperties.GroupInformation.IncludeInLegend)
                {
                    graphGroupContext.OverrideParentLegendText(Array.Empty<string>());
                }

                return graphGroupContext;
            }
        }

        /// <summary>
        /// A single graph, created only when its group has a legend per graph. The group's
        /// GraphGroupInformation is passed in so that the group's IncludeInLegend setting decides
        /// where the legend items go.
        /// </summary>
        private sealed class GraphDynamicTextGroup : IGroupWithLegend
        {
            private readonly GraphProperties m_graphProperties;
            private readonly SeriesCalendar m_calendar;
            private readonly GraphGroupInformation m_groupInformation;

            public GraphDynamicTextGroup(GraphProperties graphProperties, SeriesCalendar calendar, GraphGroupInformation groupInformation)
            {
                m_graphProperties = graphProperties;
                m_calendar = calendar;
                m_groupInformation = groupInformation;

                Initialize();
            }

            private void Initialize()
            {
                Children = Array.Empty<IDynamicTextGroup>();
                // A graph's legend items go to LegendItems only when the group is included in the
                // legend and the graph's LegendMode is not None. For example, LegendMode None
                // moves the legend, suffix and description items all into Items.
                if (m_groupInformation.IncludeInLegend && m_graphProperties.LegendMode != TextMode.None)
                {
                    Items = new[] { new FullDescriptionDynamicTextItem(m_graphProperties) };
                    LegendItems = new IDynamicTextItem[]
                    {
                        new LegendDynamicTextItem(m_graphProperties),
                        new LegendSuffixDynamicTextItem(m_graphProperties),
                    };
                }
                else
                {
                    Items = new IDynamicTextItem[]
                    {
                        new LegendDynamicTextItem(m_graphProperties),
                        new LegendSuffixDynamicTextItem(m_graphProperties),
                        new FullDescriptionDynamicTextItem(m_graphProperties),
                    };
                    LegendItems = Array.Empty<IDynamicTextItem>();
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }

            public IEnumerable<IDynamicTextItem> Items { get; private set; }

            public object Key => m_graphProperties;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems { get; private set; }

            /// <summary>
            /// The context is narrowed to exactly one input channel, and labels come from the
            /// graph's own series. When the graph has no series, the labels are null.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var graphContext = context.CreateChildContext();
                var channelIds = new List<(string, string)> { (m_graphProperties.InputChannelId, string.Empty) };
                graphContext.OverrideParent(channelIds);

                var labels = m_graphProperties.Series?.Labels;
                graphContext.OverrideParent(new LabelProvider(labels, m_calendar));

                return graphContext;
            }
        }

        /// <summary>
        /// Supplies the text of one cell and stores the evaluated result on that cell's properties.
        /// </summary>
        private sealed class CellTextDynamicTextItem : IDynamicTextItem
        {
            private readonly CellProperties m_cellProperties;

            public CellTextDynamicTextItem(CellProperties cellProperties)
            {
                m_cellProperties = cellProperties;
            }

            /// <summary>
            /// Default mode reads the "CellText" default that the enclosing column's context set,
            /// whether it is the column's custom default or the chart's. Custom mode returns the
            /// cell's own text, and any other mode returns empty.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                switch (m_cellProperties.TextMode)
                {
                    case TextMode.Default:
                        return context.DefaultTexts["CellText"];
                    case TextMode.Custom:
                        return m_cellProperties.Text;
                    default: return string.Empty;
                }
            }


            public string TextOutput
            {
                get => m_cellProperties.TextOutput;
                set => m_cellProperties.TextOutput = value;
            }

            public ParsedText DynamicText { get; set; }
            public bool AlwaysEmptyIfError => false;
            public bool RemoveNewLines => false;

            /// <summary>
            /// The cell context is pinned to the cell's PointInTime, with the most recent data or
            /// the default allowed as a fallback. It is stored on the cell properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext cellContext = parentContext.CreateChildContext();
                cellContext.OverrideParent(m_cellProperties.PointInTime, useMostRecentDataOrDefault: true);
                m_cellProperties.ExpressionContext = cellContext;
                return cellContext;
            }
        }

        /// <summary>
        /// Supplies a plain text element such as a title, subtitle, header or footer, and stores
        /// its evaluated result in the TextProperties.
        /// </summary>
        private sealed class TextDynamicTextItem : IDynamicTextItem
        {
            private readonly TextProperties m_textProperties;
            private readonly string m_defaultName;

            public TextDynamicTextItem(TextProperties textProperties)
            {
                m_textProperties = textProperties;
            }

            public TextDynamicTextItem(TextProperties textProperties, string defaultName)
            {
                m_textProperties = textProperties;
                m_defaultName = defaultName;
            }

            /// <summary>
            /// In Default mode, an item without a default name yields empty text, and an item with
            /// one looks it up in the context. For example, the main title in Default mode returns
            /// the "{c AutomaticTitle}" default that the chart context registered. Custom mode
            /// returns the stored text.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                switch (m_textProperties.TextMode)
                {
                    case TextMode.Default:
                        if (m_defaultName == null) return string.Empty;
                        else return context.DefaultTexts[m_defaultName];
                    case TextMode.Custom: return m_textProperties.Text;
                    default: return string.Empty;
                }
            }


            public string TextOutput
            {
                get => m_textProperties.TextOutput;
                set => m_textProperties.TextOutput = value;
            }
            public bool AlwaysEmptyIfError => false;
            public bool RemoveNewLines => false;
            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// No child context is created; the item evaluates in its parent's context and records
            /// that context on its properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_textProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        private sealed class CopyrightDynamicTextItem : IDynamicTextItem
        {
            private readonly TextProperties m_textProperties;
            private readonly CopyrightProperties m_copyrightTemplate;

            public CopyrightDynamicTextItem(TextProperties textProperties, CopyrightProperties copyrightTemplate)
            {
                m_textProperties = textProperties;
                m_copyrightTemplate = copyrightTemplate;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_textProperties.TextMode)
                {
                    case TextMode.Default:
                        return m_copyrightTemplate.Text;
                    default: return m_textProperties.Text;
                }
            }


            public string TextOutput
            {
                get => m_textProperties.TextOutput;
                set
                {
                    m_textProperties.TextOutput = value;
                    m_copyrightTemplate.TextOutput = value;
                }
            }
            public bool AlwaysEmptyIfError => false;
            public bool RemoveNewLines => false;
            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Both property sets record the same parent context.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_textProperties.ExpressionContext = parentContext;
                m_copyrightTemplate.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Supplies a graph's or graph group's legend entry. Errors yield empty text and newlines
        /// are removed, which keeps a legend entry to one line.
        /// </summary>
        private sealed class LegendDynamicTextItem : IDynamicTextItem
        {
            private readonly GraphProperties m_graphProperties;

            public LegendDynamicTextItem(GraphProperties graphProperties)
            {
                m_graphProperties = graphProperties;
            }

            /// <summary>
            /// Default mode reads the "LegendText" default from the chart context. Custom mode uses
            /// the graph's custom legend text, and any other mode returns empty.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                switch (m_graphProperties.LegendMode)
                {
                    case TextMode.Default: return context.DefaultTexts["LegendText"];
                    case TextMode.Custom: return m_graphProperties.CustomLegendText;
                    default: return string.Empty;
                }
            }


            public string TextOutput
            {
                get => m_graphProperties.LegendText;
                set => m_graphProperties.LegendText = value;
            }
            public bool AlwaysEmptyIfError => true;
            public bool RemoveNewLines => true;
            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// A child context clears the parent's legend-text override with null before it is
            /// stored on the graph properties, so this item does not see the empty override a graph
            /// group may set.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext legendContext = parentContext.CreateChildContext();
                legendContext.OverrideParentLegendText(null);

                m_graphProperties.ExpressionContext = legendContext;
                return legendContext;
            }
        }

        /// <summary>
        /// Supplies a graph's full description, stored in FullDescription.
        /// </summary>
        private sealed class FullDescriptionDynamicTextItem : IDynamicTextItem
        {
            private readonly GraphProperties m_graphProperties;

            public FullDescriptionDynamicTextItem(GraphProperties graphProperties)
            {
                m_graphProperties = graphProperties;
            }

            /// <summary>
            /// Returns the same expression whatever the mode, so the text comes entirely from
            /// evaluating the FullDescription property in context.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                return "{s .FullDescription}";
            }


            public string TextOutput
            {
                get => m_graphProperties.FullDescription;
                set => m_graphProperties.FullDescription = value;
            }
            public bool AlwaysEmptyIfError => true;
            public bool RemoveNewLines => true;
            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Evaluates in the parent context and stores that context on the graph properties.
            /// Where both items exist for a graph, whichever of this item and the legend item sets
            /// ExpressionContext last wins.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_graphProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Supplies the legend suffix, stored in the properties' LegendSuffix.
        /// </summary>
        private sealed class LegendSuffixDynamicTextItem : IDynamicTextItem
        {
            private readonly GraphProperties m_graphGroupProperties;

            public LegendSuffixDynamicTextItem(GraphProperties graphGroupProperties)
            {
                m_graphGroupProperties = graphGroupProperties;
            }

            /// <summary>
            /// Always reads the "LegendSuffix" default set by the chart context, which is either
            /// the analyses description expression or empty.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                return context.DefaultTexts["LegendSuffix"];
            }


            public string TextOutput
            {
                get => m_graphGroupProperties.LegendSuffix;
                set => m_graphGroupProperties.LegendSuffix = value;
            }

            public ParsedText DynamicText { get; set; }
            public bool AlwaysEmptyIfError => true;
            public bool RemoveNewLines => true;

            /// <summary>
            /// The child context rejects AutomaticTitle and AutomaticColumnTitle with the given
            /// messages and clears the legend-text override. Unlike the legend item, this context
            /// is not stored on the properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext legendSuffixContext = parentContext.CreateChildContext();

                legendSuffixContext.AddDisabledProperty("AutomaticTitle",
                    "AutomaticTitle cannot be used in legend suffix.");
                legendSuffixContext.AddDisabledProperty("AutomaticColumnTitle",
                    "AutomaticColumnTitle cannot be used in legend suffix.");

                legendSuffixContext.OverrideParentLegendText(null);
                return legendSuffixContext;
            }
        }

        /// <summary>
        /// Exposes one custom property, "Label", whose value is an indexed property. What it yields
        /// depends on whether the calendar has a defined frequency.
        /// </summary>
        private sealed class LabelProvider : ICustomValueProvider
        {
            private const string Label = "Label";
            private const string OrdinalDescription = "Either value label or ordinal";
            private const string Description = "The date";

            private readonly ValueLabels m_valueLabels;
            private readonly SeriesCalendar m_calendar;

            public LabelProvider(ValueLabels valueLabels, SeriesCalendar calendar)
            {
                m_valueLabels = valueLabels;
                m_calendar = calendar;
            }

            public bool IsOverride => false;

            /// <summary>
            /// The calendar must be a GenesisCalendar, because the cast throws otherwise. A new
            /// dictionary is built on each read; only the description differs between undefined and
            /// defined frequency.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    if (((GenesisCalendar)m_calendar).Frequency == SeriesCalendarFrequency.Undefined)
                    {
                        return new Dictionary<string, DocumentPropertyMetadata>
                        {
                            {"LABEL", new DocumentPropertyMetadata(Label, OrdinalDescription, TypeCode.String, false)},
                        };
                    }

                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        {"LABEL", new DocumentPropertyMetadata(Label, Description, TypeCode.String, false)},
                    };
                }
            }

            /// <summary>
            /// Matching ignores case because the name is upper-cased first, so "label" and "Label"
            /// both match "LABEL".
            /// </summary>
            public bool TryGetValue(string propertyName, out (string Name, string Description, object Value) value)
            {
                if (propertyName.ToUpperInvariant() == "LABEL")
                {
                    // With an undefined frequency, value labels are used when present, and
                    // otherwise the ordinal index. With a defined frequency, the calendar's date
                    // for the index is used.
                    if (((GenesisCalendar)m_calendar).Frequency == SeriesCalendarFrequency.Undefined)
                    {
                        if (m_valueLabels != null)
                            value = (Label, OrdinalDescription, new ValueLabelProperty(m_valueLabels));
                        else
                            value = (Label, OrdinalDescription, new OrdinalIndexProperty());
                    }
                    else
                    {
                        value = (Label, Description, new DateIndexProperty(m_calendar));
                    }

                    return true;
                }

                // Any other property name is not handled, and the out value is left at its
                // default.
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Maps an index to the full description from the value labels, wrapped in a one-element
        /// string array.
        /// </summary>
        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            private readonly ValueLabels m_labels;

            public ValueLabelProperty(ValueLabels labels)
            {
                m_labels = labels;
            }

            public TypeCode PropertyType => TypeCode.String;

            public object this[int index] => new[] { m_labels.GetFullDescription(index) };
        }

        /// <summary>
        /// Returns the index itself as the label, typed as Int32. For example, index 3 yields an
        /// array holding 3.
        /// </summary>
        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            public TypeCode PropertyType => TypeCode.Int32;

            public object this[int index] => new[] { index };
        }

        /// <summary>
        /// Maps an index to its calendar date through GetTimeFromIndex, returned as a one-element
        /// DateTime array.
        /// </summary>
        private sealed class DateIndexProperty : ICustomIndexedProperty
        {
            private readonly SeriesCalendar m_calendar;

            public DateIndexProperty(SeriesCalendar calendar)
            {
                m_calendar = calendar;
            }

            public TypeCode PropertyType => TypeCode.DateTime;

            public object this[int index]
            {
                get
                {
                    DateTime time = m_calendar.GetTimeFromIndex(index);
                    return new[] { time };
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Utilities;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// Helper class that wraps all the dynamic text stuff for a <see cref="BarChartProperties"/>.
    /// </summary>
    public class BarChartDynamicTextGroup : IDynamicTextGroup
    {
        /// <summary>
        /// Chart-level settings that are read on every Initialize and CreateContext call;
        /// CreateContext also writes expression contexts back onto them.
        /// </summary>
        private readonly BarChartProperties m_properties;
        private readonly SeriesCalendar m_calendar;
        /// <summary>
        /// Chart-wide value labels, used by the root LabelProvider when the calendar has no
        /// frequency.
        /// </summary>
        private readonly ValueLabels m_valueLabels;

        /// <summary>
        /// Only stores its arguments; Children and Items stay null until Initialize is called.
        /// </summary>
        public BarChartDynamicTextGroup(BarChartProperties properties, SeriesCalendar calendar, ValueLabels valueLabels)
        {
            m_properties = properties;
            m_calendar = calendar;
            m_valueLabels = valueLabels;
        }

        public void Initialize()
        {
            // ToList builds the column groups once, and with them their graph-group and graph
            // subtrees, since each of those initializes in its constructor; lazy Select would
            // rebuild them on every enumeration.
            Children = m_properties.Channels.Select(c => new ColumnDynamicTextGroup(c, m_calendar)).ToList();

            // Only the main title gets a default name, so in Default mode it resolves to the
            // "MainTitle" default text; the subtitles have none and give an empty string in
            // Default mode.
            Items = new IDynamicTextItem[]
            {
                new TextDynamicTextItem(m_properties.MainTitle, "MainTitle"),
                new TextDynamicTextItem(m_properties.SubtitleTop),
                new TextDynamicTextItem(m_properties.SubtitleLeft),
                new TextDynamicTextItem(m_properties.SubtitleRight),
                new TextDynamicTextItem(m_properties.SubtitleBottom),
                new CopyrightDynamicTextItem(m_properties.Copyright, m_properties.Template.Copyright)
            };
        }

        public IEnumerable<IDynamicTextGroup> Children { get; private set; }

        public IEnumerable<IDynamicTextItem> Items { get; private set; }

        /// <summary>
        /// Sets up the chart-level context that all column, graph-group and item contexts below the
        /// root derive from, and assigns contexts to the legend and the header defaults as a side
        /// effect.
        /// </summary>
        public IExpressionContext CreateContext(IExpressionContext context)
        {
            IExpressionContext result = context.CreateChildContext();

            // These default texts are read by the items through context.DefaultTexts: "LegendText"
            // by LegendDynamicTextItem, "MainTitle" by the main title, "HeaderText" and
            // "FooterText" by the column header and footer.
            result.SetDefaultText("LegendText", m_properties.DefaultLegendText);
            // The default main title is itself an expression that refers to AutomaticTitle, the
            // title group name set below.
            result.SetDefaultText("MainTitle", "{c AutomaticTitle}");
            // The flag comes from the chart legend when UseCustomShowAnalysisInLegend is set and
            // from the template legend otherwise. When true, the suffix is an expression with a
            // leading space so it can follow the legend text directly; when false, it is empty.
            result.SetDefaultText(
                "LegendSuffix", (m_properties.Legend.UseCustomShowAnalysisInLegend
                                     ? m_properties.Legend.ShowAnalysisInLegend
                                     : m_properties.Template.Legend.ShowAnalysisInLegend)
                                    ? " {s .AnalysesDescription -p [ -s ] -m}"
                                    : string.Empty);
            result.SetDefaultText("HeaderText", m_properties.DefaultHeaderText);
            result.SetDefaultText("FooterText", m_properties.DefaultFooterText);
            result.TitleGroupName = "AutomaticTitle";

            // Flattens three levels, columns to graph groups to graphs, and pairs each graph's
            // InputChannelId with an empty string. With two columns of one group of three graphs
            // each, the list has six pairs.
            List<(string, string)> mapping = m_properties.Channels.SelectMany(g => g.Channels)
                                                          .SelectMany(g => g.Channels)
                                                          .Select(g => (g.InputChannelId, string.Empty))
                                                          .ToList();
            result.OverrideParent(mapping);
            // Chart-level label lookup, built from the chart-wide value labels rather than from
            // any one series.
            result.OverrideParent(new LabelProvider(m_valueLabels, m_calendar));

            // The legend keeps this context, so it sees the defaults and overrides set above.
            m_properties.Legend.ExpressionContext = result;

            // Derived from the incoming context, not from result, so none of the defaults or
            // overrides above apply to it. AutomaticColumnTitleMetadata is set to null on it
            // before it becomes the header default context.
            IExpressionContext mainTitleContext = context.CreateChildContext();
            mainTitleContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticColumnTitleMetadata, null);
            m_properties.HeaderDefaultExpressionContext = mainTitleContext;

            return result;
        }

        /// <summary>
        /// One column: its cell texts, header and footer, plus one child per graph group.
        /// </summary>
        private sealed class ColumnDynamicTextGroup : IDynamicTextGroup
        {
            private readonly ColumnProperties m_columnProperties;
            private readonly SeriesCalendar m_calendar;

            public ColumnDynamicTextGroup(ColumnProperties columnProperties, SeriesCalendar calendar)
            {
                m_columnProperties = columnProperties;
                m_calendar = calendar;
                // Builds Items and Children at construction time, so the group is complete as soon
                // as the root's Initialize creates it.
                Initialize();
            }

            private void Initialize()
            {
                ColumnInformation information = m_columnProperties.ColumnInformation;

                List<GraphGroupDynamicTextGroup> graphGroups = m_columnProperties.Channels
                                                                          .Select(
                                                                              g => new GraphGroupDynamicTextGroup(
                                                                                  g, m_calendar))
                                                                          .ToList();

                // With cell text, there is one item per cell. Otherwise the list starts empty with
                // capacity for one; header and footer are appended in both cases, so the last two
                // items are always header then footer.
                List<IDynamicTextItem> items = information.HasCellText
                    ? m_columnProperties.Cells.Channels.Select<CellProperties, IDynamicTextItem>(r => new CellTextDynamicTextItem(r)).ToList()
                    : new List<IDynamicTextItem>(1);
                items.Add(new TextDynamicTextItem(m_columnProperties.Header, "HeaderText"));
                items.Add(new TextDynamicTextItem(m_columnProperties.Footer, "FooterText"));

                Items = items;
                Children = graphGroups;
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }
            public IEnumerable<IDynamicTextItem> Items { get; private set; }

            /// <summary>
            /// Context for one column. It provides the "CellText" default that
            /// CellTextDynamicTextItem reads in Default mode, and is stored on the column
            /// properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext result = context.CreateChildContext();

                result.SetDefaultText("CellText", m_columnProperties.DefaultCellText);

                // Two levels flattened, graph groups to graphs, giving one (InputChannelId, empty
                // string) pair per graph in this column.
                List<(string, string)> mapping = m_columnProperties.Channels.SelectMany(g => g.Channels)
                                                              .Select(g => (g.InputChannelId, string.Empty))
                                                              .ToList();
                result.OverrideParent(mapping);

                // Series?.Labels gives null for a graph without a series, and AllSameOrDefault
                // reduces the per-graph labels to one ValueLabels. Whatever it returns, including
                // null, goes to this column's LabelProvider.
                ValueLabels valueLabels = m_columnProperties.Channels.SelectMany(g => g.Channels)
                                                            .Select(g => g.Series?.Labels)
                                                            .AllSameOrDefault();
                result.OverrideParent(new LabelProvider(valueLabels, m_calendar));
                // Unlike the root, which uses "AutomaticTitle", column contexts take
                // "AutomaticColumnTitle" as their title group name.
                result.TitleGroupName = "AutomaticColumnTitle";
                result.SetDocumentData(WellKnownChartDocumentProperties.AutomaticColumnTitleMetadata, null);
                m_columnProperties.ExpressionContext = result;

                return result;
            }
        }

        /// <summary>
        /// One graph group. Its Key is the group properties object, and its shape depends on
        /// IsLegendPerGraph and IncludeInLegend.
        /// </summary>
        private class GraphGroupDynamicTextGroup : IGroupWithLegend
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
                GraphGroupInformation information = m_graphGroupProperties.GroupInformation;

                // Per-graph legends: each graph becomes a GraphDynamicTextGroup that receives this
                // group's information, and the group itself has no items.
                if (information.IsLegendPerGraph)
                {
                    List<GraphDynamicTextGroup> graphs = m_graphGroupProperties.Channels
                                                                               .Select(
                                                                               g => new GraphDynamicTextGroup(
                                                                                   g, m_calendar, information))
                                                                               .ToList();
                    Children = graphs;
                    Items = Enumerable.Empty<IDynamicTextItem>();
                }
                else
                {
                    Children = Enumerable.Empty<IDynamicTextGroup>();
                    // When included in the legend, the legend text and suffix items move to
                    // LegendItems and Items keeps only the full description. Otherwise all three
                    // sit in Items and LegendItems is empty.
                    if (information.IncludeInLegend)
                    {
                        Items = new List<IDynamicTextItem>
                        {
                            new FullDescriptionDynamicTextItem(m_graphGroupProperties)
                        };

                        LegendItems = new List<IDynamicTextItem>
                        {
                            new LegendDynamicTextItem(m_graphGroupProperties),
                            new LegendSuffixDynamicTextItem(m_graphGroupProperties)
                        };
                    }
                    else
                    {
                        Items = new List<IDynamicTextItem>
                        {
                            new LegendDynamicTextItem(m_graphGroupProperties),
                            new LegendSuffixDynamicTextItem(m_graphGroupProperties),
                            new FullDescriptionDynamicTextItem(m_graphGroupProperties)
                        };

                        LegendItems = ArrayEx.Empty<IDynamicTextItem>();
                    }
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }
            public IEnumerable<IDynamicTextItem> Items { get; private set; }
            /// <summary>
            /// The graph-group properties object serves as the key.
            /// </summary>
            public object Key => m_graphGroupProperties;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems { get; private set; }

            /// <summary>
            /// Context for one graph group: mappings for its graphs and a label lookup built from
            /// their series labels.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext result = context.CreateChildContext();

                var mapping = m_graphGroupProperties.Channels.Select(g => (g.InputChannelId, string.Empty)).ToList();
                result.OverrideParent(mapping);

                // Same reduction as in the column context, over this group's graphs only.
                ValueLabels labels = m_graphGroupProperties.Channels.Select(g => g.Series?.Labels).AllSameOrDefault();
                result.OverrideParent(new LabelProvider(labels, m_calendar));

                // This is the same case in which Initialize filled LegendItems. The legend-text
                // override then receives an empty array; LegendDynamicTextItem and
                // LegendSuffixDynamicTextItem pass null instead.
                if (!m_graphGroupProperties.GroupInformation.IsLegendPerGraph
                    && m_graphGroupProperties.GroupInformation.IncludeInLegend)
                {
                    result.OverrideParentLegendText(ArrayEx.Empty<string>());
                }

                return result;
            }
        }

        /// <summary>
        /// One graph inside a group that has per-graph legends. It mirrors the group-level split of
        /// Items and LegendItems.
        /// </summary>
        private sealed class GraphDynamicTextGroup : IGroupWithLegend
        {
            private readonly GraphProperties m_graphProperties;
            private readonly SeriesCalendar m_calendar;
            private readonly GraphGroupInformation m_groupInformation;

            public GraphDynamicTextGroup(GraphProperties graphProperties, SeriesCalendar calendar,
                GraphGroupInformation groupInformation)
            {
                m_graphProperties = graphProperties;
                m_calendar = calendar;
                m_groupInformation = groupInformation;
                Initialize();
            }

            private void Initialize()
            {
                Children = Enumerable.Empty<IDynamicTextGroup>();

                // Besides the group's IncludeInLegend, a graph whose LegendMode is None also keeps
                // all three items in Items and has no legend items.
                if (m_groupInformation.IncludeInLegend && m_graphProperties.LegendMode != TextMode.None)
                {
                    Items = new List<IDynamicTextItem>
                    {
                        new FullDescriptionDynamicTextItem(m_graphProperties)
                    };

                    LegendItems = new List<IDynamicTextItem>
                    {
                        new LegendDynamicTextItem(m_graphProperties),
                        new LegendSuffixDynamicTextItem(m_graphProperties)
                    };
                }
                else
                {
                    Items = new List<IDynamicTextItem>
                    {
                        new LegendDynamicTextItem(m_graphProperties),
                        new LegendSuffixDynamicTextItem(m_graphProperties),
                        new FullDescriptionDynamicTextItem(m_graphProperties)
                    };

                    LegendItems = ArrayEx.Empty<IDynamicTextItem>();
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }
            public IEnumerable<IDynamicTextItem> Items { get; private set; }
            public object Key => m_graphProperties;

            public IReadOnlyCollection<IDynamicTextItem> LegendItems { get; private set; }

            /// <summary>
            /// Maps only this graph's own channel, and takes labels straight from its series; if
            /// the series is null, LabelProvider receives null.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                IExpressionContext result = context.CreateChildContext();

                var mapping = new List<(string, string)>
                {
                    (m_graphProperties.InputChannelId, string.Empty)
                };

                result.OverrideParent(mapping);

                ValueLabels labels = m_graphProperties.Series?.Labels;
                result.OverrideParent(new LabelProvider(labels, m_calendar));
                return result;
            }
        }

        /// <summary>
        /// Text of one cell, produced from the cell's mode and stored in its TextOutput.
        /// </summary>
        private sealed class CellTextDynamicTextItem : IDynamicTextItem
        {
            private readonly CellProperties m_cellProperties;

            public CellTextDynamicTextItem(CellProperties cellProperties)
            {
                m_cellProperties = cellProperties;
            }

            /// <summary>
            /// Default mode needs "CellText" in DefaultTexts, which the column context provides.
            /// Custom returns the cell's own text, and every other mode gives an empty string.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                switch (m_cellProperties.TextMode)
                {
                    case TextMode.Default:
                        return context.DefaultTexts["CellText"];

                    case TextMode.Custom:
                        return m_cellProperties.Text;

                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get { return m_cellProperties.TextOutput; }
                set { m_cellProperties.TextOutput = value; }
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            /// <summary>
            /// The child context overrides its parent with the cell's PointInTime and the flag
            /// true, and is stored on the cell properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext result = parentContext.CreateChildContext();

                result.OverrideParent(m_cellProperties.PointInTime, true);
                m_cellProperties.ExpressionContext = result;
                return result;
            }
        }

        /// <summary>
        /// Title, subtitle, header or footer text. The default name picks which entry of
        /// DefaultTexts is used in Default mode.
        /// </summary>
        private sealed class TextDynamicTextItem : IDynamicTextItem
        {
            private readonly TextProperties m_textProperties;
            private readonly string m_defaultName;

            /// <summary>
            /// Leaves m_defaultName null, so Default mode gives an empty string.
            /// </summary>
            public TextDynamicTextItem(TextProperties textProperties)
            {
                m_textProperties = textProperties;
            }

            public TextDynamicTextItem(TextProperties textProperties, string defaultName)
            {
                m_textProperties = textProperties;
                m_defaultName = defaultName;
            }

            public string GetText(IExpressionContext context)
            {
                // For example, the main title in Default mode looks up "MainTitle" and gets "{c
                // AutomaticTitle}", while a subtitle in Default mode gets an empty string.
                if (m_textProperties.TextMode == TextMode.Default)
                    return m_defaultName == null ? string.Empty : context.DefaultTexts[m_defaultName];
                if (m_textProperties.TextMode == TextMode.Custom)
                    return m_textProperties.Text;
                return string.Empty;
            }

            public string TextOutput
            {
                get { return m_textProperties.TextOutput; }
                set { m_textProperties.TextOutput = value; }
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Creates no child context; the parent context is stored on the text properties and
            /// returned unchanged.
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
            private readonly CopyrightTemplateProperties m_copyrightTemplate;

            public CopyrightDynamicTextItem(TextProperties textProperties, CopyrightTemplateProperties copyrightTemplate)
            {
                m_textProperties = textProperties;
                m_copyrightTemplate = copyrightTemplate;
            }

            public string GetText(IExpressionContext context)
            {
                // In Default mode the template's text is used only when the template is in Custom
                // mode; any other template mode gives an empty string.
                if (m_textProperties.TextMode == TextMode.Default)
                    return m_copyrightTemplate.TextMode == TextMode.Custom ? m_copyrightTemplate.Text : string.Empty;
                if (m_textProperties.TextMode == TextMode.Custom) return m_textProperties.Text;
                return string.Empty;
            }

            public string TextOutput
            {
                get { return m_textProperties.TextOutput; }
                set
                {
                    m_textProperties.TextOutput = value;
                    m_copyrightTemplate.TextOutput = value;
                }
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_textProperties.ExpressionContext = parentContext;
                m_copyrightTemplate.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Legend text of a graph or graph group, which may use the "LegendText" default.
        /// </summary>
        private sealed class LegendDynamicTextItem : IDynamicTextItem
        {
            private readonly GraphProperties m_graphProperties;

            public LegendDynamicTextItem(GraphProperties graphProperties)
            {
                m_graphProperties = graphProperties;
            }

            /// <summary>
            /// Default mode reads the chart-level "LegendText" default, Custom returns the graph's
            /// custom legend text, and other modes give an empty string.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                switch (m_graphProperties.LegendMode)
                {
                    case TextMode.Default:
                        return context.DefaultTexts["LegendText"];

                    case TextMode.Custom:
                        return m_graphProperties.CustomLegendText;

                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get { return m_graphProperties.LegendText; }
                set { m_graphProperties.LegendText = value; }
            }

            /// <summary>
            /// Legend items give an empty result on error and have their line breaks removed,
            /// unlike title and cell items.
            /// </summary>
            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Both this item and FullDescriptionDynamicTextItem assign
            /// m_graphProperties.ExpressionContext, so the stored context comes from whichever
            /// CreateContext call runs last.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext result = parentContext.CreateChildContext();

                result.OverrideParentLegendText(null);

                m_graphProperties.ExpressionContext = result;

                return result;
            }
        }

        /// <summary>
        /// Full description of a graph or graph group, stored in its FullDescription.
        /// </summary>
        private sealed class FullDescriptionDynamicTextItem : IDynamicTextItem
        {
            private readonly GraphProperties m_graphProperties;

            public FullDescriptionDynamicTextItem(GraphProperties graphProperties)
            {
                m_graphProperties = graphProperties;
            }

            /// <summary>
            /// Returns the same fixed expression for every context; its result depends only on the
            /// context it is evaluated in.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                return "{s .FullDescription}";
            }

            public string TextOutput
            {
                get { return m_graphProperties.FullDescription; }
                set { m_graphProperties.FullDescription = value; }
            }

            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// No child context: the parent context is stored on the graph and returned.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_graphProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Suffix after a legend entry, built from the chart-level "LegendSuffix" default.
        /// </summary>
        private sealed class LegendSuffixDynamicTextItem : IDynamicTextItem
        {
            private readonly GraphProperties m_graphGroupProperties;

            public LegendSuffixDynamicTextItem(GraphProperties graphGroupProperties)
            {
                m_graphGroupProperties = graphGroupProperties;
            }

            /// <summary>
            /// Takes no per-graph mode into account; the suffix is empty exactly when the root set
            /// an empty "LegendSuffix" default.
            /// </summary>
            public string GetText(IExpressionContext context)
            {
                return context.DefaultTexts["LegendSuffix"];
            }

            public string TextOutput
            {
                get { return m_graphGroupProperties.LegendSuffix; }
                set { m_graphGroupProperties.LegendSuffix = value; }
            }

            public ParsedText DynamicText { get; set; }

            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            /// <summary>
            /// The child context disables AutomaticTitle and AutomaticColumnTitle with the given
            /// messages, and is not stored on the properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                IExpressionContext result = parentContext.CreateChildContext();
                result.AddDisabledProperty(WellKnownChartDocumentProperties.AutomaticTitleUpper,
                    "AutomaticTitle cannot be used in legend suffix.");
                result.AddDisabledProperty(WellKnownChartDocumentProperties.AutomaticColumnTitleUpper,
                    "AutomaticColumnTitle cannot be used in legend suffix.");
                result.OverrideParentLegendText(null);
                return result;
            }
        }

        /// <summary>
        /// Provides the one custom property "LABEL" for a point. Depending on the calendar and the
        /// labels, it resolves to a value label, an ordinal index or a date.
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

            /// <summary>
            /// IsOverride is always false for this provider.
            /// </summary>
            public bool IsOverride => false;

            /// <summary>
            /// A new dictionary is built on each read. It always has a single "LABEL" entry; only
            /// the description changes with the calendar frequency.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    if (m_calendar.Frequency == SeriesCalendarFrequency.None)
                    {
                        return new Dictionary<string, DocumentPropertyMetadata>
                        {
                            {"LABEL", new DocumentPropertyMetadata(Label, OrdinalDescription, TypeCode.String, false)}
                        };
                    }
                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        {"LABEL", new DocumentPropertyMetadata(Label, Description, TypeCode.String, false)}
                    };
                }
            }

            /// <summary>
            /// For "LABEL" in any case: with frequency None and non-null labels it gives a
            /// ValueLabelProperty, with frequency None and null labels an OrdinalIndexProperty, and
            /// with any other frequency a DateIndexProperty, ignoring the labels. Any other name
            /// gives the default tuple and false.
            /// </summary>
            public bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value)
            {
                // The name is upper-cased invariantly, so "label", "Label" and "LABEL" all match.
                string upper = propertyName.ToUpperInvariant();
                switch (upper)
                {
                    case "LABEL":
                        if (m_calendar.Frequency == SeriesCalendarFrequency.None)
                        {
                            if (m_valueLabels != null)
                            {
                                value = (Label, OrdinalDescription, new ValueLabelProperty(m_valueLabels));
                                return true;
                            }
                            value = (Label, OrdinalDescription, new OrdinalIndexProperty());
                            return true;
                        }
                        
                        value = (Label, Description, new DateIndexProperty(m_calendar));
                        return true;

                    default:
                        value = default;
                        return false;
                }
            }
        }

        /// <summary>
        /// Resolves a point index to its value label through GetFullDescription, wrapped in a
        /// one-element array.
        /// </summary>
        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            private readonly ValueLabels m_labels;

            public ValueLabelProperty(ValueLabels labels)
            {
                m_labels = labels;
            }

            public TypeCode PropertyType => TypeCode.String;

            /// <summary>
            /// Each read calls GetFullDescription again and returns a new array.
            /// </summary>
            public object this[int index] => new[] { m_labels.GetFullDescription(index) };
        }

        /// <summary>
        /// Fallback when there is no calendar frequency and no labels: the label is the index
        /// itself, so index 3 gives an int array holding 3.
        /// </summary>
        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            public TypeCode PropertyType => TypeCode.Int32;

            public object this[int index] => new[]{ index };
        }

        /// <summary>
        /// Resolves a point index to its time through the calendar's GetTimeFromIndex.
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
            /// The time is wrapped in a one-element array, like the other indexed properties.
            /// </summary>
            public object this[int index]
            {
                get
                {
                    var time = m_calendar.GetTimeFromIndex(index);
                    return new[] {time};
                }
            }
        }
    }
}

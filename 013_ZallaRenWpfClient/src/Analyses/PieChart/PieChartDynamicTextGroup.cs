using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    internal sealed class PieChartDynamicTextGroup : IDynamicTextGroup
    {
        private readonly PieChartProperties m_properties;
        /// <summary>
        /// Used only to build the LabelProvider, which picks date or ordinal labels from the
        /// calendar frequency.
        /// </summary>
        private readonly SeriesCalendar m_calendar;
        private readonly ValueLabels m_valueLabels;

        public PieChartDynamicTextGroup(PieChartProperties properties, SeriesCalendar calendar, ValueLabels valueLabels)
        {
            m_properties = properties;
            m_calendar = calendar;
            m_valueLabels = valueLabels;
        }

        /// <summary>
        /// Reads only Series[0], so at least one series must exist. Its slices are copied into a
        /// list once, so slices added later get no group until Initialize runs again. MainTitle is
        /// passed to two items: one fills TextOutput and the other fills TextSuffixOutput. The
        /// subtitles get no default name, so in Default mode they produce empty text.
        /// </summary>
        public void Initialize()
        {
            Children = m_properties.Series[0].Slices.Select(c => new SliceDynamicTextGroup(c)).ToList();
            Items = new IDynamicTextItem[]
            {
                new TextDynamicTextItem(m_properties.MainTitle, "MainTitle"),
                new TextSuffixDynamicTextItem(m_properties.MainTitle, "MainTitleSuffix"),
                new TextDynamicTextItem(m_properties.SubtitleTop),
                new TextDynamicTextItem(m_properties.SubtitleLeft),
                new TextDynamicTextItem(m_properties.SubtitleRight),
                new TextDynamicTextItem(m_properties.SubtitleBottom),
                new CopyrightDynamicTextItem(m_properties.Copyright, m_properties.Template.Copyright)
            };
        }

        public IEnumerable<IDynamicTextGroup> Children { get; private set; }

        public IEnumerable<IDynamicTextItem> Items { get; private set; }

        public IExpressionContext CreateContext(IExpressionContext context)
        {
            // The chart's own legend flag wins only when UseCustomShowAnalysisInLegend is set;
            // otherwise the template's flag decides whether a title suffix is produced.
            var showAnalysesDescription = m_properties.Legend.UseCustomShowAnalysisInLegend ?
                m_properties.Legend.ShowAnalysisInLegend :
                m_properties.Template.Legend.ShowAnalysisInLegend;

            var localContext = context.CreateChildContext();

            // These keys must match the names the items look up in DefaultTexts: "MainTitle" and
            // "MainTitleSuffix" for the title items, and "LabelText" and "InsideLabelText" for
            // every slice's label items.
            localContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);
            localContext.SetDefaultText("MainTitle", "{s .GraphText}");
            // The key is registered even when the description is hidden, because the suffix item
            // looks it up unconditionally; in that case it gets null.
            localContext.SetDefaultText("MainTitleSuffix", showAnalysesDescription ? "{s .AnalysesDescription -p \" [\" -s ] -m}" : null);

            // Only TextMode.Default defers to the template's slice-default text. Any other mode,
            // including None, uses the chart's own slice-default text.
            if (m_properties.SliceDefaults.Label.TextMode == TextMode.Default)
            {
                localContext.SetDefaultText("LabelText", m_properties.Template.SliceDefaults.Label.Text);
            }
            else
            {
                localContext.SetDefaultText("LabelText", m_properties.SliceDefaults.Label.Text);
            }

            if (m_properties.SliceDefaults.InsideLabel.TextMode == TextMode.Default)
            {
                localContext.SetDefaultText("InsideLabelText", m_properties.Template.SliceDefaults.InsideLabel.Text);
            }
            else
            {
                localContext.SetDefaultText("InsideLabelText", m_properties.SliceDefaults.InsideLabel.Text);
            }

            // Binds the context to the first series' input channel with an empty index expression.
            // This is the same series whose slices became the child groups.
            var overrides = new List<(string ChannelId, string IndexExpression)>
            {
                (m_properties.Series[0].InputChannelId, string.Empty)
            };

            localContext.OverrideParent(overrides);
            // Adds the LABEL property to the context, so slice and legend expressions can resolve
            // a per-index label.
            localContext.OverrideParent(new LabelProvider(m_valueLabels, m_calendar));

            // The same context object is stored on the legend and both slice-default label
            // settings, so they evaluate against the defaults registered above.
            m_properties.Legend.ExpressionContext = localContext;
            m_properties.SliceDefaults.Label.ExpressionContext = localContext;
            m_properties.SliceDefaults.InsideLabel.ExpressionContext = localContext;

            return localContext;
        }

        /// <summary>
        /// Groups the text items of one slice. Unlike the root, it fills Children and Items in its
        /// constructor, so it is usable as soon as it is created.
        /// </summary>
        private sealed class SliceDynamicTextGroup : IDynamicTextGroup
        {
            private readonly SliceProperties m_sliceProperties;

            public SliceDynamicTextGroup(SliceProperties sliceProperties)
            {
                m_sliceProperties = sliceProperties;
                Initialize();
            }

            private void Initialize()
            {
                Children = Enumerable.Empty<IDynamicTextGroup>();

                var labelText = new LabelDynamicTextItem(m_sliceProperties.Label, "LabelText");
                var insideLabelText = new LabelDynamicTextItem(m_sliceProperties.InsideLabel, "InsideLabelText");
                var fallbackLegendText = new FallbackLegendDynamicTextItem(m_sliceProperties);

                // The legend item exists only when LegendMode is not None. The fallback legend
                // item is always added, so FallbackLegendText is filled even when the slice shows
                // no legend.
                if (m_sliceProperties.LegendMode != TextMode.None)
                {
                    Items = new List<IDynamicTextItem>
                    {
                        labelText,
                        insideLabelText,
                        new LegendDynamicTextItem(m_sliceProperties),
                        fallbackLegendText
                    };
                }
                else
                {
                    Items = new List<IDynamicTextItem>
                    {
                        labelText,
                        insideLabelText,
                        fallbackLegendText
                    };
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }

            public IEnumerable<IDynamicTextItem> Items { get; private set; }

            public IExpressionContext CreateContext(IExpressionContext context)
            {
                var localContext = context.CreateChildContext();
                // Each slice's items are evaluated at that slice's own PointInTime rather than at
                // the parent's.
                localContext.OverrideParent(m_sliceProperties.PointInTime, true);

                return localContext;
            }
        }

        /// <summary>
        /// Produces the slice's legend text. Default mode uses the root's "LegendText" default,
        /// which comes from DefaultLegendText, and Custom mode uses the slice's CustomLegendText.
        /// </summary>
        private sealed class LegendDynamicTextItem : IDynamicTextItem
        {
            private readonly SliceProperties m_sliceProperties;

            public LegendDynamicTextItem(SliceProperties sliceProperties)
            {
                m_sliceProperties = sliceProperties;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_sliceProperties.LegendMode)
                {
                    case TextMode.Default:
                        return context.DefaultTexts["LegendText"];

                    case TextMode.Custom:
                        return m_sliceProperties.CustomLegendText;

                    // Reached for None. It is also reached for any mode other than Default and
                    // Custom.
                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get => m_sliceProperties.LegendText;
                set => m_sliceProperties.LegendText = value;
            }

            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Clears any inherited legend-text override in its own child context. It stores that
            /// context on the slice so the slice's expressions use it.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var localContext = parentContext.CreateChildContext();
                localContext.OverrideParentLegendText(null);
                m_sliceProperties.ExpressionContext = localContext;

                return localContext;
            }
        }

        /// <summary>
        /// Always yields the same fixed expression, whatever the slice's LegendMode, and writes the
        /// result to FallbackLegendText. Unlike the legend item, it does not store its context on
        /// the slice.
        /// </summary>
        private sealed class FallbackLegendDynamicTextItem : IDynamicTextItem
        {
            private readonly SliceProperties m_sliceProperties;

            public FallbackLegendDynamicTextItem(SliceProperties sliceProperties)
            {
                m_sliceProperties = sliceProperties;
            }

            public string GetText(IExpressionContext context)
            {
                return "{s .Label}";
            }

            public string TextOutput
            {
                get => m_sliceProperties.FallbackLegendText;
                set => m_sliceProperties.FallbackLegendText = value;
            }

            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => true;

            public ParsedText DynamicText { get; set; }

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var localContext = parentContext.CreateChildContext();
                localContext.OverrideParentLegendText(null);

                return localContext;
            }
        }

        /// <summary>
        /// Shared by the slice label and inside label. m_defaultName selects "LabelText" or
        /// "InsideLabelText" from the defaults registered by the root. Unlike the title and legend
        /// items, it keeps RemoveNewLines false.
        /// </summary>
        private sealed class LabelDynamicTextItem : IDynamicTextItem
        {
            private readonly LabelProperties m_labelProperties;
            private readonly string m_defaultName;

            public LabelDynamicTextItem(LabelProperties labelProperties, string defaultName)
            {
                m_labelProperties = labelProperties;
                m_defaultName = defaultName;
            }

            public string GetText(IExpressionContext context)
            {
                switch (m_labelProperties.TextMode)
                {
                    case TextMode.Default:
                        return context.DefaultTexts[m_defaultName];

                    case TextMode.Custom:
                        return m_labelProperties.Text;

                    default:
                        return string.Empty;
                }
            }

            public string TextOutput
            {
                get => m_labelProperties.TextOutput;
                set => m_labelProperties.TextOutput = value;
            }

            public bool AlwaysEmptyIfError => true;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            /// <summary>
            /// Forks a child context per label and records it on the label properties.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var localContext = parentContext.CreateChildContext();
                m_labelProperties.ExpressionContext = localContext;

                return localContext;
            }
        }

        /// <summary>
        /// Used for the main title and the subtitles. Without a default name, Default mode returns
        /// empty text instead of looking up a key; for example, SubtitleTop in Default mode yields
        /// "".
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

            public string GetText(IExpressionContext context)
            {
                switch (m_textProperties.TextMode)
                {
                    case TextMode.Default:
                        if (m_defaultName == null) return string.Empty;
                        return context.DefaultTexts[m_defaultName];

                    case TextMode.Custom:
                        return m_textProperties.Text;

                    default:
                        return string.Empty;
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
            /// Does not fork a context. The parent context itself is recorded and returned.
            /// </summary>
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_textProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Ignores TextMode and always returns the registered default. For "MainTitleSuffix", that
        /// default is null when the analyses description is hidden.
        /// </summary>
        private sealed class TextSuffixDynamicTextItem : IDynamicTextItem
        {
            private readonly TextProperties m_textProperties;
            private readonly string m_defaultName;

            public TextSuffixDynamicTextItem(TextProperties textProperties)
            {
                m_textProperties = textProperties;
            }

            public TextSuffixDynamicTextItem(TextProperties textProperties, string defaultName)
            {
                m_textProperties = textProperties;
                m_defaultName = defaultName;
            }

            public string GetText(IExpressionContext context)
            {
                return context.DefaultTexts[m_defaultName];
            }

            public string TextOutput
            {
                get => m_textProperties.TextSuffixOutput;
                set => m_textProperties.TextSuffixOutput = value;
            }

            public bool AlwaysEmptyIfError => false;

            public bool RemoveNewLines => false;

            public ParsedText DynamicText { get; set; }

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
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

                    default:
                        return m_textProperties.Text;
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

            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_textProperties.ExpressionContext = parentContext;
                m_copyrightTemplate.ExpressionContext = parentContext;

                return parentContext;
            }
        }

        /// <summary>
        /// Exposes one LABEL property whose value depends on the calendar: value labels or plain
        /// indices for ordinal calendars, and dates otherwise.
        /// </summary>
        private sealed class LabelProvider : ICustomValueProvider
        {
            private readonly ValueLabels m_valueLabels;
            private readonly SeriesCalendar m_calendar;

            public LabelProvider(ValueLabels valueLabels, SeriesCalendar calendar)
            {
                m_valueLabels = valueLabels;
                m_calendar = calendar;
            }

            public bool IsOverride => false;

            private const string Label = "Label";

            private const string OrdinalDescription = "Either value label or ordinal";

            private const string Description = "The date";

            /// <summary>
            /// Both branches register the same key and name and differ only in the description
            /// text, so the set of properties does not depend on frequency.
            /// </summary>
            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
                    {
                        return new Dictionary<string, DocumentPropertyMetadata>
                        {
                            {"LABEL", new DocumentPropertyMetadata(Label, OrdinalDescription, System.TypeCode.String)}
                        };
                    }

                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        {"LABEL", new DocumentPropertyMetadata(Label, Description, System.TypeCode.String)}
                    };
                }
            }

            /// <summary>
            /// The name is matched after ToUpperInvariant, so "label" and "Label" both succeed; a
            /// null name throws. With an ordinal calendar, present value labels are preferred over
            /// raw indices. Any other name returns false with a default tuple.
            /// </summary>
            public bool TryGetValue(string propertyName, out (string Name, string Description, object Value) value)
            {
                if (propertyName.ToUpperInvariant() == "LABEL")
                {
                    if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
                    {
                        if (m_valueLabels != null)
                        {
                            value = (Label, OrdinalDescription, new ValueLabelProperty(m_valueLabels));
                        }
                        else
                        {
                            value = (Label, OrdinalDescription, new OrdinalIndexProperty());
                        }
                    }
                    else
                    {
                        value = (Label, Description, new DateIndexProperty(m_calendar));
                    }

                    return true;
                }

                value = default;
                return false;
            }
        }

        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            private readonly ValueLabels m_labels;

            public ValueLabelProperty(ValueLabels labels)
            {
                m_labels = labels;
            }

            public System.TypeCode PropertyType => System.TypeCode.String;

            /// <summary>
            /// Each indexer wraps its single result in a one-element array. For example,
            /// OrdinalIndexProperty at index 3 returns new[] { 3 }.
            /// </summary>
            public object this[int index] => new[] { m_labels.GetFullDescription(index) };
        }

        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            public System.TypeCode PropertyType => System.TypeCode.Int32;

            public object this[int index] => new[] { index };
        }

        private sealed class DateIndexProperty : ICustomIndexedProperty
        {
            private readonly SeriesCalendar m_calendar;

            public DateIndexProperty(SeriesCalendar calendar)
            {
                m_calendar = calendar;
            }

            public System.TypeCode PropertyType => System.TypeCode.DateTime;

            public object this[int index]
            {
                get
                {
                    // The calendar converts the slice index into its time, which is then wrapped
                    // like the other indexed properties.
                    var time = m_calendar.GetTimeFromIndex(index);
                    return new[] { time };
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.PieChart
{
    internal sealed class PieChartDynamicTextGroup : IDynamicTextGroup
    {
        private readonly PieChartProperties m_properties;
        /// <summary>
        /// The calendar and value labels are only used to build the LabelProvider in CreateContext.
        /// </summary>
        private readonly SeriesCalendar m_calendar;
        private readonly ValueLabels m_valueLabels;

        public PieChartDynamicTextGroup(PieChartProperties properties, SeriesCalendar calendar, ValueLabels valueLabels)
        {
            m_properties = properties;
            m_calendar = calendar;
            m_valueLabels = valueLabels;
            // Only the first series gets per-slice child groups, and Series[0] is read without any
            // check on how many series exist.
            Children = m_properties.Series[0].Slices
                .Select(c => new SliceDynamicTextGroup(c))
                .ToList();

            // MainTitle is wrapped twice: the first item writes TextOutput and the second writes
            // TextSuffixOutput. The subtitles get no default name, so they evaluate to empty text
            // in Default mode.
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

        /// <summary>
        /// A per-slice group with no children, whose items are evaluated in a context tied to that
        /// slice's PointInTime.
        /// </summary>
        private sealed class SliceDynamicTextGroup : IDynamicTextGroup
        {
            private readonly SliceProperties m_sliceProperties;

            public SliceDynamicTextGroup(SliceProperties sliceProperties)
            {
                m_sliceProperties = sliceProperties;
                Initialize();
            }

            /// <summary>
            /// These attributes tell nullable analysis that Children and Items are set here, so
            /// calling Initialize from the constructor satisfies the non-nullable properties.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(Children))]
            [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(Items))]
            private void Initialize()
            {
                Children = Enumerable.Empty<IDynamicTextGroup>();

                var labelItem = new LabelDynamicTextItem(m_sliceProperties.Label, "LabelText");
                var insideLabelItem = new LabelDynamicTextItem(m_sliceProperties.InsideLabel, "InsideLabelText");
                var fallbackLegendItem = new FallbackLegendDynamicTextItem(m_sliceProperties);
                // The legend item is only added when LegendMode is not None, while the fallback
                // legend item is added in both branches. This means FallbackLegendText is produced
                // for every slice.
                if (m_sliceProperties.LegendMode != TextMode.None)
                {
                    Items = new List<IDynamicTextItem>
                    {
                        labelItem,
                        insideLabelItem,
                        new LegendDynamicTextItem(m_sliceProperties),
                        fallbackLegendItem
                    };
                }
                else
                {
                    Items = new List<IDynamicTextItem>
                    {
                        labelItem,
                        insideLabelItem,
                        fallbackLegendItem
                    };
                }
            }

            public IEnumerable<IDynamicTextGroup> Children { get; private set; }
            public IEnumerable<IDynamicTextItem> Items { get; private set; }
            public IExpressionContext CreateContext(IExpressionContext context)
            {
                // The child context's parent is overridden with this slice's PointInTime, so the
                // slice's items do not evaluate directly against the chart-level context.
                var indexContext = context.CreateChildContext();
                indexContext.OverrideParent(m_sliceProperties.PointInTime, true);
                return indexContext;
            }
        }

        public IEnumerable<IDynamicTextGroup> Children { get; private set; }
        public IEnumerable<IDynamicTextItem> Items { get; private set; }

        public IExpressionContext CreateContext(IExpressionContext context)
        {
            // The chart's own ShowAnalysisInLegend is used only when the custom flag is on;
            // otherwise the template's value is used. The result decides whether MainTitleSuffix
            // gets a default.
            var showAnalysisInLegend = m_properties.Legend.UseCustomShowAnalysisInLegend
                                           ? m_properties.Legend.ShowAnalysisInLegend
                                           : m_properties.Template.Legend.ShowAnalysisInLegend;

            var indexContext = context.CreateChildContext();
            indexContext.SetDefaultText("LegendText", m_properties.DefaultLegendText);
            indexContext.SetDefaultText("MainTitle", "{s .GraphText}");
            // When analyses are hidden, the suffix default is null rather than an empty
            // expression. TextSuffixDynamicTextItem reads this key with no mode check.
            indexContext.SetDefaultText("MainTitleSuffix", showAnalysisInLegend ? "{s .AnalysesDescription -p \" [\" -s ] -m}" : null);

            // Slice labels in Default mode fall back to the template's slice default
            // text; any other mode uses the chart's own slice default text. LabelDynamicTextItem
            // reads this default under the key "LabelText".
            if (m_properties.SliceDefaults.Label.TextMode == TextMode.Default)
            {
                indexContext.SetDefaultText("LabelText", m_properties.Template.SliceDefaults.Label.Text);
            }
            else
            {
                indexContext.SetDefaultText("LabelText", m_properties.SliceDefaults.Label.Text);
            }

            // Same rule as the outer label: Default mode takes the template's inside-label text,
            // and any other mode takes the chart's own.
            if (m_properties.SliceDefaults.InsideLabel.TextMode == TextMode.Default)
            {
                indexContext.SetDefaultText("InsideLabelText", m_properties.Template.SliceDefaults.InsideLabel.Text);
            }
            else
            {
                indexContext.SetDefaultText("InsideLabelText", m_properties.SliceDefaults.InsideLabel.Text);
            }

            // A single override pairs the first series' input channel id with an empty string, and
            // is applied to the parent side of the new context.
            var overrides = new List<(string, string)> { (m_properties.Series[0].InputChannelId, string.Empty) };

            indexContext.OverrideParent(overrides);
            // The provider receives the incoming parent context, not indexContext. As a result,
            // ValueLabelProperty formats with that context's culture and language settings.
            indexContext.OverrideParent(new LabelProvider(m_valueLabels, m_calendar, context));

            // These properties are reassigned on every call, so they always hold the context from
            // the most recent CreateContext.
            m_properties.Legend.ExpressionContext = indexContext;
            m_properties.SliceDefaults.Label.ExpressionContext = indexContext;
            m_properties.SliceDefaults.InsideLabel.ExpressionContext = indexContext;

            return indexContext;
        }

        /// <summary>
        /// A per-slice legend item, created only for slices whose LegendMode is not None.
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
                // Default takes the "LegendText" default set on the chart context. Any
                // mode other than the two handled yields an empty legend.
                return m_sliceProperties.LegendMode switch
                {
                    TextMode.Default => context.DefaultTexts["LegendText"],
                    TextMode.Custom => m_sliceProperties.CustomLegendText,
                    _ => string.Empty
                };
            }

            /// <summary>
            /// The evaluated legend is stored in the slice's LegendText. Errors yield empty text,
            /// and new lines are removed.
            /// </summary>
            public string TextOutput { get => m_sliceProperties.LegendText; set => m_sliceProperties.LegendText = value; }
            public bool AlwaysEmptyIfError => true;
            public bool RemoveNewLines => true;
            public ParsedText? DynamicText { get; set; }
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                var legendContext = parentContext.CreateChildContext();
                // The child context clears the legend-text override, and it is also stored on the
                // slice. The slice's ExpressionContext therefore ends up as this legend context
                // whenever a legend item exists.
                legendContext.OverrideParentLegendText(null);
                m_sliceProperties.ExpressionContext = legendContext;
                return legendContext;
            }
        }

        /// <summary>
        /// Always evaluates "{s .Label}", so every slice gets a legend text from its value label,
        /// ordinal or date, even when LegendMode is None.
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

            public string TextOutput { get => m_sliceProperties.FallbackLegendText; set => m_sliceProperties.FallbackLegendText = value; }
            public bool AlwaysEmptyIfError => true;
            public bool RemoveNewLines => true;
            public ParsedText? DynamicText { get; set; }
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // This is built the same way as the legend item's context but is not stored on the
                // slice. The fallback item therefore never changes the slice's ExpressionContext.
                var legendContext = parentContext.CreateChildContext();
                legendContext.OverrideParentLegendText(null);
                return legendContext;
            }
        }

        /// <summary>
        /// Serves both the outer label and the inside label; the default name chooses which
        /// chart-level default applies in Default mode.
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
                // m_defaultName must match a key set in the chart context, "LabelText" or
                // "InsideLabelText", or the lookup in Default mode fails.
                return m_labelProperties.TextMode switch
                {
                    TextMode.Default => context.DefaultTexts[m_defaultName],
                    TextMode.Custom => m_labelProperties.Text,
                    _ => string.Empty
                };
            }

            public string TextOutput { get => m_labelProperties.TextOutput; set => m_labelProperties.TextOutput = value; }
            public bool AlwaysEmptyIfError => true;
            /// <summary>
            /// Unlike the legend items, labels report RemoveNewLines as false while still reporting
            /// AlwaysEmptyIfError as true.
            /// </summary>
            public bool RemoveNewLines => false;
            public ParsedText? DynamicText { get; set; }
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // Each label gets its own child context, which is stored on its LabelProperties.
                var indexContext = parentContext.CreateChildContext();
                m_labelProperties.ExpressionContext = indexContext;
                return indexContext;
            }
        }

        /// <summary>
        /// Used for the main title and the subtitles. Its CreateContext hands back the parent
        /// context itself rather than a child.
        /// </summary>
        private sealed class TextDynamicTextItem : IDynamicTextItem
        {
            private readonly TextProperties m_textProperties;
            private readonly string? m_defaultName;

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
                if (m_textProperties.TextMode == TextMode.Default)
                {
                    // Items built without a default name, which are the subtitles, evaluate to
                    // empty text in Default mode.
                    return m_defaultName == null ? string.Empty : context.DefaultTexts[m_defaultName]!;
                }

                if (m_textProperties.TextMode == TextMode.Custom)
                {
                    return m_textProperties.Text;
                }

                return string.Empty;
            }

            public string TextOutput { get => m_textProperties.TextOutput; set => m_textProperties.TextOutput = value; }
            public bool AlwaysEmptyIfError => false;
            public bool RemoveNewLines => false;
            public ParsedText? DynamicText { get; set; }
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                // The title and subtitle properties share the group's context object directly.
                m_textProperties.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// GetText ignores the title's TextMode and always returns the "MainTitleSuffix" default
        /// set in the root CreateContext. That default is the analyses-description expression, or
        /// null when analyses are hidden.
        /// </summary>
        private sealed class TextSuffixDynamicTextItem : IDynamicTextItem
        {
            private readonly TextProperties m_textProperties;
            private readonly string m_defaultName;

            public TextSuffixDynamicTextItem(TextProperties textProperties, string defaultName)
            {
                m_textProperties = textProperties;
                m_defaultName = defaultName;
            }

            public string GetText(IExpressionContext context)
            {
                // The null-forgiving operator only silences the compiler; a null default set by
                // the root context is passed through unchanged.
                return context.DefaultTexts[m_defaultName]!;
            }

            public string TextOutput { get => m_textProperties.TextSuffixOutput; set => m_textProperties.TextSuffixOutput = value; }
            public bool AlwaysEmptyIfError => false;
            public bool RemoveNewLines => false;
            public ParsedText? DynamicText { get; set; }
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
                // Every mode other than Default, including None, returns the chart's own text. For
                // example, Custom gives the chart text, and Default gives the template's text.
                if (m_textProperties.TextMode != TextMode.Default)
                {
                    return m_textProperties.Text;
                }

                return m_copyrightTemplate.Text;
            }

            public string TextOutput
            {
                get => m_textProperties.TextOutput;
                // Writes go to both the chart and the template outputs, but reads come only from
                // the chart's output.
                set
                {
                    m_textProperties.TextOutput = value;
                    m_copyrightTemplate.TextOutput = value;
                }
            }
            public bool AlwaysEmptyIfError => false;
            public bool RemoveNewLines => false;
            public ParsedText? DynamicText { get; set; }
            public IExpressionContext CreateContext(IExpressionContext parentContext)
            {
                m_textProperties.ExpressionContext = parentContext;
                m_copyrightTemplate.ExpressionContext = parentContext;
                return parentContext;
            }
        }

        /// <summary>
        /// Publishes one custom property, "Label", to expressions such as "{s .Label}". Its value
        /// depends on the calendar's frequency and on whether value labels exist.
        /// </summary>
        private sealed class LabelProvider : ICustomValueProvider
        {
            private const string Label = "Label";
            private const string OrdinalDescription = "Either value label or ordinal";
            private const string Description = "The date";
            private readonly ValueLabels m_valueLabels;
            private readonly SeriesCalendar m_calendar;
            private readonly IExpressionContext m_expressionContext;

            public LabelProvider(ValueLabels valueLabels, SeriesCalendar calendar, IExpressionContext expressionContext)
            {
                m_valueLabels = valueLabels;
                m_calendar = calendar;
                m_expressionContext = expressionContext;
            }

            public bool IsOverride => false;

            public IDictionary<string, DocumentPropertyMetadata> AllProperties
            {
                get
                {
                    // Both dictionaries have a single key, "LABEL". Only the description differs
                    // between ordinal calendars and the rest.
                    if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
                    {
                        return new Dictionary<string, DocumentPropertyMetadata>
                        {
                            { "LABEL".ToUpperInvariant(), new DocumentPropertyMetadata(Label, OrdinalDescription, TypeCode.String, false) }
                        };
                    }

                    return new Dictionary<string, DocumentPropertyMetadata>
                    {
                        { "LABEL".ToUpperInvariant(), new DocumentPropertyMetadata(Label, Description, TypeCode.String, false) }
                    };
                }
            }

            public bool TryGetValue(string propertyName, out (string key, string value, object forcedValue) value)
            {
                // Matching is case-insensitive because both sides are upper-cased; for example,
                // "label" and "Label" both become "LABEL" and match.
                if (propertyName.ToUpperInvariant() == "LABEL".ToUpperInvariant())
                {
                    // There are three outcomes. An ordinal calendar with value labels gives
                    // ValueLabelProperty, an ordinal calendar without them gives
                    // OrdinalIndexProperty, and any other frequency gives DateIndexProperty. The
                    // tuple carries the name, a description and the property object.
                    if (m_calendar.Frequency == SeriesCalendarFrequency.Ordinal)
                    {
                        if (m_valueLabels != null)
                        {
                            value = (Label, OrdinalDescription,
                                new ValueLabelProperty(m_valueLabels, m_expressionContext));
                        }
                        else
                        {
                            value = (Label, OrdinalDescription,
                                new OrdinalIndexProperty());
                        }
                    }
                    else
                    {
                        value = (Label, Description,
                            new DateIndexProperty(m_calendar));
                    }
                    return true;
                }
                // Any other property name yields a default tuple and false.
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Resolves an index to the value label's full description, using the culture, frequency
        /// language provider and data language of the context handed to LabelProvider.
        /// </summary>
        private sealed class ValueLabelProperty : ICustomIndexedProperty
        {
            private ValueLabels m_labels;
            private IExpressionContext m_expressionContext;

            public ValueLabelProperty(ValueLabels labels, IExpressionContext expressionContext)
            {
                m_labels = labels;
                m_expressionContext = expressionContext;
            }

            public TypeCode PropertyType => TypeCode.String;

            /// <summary>
            /// Each read builds a new one-element string array around that description.
            /// </summary>
            public object this[int index] => new[]
            {
                m_labels.GetFullDescription(index, m_expressionContext.OutputCulture, m_expressionContext.FrequencyLanguageProvider, m_expressionContext.DataLanguage)
            };

        }

        private sealed class OrdinalIndexProperty : ICustomIndexedProperty
        {
            public TypeCode PropertyType => TypeCode.Int32;

            /// <summary>
            /// The index itself is returned as a one-element int array; for example, index 3 gives
            /// [3].
            /// </summary>
            public object this[int index] => new[] { index };
        }

        private sealed class DateIndexProperty : ICustomIndexedProperty
        {
            private SeriesCalendar m_calendar;

            public DateIndexProperty(SeriesCalendar calendar)
            {
                m_calendar = calendar;
            }

            public TypeCode PropertyType => TypeCode.DateTime;

            public object this[int index]
            {
                get
                {
                    // The calendar converts the index to its time, and that time is wrapped in a
                    // one-element DateTime array.
                    DateTime minDateValue = m_calendar.GetTimeFromIndex(index);
                    return new[]{minDateValue};
                }
            }
        }
    }
}

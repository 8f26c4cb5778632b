/*
 * Holds the settings of one bar chart graph as properties that report changes, and moves those
 * settings between property stores, other instances and document variables. User-editable values
 * carry ManuscriptPropertyAttribute defaults, and many of them have a paired *Source string that
 * may name a document variable. Run-time values such as Series, the legend texts and the Actual*
 * styles are set directly and have no stored form. ApplyVariablesGenerated, registered by the
 * static constructor, rewrites a store by resolving "Variable\" sources into their target entries.
 * LoadRecordFromStoreGenerated fills an instance from a store, and ApplyTo copies values onto
 * another instance through a name filter. The two mirrored gradients are tied to Color and
 * ForecastColor: their StartColor is written out as that color, and on load it is merged back
 * through GradientColor.ApplyLegacy.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System;
    using global::System.Text.Json.Serialization;
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.Common;
    using global::ZallaRen.Common.Extensions;

    /// <summary>
    /// Bar chart graph settings built on OrderedChannelPropertiesBase, whose UpdateProperty,
    /// SetProperty and OnPropertyChanged this class calls. Both overrides, ApplyTo and
    /// LoadRecordFromStoreGenerated, run the base step first, so the inherited channel settings are
    /// handled before the graph-specific ones. CLSCompliant(false) marks the type as outside the
    /// CLS rules, so languages limited to CLS features need not support all of its public surface.
    /// </summary>
    [global::ZallaRen.AnalyticsProperties.ManuscriptGeneratorAttribute]
    [global::System.CLSCompliantAttribute(false)]
    public class GraphProperties : OrderedChannelPropertiesBase, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate, global::ZallaRen.AnalyticsProperties.ISeriesProperties
    {
        /// <summary>
        /// Series, HasInputError, HasForecast, ErrorText, the four text fields and every m_actual*
        /// field have no load step in LoadRecordFromStoreGenerated and no variable source. They
        /// change only through their setters, and ApplyTo reaches them only through those same
        /// setters.
        /// </summary>
        private global::ZallaRen.Common.Entities.Series m_series;
        /// <summary>
        /// While true, LegendTextWithSuffix, FullDescriptionWithSuffix and ToolTipTextWithSuffix
        /// all read m_errorText instead of their own text.
        /// </summary>
        private bool m_hasInputError;
        private string m_errorText;
        /// <summary>
        /// Set at run time and copied by ApplyTo. Like the other presentation values it has no
        /// attribute default, so it starts false and stays false until something assigns it.
        /// </summary>
        private bool m_hasForecast;
        /// <summary>
        /// Text behind FullDescriptionWithSuffix. LegendSuffix is appended to it when it is read
        /// through that property.
        /// </summary>
        private string m_fullDescription;
        /// <summary>
        /// Text behind LegendTextWithSuffix. No code in this class derives it from
        /// m_customLegendText, which is a separate stored setting with its own variable source.
        /// </summary>
        private string m_legendText;
        /// <summary>
        /// Suffix appended by all three *WithSuffix getters. It may begin with spaces or commas;
        /// those getters trim them only when there is no text in front of the suffix.
        /// </summary>
        private string m_legendSuffix;
        /// <summary>
        /// Holds the enum's zero value after construction. The attribute default TextMode.Default
        /// is applied only when LoadRecordFromStoreGenerated finds neither a stored value nor an
        /// IPropertyDefault default.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode m_legendMode;
        /// <summary>
        /// Text behind ToolTipTextWithSuffix.
        /// </summary>
        private string m_toolTipText;
        /// <summary>
        /// Starts as the empty string, so it matches the attribute default before any load. A load
        /// can still set it to null when an IPropertyDefault default for it is null.
        /// </summary>
        private string m_inputChannelId = string.Empty;
        /// <summary>
        /// Same empty-string start as m_inputChannelId, with the same null case on load.
        /// </summary>
        private string m_customLegendText = string.Empty;
        /// <summary>
        /// Run-time context object. It is excluded from JSON and never read from the store, and
        /// ApplyTo hands the same reference to the target.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.IExpressionContextData m_expressionContext;
        /// <summary>
        /// Enum field left at its zero value, which is also the attribute default written as
        /// default(GraphStyleSource).
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource m_graphStyleSource;
        /// <summary>
        /// Each UseCustom* flag sits next to the value it is named after: height, bubble size,
        /// overhang, relative value and negative values. This class only stores, loads and copies
        /// these pairs and never reads a flag to pick a value.
        /// </summary>
        private bool m_useCustomHeight;
        /// <summary>
        /// Starts at 0 while the attribute default is 10. The 10 is set only by the last fallback
        /// in LoadRecordFromStoreGenerated, so an instance that was never loaded reports 0.
        /// </summary>
        private double m_height;
        private bool m_useCustomBubbleSize;
        /// <summary>
        /// Starts at 50, the same as the attribute default and the load fallback, so an instance
        /// that was never loaded already reports that value.
        /// </summary>
        private double m_bubbleSize = 50d;
        private bool m_useCustomOverhang;
        /// <summary>
        /// Starts at 0, which equals both the attribute default and the load fallback.
        /// </summary>
        private double m_overhang;
        private bool m_useCustomRelativeValue;
        /// <summary>
        /// Starts at NaN, the attribute default and the load fallback. The RelativeValue setter
        /// runs its change check through IsEqualValue, unlike the other double setters.
        /// </summary>
        private double m_relativeValue = Double.NaN;
        private bool m_useCustomIncludeNegativeValues;
        private bool m_includeNegativeValues;
        /// <summary>
        /// The m_actual* fields hold a presentation copy of the ten style values: color, two
        /// gradients, border color, line width, border width, dash style, marker style, marker
        /// color and marker size. They carry no Manuscript attribute, so no default, variable
        /// source or load step applies to them.
        /// </summary>
        private global::System.Windows.Media.Color m_actualColor;
        /// <summary>
        /// Built from default(Color) rather than DarkRed, so the actual gradient starts as a
        /// GradientColor object and not null, unlike a plain reference field.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualGradientColor = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(global::System.Windows.Media.Color));
        /// <summary>
        /// Same default(Color) start as m_actualGradientColor.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualGradientColorTwo = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(global::System.Windows.Media.Color));
        /// <summary>
        /// Left at default(Color). Unlike m_borderColor, no load step ever replaces it.
        /// </summary>
        private global::System.Windows.Media.Color m_actualBorderColor;
        /// <summary>
        /// The actual width values start at 0 and change only through their setters or ApplyTo.
        /// </summary>
        private double m_actualLineWidth;
        private double m_actualBorderWidth;
        private global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_actualLineDashStyle;
        private global::ZallaRen.Common.Enums.MarkerStyle m_actualMarkerStyle;
        private global::System.Windows.Media.Color m_actualMarkerColor;
        private double m_actualMarkerSize;
        /// <summary>
        /// First of the ten forecast presentation values. They use the same setter pattern and the
        /// same ApplyTo steps as the non-forecast ones.
        /// </summary>
        private global::System.Windows.Media.Color m_actualForecastColor;
        /// <summary>
        /// Forecast counterpart of m_actualGradientColor, also starting as a GradientColor of
        /// default(Color).
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualForecastGradientColor = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(global::System.Windows.Media.Color));
        /// <summary>
        /// Same default(Color) start for the second forecast gradient.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_actualForecastGradientColorTwo = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(default(global::System.Windows.Media.Color));
        private global::System.Windows.Media.Color m_actualForecastBorderColor;
        private double m_actualForecastLineWidth;
        private double m_actualForecastBorderWidth;
        private global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_actualForecastLineDashStyle;
        private global::ZallaRen.Common.Enums.MarkerStyle m_actualForecastMarkerStyle;
        private global::System.Windows.Media.Color m_actualForecastMarkerColor;
        private double m_actualForecastMarkerSize;
        /// <summary>
        /// Single foreground color that mirrors GradientColor's StartColor. ApplyVariablesGenerated
        /// writes a variable's StartColor into the stored Color entry, and loading passes the
        /// resolved Color to GradientColor.ApplyLegacy.
        /// </summary>
        private global::System.Windows.Media.Color m_color;
        /// <summary>
        /// Starts as a DarkRed GradientColor, matching the nested default, so ApplyTo's check that
        /// the source gradient is not null passes for a fresh instance.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_gradientColor = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(global::System.Windows.Media.Colors.DarkRed);
        /// <summary>
        /// Second gradient with the same DarkRed start. Unlike m_gradientColor it has no mirror to
        /// m_color and no ApplyLegacy step on load.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_gradientColorTwo = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(global::System.Windows.Media.Colors.DarkRed);
        /// <summary>
        /// default(Color) until a load, whose last fallback converts the name "Black" into a Color.
        /// </summary>
        private global::System.Windows.Media.Color m_borderColor;
        /// <summary>
        /// 0 until a load, whose last fallback is 2.
        /// </summary>
        private double m_lineWidth;
        /// <summary>
        /// 0 here and 0 as the load fallback, so an instance that was never loaded already matches
        /// the default.
        /// </summary>
        private double m_borderWidth;
        /// <summary>
        /// Zero enum value, which is also the attribute default.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_lineDashStyle;
        /// <summary>
        /// Zero enum value until a load, whose last fallback is MarkerStyle.None.
        /// </summary>
        private global::ZallaRen.Common.Enums.MarkerStyle m_markerStyle;
        /// <summary>
        /// default(Color) until a load, whose last fallback converts "DarkRed".
        /// </summary>
        private global::System.Windows.Media.Color m_markerColor;
        /// <summary>
        /// 0 until a load, whose last fallback is 8.
        /// </summary>
        private double m_markerSize;
        /// <summary>
        /// Forecast counterpart of m_color, mirrored with ForecastGradientColor's StartColor in the
        /// same way.
        /// </summary>
        private global::System.Windows.Media.Color m_forecastColor;
        /// <summary>
        /// Forecast gradient with the same DarkRed start as m_gradientColor, so ApplyTo's null
        /// check passes for a fresh instance.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_forecastGradientColor = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(global::System.Windows.Media.Colors.DarkRed);
        /// <summary>
        /// Second forecast gradient with a DarkRed start and, like m_gradientColorTwo, no color
        /// mirror.
        /// </summary>
        private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_forecastGradientColorTwo = new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor(global::System.Windows.Media.Colors.DarkRed);
        /// <summary>
        /// The remaining forecast style fields have the same load fallbacks as their non-forecast
        /// counterparts: "Black" border, line width 2, border width 0, default dash style, marker
        /// None, "DarkRed" marker color and marker size 8. Each stays at its type's default until a
        /// load.
        /// </summary>
        private global::System.Windows.Media.Color m_forecastBorderColor;
        private double m_forecastLineWidth;
        private double m_forecastBorderWidth;
        private global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle m_forecastLineDashStyle;
        private global::ZallaRen.Common.Enums.MarkerStyle m_forecastMarkerStyle;
        private global::System.Windows.Media.Color m_forecastMarkerColor;
        private double m_forecastMarkerSize;
        /// <summary>
        /// Each *Source field holds the raw source string of one property. When the string starts
        /// with "Variable\", ApplyVariablesGenerated looks it up among the document variables and
        /// writes the result into the store under the property named in the attribute's
        /// VariableTargets.
        /// </summary>
        private string m_legendModeSource;
        private string m_inputChannelIdSource;
        private string m_customLegendTextSource;
        private string m_graphStyleSourceSource;
        private string m_heightSource;
        private string m_bubbleSizeSource;
        private string m_overhangSource;
        private string m_relativeValueSource;
        private string m_includeNegativeValuesSource;
        /// <summary>
        /// The four gradient source fields resolve to whole GradientColor values. For the two
        /// mirrored ones, GradientColor and ForecastGradientColor, the variable's StartColor is
        /// also written to Color or ForecastColor.
        /// </summary>
        private string m_gradientColorSource;
        private string m_gradientColorTwoSource;
        private string m_borderColorSource;
        private string m_lineWidthSource;
        private string m_borderWidthSource;
        private string m_lineDashStyleSource;
        private string m_markerStyleSource;
        private string m_markerColorSource;
        private string m_markerSizeSource;
        private string m_forecastGradientColorSource;
        private string m_forecastGradientColorTwoSource;
        private string m_forecastBorderColorSource;
        private string m_forecastLineWidthSource;
        private string m_forecastBorderWidthSource;
        private string m_forecastLineDashStyleSource;
        private string m_forecastMarkerStyleSource;
        private string m_forecastMarkerColorSource;
        private string m_forecastMarkerSizeSource;
        /// <summary>
        /// Run-time series for the graph. JsonIgnore keeps it out of System.Text.Json output, and
        /// it has no Manuscript attribute, so no default or variable source applies to it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        [global::System.Text.Json.Serialization.JsonIgnoreAttribute]
        public global::ZallaRen.Common.Entities.Series Series
        {
            get
            {
                return this.m_series;
            }
            set
            {
                // Hands the assignment to the inherited UpdateProperty, keyed by the name
                // "Series". Most setters in this class follow this same pattern.
                this.UpdateProperty(ref this.m_series, value, "Series");
            }
        }

        /// <summary>
        /// Marked PresentationProperty like the other run-time values. Unlike most of them, its
        /// setter is written out so that it can raise a second notification for the combined legend
        /// text.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public bool HasInputError
        {
            get
            {
                return this.m_hasInputError;
            }
            set
            {
                // Equal values return without raising anything, so repeated sets from ApplyTo
                // raise no extra notices.
                if (this.m_hasInputError != value)
                {
                    this.m_hasInputError = value;
                    this.OnPropertyChanged("HasInputError");
                    // LegendTextWithSuffix has no field or setter of its own, so this extra notice
                    // is what tells bindings its text may have changed.
                    this.OnPropertyChanged("LegendTextWithSuffix");
                }
            }
        }

        /// <summary>
        /// Forecast flag set at run time. It only stores a bool, and no code in this class reads it
        /// to switch to the forecast styles.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public bool HasForecast
        {
            get
            {
                return this.m_hasForecast;
            }
            set
            {
                this.UpdateProperty(ref this.m_hasForecast, value, "HasForecast");
            }
        }

        /// <summary>
        /// Text shown in place of the legend, description and tooltip texts while HasInputError is
        /// true.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public string ErrorText
        {
            get
            {
                return this.m_errorText;
            }
            set
            {
                // String != compares contents, so setting an equal string held in another instance
                // raises nothing.
                if (this.m_errorText != value)
                {
                    this.m_errorText = value;
                    this.OnPropertyChanged("ErrorText");
                    // Raised because LegendTextWithSuffix shows this text while HasInputError is
                    // true.
                    this.OnPropertyChanged("LegendTextWithSuffix");
                }
            }
        }

        /// <summary>
        /// Legend text mode. Its attribute default TextMode.Default is the last load fallback, and
        /// LegendModeSource can replace the stored value with a document variable.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Legend mode", Default = global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode.Default)]
        public global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode LegendMode
        {
            get
            {
                return this.m_legendMode;
            }
            set
            {
                this.UpdateProperty(ref this.m_legendMode, value, "LegendMode");
            }
        }

        /// <summary>
        /// Plain legend text, shown by LegendTextWithSuffix whenever HasInputError is false.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public string LegendText
        {
            get
            {
                return this.m_legendText;
            }
            set
            {
                if (this.m_legendText != value)
                {
                    this.m_legendText = value;
                    this.OnPropertyChanged("LegendText");
                    // Raised so that bindings to the combined legend text refresh along with the
                    // plain one.
                    this.OnPropertyChanged("LegendTextWithSuffix");
                }
            }
        }

        /// <summary>
        /// Tooltip text. Its setter also raises ToolTipTextWithSuffix, the only combined text built
        /// from it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public string ToolTipText
        {
            get
            {
                return this.m_toolTipText;
            }
            set
            {
                if (this.m_toolTipText != value)
                {
                    this.m_toolTipText = value;
                    this.OnPropertyChanged("ToolTipText");
                    // Raised because ToolTipTextWithSuffix is computed from this text on every
                    // read.
                    this.OnPropertyChanged("ToolTipTextWithSuffix");
                }
            }
        }

        /// <summary>
        /// Long description. Its setter also raises FullDescriptionWithSuffix, which appends
        /// LegendSuffix to it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public string FullDescription
        {
            get
            {
                return this.m_fullDescription;
            }
            set
            {
                if (this.m_fullDescription != value)
                {
                    this.m_fullDescription = value;
                    this.OnPropertyChanged("FullDescription");
                    // Raised because FullDescriptionWithSuffix has no field and is recomputed from
                    // this value.
                    this.OnPropertyChanged("FullDescriptionWithSuffix");
                }
            }
        }

        /// <summary>
        /// Suffix shared by the three combined texts. It is not appended to the plain LegendText,
        /// ToolTipText or FullDescription properties themselves.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public string LegendSuffix
        {
            get
            {
                return this.m_legendSuffix;
            }
            set
            {
                if (this.m_legendSuffix != value)
                {
                    this.m_legendSuffix = value;
                    this.OnPropertyChanged("LegendSuffix");
                    // The three combined names follow because each *WithSuffix getter appends this
                    // one suffix, so a single change alters all three results.
                    this.OnPropertyChanged("LegendTextWithSuffix");
                    this.OnPropertyChanged("FullDescriptionWithSuffix");
                    this.OnPropertyChanged("ToolTipTextWithSuffix");
                }
            }
        }

        /// <summary>
        /// Legend text with LegendSuffix appended, recomputed on every read from HasInputError,
        /// ErrorText, LegendText and LegendSuffix. It has no field or setter, so ApplyTo and
        /// loading never set it directly.
        /// </summary>
        public string LegendTextWithSuffix
        {
            get
            {
                // An input error replaces the legend text with ErrorText, so the suffix is then
                // appended to the error.
                var text = this.HasInputError ? this.ErrorText : this.LegendText;
                var suffix = this.LegendSuffix;

                // When the text is null, empty or only whitespace and a suffix exists, leading
                // spaces and commas are trimmed so the suffix can stand alone. For example, text
                // "" with suffix ", in kg" gives "in kg", while text "Sales" gives "Sales, in kg".
                // With a null suffix the text comes back unchanged, and a null text with a null
                // suffix concatenates to "".
                return string.IsNullOrWhiteSpace(text) && suffix != null
                    ? suffix.TrimStart(new char[] {' ', ','})
                    : text + suffix;
            }
        }

        /// <summary>
        /// Same rule as LegendTextWithSuffix, with FullDescription as the text and the same
        /// LegendSuffix.
        /// </summary>
        public string FullDescriptionWithSuffix
        {
            get
            {
                // ErrorText takes precedence here too while HasInputError is set.
                var text = this.HasInputError ? this.ErrorText : this.FullDescription;
                var suffix = this.LegendSuffix;

                // Example: FullDescription "   " with suffix " , total" yields "total", because
                // whitespace counts as no text and TrimStart drops the leading spaces and comma.
                return string.IsNullOrWhiteSpace(text) && suffix != null
                    ? suffix.TrimStart(new char[] {' ', ','})
                    : text + suffix;
            }
        }

        /// <summary>
        /// Same rule again, with ToolTipText as the text.
        /// </summary>
        public string ToolTipTextWithSuffix
        {
            get
            {
                var text = this.HasInputError ? this.ErrorText : this.ToolTipText;
                var suffix = this.LegendSuffix;

                // Example: tooltip "Revenue" with suffix ", forecast" gives "Revenue, forecast".
                // The suffix is trimmed only when the text is blank.
                return string.IsNullOrWhiteSpace(text) && suffix != null
                    ? suffix.TrimStart(new char[] {' ', ','})
                    : text + suffix;
            }
        }

        /// <summary>
        /// Channel id stored as a plain string. Its "" default matches the field initializer.
        /// InputChannelIdSource can supply it from a document variable, which is converted to a
        /// string when needed.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Input channel id", Default = "")]
        public string InputChannelId
        {
            get
            {
                return this.m_inputChannelId;
            }
            set
            {
                this.UpdateProperty(ref this.m_inputChannelId, value, "InputChannelId");
            }
        }

        /// <summary>
        /// Stored legend text with a "" default. CustomLegendTextSource can supply it from a
        /// document variable.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Custom legend text", Default = "")]
        public string CustomLegendText
        {
            get
            {
                return this.m_customLegendText;
            }
            set
            {
                this.UpdateProperty(ref this.m_customLegendText, value, "CustomLegendText");
            }
        }

        /// <summary>
        /// Run-time expression context. JsonIgnore keeps it out of JSON, and no load step reads it
        /// from the store.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        [global::System.Text.Json.Serialization.JsonIgnoreAttribute]
        public global::ZallaRen.AnalyticsProperties.IExpressionContextData ExpressionContext
        {
            get
            {
                return this.m_expressionContext;
            }
            set
            {
                this.UpdateProperty(ref this.m_expressionContext, value, "ExpressionContext");
            }
        }

        /// <summary>
        /// Enum setting whose default is the enum's zero value. GraphStyleSourceSource can replace
        /// it with a variable value converted to GraphStyleSource.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph style source", Default = default(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource))]
        public global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource GraphStyleSource
        {
            get
            {
                return this.m_graphStyleSource;
            }
            set
            {
                this.UpdateProperty(ref this.m_graphStyleSource, value, "GraphStyleSource");
            }
        }

        /// <summary>
        /// Flag paired with Height. IsPinning and the false default come from the attribute, and
        /// the value has no variable source.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom height", Default = false, IsPinning = true)]
        public bool UseCustomHeight
        {
            get
            {
                return this.m_useCustomHeight;
            }
            set
            {
                this.UpdateProperty(ref this.m_useCustomHeight, value, "UseCustomHeight");
            }
        }

        /// <summary>
        /// Graph height with an attribute default of 10, although the field starts at 0.
        /// HeightSource can supply a double from a document variable.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph height", Default = 10d)]
        public double Height
        {
            get
            {
                return this.m_height;
            }
            set
            {
                this.UpdateProperty(ref this.m_height, value, "Height");
            }
        }

        /// <summary>
        /// Flag paired with BubbleSize, with default false and no variable source.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom bubble size", Default = false, IsPinning = true)]
        public bool UseCustomBubbleSize
        {
            get
            {
                return this.m_useCustomBubbleSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_useCustomBubbleSize, value, "UseCustomBubbleSize");
            }
        }

        /// <summary>
        /// Bubble size with a default of 50, already present in the field initializer.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Bubble size", Default = 50d)]
        public double BubbleSize
        {
            get
            {
                return this.m_bubbleSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_bubbleSize, value, "BubbleSize");
            }
        }

        /// <summary>
        /// Flag paired with Overhang, with default false and no variable source.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom overhang", Default = false, IsPinning = true)]
        public bool UseCustomOverhang
        {
            get
            {
                return this.m_useCustomOverhang;
            }
            set
            {
                this.UpdateProperty(ref this.m_useCustomOverhang, value, "UseCustomOverhang");
            }
        }

        /// <summary>
        /// Overhang with a default of 0, equal to the field's initial value.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph overhang", Default = 0d)]
        public double Overhang
        {
            get
            {
                return this.m_overhang;
            }
            set
            {
                this.UpdateProperty(ref this.m_overhang, value, "Overhang");
            }
        }

        /// <summary>
        /// Flag paired with RelativeValue, with default false and no variable source.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom relative value", Default = false, IsPinning = true)]
        public bool UseCustomRelativeValue
        {
            get
            {
                return this.m_useCustomRelativeValue;
            }
            set
            {
                this.UpdateProperty(ref this.m_useCustomRelativeValue, value, "UseCustomRelativeValue");
            }
        }

        /// <summary>
        /// Relative value with a default of NaN, which the field also starts with.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph relative value", Default = Double.NaN)]
        public double RelativeValue
        {
            get
            {
                return this.m_relativeValue;
            }
            set
            {
                // The lambda hands the old and new values to IsEqualValue for the change check, in
                // place of the plain comparison used by the other setters.
                this.UpdateProperty(ref this.m_relativeValue, value, (x, y) => x.IsEqualValue(y), "RelativeValue");
            }
        }

        /// <summary>
        /// Flag paired with IncludeNegativeValues, with default false and no variable source.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Use custom show negative bubbles value", Default = false, IsPinning = true)]
        public bool UseCustomIncludeNegativeValues
        {
            get
            {
                return this.m_useCustomIncludeNegativeValues;
            }
            set
            {
                this.UpdateProperty(ref this.m_useCustomIncludeNegativeValues, value, "UseCustomIncludeNegativeValues");
            }
        }

        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph show negative bubbles", Default = Double.NaN)]
        public bool IncludeNegativeValues
        {
            get
            {
                return this.m_includeNegativeValues;
            }
            set
            {
                this.UpdateProperty(ref this.m_includeNegativeValues, value, "IncludeNegativeValues");
            }
        }

        /// <summary>
        /// Presentation copy of the foreground color. It is set at run time, copied by ApplyTo, and
        /// has no default or store entry.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::System.Windows.Media.Color ActualColor
        {
            get
            {
                return this.m_actualColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualColor, value, "ActualColor");
            }
        }

        /// <summary>
        /// Presentation gradient. ApplyTo assigns it by reference, unlike GradientColor, which is
        /// rebuilt through the record factory.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualGradientColor
        {
            get
            {
                return this.m_actualGradientColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualGradientColor, value, "ActualGradientColor");
            }
        }

        /// <summary>
        /// Second presentation gradient, copied by reference like ActualGradientColor.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualGradientColorTwo
        {
            get
            {
                return this.m_actualGradientColorTwo;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualGradientColorTwo, value, "ActualGradientColorTwo");
            }
        }

        /// <summary>
        /// Presentation border color, copied by ApplyTo like the other Actual* values.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::System.Windows.Media.Color ActualBorderColor
        {
            get
            {
                return this.m_actualBorderColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualBorderColor, value, "ActualBorderColor");
            }
        }

        /// <summary>
        /// Presentation line width. It starts at 0 and is set only by its setter or ApplyTo.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public double ActualLineWidth
        {
            get
            {
                return this.m_actualLineWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualLineWidth, value, "ActualLineWidth");
            }
        }

        /// <summary>
        /// Presentation border width, handled in the same way as ActualLineWidth.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public double ActualBorderWidth
        {
            get
            {
                return this.m_actualBorderWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualBorderWidth, value, "ActualBorderWidth");
            }
        }

        /// <summary>
        /// Presentation dash style, copied by ApplyTo.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle ActualLineDashStyle
        {
            get
            {
                return this.m_actualLineDashStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualLineDashStyle, value, "ActualLineDashStyle");
            }
        }

        /// <summary>
        /// Presentation marker style. It starts at the enum's zero value, not at the None default
        /// that MarkerStyle gets on load.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.Common.Enums.MarkerStyle ActualMarkerStyle
        {
            get
            {
                return this.m_actualMarkerStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualMarkerStyle, value, "ActualMarkerStyle");
            }
        }

        /// <summary>
        /// Presentation marker color, copied by ApplyTo.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::System.Windows.Media.Color ActualMarkerColor
        {
            get
            {
                return this.m_actualMarkerColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualMarkerColor, value, "ActualMarkerColor");
            }
        }

        /// <summary>
        /// Presentation marker size. It starts at 0, not at the 8 that MarkerSize gets on load.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public double ActualMarkerSize
        {
            get
            {
                return this.m_actualMarkerSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualMarkerSize, value, "ActualMarkerSize");
            }
        }

        /// <summary>
        /// First of the forecast presentation values. Each mirrors a non-forecast Actual* property
        /// and is copied by its own ApplyTo step.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::System.Windows.Media.Color ActualForecastColor
        {
            get
            {
                return this.m_actualForecastColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastColor, value, "ActualForecastColor");
            }
        }

        /// <summary>
        /// Forecast presentation gradient, assigned by reference in ApplyTo.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualForecastGradientColor
        {
            get
            {
                return this.m_actualForecastGradientColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastGradientColor, value, "ActualForecastGradientColor");
            }
        }

        /// <summary>
        /// Second forecast presentation gradient, also assigned by reference.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ActualForecastGradientColorTwo
        {
            get
            {
                return this.m_actualForecastGradientColorTwo;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastGradientColorTwo, value, "ActualForecastGradientColorTwo");
            }
        }

        /// <summary>
        /// Forecast presentation border color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::System.Windows.Media.Color ActualForecastBorderColor
        {
            get
            {
                return this.m_actualForecastBorderColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastBorderColor, value, "ActualForecastBorderColor");
            }
        }

        /// <summary>
        /// Forecast presentation line width, starting at 0.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public double ActualForecastLineWidth
        {
            get
            {
                return this.m_actualForecastLineWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastLineWidth, value, "ActualForecastLineWidth");
            }
        }

        /// <summary>
        /// Forecast presentation border width, starting at 0.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public double ActualForecastBorderWidth
        {
            get
            {
                return this.m_actualForecastBorderWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastBorderWidth, value, "ActualForecastBorderWidth");
            }
        }

        /// <summary>
        /// Forecast presentation dash style.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle ActualForecastLineDashStyle
        {
            get
            {
                return this.m_actualForecastLineDashStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastLineDashStyle, value, "ActualForecastLineDashStyle");
            }
        }

        /// <summary>
        /// Forecast presentation marker style, starting at the enum's zero value.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::ZallaRen.Common.Enums.MarkerStyle ActualForecastMarkerStyle
        {
            get
            {
                return this.m_actualForecastMarkerStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastMarkerStyle, value, "ActualForecastMarkerStyle");
            }
        }

        /// <summary>
        /// Forecast presentation marker color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public global::System.Windows.Media.Color ActualForecastMarkerColor
        {
            get
            {
                return this.m_actualForecastMarkerColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastMarkerColor, value, "ActualForecastMarkerColor");
            }
        }

        /// <summary>
        /// Forecast presentation marker size, starting at 0.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
        public double ActualForecastMarkerSize
        {
            get
            {
                return this.m_actualForecastMarkerSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_actualForecastMarkerSize, value, "ActualForecastMarkerSize");
            }
        }

        /// <summary>
        /// Foreground color. ReadOnly in the attribute and excluded from JSON, with no *Source of
        /// its own. Its stored entry is written from GradientColor's StartColor by
        /// ApplyVariablesGenerated and fed back into GradientColor through ApplyLegacy on load.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
        [global::System.Text.Json.Serialization.JsonIgnoreAttribute]
        public global::System.Windows.Media.Color Color
        {
            get
            {
                return this.m_color;
            }
            set
            {
                this.UpdateProperty(ref this.m_color, value, "Color");
            }
        }

        /// <summary>
        /// Main gradient, treated as a value-like nested record and marked as a style. The mirror
        /// attribute pairs its StartColor with Color and names ApplyLegacy for the way back, which
        /// the variable and load code below carry out. The default "DarkRed" is converted into a
        /// GradientColor when nothing else is found.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyMirrorAttribute("StartColor", "Color", TransferBack = "ApplyLegacy")]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColor
        {
            get
            {
                return this.m_gradientColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_gradientColor, value, "GradientColor");
            }
        }

        /// <summary>
        /// Second gradient with the same nested settings but no mirror attribute, so variables and
        /// loading never involve Color for it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColorTwo
        {
            get
            {
                return this.m_gradientColorTwo;
            }
            set
            {
                this.UpdateProperty(ref this.m_gradientColorTwo, value, "GradientColorTwo");
            }
        }

        /// <summary>
        /// Border color. Its "Black" default reaches the field only through the load fallback,
        /// which converts the name with the converter. BorderColorSource can replace it with a
        /// Color variable.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph border color", Default = "Black", IsStyle = true)]
        public global::System.Windows.Media.Color BorderColor
        {
            get
            {
                return this.m_borderColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_borderColor, value, "BorderColor");
            }
        }

        /// <summary>
        /// Line width, with a default of 2 applied on load. LineWidthSource can supply a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Line width", Default = 2d, IsStyle = true)]
        public double LineWidth
        {
            get
            {
                return this.m_lineWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_lineWidth, value, "LineWidth");
            }
        }

        /// <summary>
        /// Border width, with a default of 0. BorderWidthSource can supply a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Border width", Default = 0d, IsStyle = true)]
        public double BorderWidth
        {
            get
            {
                return this.m_borderWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_borderWidth, value, "BorderWidth");
            }
        }

        /// <summary>
        /// Dash style, with the enum's zero value as default. LineDashStyleSource can supply it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Line style", Default = default(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), IsStyle = true)]
        public global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle LineDashStyle
        {
            get
            {
                return this.m_lineDashStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_lineDashStyle, value, "LineDashStyle");
            }
        }

        /// <summary>
        /// Marker style, with a default of MarkerStyle.None. MarkerStyleSource can supply it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph marker style", Default = global::ZallaRen.Common.Enums.MarkerStyle.None, IsStyle = true)]
        public global::ZallaRen.Common.Enums.MarkerStyle MarkerStyle
        {
            get
            {
                return this.m_markerStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_markerStyle, value, "MarkerStyle");
            }
        }

        /// <summary>
        /// Marker color, with a "DarkRed" default converted on load. MarkerColorSource can supply a
        /// Color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph marker color", Default = "DarkRed", IsStyle = true)]
        public global::System.Windows.Media.Color MarkerColor
        {
            get
            {
                return this.m_markerColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_markerColor, value, "MarkerColor");
            }
        }

        /// <summary>
        /// Marker size, with a default of 8. MarkerSizeSource can supply a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph marker size", Default = 8d, IsStyle = true)]
        public double MarkerSize
        {
            get
            {
                return this.m_markerSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_markerSize, value, "MarkerSize");
            }
        }

        /// <summary>
        /// Forecast foreground color. ReadOnly, excluded from JSON, and with no *Source. It mirrors
        /// ForecastGradientColor's StartColor in the same way that Color mirrors GradientColor.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast foreground color", Default = "DarkRed", ReadOnly = true)]
        [global::System.Text.Json.Serialization.JsonIgnoreAttribute]
        public global::System.Windows.Media.Color ForecastColor
        {
            get
            {
                return this.m_forecastColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastColor, value, "ForecastColor");
            }
        }

        /// <summary>
        /// Forecast gradient, mirrored with ForecastColor through StartColor and ApplyLegacy, with
        /// a "DarkRed" default.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyMirrorAttribute("StartColor", "ForecastColor", TransferBack = "ApplyLegacy")]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColor
        {
            get
            {
                return this.m_forecastGradientColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastGradientColor, value, "ForecastGradientColor");
            }
        }

        /// <summary>
        /// Second forecast gradient, with no mirror and no ApplyLegacy step.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
        public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColorTwo
        {
            get
            {
                return this.m_forecastGradientColorTwo;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastGradientColorTwo, value, "ForecastGradientColorTwo");
            }
        }

        /// <summary>
        /// Forecast border color, with a "Black" default converted on load.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast border color", Default = "Black", IsStyle = true)]
        public global::System.Windows.Media.Color ForecastBorderColor
        {
            get
            {
                return this.m_forecastBorderColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastBorderColor, value, "ForecastBorderColor");
            }
        }

        /// <summary>
        /// Forecast line width, with a default of 2.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Forecast line width", Default = 2d, IsStyle = true)]
        public double ForecastLineWidth
        {
            get
            {
                return this.m_forecastLineWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastLineWidth, value, "ForecastLineWidth");
            }
        }

        /// <summary>
        /// Forecast border width, with a default of 0.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Forecast border width", Default = 0d, IsStyle = true)]
        public double ForecastBorderWidth
        {
            get
            {
                return this.m_forecastBorderWidth;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastBorderWidth, value, "ForecastBorderWidth");
            }
        }

        /// <summary>
        /// Forecast dash style, with the enum's zero value as default.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Forecast line style", Default = default(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), IsStyle = true)]
        public global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle ForecastLineDashStyle
        {
            get
            {
                return this.m_forecastLineDashStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastLineDashStyle, value, "ForecastLineDashStyle");
            }
        }

        /// <summary>
        /// Forecast marker style, with a default of MarkerStyle.None.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast marker style", Default = global::ZallaRen.Common.Enums.MarkerStyle.None, IsStyle = true)]
        public global::ZallaRen.Common.Enums.MarkerStyle ForecastMarkerStyle
        {
            get
            {
                return this.m_forecastMarkerStyle;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastMarkerStyle, value, "ForecastMarkerStyle");
            }
        }

        /// <summary>
        /// Forecast marker color, with a "DarkRed" default converted on load.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast marker color", Default = "DarkRed", IsStyle = true)]
        public global::System.Windows.Media.Color ForecastMarkerColor
        {
            get
            {
                return this.m_forecastMarkerColor;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastMarkerColor, value, "ForecastMarkerColor");
            }
        }

        /// <summary>
        /// Forecast marker size, with a default of 8.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Graph forecast marker size", Default = 8d, IsStyle = true)]
        public double ForecastMarkerSize
        {
            get
            {
                return this.m_forecastMarkerSize;
            }
            set
            {
                this.UpdateProperty(ref this.m_forecastMarkerSize, value, "ForecastMarkerSize");
            }
        }

        /// <summary>
        /// IsSource marks this as the variable source for LegendMode, the one name in
        /// VariableTargets. Like every *Source property, its setter uses SetProperty rather than
        /// UpdateProperty.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"LegendMode"})]
        public string LegendModeSource
        {
            get
            {
                return this.m_legendModeSource;
            }
            set
            {
                // Stored as given. Whether it names a variable is decided only later, by the
                // "Variable\" prefix check in ApplyVariablesGenerated.
                this.SetProperty(ref this.m_legendModeSource, value, "LegendModeSource");
            }
        }

        /// <summary>
        /// Source for InputChannelId. A resolved variable value is converted to a string if it is
        /// not one already.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"InputChannelId"})]
        public string InputChannelIdSource
        {
            get
            {
                return this.m_inputChannelIdSource;
            }
            set
            {
                this.SetProperty(ref this.m_inputChannelIdSource, value, "InputChannelIdSource");
            }
        }

        /// <summary>
        /// Source for CustomLegendText, resolved to a string in the same way.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"CustomLegendText"})]
        public string CustomLegendTextSource
        {
            get
            {
                return this.m_customLegendTextSource;
            }
            set
            {
                this.SetProperty(ref this.m_customLegendTextSource, value, "CustomLegendTextSource");
            }
        }

        /// <summary>
        /// Source for GraphStyleSource. The name repeats "Source" because the target property
        /// already ends in it.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"GraphStyleSource"})]
        public string GraphStyleSourceSource
        {
            get
            {
                return this.m_graphStyleSourceSource;
            }
            set
            {
                this.SetProperty(ref this.m_graphStyleSourceSource, value, "GraphStyleSourceSource");
            }
        }

        /// <summary>
        /// Source for Height. A resolved value is converted to double before it is stored as
        /// Height.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"Height"})]
        public string HeightSource
        {
            get
            {
                return this.m_heightSource;
            }
            set
            {
                this.SetProperty(ref this.m_heightSource, value, "HeightSource");
            }
        }

        /// <summary>
        /// Source for BubbleSize, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"BubbleSize"})]
        public string BubbleSizeSource
        {
            get
            {
                return this.m_bubbleSizeSource;
            }
            set
            {
                this.SetProperty(ref this.m_bubbleSizeSource, value, "BubbleSizeSource");
            }
        }

        /// <summary>
        /// Source for Overhang, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"Overhang"})]
        public string OverhangSource
        {
            get
            {
                return this.m_overhangSource;
            }
            set
            {
                this.SetProperty(ref this.m_overhangSource, value, "OverhangSource");
            }
        }

        /// <summary>
        /// Source for RelativeValue, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"RelativeValue"})]
        public string RelativeValueSource
        {
            get
            {
                return this.m_relativeValueSource;
            }
            set
            {
                this.SetProperty(ref this.m_relativeValueSource, value, "RelativeValueSource");
            }
        }

        /// <summary>
        /// Source for IncludeNegativeValues, resolved to a bool.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"IncludeNegativeValues"})]
        public string IncludeNegativeValuesSource
        {
            get
            {
                return this.m_includeNegativeValuesSource;
            }
            set
            {
                this.SetProperty(ref this.m_includeNegativeValuesSource, value, "IncludeNegativeValuesSource");
            }
        }

        /// <summary>
        /// Source for GradientColor. Resolving it stores a whole nested gradient record and also
        /// writes the gradient's StartColor as Color, or null when that color equals the DarkRed
        /// default.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"GradientColor"})]
        public string GradientColorSource
        {
            get
            {
                return this.m_gradientColorSource;
            }
            set
            {
                this.SetProperty(ref this.m_gradientColorSource, value, "GradientColorSource");
            }
        }

        /// <summary>
        /// Source for GradientColorTwo. It stores only the nested record, with no Color write.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"GradientColorTwo"})]
        public string GradientColorTwoSource
        {
            get
            {
                return this.m_gradientColorTwoSource;
            }
            set
            {
                this.SetProperty(ref this.m_gradientColorTwoSource, value, "GradientColorTwoSource");
            }
        }

        /// <summary>
        /// Source for BorderColor, resolved to a Color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"BorderColor"})]
        public string BorderColorSource
        {
            get
            {
                return this.m_borderColorSource;
            }
            set
            {
                this.SetProperty(ref this.m_borderColorSource, value, "BorderColorSource");
            }
        }

        /// <summary>
        /// Source for LineWidth, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"LineWidth"})]
        public string LineWidthSource
        {
            get
            {
                return this.m_lineWidthSource;
            }
            set
            {
                this.SetProperty(ref this.m_lineWidthSource, value, "LineWidthSource");
            }
        }

        /// <summary>
        /// Source for BorderWidth, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"BorderWidth"})]
        public string BorderWidthSource
        {
            get
            {
                return this.m_borderWidthSource;
            }
            set
            {
                this.SetProperty(ref this.m_borderWidthSource, value, "BorderWidthSource");
            }
        }

        /// <summary>
        /// Source for LineDashStyle, resolved to the LineDashStyle enum.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"LineDashStyle"})]
        public string LineDashStyleSource
        {
            get
            {
                return this.m_lineDashStyleSource;
            }
            set
            {
                this.SetProperty(ref this.m_lineDashStyleSource, value, "LineDashStyleSource");
            }
        }

        /// <summary>
        /// Source for MarkerStyle, resolved to MarkerStyle.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"MarkerStyle"})]
        public string MarkerStyleSource
        {
            get
            {
                return this.m_markerStyleSource;
            }
            set
            {
                this.SetProperty(ref this.m_markerStyleSource, value, "MarkerStyleSource");
            }
        }

        /// <summary>
        /// Source for MarkerColor, resolved to a Color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"MarkerColor"})]
        public string MarkerColorSource
        {
            get
            {
                return this.m_markerColorSource;
            }
            set
            {
                this.SetProperty(ref this.m_markerColorSource, value, "MarkerColorSource");
            }
        }

        /// <summary>
        /// Source for MarkerSize, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"MarkerSize"})]
        public string MarkerSizeSource
        {
            get
            {
                return this.m_markerSizeSource;
            }
            set
            {
                this.SetProperty(ref this.m_markerSizeSource, value, "MarkerSizeSource");
            }
        }

        /// <summary>
        /// Source for ForecastGradientColor. It also writes ForecastColor from the variable's
        /// StartColor.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastGradientColor"})]
        public string ForecastGradientColorSource
        {
            get
            {
                return this.m_forecastGradientColorSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastGradientColorSource, value, "ForecastGradientColorSource");
            }
        }

        /// <summary>
        /// Source for ForecastGradientColorTwo. It stores only the nested record.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastGradientColorTwo"})]
        public string ForecastGradientColorTwoSource
        {
            get
            {
                return this.m_forecastGradientColorTwoSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastGradientColorTwoSource, value, "ForecastGradientColorTwoSource");
            }
        }

        /// <summary>
        /// Source for ForecastBorderColor, resolved to a Color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastBorderColor"})]
        public string ForecastBorderColorSource
        {
            get
            {
                return this.m_forecastBorderColorSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastBorderColorSource, value, "ForecastBorderColorSource");
            }
        }

        /// <summary>
        /// Source for ForecastLineWidth, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastLineWidth"})]
        public string ForecastLineWidthSource
        {
            get
            {
                return this.m_forecastLineWidthSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastLineWidthSource, value, "ForecastLineWidthSource");
            }
        }

        /// <summary>
        /// Source for ForecastBorderWidth, resolved to a double.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastBorderWidth"})]
        public string ForecastBorderWidthSource
        {
            get
            {
                return this.m_forecastBorderWidthSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastBorderWidthSource, value, "ForecastBorderWidthSource");
            }
        }

        /// <summary>
        /// Source for ForecastLineDashStyle, resolved to LineDashStyle.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastLineDashStyle"})]
        public string ForecastLineDashStyleSource
        {
            get
            {
                return this.m_forecastLineDashStyleSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastLineDashStyleSource, value, "ForecastLineDashStyleSource");
            }
        }

        /// <summary>
        /// Source for ForecastMarkerStyle, resolved to MarkerStyle.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastMarkerStyle"})]
        public string ForecastMarkerStyleSource
        {
            get
            {
                return this.m_forecastMarkerStyleSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastMarkerStyleSource, value, "ForecastMarkerStyleSource");
            }
        }

        /// <summary>
        /// Source for ForecastMarkerColor, resolved to a Color.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastMarkerColor"})]
        public string ForecastMarkerColorSource
        {
            get
            {
                return this.m_forecastMarkerColorSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastMarkerColorSource, value, "ForecastMarkerColorSource");
            }
        }

        /// <summary>
        /// Source for ForecastMarkerSize, resolved to a double. Its block is the last one in
        /// ApplyVariablesGenerated.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Variable source", IsSource = true, VariableTargets = new string[] {"ForecastMarkerSize"})]
        public string ForecastMarkerSizeSource
        {
            get
            {
                return this.m_forecastMarkerSizeSource;
            }
            set
            {
                this.SetProperty(ref this.m_forecastMarkerSizeSource, value, "ForecastMarkerSizeSource");
            }
        }

        /// <summary>
        /// Nested glyph settings, created with the instance and replaceable only through the
        /// protected init accessor. Because of that, ApplyTo and loading both fill the existing
        /// instance rather than assigning a new one.
        /// </summary>
        [global::ZallaRen.AnalyticsProperties.ManuscriptNestedPropertyAttribute]
        public GlyphsProperties Glyphs { get; protected init; } = new GlyphsProperties();

        /// <summary>
        /// Copies this instance's values onto target: the base part first, then, when target is a
        /// GraphProperties, every property whose name passes filter. The filter is called with this
        /// instance and the property name, and a null filter copies everything. Plain values go
        /// through the target's setters, so its notifications fire. Glyphs is merged into the
        /// target's own instance, and the four style gradients are rebuilt through recordFactory.
        /// The *WithSuffix texts are not copied, since they have no setter.
        /// </summary>
        public override void ApplyTo(global::ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                // A null target throws before anything is copied, including the base part.
                throw new ArgumentNullException("target");
            }

            // Runs first, so the inherited channel properties are copied even when target turns
            // out not to be a GraphProperties.
            base.ApplyTo(target, recordFactory, filter);
            // Any other OrderedChannelPropertiesBase type receives only the base part, without an
            // error.
            var typedTarget = target as GraphProperties;
            if (typedTarget == null)
            {
                return;
            }

            // Every step follows this pattern: with no filter the value is copied; otherwise
            // filter(this, name) decides, and a rejected name leaves the target's value as it was.
            if (filter == null || filter(this, "Series"))
            {
                // Presentation values are copied too, so the target shows the same series, error
                // state and texts.
                typedTarget.Series = Series;
            }

            if (filter == null || filter(this, "HasInputError"))
            {
                // Goes through the target's setter, which raises HasInputError and
                // LegendTextWithSuffix when the value differs.
                typedTarget.HasInputError = HasInputError;
            }

            if (filter == null || filter(this, "HasForecast"))
            {
                typedTarget.HasForecast = HasForecast;
            }

            if (filter == null || filter(this, "ErrorText"))
            {
                // The target's ErrorText setter also notifies LegendTextWithSuffix.
                typedTarget.ErrorText = ErrorText;
            }

            if (filter == null || filter(this, "LegendMode"))
            {
                typedTarget.LegendMode = LegendMode;
            }

            if (filter == null || filter(this, "LegendText"))
            {
                // The target's LegendText setter also notifies LegendTextWithSuffix, so the
                // combined text refreshes there without being copied.
                typedTarget.LegendText = LegendText;
            }

            if (filter == null || filter(this, "ToolTipText"))
            {
                typedTarget.ToolTipText = ToolTipText;
            }

            if (filter == null || filter(this, "FullDescription"))
            {
                typedTarget.FullDescription = FullDescription;
            }

            if (filter == null || filter(this, "LegendSuffix"))
            {
                // On the target, a changed LegendSuffix notifies all three combined texts.
                typedTarget.LegendSuffix = LegendSuffix;
            }

            if (filter == null || filter(this, "InputChannelId"))
            {
                typedTarget.InputChannelId = InputChannelId;
            }

            if (filter == null || filter(this, "CustomLegendText"))
            {
                typedTarget.CustomLegendText = CustomLegendText;
            }

            if (filter == null || filter(this, "ExpressionContext"))
            {
                // Copies the context reference itself, so both instances share one context object.
                typedTarget.ExpressionContext = ExpressionContext;
            }

            if (filter == null || filter(this, "GraphStyleSource"))
            {
                typedTarget.GraphStyleSource = this.GraphStyleSource;
            }

            // Each UseCustom* flag is copied just before the value it is paired with.
            if (filter == null || filter(this, "UseCustomHeight"))
            {
                typedTarget.UseCustomHeight = UseCustomHeight;
            }

            if (filter == null || filter(this, "Height"))
            {
                typedTarget.Height = Height;
            }

            if (filter == null || filter(this, "UseCustomBubbleSize"))
            {
                typedTarget.UseCustomBubbleSize = UseCustomBubbleSize;
            }

            if (filter == null || filter(this, "BubbleSize"))
            {
                typedTarget.BubbleSize = BubbleSize;
            }

            if (filter == null || filter(this, "UseCustomOverhang"))
            {
                typedTarget.UseCustomOverhang = UseCustomOverhang;
            }

            if (filter == null || filter(this, "Overhang"))
            {
                typedTarget.Overhang = Overhang;
            }

            if (filter == null || filter(this, "UseCustomRelativeValue"))
            {
                typedTarget.UseCustomRelativeValue = UseCustomRelativeValue;
            }

            // Passes through the target's RelativeValue setter and its IsEqualValue check.
            if (filter == null || filter(this, "RelativeValue"))
            {
                typedTarget.RelativeValue = RelativeValue;
            }

            if (filter == null || filter(this, "UseCustomIncludeNegativeValues"))
            {
                typedTarget.UseCustomIncludeNegativeValues = UseCustomIncludeNegativeValues;
            }

            if (filter == null || filter(this, "IncludeNegativeValues"))
            {
                typedTarget.IncludeNegativeValues = IncludeNegativeValues;
            }

            // The Actual* presentation values follow as whole values. The two actual gradients are
            // assigned directly here, unlike the style gradients further down.
            if (filter == null || filter(this, "ActualColor"))
            {
                typedTarget.ActualColor = ActualColor;
            }

            if (filter == null || filter(this, "ActualGradientColor"))
            {
                // Assigned as the same GradientColor reference, without the factory rebuild used
                // for GradientColor.
                typedTarget.ActualGradientColor = ActualGradientColor;
            }

            if (filter == null || filter(this, "ActualGradientColorTwo"))
            {
                typedTarget.ActualGradientColorTwo = ActualGradientColorTwo;
            }

            if (filter == null || filter(this, "ActualBorderColor"))
            {
                typedTarget.ActualBorderColor = ActualBorderColor;
            }

            if (filter == null || filter(this, "ActualLineWidth"))
            {
                typedTarget.ActualLineWidth = ActualLineWidth;
            }

            if (filter == null || filter(this, "ActualBorderWidth"))
            {
                typedTarget.ActualBorderWidth = ActualBorderWidth;
            }

            if (filter == null || filter(this, "ActualLineDashStyle"))
            {
                typedTarget.ActualLineDashStyle = ActualLineDashStyle;
            }

            if (filter == null || filter(this, "ActualMarkerStyle"))
            {
                typedTarget.ActualMarkerStyle = ActualMarkerStyle;
            }

            if (filter == null || filter(this, "ActualMarkerColor"))
            {
                typedTarget.ActualMarkerColor = ActualMarkerColor;
            }

            if (filter == null || filter(this, "ActualMarkerSize"))
            {
                typedTarget.ActualMarkerSize = ActualMarkerSize;
            }

            // Forecast presentation values are copied in the same order as the non-forecast ones.
            if (filter == null || filter(this, "ActualForecastColor"))
            {
                typedTarget.ActualForecastColor = ActualForecastColor;
            }

            if (filter == null || filter(this, "ActualForecastGradientColor"))
            {
                typedTarget.ActualForecastGradientColor = ActualForecastGradientColor;
            }

            if (filter == null || filter(this, "ActualForecastGradientColorTwo"))
            {
                typedTarget.ActualForecastGradientColorTwo = ActualForecastGradientColorTwo;
            }

            if (filter == null || filter(this, "ActualForecastBorderColor"))
            {
                typedTarget.ActualForecastBorderColor = ActualForecastBorderColor;
            }

            if (filter == null || filter(this, "ActualForecastLineWidth"))
            {
                typedTarget.ActualForecastLineWidth = ActualForecastLineWidth;
            }

            if (filter == null || filter(this, "ActualForecastBorderWidth"))
            {
                typedTarget.ActualForecastBorderWidth = ActualForecastBorderWidth;
            }

            if (filter == null || filter(this, "ActualForecastLineDashStyle"))
            {
                typedTarget.ActualForecastLineDashStyle = ActualForecastLineDashStyle;
            }

            if (filter == null || filter(this, "ActualForecastMarkerStyle"))
            {
                typedTarget.ActualForecastMarkerStyle = ActualForecastMarkerStyle;
            }

            if (filter == null || filter(this, "ActualForecastMarkerColor"))
            {
                typedTarget.ActualForecastMarkerColor = ActualForecastMarkerColor;
            }

            if (filter == null || filter(this, "ActualForecastMarkerSize"))
            {
                typedTarget.ActualForecastMarkerSize = ActualForecastMarkerSize;
            }

            // Color is copied as a plain value before GradientColor, and the gradient copy further
            // down does not touch Color again.
            if (filter == null || filter(this, "Color"))
            {
                typedTarget.Color = Color;
            }

            if (filter == null || filter(this, "BorderColor"))
            {
                typedTarget.BorderColor = BorderColor;
            }

            if (filter == null || filter(this, "LineWidth"))
            {
                typedTarget.LineWidth = LineWidth;
            }

            if (filter == null || filter(this, "BorderWidth"))
            {
                typedTarget.BorderWidth = BorderWidth;
            }

            if (filter == null || filter(this, "LineDashStyle"))
            {
                typedTarget.LineDashStyle = this.LineDashStyle;
            }

            if (filter == null || filter(this, "MarkerStyle"))
            {
                typedTarget.MarkerStyle = MarkerStyle;
            }

            if (filter == null || filter(this, "MarkerColor"))
            {
                typedTarget.MarkerColor = MarkerColor;
            }

            if (filter == null || filter(this, "MarkerSize"))
            {
                typedTarget.MarkerSize = MarkerSize;
            }

            // ForecastColor is copied separately from ForecastGradientColor, just as Color is from
            // GradientColor.
            if (filter == null || filter(this, "ForecastColor"))
            {
                typedTarget.ForecastColor = ForecastColor;
            }

            if (filter == null || filter(this, "ForecastBorderColor"))
            {
                typedTarget.ForecastBorderColor = ForecastBorderColor;
            }

            if (filter == null || filter(this, "ForecastLineWidth"))
            {
                typedTarget.ForecastLineWidth = ForecastLineWidth;
            }

            if (filter == null || filter(this, "ForecastBorderWidth"))
            {
                typedTarget.ForecastBorderWidth = ForecastBorderWidth;
            }

            if (filter == null || filter(this, "ForecastLineDashStyle"))
            {
                typedTarget.ForecastLineDashStyle = ForecastLineDashStyle;
            }

            if (filter == null || filter(this, "ForecastMarkerStyle"))
            {
                typedTarget.ForecastMarkerStyle = ForecastMarkerStyle;
            }

            if (filter == null || filter(this, "ForecastMarkerColor"))
            {
                typedTarget.ForecastMarkerColor = ForecastMarkerColor;
            }

            if (filter == null || filter(this, "ForecastMarkerSize"))
            {
                typedTarget.ForecastMarkerSize = ForecastMarkerSize;
            }

            // Sources are copied as raw strings. Any "Variable\" references in them stay as
            // strings on the target, because this method does not resolve them.
            if (filter == null || filter(this, "LegendModeSource"))
            {
                typedTarget.LegendModeSource = LegendModeSource;
            }

            if (filter == null || filter(this, "InputChannelIdSource"))
            {
                typedTarget.InputChannelIdSource = InputChannelIdSource;
            }

            if (filter == null || filter(this, "CustomLegendTextSource"))
            {
                typedTarget.CustomLegendTextSource = CustomLegendTextSource;
            }

            if (filter == null || filter(this, "GraphStyleSourceSource"))
            {
                typedTarget.GraphStyleSourceSource = GraphStyleSourceSource;
            }

            if (filter == null || filter(this, "HeightSource"))
            {
                typedTarget.HeightSource = HeightSource;
            }

            if (filter == null || filter(this, "BubbleSizeSource"))
            {
                typedTarget.BubbleSizeSource = BubbleSizeSource;
            }

            if (filter == null || filter(this, "OverhangSource"))
            {
                typedTarget.OverhangSource = OverhangSource;
            }

            if (filter == null || filter(this, "RelativeValueSource"))
            {
                typedTarget.RelativeValueSource = RelativeValueSource;
            }

            if (filter == null || filter(this, "IncludeNegativeValuesSource"))
            {
                typedTarget.IncludeNegativeValuesSource = IncludeNegativeValuesSource;
            }

            if (filter == null || filter(this, "GradientColorSource"))
            {
                typedTarget.GradientColorSource = GradientColorSource;
            }

            if (filter == null || filter(this, "GradientColorTwoSource"))
            {
                typedTarget.GradientColorTwoSource = GradientColorTwoSource;
            }

            if (filter == null || filter(this, "BorderColorSource"))
            {
                typedTarget.BorderColorSource = BorderColorSource;
            }

            if (filter == null || filter(this, "LineWidthSource"))
            {
                typedTarget.LineWidthSource = LineWidthSource;
            }

            if (filter == null || filter(this, "BorderWidthSource"))
            {
                typedTarget.BorderWidthSource = BorderWidthSource;
            }

            if (filter == null || filter(this, "LineDashStyleSource"))
            {
                typedTarget.LineDashStyleSource = LineDashStyleSource;
            }

            if (filter == null || filter(this, "MarkerStyleSource"))
            {
                typedTarget.MarkerStyleSource = MarkerStyleSource;
            }

            if (filter == null || filter(this, "MarkerColorSource"))
            {
                typedTarget.MarkerColorSource = MarkerColorSource;
            }

            if (filter == null || filter(this, "MarkerSizeSource"))
            {
                typedTarget.MarkerSizeSource = MarkerSizeSource;
            }

            if (filter == null || filter(this, "ForecastGradientColorSource"))
            {
                typedTarget.ForecastGradientColorSource = ForecastGradientColorSource;
            }

            if (filter == null || filter(this, "ForecastGradientColorTwoSource"))
            {
                typedTarget.ForecastGradientColorTwoSource = ForecastGradientColorTwoSource;
            }

            if (filter == null || filter(this, "ForecastBorderColorSource"))
            {
                typedTarget.ForecastBorderColorSource = ForecastBorderColorSource;
            }

            if (filter == null || filter(this, "ForecastLineWidthSource"))
            {
                typedTarget.ForecastLineWidthSource = ForecastLineWidthSource;
            }

            if (filter == null || filter(this, "ForecastBorderWidthSource"))
            {
                typedTarget.ForecastBorderWidthSource = ForecastBorderWidthSource;
            }

            if (filter == null || filter(this, "ForecastLineDashStyleSource"))
            {
                typedTarget.ForecastLineDashStyleSource = ForecastLineDashStyleSource;
            }

            if (filter == null || filter(this, "ForecastMarkerStyleSource"))
            {
                typedTarget.ForecastMarkerStyleSource = ForecastMarkerStyleSource;
            }

            if (filter == null || filter(this, "ForecastMarkerColorSource"))
            {
                typedTarget.ForecastMarkerColorSource = ForecastMarkerColorSource;
            }

            if (filter == null || filter(this, "ForecastMarkerSizeSource"))
            {
                typedTarget.ForecastMarkerSizeSource = ForecastMarkerSizeSource;
            }

            // Glyphs is merged rather than assigned, since the target's instance cannot be
            // replaced from here.
            if (filter == null || filter(this, "Glyphs"))
            {
                var sourceValue = Glyphs;
                if (sourceValue == null)
                {
                    // A null Glyphs on the source throws, and the steps after this one are not
                    // run.
                    throw new ArgumentException("Nested property 'Glyphs' in source must not be null.");
                }

                var targetValue = typedTarget.Glyphs;
                if (targetValue == null)
                {
                    // The target's Glyphs has only a protected init accessor, so a null one cannot
                    // be replaced and throws instead.
                    throw new ArgumentException("Nested target property 'Glyphs' must not be null because it does not have a setter.");
                }

                // Copies the nested values into the target's own instance, passing recordFactory
                // and the same filter down, so nested names are filtered too.
                ManuscriptUtilities.ApplyProperties2(sourceValue, targetValue, recordFactory, filter);
            }

            // GradientColor is rebuilt rather than shared: a fresh value is created, filled from
            // the source and then assigned.
            if (filter == null || filter(this, "GradientColor"))
            {
                var sourceValue = this.GradientColor;
                if (sourceValue == null)
                {
                    // A null source gradient throws, and the remaining gradient steps are skipped.
                    throw new ArgumentException("Nested property 'GradientColor' in source must not be null.");
                }

                var targetValue = typedTarget.GradientColor;
                // Asks recordFactory for a GradientColor named "GradientColor", handing it the
                // source value, and uses a plain new GradientColor when the factory returns null.
                var targetValueCreated = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", sourceValue) ?? new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor();
                if (targetValueCreated == null)
                {
                    throw new InvalidOperationException("Could not create nested value for GradientColor");
                }

                // Fills the created value from the source with the same filter, so nested names
                // such as StartColor also pass through it.
                ManuscriptUtilities.ApplyProperties2(sourceValue, targetValueCreated, recordFactory, filter);
                // Assigned only after it has been filled, so the target's setter receives the
                // finished gradient.
                typedTarget.GradientColor = targetValueCreated;
            }

            // Same rebuild for GradientColorTwo, under its own factory name.
            if (filter == null || filter(this, "GradientColorTwo"))
            {
                var sourceValue = this.GradientColorTwo;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property 'GradientColorTwo' in source must not be null.");
                }

                var targetValue = typedTarget.GradientColorTwo;
                var targetValueCreated = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColorTwo", sourceValue) ?? new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor();
                if (targetValueCreated == null)
                {
                    throw new InvalidOperationException("Could not create nested value for GradientColorTwo");
                }

                ManuscriptUtilities.ApplyProperties2(sourceValue, targetValueCreated, recordFactory, filter);
                typedTarget.GradientColorTwo = targetValueCreated;
            }

            // Same rebuild for ForecastGradientColor.
            if (filter == null || filter(this, "ForecastGradientColor"))
            {
                var sourceValue = this.ForecastGradientColor;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property 'ForecastGradientColor' in source must not be null.");
                }

                var targetValue = typedTarget.ForecastGradientColor;
                var targetValueCreated = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColor", sourceValue) ?? new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor();
                if (targetValueCreated == null)
                {
                    throw new InvalidOperationException("Could not create nested value for ForecastGradientColor");
                }

                ManuscriptUtilities.ApplyProperties2(sourceValue, targetValueCreated, recordFactory, filter);
                typedTarget.ForecastGradientColor = targetValueCreated;
            }

            // Same rebuild for ForecastGradientColorTwo, the last ApplyTo step.
            if (filter == null || filter(this, "ForecastGradientColorTwo"))
            {
                var sourceValue = this.ForecastGradientColorTwo;
                if (sourceValue == null)
                {
                    throw new ArgumentException("Nested property 'ForecastGradientColorTwo' in source must not be null.");
                }

                var targetValue = typedTarget.ForecastGradientColorTwo;
                var targetValueCreated = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColorTwo", sourceValue) ?? new global::ZallaRen.AnalyticsProperties.Analyses.GradientColor();
                if (targetValueCreated == null)
                {
                    throw new InvalidOperationException("Could not create nested value for ForecastGradientColorTwo");
                }

                ManuscriptUtilities.ApplyProperties2(sourceValue, targetValueCreated, recordFactory, filter);
                typedTarget.ForecastGradientColorTwo = targetValueCreated;
            }
        }

        /// <summary>
        /// C# runs this once, before the first instance or static member of GraphProperties is
        /// used, so the variable step is registered with ManuscriptUtilities before any instance
        /// exists.
        /// </summary>
        static GraphProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<GraphProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Resolves variable references inside a property store. It applies the base type's
        /// variables first, then Glyphs' nested store, then each *Source entry of this type in
        /// turn. A source counts as a reference only when it starts with "Variable\". A reference
        /// missing from __variables has its source entry replaced with null. A found variable is
        /// read for the target type, converted through __converter when needed, and stored under
        /// the target property name. The method writes only into __store and never touches instance
        /// fields.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
        {
            // Runs the variable step for OrderedChannelPropertiesBase on the same store, so the
            // inherited entries are resolved before this type's own.
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.OrderedChannelPropertiesBase), __store, __variables, __converter);
            ManuscriptPropertiesBase FromAttributeLocal_1;
            // Glyphs keeps its own nested store. Only when one exists is it resolved with the
            // GlyphsProperties rules.
            if (__store.TryGetNestedProperty("Glyphs", out FromAttributeLocal_1))
            {
                FromAttributeLocal_1.ApplyVariables(typeof(GlyphsProperties), __variables, __converter);
                // Writes the nested store back under "Glyphs" once its variables have been
                // applied.
                __store.StoreProperty("Glyphs", FromAttributeLocal_1.ManuscriptPropertyStore);
            }

            String FromAttributeLocal_2;
            // Reads the raw LegendModeSource string with no converter. A null value skips the
            // whole block.
            FromAttributeLocal_2 = __store.GetProperty<global::System.String>("LegendModeSource", null /* no converter */);
            // The ordinal StartsWith makes the check exact and culture-independent:
            // "Variable\Mode" matches, while "variable\Mode" and "Mode" do not.
            if (FromAttributeLocal_2 != null && FromAttributeLocal_2.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_2;
                // The whole source string, prefix included, is the dictionary key.
                if (!__variables.TryGetValue(FromAttributeLocal_2, out FromAttributeLocalVariable_2))
                {
                    // An unknown variable stores null in place of the source reference. The stored
                    // LegendMode value itself is left as it was.
                    __store.StoreProperty("LegendModeSource", null);
                }
                else
                {
                    // Asks the variable for its value as a TextMode, with null as the second
                    // argument.
                    object FromAttributeLocalValue_2 = FromAttributeLocalVariable_2.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), null);
                    // A null variable value writes nothing, so the earlier LegendMode entry stays.
                    if (FromAttributeLocalValue_2 != null)
                    {
                        // Only values that are not already a TextMode go through the converter.
                        if (!(FromAttributeLocalValue_2 is global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode))
                        {
                            FromAttributeLocalValue_2 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), FromAttributeLocalValue_2);
                        }

                        // The resolved value is stored under the target name LegendMode, not under
                        // the source name, which keeps its reference string.
                        __store.StoreProperty("LegendMode", FromAttributeLocalValue_2);
                    }
                }
            }

            String FromAttributeLocal_3;
            // Same steps for InputChannelIdSource, resolving to a string stored as InputChannelId.
            FromAttributeLocal_3 = __store.GetProperty<global::System.String>("InputChannelIdSource", null /* no converter */);
            if (FromAttributeLocal_3 != null && FromAttributeLocal_3.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_3;
                if (!__variables.TryGetValue(FromAttributeLocal_3, out FromAttributeLocalVariable_3))
                {
                    // An unknown variable nulls InputChannelIdSource and leaves InputChannelId as
                    // stored.
                    __store.StoreProperty("InputChannelIdSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_3 = FromAttributeLocalVariable_3.ValueFromField(typeof(global::System.String), null);
                    if (FromAttributeLocalValue_3 != null)
                    {
                        if (!(FromAttributeLocalValue_3 is global::System.String))
                        {
                            FromAttributeLocalValue_3 = __converter.ChangeType(typeof(global::System.String), FromAttributeLocalValue_3);
                        }

                        // Non-string variable values have already been turned into a string by the
                        // converter at this point.
                        __store.StoreProperty("InputChannelId", FromAttributeLocalValue_3);
                    }
                }
            }

            String FromAttributeLocal_4;
            // Same steps for CustomLegendTextSource, resolving to a string stored as
            // CustomLegendText.
            FromAttributeLocal_4 = __store.GetProperty<global::System.String>("CustomLegendTextSource", null /* no converter */);
            if (FromAttributeLocal_4 != null && FromAttributeLocal_4.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_4;
                if (!__variables.TryGetValue(FromAttributeLocal_4, out FromAttributeLocalVariable_4))
                {
                    // An unknown variable nulls only the source entry.
                    __store.StoreProperty("CustomLegendTextSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_4 = FromAttributeLocalVariable_4.ValueFromField(typeof(global::System.String), null);
                    if (FromAttributeLocalValue_4 != null)
                    {
                        if (!(FromAttributeLocalValue_4 is global::System.String))
                        {
                            FromAttributeLocalValue_4 = __converter.ChangeType(typeof(global::System.String), FromAttributeLocalValue_4);
                        }

                        __store.StoreProperty("CustomLegendText", FromAttributeLocalValue_4);
                    }
                }
            }

            String FromAttributeLocal_5;
            // Same steps for GraphStyleSourceSource, resolving to the GraphStyleSource enum.
            FromAttributeLocal_5 = __store.GetProperty<global::System.String>("GraphStyleSourceSource", null /* no converter */);
            if (FromAttributeLocal_5 != null && FromAttributeLocal_5.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_5;
                if (!__variables.TryGetValue(FromAttributeLocal_5, out FromAttributeLocalVariable_5))
                {
                    __store.StoreProperty("GraphStyleSourceSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_5 = FromAttributeLocalVariable_5.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), null);
                    if (FromAttributeLocalValue_5 != null)
                    {
                        if (!(FromAttributeLocalValue_5 is global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource))
                        {
                            FromAttributeLocalValue_5 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource), FromAttributeLocalValue_5);
                        }

                        // Stored under GraphStyleSource, the name in the attribute's
                        // VariableTargets.
                        __store.StoreProperty("GraphStyleSource", FromAttributeLocalValue_5);
                    }
                }
            }

            String FromAttributeLocal_6;
            // Same steps for HeightSource. The variable is read as a double and stored as Height.
            FromAttributeLocal_6 = __store.GetProperty<global::System.String>("HeightSource", null /* no converter */);
            if (FromAttributeLocal_6 != null && FromAttributeLocal_6.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_6;
                if (!__variables.TryGetValue(FromAttributeLocal_6, out FromAttributeLocalVariable_6))
                {
                    __store.StoreProperty("HeightSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_6 = FromAttributeLocalVariable_6.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_6 != null)
                    {
                        if (!(FromAttributeLocalValue_6 is global::System.Double))
                        {
                            // Converts any non-double value, for example an int variable, into a
                            // double before storing it.
                            FromAttributeLocalValue_6 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_6);
                        }

                        __store.StoreProperty("Height", FromAttributeLocalValue_6);
                    }
                }
            }

            String FromAttributeLocal_7;
            // Same steps for BubbleSizeSource, stored as BubbleSize.
            FromAttributeLocal_7 = __store.GetProperty<global::System.String>("BubbleSizeSource", null /* no converter */);
            if (FromAttributeLocal_7 != null && FromAttributeLocal_7.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_7;
                if (!__variables.TryGetValue(FromAttributeLocal_7, out FromAttributeLocalVariable_7))
                {
                    __store.StoreProperty("BubbleSizeSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_7 = FromAttributeLocalVariable_7.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_7 != null)
                    {
                        if (!(FromAttributeLocalValue_7 is global::System.Double))
                        {
                            FromAttributeLocalValue_7 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_7);
                        }

                        __store.StoreProperty("BubbleSize", FromAttributeLocalValue_7);
                    }
                }
            }

            String FromAttributeLocal_8;
            // Same steps for OverhangSource, stored as Overhang.
            FromAttributeLocal_8 = __store.GetProperty<global::System.String>("OverhangSource", null /* no converter */);
            if (FromAttributeLocal_8 != null && FromAttributeLocal_8.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_8;
                if (!__variables.TryGetValue(FromAttributeLocal_8, out FromAttributeLocalVariable_8))
                {
                    __store.StoreProperty("OverhangSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_8 = FromAttributeLocalVariable_8.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_8 != null)
                    {
                        if (!(FromAttributeLocalValue_8 is global::System.Double))
                        {
                            FromAttributeLocalValue_8 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_8);
                        }

                        __store.StoreProperty("Overhang", FromAttributeLocalValue_8);
                    }
                }
            }

            String FromAttributeLocal_9;
            // Same steps for RelativeValueSource, stored as RelativeValue.
            FromAttributeLocal_9 = __store.GetProperty<global::System.String>("RelativeValueSource", null /* no converter */);
            if (FromAttributeLocal_9 != null && FromAttributeLocal_9.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_9;
                if (!__variables.TryGetValue(FromAttributeLocal_9, out FromAttributeLocalVariable_9))
                {
                    __store.StoreProperty("RelativeValueSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_9 = FromAttributeLocalVariable_9.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_9 != null)
                    {
                        if (!(FromAttributeLocalValue_9 is global::System.Double))
                        {
                            FromAttributeLocalValue_9 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_9);
                        }

                        __store.StoreProperty("RelativeValue", FromAttributeLocalValue_9);
                    }
                }
            }

            String FromAttributeLocal_10;
            // Same steps for IncludeNegativeValuesSource. The variable is read and converted as a
            // bool.
            FromAttributeLocal_10 = __store.GetProperty<global::System.String>("IncludeNegativeValuesSource", null /* no converter */);
            if (FromAttributeLocal_10 != null && FromAttributeLocal_10.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_10;
                if (!__variables.TryGetValue(FromAttributeLocal_10, out FromAttributeLocalVariable_10))
                {
                    __store.StoreProperty("IncludeNegativeValuesSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_10 = FromAttributeLocalVariable_10.ValueFromField(typeof(global::System.Boolean), null);
                    if (FromAttributeLocalValue_10 != null)
                    {
                        if (!(FromAttributeLocalValue_10 is global::System.Boolean))
                        {
                            FromAttributeLocalValue_10 = __converter.ChangeType(typeof(global::System.Boolean), FromAttributeLocalValue_10);
                        }

                        __store.StoreProperty("IncludeNegativeValues", FromAttributeLocalValue_10);
                    }
                }
            }

            String FromAttributeLocal_11;
            // Same lookup for GradientColorSource, but the resolved gradient is split into two
            // entries: its StartColor goes to Color and the whole record goes to the nested
            // GradientColor store.
            FromAttributeLocal_11 = __store.GetProperty<global::System.String>("GradientColorSource", null /* no converter */);
            if (FromAttributeLocal_11 != null && FromAttributeLocal_11.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_11;
                if (!__variables.TryGetValue(FromAttributeLocal_11, out FromAttributeLocalVariable_11))
                {
                    __store.StoreProperty("GradientColorSource", null);
                }
                else
                {
                    // The variable is read as a whole GradientColor, not as a single color.
                    object FromAttributeLocalValue_11 = FromAttributeLocalVariable_11.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
                    if (FromAttributeLocalValue_11 != null)
                    {
                        if (!(FromAttributeLocalValue_11 is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                        {
                            FromAttributeLocalValue_11 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), FromAttributeLocalValue_11);
                        }

                        // StartColor becomes the candidate value for the mirrored Color entry.
                        object FromAttributeLocalValue_Part_12 = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)FromAttributeLocalValue_11).StartColor;
                        if (FromAttributeLocalValue_Part_12 != null)
                        {
                            // The DarkRed default from the Color attribute, kept first as a
                            // string.
                            object FromAttributeLocalValueDefault_Part_12 = "DarkRed";
                            if (FromAttributeLocalValueDefault_Part_12 != null)
                            {
                                // When StartColor is not a string, the default string is converted
                                // to StartColor's type so that the comparison below compares like
                                // with like. If that conversion fails, the default stays a string
                                // and the comparison cannot match.
                                if (FromAttributeLocalValue_Part_12.GetType() != FromAttributeLocalValueDefault_Part_12.GetType() && __converter.TryChangeType(FromAttributeLocalValue_Part_12.GetType(), FromAttributeLocalValueDefault_Part_12, out var converted_Part_12))
                                {
                                    FromAttributeLocalValueDefault_Part_12 = converted_Part_12;
                                }

                                // A StartColor equal to the default is replaced by null.
                                if (FromAttributeLocalValue_Part_12.Equals(FromAttributeLocalValueDefault_Part_12))
                                {
                                    FromAttributeLocalValue_Part_12 = null;
                                }
                            }
                        }

                        // Color is written before the nested record. Example: a variable whose
                        // StartColor is DarkRed stores null as Color, while one whose StartColor
                        // is Blue stores Blue.
                        __store.StoreProperty("Color", FromAttributeLocalValue_Part_12);
                        // Reuses the existing nested GradientColor store or creates one.
                        var FromAttributeLocal_11_Record = __store.GetOrCreateNestedProperty("GradientColor");
                        // Records the variable's gradient into that nested store through the
                        // converter.
                        FromAttributeLocal_11_Record.StoreRecord(FromAttributeLocalValue_11, __converter, null);
                        // Writes the nested store back under "GradientColor" so the store holds
                        // the updated record.
                        __store.StoreProperty("GradientColor", FromAttributeLocal_11_Record.ManuscriptPropertyStore);
                    }
                }
            }

            String FromAttributeLocal_12;
            // Same lookup for GradientColorTwoSource. It has no mirror, so only the nested record
            // is written.
            FromAttributeLocal_12 = __store.GetProperty<global::System.String>("GradientColorTwoSource", null /* no converter */);
            if (FromAttributeLocal_12 != null && FromAttributeLocal_12.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_12;
                if (!__variables.TryGetValue(FromAttributeLocal_12, out FromAttributeLocalVariable_12))
                {
                    // An unknown variable nulls the source entry and leaves the nested record
                    // unchanged.
                    __store.StoreProperty("GradientColorTwoSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_12 = FromAttributeLocalVariable_12.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
                    if (FromAttributeLocalValue_12 != null)
                    {
                        if (!(FromAttributeLocalValue_12 is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                        {
                            FromAttributeLocalValue_12 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), FromAttributeLocalValue_12);
                        }

                        // Reuses or creates the nested GradientColorTwo store for the resolved
                        // record.
                        var FromAttributeLocal_12_Record = __store.GetOrCreateNestedProperty("GradientColorTwo");
                        FromAttributeLocal_12_Record.StoreRecord(FromAttributeLocalValue_12, __converter, null);
                        __store.StoreProperty("GradientColorTwo", FromAttributeLocal_12_Record.ManuscriptPropertyStore);
                    }
                }
            }

            String FromAttributeLocal_13;
            // Same steps for BorderColorSource, resolving to a Color stored as BorderColor.
            FromAttributeLocal_13 = __store.GetProperty<global::System.String>("BorderColorSource", null /* no converter */);
            if (FromAttributeLocal_13 != null && FromAttributeLocal_13.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_13;
                if (!__variables.TryGetValue(FromAttributeLocal_13, out FromAttributeLocalVariable_13))
                {
                    __store.StoreProperty("BorderColorSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_13 = FromAttributeLocalVariable_13.ValueFromField(typeof(global::System.Windows.Media.Color), null);
                    if (FromAttributeLocalValue_13 != null)
                    {
                        if (!(FromAttributeLocalValue_13 is global::System.Windows.Media.Color))
                        {
                            FromAttributeLocalValue_13 = __converter.ChangeType(typeof(global::System.Windows.Media.Color), FromAttributeLocalValue_13);
                        }

                        __store.StoreProperty("BorderColor", FromAttributeLocalValue_13);
                    }
                }
            }

            String FromAttributeLocal_14;
            // Same steps for LineWidthSource, stored as LineWidth.
            FromAttributeLocal_14 = __store.GetProperty<global::System.String>("LineWidthSource", null /* no converter */);
            if (FromAttributeLocal_14 != null && FromAttributeLocal_14.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_14;
                if (!__variables.TryGetValue(FromAttributeLocal_14, out FromAttributeLocalVariable_14))
                {
                    __store.StoreProperty("LineWidthSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_14 = FromAttributeLocalVariable_14.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_14 != null)
                    {
                        if (!(FromAttributeLocalValue_14 is global::System.Double))
                        {
                            FromAttributeLocalValue_14 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_14);
                        }

                        __store.StoreProperty("LineWidth", FromAttributeLocalValue_14);
                    }
                }
            }

            String FromAttributeLocal_15;
            // Same steps for BorderWidthSource, stored as BorderWidth.
            FromAttributeLocal_15 = __store.GetProperty<global::System.String>("BorderWidthSource", null /* no converter */);
            if (FromAttributeLocal_15 != null && FromAttributeLocal_15.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_15;
                if (!__variables.TryGetValue(FromAttributeLocal_15, out FromAttributeLocalVariable_15))
                {
                    __store.StoreProperty("BorderWidthSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_15 = FromAttributeLocalVariable_15.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_15 != null)
                    {
                        if (!(FromAttributeLocalValue_15 is global::System.Double))
                        {
                            FromAttributeLocalValue_15 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_15);
                        }

                        __store.StoreProperty("BorderWidth", FromAttributeLocalValue_15);
                    }
                }
            }

            String FromAttributeLocal_16;
            // Same steps for LineDashStyleSource, converted to LineDashStyle.
            FromAttributeLocal_16 = __store.GetProperty<global::System.String>("LineDashStyleSource", null /* no converter */);
            if (FromAttributeLocal_16 != null && FromAttributeLocal_16.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_16;
                if (!__variables.TryGetValue(FromAttributeLocal_16, out FromAttributeLocalVariable_16))
                {
                    __store.StoreProperty("LineDashStyleSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_16 = FromAttributeLocalVariable_16.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), null);
                    if (FromAttributeLocalValue_16 != null)
                    {
                        if (!(FromAttributeLocalValue_16 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle))
                        {
                            FromAttributeLocalValue_16 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), FromAttributeLocalValue_16);
                        }

                        __store.StoreProperty("LineDashStyle", FromAttributeLocalValue_16);
                    }
                }
            }

            String FromAttributeLocal_17;
            // Same steps for MarkerStyleSource, converted to MarkerStyle.
            FromAttributeLocal_17 = __store.GetProperty<global::System.String>("MarkerStyleSource", null /* no converter */);
            if (FromAttributeLocal_17 != null && FromAttributeLocal_17.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_17;
                if (!__variables.TryGetValue(FromAttributeLocal_17, out FromAttributeLocalVariable_17))
                {
                    __store.StoreProperty("MarkerStyleSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_17 = FromAttributeLocalVariable_17.ValueFromField(typeof(global::ZallaRen.Common.Enums.MarkerStyle), null);
                    if (FromAttributeLocalValue_17 != null)
                    {
                        if (!(FromAttributeLocalValue_17 is global::ZallaRen.Common.Enums.MarkerStyle))
                        {
                            FromAttributeLocalValue_17 = __converter.ChangeType(typeof(global::ZallaRen.Common.Enums.MarkerStyle), FromAttributeLocalValue_17);
                        }

                        __store.StoreProperty("MarkerStyle", FromAttributeLocalValue_17);
                    }
                }
            }

            String FromAttributeLocal_18;
            // Same steps for MarkerColorSource, converted to Color.
            FromAttributeLocal_18 = __store.GetProperty<global::System.String>("MarkerColorSource", null /* no converter */);
            if (FromAttributeLocal_18 != null && FromAttributeLocal_18.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_18;
                if (!__variables.TryGetValue(FromAttributeLocal_18, out FromAttributeLocalVariable_18))
                {
                    __store.StoreProperty("MarkerColorSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_18 = FromAttributeLocalVariable_18.ValueFromField(typeof(global::System.Windows.Media.Color), null);
                    if (FromAttributeLocalValue_18 != null)
                    {
                        if (!(FromAttributeLocalValue_18 is global::System.Windows.Media.Color))
                        {
                            FromAttributeLocalValue_18 = __converter.ChangeType(typeof(global::System.Windows.Media.Color), FromAttributeLocalValue_18);
                        }

                        __store.StoreProperty("MarkerColor", FromAttributeLocalValue_18);
                    }
                }
            }

            String FromAttributeLocal_19;
            // Same steps for MarkerSizeSource, converted to double.
            FromAttributeLocal_19 = __store.GetProperty<global::System.String>("MarkerSizeSource", null /* no converter */);
            if (FromAttributeLocal_19 != null && FromAttributeLocal_19.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_19;
                if (!__variables.TryGetValue(FromAttributeLocal_19, out FromAttributeLocalVariable_19))
                {
                    __store.StoreProperty("MarkerSizeSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_19 = FromAttributeLocalVariable_19.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_19 != null)
                    {
                        if (!(FromAttributeLocalValue_19 is global::System.Double))
                        {
                            FromAttributeLocalValue_19 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_19);
                        }

                        __store.StoreProperty("MarkerSize", FromAttributeLocalValue_19);
                    }
                }
            }

            String FromAttributeLocal_20;
            // Same split as for GradientColorSource: the forecast gradient's StartColor goes to
            // ForecastColor and the record goes to the nested ForecastGradientColor store.
            FromAttributeLocal_20 = __store.GetProperty<global::System.String>("ForecastGradientColorSource", null /* no converter */);
            if (FromAttributeLocal_20 != null && FromAttributeLocal_20.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_20;
                if (!__variables.TryGetValue(FromAttributeLocal_20, out FromAttributeLocalVariable_20))
                {
                    __store.StoreProperty("ForecastGradientColorSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_20 = FromAttributeLocalVariable_20.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
                    if (FromAttributeLocalValue_20 != null)
                    {
                        if (!(FromAttributeLocalValue_20 is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                        {
                            FromAttributeLocalValue_20 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), FromAttributeLocalValue_20);
                        }

                        // StartColor becomes the candidate value for the mirrored ForecastColor
                        // entry.
                        object FromAttributeLocalValue_Part_21 = ((global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)FromAttributeLocalValue_20).StartColor;
                        if (FromAttributeLocalValue_Part_21 != null)
                        {
                            object FromAttributeLocalValueDefault_Part_21 = "DarkRed";
                            if (FromAttributeLocalValueDefault_Part_21 != null)
                            {
                                // Brings the DarkRed default to StartColor's type before
                                // comparing, as in the GradientColor block.
                                if (FromAttributeLocalValue_Part_21.GetType() != FromAttributeLocalValueDefault_Part_21.GetType() && __converter.TryChangeType(FromAttributeLocalValue_Part_21.GetType(), FromAttributeLocalValueDefault_Part_21, out var converted_Part_21))
                                {
                                    FromAttributeLocalValueDefault_Part_21 = converted_Part_21;
                                }

                                if (FromAttributeLocalValue_Part_21.Equals(FromAttributeLocalValueDefault_Part_21))
                                {
                                    // A StartColor equal to DarkRed is stored as null rather than
                                    // as the color.
                                    FromAttributeLocalValue_Part_21 = null;
                                }
                            }
                        }

                        // ForecastColor is written before the nested record, in the same order as
                        // Color.
                        __store.StoreProperty("ForecastColor", FromAttributeLocalValue_Part_21);
                        var FromAttributeLocal_20_Record = __store.GetOrCreateNestedProperty("ForecastGradientColor");
                        FromAttributeLocal_20_Record.StoreRecord(FromAttributeLocalValue_20, __converter, null);
                        __store.StoreProperty("ForecastGradientColor", FromAttributeLocal_20_Record.ManuscriptPropertyStore);
                    }
                }
            }

            String FromAttributeLocal_21;
            // Same lookup for ForecastGradientColorTwoSource, writing only the nested record.
            FromAttributeLocal_21 = __store.GetProperty<global::System.String>("ForecastGradientColorTwoSource", null /* no converter */);
            if (FromAttributeLocal_21 != null && FromAttributeLocal_21.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_21;
                if (!__variables.TryGetValue(FromAttributeLocal_21, out FromAttributeLocalVariable_21))
                {
                    __store.StoreProperty("ForecastGradientColorTwoSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_21 = FromAttributeLocalVariable_21.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), null);
                    if (FromAttributeLocalValue_21 != null)
                    {
                        if (!(FromAttributeLocalValue_21 is global::ZallaRen.AnalyticsProperties.Analyses.GradientColor))
                        {
                            FromAttributeLocalValue_21 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), FromAttributeLocalValue_21);
                        }

                        var FromAttributeLocal_21_Record = __store.GetOrCreateNestedProperty("ForecastGradientColorTwo");
                        FromAttributeLocal_21_Record.StoreRecord(FromAttributeLocalValue_21, __converter, null);
                        __store.StoreProperty("ForecastGradientColorTwo", FromAttributeLocal_21_Record.ManuscriptPropertyStore);
                    }
                }
            }

            String FromAttributeLocal_22;
            // Same steps for ForecastBorderColorSource, converted to Color.
            FromAttributeLocal_22 = __store.GetProperty<global::System.String>("ForecastBorderColorSource", null /* no converter */);
            if (FromAttributeLocal_22 != null && FromAttributeLocal_22.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_22;
                if (!__variables.TryGetValue(FromAttributeLocal_22, out FromAttributeLocalVariable_22))
                {
                    __store.StoreProperty("ForecastBorderColorSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_22 = FromAttributeLocalVariable_22.ValueFromField(typeof(global::System.Windows.Media.Color), null);
                    if (FromAttributeLocalValue_22 != null)
                    {
                        if (!(FromAttributeLocalValue_22 is global::System.Windows.Media.Color))
                        {
                            FromAttributeLocalValue_22 = __converter.ChangeType(typeof(global::System.Windows.Media.Color), FromAttributeLocalValue_22);
                        }

                        __store.StoreProperty("ForecastBorderColor", FromAttributeLocalValue_22);
                    }
                }
            }

            String FromAttributeLocal_23;
            // Same steps for ForecastLineWidthSource, converted to double.
            FromAttributeLocal_23 = __store.GetProperty<global::System.String>("ForecastLineWidthSource", null /* no converter */);
            if (FromAttributeLocal_23 != null && FromAttributeLocal_23.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_23;
                if (!__variables.TryGetValue(FromAttributeLocal_23, out FromAttributeLocalVariable_23))
                {
                    __store.StoreProperty("ForecastLineWidthSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_23 = FromAttributeLocalVariable_23.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_23 != null)
                    {
                        if (!(FromAttributeLocalValue_23 is global::System.Double))
                        {
                            FromAttributeLocalValue_23 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_23);
                        }

                        __store.StoreProperty("ForecastLineWidth", FromAttributeLocalValue_23);
                    }
                }
            }

            String FromAttributeLocal_24;
            // Same steps for ForecastBorderWidthSource, converted to double.
            FromAttributeLocal_24 = __store.GetProperty<global::System.String>("ForecastBorderWidthSource", null /* no converter */);
            if (FromAttributeLocal_24 != null && FromAttributeLocal_24.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_24;
                if (!__variables.TryGetValue(FromAttributeLocal_24, out FromAttributeLocalVariable_24))
                {
                    __store.StoreProperty("ForecastBorderWidthSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_24 = FromAttributeLocalVariable_24.ValueFromField(typeof(global::System.Double), null);
                    if (FromAttributeLocalValue_24 != null)
                    {
                        if (!(FromAttributeLocalValue_24 is global::System.Double))
                        {
                            FromAttributeLocalValue_24 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_24);
                        }

                        __store.StoreProperty("ForecastBorderWidth", FromAttributeLocalValue_24);
                    }
                }
            }

            String FromAttributeLocal_25;
            // Same steps for ForecastLineDashStyleSource, converted to LineDashStyle.
            FromAttributeLocal_25 = __store.GetProperty<global::System.String>("ForecastLineDashStyleSource", null /* no converter */);
            if (FromAttributeLocal_25 != null && FromAttributeLocal_25.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_25;
                if (!__variables.TryGetValue(FromAttributeLocal_25, out FromAttributeLocalVariable_25))
                {
                    __store.StoreProperty("ForecastLineDashStyleSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_25 = FromAttributeLocalVariable_25.ValueFromField(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), null);
                    if (FromAttributeLocalValue_25 != null)
                    {
                        if (!(FromAttributeLocalValue_25 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle))
                        {
                            FromAttributeLocalValue_25 = __converter.ChangeType(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle), FromAttributeLocalValue_25);
                        }

                        __store.StoreProperty("ForecastLineDashStyle", FromAttributeLocalValue_25);
                    }
                }
            }

            String FromAttributeLocal_26;
            // Same steps for ForecastMarkerStyleSource, converted to MarkerStyle.
            FromAttributeLocal_26 = __store.GetProperty<global::System.String>("ForecastMarkerStyleSource", null /* no converter */);
            if (FromAttributeLocal_26 != null && FromAttributeLocal_26.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_26;
                if (!__variables.TryGetValue(FromAttributeLocal_26, out FromAttributeLocalVariable_26))
                {
                    __store.StoreProperty("ForecastMarkerStyleSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_26 = FromAttributeLocalVariable_26.ValueFromField(typeof(global::ZallaRen.Common.Enums.MarkerStyle), null);
                    if (FromAttributeLocalValue_26 != null)
                    {
                        if (!(FromAttributeLocalValue_26 is global::ZallaRen.Common.Enums.MarkerStyle))
                        {
                            FromAttributeLocalValue_26 = __converter.ChangeType(typeof(global::ZallaRen.Common.Enums.MarkerStyle), FromAttributeLocalValue_26);
                        }

                        __store.StoreProperty("ForecastMarkerStyle", FromAttributeLocalValue_26);
                    }
                }
            }

            String FromAttributeLocal_27;
            // Same steps for ForecastMarkerColorSource, converted to Color.
            FromAttributeLocal_27 = __store.GetProperty<global::System.String>("ForecastMarkerColorSource", null /* no converter */);
            if (FromAttributeLocal_27 != null && FromAttributeLocal_27.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_27;
                if (!__variables.TryGetValue(FromAttributeLocal_27, out FromAttributeLocalVariable_27))
                {
                    __store.StoreProperty("ForecastMarkerColorSource", null);
                }
                else
                {
                    object FromAttributeLocalValue_27 = FromAttributeLocalVariable_27.ValueFromField(typeof(global::System.Windows.Media.Color), null);
                    if (FromAttributeLocalValue_27 != null)
                    {
                        if (!(FromAttributeLocalValue_27 is global::System.Windows.Media.Color))
                        {
                            FromAttributeLocalValue_27 = __converter.ChangeType(typeof(global::System.Windows.Media.Color), FromAttributeLocalValue_27);
                        }

                        __store.StoreProperty("ForecastMarkerColor", FromAttributeLocalValue_27);
                    }
                }
            }

            String FromAttributeLocal_28;
            // Same steps for ForecastMarkerSizeSource, converted to double.
            FromAttributeLocal_28 = __store.GetProperty<global::System.String>("ForecastMarkerSizeSource", null /* no converter */);
            if (FromAttributeLocal_28 != null && FromAttributeLocal_28.StartsWith("Variable\\", StringComparison.Ordinal))
            {
                global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable FromAttributeLocalVariable_28;
                if (!__variables.TryGetValue(FromAttributeLocal_28, out FromAttributeLocalVariable_28))
                {
                    __store.StoreProperty("ForecastMarkerSizeSource", null);
                    // Leaves the method at once. Because this is the last block, nothing else is
                    // skipped now, but any block placed after it would not run on this path.
                    return;
                }

                object FromAttributeLocalValue_28 = FromAttributeLocalVariable_28.ValueFromField(typeof(global::System.Double), null);
                if (FromAttributeLocalValue_28 != null)
                {
                    if (!(FromAttributeLocalValue_28 is global::System.Double))
                    {
                        FromAttributeLocalValue_28 = __converter.ChangeType(typeof(global::System.Double), FromAttributeLocalValue_28);
                    }

                    // Stored as ForecastMarkerSize, the last entry this method writes.
                    __store.StoreProperty("ForecastMarkerSize", FromAttributeLocalValue_28);
                }
            }
        }

        /// <summary>
        /// Fills this instance from a property store after the base class has loaded its part. Each
        /// setting takes the first value found among: the stored value, cast or converted; the
        /// default from IPropertyDefault when this instance implements it and reports one; and the
        /// literal attribute default. Nested gradients are built through __factory, and the two
        /// mirrored ones are merged with their color through ApplyLegacy. *Source strings come
        /// last, with null when absent. The method ends by calling DoneSettingPropertiesFromSet
        /// when the instance implements IManuscriptPropertiesState.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // Loads the inherited channel properties before this type's own.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                // Each property gets its own braced block, so its locals stay scoped to that
                // block.
                object LoadAttributeLocal_1; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_2;
                // A null result means nothing is stored under LegendMode, and control moves on to
                // the default checks.
                LoadAttributeLocal_1 = __store.GetPropertyObject("LegendMode");
                if (LoadAttributeLocal_1 != null)
                {
                    // A value already boxed as TextMode is unboxed directly, and anything else
                    // goes through __converter.ChangeType.
                    if (LoadAttributeLocal_1 is global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode LoadAttributeLocalValue_1 = (global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)LoadAttributeLocal_1;
                        this.LegendMode = LoadAttributeLocalValue_1;
                    }
                    else
                    {
                        this.LegendMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(LoadAttributeLocal_1);
                    }
                }
                else if ((LoadAttributeLocal_2 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_2.HasDefaultValue("LegendMode"))
                {
                    // Reached only when nothing is stored and this instance implements
                    // IPropertyDefault with a default for LegendMode.
                    object LoadAttributeLocal_3 = LoadAttributeLocal_2.GetDefaultValue("LegendMode");
                    // For value types, a null default matches neither branch, so LegendMode keeps
                    // its current value. The string blocks below assign null in that case instead.
                    if (LoadAttributeLocal_3 is global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode LoadAttributeLocalValue_2 = (global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode)LoadAttributeLocal_3;
                        this.LegendMode = LoadAttributeLocalValue_2;
                    }
                    else if (LoadAttributeLocal_3 != null)
                    {
                        this.LegendMode = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(LoadAttributeLocal_3);
                    }
                }
                else
                {
                        // Last fallback: the literal attribute default, TextMode.Default.
                        this.LegendMode = global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode.Default;
                }
            }
            {
                object LoadAttributeLocal_4; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_5;
                // Same three-step lookup for InputChannelId, with string as the target type.
                LoadAttributeLocal_4 = __store.GetPropertyObject("InputChannelId");
                if (LoadAttributeLocal_4 != null)
                {
                    if (LoadAttributeLocal_4 is global::System.String)
                    {
                        global::System.String LoadAttributeLocalValue_3 = (global::System.String)LoadAttributeLocal_4;
                        this.InputChannelId = LoadAttributeLocalValue_3;
                    }
                    else
                    {
                        this.InputChannelId = __converter.ChangeType<global::System.String>(LoadAttributeLocal_4);
                    }
                }
                else if ((LoadAttributeLocal_5 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_5.HasDefaultValue("InputChannelId"))
                {
                    object LoadAttributeLocal_6 = LoadAttributeLocal_5.GetDefaultValue("InputChannelId");
                    if (LoadAttributeLocal_6 is global::System.String)
                    {
                        global::System.String LoadAttributeLocalValue_4 = (global::System.String)LoadAttributeLocal_6;
                        this.InputChannelId = LoadAttributeLocalValue_4;
                    }
                    else if (LoadAttributeLocal_6 != null)
                    {
                        this.InputChannelId = __converter.ChangeType<global::System.String>(LoadAttributeLocal_6);
                    }
                    else
                    {
                        // For strings, a null default is applied as null, so InputChannelId can
                        // end up null even though the field starts as "".
                        this.InputChannelId = null;
                    }
                }
                else
                {
                        // With no stored value and no default, the attribute's "" is used.
                        this.InputChannelId = "";
                }
            }
            {
                object LoadAttributeLocal_7; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_8;
                // Same lookup for CustomLegendText, with the same null and "" cases.
                LoadAttributeLocal_7 = __store.GetPropertyObject("CustomLegendText");
                if (LoadAttributeLocal_7 != null)
                {
                    if (LoadAttributeLocal_7 is global::System.String)
                    {
                        global::System.String LoadAttributeLocalValue_5 = (global::System.String)LoadAttributeLocal_7;
                        this.CustomLegendText = LoadAttributeLocalValue_5;
                    }
                    else
                    {
                        this.CustomLegendText = __converter.ChangeType<global::System.String>(LoadAttributeLocal_7);
                    }
                }
                else if ((LoadAttributeLocal_8 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_8.HasDefaultValue("CustomLegendText"))
                {
                    object LoadAttributeLocal_9 = LoadAttributeLocal_8.GetDefaultValue("CustomLegendText");
                    if (LoadAttributeLocal_9 is global::System.String)
                    {
                        global::System.String LoadAttributeLocalValue_6 = (global::System.String)LoadAttributeLocal_9;
                        this.CustomLegendText = LoadAttributeLocalValue_6;
                    }
                    else if (LoadAttributeLocal_9 != null)
                    {
                        this.CustomLegendText = __converter.ChangeType<global::System.String>(LoadAttributeLocal_9);
                    }
                    else
                    {
                        // A null IPropertyDefault default makes CustomLegendText null.
                        this.CustomLegendText = null;
                    }
                }
                else
                {
                        // The attribute default "" applies when nothing else is found.
                        this.CustomLegendText = "";
                }
            }
            {
                object LoadAttributeLocal_10; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_11;
                // Same lookup for GraphStyleSource, converted to the enum when it is stored in
                // another form.
                LoadAttributeLocal_10 = __store.GetPropertyObject("GraphStyleSource");
                if (LoadAttributeLocal_10 != null)
                {
                    if (LoadAttributeLocal_10 is global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource LoadAttributeLocalValue_7 = (global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)LoadAttributeLocal_10;
                        this.GraphStyleSource = LoadAttributeLocalValue_7;
                    }
                    else
                    {
                        this.GraphStyleSource = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(LoadAttributeLocal_10);
                    }
                }
                else if ((LoadAttributeLocal_11 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_11.HasDefaultValue("GraphStyleSource"))
                {
                    object LoadAttributeLocal_12 = LoadAttributeLocal_11.GetDefaultValue("GraphStyleSource");
                    if (LoadAttributeLocal_12 is global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource LoadAttributeLocalValue_8 = (global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource)LoadAttributeLocal_12;
                        this.GraphStyleSource = LoadAttributeLocalValue_8;
                    }
                    else if (LoadAttributeLocal_12 != null)
                    {
                        this.GraphStyleSource = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource>(LoadAttributeLocal_12);
                    }
                }
                else
                {
                        // The last fallback is the enum's zero value, matching the attribute.
                        this.GraphStyleSource = default(global::ZallaRen.AnalyticsProperties.Analyses.GraphStyleSource);
                }
            }
            {
                object LoadAttributeLocal_13; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_14;
                // Same lookup for UseCustomHeight as a bool.
                LoadAttributeLocal_13 = __store.GetPropertyObject("UseCustomHeight");
                if (LoadAttributeLocal_13 != null)
                {
                    if (LoadAttributeLocal_13 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_9 = (global::System.Boolean)LoadAttributeLocal_13;
                        this.UseCustomHeight = LoadAttributeLocalValue_9;
                    }
                    else
                    {
                        this.UseCustomHeight = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_13);
                    }
                }
                else if ((LoadAttributeLocal_14 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_14.HasDefaultValue("UseCustomHeight"))
                {
                    object LoadAttributeLocal_15 = LoadAttributeLocal_14.GetDefaultValue("UseCustomHeight");
                    if (LoadAttributeLocal_15 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_10 = (global::System.Boolean)LoadAttributeLocal_15;
                        this.UseCustomHeight = LoadAttributeLocalValue_10;
                    }
                    else if (LoadAttributeLocal_15 != null)
                    {
                        this.UseCustomHeight = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_15);
                    }
                }
                else
                {
                        // Defaults to false, like every UseCustom* flag.
                        this.UseCustomHeight = false;
                }
            }
            {
                object LoadAttributeLocal_16; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_17;
                // Same lookup for Height as a double.
                LoadAttributeLocal_16 = __store.GetPropertyObject("Height");
                if (LoadAttributeLocal_16 != null)
                {
                    if (LoadAttributeLocal_16 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_11 = (global::System.Double)LoadAttributeLocal_16;
                        this.Height = LoadAttributeLocalValue_11;
                    }
                    else
                    {
                        this.Height = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_16);
                    }
                }
                else if ((LoadAttributeLocal_17 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_17.HasDefaultValue("Height"))
                {
                    object LoadAttributeLocal_18 = LoadAttributeLocal_17.GetDefaultValue("Height");
                    if (LoadAttributeLocal_18 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_12 = (global::System.Double)LoadAttributeLocal_18;
                        this.Height = LoadAttributeLocalValue_12;
                    }
                    else if (LoadAttributeLocal_18 != null)
                    {
                        this.Height = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_18);
                    }
                }
                else
                {
                        // Example: an empty store, on an instance that does not implement
                        // IPropertyDefault, turns the field's initial 0 into 10.
                        this.Height = 10d;
                }
            }
            {
                object LoadAttributeLocal_19; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_20;
                // Same lookup for UseCustomBubbleSize.
                LoadAttributeLocal_19 = __store.GetPropertyObject("UseCustomBubbleSize");
                if (LoadAttributeLocal_19 != null)
                {
                    if (LoadAttributeLocal_19 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_13 = (global::System.Boolean)LoadAttributeLocal_19;
                        this.UseCustomBubbleSize = LoadAttributeLocalValue_13;
                    }
                    else
                    {
                        this.UseCustomBubbleSize = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_19);
                    }
                }
                else if ((LoadAttributeLocal_20 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_20.HasDefaultValue("UseCustomBubbleSize"))
                {
                    object LoadAttributeLocal_21 = LoadAttributeLocal_20.GetDefaultValue("UseCustomBubbleSize");
                    if (LoadAttributeLocal_21 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_14 = (global::System.Boolean)LoadAttributeLocal_21;
                        this.UseCustomBubbleSize = LoadAttributeLocalValue_14;
                    }
                    else if (LoadAttributeLocal_21 != null)
                    {
                        this.UseCustomBubbleSize = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_21);
                    }
                }
                else
                {
                        this.UseCustomBubbleSize = false;
                }
            }
            {
                object LoadAttributeLocal_22; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_23;
                // Same lookup for BubbleSize.
                LoadAttributeLocal_22 = __store.GetPropertyObject("BubbleSize");
                if (LoadAttributeLocal_22 != null)
                {
                    if (LoadAttributeLocal_22 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_15 = (global::System.Double)LoadAttributeLocal_22;
                        this.BubbleSize = LoadAttributeLocalValue_15;
                    }
                    else
                    {
                        this.BubbleSize = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_22);
                    }
                }
                else if ((LoadAttributeLocal_23 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_23.HasDefaultValue("BubbleSize"))
                {
                    object LoadAttributeLocal_24 = LoadAttributeLocal_23.GetDefaultValue("BubbleSize");
                    if (LoadAttributeLocal_24 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_16 = (global::System.Double)LoadAttributeLocal_24;
                        this.BubbleSize = LoadAttributeLocalValue_16;
                    }
                    else if (LoadAttributeLocal_24 != null)
                    {
                        this.BubbleSize = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_24);
                    }
                }
                else
                {
                        // The fallback 50 equals the field initializer, so an empty store leaves
                        // the value where it started.
                        this.BubbleSize = 50d;
                }
            }
            {
                object LoadAttributeLocal_25; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_26;
                // Same lookup for UseCustomOverhang.
                LoadAttributeLocal_25 = __store.GetPropertyObject("UseCustomOverhang");
                if (LoadAttributeLocal_25 != null)
                {
                    if (LoadAttributeLocal_25 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_17 = (global::System.Boolean)LoadAttributeLocal_25;
                        this.UseCustomOverhang = LoadAttributeLocalValue_17;
                    }
                    else
                    {
                        this.UseCustomOverhang = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_25);
                    }
                }
                else if ((LoadAttributeLocal_26 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_26.HasDefaultValue("UseCustomOverhang"))
                {
                    object LoadAttributeLocal_27 = LoadAttributeLocal_26.GetDefaultValue("UseCustomOverhang");
                    if (LoadAttributeLocal_27 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_18 = (global::System.Boolean)LoadAttributeLocal_27;
                        this.UseCustomOverhang = LoadAttributeLocalValue_18;
                    }
                    else if (LoadAttributeLocal_27 != null)
                    {
                        this.UseCustomOverhang = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_27);
                    }
                }
                else
                {
                        this.UseCustomOverhang = false;
                }
            }
            {
                object LoadAttributeLocal_28; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_29;
                // Same lookup for Overhang, with a fallback of 0.
                LoadAttributeLocal_28 = __store.GetPropertyObject("Overhang");
                if (LoadAttributeLocal_28 != null)
                {
                    if (LoadAttributeLocal_28 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_19 = (global::System.Double)LoadAttributeLocal_28;
                        this.Overhang = LoadAttributeLocalValue_19;
                    }
                    else
                    {
                        this.Overhang = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_28);
                    }
                }
                else if ((LoadAttributeLocal_29 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_29.HasDefaultValue("Overhang"))
                {
                    object LoadAttributeLocal_30 = LoadAttributeLocal_29.GetDefaultValue("Overhang");
                    if (LoadAttributeLocal_30 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_20 = (global::System.Double)LoadAttributeLocal_30;
                        this.Overhang = LoadAttributeLocalValue_20;
                    }
                    else if (LoadAttributeLocal_30 != null)
                    {
                        this.Overhang = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_30);
                    }
                }
                else
                {
                        this.Overhang = 0d;
                }
            }
            {
                object LoadAttributeLocal_31; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_32;
                // Same lookup for UseCustomRelativeValue.
                LoadAttributeLocal_31 = __store.GetPropertyObject("UseCustomRelativeValue");
                if (LoadAttributeLocal_31 != null)
                {
                    if (LoadAttributeLocal_31 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_21 = (global::System.Boolean)LoadAttributeLocal_31;
                        this.UseCustomRelativeValue = LoadAttributeLocalValue_21;
                    }
                    else
                    {
                        this.UseCustomRelativeValue = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_31);
                    }
                }
                else if ((LoadAttributeLocal_32 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_32.HasDefaultValue("UseCustomRelativeValue"))
                {
                    object LoadAttributeLocal_33 = LoadAttributeLocal_32.GetDefaultValue("UseCustomRelativeValue");
                    if (LoadAttributeLocal_33 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_22 = (global::System.Boolean)LoadAttributeLocal_33;
                        this.UseCustomRelativeValue = LoadAttributeLocalValue_22;
                    }
                    else if (LoadAttributeLocal_33 != null)
                    {
                        this.UseCustomRelativeValue = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_33);
                    }
                }
                else
                {
                        this.UseCustomRelativeValue = false;
                }
            }
            {
                object LoadAttributeLocal_34; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_35;
                // Same lookup for RelativeValue. The stored value may be NaN, which is also the
                // fallback.
                LoadAttributeLocal_34 = __store.GetPropertyObject("RelativeValue");
                if (LoadAttributeLocal_34 != null)
                {
                    if (LoadAttributeLocal_34 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_23 = (global::System.Double)LoadAttributeLocal_34;
                        this.RelativeValue = LoadAttributeLocalValue_23;
                    }
                    else
                    {
                        this.RelativeValue = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_34);
                    }
                }
                else if ((LoadAttributeLocal_35 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_35.HasDefaultValue("RelativeValue"))
                {
                    object LoadAttributeLocal_36 = LoadAttributeLocal_35.GetDefaultValue("RelativeValue");
                    if (LoadAttributeLocal_36 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_24 = (global::System.Double)LoadAttributeLocal_36;
                        this.RelativeValue = LoadAttributeLocalValue_24;
                    }
                    else if (LoadAttributeLocal_36 != null)
                    {
                        this.RelativeValue = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_36);
                    }
                }
                else
                {
                        // NaN is the last fallback, set through the IsEqualValue setter.
                        this.RelativeValue = Double.NaN;
                }
            }
            {
                object LoadAttributeLocal_37; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_38;
                // Same lookup for UseCustomIncludeNegativeValues.
                LoadAttributeLocal_37 = __store.GetPropertyObject("UseCustomIncludeNegativeValues");
                if (LoadAttributeLocal_37 != null)
                {
                    if (LoadAttributeLocal_37 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_25 = (global::System.Boolean)LoadAttributeLocal_37;
                        this.UseCustomIncludeNegativeValues = LoadAttributeLocalValue_25;
                    }
                    else
                    {
                        this.UseCustomIncludeNegativeValues = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_37);
                    }
                }
                else if ((LoadAttributeLocal_38 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_38.HasDefaultValue("UseCustomIncludeNegativeValues"))
                {
                    object LoadAttributeLocal_39 = LoadAttributeLocal_38.GetDefaultValue("UseCustomIncludeNegativeValues");
                    if (LoadAttributeLocal_39 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_26 = (global::System.Boolean)LoadAttributeLocal_39;
                        this.UseCustomIncludeNegativeValues = LoadAttributeLocalValue_26;
                    }
                    else if (LoadAttributeLocal_39 != null)
                    {
                        this.UseCustomIncludeNegativeValues = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_39);
                    }
                }
                else
                {
                        this.UseCustomIncludeNegativeValues = false;
                }
            }
            {
                object LoadAttributeLocal_40; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_41;
                // Same lookup for IncludeNegativeValues as a bool.
                LoadAttributeLocal_40 = __store.GetPropertyObject("IncludeNegativeValues");
                if (LoadAttributeLocal_40 != null)
                {
                    if (LoadAttributeLocal_40 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_27 = (global::System.Boolean)LoadAttributeLocal_40;
                        this.IncludeNegativeValues = LoadAttributeLocalValue_27;
                    }
                    else
                    {
                        this.IncludeNegativeValues = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_40);
                    }
                }
                else if ((LoadAttributeLocal_41 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_41.HasDefaultValue("IncludeNegativeValues"))
                {
                    object LoadAttributeLocal_42 = LoadAttributeLocal_41.GetDefaultValue("IncludeNegativeValues");
                    if (LoadAttributeLocal_42 is global::System.Boolean)
                    {
                        global::System.Boolean LoadAttributeLocalValue_28 = (global::System.Boolean)LoadAttributeLocal_42;
                        this.IncludeNegativeValues = LoadAttributeLocalValue_28;
                    }
                    else if (LoadAttributeLocal_42 != null)
                    {
                        this.IncludeNegativeValues = __converter.ChangeType<global::System.Boolean>(LoadAttributeLocal_42);
                    }
                }
                else
                {
                        this.IncludeNegativeValues = __converter.ChangeType<global::System.Boolean>((object)Double.NaN);
                }
            }
            {
                object LoadAttributeLocal_43; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_44;
                // Color is loaded here as a plain value. The GradientColor block later reads the
                // store's Color entry again rather than this property.
                LoadAttributeLocal_43 = __store.GetPropertyObject("Color");
                if (LoadAttributeLocal_43 != null)
                {
                    if (LoadAttributeLocal_43 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_29 = (global::System.Windows.Media.Color)LoadAttributeLocal_43;
                        this.Color = LoadAttributeLocalValue_29;
                    }
                    else
                    {
                        // A stored value that is not a Color, such as a name or text form, is
                        // converted through the converter.
                        this.Color = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_43);
                    }
                }
                else if ((LoadAttributeLocal_44 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_44.HasDefaultValue("Color"))
                {
                    object LoadAttributeLocal_45 = LoadAttributeLocal_44.GetDefaultValue("Color");
                    if (LoadAttributeLocal_45 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_30 = (global::System.Windows.Media.Color)LoadAttributeLocal_45;
                        this.Color = LoadAttributeLocalValue_30;
                    }
                    else if (LoadAttributeLocal_45 != null)
                    {
                        this.Color = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_45);
                    }
                }
                else
                {
                    // The literal default is a color name, so the converter turns "DarkRed" into a
                    // Color.
                    this.Color = __converter.ChangeType<global::System.Windows.Media.Color>((object)"DarkRed");
                }
            }
            {
                object LoadAttributeLocal_46; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_47;
                // Same lookup for BorderColor.
                LoadAttributeLocal_46 = __store.GetPropertyObject("BorderColor");
                if (LoadAttributeLocal_46 != null)
                {
                    if (LoadAttributeLocal_46 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_31 = (global::System.Windows.Media.Color)LoadAttributeLocal_46;
                        this.BorderColor = LoadAttributeLocalValue_31;
                    }
                    else
                    {
                        this.BorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_46);
                    }
                }
                else if ((LoadAttributeLocal_47 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_47.HasDefaultValue("BorderColor"))
                {
                    object LoadAttributeLocal_48 = LoadAttributeLocal_47.GetDefaultValue("BorderColor");
                    if (LoadAttributeLocal_48 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_32 = (global::System.Windows.Media.Color)LoadAttributeLocal_48;
                        this.BorderColor = LoadAttributeLocalValue_32;
                    }
                    else if (LoadAttributeLocal_48 != null)
                    {
                        this.BorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_48);
                    }
                }
                else
                {
                    // The fallback converts the name "Black".
                    this.BorderColor = __converter.ChangeType<global::System.Windows.Media.Color>((object)"Black");
                }
            }
            {
                object LoadAttributeLocal_49; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_50;
                // Same lookup for LineWidth, with a fallback of 2.
                LoadAttributeLocal_49 = __store.GetPropertyObject("LineWidth");
                if (LoadAttributeLocal_49 != null)
                {
                    if (LoadAttributeLocal_49 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_33 = (global::System.Double)LoadAttributeLocal_49;
                        this.LineWidth = LoadAttributeLocalValue_33;
                    }
                    else
                    {
                        this.LineWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_49);
                    }
                }
                else if ((LoadAttributeLocal_50 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_50.HasDefaultValue("LineWidth"))
                {
                    object LoadAttributeLocal_51 = LoadAttributeLocal_50.GetDefaultValue("LineWidth");
                    if (LoadAttributeLocal_51 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_34 = (global::System.Double)LoadAttributeLocal_51;
                        this.LineWidth = LoadAttributeLocalValue_34;
                    }
                    else if (LoadAttributeLocal_51 != null)
                    {
                        this.LineWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_51);
                    }
                }
                else
                {
                        this.LineWidth = 2d;
                }
            }
            {
                object LoadAttributeLocal_52; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_53;
                // Same lookup for BorderWidth, with a fallback of 0.
                LoadAttributeLocal_52 = __store.GetPropertyObject("BorderWidth");
                if (LoadAttributeLocal_52 != null)
                {
                    if (LoadAttributeLocal_52 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_35 = (global::System.Double)LoadAttributeLocal_52;
                        this.BorderWidth = LoadAttributeLocalValue_35;
                    }
                    else
                    {
                        this.BorderWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_52);
                    }
                }
                else if ((LoadAttributeLocal_53 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_53.HasDefaultValue("BorderWidth"))
                {
                    object LoadAttributeLocal_54 = LoadAttributeLocal_53.GetDefaultValue("BorderWidth");
                    if (LoadAttributeLocal_54 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_36 = (global::System.Double)LoadAttributeLocal_54;
                        this.BorderWidth = LoadAttributeLocalValue_36;
                    }
                    else if (LoadAttributeLocal_54 != null)
                    {
                        this.BorderWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_54);
                    }
                }
                else
                {
                        this.BorderWidth = 0d;
                }
            }
            {
                object LoadAttributeLocal_55; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_56;
                // Same lookup for LineDashStyle, with the enum's zero value as fallback.
                LoadAttributeLocal_55 = __store.GetPropertyObject("LineDashStyle");
                if (LoadAttributeLocal_55 != null)
                {
                    if (LoadAttributeLocal_55 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle LoadAttributeLocalValue_37 = (global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)LoadAttributeLocal_55;
                        this.LineDashStyle = LoadAttributeLocalValue_37;
                    }
                    else
                    {
                        this.LineDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(LoadAttributeLocal_55);
                    }
                }
                else if ((LoadAttributeLocal_56 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_56.HasDefaultValue("LineDashStyle"))
                {
                    object LoadAttributeLocal_57 = LoadAttributeLocal_56.GetDefaultValue("LineDashStyle");
                    if (LoadAttributeLocal_57 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle LoadAttributeLocalValue_38 = (global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)LoadAttributeLocal_57;
                        this.LineDashStyle = LoadAttributeLocalValue_38;
                    }
                    else if (LoadAttributeLocal_57 != null)
                    {
                        this.LineDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(LoadAttributeLocal_57);
                    }
                }
                else
                {
                        this.LineDashStyle = default(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle);
                }
            }
            {
                object LoadAttributeLocal_58; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_59;
                // Same lookup for MarkerStyle.
                LoadAttributeLocal_58 = __store.GetPropertyObject("MarkerStyle");
                if (LoadAttributeLocal_58 != null)
                {
                    if (LoadAttributeLocal_58 is global::ZallaRen.Common.Enums.MarkerStyle)
                    {
                        global::ZallaRen.Common.Enums.MarkerStyle LoadAttributeLocalValue_39 = (global::ZallaRen.Common.Enums.MarkerStyle)LoadAttributeLocal_58;
                        this.MarkerStyle = LoadAttributeLocalValue_39;
                    }
                    else
                    {
                        this.MarkerStyle = __converter.ChangeType<global::ZallaRen.Common.Enums.MarkerStyle>(LoadAttributeLocal_58);
                    }
                }
                else if ((LoadAttributeLocal_59 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_59.HasDefaultValue("MarkerStyle"))
                {
                    object LoadAttributeLocal_60 = LoadAttributeLocal_59.GetDefaultValue("MarkerStyle");
                    if (LoadAttributeLocal_60 is global::ZallaRen.Common.Enums.MarkerStyle)
                    {
                        global::ZallaRen.Common.Enums.MarkerStyle LoadAttributeLocalValue_40 = (global::ZallaRen.Common.Enums.MarkerStyle)LoadAttributeLocal_60;
                        this.MarkerStyle = LoadAttributeLocalValue_40;
                    }
                    else if (LoadAttributeLocal_60 != null)
                    {
                        this.MarkerStyle = __converter.ChangeType<global::ZallaRen.Common.Enums.MarkerStyle>(LoadAttributeLocal_60);
                    }
                }
                else
                {
                        // The fallback is MarkerStyle.None, as named in the attribute.
                        this.MarkerStyle = global::ZallaRen.Common.Enums.MarkerStyle.None;
                }
            }
            {
                object LoadAttributeLocal_61; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_62;
                // Same lookup for MarkerColor, with "DarkRed" converted as the fallback.
                LoadAttributeLocal_61 = __store.GetPropertyObject("MarkerColor");
                if (LoadAttributeLocal_61 != null)
                {
                    if (LoadAttributeLocal_61 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_41 = (global::System.Windows.Media.Color)LoadAttributeLocal_61;
                        this.MarkerColor = LoadAttributeLocalValue_41;
                    }
                    else
                    {
                        this.MarkerColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_61);
                    }
                }
                else if ((LoadAttributeLocal_62 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_62.HasDefaultValue("MarkerColor"))
                {
                    object LoadAttributeLocal_63 = LoadAttributeLocal_62.GetDefaultValue("MarkerColor");
                    if (LoadAttributeLocal_63 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_42 = (global::System.Windows.Media.Color)LoadAttributeLocal_63;
                        this.MarkerColor = LoadAttributeLocalValue_42;
                    }
                    else if (LoadAttributeLocal_63 != null)
                    {
                        this.MarkerColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_63);
                    }
                }
                else
                {
                    this.MarkerColor = __converter.ChangeType<global::System.Windows.Media.Color>((object)"DarkRed");
                }
            }
            {
                object LoadAttributeLocal_64; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_65;
                // Same lookup for MarkerSize, with a fallback of 8.
                LoadAttributeLocal_64 = __store.GetPropertyObject("MarkerSize");
                if (LoadAttributeLocal_64 != null)
                {
                    if (LoadAttributeLocal_64 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_43 = (global::System.Double)LoadAttributeLocal_64;
                        this.MarkerSize = LoadAttributeLocalValue_43;
                    }
                    else
                    {
                        this.MarkerSize = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_64);
                    }
                }
                else if ((LoadAttributeLocal_65 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_65.HasDefaultValue("MarkerSize"))
                {
                    object LoadAttributeLocal_66 = LoadAttributeLocal_65.GetDefaultValue("MarkerSize");
                    if (LoadAttributeLocal_66 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_44 = (global::System.Double)LoadAttributeLocal_66;
                        this.MarkerSize = LoadAttributeLocalValue_44;
                    }
                    else if (LoadAttributeLocal_66 != null)
                    {
                        this.MarkerSize = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_66);
                    }
                }
                else
                {
                        this.MarkerSize = 8d;
                }
            }
            {
                object LoadAttributeLocal_67; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_68;
                // Same lookup for ForecastColor. As with Color, the forecast gradient block reads
                // the stored entry again on its own.
                LoadAttributeLocal_67 = __store.GetPropertyObject("ForecastColor");
                if (LoadAttributeLocal_67 != null)
                {
                    if (LoadAttributeLocal_67 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_45 = (global::System.Windows.Media.Color)LoadAttributeLocal_67;
                        this.ForecastColor = LoadAttributeLocalValue_45;
                    }
                    else
                    {
                        this.ForecastColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_67);
                    }
                }
                else if ((LoadAttributeLocal_68 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_68.HasDefaultValue("ForecastColor"))
                {
                    object LoadAttributeLocal_69 = LoadAttributeLocal_68.GetDefaultValue("ForecastColor");
                    if (LoadAttributeLocal_69 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_46 = (global::System.Windows.Media.Color)LoadAttributeLocal_69;
                        this.ForecastColor = LoadAttributeLocalValue_46;
                    }
                    else if (LoadAttributeLocal_69 != null)
                    {
                        this.ForecastColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_69);
                    }
                }
                else
                {
                    // "DarkRed" is converted to a Color as the last fallback.
                    this.ForecastColor = __converter.ChangeType<global::System.Windows.Media.Color>((object)"DarkRed");
                }
            }
            {
                object LoadAttributeLocal_70; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_71;
                // Same lookup for ForecastBorderColor, with "Black" as the fallback.
                LoadAttributeLocal_70 = __store.GetPropertyObject("ForecastBorderColor");
                if (LoadAttributeLocal_70 != null)
                {
                    if (LoadAttributeLocal_70 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_47 = (global::System.Windows.Media.Color)LoadAttributeLocal_70;
                        this.ForecastBorderColor = LoadAttributeLocalValue_47;
                    }
                    else
                    {
                        this.ForecastBorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_70);
                    }
                }
                else if ((LoadAttributeLocal_71 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_71.HasDefaultValue("ForecastBorderColor"))
                {
                    object LoadAttributeLocal_72 = LoadAttributeLocal_71.GetDefaultValue("ForecastBorderColor");
                    if (LoadAttributeLocal_72 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_48 = (global::System.Windows.Media.Color)LoadAttributeLocal_72;
                        this.ForecastBorderColor = LoadAttributeLocalValue_48;
                    }
                    else if (LoadAttributeLocal_72 != null)
                    {
                        this.ForecastBorderColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_72);
                    }
                }
                else
                {
                    this.ForecastBorderColor = __converter.ChangeType<global::System.Windows.Media.Color>((object)"Black");
                }
            }
            {
                object LoadAttributeLocal_73; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_74;
                // Same lookup for ForecastLineWidth, with a fallback of 2.
                LoadAttributeLocal_73 = __store.GetPropertyObject("ForecastLineWidth");
                if (LoadAttributeLocal_73 != null)
                {
                    if (LoadAttributeLocal_73 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_49 = (global::System.Double)LoadAttributeLocal_73;
                        this.ForecastLineWidth = LoadAttributeLocalValue_49;
                    }
                    else
                    {
                        this.ForecastLineWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_73);
                    }
                }
                else if ((LoadAttributeLocal_74 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_74.HasDefaultValue("ForecastLineWidth"))
                {
                    object LoadAttributeLocal_75 = LoadAttributeLocal_74.GetDefaultValue("ForecastLineWidth");
                    if (LoadAttributeLocal_75 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_50 = (global::System.Double)LoadAttributeLocal_75;
                        this.ForecastLineWidth = LoadAttributeLocalValue_50;
                    }
                    else if (LoadAttributeLocal_75 != null)
                    {
                        this.ForecastLineWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_75);
                    }
                }
                else
                {
                        this.ForecastLineWidth = 2d;
                }
            }
            {
                object LoadAttributeLocal_76; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_77;
                // Same lookup for ForecastBorderWidth, with a fallback of 0.
                LoadAttributeLocal_76 = __store.GetPropertyObject("ForecastBorderWidth");
                if (LoadAttributeLocal_76 != null)
                {
                    if (LoadAttributeLocal_76 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_51 = (global::System.Double)LoadAttributeLocal_76;
                        this.ForecastBorderWidth = LoadAttributeLocalValue_51;
                    }
                    else
                    {
                        this.ForecastBorderWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_76);
                    }
                }
                else if ((LoadAttributeLocal_77 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_77.HasDefaultValue("ForecastBorderWidth"))
                {
                    object LoadAttributeLocal_78 = LoadAttributeLocal_77.GetDefaultValue("ForecastBorderWidth");
                    if (LoadAttributeLocal_78 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_52 = (global::System.Double)LoadAttributeLocal_78;
                        this.ForecastBorderWidth = LoadAttributeLocalValue_52;
                    }
                    else if (LoadAttributeLocal_78 != null)
                    {
                        this.ForecastBorderWidth = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_78);
                    }
                }
                else
                {
                        this.ForecastBorderWidth = 0d;
                }
            }
            {
                object LoadAttributeLocal_79; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_80;
                // Same lookup for ForecastLineDashStyle.
                LoadAttributeLocal_79 = __store.GetPropertyObject("ForecastLineDashStyle");
                if (LoadAttributeLocal_79 != null)
                {
                    if (LoadAttributeLocal_79 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle LoadAttributeLocalValue_53 = (global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)LoadAttributeLocal_79;
                        this.ForecastLineDashStyle = LoadAttributeLocalValue_53;
                    }
                    else
                    {
                        this.ForecastLineDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(LoadAttributeLocal_79);
                    }
                }
                else if ((LoadAttributeLocal_80 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_80.HasDefaultValue("ForecastLineDashStyle"))
                {
                    object LoadAttributeLocal_81 = LoadAttributeLocal_80.GetDefaultValue("ForecastLineDashStyle");
                    if (LoadAttributeLocal_81 is global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)
                    {
                        global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle LoadAttributeLocalValue_54 = (global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)LoadAttributeLocal_81;
                        this.ForecastLineDashStyle = LoadAttributeLocalValue_54;
                    }
                    else if (LoadAttributeLocal_81 != null)
                    {
                        this.ForecastLineDashStyle = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(LoadAttributeLocal_81);
                    }
                }
                else
                {
                        this.ForecastLineDashStyle = default(global::ZallaRen.AnalyticsProperties.Analyses.LineDashStyle);
                }
            }
            {
                object LoadAttributeLocal_82; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_83;
                // Same lookup for ForecastMarkerStyle, with None as the fallback.
                LoadAttributeLocal_82 = __store.GetPropertyObject("ForecastMarkerStyle");
                if (LoadAttributeLocal_82 != null)
                {
                    if (LoadAttributeLocal_82 is global::ZallaRen.Common.Enums.MarkerStyle)
                    {
                        global::ZallaRen.Common.Enums.MarkerStyle LoadAttributeLocalValue_55 = (global::ZallaRen.Common.Enums.MarkerStyle)LoadAttributeLocal_82;
                        this.ForecastMarkerStyle = LoadAttributeLocalValue_55;
                    }
                    else
                    {
                        this.ForecastMarkerStyle = __converter.ChangeType<global::ZallaRen.Common.Enums.MarkerStyle>(LoadAttributeLocal_82);
                    }
                }
                else if ((LoadAttributeLocal_83 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_83.HasDefaultValue("ForecastMarkerStyle"))
                {
                    object LoadAttributeLocal_84 = LoadAttributeLocal_83.GetDefaultValue("ForecastMarkerStyle");
                    if (LoadAttributeLocal_84 is global::ZallaRen.Common.Enums.MarkerStyle)
                    {
                        global::ZallaRen.Common.Enums.MarkerStyle LoadAttributeLocalValue_56 = (global::ZallaRen.Common.Enums.MarkerStyle)LoadAttributeLocal_84;
                        this.ForecastMarkerStyle = LoadAttributeLocalValue_56;
                    }
                    else if (LoadAttributeLocal_84 != null)
                    {
                        this.ForecastMarkerStyle = __converter.ChangeType<global::ZallaRen.Common.Enums.MarkerStyle>(LoadAttributeLocal_84);
                    }
                }
                else
                {
                        this.ForecastMarkerStyle = global::ZallaRen.Common.Enums.MarkerStyle.None;
                }
            }
            {
                object LoadAttributeLocal_85; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_86;
                // Same lookup for ForecastMarkerColor, with "DarkRed" as the fallback.
                LoadAttributeLocal_85 = __store.GetPropertyObject("ForecastMarkerColor");
                if (LoadAttributeLocal_85 != null)
                {
                    if (LoadAttributeLocal_85 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_57 = (global::System.Windows.Media.Color)LoadAttributeLocal_85;
                        this.ForecastMarkerColor = LoadAttributeLocalValue_57;
                    }
                    else
                    {
                        this.ForecastMarkerColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_85);
                    }
                }
                else if ((LoadAttributeLocal_86 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_86.HasDefaultValue("ForecastMarkerColor"))
                {
                    object LoadAttributeLocal_87 = LoadAttributeLocal_86.GetDefaultValue("ForecastMarkerColor");
                    if (LoadAttributeLocal_87 is global::System.Windows.Media.Color)
                    {
                        global::System.Windows.Media.Color LoadAttributeLocalValue_58 = (global::System.Windows.Media.Color)LoadAttributeLocal_87;
                        this.ForecastMarkerColor = LoadAttributeLocalValue_58;
                    }
                    else if (LoadAttributeLocal_87 != null)
                    {
                        this.ForecastMarkerColor = __converter.ChangeType<global::System.Windows.Media.Color>(LoadAttributeLocal_87);
                    }
                }
                else
                {
                    this.ForecastMarkerColor = __converter.ChangeType<global::System.Windows.Media.Color>((object)"DarkRed");
                }
            }
            {
                object LoadAttributeLocal_88; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_89;
                // Same lookup for ForecastMarkerSize, with a fallback of 8.
                LoadAttributeLocal_88 = __store.GetPropertyObject("ForecastMarkerSize");
                if (LoadAttributeLocal_88 != null)
                {
                    if (LoadAttributeLocal_88 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_59 = (global::System.Double)LoadAttributeLocal_88;
                        this.ForecastMarkerSize = LoadAttributeLocalValue_59;
                    }
                    else
                    {
                        this.ForecastMarkerSize = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_88);
                    }
                }
                else if ((LoadAttributeLocal_89 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_89.HasDefaultValue("ForecastMarkerSize"))
                {
                    object LoadAttributeLocal_90 = LoadAttributeLocal_89.GetDefaultValue("ForecastMarkerSize");
                    if (LoadAttributeLocal_90 is global::System.Double)
                    {
                        global::System.Double LoadAttributeLocalValue_60 = (global::System.Double)LoadAttributeLocal_90;
                        this.ForecastMarkerSize = LoadAttributeLocalValue_60;
                    }
                    else if (LoadAttributeLocal_90 != null)
                    {
                        this.ForecastMarkerSize = __converter.ChangeType<global::System.Double>(LoadAttributeLocal_90);
                    }
                }
                else
                {
                        this.ForecastMarkerSize = 8d;
                }
            }
            {
                // The nested Glyphs entry is expected as an ImmutableSearchTree. Anything else,
                // like a missing entry, comes out as null.
                var LoadNestedAttributeLocal_1 = __store.GetPropertyObject("Glyphs") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                // The type pattern also rules out a null Glyphs, in which case nothing is loaded.
                if (this.Glyphs is GlyphsProperties LoadNestedAttributeLocal_1Var)
                {
                    // Loads into the existing Glyphs instance, using ImmutableSearchTree.Empty
                    // when nothing is stored so the nested load still runs.
                    new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Glyphs", LoadNestedAttributeLocal_1 ?? global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty).LoadRecord(LoadNestedAttributeLocal_1Var, __converter, __factory);
                }
            }
            {
                // GradientColor is either built from a stored subtree or taken from a default, and
                // is then merged with the Color value through ApplyLegacy.
                var LoadNestedAttributeLocal_2 = __store.GetPropertyObject("GradientColor") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadNestedAttributeLocal_2Var = null; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadNestedAttributeLocal_3;
                // No stored subtree, so the value comes from a default instead of the factory.
                if (LoadNestedAttributeLocal_2 == null)
                {
                    // The cast through object lets the IPropertyDefault test compile whatever this
                    // type implements.
                    if ((LoadNestedAttributeLocal_3 = (object)this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadNestedAttributeLocal_3.HasDefaultValue("GradientColor"))
                    {
                        object LoadAttributeLocal_90 = LoadNestedAttributeLocal_3.GetDefaultValue("GradientColor");
                        // A default that is already a GradientColor is used as it is.
                        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadAttributeLocalValue_60 = LoadAttributeLocal_90 as global::ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                        if (LoadAttributeLocalValue_60 != null)
                        {
                            LoadNestedAttributeLocal_2Var = LoadAttributeLocalValue_60;
                        }
                        else if (LoadAttributeLocal_90 != null)
                        {
                            // A default of another type is converted to a GradientColor. A null
                            // default leaves the local null, and the property then keeps its
                            // value.
                            LoadNestedAttributeLocal_2Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(LoadAttributeLocal_90);
                        }
                    }
                    else
                    {
                        // With no default at all, the string "DarkRed" is converted into a
                        // GradientColor.
                        LoadNestedAttributeLocal_2Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>((object)"DarkRed");
                    }
                }
                else
                {
                    // Wraps the stored subtree in an AnalysisChannelProperties named
                    // "GradientColor", which the factory and LoadRecord then read.
                    var LoadRecordLocal_7 = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GradientColor", LoadNestedAttributeLocal_2);
                    // The factory may return null. Then nothing is loaded or merged, and
                    // GradientColor keeps its current value.
                    LoadNestedAttributeLocal_2Var = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", LoadRecordLocal_7);
                    if (LoadNestedAttributeLocal_2Var != null)
                    {
                        // Fills the created gradient from the subtree, passing the converter and
                        // factory down.
                        LoadRecordLocal_7.LoadRecord(LoadNestedAttributeLocal_2Var, __converter, __factory);
                    }
                }
                // The legacy merge runs for any gradient found, whether it came from the store or
                // from a default.
                if (LoadNestedAttributeLocal_2Var != null)
                {
                    // Reads Color from the store again, with the same order as Color itself:
                    // stored value, then IPropertyDefault default, then "DarkRed".
                    object LoadPropertyAttributeDefault_7 = __store.GetPropertyObject("Color"); global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_90;
                    if (LoadPropertyAttributeDefault_7 == null)
                    {
                        if ((LoadAttributeLocal_90 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_90.HasDefaultValue("Color"))
                        {
                            LoadPropertyAttributeDefault_7 = LoadAttributeLocal_90.GetDefaultValue("Color");
                        }
                        else
                            LoadPropertyAttributeDefault_7 = "DarkRed";
                        
                    }
                    // This is false only when an IPropertyDefault default for Color is null, and
                    // then the merge is skipped.
                    if (LoadPropertyAttributeDefault_7 != null)
                    {
                        global::System.Windows.Media.Color LoadPropertyAttributeValue_7;
                        if (LoadPropertyAttributeDefault_7 is global::System.Windows.Media.Color)
                        {
                            LoadPropertyAttributeValue_7 = (global::System.Windows.Media.Color)LoadPropertyAttributeDefault_7;
                        }
                        else
                        {
                            // A non-Color value, such as the "DarkRed" fallback, is converted
                            // before the merge.
                            LoadPropertyAttributeValue_7 = __converter.ChangeType<global::System.Windows.Media.Color>(LoadPropertyAttributeDefault_7);
                        }
                        // ApplyLegacy receives the resolved Color and the gradient, and its result
                        // replaces the gradient that was loaded.
                        LoadNestedAttributeLocal_2Var = global::ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(LoadPropertyAttributeValue_7, LoadNestedAttributeLocal_2Var);
                    }
                }
                // Null only when the factory or a default gave nothing, and then GradientColor
                // keeps its current value.
                if (LoadNestedAttributeLocal_2Var != null)
                {
                    this.GradientColor = LoadNestedAttributeLocal_2Var;
                }
            }
            {
                // Same build for GradientColorTwo, but with no legacy merge, since no color
                // mirrors it.
                var LoadNestedAttributeLocal_4 = __store.GetPropertyObject("GradientColorTwo") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadNestedAttributeLocal_4Var = null; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadNestedAttributeLocal_5;
                if (LoadNestedAttributeLocal_4 == null)
                {
                    if ((LoadNestedAttributeLocal_5 = (object)this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadNestedAttributeLocal_5.HasDefaultValue("GradientColorTwo"))
                    {
                        object LoadAttributeLocal_90 = LoadNestedAttributeLocal_5.GetDefaultValue("GradientColorTwo");
                        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadAttributeLocalValue_60 = LoadAttributeLocal_90 as global::ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                        if (LoadAttributeLocalValue_60 != null)
                        {
                            LoadNestedAttributeLocal_4Var = LoadAttributeLocalValue_60;
                        }
                        else if (LoadAttributeLocal_90 != null)
                        {
                            LoadNestedAttributeLocal_4Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(LoadAttributeLocal_90);
                        }
                    }
                    else
                    {
                        LoadNestedAttributeLocal_4Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>((object)"DarkRed");
                    }
                }
                else
                {
                    var LoadRecordLocal_7 = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GradientColorTwo", LoadNestedAttributeLocal_4);
                    // The factory is asked for the "GradientColorTwo" name, and a null result
                    // leaves the property unchanged.
                    LoadNestedAttributeLocal_4Var = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColorTwo", LoadRecordLocal_7);
                    if (LoadNestedAttributeLocal_4Var != null)
                    {
                        LoadRecordLocal_7.LoadRecord(LoadNestedAttributeLocal_4Var, __converter, __factory);
                    }
                }
                if (LoadNestedAttributeLocal_4Var != null)
                {
                    this.GradientColorTwo = LoadNestedAttributeLocal_4Var;
                }
            }
            {
                // Same build for ForecastGradientColor, merged with ForecastColor through
                // ApplyLegacy.
                var LoadNestedAttributeLocal_6 = __store.GetPropertyObject("ForecastGradientColor") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadNestedAttributeLocal_6Var = null; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadNestedAttributeLocal_7;
                if (LoadNestedAttributeLocal_6 == null)
                {
                    if ((LoadNestedAttributeLocal_7 = (object)this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadNestedAttributeLocal_7.HasDefaultValue("ForecastGradientColor"))
                    {
                        object LoadAttributeLocal_90 = LoadNestedAttributeLocal_7.GetDefaultValue("ForecastGradientColor");
                        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadAttributeLocalValue_60 = LoadAttributeLocal_90 as global::ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                        if (LoadAttributeLocalValue_60 != null)
                        {
                            LoadNestedAttributeLocal_6Var = LoadAttributeLocalValue_60;
                        }
                        else if (LoadAttributeLocal_90 != null)
                        {
                            LoadNestedAttributeLocal_6Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(LoadAttributeLocal_90);
                        }
                    }
                    else
                    {
                        LoadNestedAttributeLocal_6Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>((object)"DarkRed");
                    }
                }
                else
                {
                    var LoadRecordLocal_7 = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("ForecastGradientColor", LoadNestedAttributeLocal_6);
                    LoadNestedAttributeLocal_6Var = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColor", LoadRecordLocal_7);
                    if (LoadNestedAttributeLocal_6Var != null)
                    {
                        LoadRecordLocal_7.LoadRecord(LoadNestedAttributeLocal_6Var, __converter, __factory);
                    }
                }
                if (LoadNestedAttributeLocal_6Var != null)
                {
                    // Reads ForecastColor from the store, falling back to IPropertyDefault and
                    // then to "DarkRed".
                    object LoadPropertyAttributeDefault_7 = __store.GetPropertyObject("ForecastColor"); global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadAttributeLocal_90;
                    if (LoadPropertyAttributeDefault_7 == null)
                    {
                        if ((LoadAttributeLocal_90 = this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadAttributeLocal_90.HasDefaultValue("ForecastColor"))
                        {
                            LoadPropertyAttributeDefault_7 = LoadAttributeLocal_90.GetDefaultValue("ForecastColor");
                        }
                        else
                            LoadPropertyAttributeDefault_7 = "DarkRed";
                        
                    }
                    if (LoadPropertyAttributeDefault_7 != null)
                    {
                        global::System.Windows.Media.Color LoadPropertyAttributeValue_7;
                        if (LoadPropertyAttributeDefault_7 is global::System.Windows.Media.Color)
                        {
                            LoadPropertyAttributeValue_7 = (global::System.Windows.Media.Color)LoadPropertyAttributeDefault_7;
                        }
                        else
                        {
                            LoadPropertyAttributeValue_7 = __converter.ChangeType<global::System.Windows.Media.Color>(LoadPropertyAttributeDefault_7);
                        }
                        // The merged forecast gradient replaces the one that was loaded.
                        LoadNestedAttributeLocal_6Var = global::ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(LoadPropertyAttributeValue_7, LoadNestedAttributeLocal_6Var);
                    }
                }
                if (LoadNestedAttributeLocal_6Var != null)
                {
                    this.ForecastGradientColor = LoadNestedAttributeLocal_6Var;
                }
            }
            {
                // Same build for ForecastGradientColorTwo, with no merge.
                var LoadNestedAttributeLocal_8 = __store.GetPropertyObject("ForecastGradientColorTwo") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadNestedAttributeLocal_8Var = null; global::ZallaRen.AnalyticsProperties.IPropertyDefault LoadNestedAttributeLocal_9;
                if (LoadNestedAttributeLocal_8 == null)
                {
                    if ((LoadNestedAttributeLocal_9 = (object)this as global::ZallaRen.AnalyticsProperties.IPropertyDefault) != null && LoadNestedAttributeLocal_9.HasDefaultValue("ForecastGradientColorTwo"))
                    {
                        object LoadAttributeLocal_90 = LoadNestedAttributeLocal_9.GetDefaultValue("ForecastGradientColorTwo");
                        global::ZallaRen.AnalyticsProperties.Analyses.GradientColor LoadAttributeLocalValue_60 = LoadAttributeLocal_90 as global::ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                        if (LoadAttributeLocalValue_60 != null)
                        {
                            LoadNestedAttributeLocal_8Var = LoadAttributeLocalValue_60;
                        }
                        else if (LoadAttributeLocal_90 != null)
                        {
                            LoadNestedAttributeLocal_8Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(LoadAttributeLocal_90);
                        }
                    }
                    else
                    {
                        LoadNestedAttributeLocal_8Var = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>((object)"DarkRed");
                    }
                }
                else
                {
                    var LoadRecordLocal_7 = new global::ZallaRen.AnalyticsProperties.AnalysisChannelProperties("ForecastGradientColorTwo", LoadNestedAttributeLocal_8);
                    LoadNestedAttributeLocal_8Var = (global::ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColorTwo", LoadRecordLocal_7);
                    if (LoadNestedAttributeLocal_8Var != null)
                    {
                        LoadRecordLocal_7.LoadRecord(LoadNestedAttributeLocal_8Var, __converter, __factory);
                    }
                }
                if (LoadNestedAttributeLocal_8Var != null)
                {
                    this.ForecastGradientColorTwo = LoadNestedAttributeLocal_8Var;
                }
            }
            {
                // The *Source strings load last, with no IPropertyDefault lookup and no attribute
                // default.
                object LoadAttributeLocal_90 = __store.GetPropertyObject("LegendModeSource");
                if (LoadAttributeLocal_90 != null)
                {
                    // A stored string is used as it is, and other stored types are converted to a
                    // string.
                    System.String LoadAttributeLocalValue_60 = LoadAttributeLocal_90 as System.String;
                    if (LoadAttributeLocalValue_60 != null)
                    {
                        this.LegendModeSource = LoadAttributeLocalValue_60;
                    }
                    else
                    {
                        this.LegendModeSource = __converter.ChangeType<System.String>(LoadAttributeLocal_90);
                    }
                }
                else
                {
                        // A missing source becomes null, which ApplyVariablesGenerated reads as
                        // having no variable reference.
                        this.LegendModeSource = null;
                }
            }
            {
                // Same load for InputChannelIdSource.
                object LoadAttributeLocal_60 = __store.GetPropertyObject("InputChannelIdSource");
                if (LoadAttributeLocal_60 != null)
                {
                    System.String LoadAttributeLocalValue_61 = LoadAttributeLocal_60 as System.String;
                    if (LoadAttributeLocalValue_61 != null)
                    {
                        this.InputChannelIdSource = LoadAttributeLocalValue_61;
                    }
                    else
                    {
                        this.InputChannelIdSource = __converter.ChangeType<System.String>(LoadAttributeLocal_60);
                    }
                }
                else
                {
                        this.InputChannelIdSource = null;
                }
            }
            {
                // Same load for CustomLegendTextSource.
                object LoadAttributeLocal_61 = __store.GetPropertyObject("CustomLegendTextSource");
                if (LoadAttributeLocal_61 != null)
                {
                    System.String LoadAttributeLocalValue_62 = LoadAttributeLocal_61 as System.String;
                    if (LoadAttributeLocalValue_62 != null)
                    {
                        this.CustomLegendTextSource = LoadAttributeLocalValue_62;
                    }
                    else
                    {
                        this.CustomLegendTextSource = __converter.ChangeType<System.String>(LoadAttributeLocal_61);
                    }
                }
                else
                {
                        this.CustomLegendTextSource = null;
                }
            }
            {
                // Same load for GraphStyleSourceSource.
                object LoadAttributeLocal_62 = __store.GetPropertyObject("GraphStyleSourceSource");
                if (LoadAttributeLocal_62 != null)
                {
                    System.String LoadAttributeLocalValue_63 = LoadAttributeLocal_62 as System.String;
                    if (LoadAttributeLocalValue_63 != null)
                    {
                        this.GraphStyleSourceSource = LoadAttributeLocalValue_63;
                    }
                    else
                    {
                        this.GraphStyleSourceSource = __converter.ChangeType<System.String>(LoadAttributeLocal_62);
                    }
                }
                else
                {
                        this.GraphStyleSourceSource = null;
                }
            }
            {
                // Same load for HeightSource.
                object LoadAttributeLocal_63 = __store.GetPropertyObject("HeightSource");
                if (LoadAttributeLocal_63 != null)
                {
                    System.String LoadAttributeLocalValue_64 = LoadAttributeLocal_63 as System.String;
                    if (LoadAttributeLocalValue_64 != null)
                    {
                        this.HeightSource = LoadAttributeLocalValue_64;
                    }
                    else
                    {
                        this.HeightSource = __converter.ChangeType<System.String>(LoadAttributeLocal_63);
                    }
                }
                else
                {
                        this.HeightSource = null;
                }
            }
            {
                // Same load for BubbleSizeSource.
                object LoadAttributeLocal_64 = __store.GetPropertyObject("BubbleSizeSource");
                if (LoadAttributeLocal_64 != null)
                {
                    System.String LoadAttributeLocalValue_65 = LoadAttributeLocal_64 as System.String;
                    if (LoadAttributeLocalValue_65 != null)
                    {
                        this.BubbleSizeSource = LoadAttributeLocalValue_65;
                    }
                    else
                    {
                        this.BubbleSizeSource = __converter.ChangeType<System.String>(LoadAttributeLocal_64);
                    }
                }
                else
                {
                        this.BubbleSizeSource = null;
                }
            }
            {
                // Same load for OverhangSource.
                object LoadAttributeLocal_65 = __store.GetPropertyObject("OverhangSource");
                if (LoadAttributeLocal_65 != null)
                {
                    System.String LoadAttributeLocalValue_66 = LoadAttributeLocal_65 as System.String;
                    if (LoadAttributeLocalValue_66 != null)
                    {
                        this.OverhangSource = LoadAttributeLocalValue_66;
                    }
                    else
                    {
                        this.OverhangSource = __converter.ChangeType<System.String>(LoadAttributeLocal_65);
                    }
                }
                else
                {
                        this.OverhangSource = null;
                }
            }
            {
                // Same load for RelativeValueSource.
                object LoadAttributeLocal_66 = __store.GetPropertyObject("RelativeValueSource");
                if (LoadAttributeLocal_66 != null)
                {
                    System.String LoadAttributeLocalValue_67 = LoadAttributeLocal_66 as System.String;
                    if (LoadAttributeLocalValue_67 != null)
                    {
                        this.RelativeValueSource = LoadAttributeLocalValue_67;
                    }
                    else
                    {
                        this.RelativeValueSource = __converter.ChangeType<System.String>(LoadAttributeLocal_66);
                    }
                }
                else
                {
                        this.RelativeValueSource = null;
                }
            }
            {
                // Same load for IncludeNegativeValuesSource.
                object LoadAttributeLocal_67 = __store.GetPropertyObject("IncludeNegativeValuesSource");
                if (LoadAttributeLocal_67 != null)
                {
                    System.String LoadAttributeLocalValue_68 = LoadAttributeLocal_67 as System.String;
                    if (LoadAttributeLocalValue_68 != null)
                    {
                        this.IncludeNegativeValuesSource = LoadAttributeLocalValue_68;
                    }
                    else
                    {
                        this.IncludeNegativeValuesSource = __converter.ChangeType<System.String>(LoadAttributeLocal_67);
                    }
                }
                else
                {
                        this.IncludeNegativeValuesSource = null;
                }
            }
            {
                // Same load for BorderColorSource.
                object LoadAttributeLocal_68 = __store.GetPropertyObject("BorderColorSource");
                if (LoadAttributeLocal_68 != null)
                {
                    System.String LoadAttributeLocalValue_69 = LoadAttributeLocal_68 as System.String;
                    if (LoadAttributeLocalValue_69 != null)
                    {
                        this.BorderColorSource = LoadAttributeLocalValue_69;
                    }
                    else
                    {
                        this.BorderColorSource = __converter.ChangeType<System.String>(LoadAttributeLocal_68);
                    }
                }
                else
                {
                        this.BorderColorSource = null;
                }
            }
            {
                // Same load for LineWidthSource.
                object LoadAttributeLocal_69 = __store.GetPropertyObject("LineWidthSource");
                if (LoadAttributeLocal_69 != null)
                {
                    System.String LoadAttributeLocalValue_70 = LoadAttributeLocal_69 as System.String;
                    if (LoadAttributeLocalValue_70 != null)
                    {
                        this.LineWidthSource = LoadAttributeLocalValue_70;
                    }
                    else
                    {
                        this.LineWidthSource = __converter.ChangeType<System.String>(LoadAttributeLocal_69);
                    }
                }
                else
                {
                        this.LineWidthSource = null;
                }
            }
            {
                // Same load for BorderWidthSource.
                object LoadAttributeLocal_70 = __store.GetPropertyObject("BorderWidthSource");
                if (LoadAttributeLocal_70 != null)
                {
                    System.String LoadAttributeLocalValue_71 = LoadAttributeLocal_70 as System.String;
                    if (LoadAttributeLocalValue_71 != null)
                    {
                        this.BorderWidthSource = LoadAttributeLocalValue_71;
                    }
                    else
                    {
                        this.BorderWidthSource = __converter.ChangeType<System.String>(LoadAttributeLocal_70);
                    }
                }
                else
                {
                        this.BorderWidthSource = null;
                }
            }
            {
                // Same load for LineDashStyleSource.
                object LoadAttributeLocal_71 = __store.GetPropertyObject("LineDashStyleSource");
                if (LoadAttributeLocal_71 != null)
                {
                    System.String LoadAttributeLocalValue_72 = LoadAttributeLocal_71 as System.String;
                    if (LoadAttributeLocalValue_72 != null)
                    {
                        this.LineDashStyleSource = LoadAttributeLocalValue_72;
                    }
                    else
                    {
                        this.LineDashStyleSource = __converter.ChangeType<System.String>(LoadAttributeLocal_71);
                    }
                }
                else
                {
                        this.LineDashStyleSource = null;
                }
            }
            {
                // Same load for MarkerStyleSource.
                object LoadAttributeLocal_72 = __store.GetPropertyObject("MarkerStyleSource");
                if (LoadAttributeLocal_72 != null)
                {
                    System.String LoadAttributeLocalValue_73 = LoadAttributeLocal_72 as System.String;
                    if (LoadAttributeLocalValue_73 != null)
                    {
                        this.MarkerStyleSource = LoadAttributeLocalValue_73;
                    }
                    else
                    {
                        this.MarkerStyleSource = __converter.ChangeType<System.String>(LoadAttributeLocal_72);
                    }
                }
                else
                {
                        this.MarkerStyleSource = null;
                }
            }
            {
                // Same load for MarkerColorSource.
                object LoadAttributeLocal_73 = __store.GetPropertyObject("MarkerColorSource");
                if (LoadAttributeLocal_73 != null)
                {
                    System.String LoadAttributeLocalValue_74 = LoadAttributeLocal_73 as System.String;
                    if (LoadAttributeLocalValue_74 != null)
                    {
                        this.MarkerColorSource = LoadAttributeLocalValue_74;
                    }
                    else
                    {
                        this.MarkerColorSource = __converter.ChangeType<System.String>(LoadAttributeLocal_73);
                    }
                }
                else
                {
                        this.MarkerColorSource = null;
                }
            }
            {
                // Same load for MarkerSizeSource.
                object LoadAttributeLocal_74 = __store.GetPropertyObject("MarkerSizeSource");
                if (LoadAttributeLocal_74 != null)
                {
                    System.String LoadAttributeLocalValue_75 = LoadAttributeLocal_74 as System.String;
                    if (LoadAttributeLocalValue_75 != null)
                    {
                        this.MarkerSizeSource = LoadAttributeLocalValue_75;
                    }
                    else
                    {
                        this.MarkerSizeSource = __converter.ChangeType<System.String>(LoadAttributeLocal_74);
                    }
                }
                else
                {
                        this.MarkerSizeSource = null;
                }
            }
            {
                // Same load for ForecastBorderColorSource.
                object LoadAttributeLocal_75 = __store.GetPropertyObject("ForecastBorderColorSource");
                if (LoadAttributeLocal_75 != null)
                {
                    System.String LoadAttributeLocalValue_76 = LoadAttributeLocal_75 as System.String;
                    if (LoadAttributeLocalValue_76 != null)
                    {
                        this.ForecastBorderColorSource = LoadAttributeLocalValue_76;
                    }
                    else
                    {
                        this.ForecastBorderColorSource = __converter.ChangeType<System.String>(LoadAttributeLocal_75);
                    }
                }
                else
                {
                        this.ForecastBorderColorSource = null;
                }
            }
            {
                // Same load for ForecastLineWidthSource.
                object LoadAttributeLocal_76 = __store.GetPropertyObject("ForecastLineWidthSource");
                if (LoadAttributeLocal_76 != null)
                {
                    System.String LoadAttributeLocalValue_77 = LoadAttributeLocal_76 as System.String;
                    if (LoadAttributeLocalValue_77 != null)
                    {
                        this.ForecastLineWidthSource = LoadAttributeLocalValue_77;
                    }
                    else
                    {
                        this.ForecastLineWidthSource = __converter.ChangeType<System.String>(LoadAttributeLocal_76);
                    }
                }
                else
                {
                        this.ForecastLineWidthSource = null;
                }
            }
            {
                // Same load for ForecastBorderWidthSource.
                object LoadAttributeLocal_77 = __store.GetPropertyObject("ForecastBorderWidthSource");
                if (LoadAttributeLocal_77 != null)
                {
                    System.String LoadAttributeLocalValue_78 = LoadAttributeLocal_77 as System.String;
                    if (LoadAttributeLocalValue_78 != null)
                    {
                        this.ForecastBorderWidthSource = LoadAttributeLocalValue_78;
                    }
                    else
                    {
                        this.ForecastBorderWidthSource = __converter.ChangeType<System.String>(LoadAttributeLocal_77);
                    }
                }
                else
                {
                        this.ForecastBorderWidthSource = null;
                }
            }
            {
                // Same load for ForecastLineDashStyleSource.
                object LoadAttributeLocal_78 = __store.GetPropertyObject("ForecastLineDashStyleSource");
                if (LoadAttributeLocal_78 != null)
                {
                    System.String LoadAttributeLocalValue_79 = LoadAttributeLocal_78 as System.String;
                    if (LoadAttributeLocalValue_79 != null)
                    {
                        this.ForecastLineDashStyleSource = LoadAttributeLocalValue_79;
                    }
                    else
                    {
                        this.ForecastLineDashStyleSource = __converter.ChangeType<System.String>(LoadAttributeLocal_78);
                    }
                }
                else
                {
                        this.ForecastLineDashStyleSource = null;
                }
            }
            {
                // Same load for ForecastMarkerStyleSource.
                object LoadAttributeLocal_79 = __store.GetPropertyObject("ForecastMarkerStyleSource");
                if (LoadAttributeLocal_79 != null)
                {
                    System.String LoadAttributeLocalValue_80 = LoadAttributeLocal_79 as System.String;
                    if (LoadAttributeLocalValue_80 != null)
                    {
                        this.ForecastMarkerStyleSource = LoadAttributeLocalValue_80;
                    }
                    else
                    {
                        this.ForecastMarkerStyleSource = __converter.ChangeType<System.String>(LoadAttributeLocal_79);
                    }
                }
                else
                {
                        this.ForecastMarkerStyleSource = null;
                }
            }
            {
                // Same load for ForecastMarkerColorSource.
                object LoadAttributeLocal_80 = __store.GetPropertyObject("ForecastMarkerColorSource");
                if (LoadAttributeLocal_80 != null)
                {
                    System.String LoadAttributeLocalValue_81 = LoadAttributeLocal_80 as System.String;
                    if (LoadAttributeLocalValue_81 != null)
                    {
                        this.ForecastMarkerColorSource = LoadAttributeLocalValue_81;
                    }
                    else
                    {
                        this.ForecastMarkerColorSource = __converter.ChangeType<System.String>(LoadAttributeLocal_80);
                    }
                }
                else
                {
                        this.ForecastMarkerColorSource = null;
                }
            }
            {
                // Same load for ForecastMarkerSizeSource.
                object LoadAttributeLocal_81 = __store.GetPropertyObject("ForecastMarkerSizeSource");
                if (LoadAttributeLocal_81 != null)
                {
                    System.String LoadAttributeLocalValue_82 = LoadAttributeLocal_81 as System.String;
                    if (LoadAttributeLocalValue_82 != null)
                    {
                        this.ForecastMarkerSizeSource = LoadAttributeLocalValue_82;
                    }
                    else
                    {
                        this.ForecastMarkerSizeSource = __converter.ChangeType<System.String>(LoadAttributeLocal_81);
                    }
                }
                else
                {
                        this.ForecastMarkerSizeSource = null;
                }
            }
            {
                // The four gradient sources come after all the other sources, in the same
                // null-or-string pattern.
                object LoadAttributeLocal_82 = __store.GetPropertyObject("GradientColorSource");
                if (LoadAttributeLocal_82 != null)
                {
                    System.String LoadAttributeLocalValue_83 = LoadAttributeLocal_82 as System.String;
                    if (LoadAttributeLocalValue_83 != null)
                    {
                        this.GradientColorSource = LoadAttributeLocalValue_83;
                    }
                    else
                    {
                        this.GradientColorSource = __converter.ChangeType<System.String>(LoadAttributeLocal_82);
                    }
                }
                else
                {
                        this.GradientColorSource = null;
                }
            }
            {
                // Same load for GradientColorTwoSource.
                object LoadAttributeLocal_83 = __store.GetPropertyObject("GradientColorTwoSource");
                if (LoadAttributeLocal_83 != null)
                {
                    System.String LoadAttributeLocalValue_84 = LoadAttributeLocal_83 as System.String;
                    if (LoadAttributeLocalValue_84 != null)
                    {
                        this.GradientColorTwoSource = LoadAttributeLocalValue_84;
                    }
                    else
                    {
                        this.GradientColorTwoSource = __converter.ChangeType<System.String>(LoadAttributeLocal_83);
                    }
                }
                else
                {
                        this.GradientColorTwoSource = null;
                }
            }
            {
                // Same load for ForecastGradientColorSource.
                object LoadAttributeLocal_84 = __store.GetPropertyObject("ForecastGradientColorSource");
                if (LoadAttributeLocal_84 != null)
                {
                    System.String LoadAttributeLocalValue_85 = LoadAttributeLocal_84 as System.String;
                    if (LoadAttributeLocalValue_85 != null)
                    {
                        this.ForecastGradientColorSource = LoadAttributeLocalValue_85;
                    }
                    else
                    {
                        this.ForecastGradientColorSource = __converter.ChangeType<System.String>(LoadAttributeLocal_84);
                    }
                }
                else
                {
                        this.ForecastGradientColorSource = null;
                }
            }
            {
                // Same load for ForecastGradientColorTwoSource, the last value set before the
                // closing DoneSettingPropertiesFromSet call.
                object LoadAttributeLocal_85 = __store.GetPropertyObject("ForecastGradientColorTwoSource");
                if (LoadAttributeLocal_85 != null)
                {
                    System.String LoadAttributeLocalValue_86 = LoadAttributeLocal_85 as System.String;
                    if (LoadAttributeLocalValue_86 != null)
                    {
                        this.ForecastGradientColorTwoSource = LoadAttributeLocalValue_86;
                    }
                    else
                    {
                        this.ForecastGradientColorTwoSource = __converter.ChangeType<System.String>(LoadAttributeLocal_85);
                    }
                }
                else
                {
                        this.ForecastGradientColorTwoSource = null;
                }
            }
            (this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}

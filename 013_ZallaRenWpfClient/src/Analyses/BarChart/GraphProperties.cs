/*
 * Holds the settings of one graph: persisted style and behaviour values, a string source for most
 * of them that names the property it targets, and presentation-only values such as the series
 * data, error state and resolved Actual style. Most setters pass the backing field and new value
 * to UpdateProperty. The text setters instead compare, assign and call OnPropertyChanged by hand,
 * so the three computed *WithSuffix properties are announced whenever an input they read changes.
 * Those computed properties store nothing and rebuild their text from HasInputError, ErrorText,
 * LegendSuffix and one base text on every read. The style block appears twice, once plain and once
 * with a Forecast prefix, and the Actual* properties repeat both sets without this class ever
 * copying values between them.
 */
using ZallaRen.Common.Entities;
namespace ZallaRen.WpfClient.Analyses.BarChart;

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using System;
using Utilities;

/// <summary>
/// Properties tagged ManuscriptProperty or ManuscriptNestedProperty carry their label, default and
/// flags in the attribute, while PresentationProperty ones carry no default. The class implements
/// IGraphTemplate, the same type as its Template property, so one instance can be assigned as
/// another instance's Template.
/// </summary>
[ManuscriptGenerator]
public class GraphProperties : OrderedChannelPropertiesBase, IGraphTemplate, ISeriesProperties
{
    /// <summary>
    /// Backs InputChannelId; it stays null until the setter runs, since no initializer gives it a
    /// value.
    /// </summary>
    private string m_inputChannelId;
    /// <summary>
    /// Starts as an empty string, matching the "" default declared on CustomLegendText.
    /// </summary>
    private string m_customLegendText = string.Empty;
    private Series m_series;
    /// <summary>
    /// Error state read by all three *WithSuffix getters: while this is true they show m_errorText
    /// in place of their usual text.
    /// </summary>
    private bool m_hasInputError;
    private string m_errorText;
    private bool m_hasForecast;
    /// <summary>
    /// Legend text and suffix are kept apart and only joined on read by LegendTextWithSuffix, so
    /// changing one never overwrites the other.
    /// </summary>
    private string m_legendText;
    private string m_legendSuffix;
    private TextMode m_legendMode;
    private IExpressionContext m_expressionContext;
    private GraphStyleSource m_graphStyleSource;
    /// <summary>
    /// Resolved "actual" style for regular data, kept apart from the authored style fields further
    /// down. The gradient entries start as GradientColor built from the default Color value, so
    /// they are never null before the first assignment.
    /// </summary>
    private System.Windows.Media.Color m_actualColor;
    private GradientColor m_actualGradientColor = new(default);
    private GradientColor m_actualGradientColorTwo = new(default);
    private System.Windows.Media.Color m_actualBorderColor;
    private double m_actualLineWidth;
    private double m_actualBorderWidth;
    private LineDashStyle m_actualLineDashStyle;
    private double m_actualMarkerSize;
    private System.Windows.Media.Color m_actualMarkerColor;
    private MarkerStyle m_actualMarkerStyle;
    /// <summary>
    /// Forecast counterparts of the actual style fields above, with the same initial values field
    /// for field.
    /// </summary>
    private System.Windows.Media.Color m_actualForecastColor;
    private GradientColor m_actualForecastGradientColor = new(default);
    private GradientColor m_actualForecastGradientColorTwo = new(default);
    private System.Windows.Media.Color m_actualForecastBorderColor;
    private double m_actualForecastLineWidth;
    private double m_actualForecastBorderWidth;
    private LineDashStyle m_actualForecastLineDashStyle;
    private double m_actualForecastMarkerSize;
    private System.Windows.Media.Color m_actualForecastMarkerColor;
    private MarkerStyle m_actualForecastMarkerStyle;

    // Style properties
    private System.Windows.Media.Color m_color;
    /// <summary>
    /// The authored gradient colours start as DarkRed, matching the "DarkRed" default in their
    /// attributes, while plain Color fields start at the default Color value until set.
    /// </summary>
    private GradientColor m_gradientColor = new(System.Windows.Media.Colors.DarkRed);
    private GradientColor m_gradientColorTwo = new(System.Windows.Media.Colors.DarkRed);
    private System.Windows.Media.Color m_borderColor;
    private double m_lineWidth;
    private double m_borderWidth;
    private LineDashStyle m_lineDashStyle;
    private MarkerStyle m_markerStyle;
    private System.Windows.Media.Color m_markerColor;
    private double m_markerSize;
    /// <summary>
    /// Forecast copy of the authored style fields, initialised the same way as the regular set
    /// above.
    /// </summary>
    private System.Windows.Media.Color m_forecastColor;
    private GradientColor m_forecastGradientColor = new(System.Windows.Media.Colors.DarkRed);
    private GradientColor m_forecastGradientColorTwo = new(System.Windows.Media.Colors.DarkRed);
    private System.Windows.Media.Color m_forecastBorderColor;
    private double m_forecastLineWidth;
    private double m_forecastBorderWidth;
    private LineDashStyle m_forecastLineDashStyle;
    private double m_forecastMarkerSize;
    private System.Windows.Media.Color m_forecastMarkerColor;
    private MarkerStyle m_forecastMarkerStyle;

    /// <summary>
    /// Paired with m_useCustomHeight; the same value-plus-flag pattern repeats for bubble size,
    /// overhang, relative value and negative-value inclusion below.
    /// </summary>
    private double m_height;
    private bool m_useCustomHeight;

    // Style independent properties
    private string m_fullDescription;
    private bool m_useCustomOverhang;
    private double m_overhang;
    private string m_toolTipText;
    private bool m_useCustomRelativeValue;
    private bool m_useCustomIncludeNegativeValues;
    /// <summary>
    /// Starts at NaN rather than 0, matching the NaN default on RelativeValue.
    /// </summary>
    private double m_relativeValue = double.NaN;
    private bool m_includeNegativeValues;
    /// <summary>
    /// Starts at 50.0, matching the 50.0 default declared on BubbleSize.
    /// </summary>
    private double m_bubbleSize = 50.0;
    private bool m_useCustomBubbleSize;
    private IGraphTemplate m_template;
    /// <summary>
    /// One string per source property below. Each stays null until set and is tied to the property
    /// named in its VariableTargets attribute.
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
    /// Initializes a new instance of the <see cref="GraphProperties" /> class.
    /// </summary>
    public GraphProperties()
    {
        // Glyphs has only a protected setter, so this is the one place the class gives it a value.
        // That keeps it non-null from construction onwards.
        this.Glyphs = new GlyphsProperties();
    }

    #region IPropertyChanged

    /// <summary>
    /// Series data held only for presentation; no persisted default is declared for it.
    /// </summary>
    [PresentationProperty]
    public Series Series
    {
        get
        {
            return this.m_series;
        }

        set
        {
            this.UpdateProperty(ref this.m_series, value);
        }
    }

    /// <summary>
    /// Unlike the UpdateProperty setters, this one also announces the three *WithSuffix properties,
    /// because each of their getters chooses between ErrorText and its normal text based on this
    /// flag.
    /// </summary>
    [PresentationProperty]
    public bool HasInputError
    {
        get
        {
            return this.m_hasInputError;
        }

        set
        {
            // Comparing first means assigning the current value again raises no notifications at
            // all.
            if (this.m_hasInputError != value)
            {
                this.m_hasInputError = value;
                this.OnPropertyChanged(nameof(this.HasInputError));
                // Without these three calls, anything showing the suffixed texts would keep the
                // old text after an error is set or cleared, since those properties have no
                // setters of their own to announce a change.
                this.OnPropertyChanged(nameof(this.LegendTextWithSuffix));
                this.OnPropertyChanged(nameof(this.FullDescriptionWithSuffix));
                this.OnPropertyChanged(nameof(this.ToolTipTextWithSuffix));
            }
        }
    }

    /// <summary>
    /// Presentation-only flag; nothing in this class reads it.
    /// </summary>
    [PresentationProperty]
    public bool HasForecast
    {
        get
        {
            return this.m_hasForecast;
        }

        set
        {
            this.UpdateProperty(ref this.m_hasForecast, value);
        }
    }

    /// <summary>
    /// ErrorText feeds all three *WithSuffix getters while HasInputError is true, so a change
    /// announces each of them. Without those calls a new error message would not reach the
    /// displayed texts.
    /// </summary>
    [PresentationProperty]
    public string ErrorText
    {
        get
        {
            return this.m_errorText;
        }

        set
        {
            if (this.m_errorText != value)
            {
                this.m_errorText = value;
                this.OnPropertyChanged(nameof(this.ErrorText));
                this.OnPropertyChanged(nameof(this.LegendTextWithSuffix));
                this.OnPropertyChanged(nameof(this.FullDescriptionWithSuffix));
                this.OnPropertyChanged(nameof(this.ToolTipTextWithSuffix));
            }
        }
    }

    #endregion

    #region ITextOutputProperties

    /// <summary>
    /// Persisted with TextMode.Default as its declared default; LegendModeSource names this
    /// property as its target.
    /// </summary>
    [ManuscriptProperty("Legend mode", Default = TextMode.Default)]
    public TextMode LegendMode
    {
        get
        {
            return this.m_legendMode;
        }

        set
        {
            this.UpdateProperty(ref this.m_legendMode, value);
        }
    }

    /// <summary>
    /// Only LegendTextWithSuffix reads LegendText, so that is the only computed property announced
    /// here. FullDescription and ToolTipText follow the same one-to-one pattern.
    /// </summary>
    [PresentationProperty]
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
                this.OnPropertyChanged(nameof(this.LegendText));
                this.OnPropertyChanged(nameof(this.LegendTextWithSuffix));
            }
        }
    }

    /// <summary>
    /// ToolTipTextWithSuffix is the only computed property that reads this text, so it is the only
    /// extra name announced.
    /// </summary>
    [PresentationProperty]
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
                this.OnPropertyChanged(nameof(this.ToolTipText));
                this.OnPropertyChanged(nameof(this.ToolTipTextWithSuffix));
            }
        }
    }

    /// <summary>
    /// Read only by FullDescriptionWithSuffix, so that is the single dependent announced besides
    /// the property itself.
    /// </summary>
    [PresentationProperty]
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
                this.OnPropertyChanged(nameof(this.FullDescription));
                this.OnPropertyChanged(nameof(this.FullDescriptionWithSuffix));
            }
        }
    }

    /// <summary>
    /// All three *WithSuffix getters append this suffix, so a change announces every one of them.
    /// </summary>
    [PresentationProperty]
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

                this.OnPropertyChanged(nameof(this.LegendSuffix));
                this.OnPropertyChanged(nameof(this.LegendTextWithSuffix));
                this.OnPropertyChanged(nameof(this.FullDescriptionWithSuffix));
                this.OnPropertyChanged(nameof(this.ToolTipTextWithSuffix));
            }
        }
    }

    /// <summary>
    /// Computed on each read from the error state, LegendText and LegendSuffix, with no backing
    /// field. Example: LegendText "Sales" and suffix " (est)" give "Sales (est)". With
    /// HasInputError true and ErrorText "No data", the result is "No data (est)".
    /// </summary>
    public string LegendTextWithSuffix
    {
        get
        {
            var text = this.HasInputError ? this.ErrorText : this.LegendText;
            var suffix = this.LegendSuffix;

            // When the base text is null, empty or whitespace, the suffix is shown alone, without
            // the leading spaces and commas that would otherwise separate it from the text.
            // Example: text "" and suffix ", forecast" give "forecast".
            if (string.IsNullOrWhiteSpace(text) && suffix != null)
            {
                return suffix.TrimStart(' ', ',');
            }

            // C# string concatenation treats null as empty, so a null text with a null suffix
            // returns "" rather than null. A whitespace text with a null suffix is returned
            // unchanged, because the branch above needs a non-null suffix.
            return text + suffix;
        }
    }

    /// <summary>
    /// Same rules as LegendTextWithSuffix, but the non-error text comes from FullDescription.
    /// Example: FullDescription "Revenue by month" and suffix ", forecast" give "Revenue by month,
    /// forecast".
    /// </summary>
    public string FullDescriptionWithSuffix
    {
        get
        {
            var text = this.HasInputError ? this.ErrorText : this.FullDescription;
            var suffix = this.LegendSuffix;

            if (string.IsNullOrWhiteSpace(text) && suffix != null)
            {
                return suffix.TrimStart(' ', ',');
            }

            return text + suffix;
        }
    }

    /// <summary>
    /// Same rules again, using ToolTipText as the non-error text. With HasInputError true, the
    /// legend, description and tooltip all show the same ErrorText plus suffix.
    /// </summary>
    public string ToolTipTextWithSuffix
    {
        get
        {
            var text = this.HasInputError ? this.ErrorText : this.ToolTipText;
            var suffix = this.LegendSuffix;

            if (string.IsNullOrWhiteSpace(text) && suffix != null)
            {
                return suffix.TrimStart(' ', ',');
            }

            return text + suffix;
        }
    }

    #endregion

    #region ITemplateable

    /// <summary>
    /// Persisted with "" as its declared default; InputChannelIdSource names this property as its
    /// target.
    /// </summary>
    [ManuscriptProperty("Input channel id", Default = "")]
    public string InputChannelId
    {
        get
        {
            return this.m_inputChannelId;
        }

        set
        {
            this.UpdateProperty(ref this.m_inputChannelId, value);
        }
    }

    /// <summary>
    /// Nested persisted settings. The object is created in the constructor rather than inline.
    /// </summary>
    [ManuscriptNestedProperty]
    public GlyphsProperties Glyphs
    {
        get;

        // Protected, so only this class or a derived class can replace the GlyphsProperties
        // instance. Outside callers can change its contents but not swap it.
        protected set;
    }

    /// <summary>
    /// Persisted custom legend text; the field starts as "", matching the declared default.
    /// </summary>
    [ManuscriptProperty("Custom legend text", Default = "")]
    public string CustomLegendText
    {
        get
        {
            return this.m_customLegendText;
        }

        set
        {
            this.UpdateProperty(ref this.m_customLegendText, value);
        }
    }

    /// <summary>
    /// Presentation-only context object passed through UpdateProperty; this class never reads it.
    /// </summary>
    [PresentationProperty]
    public IExpressionContext ExpressionContext
    {
        get
        {
            return this.m_expressionContext;
        }

        set
        {
            this.UpdateProperty(ref this.m_expressionContext, value);
        }
    }

    /// <summary>
    /// Declared default is GraphStyleSource.GraphStyle; the setting can itself be targeted by
    /// GraphStyleSourceSource.
    /// </summary>
    [ManuscriptProperty("Graph style source", Default = GraphStyleSource.GraphStyle)]
    public GraphStyleSource GraphStyleSource
    {
        get
        {
            return this.m_graphStyleSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_graphStyleSource, value);
        }
    }

    #endregion

    #region Custom channels

    /// <summary>
    /// IsPinning flag for Height: the two are declared as a pair, and the same flag-then-value
    /// pairing repeats for bubble size, overhang, relative value and negative values.
    /// </summary>
    [ManuscriptProperty("Use custom height", Default = false, IsPinning = true)]
    public bool UseCustomHeight
    {
        get
        {
            return this.m_useCustomHeight;
        }

        set
        {
            this.UpdateProperty(ref this.m_useCustomHeight, value);
        }
    }

    /// <summary>
    /// Declared default is 10.0, but m_height has no initializer and starts at 0 until something
    /// assigns it.
    /// </summary>
    [ManuscriptProperty("Graph height", Default = 10.0)]
    public double Height
    {
        get
        {
            return this.m_height;
        }

        set
        {
            this.UpdateProperty(ref this.m_height, value);
        }
    }

    /// <summary>
    /// Pinning flag paired with BubbleSize below.
    /// </summary>
    [ManuscriptProperty("Use custom bubble size", Default = false, IsPinning = true)]
    public bool UseCustomBubbleSize
    {
        get
        {
            return this.m_useCustomBubbleSize;
        }

        set
        {
            this.UpdateProperty(ref this.m_useCustomBubbleSize, value);
        }
    }

    /// <summary>
    /// Declared default 50.0, matching the field initializer, so a new instance already holds the
    /// default.
    /// </summary>
    [ManuscriptProperty("Bubble size", Default = 50.0)]
    public double BubbleSize
    {
        get
        {
            return this.m_bubbleSize;
        }

        set
        {
            this.UpdateProperty(ref this.m_bubbleSize, value);
        }
    }

    /// <summary>
    /// Pinning flag paired with Overhang below.
    /// </summary>
    [ManuscriptProperty("Use custom overhang", Default = false, IsPinning = true)]
    public bool UseCustomOverhang
    {
        get
        {
            return this.m_useCustomOverhang;
        }

        set
        {
            this.UpdateProperty(ref this.m_useCustomOverhang, value);
        }
    }

    /// <summary>
    /// Declared default 0.0, which is also the field's initial value.
    /// </summary>
    [ManuscriptProperty("Graph overhang", Default = 0.0)]
    public double Overhang
    {
        get
        {
            return this.m_overhang;
        }

        set
        {
            this.UpdateProperty(ref this.m_overhang, value);
        }
    }

    /// <summary>
    /// Pinning flag paired with RelativeValue below.
    /// </summary>
    [ManuscriptProperty("Use custom relative value", Default = false, IsPinning = true)]
    public bool UseCustomRelativeValue
    {
        get
        {
            return this.m_useCustomRelativeValue;
        }

        set
        {
            this.UpdateProperty(ref this.m_useCustomRelativeValue, value);
        }
    }

    /// <summary>
    /// NaN is both the declared default and the initial field value, so "no relative value" is
    /// represented by NaN rather than by zero.
    /// </summary>
    [ManuscriptProperty("Graph relative value", Default = double.NaN)]
    public double RelativeValue
    {
        get
        {
            return this.m_relativeValue;
        }

        set
        {
            // Passes its own equality delegate, so whether the value changed is decided by
            // IsEqualValue instead of UpdateProperty's default comparison. This matters because
            // the value can be NaN. The lambda is static, so it cannot capture instance state.
            this.UpdateProperty(ref this.m_relativeValue, value, static (a, b) => a.IsEqualValue(b));
        }
    }

    /// <summary>
    /// Pinning flag paired with IncludeNegativeValues below.
    /// </summary>
    [ManuscriptProperty("Use custom show negative bubbles value", Default = false, IsPinning = true)]
    public bool UseCustomIncludeNegativeValues
    {
        get
        {
            return this.m_useCustomIncludeNegativeValues;
        }

        set
        {
            this.UpdateProperty(ref this.m_useCustomIncludeNegativeValues, value);
        }
    }

    /// <summary>
    /// Boolean setting stored through UpdateProperty like the other flags.
    /// </summary>
    [ManuscriptProperty("Graph show negative bubbles", Default = double.NaN)]
    public bool IncludeNegativeValues
    {
        get
        {
            return this.m_includeNegativeValues;
        }

        set
        {
            this.UpdateProperty(ref this.m_includeNegativeValues, value);
        }
    }

    #endregion

    #region Actual style

    /// <summary>
    /// Start of the regular-data Actual* properties. These are presentation-only mirrors of the
    /// authored style properties in the Style region, and this class never writes them except
    /// through their own setters.
    /// </summary>
    [PresentationProperty]
    public System.Windows.Media.Color ActualColor
    {
        get
        {
            return this.m_actualColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualColor, value);
        }
    }

    /// <summary>
    /// Starts as a GradientColor built from the default Color, not DarkRed like the authored
    /// GradientColor.
    /// </summary>
    [PresentationProperty]
    public GradientColor ActualGradientColor
    {
        get
        {
            return this.m_actualGradientColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualGradientColor, value);
        }
    }

    [PresentationProperty]
    public GradientColor ActualGradientColorTwo
    {
        get
        {
            return this.m_actualGradientColorTwo;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualGradientColorTwo, value);
        }
    }

    /// <summary>
    /// Actual border colour for regular data, alongside the line width, border width and dash style
    /// that follow.
    /// </summary>
    [PresentationProperty]
    public System.Windows.Media.Color ActualBorderColor
    {
        get
        {
            return this.m_actualBorderColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualBorderColor, value);
        }
    }

    [PresentationProperty]
    public double ActualLineWidth
    {
        get
        {
            return this.m_actualLineWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualLineWidth, value);
        }
    }

    [PresentationProperty]
    public double ActualBorderWidth
    {
        get
        {
            return this.m_actualBorderWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualBorderWidth, value);
        }
    }

    [PresentationProperty]
    public LineDashStyle ActualLineDashStyle
    {
        get
        {
            return this.m_actualLineDashStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualLineDashStyle, value);
        }
    }

    /// <summary>
    /// Actual marker settings for regular data: style, colour and size.
    /// </summary>
    [PresentationProperty]
    public MarkerStyle ActualMarkerStyle
    {
        get
        {
            return this.m_actualMarkerStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualMarkerStyle, value);
        }
    }

    [PresentationProperty]
    public System.Windows.Media.Color ActualMarkerColor
    {
        get
        {
            return this.m_actualMarkerColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualMarkerColor, value);
        }
    }

    [PresentationProperty]
    public double ActualMarkerSize
    {
        get
        {
            return this.m_actualMarkerSize;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualMarkerSize, value);
        }
    }

    /// <summary>
    /// Forecast copies of every Actual* property above, with matching names and types, kept
    /// separately so forecast points can be drawn differently.
    /// </summary>
    [PresentationProperty]
    public System.Windows.Media.Color ActualForecastColor
    {
        get
        {
            return this.m_actualForecastColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastColor, value);
        }
    }

    /// <summary>
    /// Forecast gradient pair, initialised the same way as the regular actual gradient pair.
    /// </summary>
    [PresentationProperty]
    public GradientColor ActualForecastGradientColor
    {
        get
        {
            return this.m_actualForecastGradientColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastGradientColor, value);
        }
    }

    [PresentationProperty]
    public GradientColor ActualForecastGradientColorTwo
    {
        get
        {
            return this.m_actualForecastGradientColorTwo;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastGradientColorTwo, value);
        }
    }

    [PresentationProperty]
    public System.Windows.Media.Color ActualForecastBorderColor
    {
        get
        {
            return this.m_actualForecastBorderColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastBorderColor, value);
        }
    }

    [PresentationProperty]
    public double ActualForecastLineWidth
    {
        get
        {
            return this.m_actualForecastLineWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastLineWidth, value);
        }
    }

    [PresentationProperty]
    public double ActualForecastBorderWidth
    {
        get
        {
            return this.m_actualForecastBorderWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastBorderWidth, value);
        }
    }

    [PresentationProperty]
    public LineDashStyle ActualForecastLineDashStyle
    {
        get
        {
            return this.m_actualForecastLineDashStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastLineDashStyle, value);
        }
    }

    /// <summary>
    /// Actual forecast marker settings: style, colour and size.
    /// </summary>
    [PresentationProperty]
    public MarkerStyle ActualForecastMarkerStyle
    {
        get
        {
            return this.m_actualForecastMarkerStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastMarkerStyle, value);
        }
    }

    [PresentationProperty]
    public System.Windows.Media.Color ActualForecastMarkerColor
    {
        get
        {
            return this.m_actualForecastMarkerColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastMarkerColor, value);
        }
    }
    [PresentationProperty]
    public double ActualForecastMarkerSize
    {
        get
        {
            return this.m_actualForecastMarkerSize;
        }

        set
        {
            this.UpdateProperty(ref this.m_actualForecastMarkerSize, value);
        }
    }

    #endregion

    #region Style

    /// <summary>
    /// Marked ReadOnly in its attribute. GradientColor mirrors its StartColor to this property, so
    /// this colour tracks the gradient's start rather than being edited directly.
    /// </summary>
    [ManuscriptProperty("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
    public System.Windows.Media.Color Color
    {
        get
        {
            return this.m_color;
        }

        set
        {
            this.UpdateProperty(ref this.m_color, value);
        }
    }

    /// <summary>
    /// Persisted as a nested style value treated as a value type. The mirror attribute links its
    /// StartColor to Color, with "ApplyLegacy" named for transfer in the other direction.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
    [ManuscriptPropertyMirror("StartColor", nameof(Color), TransferBack = "ApplyLegacy")]
    public GradientColor GradientColor
    {
        get
        {
            return this.m_gradientColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_gradientColor, value);
        }
    }

    /// <summary>
    /// Second gradient colour, also DarkRed by default, with no mirror attribute.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
    public GradientColor GradientColorTwo
    {
        get
        {
            return this.m_gradientColorTwo;
        }

        set
        {
            this.UpdateProperty(ref this.m_gradientColorTwo, value);
        }
    }

    /// <summary>
    /// Persisted style value with "Black" as its declared default; the field itself starts at the
    /// default Color until assigned.
    /// </summary>
    [ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
    public System.Windows.Media.Color BorderColor
    {
        get
        {
            return this.m_borderColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_borderColor, value);
        }
    }

    /// <summary>
    /// Declared default 2.0; m_lineWidth has no initializer and starts at 0 until assigned.
    /// </summary>
    [ManuscriptProperty("Line width", Default = 2.0, IsStyle = true)]
    public double LineWidth
    {
        get
        {
            return this.m_lineWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_lineWidth, value);
        }
    }

    /// <summary>
    /// Declared default 0.0, which matches the field's initial value.
    /// </summary>
    [ManuscriptProperty("Border width", Default = 0.0, IsStyle = true)]
    public double BorderWidth
    {
        get
        {
            return this.m_borderWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_borderWidth, value);
        }
    }

    /// <summary>
    /// Declared default LineDashStyle.Solid.
    /// </summary>
    [ManuscriptProperty("Line style", Default = LineDashStyle.Solid, IsStyle = true)]
    public LineDashStyle LineDashStyle
    {
        get
        {
            return this.m_lineDashStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_lineDashStyle, value);
        }
    }

    /// <summary>
    /// Declared default MarkerStyle.None.
    /// </summary>
    [ManuscriptProperty("Graph marker style", Default = MarkerStyle.None, IsStyle = true)]
    public MarkerStyle MarkerStyle
    {
        get
        {
            return this.m_markerStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_markerStyle, value);
        }
    }

    /// <summary>
    /// Declared default "DarkRed".
    /// </summary>
    [ManuscriptProperty("Graph marker color", Default = "DarkRed", IsStyle = true)]
    public System.Windows.Media.Color MarkerColor
    {
        get
        {
            return this.m_markerColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_markerColor, value);
        }
    }

    /// <summary>
    /// Declared default 8.0; the field starts at 0 until assigned.
    /// </summary>
    [ManuscriptProperty("Graph marker size", Default = 8.0, IsStyle = true)]
    public double MarkerSize
    {
        get
        {
            return this.m_markerSize;
        }

        set
        {
            this.UpdateProperty(ref this.m_markerSize, value);
        }
    }

    // Forecast

    [ManuscriptProperty("Graph forecast foreground color", Default = "DarkRed", ReadOnly = true)]
    public System.Windows.Media.Color ForecastColor
    {
        // ForecastColor is ReadOnly in its attribute and is mirrored from ForecastGradientColor's
        // StartColor, the same arrangement as Color and GradientColor.
        get
        {
            return this.m_forecastColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastColor, value);
        }
    }

    /// <summary>
    /// Forecast gradient start colour, declared with the same mirror and "ApplyLegacy" setting as
    /// GradientColor but pointing at ForecastColor.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
    [ManuscriptPropertyMirror("StartColor", nameof(ForecastColor), TransferBack = "ApplyLegacy")]
    public GradientColor ForecastGradientColor
    {
        get
        {
            return this.m_forecastGradientColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastGradientColor, value);
        }
    }

    /// <summary>
    /// Second forecast gradient colour, DarkRed by default and without a mirror.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
    public GradientColor ForecastGradientColorTwo
    {
        get
        {
            return this.m_forecastGradientColorTwo;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastGradientColorTwo, value);
        }
    }

    /// <summary>
    /// Declared defaults for the forecast style entries that follow match the regular ones: "Black"
    /// border, 2.0 line width, 0.0 border width, Solid dash, no marker, "DarkRed" marker colour and
    /// 8.0 marker size.
    /// </summary>
    [ManuscriptProperty("Graph forecast border color", Default = "Black", IsStyle = true)]
    public System.Windows.Media.Color ForecastBorderColor
    {
        get
        {
            return this.m_forecastBorderColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastBorderColor, value);
        }
    }

    [ManuscriptProperty("Forecast line width", Default = 2.0, IsStyle = true)]
    public double ForecastLineWidth
    {
        get
        {
            return this.m_forecastLineWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastLineWidth, value);
        }
    }

    [ManuscriptProperty("Forecast border width", Default = 0.0, IsStyle = true)]
    public double ForecastBorderWidth
    {
        get
        {
            return this.m_forecastBorderWidth;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastBorderWidth, value);
        }
    }

    [ManuscriptProperty("Forecast line style", Default = LineDashStyle.Solid, IsStyle = true)]
    public LineDashStyle ForecastLineDashStyle
    {
        get
        {
            return this.m_forecastLineDashStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastLineDashStyle, value);
        }
    }

    [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.None, IsStyle = true)]
    public MarkerStyle ForecastMarkerStyle
    {
        get
        {
            return this.m_forecastMarkerStyle;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastMarkerStyle, value);
        }
    }

    [ManuscriptProperty("Graph forecast marker color", Default = "DarkRed", IsStyle = true)]
    public System.Windows.Media.Color ForecastMarkerColor
    {
        get
        {
            return this.m_forecastMarkerColor;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastMarkerColor, value);
        }
    }

    [ManuscriptProperty("Graph forecast marker size", Default = 8.0, IsStyle = true)]
    public double ForecastMarkerSize
    {
        get
        {
            return this.m_forecastMarkerSize;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastMarkerSize, value);
        }
    }

    #endregion

    #region Style source

    /// <summary>
    /// Presentation-only reference to another IGraphTemplate; nothing in this class reads it.
    /// </summary>
    [PresentationProperty]
    public IGraphTemplate Template
    {
        get
        {
            return this.m_template;
        }

        set
        {
            this.UpdateProperty(ref this.m_template, value);
        }
    }

    // Sources
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LegendMode) })]
    public string LegendModeSource
    {
        // Start of the source properties. Each one stores a string and names one target property
        // in VariableTargets. All share the label "Variable source", so only the target tells them
        // apart. Color, ForecastColor and the text properties have no source property.
        get
        {
            return this.m_legendModeSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_legendModeSource, value);
        }
    }

    /// <summary>
    /// Source for InputChannelId.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(InputChannelId) })]
    public string InputChannelIdSource
    {
        get
        {
            return this.m_inputChannelIdSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_inputChannelIdSource, value);
        }
    }

    /// <summary>
    /// Source for CustomLegendText.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(CustomLegendText) })]
    public string CustomLegendTextSource
    {
        get
        {
            return this.m_customLegendTextSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_customLegendTextSource, value);
        }
    }

    /// <summary>
    /// Source for GraphStyleSource; the doubled "Source" comes from appending the usual suffix to a
    /// property that already ends in it.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(GraphStyleSource) })]
    public string GraphStyleSourceSource
    {
        get
        {
            return this.m_graphStyleSourceSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_graphStyleSourceSource, value);
        }
    }

    /// <summary>
    /// Source for Height. The sources for BubbleSize, Overhang, RelativeValue and
    /// IncludeNegativeValues follow, one per pinnable value; none exists for the UseCustom* flags.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Height) })]
    public string HeightSource
    {
        get
        {
            return this.m_heightSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_heightSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BubbleSize) })]
    public string BubbleSizeSource
    {
        get
        {
            return this.m_bubbleSizeSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_bubbleSizeSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Overhang) })]
    public string OverhangSource
    {
        get
        {
            return this.m_overhangSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_overhangSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(RelativeValue) })]
    public string RelativeValueSource
    {
        get
        {
            return this.m_relativeValueSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_relativeValueSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(IncludeNegativeValues) })]
    public string IncludeNegativeValuesSource
    {
        get
        {
            return this.m_includeNegativeValuesSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_includeNegativeValuesSource, value);
        }
    }

    /// <summary>
    /// Sources for the regular style properties follow, one each for GradientColor,
    /// GradientColorTwo, BorderColor, LineWidth, BorderWidth, LineDashStyle, MarkerStyle,
    /// MarkerColor and MarkerSize.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(GradientColor) })]
    public string GradientColorSource
    {
        get
        {
            return this.m_gradientColorSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_gradientColorSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(GradientColorTwo) })]
    public string GradientColorTwoSource
    {
        get
        {
            return this.m_gradientColorTwoSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_gradientColorTwoSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BorderColor) })]
    public string BorderColorSource
    {
        get
        {
            return this.m_borderColorSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_borderColorSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LineWidth) })]
    public string LineWidthSource
    {
        get
        {
            return this.m_lineWidthSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_lineWidthSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(BorderWidth) })]
    public string BorderWidthSource
    {
        get
        {
            return this.m_borderWidthSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_borderWidthSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LineDashStyle) })]
    public string LineDashStyleSource
    {
        get
        {
            return this.m_lineDashStyleSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_lineDashStyleSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(MarkerStyle) })]
    public string MarkerStyleSource
    {
        get
        {
            return this.m_markerStyleSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_markerStyleSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(MarkerColor) })]
    public string MarkerColorSource
    {
        get
        {
            return this.m_markerColorSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_markerColorSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(MarkerSize) })]
    public string MarkerSizeSource
    {
        get
        {
            return this.m_markerSizeSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_markerSizeSource, value);
        }
    }

    /// <summary>
    /// Forecast style sources mirror the regular list above, one for each forecast style property
    /// except the read-only ForecastColor.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastGradientColor) })]
    public string ForecastGradientColorSource
    {
        get
        {
            return this.m_forecastGradientColorSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastGradientColorSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastGradientColorTwo) })]
    public string ForecastGradientColorTwoSource
    {
        get
        {
            return this.m_forecastGradientColorTwoSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastGradientColorTwoSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastBorderColor) })]
    public string ForecastBorderColorSource
    {
        get
        {
            return this.m_forecastBorderColorSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastBorderColorSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastLineWidth) })]
    public string ForecastLineWidthSource
    {
        get
        {
            return this.m_forecastLineWidthSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastLineWidthSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastBorderWidth) })]
    public string ForecastBorderWidthSource
    {
        get
        {
            return this.m_forecastBorderWidthSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastBorderWidthSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastLineDashStyle) })]
    public string ForecastLineDashStyleSource
    {
        get
        {
            return this.m_forecastLineDashStyleSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastLineDashStyleSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastMarkerStyle) })]
    public string ForecastMarkerStyleSource
    {
        get
        {
            return this.m_forecastMarkerStyleSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastMarkerStyleSource, value);
        }
    }

    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastMarkerColor) })]
    public string ForecastMarkerColorSource
    {
        get
        {
            return this.m_forecastMarkerColorSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastMarkerColorSource, value);
        }
    }

    /// <summary>
    /// Last source property; it targets ForecastMarkerSize and, like the others, is stored through
    /// UpdateProperty.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(ForecastMarkerSize) })]
    public string ForecastMarkerSizeSource
    {
        get
        {
            return this.m_forecastMarkerSizeSource;
        }

        set
        {
            this.UpdateProperty(ref this.m_forecastMarkerSizeSource, value);
        }
    }

    #endregion
}

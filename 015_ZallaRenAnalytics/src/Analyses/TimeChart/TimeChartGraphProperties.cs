/*
 * Holds the display and style settings shared by time-chart graphs: data and display ranges,
 * colors, line and marker styles, a parallel set of forecast styles, legend options and nested
 * label settings. Most properties are a private field behind a setter that calls UpdateProperty.
 * GraphStyleSource and LegendTextMode raise their notifications by hand, and the LegendTextMode
 * setter also raises one for the derived HideFromLegend. The constructor's line width and marker
 * size seed both the normal and forecast values. The IPropertyDefault methods report those same
 * values plus fixed half-transparent forecast colors, and subclasses extend that lookup by
 * overriding and falling back to it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

using ZallaRen.Analytics.Document;
using ZallaRen.ComponentModel;
using ZallaRen.DataSeries;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    /// <summary>
    /// Implements IPropertyDefault through the two virtual methods at the end of the class; any
    /// name for which HasDefaultValue returns true must also be handled by GetDefaultValue, which
    /// throws for names it does not list.
    /// </summary>
    public abstract class TimeChartGraphProperties : PropertyChangedBase, IPropertyDefault
    {
        /// <summary>
        /// Captured once in the constructor, so the default lookup keeps returning the
        /// creation-time values even after LineWidth, MarkerSize or their forecast counterparts are
        /// changed.
        /// </summary>
        private readonly double m_defaultLineWidth;
        private readonly double m_defaultMarkerSize;

        /// <summary>
        /// Black with alpha 128. Its red, green and blue are zero, so subtracting it from an opaque
        /// color with WPF's Color subtraction lowers only the alpha channel, leaving each forecast
        /// default below at roughly half opacity.
        /// </summary>
        private static readonly Color HalfTransparent = Color.FromArgb(128, 0, 0, 0);
        /// <summary>
        /// The forecast defaults mirror the normal defaults further down (DarkRed foreground, Green
        /// up, DarkRed down, Black border, DarkRed marker) in half-transparent form, and
        /// GetDefaultValue returns these same statics.
        /// </summary>
        private static readonly Color DefaultForecastColor = Colors.DarkRed - HalfTransparent;
        private static readonly Color DefaultForecastUpColor = Colors.Green - HalfTransparent;
        private static readonly Color DefaultForecastDownColor = Colors.DarkRed - HalfTransparent;
        private static readonly Color DefaultForecastBorderColor = Colors.Black - HalfTransparent;
        private static readonly Color DefaultForecastMarkerColor = Colors.DarkRed - HalfTransparent;

        /// <summary>
        /// One line width and one marker size seed both the normal and forecast fields, so a new
        /// graph draws its forecast with matching widths and sizes until one of them is set
        /// separately.
        /// </summary>
        protected TimeChartGraphProperties(double defaultLineWidth, double defaultMarkerSize)
        {
            m_defaultLineWidth = defaultLineWidth;
            m_lineWidth = defaultLineWidth;
            m_forecastLineWidth = defaultLineWidth;

            m_defaultMarkerSize = defaultMarkerSize;
            m_markerSize = defaultMarkerSize;
            m_forecastMarkerSize = defaultMarkerSize;
        }

        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

        private int? m_globalSeriesIndex;
        public int? GlobalSeriesIndex
        {
            get => m_globalSeriesIndex;
            set => UpdateProperty(ref m_globalSeriesIndex, value);
        }

        /// <summary>
        /// An auto-property, so assigning it raises no property-changed notification, unlike
        /// HasInputError and the other properties backed by UpdateProperty.
        /// </summary>
        [PresentationProperty]
        public bool IsAutomatic { get; set; }

        private bool m_hasInputError;
        [PresentationProperty]
        public bool HasInputError
        {
            get => m_hasInputError;
            set => UpdateProperty(ref m_hasInputError, value);
        }

        private string m_description;
        [PresentationProperty]
        public string Description
        {
            get => m_description;
            set => UpdateProperty(ref m_description, value);
        }

        private string m_descriptionSuffix;
        [PresentationProperty]
        public string DescriptionSuffix
        {
            get => m_descriptionSuffix;
            set => UpdateProperty(ref m_descriptionSuffix, value);
        }

        private IExpressionContext m_expressionContext;
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get => m_expressionContext;
            set => UpdateProperty(ref m_expressionContext, value);
        }

        private bool m_hasForecast;
        [PresentationProperty]
        public bool HasForecast
        {
            get => m_hasForecast;
            set => UpdateProperty(ref m_hasForecast, value);
        }

        /// <summary>
        /// Plain int indices stored as given; start and end are set independently, so keeping them
        /// in order is up to the caller.
        /// </summary>
        private int m_dataRangeStart;
        [PresentationProperty]
        public int DataRangeStart
        {
            get => m_dataRangeStart;
            set => UpdateProperty(ref m_dataRangeStart, value);
        }

        private int m_dataRangeEnd;
        [PresentationProperty]
        public int DataRangeEnd
        {
            get => m_dataRangeEnd;
            set => UpdateProperty(ref m_dataRangeEnd, value);
        }

        private int m_actualDisplayRangeStart;
        [PresentationProperty]
        public int ActualDisplayRangeStart
        {
            get => m_actualDisplayRangeStart;
            set => UpdateProperty(ref m_actualDisplayRangeStart, value);
        }

        private int m_actualDisplayRangeEnd;
        [PresentationProperty]
        public int ActualDisplayRangeEnd
        {
            get => m_actualDisplayRangeEnd;
            set => UpdateProperty(ref m_actualDisplayRangeEnd, value);
        }

        /// <summary>
        /// Auto-property with no attribute, so assigning it raises no change notification.
        /// </summary>
        public SeriesCalendar DisplayRangeCalendar { get; set; }

        private GraphStyleSource m_graphStyleSource;
        [ManuscriptProperty("Graph style source", Default=GraphStyleSource.Automatic)]
        public GraphStyleSource GraphStyleSource
        {
            get => m_graphStyleSource;
            // Saves the outgoing value in PreviousGraphStyleSource before overwriting, so a
            // subclass reacting to the change can compare old and new; assigning the current value
            // again changes nothing and raises nothing.
            set
            {
                if (m_graphStyleSource != value)
                {
                    PreviousGraphStyleSource = m_graphStyleSource;
                    m_graphStyleSource = value;
                    OnPropertyChanged(nameof(GraphStyleSource));
                }
            }
        }

        /// <summary>
        /// Only the GraphStyleSource setter writes this, and it holds the enum's default value
        /// until the first real change.
        /// </summary>
        protected GraphStyleSource PreviousGraphStyleSource { get; private set; }

        /// <summary>
        /// The field initializer matches the attribute's declared Default of 25, so a new instance
        /// already holds it.
        /// </summary>
        private double m_bubbleSize = 25;
        [ManuscriptProperty("Bubble size", Default = 25.0)]
        public double BubbleSize
        {
            get => m_bubbleSize;
            set => UpdateProperty(ref m_bubbleSize, value);
        }

        private double m_relativeValue = double.NaN;
        [ManuscriptProperty("Relative value", Default = double.NaN)]
        public double RelativeValue
        {
            get => m_relativeValue;
            // Compared with DoubleExtension.IsEqualValue instead of the plain comparison the other
            // setters use; the field starts at NaN, and under == a NaN is never equal to itself.
            set => UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue);
        }

        /// <summary>
        /// These ranges are PointInTime values, held apart from the int-based
        /// ActualDisplayRangeStart and ActualDisplayRangeEnd above; neither pair is updated from
        /// the other in this class.
        /// </summary>
        private PointInTime m_displayRangeStart;
        [ManuscriptProperty("Start of display range", Default = "")]
        public PointInTime DisplayRangeStart
        {
            get => m_displayRangeStart;
            set => UpdateProperty(ref m_displayRangeStart, value);
        }

        private PointInTime m_displayRangeEnd;
        [ManuscriptProperty("End of display range", Default = "")]
        public PointInTime DisplayRangeEnd
        {
            get => m_displayRangeEnd;
            set => UpdateProperty(ref m_displayRangeEnd, value);
        }

        private LineEndStyle m_showDirection;
        [ManuscriptProperty("Graph show direction")]
        public LineEndStyle ShowDirection
        {
            get => m_showDirection;
            set => UpdateProperty(ref m_showDirection, value);
        }

        /// <summary>
        /// The initial field values match the Default named in each color attribute, so a fresh
        /// instance already holds its declared colors.
        /// </summary>
        private Color m_color = Colors.DarkRed;
        [ManuscriptProperty("Graph foreground color", Default = "DarkRed", IsStyle = true)]
        public Color Color
        {
            get => m_color;
            set => UpdateProperty(ref m_color, value);
        }

        private Color m_upColor = Colors.Green;
        [ManuscriptProperty("Graph up color", Default = "Green", IsStyle = true)]
        public Color UpColor
        {
            get => m_upColor;
            set => UpdateProperty(ref m_upColor, value);
        }

        private Color m_downColor = Colors.DarkRed;
        [ManuscriptProperty("Graph down color", Default = "DarkRed", IsStyle = true)]
        public Color DownColor
        {
            get => m_downColor;
            set => UpdateProperty(ref m_downColor, value);
        }

        private Color m_borderColor = Colors.Black;
        [ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value);
        }
        
        /// <summary>
        /// Seeded from the constructor's line width rather than a field initializer, and
        /// GetDefaultValue returns that same constructor value for this name.
        /// </summary>
        private double m_lineWidth;
        [ManuscriptProperty("Line width", Default = 2d, IsStyle = true)]
        public double LineWidth
        {
            get => m_lineWidth;
            set => UpdateProperty(ref m_lineWidth, value);
        }

        private double m_borderWidth;
        [ManuscriptProperty("Border width", Default = 0d, IsStyle = true)]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value);
        }

        private LineDashStyle m_lineDashStyle;
        [ManuscriptProperty("Line style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle LineDashStyle
        {
            get => m_lineDashStyle;
            set => UpdateProperty(ref m_lineDashStyle, value);
        }

        private MarkerStyle m_markerStyle;
        [ManuscriptProperty("Marker style", Default = MarkerStyle.Square, IsStyle = true)]
        public MarkerStyle MarkerStyle
        {
            get => m_markerStyle;
            set => UpdateProperty(ref m_markerStyle, value);
        }
        
        private Color m_markerColor = Colors.DarkRed;
        [ManuscriptProperty("Marker color", Default = "DarkRed", IsStyle = true)]
        public Color MarkerColor
        {
            get => m_markerColor;
            set => UpdateProperty(ref m_markerColor, value);
        }

        private double m_markerSize;
        /// <summary>
        /// The attribute declares no Default; the constructor's marker size is the starting value
        /// and is what GetDefaultValue reports for this name.
        /// </summary>
        [ManuscriptProperty("Marker size", IsStyle = true)]
        public double MarkerSize
        {
            get => m_markerSize;
            set => UpdateProperty(ref m_markerSize, value);
        }

        /// <summary>
        /// Each forecast color starts equal to its half-transparent static, which is also what
        /// GetDefaultValue returns for it.
        /// </summary>
        private Color m_forecastColor = DefaultForecastColor;
        [ManuscriptProperty("Graph forecast foreground color", IsStyle = true)]
        public Color ForecastColor
        {
            get => m_forecastColor;
            set => UpdateProperty(ref m_forecastColor, value);
        }

        private Color m_forecastUpColor = DefaultForecastUpColor;
        [ManuscriptProperty("Graph forecast up color", IsStyle = true)]
        public Color ForecastUpColor
        {
            get => m_forecastUpColor;
            set => UpdateProperty(ref m_forecastUpColor, value);
        }

        private Color m_forecastDownColor = DefaultForecastDownColor;
        [ManuscriptProperty("Graph forecast down color", IsStyle = true)]
        public Color ForecastDownColor
        {
            get => m_forecastDownColor;
            set => UpdateProperty(ref m_forecastDownColor, value);
        }

        private Color m_forecastBorderColor = DefaultForecastBorderColor;
        [ManuscriptProperty("Graph forecast border color", IsStyle = true)]
        public Color ForecastBorderColor
        {
            get => m_forecastBorderColor;
            set => UpdateProperty(ref m_forecastBorderColor, value);
        }

        private double m_forecastLineWidth;
        /// <summary>
        /// Also seeded from the constructor's line width, so with a constructor width of 3 both
        /// LineWidth and ForecastLineWidth start at 3 and report 3 as their default.
        /// </summary>
        [ManuscriptProperty("Graph forecast line width", Default = 2d, IsStyle = true)]
        public double ForecastLineWidth
        {
            get => m_forecastLineWidth;
            set => UpdateProperty(ref m_forecastLineWidth, value);
        }

        private double m_forecastBorderWidth;
        [ManuscriptProperty("Graph forecast border width", Default = 0d, IsStyle = true)]
        public double ForecastBorderWidth
        {
            get => m_forecastBorderWidth;
            set => UpdateProperty(ref m_forecastBorderWidth, value);
        }

        private LineDashStyle m_forecastLineDashStyle;
        [ManuscriptProperty("Graph forecast line style", Default = LineDashStyle.Solid, IsStyle = true)]
        public LineDashStyle ForecastLineDashStyle
        {
            get => m_forecastLineDashStyle;
            set => UpdateProperty(ref m_forecastLineDashStyle, value);
        }

        private MarkerStyle m_forecastMarkerStyle;
        [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.Square, IsStyle = true)]
        public MarkerStyle ForecastMarkerStyle
        {
            get => m_forecastMarkerStyle;
            set => UpdateProperty(ref m_forecastMarkerStyle, value);
        }

        private Color m_forecastMarkerColor = DefaultForecastMarkerColor;
        [ManuscriptProperty("Graph forecast marker color", IsStyle = true)]
        public Color ForecastMarkerColor
        {
            get => m_forecastMarkerColor;
            set => UpdateProperty(ref m_forecastMarkerColor, value);
        }

        private double m_forecastMarkerSize;
        /// <summary>
        /// Seeded from the constructor's marker size, like MarkerSize, and reported as its default.
        /// </summary>
        [ManuscriptProperty("Graph forecast marker size", IsStyle = true)]
        public double ForecastMarkerSize
        {
            get => m_forecastMarkerSize;
            set => UpdateProperty(ref m_forecastMarkerSize, value);
        }

        /// <summary>
        /// Starts at int.MaxValue, the same value declared as its default.
        /// </summary>
        private int m_graphIndex = int.MaxValue;
        [ManuscriptProperty("Graph index", Default = int.MaxValue)]
        public int GraphIndex
        {
            get => m_graphIndex;
            set => UpdateProperty(ref m_graphIndex, value);
        }

        private bool m_useAlternateScale;
        [ManuscriptProperty("Use alternate scale", Default = false)]
        public bool UseAlternateScale
        {
            get => m_useAlternateScale;
            set => UpdateProperty(ref m_useAlternateScale, value);
        }

        private bool m_includeNegativeValues;
        [ManuscriptProperty("Include negative values", Default = false)]
        public bool IncludeNegativeValues
        {
            get => m_includeNegativeValues;
            set => UpdateProperty(ref m_includeNegativeValues, value);
        }

        private ChartTitleMode m_legendTextMode;
        [ManuscriptProperty("Legend text mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode LegendTextMode
        {
            get => m_legendTextMode;
            set
            {
                if (value != m_legendTextMode)
                {
                    // Computed before the field is overwritten because it needs the old mode; it
                    // is true only when the mode enters or leaves Hidden. Example: going from
                    // Hidden to Automatic raises LegendTextMode and then HideFromLegend, while
                    // switching between two non-Hidden modes raises only LegendTextMode.
                    var hideFromLegendHasChanged =
                        value == ChartTitleMode.Hidden ||
                        m_legendTextMode == ChartTitleMode.Hidden;

                    m_legendTextMode = value;
                    OnPropertyChanged(nameof(LegendTextMode));

                    if (hideFromLegendHasChanged)
                    {
                        OnPropertyChanged(nameof(HideFromLegend));
                    }
                }
            }
        }

        /// <summary>
        /// Derived from LegendTextMode with no backing field; its change event is raised only by
        /// the LegendTextMode setter, so any other path that changes the mode must raise it as
        /// well.
        /// </summary>
        public bool HideFromLegend => (LegendTextMode == ChartTitleMode.Hidden);

        private string m_customLegendText;
        [ManuscriptProperty("Legend text")]
        public string CustomLegendText
        {
            get => m_customLegendText;
            set => UpdateProperty(ref m_customLegendText, value);
        }

        private ChartLabelProperties m_legendLabelProperties;
        [ManuscriptNestedProperty]
        public ChartLabelProperties LegendLabelProperties
        {
            get => m_legendLabelProperties;
            set => UpdateProperty(ref m_legendLabelProperties, value);
        }

        private ChartLabelProperties m_valueLabels;
        [ManuscriptNestedProperty]
        public ChartLabelProperties ValueLabels
        {
            get => m_valueLabels;
            set => UpdateProperty(ref m_valueLabels, value);
        }

        [ExcludeFromCodeCoverage]
        public virtual bool HasDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(LineWidth):
                case nameof(MarkerSize):
                case nameof(ForecastLineWidth):
                case nameof(ForecastMarkerSize):
                case nameof(ForecastColor):
                case nameof(ForecastUpColor):
                case nameof(ForecastDownColor):
                case nameof(ForecastBorderColor):
                case nameof(ForecastMarkerColor):
                    return true;
            }

            return false;
        }

        [ExcludeFromCodeCoverage]
        public virtual object GetDefaultValue(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(LineWidth):
                case nameof(ForecastLineWidth):
                    return m_defaultLineWidth;
                case nameof(MarkerSize):
                case nameof(ForecastMarkerSize):
                    return m_defaultMarkerSize;
                case nameof(ForecastColor):
                    return DefaultForecastColor;
                case nameof(ForecastUpColor):
                    return DefaultForecastUpColor;
                case nameof(ForecastDownColor):
                    return DefaultForecastDownColor;
                case nameof(ForecastBorderColor):
                    return DefaultForecastBorderColor;
                case nameof(ForecastMarkerColor):
                    return DefaultForecastMarkerColor;
            }

            // Also reached when propertyName is null, since a null string matches no case.
            throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "Unhandled property name. ");
        }
    }
}

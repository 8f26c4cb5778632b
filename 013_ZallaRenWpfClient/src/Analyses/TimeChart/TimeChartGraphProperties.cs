/*
 * Base class for the settings of one time chart graph, each exposed as a property that raises
 * change notifications, mostly through UpdateProperty from PropertyChangedBase. Properties with
 * ManuscriptProperty or ManuscriptNestedProperty attributes describe stored settings with their
 * labels and defaults. Properties marked PresentationProperty hold runtime state such as
 * description, expression context, forecast flag and data and display ranges. Normal and forecast
 * drawing settings come in parallel sets, and the forecast colours start as half-transparent
 * versions of the normal ones. The constructor's line width and marker size seed both sets and are
 * kept so that the IPropertyDefault methods can report them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
  public abstract class TimeChartGraphProperties : PropertyChangedBase, IPropertyDefault
  {
    /// <summary>
    /// Subtracting this colour takes 128 off the alpha channel and nothing off red, green or blue;
    /// for example, opaque DarkRed at alpha 255 becomes the same red at alpha 127, about half
    /// opacity.
    /// </summary>
    private static readonly Color HalfTransparent = Color.FromArgb(128, 0, 0, 0);
    private static readonly Color DefaultForecastColor = Colors.DarkRed - HalfTransparent;
    private static readonly Color DefaultForecastUpColor = Colors.Green - HalfTransparent;
    private static readonly Color DefaultForecastDownColor = Colors.DarkRed - HalfTransparent;
    private static readonly Color DefaultForecastBorderColor = Colors.Black - HalfTransparent;
    private static readonly Color DefaultForecastMarkerColor = Colors.DarkRed - HalfTransparent;


    /// <summary>
    /// Kept unchanged for GetDefaultValue, while m_lineWidth and m_markerSize start from the same
    /// values but can be changed later.
    /// </summary>
    private readonly double m_defaultLineWidth;
    private readonly double m_defaultMarkerSize;

    private LineEndStyle m_showDirection;
    private LineDashStyle m_lineDashStyle;
    private double m_lineWidth;
    private double m_borderWidth;
    private MarkerStyle m_markerStyle;
    private double m_markerSize;

    /// <summary>
    /// The normal colours start at the values named by the Default strings in their attributes
    /// below.
    /// </summary>
    private Color m_color = Colors.DarkRed;
    private GradientColor m_gradientColor = new GradientColor(Colors.DarkRed);
    private Color m_upColor = Colors.Green;
    private Color m_downColor = Colors.DarkRed;
    private Color m_borderColor = Colors.Black;
    private Color m_markerColor = Colors.DarkRed;

    private LineDashStyle m_forecastLineDashStyle;
    private double m_forecastLineWidth;
    private double m_forecastBorderWidth;
    private MarkerStyle m_forecastMarkerStyle;
    private double m_forecastMarkerSize;

    /// <summary>
    /// Forecast colours start from the half-transparent statics above, which are the same values
    /// GetDefaultValue returns for them.
    /// </summary>
    private Color m_forecastColor = DefaultForecastColor;
    private GradientColor m_forecastGradientColor = new GradientColor(DefaultForecastColor);
    private Color m_forecastUpColor = DefaultForecastUpColor;
    private Color m_forecastDownColor = DefaultForecastDownColor;
    private Color m_forecastBorderColor = DefaultForecastBorderColor;
    private Color m_forecastMarkerColor = DefaultForecastMarkerColor;

    /// <summary>
    /// Starts at Int32.MaxValue, which matches the Default in the GraphIndex attribute.
    /// </summary>
    private int m_graphIndex = Int32.MaxValue;

    private GraphStyleSource m_graphStyleSource;
    private bool m_useAlternateScale;

    /// <summary>
    /// 25 and NaN match the Default values declared on BubbleSize and RelativeValue.
    /// </summary>
    private double m_bubbleSize = 25;
    private double m_relativeValue = Double.NaN;

    private ChartTitleMode m_legendTextMode;
    private string m_customLegendText;
    private ChartLabelProperties m_legendLabelProperties;
    private ChartLabelProperties m_valueLabels;

    private string m_description;
    private string m_descriptionSuffix;

    private bool m_hasInputError;
    private IExpressionContext m_expressionContext;

    private int? m_globalSeriesIndex;

    private bool m_hasForecast;
    private PointInTime m_displayRangeStart;
    private PointInTime m_displayRangeEnd;

    private bool m_includeNegativeValues;

    private int m_dataRangeEnd;
    private int m_dataRangeStart;

    private int m_actualDisplayRangeStart;
    private int m_actualDisplayRangeEnd;


    /// <summary>
    /// Normal and forecast line width and marker size are seeded from the same two arguments, so
    /// both sets start out equal; the arguments are also kept for GetDefaultValue.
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

    public int? GlobalSeriesIndex
    {
      get { return m_globalSeriesIndex; }
      set { UpdateProperty(ref m_globalSeriesIndex, value); }
    }

    /// <summary>
    /// Plain auto-property: setting it raises no change notification, unlike the properties backed
    /// by UpdateProperty.
    /// </summary>
    [PresentationProperty]
    public bool IsAutomatic { get; set; }

    [PresentationProperty]
    public bool HasInputError
    {
      get { return m_hasInputError; }
      set { UpdateProperty(ref m_hasInputError, value); }
    }

    [PresentationProperty]
    public string Description
    {
      get { return m_description; }
      set { UpdateProperty(ref m_description, value); }
    }

    [PresentationProperty]
    public string DescriptionSuffix
    {
      get { return m_descriptionSuffix; }
      set { UpdateProperty(ref m_descriptionSuffix, value); }
    }

    [PresentationProperty]
    public IExpressionContext ExpressionContext
    {
      get { return m_expressionContext; }
      set { UpdateProperty(ref m_expressionContext, value); }
    }

    [PresentationProperty]
    public bool HasForecast
    {
      get { return m_hasForecast; }
      set { UpdateProperty(ref m_hasForecast, value); }
    }

    [PresentationProperty]
    public int DataRangeStart
    {
      get { return m_dataRangeStart; }
      set { UpdateProperty(ref m_dataRangeStart, value); }
    }

    [PresentationProperty]
    public int DataRangeEnd
    {
      get { return m_dataRangeEnd; }
      set { UpdateProperty(ref m_dataRangeEnd, value); }
    }

    [PresentationProperty]
    public int ActualDisplayRangeStart
    {
      get { return m_actualDisplayRangeStart; }
      set { UpdateProperty(ref m_actualDisplayRangeStart, value); }
    }

    [PresentationProperty]
    public int ActualDisplayRangeEnd
    {
      get { return m_actualDisplayRangeEnd; }
      set { UpdateProperty(ref m_actualDisplayRangeEnd, value); }
    }

    /// <summary>
    /// Also a plain auto-property, so assigning a calendar raises no change notification.
    /// </summary>
    public SeriesCalendar DisplayRangeCalendar { get; set; }

    [ManuscriptProperty("Graph style source", Default = GraphStyleSource.FromConfigurationGraph, IsStyle = true)]
    public GraphStyleSource GraphStyleSource
    {
      get { return m_graphStyleSource; }
      set
      {
        if(m_graphStyleSource != value)
        {
          // The old value is saved before it is overwritten, and only on a real change, so setting
          // the same value again keeps the earlier previous value.
          PreviousGraphStyleSource = m_graphStyleSource;
          m_graphStyleSource = value;
          OnPropertyChanged("GraphStyleSource");
        }
      }
    }

    /// <summary>
    /// Only this class sets it; derived classes can read which style source was in effect before
    /// the latest change.
    /// </summary>
    protected GraphStyleSource PreviousGraphStyleSource { get; private set; }

    [ManuscriptProperty("Bubble size", Default = 25d)]
    public double BubbleSize
    {
      get { return m_bubbleSize; }
      set { UpdateProperty(ref m_bubbleSize, value); }
    }

    [ManuscriptProperty("Relative value", Default = Double.NaN)]
    public double RelativeValue
    {
      get { return m_relativeValue; }
      // This setter passes DoubleExtension.IsEqualValue as the comparison, unlike the other double
      // setters in this class.
      set { UpdateProperty(ref m_relativeValue, value, DoubleExtension.IsEqualValue); }
    }

    [ManuscriptProperty("Start of display range", Default = "")]
    public PointInTime DisplayRangeStart
    {
      get { return m_displayRangeStart; }
      set { UpdateProperty(ref m_displayRangeStart, value); }
    }

    [ManuscriptProperty("End of display range", Default = "")]
    public PointInTime DisplayRangeEnd
    {
      get { return m_displayRangeEnd; }
      set { UpdateProperty(ref m_displayRangeEnd, value); }
    }

    [ManuscriptProperty("Graph show direction")]
    public LineEndStyle ShowDirection
    {
      get { return m_showDirection; }
      set { UpdateProperty(ref m_showDirection, value); }
    }

    #region Non-forecast colors

    [ManuscriptProperty("Graph foreground color", Default = "DarkRed", ReadOnly = true)]
    public Color Color
    {
      get { return m_color; }
      set { UpdateProperty(ref m_color, value); }
    }

    /// <summary>
    /// The mirror attribute ties this gradient's StartColor to the Color property and names
    /// ApplyLegacy for transferring back; Color itself is marked ReadOnly.
    /// </summary>
    [ManuscriptPropertyMirror("StartColor", "Color", TransferBack="ApplyLegacy")]
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "DarkRed", IsStyle = true)]
    public GradientColor GradientColor
    {
      get { return m_gradientColor; }
      set { UpdateProperty(ref m_gradientColor, value); }
    }

    [ManuscriptProperty("Graph up color", Default = "Green", IsStyle = true)]
    public Color UpColor
    {
      get { return m_upColor; }
      set { UpdateProperty(ref m_upColor, value); }
    }

    [ManuscriptProperty("Graph down color", Default = "DarkRed", IsStyle = true)]
    public Color DownColor
    {
      get { return m_downColor; }
      set { UpdateProperty(ref m_downColor, value); }
    }

    [ManuscriptProperty("Graph border color", Default = "Black", IsStyle = true)]
    public Color BorderColor
    {
      get { return m_borderColor; }
      set { UpdateProperty(ref m_borderColor, value); }
    }

    [ManuscriptProperty("Line width", Default = 2d, IsStyle = true)]
    public double LineWidth
    {
      get { return m_lineWidth; }
      set { UpdateProperty(ref m_lineWidth, value); }
    }

    [ManuscriptProperty("Border width", Default = 0d, IsStyle = true)]
    public double BorderWidth
    {
      get { return m_borderWidth; }
      set { UpdateProperty(ref m_borderWidth, value); }
    }

    [ManuscriptProperty("Line style", Default = LineDashStyle.Solid, IsStyle = true)]
    public LineDashStyle LineDashStyle
    {
      get { return m_lineDashStyle; }
      set { UpdateProperty(ref m_lineDashStyle, value); }
    }

    [ManuscriptProperty("Marker style", Default = MarkerStyle.None, IsStyle = true)]
    public MarkerStyle MarkerStyle
    {
      get { return m_markerStyle; }
      set { UpdateProperty(ref m_markerStyle, value); }
    }

    [ManuscriptProperty("Marker color", Default = "DarkRed", IsStyle = true)]
    public Color MarkerColor
    {
      get { return m_markerColor; }
      set { UpdateProperty(ref m_markerColor, value); }
    }

    [ManuscriptProperty("Marker size", IsStyle = true)]
    public double MarkerSize
    {
      get { return m_markerSize; }
      set { UpdateProperty(ref m_markerSize, value); }
    }

    #endregion

    #region Forecast Colors

    [ManuscriptProperty("Graph forecast foreground color", Default = "White", ReadOnly = true)]
    public Color ForecastColor
    {
      get { return m_forecastColor; }
      set { UpdateProperty(ref m_forecastColor, value); }
    }

    /// <summary>
    /// Same pairing as GradientColor, but with the StartColor mirrored to ForecastColor.
    /// </summary>
    [ManuscriptPropertyMirror("StartColor", "ForecastColor", TransferBack="ApplyLegacy")]
    [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White", IsStyle = true)]
    public GradientColor ForecastGradientColor
    {
      get { return m_forecastGradientColor; }
      set { UpdateProperty(ref m_forecastGradientColor, value); }
    }

    [ManuscriptProperty("Graph forecast up color", IsStyle = true)]
    public Color ForecastUpColor
    {
      get { return m_forecastUpColor; }
      set { UpdateProperty(ref m_forecastUpColor, value); }
    }

    [ManuscriptProperty("Graph forecast down color", IsStyle = true)]
    public Color ForecastDownColor
    {
      get { return m_forecastDownColor; }
      set { UpdateProperty(ref m_forecastDownColor, value); }
    }

    [ManuscriptProperty("Graph forecast border color", IsStyle = true)]
    public Color ForecastBorderColor
    {
      get { return m_forecastBorderColor; }
      set { UpdateProperty(ref m_forecastBorderColor, value); }
    }

    [ManuscriptProperty("Graph forecast line width", Default = 2d, IsStyle = true)]
    public double ForecastLineWidth
    {
      get { return m_forecastLineWidth; }
      set { UpdateProperty(ref m_forecastLineWidth, value); }
    }

    [ManuscriptProperty("Graph forecast border width", Default = 0d, IsStyle = true)]
    public double ForecastBorderWidth
    {
      get { return m_forecastBorderWidth; }
      set { UpdateProperty(ref m_forecastBorderWidth, value); }
    }

    [ManuscriptProperty("Graph forecast line style", Default = LineDashStyle.Solid, IsStyle = true)]
    public LineDashStyle ForecastLineDashStyle
    {
      get { return m_forecastLineDashStyle; }
      set { UpdateProperty(ref m_forecastLineDashStyle, value); }
    }

    [ManuscriptProperty("Graph forecast marker style", Default = MarkerStyle.None, IsStyle = true)]
    public MarkerStyle ForecastMarkerStyle
    {
      get { return m_forecastMarkerStyle; }
      set { UpdateProperty(ref m_forecastMarkerStyle, value); }
    }

    [ManuscriptProperty("Graph forecast marker color", IsStyle = true)]
    public Color ForecastMarkerColor
    {
      get { return m_forecastMarkerColor; }
      set { UpdateProperty(ref m_forecastMarkerColor, value); }
    }

    [ManuscriptProperty("Graph forecast marker size", IsStyle = true)]
    public double ForecastMarkerSize
    {
      get { return m_forecastMarkerSize; }
      set { UpdateProperty(ref m_forecastMarkerSize, value); }
    }

    #endregion

    [ManuscriptProperty("Graph index", Default = Int32.MaxValue)]
    public int GraphIndex
    {
      get { return m_graphIndex; }
      set { UpdateProperty(ref m_graphIndex, value); }
    }

    [ManuscriptProperty("Use alternate scale", Default = false)]
    public bool UseAlternateScale
    {
      get { return m_useAlternateScale; }
      set { UpdateProperty(ref m_useAlternateScale, value); }
    }

    [ManuscriptProperty("Include negative values", Default = false)]
    public bool IncludeNegativeValues
    {
      get { return m_includeNegativeValues; }
      set { UpdateProperty(ref m_includeNegativeValues, value); }
    }

    [ManuscriptProperty("Legend text mode", Default = ChartTitleMode.Automatic)]
    public ChartTitleMode LegendTextMode
    {
      get { return m_legendTextMode; }
      set
      {
        if(value != m_legendTextMode)
        {
          // Worked out before the field changes, since visibility only changes when the mode moves
          // into or out of Hidden. Automatic to Hidden raises both notifications, while a change
          // between two modes other than Hidden raises only LegendTextMode.
          bool changesLabelVisibility = value == ChartTitleMode.Hidden || m_legendTextMode == ChartTitleMode.Hidden;
          m_legendTextMode = value;
          OnPropertyChanged("LegendTextMode");
          if(changesLabelVisibility)
          {
            OnPropertyChanged("HideFromLegend");
          }
        }
      }
    }

    /// <summary>
    /// Has no field of its own and is computed from LegendTextMode, so the LegendTextMode setter
    /// raises its notification.
    /// </summary>
    public bool HideFromLegend
    {
      get { return LegendTextMode == ChartTitleMode.Hidden; }
    }

    [ManuscriptProperty("Legend text")]
    public string CustomLegendText
    {
      get { return m_customLegendText; }
      set { UpdateProperty(ref m_customLegendText, value); }
    }

    [ManuscriptNestedProperty]
    public ChartLabelProperties LegendLabelProperties
    {
      get { return m_legendLabelProperties; }
      set { UpdateProperty(ref m_legendLabelProperties, value); }
    }

    [ManuscriptNestedProperty]
    public ChartLabelProperties ValueLabels
    {
      get { return m_valueLabels; }
      set { UpdateProperty(ref m_valueLabels, value); }
    }

    /// <summary>
    /// Lists the names for which GetDefaultValue has a value; every other name gives false, and
    /// derived classes add names by overriding and falling back to this method.
    /// </summary>
    public virtual bool HasDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case "LineWidth":
        case "MarkerSize":
        case "ForecastLineWidth":
        case "ForecastDownColor":
        case "ForecastMarkerSize":
        case "ForecastColor":
        case "ForecastUpColor":
        case "ForecastBorderColor":
        case "ForecastMarkerColor":
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Line width and marker size defaults come from the constructor arguments and forecast colours
    /// from the static half-transparent values. ForecastGradientColor gets a fresh GradientColor on
    /// each call.
    /// </summary>
    public virtual object GetDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case "LineWidth":
        case "ForecastLineWidth":
          return m_defaultLineWidth;
        case "MarkerSize":
        case "ForecastMarkerSize":
          return m_defaultMarkerSize;
        case "ForecastColor":
          return DefaultForecastColor;
        case "ForecastGradientColor":
          return new GradientColor(DefaultForecastColor);
        case "ForecastUpColor":
          return DefaultForecastUpColor;
        case "ForecastDownColor":
          return DefaultForecastDownColor;
        case "ForecastBorderColor":
          return DefaultForecastBorderColor;
        case "ForecastMarkerColor":
          return DefaultForecastMarkerColor;
      }
      // Any name not matched above throws instead of returning null, so callers should only ask
      // for names handled here or in an override.
      throw new ArgumentOutOfRangeException("propertyName", propertyName, "Unhandled property name. ");
    }
  }
}

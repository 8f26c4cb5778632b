/*
 * Holds the styling values for one indexed series style: height, fill colors and gradients, border
 * and line widths, dash style and markers, each in a regular and a forecast variant, plus a string
 * Source property for most of them. The index passed to the constructor is the only state the
 * computed defaults depend on. GetDefaultValue turns that index into a palette color, a marker
 * style and a line width step, so styles with different indexes differ. HasDefaultValue accepts
 * the same 19 names that GetDefaultValue answers, so callers can check it first and avoid the
 * exception thrown for any other name. Every setter goes through UpdateProperty from the base
 * class.
 */
using System;

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  [ManuscriptGenerator]
  public class GraphTemplateProperties : PropertyChangedBase, IPropertyDefault, IGraphTemplate
  {
    /// <summary>
    /// The index fixes every computed default: palette color, marker style and line width step. It
    /// is readonly, so those defaults cannot shift after construction.
    /// </summary>
    public GraphTemplateProperties(int index)
    {
      m_index = index;
    }

    [ManuscriptProperty("Graph template height")]
    public double Height
    {
      get => m_height;
      set => UpdateProperty(ref m_height, value);
    }

    /// <summary>
    /// Read-only in its attribute with a Default of White, while GetDefaultValue derives it from
    /// the index; the mirror attribute on GradientColor refers to this property by the literal
    /// "Color".
    /// </summary>
    [ManuscriptProperty("Graph template color", ReadOnly = true, Default = "White")]
    public Color Color
    {
      get => m_color;
      set => UpdateProperty(ref m_color, value);
    }

    /// <summary>
    /// The mirror names StartColor and Color as strings rather than with nameof, so the compiler
    /// does not catch a rename of either property.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "White")]
    [ManuscriptPropertyMirror("StartColor", "Color", TransferBack = nameof(GradientColorType.ApplyLegacy))]
    public GradientColor GradientColor
    {
      get => m_gradientColor;
      set => UpdateProperty(ref m_gradientColor, value);
    }

    /// <summary>
    /// No index-based default: HasDefaultValue returns false for this name and GetDefaultValue
    /// throws for it, so its starting value is the DarkBlue from the field initializer, the same as
    /// the attribute's Default.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "DarkBlue")]
    public GradientColor GradientColorTwo
    {
      get => m_gradientColorTwo;
      set => UpdateProperty(ref m_gradientColorTwo, value);
    }

    [ManuscriptProperty("Graph template border color", IsStyle = true)]
    public Color BorderColor
    {
      get => m_borderColor;
      set => UpdateProperty(ref m_borderColor, value);
    }

    [ManuscriptProperty("Graph template line width", IsStyle = true)]
    public double LineWidth
    {
      get => m_lineWidth;
      set => UpdateProperty(ref m_lineWidth, value);
    }

    [ManuscriptProperty("Graph template border width", IsStyle = true)]
    public double BorderWidth
    {
      get => m_borderWidth;
      set => UpdateProperty(ref m_borderWidth, value);
    }

    [ManuscriptProperty("Graph template line dash style", IsStyle = true)]
    public LineDashStyle LineDashStyle
    {
      get => m_lineDashStyle;
      set => UpdateProperty(ref m_lineDashStyle, value);
    }

    [ManuscriptProperty("Graph template marker style", IsStyle = true)]
    public MarkerStyle MarkerStyle
    {
      get => m_markerStyle;
      set => UpdateProperty(ref m_markerStyle, value);
    }

    [ManuscriptProperty("Graph template marker color", IsStyle = true)]
    public Color MarkerColor
    {
      get => m_markerColor;
      set => UpdateProperty(ref m_markerColor, value);
    }

    [ManuscriptProperty("Graph template marker size", IsStyle = true)]
    public double MarkerSize
    {
      get => m_markerSize;
      set => UpdateProperty(ref m_markerSize, value);
    }

    /// <summary>
    /// Like Color, this is read-only in its attribute; its computed default is the index color with
    /// alpha lowered by HalfTransparent.
    /// </summary>
    [ManuscriptProperty("Graph template forecast color", ReadOnly = true, Default = "White")]
    public Color ForecastColor
    {
      get => m_forecastColor;
      set => UpdateProperty(ref m_forecastColor, value);
    }

    /// <summary>
    /// Same string-named mirror as on GradientColor, linking this gradient's StartColor to
    /// ForecastColor.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "White")]
    [ManuscriptPropertyMirror("StartColor", "ForecastColor", TransferBack = nameof(GradientColorType.ApplyLegacy))]
    public GradientColor ForecastGradientColor
    {
      get => m_forecastGradientColor;
      set => UpdateProperty(ref m_forecastGradientColor, value);
    }

    /// <summary>
    /// Like GradientColorTwo, this has no computed default; the Blue from the field initializer,
    /// also given as the attribute's Default, is its starting value.
    /// </summary>
    [ManuscriptNestedProperty(TreatAsValueType = true, IsStyle = true, Default = "Blue")]    
    public GradientColor ForecastGradientColorTwo
    {
      get => m_forecastGradientColorTwo;
      set => UpdateProperty(ref m_forecastGradientColorTwo, value);
    }

    [ManuscriptProperty("Graph template forecast border color", IsStyle = true)]
    public Color ForecastBorderColor
    {
      get => m_forecastBorderColor;
      set => UpdateProperty(ref m_forecastBorderColor, value);
    }

    [ManuscriptProperty("Graph template forecast line width", IsStyle = true)]
    public double ForecastLineWidth
    {
      get => m_forecastLineWidth;
      set => UpdateProperty(ref m_forecastLineWidth, value);
    }

    [ManuscriptProperty("Graph template forecast border width", IsStyle = true)]
    public double ForecastBorderWidth
    {
      get => m_forecastBorderWidth;
      set => UpdateProperty(ref m_forecastBorderWidth, value);
    }

    [ManuscriptProperty("Graph template forecast line dash style", IsStyle = true)]
    public LineDashStyle ForecastLineDashStyle
    {
      get => m_forecastLineDashStyle;
      set => UpdateProperty(ref m_forecastLineDashStyle, value);
    }

    [ManuscriptProperty("Graph template forecast marker style", IsStyle = true)]
    public MarkerStyle ForecastMarkerStyle
    {
      get => m_forecastMarkerStyle;
      set => UpdateProperty(ref m_forecastMarkerStyle, value);
    }

    [ManuscriptProperty("Graph template forecast marker color", IsStyle = true)]
    public Color ForecastMarkerColor
    {
      get => m_forecastMarkerColor;
      set => UpdateProperty(ref m_forecastMarkerColor, value);
    }

    [ManuscriptProperty("Graph template forecast marker size", IsStyle = true)]
    public double ForecastMarkerSize
    {
      get => m_forecastMarkerSize;
      set => UpdateProperty(ref m_forecastMarkerSize, value);
    }

    /// <summary>
    /// Returns true for exactly the 19 names GetDefaultValue handles, and false for everything
    /// else, including both "Two" gradients, every Source property and null. A name added to one
    /// switch must be added to the other, or GetDefaultValue will throw for a name reported as
    /// having a default.
    /// </summary>
    public bool HasDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(Height):
        case nameof(Color):
        case nameof(GradientColor):
        case nameof(LineDashStyle):
        case nameof(ForecastColor):
        case nameof(BorderColor):
        case nameof(MarkerColor):
        case nameof(BorderWidth):
        case nameof(MarkerStyle):
        case nameof(LineWidth):
        case nameof(MarkerSize):
        case nameof(ForecastGradientColor):
        case nameof(ForecastLineDashStyle):
        case nameof(ForecastBorderColor):
        case nameof(ForecastMarkerColor):
        case nameof(ForecastBorderWidth):
        case nameof(ForecastMarkerStyle):
        case nameof(ForecastLineWidth):
        case nameof(ForecastMarkerSize):
          return true;

        default:
          return false;
      }
    }

    /// <summary>
    /// The palette is parsed once, when the type is initialized; a malformed string here would make
    /// ColorConverter throw during type initialization, and every use of the class would then fail.
    /// </summary>
    private static readonly Color TemplateColor1 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFBB272E");
    private static readonly Color TemplateColor2 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2769BB");
    private static readonly Color TemplateColor3 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFAfBB27");
    private static readonly Color TemplateColor4 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFBB7927");
    private static readonly Color TemplateColor5 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF3E27BB");
    private static readonly Color TemplateColor6 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF27BB5B");
    private static readonly Color TemplateColor7 = (Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF9627BB");

    /// <summary>
    /// Only alpha is nonzero, so subtracting this from another Color leaves red, green and blue
    /// unchanged and lowers alpha by 128: an opaque palette color (alpha 255) comes out with alpha
    /// about 127, roughly half transparent.
    /// </summary>
    private static readonly Color HalfTransparent = Color.FromArgb(128, 0, 0, 0);

    /// <summary>
    /// Builds each value afresh on every call, including a new GradientColor instance for the
    /// gradient cases, and throws ArgumentOutOfRangeException for any name outside the 19 that
    /// HasDefaultValue accepts.
    /// </summary>
    public object GetDefaultValue(string propertyName)
    {
      switch (propertyName)
      {
        case nameof(Height):
          return 20.0;
        case nameof(Color):
          return GetTemplateColor();
        case nameof(GradientColor):
          return new GradientColor(GetTemplateColor());
        case nameof(ForecastColor):
          // Forecast fills reuse the index color with reduced alpha, so the forecast part keeps
          // the same hue but is drawn about half transparent.
          return GetTemplateColor() - HalfTransparent;
        case nameof(ForecastGradientColor):
          return new GradientColor(GetTemplateColor() - HalfTransparent);
        case nameof(BorderColor):
        case nameof(ForecastBorderColor):
          // Both border colors are black at about half alpha, whatever the index.
          return Colors.Black - HalfTransparent;
        case nameof(LineWidth):
        case nameof(ForecastLineWidth):
          // Integer division raises the width every 16 indexes: 0 to 15 give 2.0, 16 to 31 give
          // 4.0, and 32 gives 6.0.
          return ((m_index / 16) + 1) * 2.0;
        case nameof(BorderWidth):
        case nameof(ForecastBorderWidth):
          return 0.0;
        case nameof(LineDashStyle):
        case nameof(ForecastLineDashStyle):
          return LineDashStyle.Solid;
        case nameof(MarkerStyle):
        case nameof(ForecastMarkerStyle):
          // Main and forecast markers share the same index-derived style.
          return GetTemplateMarkerStyle();
        case nameof(MarkerColor):
          return GetTemplateColor();
        case nameof(ForecastMarkerColor):
          return GetTemplateColor() - HalfTransparent;
        case nameof(MarkerSize):
        case nameof(ForecastMarkerSize):
          return 8.0;
        default:
          throw new ArgumentOutOfRangeException(nameof(propertyName), propertyName, "No default.");
      }
    }

    /// <summary>
    /// Picks one of the seven palette colors by m_index % 8: index 0 gives TemplateColor1, 6 gives
    /// TemplateColor7, 7 falls through to black, and 9 wraps to TemplateColor2. A negative index
    /// gives a negative remainder in C#, which also lands on black.
    /// </summary>
    private Color GetTemplateColor()
    {
      switch (m_index % 8)
      {
        case 0:
          return TemplateColor1;
        case 1:
          return TemplateColor2;
        case 2:
          return TemplateColor3;
        case 3:
          return TemplateColor4;
        case 4:
          return TemplateColor5;
        case 5:
          return TemplateColor6;
        case 6:
          return TemplateColor7;
        default:
          return Colors.Black;
      }
    }

    /// <summary>
    /// Casts m_index % 6 straight to the enum, so the marker repeats every six indexes while the
    /// color repeats every eight; a given pair of color and marker recurs only every 24 indexes.
    /// For example, index 7 gives marker value 1 with black.
    /// </summary>
    private MarkerStyle GetTemplateMarkerStyle()
    {
      return (MarkerStyle)(m_index % 6);
    }
    /// <summary>
    /// Each Source property holds a string and names its target in VariableTargets as a literal, so
    /// renaming a target property means editing the matching string. Color and ForecastColor have
    /// no Source property.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Height" })]
    public string HeightSource
    {
      get => m_heightSource;
      set => UpdateProperty(ref m_heightSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "GradientColor" })]
    public string GradientColorSource
    {
      get => m_gradientColorSource;
      set => UpdateProperty(ref m_gradientColorSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "GradientColorTwo" })]
    public string GradientColorTwoSource
    {
      get => m_gradientColorTwoSource;
      set => UpdateProperty(ref m_gradientColorTwoSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderColor" })]
    public string BorderColorSource
    {
      get => m_borderColorSource;
      set => UpdateProperty(ref m_borderColorSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineWidth" })]
    public string LineWidthSource
    {
      get => m_lineWidthSource;
      set => UpdateProperty(ref m_lineWidthSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "BorderWidth" })]
    public string BorderWidthSource
    {
      get => m_borderWidthSource;
      set => UpdateProperty(ref m_borderWidthSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "LineDashStyle" })]
    public string LineDashStyleSource
    {
      get => m_lineDashStyleSource;
      set => UpdateProperty(ref m_lineDashStyleSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerStyle" })]
    public string MarkerStyleSource
    {
      get => m_markerStyleSource;
      set => UpdateProperty(ref m_markerStyleSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerColor" })]
    public string MarkerColorSource
    {
      get => m_markerColorSource;
      set => UpdateProperty(ref m_markerColorSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "MarkerSize" })]
    public string MarkerSizeSource
    {
      get => m_markerSizeSource;
      set => UpdateProperty(ref m_markerSizeSource, value);
    }
    /// <summary>
    /// The forecast sources pair one for one with the forecast style properties, the same way the
    /// main sources pair with the main ones.
    /// </summary>
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastGradientColor" })]
    public string ForecastGradientColorSource
    {
      get => m_forecastGradientColorSource;
      set => UpdateProperty(ref m_forecastGradientColorSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastGradientColorTwo" })]
    public string ForecastGradientColorTwoSource
    {
      get => m_forecastGradientColorTwoSource;
      set => UpdateProperty(ref m_forecastGradientColorTwoSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastBorderColor" })]
    public string ForecastBorderColorSource
    {
      get => m_forecastBorderColorSource;
      set => UpdateProperty(ref m_forecastBorderColorSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastLineWidth" })]
    public string ForecastLineWidthSource
    {
      get => m_forecastLineWidthSource;
      set => UpdateProperty(ref m_forecastLineWidthSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastBorderWidth" })]
    public string ForecastBorderWidthSource
    {
      get => m_forecastBorderWidthSource;
      set => UpdateProperty(ref m_forecastBorderWidthSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastLineDashStyle" })]
    public string ForecastLineDashStyleSource
    {
      get => m_forecastLineDashStyleSource;
      set => UpdateProperty(ref m_forecastLineDashStyleSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerStyle" })]
    public string ForecastMarkerStyleSource
    {
      get => m_forecastMarkerStyleSource;
      set => UpdateProperty(ref m_forecastMarkerStyleSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerColor" })]
    public string ForecastMarkerColorSource
    {
      get => m_forecastMarkerColorSource;
      set => UpdateProperty(ref m_forecastMarkerColorSource, value);
    }
    [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "ForecastMarkerSize" })]
    public string ForecastMarkerSizeSource
    {
      get => m_forecastMarkerSizeSource;
      set => UpdateProperty(ref m_forecastMarkerSizeSource, value);
    }

    /// <summary>
    /// Set once in the constructor; GetTemplateColor, GetTemplateMarkerStyle and the line width
    /// case all read it.
    /// </summary>
    private readonly int m_index;

    /// <summary>
    /// Fields without initializers start at their type defaults (zero, default(Color), enum value
    /// 0); the index-based values apply only when a caller asks GetDefaultValue for them.
    /// </summary>
    private double           m_height;
    private Color            m_color;
    /// <summary>
    /// The gradient fields are created up front rather than left null; the two "Two" gradients
    /// start at the same named colors their attributes list as Default, so a change to one should
    /// be made to the other too.
    /// </summary>
    private GradientColor    m_gradientColor = new GradientColor(default(Color));
    private GradientColor    m_gradientColorTwo = new GradientColor((Color)System.Windows.Media.ColorConverter.ConvertFromString("DarkBlue"));
    private Color            m_borderColor;
    private double           m_lineWidth;
    private double           m_borderWidth;
    private LineDashStyle    m_lineDashStyle;
    private MarkerStyle      m_markerStyle;
    private Color            m_markerColor;
    private double           m_markerSize;
    private Color            m_forecastColor;
    private GradientColor    m_forecastGradientColor = new GradientColor(default(Color));
    private GradientColor    m_forecastGradientColorTwo = new GradientColor((Color)System.Windows.Media.ColorConverter.ConvertFromString("Blue"));
    private Color            m_forecastBorderColor;
    private double           m_forecastLineWidth;
    private double           m_forecastBorderWidth;
    private LineDashStyle    m_forecastLineDashStyle;
    private double           m_forecastMarkerSize;
    private Color            m_forecastMarkerColor;
    private MarkerStyle      m_forecastMarkerStyle;
    private string           m_heightSource;
    private string           m_gradientColorSource;
    private string           m_gradientColorTwoSource;
    private string           m_borderColorSource;
    private string           m_lineWidthSource;
    private string           m_borderWidthSource;
    private string           m_lineDashStyleSource;
    private string           m_markerStyleSource;
    private string           m_markerColorSource;
    private string           m_markerSizeSource;
    private string           m_forecastGradientColorSource;
    private string           m_forecastGradientColorTwoSource;
    private string           m_forecastBorderColorSource;
    private string           m_forecastLineWidthSource;
    private string           m_forecastBorderWidthSource;
    private string           m_forecastLineDashStyleSource;
    private string           m_forecastMarkerStyleSource;
    private string           m_forecastMarkerColorSource;
    private string           m_forecastMarkerSizeSource;
  }
}

/*
 * Holds the look of one time-chart graph template: the series color and gradient, up, down and
 * border colors, line and marker settings, a matching forecast set, and styling for legend, value
 * and axis value labels. An instance is built in one of two ways. The three-argument constructor
 * fills the series and forecast settings from the GetTemplate* helpers; forecast colors are made
 * half transparent. The parameterless JsonConstructor relies only on field initializers. Public
 * setters store through UpdateProperty. Each gradient property is tied to a flat color property by
 * a mirror attribute on StartColor with ApplyLegacy as the transfer back.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses;
using System.Windows.Media;
using ZallaRen.Common.Enums;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public partial class TemplateGraphProperties : PropertyChangedBase, IPropertyDefault, IGraphTemplate
    {
        private Color m_color;
        private GradientColor m_gradientColor;
        /// <summary>
        /// The up, down and border colors are set by initializers, not by the constructor, so both
        /// constructors start them at the same values.
        /// </summary>
        private Color m_upColor = Colors.Green;
        private Color m_downColor = Colors.DarkRed;
        private Color m_borderColor = Colors.Black;

        private double m_lineWidth;
        private double m_borderWidth;
        private LineDashStyle m_lineDashStyle;
        /// <summary>
        /// Readonly and assigned only in the three-argument constructor. An instance built through
        /// the JsonConstructor keeps false here, and 0 in m_defaultMarkerSize and m_templateIndex.
        /// </summary>
        private readonly bool m_defaultNoLine;
        private MarkerStyle m_markerStyle;
        private Color m_markerColor;
        private double m_markerSize;
        /// <summary>
        /// Kept apart from m_markerSize so the size passed to the constructor stays available after
        /// MarkerSize is changed.
        /// </summary>
        private readonly double m_defaultMarkerSize;
        private Color m_forecastColor;
        private GradientColor m_forecastGradientColor;
        /// <summary>
        /// Each forecast initializer is the main default passed through MakeHalfTransparent, so
        /// forecast bars and borders start as the same hues as the non-forecast ones.
        /// </summary>
        private Color m_forecastUpColor = Colors.Green.MakeHalfTransparent();
        private Color m_forecastDownColor = Colors.DarkRed.MakeHalfTransparent();
        private Color m_forecastBorderColor = Colors.Black.MakeHalfTransparent();
        private double m_forecastLineWidth;
        private double m_forecastBorderWidth;
        private LineDashStyle m_forecastLineDashStyle;
        private MarkerStyle m_forecastMarkerStyle;
        private Color m_forecastMarkerColor;
        private double m_forecastMarkerSize;
        private readonly int m_templateIndex;
        /// <summary>
        /// This gradient and the flat color on the next line both start from the same ARGB value,
        /// so the mirrored StartColor and LegendLabelBackgroundColor agree before anything is set.
        /// That value is also the "#40C0C0C0" written as Default in the attributes below.
        /// </summary>
        private GradientColor m_legendLabelBackground = new GradientColor(Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0));
        private Color m_legendLabelBackgroundColor = Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);
        private Color m_legendLabelTextColor = Colors.Black;
        private FontFamily? m_legendLabelFontFamily;

        /// <summary>
        /// The gradient is the editable value. Its StartColor is mirrored onto
        /// LegendLabelBackgroundColor, and ApplyLegacy is named as the way back.
        /// </summary>
        [ManuscriptPropertyMirror("StartColor", "LegendLabelBackgroundColor", TransferBack = "ApplyLegacy")]
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
        public GradientColor LegendLabelBackground
        {
            get => m_legendLabelBackground;
            set => UpdateProperty(ref m_legendLabelBackground, value);
        }

        /// <summary>
        /// Marked ReadOnly in its attribute; it is the flat side of the LegendLabelBackground
        /// mirror.
        /// </summary>
        [ManuscriptProperty("Graph template legend label background color", Default = "#40C0C0C0", ReadOnly = true)]
        public Color LegendLabelBackgroundColor
        {
            get => m_legendLabelBackgroundColor;
            set => UpdateProperty(ref m_legendLabelBackgroundColor, value);
        }


        [ManuscriptProperty("Graph template legend label text color", Default = "Black")]
        public Color LegendLabelTextColor
        {
            get => m_legendLabelTextColor;
            set => UpdateProperty(ref m_legendLabelTextColor, value);
        }

        /// <summary>
        /// All five font properties name the same VariableSource, LegendLabelFontSource, and each
        /// picks a different Field: Family, Size, Style, Weight or Stretch. Together they take one
        /// font setting apart.
        /// </summary>
        [ManuscriptProperty("Graph template legend label font family", VariableSource = nameof(LegendLabelFontSource))]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily LegendLabelFontFamily
        {
            // The backing field has no initializer, so this returns null until a family is set,
            // even though the property type is not marked nullable.
            get => m_legendLabelFontFamily;
            set => UpdateProperty(ref m_legendLabelFontFamily, value);
        }

        /// <summary>
        /// The legend label defaults are written as literals: 12 here, then Normal, Gray, 1, false
        /// and 2. They equal the values of the GetTemplateLabel* helpers below but do not call
        /// them, so changing a helper leaves the legend defaults as they are.
        /// </summary>
        private double m_legendLabelFontSize = 12d;

        [ManuscriptProperty("Graph template legend label font size", Default = "12", VariableSource = nameof(LegendLabelFontSource))]
        [ManuscriptVariable(Field = "Size")]
        public double LegendLabelFontSize
        {
            get => m_legendLabelFontSize;
            set => UpdateProperty(ref m_legendLabelFontSize, value);
        }

        private FontStyle m_legendLabelFontStyle = FontStyles.Normal;

        [ManuscriptProperty("Graph template legend label font style", VariableSource = nameof(LegendLabelFontSource))]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle LegendLabelFontStyle
        {
            get => m_legendLabelFontStyle;
            set => UpdateProperty(ref m_legendLabelFontStyle, value);
        }

        private FontWeight m_legendLabelFontWeight = FontWeights.Normal;

        [ManuscriptProperty("Graph template legend label font weight", VariableSource = nameof(LegendLabelFontSource))]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight LegendLabelFontWeight
        {
            get => m_legendLabelFontWeight;
            set => UpdateProperty(ref m_legendLabelFontWeight, value);
        }

        private FontStretch m_legendLabelFontStretch = FontStretches.Normal;

        [ManuscriptProperty("Graph template legend label font stretch", VariableSource = nameof(LegendLabelFontSource))]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch LegendLabelFontStretch
        {
            get => m_legendLabelFontStretch;
            set => UpdateProperty(ref m_legendLabelFontStretch, value);
        }

        private Color m_legendLabelBorderColor = Colors.Gray;

        [ManuscriptProperty("Graph template legend label border color")]
        public Color LegendLabelBorderColor
        {
            get => m_legendLabelBorderColor;
            set => UpdateProperty(ref m_legendLabelBorderColor, value);
        }

        private double m_legendLabelBorderWidth = 1d;

        [ManuscriptProperty("Graph template legend label border width")]
        public double LegendLabelBorderWidth
        {
            get => m_legendLabelBorderWidth;
            set => UpdateProperty(ref m_legendLabelBorderWidth, value);
        }

        private bool m_legendLabelBorderRounding;

        [ManuscriptProperty("Rounded corners on graph template legend label border")]
        public bool LegendLabelBorderRounding
        {
            get => m_legendLabelBorderRounding;
            set => UpdateProperty(ref m_legendLabelBorderRounding, value);
        }

        private double m_legendLabelMargin = 2d;

        [ManuscriptProperty("Graph template legend label margin")]
        public double LegendLabelMargin
        {
            get => m_legendLabelMargin;
            set => UpdateProperty(ref m_legendLabelMargin, value);
        }
       


        /// <summary>
        /// These helpers are static because C# field initializers cannot reference instance
        /// members. The value label and axis value label fields below call them for their defaults.
        /// </summary>
        private static Color GetTemplateLabelBackgroundColor() => Color.FromArgb(0x40, 0xC0, 0xC0, 0xC0);

        /// <summary>
        /// Not static, unlike its neighbours: it delegates to GetTemplateColor, so its result
        /// follows the template color and not a fixed value.
        /// </summary>
        private Color GetTemplateLabelTextColor() => GetTemplateColor();

        /// <summary>
        /// Null means no font family is chosen for value and axis value labels by default.
        /// </summary>
        private static FontFamily? GetTemplateLabelFontFamily() => null;
        private static double GetTemplateLabelFontSize() => 12d;
        private static FontStyle GetTemplateLabelFontStyle() => FontStyles.Normal;
        private static FontWeight GetTemplateLabelFontWeight() => FontWeights.Normal;
        private static FontStretch GetTemplateLabelFontStretch() => FontStretches.Normal;
        private static Color GetTemplateLabelBorderColor() => Colors.Gray;
        private static double GetTemplateLabelBorderWidth() => 1d;
        private static bool GetTemplateLabelBorderRounding() => false;
        private static double GetTemplateLabelMargin() => 2d;
        private static TextAlignment GetTemplateTextAlignment() => TextAlignment.Left;



        /// <summary>
        /// The value label block repeats the legend label pattern. It has a flat background color
        /// and a mirrored gradient, text color, five font parts sharing ValueLabelFontSource,
        /// border, rounding and margin. Here the defaults come from the static helpers.
        /// </summary>
        private Color m_valueLabelBackgroundColor = GetTemplateLabelBackgroundColor();

        [ManuscriptProperty("Graph template value label background color", Default = "#40C0C0C0", ReadOnly = true)]
        public Color ValueLabelBackgroundColor
        {
            get => m_valueLabelBackgroundColor;
            set => UpdateProperty(ref m_valueLabelBackgroundColor, value);
        }

        /// <summary>
        /// Built from the same helper result as m_valueLabelBackgroundColor, so the mirrored
        /// StartColor and the flat color start equal.
        /// </summary>
        private GradientColor m_valueLabelBackground = new GradientColor(GetTemplateLabelBackgroundColor());

        /// <summary>
        /// StartColor is mirrored to ValueLabelBackgroundColor, with ApplyLegacy as the transfer
        /// back.
        /// </summary>
        [ManuscriptPropertyMirror("StartColor", "ValueLabelBackgroundColor", TransferBack = "ApplyLegacy")]
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
        public GradientColor ValueLabelBackground
        {
            get => m_valueLabelBackground;
            set => UpdateProperty(ref m_valueLabelBackground, value);
        }

        /// <summary>
        /// A literal Black, matching the attribute's Default, and not GetTemplateLabelTextColor,
        /// which would follow the template color.
        /// </summary>
        private Color m_valueLabelTextColor = Colors.Black;

        [ManuscriptProperty("Graph template value label text color", Default = "Black")]
        public Color ValueLabelTextColor
        {
            get => m_valueLabelTextColor;
            set => UpdateProperty(ref m_valueLabelTextColor, value);
        }

        private FontFamily? m_valueLabelFontFamily = GetTemplateLabelFontFamily();

        /// <summary>
        /// Shares ValueLabelFontSource with the other four value label font properties; the Field
        /// picks the family part.
        /// </summary>
        [ManuscriptProperty("Graph template value label font family", VariableSource = nameof(ValueLabelFontSource))]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily ValueLabelFontFamily
        {
            get => m_valueLabelFontFamily;
            set => UpdateProperty(ref m_valueLabelFontFamily, value);
        }

        private double m_valueLabelFontSize = GetTemplateLabelFontSize();

        [ManuscriptProperty("Graph template value label font size", Default = "12", VariableSource = nameof(ValueLabelFontSource))]
        [ManuscriptVariable(Field = "Size")]
        public double ValueLabelFontSize
        {
            get => m_valueLabelFontSize;
            set => UpdateProperty(ref m_valueLabelFontSize, value);
        }

        private FontStyle m_valueLabelFontStyle = GetTemplateLabelFontStyle();

        [ManuscriptProperty("Graph template value label font style", VariableSource = nameof(ValueLabelFontSource))]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle ValueLabelFontStyle
        {
            get => m_valueLabelFontStyle;
            set => UpdateProperty(ref m_valueLabelFontStyle, value);
        }

        private FontWeight m_valueLabelFontWeight = GetTemplateLabelFontWeight();

        [ManuscriptProperty("Graph template value label font weight", VariableSource = nameof(ValueLabelFontSource))]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight ValueLabelFontWeight
        {
            get => m_valueLabelFontWeight;
            set => UpdateProperty(ref m_valueLabelFontWeight, value);
        }

        private FontStretch m_valueLabelFontStretch = GetTemplateLabelFontStretch();

        [ManuscriptProperty("Graph template value label font stretch", VariableSource = nameof(ValueLabelFontSource))]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch ValueLabelFontStretch
        {
            get => m_valueLabelFontStretch;
            set => UpdateProperty(ref m_valueLabelFontStretch, value);
        }

        private Color m_valueLabelBorderColor = GetTemplateLabelBorderColor();

        [ManuscriptProperty("Graph template value label border color")]
        public Color ValueLabelBorderColor
        {
            get => m_valueLabelBorderColor;
            set => UpdateProperty(ref m_valueLabelBorderColor, value);
        }

        private double m_valueLabelBorderWidth = GetTemplateLabelBorderWidth();

        [ManuscriptProperty("Graph value legend label border width")]
        public double ValueLabelBorderWidth
        {
            get => m_valueLabelBorderWidth;
            set => UpdateProperty(ref m_valueLabelBorderWidth, value);
        }

        /// <summary>
        /// Starts false through GetTemplateLabelBorderRounding, the same default the legend label
        /// gets by having no initializer.
        /// </summary>
        private bool m_valueLabelBorderRounding = GetTemplateLabelBorderRounding();

        [ManuscriptProperty("Rounded corners on graph template value label border")]
        public bool ValueLabelBorderRounding
        {
            get => m_valueLabelBorderRounding;
            set => UpdateProperty(ref m_valueLabelBorderRounding, value);
        }

        private double m_valueLabelMargin = GetTemplateLabelMargin();

        [ManuscriptProperty("Graph template value label margin")]
        public double ValueLabelMargin
        {
            get => m_valueLabelMargin;
            set => UpdateProperty(ref m_valueLabelMargin, value);
        }

        /// <summary>
        /// The axis value label group repeats the value label defaults. It adds a text alignment,
        /// from GetTemplateTextAlignment, and a horizontal alignment. Its gradient is mirrored onto
        /// AxisValueLabelBackgroundColor.
        /// </summary>
        private GradientColor m_axisValueLabelBackground = new GradientColor(GetTemplateLabelBackgroundColor());

        [ManuscriptPropertyMirror("StartColor", "AxisValueLabelBackgroundColor", TransferBack = "ApplyLegacy")]
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#40C0C0C0")]
        public GradientColor AxisValueLabelBackground
        {
            get => m_axisValueLabelBackground;
            set => UpdateProperty(ref m_axisValueLabelBackground, value);
        }

        /// <summary>
        /// Starts equal to the gradient's start color above, so the mirror pair agree at
        /// construction.
        /// </summary>
        private Color m_axisValueLabelBackgroundColor = GetTemplateLabelBackgroundColor();

        private Color m_axisValueLabelTextColor = Colors.Black;

        private FontFamily? m_axisValueLabelFontFamily = GetTemplateLabelFontFamily();

        private double m_axisValueLabelFontSize = GetTemplateLabelFontSize();

        private FontStyle m_axisValueLabelFontStyle = GetTemplateLabelFontStyle();

        private FontWeight m_axisValueLabelFontWeight = GetTemplateLabelFontWeight();

        private FontStretch m_axisValueLabelFontStretch = GetTemplateLabelFontStretch();

        /// <summary>
        /// Starts as Left, from GetTemplateTextAlignment, the only use of that helper here.
        /// </summary>
        private TextAlignment m_axisValueLabelAlignment = GetTemplateTextAlignment();

        private Color m_axisValueLabelBorderColor = GetTemplateLabelBorderColor();

        private double m_axisValueLabelBorderWidth = GetTemplateLabelBorderWidth();

        /// <summary>
        /// Has no initializer and so starts false, the same value GetTemplateLabelBorderRounding
        /// would give.
        /// </summary>
        private bool m_axisValueLabelBorderRounding;

        private double m_axisValueLabelMargin = GetTemplateLabelMargin();

        /// <summary>
        /// Starts as Stretch, a literal with no matching GetTemplate helper.
        /// </summary>
        private HorizontalAlignment m_axisValueLabelHorizontalAlignment = HorizontalAlignment.Stretch;

        /// <summary>
        /// templateIndex is stored first, then the series color is read from GetTemplateColor and
        /// wrapped in a new GradientColor, so the gradient's StartColor equals Color from the
        /// start. Line width, dash style, marker style and marker color come from the GetTemplate*
        /// helpers. Marker sizes take defaultMarkerSize directly. Border widths are not set here
        /// and stay 0.
        /// </summary>
        public TemplateGraphProperties(int templateIndex, bool defaultNoLine, double defaultMarkerSize)
        {
            m_templateIndex = templateIndex;
            m_color = GetTemplateColor();
            // Must follow the m_color assignment; it copies m_color into the gradient, and the two
            // are then kept paired by the mirror on GradientColor.
            m_gradientColor = new GradientColor(m_color);

            // Assigned before GetTemplateLineWidth and GetTemplateLineDashStyle are called below.
            m_defaultNoLine = defaultNoLine;

            m_lineWidth = GetTemplateLineWidth();
            m_lineDashStyle = GetTemplateLineDashStyle();
            m_markerStyle = GetTemplateMarkerStyle();
            m_markerColor = GetTemplateColor();

            m_defaultMarkerSize = defaultMarkerSize;
            // The working size and the kept default both begin as the same constructor argument;
            // only MarkerSize changes afterwards.
            m_markerSize = defaultMarkerSize;

            // The forecast color is the template color made half transparent, not the White named
            // as Default in the ForecastColor attribute.
            m_forecastColor = GetTemplateColor().MakeHalfTransparent();
            // Built from m_forecastColor just after it is set, so ForecastGradientColor.StartColor
            // and ForecastColor begin equal.
            m_forecastGradientColor = new GradientColor(m_forecastColor);

            m_forecastLineWidth = GetTemplateLineWidth();
            m_forecastLineDashStyle = GetTemplateLineDashStyle();
            m_forecastMarkerStyle = GetTemplateMarkerStyle();
            // The forecast marker color is also derived from the template color, made half
            // transparent like m_forecastColor.
            m_forecastMarkerColor = GetTemplateColor().MakeHalfTransparent();
            m_forecastMarkerSize = defaultMarkerSize;
        }

        /// <summary>
        /// Fields with no initializer keep their default values here: a zeroed Color, 0 widths and
        /// sizes, default enum values and null references. They keep them until deserialization
        /// assigns them.
        /// </summary>
        [JsonConstructor]
        public TemplateGraphProperties()
        {
            // Set via JSON deserialization.  This constructor called before
            // deserialized values are applied, and so the constructor should not
            // set any default values.  Those should be declared above.
        }

        /// <summary>
        /// JsonIgnore keeps Color out of System.Text.Json, so after the JsonConstructor m_color
        /// holds only what other code assigns to it. The Manuscript attribute marks it ReadOnly.
        /// </summary>
        [ManuscriptProperty("Graph template color", ReadOnly = true)]
        [JsonIgnore]
        public Color Color
        {
            get => m_color;
            set => UpdateProperty(ref m_color, value);
        }

        // This property exists for save migration purposes from versions that only provided
        // a single color for the default template and a gradient color for custom templates.
        // They are mirrored to the base color and the new property is saved as the "base" option.
        //
        // Any new template gradient properties should use this new gradient set, and store
        // new values to the base Gradient.StartColor property.  A mirror can be established for
        // the new gradient color property to the base color property for the save source and
        // the transfer back target is the new "ApplyLegacy" method on the gradient.

        [ManuscriptPropertyMirror("StartColor", "Color", TransferBack = "ApplyLegacy")]
        [ManuscriptNestedProperty(TreatAsValueType = true)]
        public GradientColor GradientColor
        {
            get => m_gradientColor;
            set => UpdateProperty(ref m_gradientColor, value);
        }

        /// <summary>
        /// UpColor and DownColor are separate from Color and have fixed defaults, Green and
        /// DarkRed, that do not depend on the template.
        /// </summary>
        [ManuscriptProperty("Graph template up color")]
        public Color UpColor
        {
            get => m_upColor;
            set => UpdateProperty(ref m_upColor, value);
        }

        [ManuscriptProperty("Graph template down color")]
        public Color DownColor
        {
            get => m_downColor;
            set => UpdateProperty(ref m_downColor, value);
        }

        [ManuscriptProperty("Graph template border color")]
        public Color BorderColor
        {
            get => m_borderColor;
            set => UpdateProperty(ref m_borderColor, value);
        }


        /// <summary>
        /// The value comes from GetTemplateLineWidth in the three-argument constructor and is 0
        /// after the JsonConstructor.
        /// </summary>
        [ManuscriptProperty("Graph template line width")]
        public double LineWidth
        {
            get => m_lineWidth;
            set => UpdateProperty(ref m_lineWidth, value);
        }

        /// <summary>
        /// Never set by either constructor, so it starts at 0 unless assigned.
        /// </summary>
        [ManuscriptProperty("Graph template border width")]
        public double BorderWidth
        {
            get => m_borderWidth;
            set => UpdateProperty(ref m_borderWidth, value);
        }

        [ManuscriptProperty("Graph template line dash style")]
        public LineDashStyle LineDashStyle
        {
            get => m_lineDashStyle;
            set => UpdateProperty(ref m_lineDashStyle, value);
        }

        [ManuscriptProperty("Graph template marker style")]
        public MarkerStyle MarkerStyle
        {
            get => m_markerStyle;
            set => UpdateProperty(ref m_markerStyle, value);
        }

        [ManuscriptProperty("Graph template marker color")]
        public Color MarkerColor
        {
            get => m_markerColor;
            set => UpdateProperty(ref m_markerColor, value);
        }

        

        /// <summary>
        /// Starts at defaultMarkerSize when the three-argument constructor is used.
        /// </summary>
        [ManuscriptProperty("Graph template marker size")]
        public double MarkerSize
        {
            get => m_markerSize;
            set => UpdateProperty(ref m_markerSize, value);
        }

        /// <summary>
        /// Marked ReadOnly; it is the flat side of the ForecastGradientColor mirror.
        /// </summary>
        [ManuscriptProperty("Graph template forecast color", ReadOnly = true, Default = "White")]
        public Color ForecastColor
        {
            get => m_forecastColor;
            set => UpdateProperty(ref m_forecastColor, value);
        }

        // This property exists for save migration purposes from versions that only provided
        // a single color for the default template and a gradient color for custom templates.
        // They are mirrored to the base color and the new property is saved as the "base" option.
        //
        // Any new template gradient properties should use this new gradient set, and store
        // new values to the base Gradient.StartColor property.  A mirror can be established for
        // the new gradient color property to the base color property for the save source and
        // the transfer back target is the new "ApplyLegacy" method on the gradient.

        [ManuscriptPropertyMirror("StartColor", "ForecastColor", TransferBack = "ApplyLegacy")]
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "White")]
        public GradientColor ForecastGradientColor
        {
            get => m_forecastGradientColor;
            set => UpdateProperty(ref m_forecastGradientColor, value);
        }

        /// <summary>
        /// Starts half transparent Green from its initializer, unlike UpColor, which is fully
        /// opaque.
        /// </summary>
        [ManuscriptProperty("Graph template forecast up color")]
        public Color ForecastUpColor
        {
            get => m_forecastUpColor;
            set => UpdateProperty(ref m_forecastUpColor, value);
        }

        [ManuscriptProperty("Graph template forecast down color")]
        public Color ForecastDownColor
        {
            get => m_forecastDownColor;
            set => UpdateProperty(ref m_forecastDownColor, value);
        }

        [ManuscriptProperty("Graph template forecast border color")]
        public Color ForecastBorderColor
        {
            get => m_forecastBorderColor;
            set => UpdateProperty(ref m_forecastBorderColor, value);
        }

        /// <summary>
        /// Gets the same GetTemplateLineWidth value as LineWidth in the three-argument constructor,
        /// but the two are stored and changed separately.
        /// </summary>
        [ManuscriptProperty("Graph template forecast line width")]
        public double ForecastLineWidth
        {
            get => m_forecastLineWidth;
            set => UpdateProperty(ref m_forecastLineWidth, value);
        }

        /// <summary>
        /// Like BorderWidth, it is not set by either constructor and starts at 0.
        /// </summary>
        [ManuscriptProperty("Graph template forecast border width")]
        public double ForecastBorderWidth
        {
            get => m_forecastBorderWidth;
            set => UpdateProperty(ref m_forecastBorderWidth, value);
        }

        [ManuscriptProperty("Graph template forecast line dash style")]
        public LineDashStyle ForecastLineDashStyle
        {
            get => m_forecastLineDashStyle;
            set => UpdateProperty(ref m_forecastLineDashStyle, value);
        }

        [ManuscriptProperty("Graph template forecast marker style")]
        public MarkerStyle ForecastMarkerStyle
        {
            get => m_forecastMarkerStyle;
            set => UpdateProperty(ref m_forecastMarkerStyle, value);
        }

        [ManuscriptProperty("Graph template forecast marker color")]
        public Color ForecastMarkerColor
        {
            get => m_forecastMarkerColor;
            set => UpdateProperty(ref m_forecastMarkerColor, value);
        }

        /// <summary>
        /// Starts at the same defaultMarkerSize as MarkerSize, but is stored separately.
        /// </summary>
        [ManuscriptProperty("Graph template forecast marker size")]
        public double ForecastMarkerSize
        {
            get => m_forecastMarkerSize;
            set => UpdateProperty(ref m_forecastMarkerSize, value);
        }

        /// <summary>
        /// One source-name string per setting or setting group. None has an initializer, so each
        /// starts null. Each label kind has a single font field, to match the one VariableSource
        /// name shared by its five font properties.
        /// </summary>
        private string m_gradientColorSource;
        private string m_upColorSource;
        private string m_downColorSource;
        private string m_borderColorSource;
        private string m_lineWidthSource;
        private string m_borderWidthSource;
        private string m_lineDashStyleSource;
        private string m_markerStyleSource;
        private string m_markerColorSource;
        private string m_markerSizeSource;
        private string m_forecastGradientColorSource;
        private string m_forecastUpColorSource;
        private string m_forecastDownColorSource;
        private string m_forecastBorderColorSource;
        private string m_forecastLineWidthSource;
        private string m_forecastBorderWidthSource;
        private string m_forecastLineDashStyleSource;
        private string m_forecastMarkerStyleSource;
        private string m_forecastMarkerColorSource;
        private string m_forecastMarkerSizeSource;
        private string m_legendLabelBackgroundSource;
        private string m_legendLabelTextColorSource;
        /// <summary>
        /// One field covers the legend label's family, size, style, weight and stretch, matching
        /// LegendLabelFontSource.
        /// </summary>
        private string m_legendLabelFontSource;
        private string m_legendLabelBorderColorSource;
        private string m_legendLabelBorderWidthSource;
        private string m_legendLabelBorderRoundingSource;
        private string m_legendLabelMarginSource;
        private string m_valueLabelBackgroundSource;
        private string m_valueLabelTextColorSource;
        /// <summary>
        /// One field covers all five value label font parts, matching ValueLabelFontSource.
        /// </summary>
        private string m_valueLabelFontSource;
        private string m_valueLabelBorderColorSource;
        private string m_valueLabelBorderWidthSource;
        private string m_valueLabelBorderRoundingSource;
        private string m_valueLabelMarginSource;
        private string m_axisValueLabelBackgroundSource;
        private string m_axisValueLabelTextColorSource;
        /// <summary>
        /// Like the legend and value label font fields, a single field serves the whole axis value
        /// label font.
        /// </summary>
        private string m_axisValueLabelFontSource;
        private string m_axisValueLabelAlignmentSource;
        private string m_axisValueLabelBorderColorSource;
        private string m_axisValueLabelBorderWidthSource;
        private string m_axisValueLabelBorderRoundingSource;
        private string m_axisValueLabelMarginSource;
        /// <summary>
        /// Separate from m_axisValueLabelAlignmentSource; the text alignment and the horizontal
        /// alignment each have their own source.
        /// </summary>
        private string m_axisValueLabelHorizontalAlignmentSource;
    }
}

/*
 * Holds the settings of a time chart legend as one bindable object: visibility, font, colors,
 * border, placement, fit, ordering and sample sizes. Each public value sits in a private field,
 * and every setter passes that field by reference to the inherited UpdateProperty, so no setter
 * validates, clamps or derives anything. Most values carry a ManuscriptProperty attribute with a
 * declared default, and many field initializers repeat those defaults. A second block pairs almost
 * every manuscript property with a string "Variable source" property whose VariableTargets name
 * it. Only ActualShowLegend, ExpressionContext and the read-only BackgroundColor have no source.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// The ManuscriptGenerator attribute on the class goes with the per-property Manuscript
    /// attributes below. The class adds no constructor or methods, so all of its state lives in the
    /// fields.
    /// </summary>
    [ManuscriptGenerator]
    public class LegendProperties : PropertyChangedBase
    {
        /// <summary>
        /// These three visibility flags start true, the same as their declared defaults, so a new
        /// instance reports all three as on.
        /// </summary>
        private bool m_showAnalysisInLegend = true;
        private bool m_showListDescriptionInLegend = true;
        private bool m_showLegend = true;
        private Color m_textColor = Colors.Black;

        /// <summary>
        /// Starts false, matching the declared default of ShowLegendLabels. Fields below with no
        /// initializer likewise start at their type's default: false, 0, null or the enum's zero
        /// value.
        /// </summary>
        private bool m_showLegendLabels;
        /// <summary>
        /// The double 12 matches the "12" that FontSize declares as a string default; the unit this
        /// size is meant in is held separately in m_selectedFontUnit.
        /// </summary>
        private double m_fontSize = 12;
        /// <summary>
        /// Starts null, and FontFamily declares no default, so FontFamily returns null until a
        /// value is assigned.
        /// </summary>
        private FontFamily m_fontFamily;
        private FontUnit m_selectedFontUnit;
        /// <summary>
        /// Style, weight and stretch start at Normal, Normal and Medium and declare no default in
        /// their attributes. With family, size and unit they form the group that FontSource
        /// targets.
        /// </summary>
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;
        /// <summary>
        /// The border starts LightBlue, 1 wide and rounded, matching the declared defaults of
        /// BorderColor, BorderWidth and BorderRounding.
        /// </summary>
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1;
        private bool m_borderRounding = true;
        /// <summary>
        /// Right and Bottom start at 0.5, while Left and Top below start at 0; each matches its
        /// declared default.
        /// </summary>
        private double m_right = 0.5;
        private double m_bottom = 0.5;
        /// <summary>
        /// Starts at 4, the saved default of Margin, so a fresh instance and one restored without a
        /// stored margin have the same margin.
        /// </summary>
        private double m_margin = 4;
        /// <summary>
        /// Horizontal fit starts off and vertical fit on, the same as their declared defaults.
        /// </summary>
        private bool m_horizontalFit;
        private bool m_verticalFit = true;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Stretch;
        private bool m_isReversed;
        private bool m_hideForecast;
        /// <summary>
        /// Distance 10, sample size 10 and item spacing 4 match the declared defaults of Distance,
        /// SampleSize and Spacing.
        /// </summary>
        private double m_distance = 10;
        private int m_sampleSize = 10;
        private double m_spacing = 4;

        /// <summary>
        /// Backing field for ActualShowLegend. Unlike m_showLegend it starts false and has no
        /// declared default.
        /// </summary>
        private bool m_actualShowLegend;

        /// <summary>
        /// Starts null. ExpressionContext is a presentation property, not a manuscript one, and no
        /// source targets it.
        /// </summary>
        private IExpressionContext m_expressionContext;
        private LegendLayoutMode m_layoutMode;
        private LegendLocation m_location;

        private double m_left;
        private double m_top;
        /// <summary>
        /// Has no initializer, so Background is null on a new instance even though its attribute
        /// declares "#0C000000" as the default. Only m_backgroundColor starts at that color.
        /// </summary>
        private GradientColor m_background;
        /// <summary>
        /// Color.FromArgb(12, 0, 0, 0) is black at alpha 12 of 255. It is the same color as the
        /// "#0C000000" default written in WPF's #AARRGGBB form, so a new instance already holds the
        /// declared BackgroundColor.
        /// </summary>
        private Color m_backgroundColor = Color.FromArgb(12, 0, 0, 0);

        /// <summary>
        /// Starts at NaN, matching the saved default, so a new instance and a default-loaded one
        /// agree here.
        /// </summary>
        private double m_sampleWidth = double.NaN;

        #region Get & Set

        /// <summary>
        /// Presentation-only, with no manuscript default or source. Nothing in this class writes it
        /// from ShowLegend, so the two values stay independent until a caller sets this one.
        /// </summary>
        [PresentationProperty]
        public bool ActualShowLegend
        {
            get { return m_actualShowLegend; }
            set { UpdateProperty(ref m_actualShowLegend, value); }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }

        [ManuscriptProperty("Legend location", Default = LegendLocation.Inside)]
        public LegendLocation Location
        {
            get { return m_location; }
            set { UpdateProperty(ref m_location, value); }
        }

        [ManuscriptProperty("Show analysis in legend", Default = true)]
        public bool ShowAnalysisInLegend
        {
            get { return m_showAnalysisInLegend; }
            set { UpdateProperty(ref m_showAnalysisInLegend, value); }
        }

        [ManuscriptProperty("", Default = true)]
        public bool ShowListDescriptionInLegend
        {
            get { return m_showListDescriptionInLegend; }
            set { UpdateProperty(ref m_showListDescriptionInLegend, value); }
        }

        [ManuscriptProperty("Show legend", Default = true)]
        public bool ShowLegend
        {
            get { return m_showLegend; }
            set { UpdateProperty(ref m_showLegend, value); }
        }

        [ManuscriptProperty("Show legend labels", Default = false)]
        public bool ShowLegendLabels
        {
            get { return m_showLegendLabels; }
            set { UpdateProperty(ref m_showLegendLabels, value); }
        }

        /// <summary>
        /// Declared as a nested property with TreatAsValueType and the same "#0C000000" default as
        /// BackgroundColor. The mirror attribute pairs this GradientColor's StartColor with
        /// BackgroundColor and names "ApplyLegacy" for the transfer back. BackgroundSource targets
        /// this property, not BackgroundColor.
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#0C000000"), ManuscriptPropertyMirror(nameof(GradientColor.StartColor), nameof(BackgroundColor), TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get { return m_background; }
            set { UpdateProperty(ref m_background, value); }
        }

        /// <summary>
        /// Marked ReadOnly and given no variable source of its own. The mirror on Background names
        /// it as the counterpart of Background's StartColor.
        /// </summary>
        [ManuscriptProperty("Ornament background color", Default = "#0C000000", ReadOnly = true)]
        public Color BackgroundColor
        {
            get { return m_backgroundColor; }
            set { UpdateProperty(ref m_backgroundColor, value); }
        }

        [ManuscriptProperty("Legend text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value); }
        }

        /// <summary>
        /// This property and the five font properties after it all name FontSource as their
        /// variable source, each with a distinct Field: Family, Size, Unit, Style, Weight and
        /// Stretch.
        /// </summary>
        [ManuscriptProperty("Legend font family", VariableSource = nameof(FontSource)), ManuscriptVariableAttribute(Field = "Family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        /// <summary>
        /// The default is declared as the string "12", while the backing field starts at the double
        /// 12.
        /// </summary>
        [ManuscriptProperty("Legend font size", Default = "12", VariableSource = nameof(FontSource)), ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        [ManuscriptProperty("Font unit", Default = FontUnit.Points, VariableSource = nameof(FontSource)), ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get { return m_selectedFontUnit; }
            set { UpdateProperty(ref m_selectedFontUnit, value); }
        }

        [ManuscriptProperty("Legend font style", VariableSource = nameof(FontSource)), ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        [ManuscriptProperty("Legend font weight", VariableSource = nameof(FontSource)), ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Legend font strech", VariableSource = nameof(FontSource)), ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

        [ManuscriptProperty("Legend border color", Default = "LightBlue")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }

        [ManuscriptProperty("Legend border width", Default = 1d)]
        public double BorderWidth
        {
            get { return m_borderWidth; }
            set { UpdateProperty(ref m_borderWidth, value); }
        }

        [ManuscriptProperty("Rounded corners on legend border", Default = true)]
        public bool BorderRounding
        {
            get { return m_borderRounding; }
            set { UpdateProperty(ref m_borderRounding, value); }
        }

        [ManuscriptProperty("Legend layout mode", Default = LegendLayoutMode.Ornament)]
        public LegendLayoutMode LayoutMode
        {
            get { return m_layoutMode; }
            set { UpdateProperty(ref m_layoutMode, value); }
        }

        /// <summary>
        /// Left, Right, Top and Bottom are four independent doubles. No setter checks them against
        /// each other, so Left greater than Right, or Top greater than Bottom, is stored as given.
        /// </summary>
        [ManuscriptProperty("Legend left position", Default = 0d)]
        public double Left
        {
            get { return m_left; }
            set { UpdateProperty(ref m_left, value); }
        }

        [ManuscriptProperty("Legend right position", Default = 0.5d)]
        public double Right
        {
            get { return m_right; }
            set { UpdateProperty(ref m_right, value); }
        }

        [ManuscriptProperty("Legend top position", Default = 0d)]
        public double Top
        {
            get { return m_top; }
            set { UpdateProperty(ref m_top, value); }
        }

        [ManuscriptProperty("Legend bottom position", Default = 0.5d)]
        public double Bottom
        {
            get { return m_bottom; }
            set { UpdateProperty(ref m_bottom, value); }
        }

        [ManuscriptProperty("Legend margin", Default = 4d)]
        public double Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }

        [ManuscriptProperty("Legend item spacing", Default = 4d)]
        public double Spacing
        {
            get { return m_spacing; }
            set { UpdateProperty(ref m_spacing, value); }
        }

        [ManuscriptProperty("Legend horizontal fit", Default = false)]
        public bool HorizontalFit
        {
            get { return m_horizontalFit; }
            set { UpdateProperty(ref m_horizontalFit, value); }
        }

        [ManuscriptProperty("Legend vertical fit", Default = true)]
        public bool VerticalFit
        {
            get { return m_verticalFit; }
            set { UpdateProperty(ref m_verticalFit, value); }
        }

        [ManuscriptProperty("Legend alignment", Default = HorizontalAlignment.Stretch)]
        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set { UpdateProperty(ref m_alignment, value); }
        }

        [ManuscriptProperty("Show legend items in reverse order", Default = false)]
        public bool IsReversed
        {
            get { return m_isReversed; }
            set { UpdateProperty(ref m_isReversed, value); }
        }

        [ManuscriptProperty("Distance", Default = 10d)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }

        /// <summary>
        /// An int, unlike the double Distance and SampleWidth, so fractional values can't be stored
        /// here. The declared default 10 is an int literal to match.
        /// </summary>
        [ManuscriptProperty("Sample height", Default = 10)]
        public int SampleSize
        {
            get { return m_sampleSize; }
            set { UpdateProperty(ref m_sampleSize, value); }
        }

        /// <summary>
        /// NaN differs from every width, 0 included, and NaN == NaN is false. Code that checks
        /// whether a width was set must therefore use double.IsNaN rather than compare against the
        /// default.
        /// </summary>
        [ManuscriptProperty("Sample width", Default = double.NaN)]
        public double SampleWidth
        {
            get { return m_sampleWidth; }
            set { UpdateProperty(ref m_sampleWidth, value); }
        }

        [ManuscriptProperty("Hide forecast", Default = false)]
        public bool HideForecast
        {
            get { return m_hideForecast; }
            set { UpdateProperty(ref m_hideForecast, value); }
        }

        #endregion Get & Set

        #region Variable Sources

        /// <summary>
        /// Each Source property below is a string that starts null and is declared with IsSource =
        /// true and the label "Variable source". Its VariableTargets list names the property it
        /// feeds, with one target each except FontSource.
        /// </summary>
        private string m_locationSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Location) })]
        public string LocationSource { get => m_locationSource; set => UpdateProperty(ref m_locationSource, value); }


        private string m_showAnalysisInLegendSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowAnalysisInLegend) })]
        public string ShowAnalysisInLegendSource { get => m_showAnalysisInLegendSource; set => UpdateProperty(ref m_showAnalysisInLegendSource, value); }


        private string m_showListDescriptionInLegendSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowListDescriptionInLegend) })]
        public string ShowListDescriptionInLegendSource { get => m_showListDescriptionInLegendSource; set => UpdateProperty(ref m_showListDescriptionInLegendSource, value); }


        private string m_showLegendSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLegend) })]
        public string ShowLegendSource { get => m_showLegendSource; set => UpdateProperty(ref m_showLegendSource, value); }


        private string m_showLegendLabelsSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(ShowLegendLabels) })]
        public string ShowLegendLabelsSource { get => m_showLegendLabelsSource; set => UpdateProperty(ref m_showLegendLabelsSource, value); }


        private string m_backgroundSource;

        /// <summary>
        /// Targets Background only, and BackgroundColor has no source of its own.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Background) })]
        public string BackgroundSource { get => m_backgroundSource; set => UpdateProperty(ref m_backgroundSource, value); }


        private string m_textColorSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextColor) })]
        public string TextColorSource { get => m_textColorSource; set => UpdateProperty(ref m_textColorSource, value); }


        private string m_fontSource;

        /// <summary>
        /// This is the only source with several targets: FontFamily, FontSize, SelectedFontUnit,
        /// FontStyle, FontWeight and FontStretch. Their ManuscriptVariable Field values tell the
        /// six parts apart.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(FontFamily), nameof(FontSize), nameof(SelectedFontUnit), nameof(FontStyle), nameof(FontWeight), nameof(FontStretch) })]
        public string FontSource { get => m_fontSource; set => UpdateProperty(ref m_fontSource, value); }


        private string m_borderColorSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderColor) })]
        public string BorderColorSource { get => m_borderColorSource; set => UpdateProperty(ref m_borderColorSource, value); }


        private string m_borderWidthSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderWidth) })]
        public string BorderWidthSource { get => m_borderWidthSource; set => UpdateProperty(ref m_borderWidthSource, value); }


        private string m_borderRoundingSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(BorderRounding) })]
        public string BorderRoundingSource { get => m_borderRoundingSource; set => UpdateProperty(ref m_borderRoundingSource, value); }


        private string m_layoutModeSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(LayoutMode) })]
        public string LayoutModeSource { get => m_layoutModeSource; set => UpdateProperty(ref m_layoutModeSource, value); }


        private string m_leftSource;

        /// <summary>
        /// Each edge position has its own source, so Left, Right, Top and Bottom can each take a
        /// different source string.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Left) })]
        public string LeftSource { get => m_leftSource; set => UpdateProperty(ref m_leftSource, value); }


        private string m_rightSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Right) })]
        public string RightSource { get => m_rightSource; set => UpdateProperty(ref m_rightSource, value); }


        private string m_topSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Top) })]
        public string TopSource { get => m_topSource; set => UpdateProperty(ref m_topSource, value); }


        private string m_bottomSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Bottom) })]
        public string BottomSource { get => m_bottomSource; set => UpdateProperty(ref m_bottomSource, value); }


        private string m_marginSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Margin) })]
        public string MarginSource { get => m_marginSource; set => UpdateProperty(ref m_marginSource, value); }


        private string m_spacingSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Spacing) })]
        public string SpacingSource { get => m_spacingSource; set => UpdateProperty(ref m_spacingSource, value); }


        private string m_horizontalFitSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HorizontalFit) })]
        public string HorizontalFitSource { get => m_horizontalFitSource; set => UpdateProperty(ref m_horizontalFitSource, value); }

        private string m_verticalFitSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(VerticalFit) })]
        public string VerticalFitSource { get => m_verticalFitSource; set => UpdateProperty(ref m_verticalFitSource, value); }


        private string m_alignmentSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Alignment) })]
        public string AlignmentSource { get => m_alignmentSource; set => UpdateProperty(ref m_alignmentSource, value); }


        private string m_isReversedSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(IsReversed) })]
        public string IsReversedSource { get => m_isReversedSource; set => UpdateProperty(ref m_isReversedSource, value); }


        private string m_distanceSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Distance) })]
        public string DistanceSource { get => m_distanceSource; set => UpdateProperty(ref m_distanceSource, value); }


        private string m_sampleSizeSource;

        /// <summary>
        /// Feeds the int SampleSize, while the SampleWidthSource below feeds the double
        /// SampleWidth, whose default is NaN.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SampleSize) })]
        public string SampleSizeSource { get => m_sampleSizeSource; set => UpdateProperty(ref m_sampleSizeSource, value); }

        private string m_sampleWidthSource;

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(SampleWidth) })]
        public string SampleWidthSource { get => m_sampleWidthSource; set => UpdateProperty(ref m_sampleWidthSource, value); }


        private string m_hideForecastSource;

        /// <summary>
        /// HideForecast is the last target. ActualShowLegend, ExpressionContext and BackgroundColor
        /// are the only properties with no source.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(HideForecast) })]
        public string HideForecastSource { get => m_hideForecastSource; set => UpdateProperty(ref m_hideForecastSource, value); }

        #endregion Variable Sources
    }
}

using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    [ManuscriptGenerator]
    public class CopyrightProperties : PropertyChangedBase
    {
        private ChartTitleMode m_titleMode;
        private FontFamily m_fontFamily;
        /// <summary>
        /// Starts at 10, the same number FontSize declares as its Default, so a new instance and
        /// one loaded with defaults agree on size.
        /// </summary>
        private double m_fontSize = 10;
        private FontUnit m_selectedFontUnit;
        /// <summary>
        /// Style, weight and stretch start at the WPF normal and medium values, and their
        /// attributes declare no Default.
        /// </summary>
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;
        private string m_customTitle;
        /// <summary>
        /// Black and Right here match the Defaults on TextColor and Alignment, so both start the
        /// same whether created or loaded with defaults.
        /// </summary>
        private Color m_textColor = Colors.Black;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Right;
        private string m_title;
        private IExpressionContext m_expressionContext;
        private string m_svg;
        private CopyrightLogotypeMode m_logotypeMode;
        private Dock m_logotypeAlignmentToText;
        private double m_logotypeHeight = double.NaN;
        private double m_logotypeMarginToText;
        private HorizontalAlignment m_logotypeHorizontalAlignment;
        private VerticalAlignment m_logotypeVerticalAlignment;
        private VerticalAlignment m_textVerticalAlignment;
        /// <summary>
        /// Starts at 5, matching the 5.0 Default declared on Distance.
        /// </summary>
        private double m_distance = 5;

        /// <summary>
        /// Title and ExpressionContext carry PresentationProperty rather than ManuscriptProperty,
        /// so they have no label, Default or variable source, and no source below targets them.
        /// </summary>
        [PresentationProperty]
        public string Title
        {
            get { return m_title; }
            // The field is passed by ref so the inherited UpdateProperty can store the new value
            // in it; every setter in this class follows this pattern.
            set { UpdateProperty(ref m_title, value); }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }

        [ManuscriptProperty("Copyright mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get { return m_titleMode; }
            set { UpdateProperty(ref m_titleMode, value); }
        }

        /// <summary>
        /// CustomTitle is kept as its own string beside Title and TitleMode, with its own source,
        /// CustomTitleSource.
        /// </summary>
        [ManuscriptProperty("Copyright text")]
        public string CustomTitle
        {
            get { return m_customTitle; }
            set { UpdateProperty(ref m_customTitle, value); }
        }

        /// <summary>
        /// Each of the six font properties names FontSource as its VariableSource and carries a
        /// distinct ManuscriptVariable Field (Family, Size, Unit, Style, Weight, Stretch), so one
        /// source string serves all six and each is tagged with its own field name.
        /// </summary>
        [ManuscriptProperty("Copyright font family", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        [ManuscriptProperty("Copyright font size", Default = 10.0, VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        [ManuscriptProperty("Font unit", Default = FontUnit.Points, VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get { return m_selectedFontUnit; }
            set { UpdateProperty(ref m_selectedFontUnit, value); }
        }

        [ManuscriptProperty("Copyright font style", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        [ManuscriptProperty("Copyright font weight", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Copyright font strech", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

        /// <summary>
        /// The Default is written as the color name string "Black", which matches the Colors.Black
        /// field initializer.
        /// </summary>
        [ManuscriptProperty("Copyright text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value); }
        }

        [ManuscriptProperty("Copyright text alignment", Default = HorizontalAlignment.Right)]
        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set { UpdateProperty(ref m_alignment, value); }
        }

        [ManuscriptProperty("Svg", Default = "")]
        public string Svg
        {
            get { return m_svg; }
            set { UpdateProperty(ref m_svg, value); }
        }

        [ManuscriptProperty("Logotype Mode", Default = CopyrightLogotypeMode.Quanovel)]
        public CopyrightLogotypeMode LogotypeMode
        {
            get { return m_logotypeMode; }
            set { UpdateProperty(ref m_logotypeMode, value); }
        }

        /// <summary>
        /// The Dock value, its own source LogotypeAlignmentToTextSource, and the margin, height and
        /// alignment properties below form the logotype placement group, each settable on its own.
        /// </summary>
        [ManuscriptProperty("Logotype Alignment To Text", Default = Dock.Right)]
        public Dock LogotypeAlignmentToText
        {
            get { return m_logotypeAlignmentToText; }
            set { UpdateProperty(ref m_logotypeAlignmentToText, value); }
        }

        /// <summary>
        /// NaN is the declared default here, and the field itself starts at NaN, so a new instance
        /// and a loaded default give the same height.
        /// </summary>
        [ManuscriptProperty("Logotype Height", Default = double.NaN)]
        public double LogotypeHeight
        {
            get { return m_logotypeHeight; }
            set { UpdateProperty(ref m_logotypeHeight, value); }
        }

        [ManuscriptProperty("Logotype Margin To Text", Default = 3.0)]
        public double LogotypeMarginToText
        {
            get { return m_logotypeMarginToText; }
            set { UpdateProperty(ref m_logotypeMarginToText, value); }
        }

        [ManuscriptProperty("Logotype Horizontal Alignment", Default = HorizontalAlignment.Right)]
        public HorizontalAlignment LogotypeHorizontalAlignment
        {
            get { return m_logotypeHorizontalAlignment; }
            set { UpdateProperty(ref m_logotypeHorizontalAlignment, value); }
        }

        [ManuscriptProperty("Logotype Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment LogotypeVerticalAlignment
        {
            get { return m_logotypeVerticalAlignment; }
            set { UpdateProperty(ref m_logotypeVerticalAlignment, value); }
        }

        [ManuscriptProperty("Text Vertical Alignment", Default = VerticalAlignment.Center)]
        public VerticalAlignment TextVerticalAlignment
        {
            get { return m_textVerticalAlignment; }
            set { UpdateProperty(ref m_textVerticalAlignment, value); }
        }

        [ManuscriptProperty("Distance", Default = 5.0)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }

        /// <summary>
        /// Each source property below has IsSource set and a VariableTargets list, and every
        /// ManuscriptProperty value above is named by exactly one of them: nineteen values across
        /// fourteen sources, with FontSource taking six.
        /// </summary>
        private string m_titleModeSource;
        private string m_customTitleSource;
        private string m_fontSource;
        private string m_textColorSource;
        private string m_alignmentSource;
        private string m_svgSource;
        private string m_logotypeModeSource;
        private string m_logotypeAlignmentToTextSource;
        private string m_logotypeHeightSource;
        private string m_logotypeMarginToTextSource;
        private string m_logotypeHorizontalAlignmentSource;
        private string m_logotypeVerticalAlignmentSource;
        private string m_textVerticalAlignmentSource;
        private string m_distanceSource;

        /// <summary>
        /// VariableTargets uses nameof, so the compiler checks the target names and a renamed value
        /// property is carried into this link.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(TitleMode) })]
        public string TitleModeSource
        {
            get { return m_titleModeSource; }
            set { UpdateProperty(ref m_titleModeSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(CustomTitle) })]
        public string CustomTitleSource
        {
            get { return m_customTitleSource; }
            set { UpdateProperty(ref m_customTitleSource, value); }
        }

        /// <summary>
        /// FontSource is the only multi-target source here. Adding a font property means listing it
        /// in this array and giving it VariableSource = nameof(FontSource) with its own Field name.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[]
        {
            nameof(FontFamily), nameof(FontSize), nameof(SelectedFontUnit),
            nameof(FontStyle), nameof(FontWeight), nameof(FontStretch)
        })]
        public string FontSource
        {
            get { return m_fontSource; }
            set { UpdateProperty(ref m_fontSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(TextColor) })]
        public string TextColorSource
        {
            get { return m_textColorSource; }
            set { UpdateProperty(ref m_textColorSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Alignment) })]
        public string AlignmentSource
        {
            get { return m_alignmentSource; }
            set { UpdateProperty(ref m_alignmentSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Svg) })]
        public string SvgSource
        {
            get { return m_svgSource; }
            set { UpdateProperty(ref m_svgSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeMode) })]
        public string LogotypeModeSource
        {
            get { return m_logotypeModeSource; }
            set { UpdateProperty(ref m_logotypeModeSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeAlignmentToText) })]
        public string LogotypeAlignmentToTextSource
        {
            get { return m_logotypeAlignmentToTextSource; }
            set { UpdateProperty(ref m_logotypeAlignmentToTextSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeHeight) })]
        public string LogotypeHeightSource
        {
            get { return m_logotypeHeightSource; }
            set { UpdateProperty(ref m_logotypeHeightSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeMarginToText) })]
        public string LogotypeMarginToTextSource
        {
            get { return m_logotypeMarginToTextSource; }
            set { UpdateProperty(ref m_logotypeMarginToTextSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeHorizontalAlignment) })]
        public string LogotypeHorizontalAlignmentSource
        {
            get { return m_logotypeHorizontalAlignmentSource; }
            set { UpdateProperty(ref m_logotypeHorizontalAlignmentSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(LogotypeVerticalAlignment) })]
        public string LogotypeVerticalAlignmentSource
        {
            get { return m_logotypeVerticalAlignmentSource; }
            set { UpdateProperty(ref m_logotypeVerticalAlignmentSource, value); }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(TextVerticalAlignment) })]
        public string TextVerticalAlignmentSource
        {
            get { return m_textVerticalAlignmentSource; }
            set { UpdateProperty(ref m_textVerticalAlignmentSource, value); }
        }

        /// <summary>
        /// Distance is the last value-and-source pair. A new value property follows the same shape:
        /// a backing field, a ManuscriptProperty value, and a source whose VariableTargets names
        /// it.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { nameof(Distance) })]
        public string DistanceSource
        {
            get { return m_distanceSource; }
            set { UpdateProperty(ref m_distanceSource, value); }
        }
    }
}

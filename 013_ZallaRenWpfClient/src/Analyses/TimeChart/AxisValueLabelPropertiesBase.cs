/*
 * Holds the editable appearance and text settings of a time-chart axis value label, each kept in a
 * backing field behind a property whose setter goes through UpdateProperty from
 * PropertyChangedBase. The Manuscript attributes on each property declare a description, a default
 * where one is given, and whether it counts as style. Every manuscript property except
 * BackgroundColor is also named in the VariableTargets list of a companion string property ending
 * in Source. The six font properties share one source, FontSource, and each carries its own Field
 * name. Two bool views, AlignHorizontally and AlignVertically, read and write the alignment enums
 * through static converters that the alignment properties also name as their value converters.
 */
using System.Windows;
using System.Windows.Media; 
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Utilities;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;  

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// The class has no logic beyond storing values, so what sets one member apart from another is
    /// in the attribute arguments. Fields for the style properties sit here with initializers, and
    /// the remaining fields are declared at the end of the class.
    /// </summary>
    [ManuscriptGenerator]
    public class AxisValueLabelPropertiesBase : PropertyChangedBase
    { 
        /// <summary>
        /// Starts as an opaque (alpha 0xFF) F5F5F5 gradient color. This is the same value as
        /// m_backgroundColor and as the "#FFF5F5F5" Default on both Background and BackgroundColor,
        /// so a fresh instance starts with the mirrored pair in agreement.
        /// </summary>
        private GradientColor m_background = new GradientColor(Color.FromArgb(0xFF, 0xF5, 0xF5, 0xF5));
        private Color m_backgroundColor = Color.FromArgb(0xFF, 0xF5, 0xF5, 0xF5);
        private Color m_textColor = Colors.Black;
        /// <summary>
        /// Left null; FontFamily declares no Default, unlike FontSize whose field and Default are
        /// both 12.
        /// </summary>
        private FontFamily m_fontFamily;
        private double m_fontSize = 12.0;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        /// <summary>
        /// Initialized to Medium, while the FontStretch property gives no Default value in its
        /// attribute.
        /// </summary>
        private FontStretch m_fontStretch = FontStretches.Medium;
        private FontUnit m_selectedFontUnit;
        /// <summary>
        /// Starts at the enum's zero value, which for TextAlignment is Left, the same as the
        /// Default declared on Alignment.
        /// </summary>
        private TextAlignment m_alignment;
        private Color m_borderColor = Colors.LightBlue;
        private double m_borderWidth = 1;
        private bool m_borderRounding = true;
        private double m_margin = 2;
        private string m_text;
        private ChartTitleMode m_textMode;
        /// <summary>
        /// Both alignments start at Stretch, which is what the bool converters return for false, so
        /// AlignHorizontally and AlignVertically read false on a new instance.
        /// </summary>
        private HorizontalAlignment m_horizontalAlignment = HorizontalAlignment.Stretch;
        private VerticalAlignment m_verticalAlignment = VerticalAlignment.Stretch;

        /// <summary>
        /// TextResult and ExpressionContext carry PresentationProperty rather than
        /// ManuscriptProperty and have no companion source property; their fields are declared at
        /// the end of the class.
        /// </summary>
        [PresentationProperty]
        public string TextResult
        {
            get
            {
                return m_textResult;
            }
            set
            {
                UpdateProperty(ref m_textResult, value);
            }
        }

        /// <summary>
        /// Stores whatever IExpressionContext reference is assigned; the setter does no null check.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get
            {
                return m_expressionContext;
            }
            set
            {
                UpdateProperty(ref m_expressionContext, value);
            }
        }
        
        /// <summary>
        /// The default is given as the enum value AxisValueLabelState.Default, and StateSource
        /// lists State as its only variable target.
        /// </summary>
        [ManuscriptProperty("Axis value label state",
            Default = AxisValueLabelState.Default)]
        public AxisValueLabelState State
        {
            get
            {
                return m_state;
            }
            set
            {
                UpdateProperty(ref m_state, value);
            }
        }
        
        /// <summary>
        /// The mirror attribute pairs the gradient's StartColor with BackgroundColor and names
        /// ApplyLegacy for the transfer back. BackgroundColor itself is declared ReadOnly, and only
        /// Background, not BackgroundColor, appears in a VariableTargets list (BackgroundSource).
        /// </summary>
        [ManuscriptNestedProperty(TreatAsValueType = true, Default = "#FFF5F5F5", IsStyle = true)]
        [ManuscriptPropertyMirror("StartColor", "BackgroundColor", TransferBack = "ApplyLegacy")]
        public GradientColor Background
        {
            get
            {
                return m_background;
            }
            set
            {
                UpdateProperty(ref m_background, value);
            }
        }

        /// <summary>
        /// No VariableTargets list in this class names this property, so it has no companion
        /// source.
        /// </summary>
        [ManuscriptProperty("Axis label background color", Default = "#FFF5F5F5", ReadOnly = true)]
        public Color BackgroundColor
        {
            get
            {
                return m_backgroundColor;
            }
            set
            {
                UpdateProperty(ref m_backgroundColor, value);
            }
        }

        [ManuscriptProperty("Axis label text color", Default = "Black", IsStyle = true)]
        public Color TextColor
        {
            get
            {
                return m_textColor;
            }
            set
            {
                UpdateProperty(ref m_textColor, value);
            }
        }

        /// <summary>
        /// The six font properties all name FontSource as VariableSource, each with a distinct
        /// Field (Family, Size, Unit, Style, Weight, Stretch). FontSource's VariableTargets lists
        /// the same six property names, and the Field names tell them apart within that one source.
        /// </summary>
        [ManuscriptProperty("Observation label font family", IsStyle = true, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get
            {
                return m_fontFamily;
            }
            set
            {
                UpdateProperty(ref m_fontFamily, value);
            }
        }

        [ManuscriptProperty("Axis label font size", Default = "12", IsStyle = true, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get
            {
                return m_fontSize;
            }
            set
            {
                UpdateProperty(ref m_fontSize, value);
            }
        }

        /// <summary>
        /// Unlike the other five font properties, this one is not marked IsStyle.
        /// </summary>
        [ManuscriptProperty("Font unit", Default = FontUnit.Absolute, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get
            {
                return m_selectedFontUnit;
            }
            set
            {
                UpdateProperty(ref m_selectedFontUnit, value);
            }
        }

        [ManuscriptProperty("Axis label font style", IsStyle = true, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get
            {
                return m_fontStyle;
            }
            set
            {
                UpdateProperty(ref m_fontStyle, value);
            }
        }

        [ManuscriptProperty("Axis label font weight", IsStyle = true, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get
            {
                return m_fontWeight;
            }
            set
            {
                UpdateProperty(ref m_fontWeight, value);
            }
        }

        [ManuscriptProperty("Axis label font strech", IsStyle = true, VariableSource = "FontSource")]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get
            {
                return m_fontStretch;
            }
            set
            {
                UpdateProperty(ref m_fontStretch, value);
            }
        }

        [ManuscriptProperty("Axis label text alignment", IsStyle = true, Default = TextAlignment.Left)]
        public TextAlignment Alignment
        {
            get
            {
                return m_alignment;
            }
            set
            {
                UpdateProperty(ref m_alignment, value);
            }
        }

        [ManuscriptProperty("Axis label border color", IsStyle = true, Default = "LightBlue")]
        public Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                UpdateProperty(ref m_borderColor, value);
            }
        }

        [ManuscriptProperty("Axis label border width", IsStyle = true, Default = 1d)]
        public double BorderWidth
        {
            get
            {
                return m_borderWidth;
            }
            set
            {
                UpdateProperty(ref m_borderWidth, value);
            }
        }

        [ManuscriptProperty("Rounded corners on axis label border", IsStyle = true, Default = true)]
        public bool BorderRounding
        {
            get
            {
                return m_borderRounding;
            }
            set
            {
                UpdateProperty(ref m_borderRounding, value);
            }
        }

        [ManuscriptProperty("Axis label margin", IsStyle = true, Default = 2.0)]
        public double Margin
        {
            get
            {
                return m_margin;
            }
            set
            {
                UpdateProperty(ref m_margin, value);
            }
        }

        [ManuscriptProperty("Axis label text", Default = "")]
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                UpdateProperty(ref m_text, value);
            }
        }

        /// <summary>
        /// Reuses the ChartTitleMode enum, with Automatic as the declared default.
        /// </summary>
        [ManuscriptProperty("Axis label text mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TextMode
        {
            get
            {
                return m_textMode;
            }
            set
            {
                UpdateProperty(ref m_textMode, value);
            }
        }

        /// <summary>
        /// The named ValueConverter takes a bool and maps true to Left and false to Stretch, so
        /// Center and Right can never come out of it.
        /// </summary>
        [ManuscriptProperty("Axis value label horizontal fit", 
            IsStyle = true, 
            Default = HorizontalAlignment.Stretch)]
        [ManuscriptVariable(ValueConverter = nameof(ConvertHorizontalAlignment))]
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return m_horizontalAlignment;
            }
            set
            {
                UpdateProperty(ref m_horizontalAlignment, value);
            }
        }

        /// <summary>
        /// Two-way choice only: ConvertHorizontalAlignment(true) gives Left,
        /// ConvertHorizontalAlignment(false) gives Stretch.
        /// </summary>
        public static HorizontalAlignment ConvertHorizontalAlignment(bool value)
        {
            return value ? HorizontalAlignment.Left : HorizontalAlignment.Stretch;
        }

        /// <summary>
        /// A bool view that is true only for Left. A round trip is lossy: with HorizontalAlignment
        /// = Center the getter returns false, and assigning that false back sets Stretch, so Center
        /// is lost. The setter has no UpdateProperty call of its own and relies on the
        /// HorizontalAlignment setter.
        /// </summary>
        public bool AlignHorizontally
        {
            get
            {
                return HorizontalAlignment == HorizontalAlignment.Left;
            }
            set
            {
                HorizontalAlignment = ConvertHorizontalAlignment(value);
            }
        }

        /// <summary>
        /// Unlike HorizontalAlignment, this property is not marked IsStyle; its converter maps true
        /// to Top and false to Stretch.
        /// </summary>
        [ManuscriptProperty("Axis value label vertical fit", 
            Default = VerticalAlignment.Stretch)]
        [ManuscriptVariable(ValueConverter = nameof(ConvertVerticalAlignment))]
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return m_verticalAlignment;
            }
            set
            {
                UpdateProperty(ref m_verticalAlignment, value);
            }
        }

        public static VerticalAlignment ConvertVerticalAlignment(bool value)
        {
            return value ? VerticalAlignment.Top : VerticalAlignment.Stretch;
        }

        /// <summary>
        /// True only for Top. With Center or Bottom the getter returns false, and writing that
        /// false back turns the value into Stretch, just as AlignHorizontally does.
        /// </summary>
        public bool AlignVertically
        {
            get
            {
                return VerticalAlignment == VerticalAlignment.Top;
            }
            set
            {
                VerticalAlignment = ConvertVerticalAlignment(value);
            }
        }

        /// <summary>
        /// Each Source property below is flagged IsSource and names its target properties as plain
        /// strings in VariableTargets. Renaming a target property without editing its list leaves
        /// the list naming a property that no longer exists.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] 
        { 
            "State"
        })]
        public string StateSource
        {
            get
            {
                return m_stateSource;
            }
            set
            {
                UpdateProperty(ref m_stateSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "Background"
        })]
        public string BackgroundSource
        {
            get
            {
                return m_backgroundSource;
            }
            set
            {
                UpdateProperty(ref m_backgroundSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] 
        { 
            "TextColor"
        })]
        public string TextColorSource
        {
            get
            {
                return m_textColorSource;
            }
            set
            {
                UpdateProperty(ref m_textColorSource, value);
            }
        }

        /// <summary>
        /// The only source with more than one target; the six names match the properties that
        /// declare VariableSource = "FontSource".
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] 
        { 
            "FontFamily", 
            "FontSize", 
            "SelectedFontUnit",
            "FontStyle",
            "FontWeight",
            "FontStretch"
        })]
        public string FontSource
        {
            get
            {
                return m_fontSource;
            }
            set
            {
                UpdateProperty(ref m_fontSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] 
        { 
            "Alignment"
        })]
        public string AlignmentSource
        {
            get
            {
                return m_alignmentSource;
            }
            set
            {
                UpdateProperty(ref m_alignmentSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] 
        { 
            "BorderColor"
        })]
        public string BorderColorSource
        {
            get
            {
                return m_borderColorSource;
            }
            set
            {
                UpdateProperty(ref m_borderColorSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "BorderWidth"
        })]
        public string BorderWidthSource
        {
            get
            {
                return m_borderWidthSource;
            }
            set
            {
                UpdateProperty(ref m_borderWidthSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] 
        { 
            "BorderRounding"
        })]
        public string BorderRoundingSource
        {
            get
            {
                return m_borderRoundingSource;
            }
            set
            {
                UpdateProperty(ref m_borderRoundingSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "Margin"
        })]
        public string MarginSource
        {
            get
            {
                return m_marginSource;
            }
            set
            {
                UpdateProperty(ref m_marginSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "Text"
        })]
        public string TextSource
        {
            get
            {
                return m_textSource;
            }
            set
            {
                UpdateProperty(ref m_textSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "TextMode"
        })]
        public string TextModeSource
        {
            get
            {
                return m_textModeSource;
            }
            set
            {
                UpdateProperty(ref m_textModeSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "HorizontalAlignment"
        })]
        public string HorizontalAlignmentSource
        {
            get
            {
                return m_horizontalAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_horizontalAlignmentSource, value);
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[]
        {
            "VerticalAlignment"
        })]
        public string VerticalAlignmentSource
        {
            get
            {
                return m_verticalAlignmentSource;
            }
            set
            {
                UpdateProperty(ref m_verticalAlignmentSource, value);
            }
        }

        /// <summary>
        /// Unlike the fields at the top of the class, these have no initializers, so the strings
        /// and the context start null and m_state starts at its enum's zero value.
        /// </summary>
        private string m_textResult;
        private IExpressionContext m_expressionContext;
        private AxisValueLabelState m_state;
        private string m_stateSource;
        private string m_backgroundSource;
        private string m_textColorSource;
        private string m_fontSource;
        private string m_alignmentSource;
        private string m_borderColorSource;
        private string m_borderWidthSource;
        private string m_borderRoundingSource;
        private string m_marginSource;
        private string m_textSource;
        private string m_textModeSource;
        private string m_horizontalAlignmentSource;
        private string m_verticalAlignmentSource;
    }
}

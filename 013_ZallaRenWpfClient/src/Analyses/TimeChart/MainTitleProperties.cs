using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Chart main title presentation properties.
    /// </summary>
    [ManuscriptGenerator]
    public class MainTitleProperties : PropertyChangedBase
    {
        #region MainTitle

        /// <summary>
        /// The field starts at the enum's zero value, while the manuscript default is Automatic, so
        /// the two only agree if Automatic is the first member.
        /// </summary>
        ChartTitleMode m_titleMode;

        /// <summary>
        /// Gets or sets the mode of main title.
        /// </summary>
        [ManuscriptProperty("Main title mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get => m_titleMode;
            // Every setter goes through UpdateProperty, so bindings and script saving both see the
            // change, and a change can be detected by comparing against the stored field.
            set => UpdateProperty(ref m_titleMode, value);
        }

        /// <summary>
        /// Left null until set, so renderers must fall back to a font of their own when no family
        /// has been chosen.
        /// </summary>
        FontFamily m_fontFamily;

        /// <summary>
        /// Gets or sets chart title font family.
        /// </summary>
        [ManuscriptProperty("Title font family", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get => m_fontFamily;
            set => UpdateProperty(ref m_fontFamily, value);
        }

        /// <summary>
        /// The initializer of 14 must stay equal to the manuscript Default of "14", or new titles
        /// and titles loaded without this entry would differ.
        /// </summary>
        double m_fontSize = 14;

        /// <summary>
        /// Gets or sets chart title font size.
        /// </summary>
        [ManuscriptProperty("Title font size", Default = "14", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Size")]
        public double FontSize
        {
            get => m_fontSize;
            set => UpdateProperty(ref m_fontSize, value);
        }

        /// <summary>
        /// Like the title mode, this relies on the zero enum value matching the declared default of
        /// Auto.
        /// </summary>
        FontUnit m_selectedFontUnit;

        /// <summary>
        /// Gets or sets the font size unit used for chart title.
        /// </summary>
        [ManuscriptProperty("Font unit", Default = FontUnit.Auto, VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get => m_selectedFontUnit;
            set => UpdateProperty(ref m_selectedFontUnit, value);
        }

        FontStyle m_fontStyle = FontStyles.Normal;

        /// <summary>
        /// Gets or sets chart title font style.
        /// </summary>
        [ManuscriptProperty("Title font style", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get => m_fontStyle;
            set => UpdateProperty(ref m_fontStyle, value);
        }

        /// <summary>
        /// Bold here pairs with Default = "Bold" in the attribute; change both together.
        /// </summary>
        FontWeight m_fontWeight = FontWeights.Bold;

        /// <summary>
        /// Gets or sets chart title font weight.
        /// </summary>
        [ManuscriptProperty("Title font weight", Default = "Bold", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get => m_fontWeight;
            set => UpdateProperty(ref m_fontWeight, value);
        }

        /// <summary>
        /// Medium has no matching Default in the attribute, so a saved script may not restore it
        /// the same way the initializer does.
        /// </summary>
        FontStretch m_fontStretch = FontStretches.Medium;

        /// <summary>
        /// Gets or sets chart title font stretch.
        /// </summary>
        [ManuscriptProperty("Title font strech", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get => m_fontStretch;
            set => UpdateProperty(ref m_fontStretch, value);
        }

        Color m_textColor = Colors.Black;

        /// <summary>
        /// Gets or sets the text color for chart title.
        /// </summary>
        [ManuscriptProperty("Main title text color", Default = "Black")]
        public Color TextColor
        {
            get => m_textColor;
            set => UpdateProperty(ref m_textColor, value);
        }

        HorizontalAlignment m_alignment = HorizontalAlignment.Center;

        /// <summary>
        /// Gets or sets chart title alignment.
        /// </summary>
        [ManuscriptProperty("Main title text alignment", Default = HorizontalAlignment.Center)]
        public HorizontalAlignment Alignment
        {
            get => m_alignment;
            set => UpdateProperty(ref m_alignment, value);
        }

        /// <summary>
        /// Null until the user types a title; the mode decides whether this text is used.
        /// </summary>
        string m_customTitle;

        /// <summary>
        /// Gets or sets chart title.
        /// </summary>
        [ManuscriptProperty("Main title text")]
        public string CustomTitle
        {
            get => m_customTitle;
            set => UpdateProperty(ref m_customTitle, value);
        }

        /// <summary>
        /// A PresentationProperty holds runtime state rather than script content, so TitleResult is
        /// not saved and must be recomputed after loading.
        /// </summary>
        string m_titleResult;

        /// <summary>
        /// Gets or sets transformed chart title.
        /// </summary>
        [PresentationProperty]
        public string TitleResult
        {
            get => m_titleResult;
            set => UpdateProperty(ref m_titleResult, value);
        }

        /// <summary>
        /// Held only for the running presentation, not saved, and needed when the title text is
        /// transformed.
        /// </summary>
        IExpressionContext m_expressionContext;

        /// <summary>
        /// Gets or sets expression context used for chart title.
        /// </summary>
        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get => m_expressionContext;
            set => UpdateProperty(ref m_expressionContext, value);
        }

        /// <summary>
        /// The value 10 is also written as Default = 10d in the attribute, so the two must be kept
        /// equal.
        /// </summary>
        double m_margin = 10;

        /// <summary>
        /// Gets or sets the distance between title and plot area
        /// </summary>
        [ManuscriptProperty("Main title margin", Default = 10d)]
        public double Margin
        {
            get => m_margin;
            set => UpdateProperty(ref m_margin, value);
        }

        #endregion MainTitle

        #region variable sources

        /// <summary>
        /// Each source string names a variable that drives the properties listed in
        /// VariableTargets; while it is null the stored value is used.
        /// </summary>
        string m_titleModeSource;

        /// <summary>
        /// Gets or sets the variable source used for chart title mode.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TitleMode) })]
        public string TitleModeSource
        {
            get => m_titleModeSource;
            set => UpdateProperty(ref m_titleModeSource, value);
        }

        string m_customTitleSource;

        /// <summary>
        /// Gets or sets the variable source used for chart title.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(CustomTitle) })]
        public string CustomTitleSource
        {
            get => m_customTitleSource;
            set => UpdateProperty(ref m_customTitleSource, value);
        }

        /// <summary>
        /// A single source drives all six font properties, so those properties cannot be linked to
        /// separate variables.
        /// </summary>
        string m_fontSource;

        /// <summary>
        /// Gets or sets the variable source used for chart title font infomation.
        /// </summary>
        [ManuscriptProperty(
            "Variable source",
            IsSource = true,
            VariableTargets = new[] { nameof(FontFamily), nameof(FontSize), nameof(SelectedFontUnit), nameof(FontStyle), nameof(FontWeight), nameof(FontStretch) })]
        public string FontSource
        {
            get => m_fontSource;
            set => UpdateProperty(ref m_fontSource, value);
        }

        string m_textColorSource;

        /// <summary>
        /// Gets or sets the variable source used for chart title text color.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(TextColor) })]
        public string TextColorSource
        {
            get => m_textColorSource;
            set => UpdateProperty(ref m_textColorSource, value);
        }

        string m_alignmentSource;

        /// <summary>
        /// Gets or sets the variable source used for chart title alignment.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Alignment) })]
        public string AlignmentSource
        {
            get => m_alignmentSource;
            set => UpdateProperty(ref m_alignmentSource, value);
        }

        string m_marginSource;

        /// <summary>
        /// Gets or sets the variable source used for chart title margin.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { nameof(Margin) })]
        public string MarginSource
        {
            get => m_marginSource;
            set => UpdateProperty(ref m_marginSource, value);
        }

        #endregion variable sources
    }
}

/*
 * Holds the editable settings of a time chart subtitle: its text, font, color, alignment and
 * margin. It also has string source properties, each naming a group of those settings as variable
 * targets. Every setter passes its backing field by reference, with the property name, to the
 * inherited UpdateProperty. Most properties carry ManuscriptProperty with a label and sometimes a
 * default, while TitleResult and ExpressionContext carry PresentationProperty instead. Field
 * initializers set the starting values, and several of them mirror the attribute defaults.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using System;
using System.Windows;
using ZallaRen.Utilities;
using System.Windows.Media;
using ZallaRen.Analytics;
using ZallaRen.Analytics.DynamicText;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    [ManuscriptGenerator]
    public class SubtitleProperties : PropertyChangedBase
    {
        /// <summary>
        /// TitleResult is tagged for presentation rather than the manuscript and has no
        /// initializer, so it stays null until something assigns it.
        /// </summary>
        [PresentationProperty]
        public string TitleResult
        {
            get { return m_titleResult; }
            set
            {
                // Passing the field by ref lets the shared UpdateProperty store the value itself;
                // nameof keeps the name string in step if the property is renamed.
                UpdateProperty(ref m_titleResult, value, nameof(TitleResult));
            }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set
            {
                UpdateProperty(ref m_expressionContext, value, nameof(ExpressionContext));
            }
        }

        [ManuscriptProperty("Subtitle text")]
        public string Title
        {
            get { return m_title; }
            set
            {
                UpdateProperty(ref m_title, value, nameof(Title));
            }
        }

        /// <summary>
        /// FontFamily has neither an attribute Default nor an initializer, so it starts as null.
        /// VariableSource ties it to FontSource, and Field "Family" names its part within that
        /// source.
        /// </summary>
        [ManuscriptProperty("Title font family", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set
            {
                UpdateProperty(ref m_fontFamily, value, nameof(FontFamily));
            }
        }

        /// <summary>
        /// The Default text "13" agrees with the m_fontSize initializer, so change both together to
        /// keep the declared default and a new object's starting value the same.
        /// </summary>
        [ManuscriptProperty("Title font size", VariableSource = nameof(FontSource), Default = "13")]
        [ManuscriptVariable(Field = "Size")]
        public Double FontSize
        {
            get { return m_fontSize; }
            set
            {
                UpdateProperty(ref m_fontSize, value, nameof(FontSize));
            }
        }

        /// <summary>
        /// m_selectedFontUnit has no initializer, so a new object holds the enum's zero value.
        /// </summary>
        [ManuscriptProperty("Font unit", VariableSource = nameof(FontSource), Default = FontUnit.Point)]
        [ManuscriptVariable(Field = "Unit")]
        public FontUnit SelectedFontUnit
        {
            get { return m_selectedFontUnit; }
            set
            {
                UpdateProperty(ref m_selectedFontUnit, value, nameof(SelectedFontUnit));
            }
        }

        [ManuscriptProperty("Title font style", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set
            {
                UpdateProperty(ref m_fontStyle, value, nameof(FontStyle));
            }
        }

        /// <summary>
        /// The Default "Light" is paired with FontWeights.Light in m_fontWeight.
        /// </summary>
        [ManuscriptProperty("Title font weight", VariableSource = nameof(FontSource), Default = "Light")]
        [ManuscriptVariable(Field = "Weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set
            {
                UpdateProperty(ref m_fontWeight, value, nameof(FontWeight));
            }
        }

        /// <summary>
        /// Each of the six properties sharing FontSource uses its own Field name: Family, Size,
        /// Unit, Style, Weight and Stretch.
        /// </summary>
        [ManuscriptProperty("Title font strech", VariableSource = nameof(FontSource))]
        [ManuscriptVariable(Field = "Stretch")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set
            {
                UpdateProperty(ref m_fontStretch, value, nameof(FontStretch));
            }
        }

        [ManuscriptProperty("Subtitle text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set
            {
                UpdateProperty(ref m_textColor, value, nameof(TextColor));
            }
        }
        [ManuscriptProperty("Subtitle text alignment", Default = HorizontalAlignment.Center)]
        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set
            {
                UpdateProperty(ref m_alignment, value, nameof(Alignment));
            }
        }

        [ManuscriptProperty("Subtitle margin", Default = 10)]
        public Double Margin
        {
            get { return m_margin; }
            set
            {
                UpdateProperty(ref m_margin, value, nameof(Margin));
            }
        }

        /// <summary>
        /// VariableTargets lists property names as plain strings rather than nameof, so a rename of
        /// Title or any other target must be copied here by hand.
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Title" })]
        public string TitleSource
        {
            get { return m_titleSource; }
            set
            {
                UpdateProperty(ref m_titleSource, value, nameof(TitleSource));
            }
        }

        /// <summary>
        /// One source string covers six font properties, and each of those points back with
        /// VariableSource = nameof(FontSource).
        /// </summary>
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "FontFamily", "FontSize", "SelectedFontUnit", "FontStyle", "FontWeight", "FontStretch" })]
        public string FontSource
        {
            get { return m_fontSource; }
            set
            {
                UpdateProperty(ref m_fontSource, value, nameof(FontSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "TextColor" })]
        public string TextColorSource
        {
            get { return m_textColorSource; }
            set
            {
                UpdateProperty(ref m_textColorSource, value, nameof(TextColorSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Alignment" })]
        public string AlignmentSource
        {
            get { return m_alignmentSource; }
            set
            {
                UpdateProperty(ref m_alignmentSource, value, nameof(AlignmentSource));
            }
        }

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Margin" })]
        public string MarginSource
        {
            get { return m_marginSource; }
            set
            {
                UpdateProperty(ref m_marginSource, value, nameof(MarginSource));
            }
        }

        private FontFamily m_fontFamily;
        private Double m_fontSize = 13;
        private FontUnit m_selectedFontUnit;
        /// <summary>
        /// FontStyle and FontStretch have no attribute Default, so these initializers alone set
        /// their starting values of Normal and Medium.
        /// </summary>
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;
        private FontWeight m_fontWeight = FontWeights.Light;
        private Color m_textColor = Colors.Black;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Center;
        private Double m_margin = 10;
        /// <summary>
        /// Title, TitleResult, the expression context and all five source strings start as null.
        /// </summary>
        private string m_title;
        private string m_titleResult;
        private IExpressionContext m_expressionContext;
        private string m_titleSource;
        private string m_fontSource;
        private string m_textColorSource;
        private string m_alignmentSource;
        private string m_marginSource;
    }
}

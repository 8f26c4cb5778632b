/*
 * Holds the settings for a time chart's subtitle: the text as written, its evaluated result, an
 * expression context, and the font, color, alignment and margin. Each property setter passes its
 * backing field to the inherited UpdateProperty, so every change takes the same path. Manuscript
 * properties carry a label and sometimes a default in their attribute. TitleResult and
 * ExpressionContext are marked as presentation properties instead and have no label.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class SubtitleProperties : Utilities.PropertyChangedBase
    {
        /// <summary>
        /// Has no initializer, so FontFamily stays null until it is set, unlike the other font
        /// settings below.
        /// </summary>
        private FontFamily m_fontFamily;

        private string m_title;

        /// <summary>
        /// Kept apart from m_title, so the entered Title and the shown result can differ; nothing
        /// in this class computes one from the other.
        /// </summary>
        private string m_titleResult;
        private IExpressionContext m_expressionContext;

        [PresentationProperty]
        public string TitleResult
        {
            get => m_titleResult;
            set => UpdateProperty(ref m_titleResult, value);
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get => m_expressionContext;
            set => UpdateProperty(ref m_expressionContext, value);
        }
        [ManuscriptProperty("Subtitle text")]
        public string Title
        {
            get => m_title;
            set => UpdateProperty(ref m_title, value);
        }

        [ManuscriptProperty("Title font family")]
        public FontFamily FontFamily
        {
            get => m_fontFamily;
            set => UpdateProperty(ref m_fontFamily, value);
        }

        /// <summary>
        /// The start value 13 matches the attribute's Default, which is given there as the string
        /// "13".
        /// </summary>
        private double m_fontSize = 13;
        [ManuscriptProperty("Title font size", Default = "13")]
        public double FontSize
        {
            get => m_fontSize;
            set => UpdateProperty(ref m_fontSize, value);
        }

        private FontStyle m_fontStyle = FontStyles.Normal;
        [ManuscriptProperty("Title font style")]
        public FontStyle FontStyle
        {
            get => m_fontStyle;
            set => UpdateProperty(ref m_fontStyle, value);
        }

        /// <summary>
        /// These start values are what a new instance holds before anything is set. The attributes
        /// below repeat Light, Black, Center and 10 as defaults, while the FontStretch attribute
        /// names no default.
        /// </summary>
        private FontStretch m_fontStretch = FontStretches.Medium;
        private FontWeight m_fontWeight = FontWeights.Light;
        private Color m_textColor = Colors.Black;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Center;
        private double m_margin = 10;

        [ManuscriptProperty("Title font weight", Default = "Light")]
        public FontWeight FontWeight
        {
            get => m_fontWeight;
            set => UpdateProperty(ref m_fontWeight, value);
        }

        [ManuscriptProperty("Title font strech")]
        public FontStretch FontStretch
        {
            get => m_fontStretch;
            set => UpdateProperty(ref m_fontStretch, value);
        }

        [ManuscriptProperty("Subtitle text color", Default = "Black")]
        public Color TextColor
        {
            get => m_textColor;
            set => UpdateProperty(ref m_textColor, value);
        }

        [ManuscriptProperty("Subtitle text alignment", Default = HorizontalAlignment.Center)]
        public HorizontalAlignment Alignment
        {
            get => m_alignment;
            set => UpdateProperty(ref m_alignment, value);
        }

        [ManuscriptProperty("Subtitle margin", Default = 10.0)]
        public double Margin
        {
            get => m_margin;
            set => UpdateProperty(ref m_margin, value);
        }
    }
}

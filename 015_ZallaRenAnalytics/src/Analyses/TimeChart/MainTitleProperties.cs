/*
 * Holds the main title settings of a time chart: mode, custom text, font, color, alignment and
 * margin, each stored in a private field and written through the base class's UpdateProperty.
 * ManuscriptProperty attributes give labels and Defaults that the field initializers repeat, such
 * as 14.0 size, bold weight, Center alignment and 10.0 margin. TitleResult and ExpressionContext
 * are tagged PresentationProperty instead. Nothing in the class computes TitleResult from
 * TitleMode or CustomTitle.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class MainTitleProperties : PropertyChangedBase
    {
        /// <summary>
        /// No initializer, so TitleMode starts at the enum's default value.
        /// </summary>
        private ChartTitleMode m_titleMode;
        /// <summary>
        /// Null until set; the attribute gives no Default.
        /// </summary>
        private FontFamily m_fontFamily;
        /// <summary>
        /// Stored as 14.0 while the attribute states the Default as the string "14", and the bold
        /// weight likewise as "Bold"; update both sides together.
        /// </summary>
        private double m_fontSize = 14.0;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;
        private FontWeight m_fontWeight = FontWeights.Bold;
        private Color m_textColor = Colors.Black;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Center;
        private string m_customTitle;
        /// <summary>
        /// Kept separate from CustomTitle; it starts null and changes only through its own setter.
        /// </summary>
        private string m_titleResult;
        private IExpressionContext m_expressionContext;
        /// <summary>
        /// Margin 10.0 equals its Default, while the legend's margin starts at 4.0.
        /// </summary>
        private double m_margin = 10.0;

        [ManuscriptProperty("Main title mode", Default = ChartTitleMode.Automatic)]
        public ChartTitleMode TitleMode
        {
            get { return m_titleMode; }
            set { UpdateProperty(ref m_titleMode, value); }
        }

        [ManuscriptProperty("Main title text")]
        public string CustomTitle
        {
            get { return m_customTitle; }
            set { UpdateProperty(ref m_customTitle, value); }
        }

        [PresentationProperty]
        public string TitleResult
        {
            get { return m_titleResult; }
            set { UpdateProperty(ref m_titleResult, value); }
        }

        [PresentationProperty]
        public IExpressionContext ExpressionContext
        {
            get { return m_expressionContext; }
            set { UpdateProperty(ref m_expressionContext, value); }
        }

        [ManuscriptProperty("Title font family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        [ManuscriptProperty("Title font size", Default = "14")]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        [ManuscriptProperty("Title font style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        [ManuscriptProperty("Title font weight", Default = "Bold")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Title font strech")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

        [ManuscriptProperty("Main title text color", Default = "Black")]
        public Color TextColor
        {
            get { return m_textColor; }
            set { UpdateProperty(ref m_textColor, value); }
        }

        [ManuscriptProperty("Main title text alignment", Default = HorizontalAlignment.Center)]
        public HorizontalAlignment Alignment
        {
            get { return m_alignment; }
            set { UpdateProperty(ref m_alignment, value); }
        }

        [ManuscriptProperty("Main title margin", Default = 10.0)]
        public double Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }
    }
}

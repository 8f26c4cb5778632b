using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class CopyrightProperties : PropertyChangedBase
    {
        /// <summary>
        /// Does nothing, so every starting value comes from the field initializers below; a new
        /// instance already equals the attribute Defaults wherever a field has an initializer.
        /// </summary>
        public CopyrightProperties()
        {
        }

        /// <summary>
        /// No initializer, so TitleMode starts at the enum's default value; the attribute states
        /// its Automatic Default on its own.
        /// </summary>
        private ChartTitleMode m_titleMode;
        /// <summary>
        /// Null until set; the font family attribute gives no Default.
        /// </summary>
        private FontFamily m_fontFamily;
        private double m_fontSize = 10.0;
        private FontStyle m_fontStyle = FontStyles.Normal;
        private FontWeight m_fontWeight = FontWeights.Normal;
        private FontStretch m_fontStretch = FontStretches.Medium;
        private Color m_textColor = Colors.Black;
        private HorizontalAlignment m_alignment = HorizontalAlignment.Right;
        private string m_customTitle;
        private string m_title;
        private IExpressionContext m_expressionContext;
        private double m_distance = 5.0;

        /// <summary>
        /// Nothing in this class derives Title from CustomTitle or TitleMode; each value is stored
        /// on its own.
        /// </summary>
        [PresentationProperty]
        public string Title
        {
            get { return m_title; }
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

        [ManuscriptProperty("Copyright text")]
        public string CustomTitle
        {
            get { return m_customTitle; }
            set { UpdateProperty(ref m_customTitle, value); }
        }

        [ManuscriptProperty("Copyright font family")]
        public FontFamily FontFamily
        {
            get { return m_fontFamily; }
            set { UpdateProperty(ref m_fontFamily, value); }
        }

        [ManuscriptProperty("Copyright font size", Default = 10.0)]
        public double FontSize
        {
            get { return m_fontSize; }
            set { UpdateProperty(ref m_fontSize, value); }
        }

        [ManuscriptProperty("Copyright font style")]
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { UpdateProperty(ref m_fontStyle, value); }
        }

        [ManuscriptProperty("Copyright font weight")]
        public FontWeight FontWeight
        {
            get { return m_fontWeight; }
            set { UpdateProperty(ref m_fontWeight, value); }
        }

        [ManuscriptProperty("Copyright font strech")]
        public FontStretch FontStretch
        {
            get { return m_fontStretch; }
            set { UpdateProperty(ref m_fontStretch, value); }
        }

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

        /// <summary>
        /// Starts at 5.0, the same as its attribute Default and half the legend's 10.0 distance.
        /// </summary>
        [ManuscriptProperty("Distance", Default = 5.0)]
        public double Distance
        {
            get { return m_distance; }
            set { UpdateProperty(ref m_distance, value); }
        }
    }
}

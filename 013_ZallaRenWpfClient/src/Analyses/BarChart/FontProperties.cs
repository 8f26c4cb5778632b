/*
 * Font template for bar-chart text that defaults to regular weight and adds three pinning
 * booleans, each false by default, for text style, text color and text margin.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using Unity;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class FontProperties : FontTemplateProperties
    {
        private bool m_useCustomTextStyle;
        private bool m_useCustomTextColor;
        private bool m_useCustomTextMargin;

        /// <summary>
        /// Marks this as the constructor the Unity container calls, since the class has two public
        /// constructors; it chains to the FontWeight overload with FontWeights.Regular.
        /// </summary>
        [InjectionConstructor]
        public FontProperties() : this(FontWeights.Regular) { }

        /// <summary>
        /// Used directly when a caller needs a default weight other than regular; the weight goes
        /// straight to FontTemplateProperties.
        /// </summary>
        public FontProperties(FontWeight defaultFontWeight) : base(defaultFontWeight) { }

        [ManuscriptProperty("Use custom text style", Default = false, IsPinning = true)]
        public bool UseCustomTextStyle
        {
            get { return m_useCustomTextStyle; }
            set { UpdateProperty(ref m_useCustomTextStyle, value); }
        }

        [ManuscriptProperty("Use custom text color", Default = false, IsPinning = true)]
        public bool UseCustomTextColor
        {
            get { return m_useCustomTextColor; }
            set { UpdateProperty(ref m_useCustomTextColor, value); }
        }

        /// <summary>
        /// This label differs from "Use custom text style" on UseCustomTextStyle, so each property
        /// has its own manuscript label.
        /// </summary>
        [ManuscriptProperty("Use custom text margin", Default = false, IsPinning = true)]
        public bool UseCustomTextMargin
        {
            get { return m_useCustomTextMargin; }
            set { UpdateProperty(ref m_useCustomTextMargin, value); }
        }
    }
}

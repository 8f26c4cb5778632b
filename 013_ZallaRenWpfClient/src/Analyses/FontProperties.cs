/*
 * Extends the font template settings with three pinning flags that mark text style, text color and
 * text margin as customized. The constructors pass a default font weight, and optionally a font
 * family, to the base class. Every flag is stored through the inherited UpdateProperty.
 */
using ZallaRen.Analytics.Document;
using System.Windows;
using System.Windows.Media;
using Unity;

namespace ZallaRen.WpfClient.Analyses
{
    public class FontProperties : FontTemplateProperties
    {
        /// <summary>
        /// Unity builds this type through the parameterless constructor, which uses Regular as the
        /// default weight.
        /// </summary>
        [InjectionConstructor]
        public FontProperties() : this(FontWeights.Regular)
        {
        }

        public FontProperties(FontWeight defaultFontWeight) : base(defaultFontWeight)
        {
        }

        /// <summary>
        /// Also passes a font family, for callers that need a family other than the one the base
        /// class would otherwise use.
        /// </summary>
        public FontProperties(FontWeight defaultFontWeight, FontFamily fontFamily) : base(defaultFontWeight, fontFamily)
        {
        }

        bool m_useCustomTextStyle;
        [ManuscriptProperty("Use custom text style", Default = false, IsPinning = true)]
        public bool UseCustomTextStyle
        {
            get
            {
                return m_useCustomTextStyle;
            }
            set
            {
                UpdateProperty(ref m_useCustomTextStyle, value);
            }
        }

        bool m_useCustomTextColor;
        [ManuscriptProperty("Use custom text color", Default = false, IsPinning = true)]
        public bool UseCustomTextColor
        {
            get
            {
                return m_useCustomTextColor;
            }
            set
            {
                UpdateProperty(ref m_useCustomTextColor, value);
            }
        }

        bool m_useCustomTextMargin;
        /// <summary>
        /// The display name here is the same as UseCustomTextStyle's; only the property name tells
        /// the two flags apart.
        /// </summary>
        [ManuscriptProperty("Use custom text style", Default = false, IsPinning = true)]
        public bool UseCustomTextMargin
        {
            get
            {
                return m_useCustomTextMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomTextMargin, value);
            }
        }
    }
}

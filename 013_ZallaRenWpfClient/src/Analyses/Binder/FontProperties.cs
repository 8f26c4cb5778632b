/*
 * Extends the font template settings with override flags for weight, style, size, stretch, text
 * color and background color, plus a background color and a text decoration value. Every property
 * is stored through UpdateProperty, and all flags start false as their attributes declare.
 */
#nullable enable

using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class FontProperties : FontTemplateProperties
    {
        private bool m_useCustomFontWeight;
        private bool m_useCustomFontStyle;
        private bool m_useCustomFontSize;
        private bool m_useCustomFontStretch;
        private bool m_useCustomTextColor;
        /// <summary>
        /// Starts as Colors.Transparent so a new object already matches the attribute Default
        /// string "Transparent".
        /// </summary>
        private Color m_backgroundColor = Colors.Transparent;
        private bool m_useCustomBackgroundColor;
        private TextDecoration m_textDecoration;

        /// <summary>
        /// Unlike the flags in ChartTextDefaultProperties and PageDefaultProperties, none of these
        /// flag attributes sets IsPinning.
        /// </summary>
        [ManuscriptProperty("Use custom font weight",Default = false)]
        public bool UseCustomFontWeight
        {
            get => m_useCustomFontWeight;
            set => UpdateProperty(ref m_useCustomFontWeight, value);
        }

        [ManuscriptProperty("Use custom font style", Default = false)]
        public bool UseCustomFontStyle
        {
            get => m_useCustomFontStyle;
            set => UpdateProperty(ref m_useCustomFontStyle, value);
        }

        [ManuscriptProperty("Use custom font size", Default = false)]
        public bool UseCustomFontSize
        {
            get => m_useCustomFontSize;
            set => UpdateProperty(ref m_useCustomFontSize, value);
        }

        [ManuscriptProperty("Use custom font stretch", Default = false)]
        public bool UseCustomFontStretch
        {
            get => m_useCustomFontStretch;
            set => UpdateProperty(ref m_useCustomFontStretch, value);
        }

        [ManuscriptProperty("Use custom text color", Default = false)]
        public bool UseCustomTextColor
        {
            get => m_useCustomTextColor;
            set => UpdateProperty(ref m_useCustomTextColor, value);
        }

        [ManuscriptProperty("Background color", Default = "Transparent")]
        public Color BackgroundColor
        {
            get => m_backgroundColor;
            set => UpdateProperty(ref m_backgroundColor, value);
        }

        [ManuscriptProperty("Use custom background color", Default = false)]
        public bool UseCustomBackgroundColor
        {
            get => m_useCustomBackgroundColor;
            set => UpdateProperty(ref m_useCustomBackgroundColor, value);
        }

        /// <summary>
        /// The field starts at the enum's zero value, and the attribute names None as its default.
        /// </summary>
        [ManuscriptProperty("Text decorations", Default = TextDecoration.None)]
        public TextDecoration TextDecoration
        {
            get => m_textDecoration;
            set => UpdateProperty(ref m_textDecoration, value);
        }
    }
}

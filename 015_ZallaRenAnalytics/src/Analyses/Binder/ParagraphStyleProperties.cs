/*
 * Holds the paragraph part of a named style, namely text alignment and margin, each written
 * through UpdateProperty. StyleProperties owns one as its Paragraph.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;
    using System.Windows;

    public class ParagraphStyleProperties : PropertyChangedBase
    {
        public ParagraphStyleProperties()
        {
        }

        private TextAlignment m_textAlignment;
        /// <summary>
        /// new Thickness(0) sets all four sides to 0, the same as the attribute's string Default =
        /// "0" and as default(Thickness).
        /// </summary>
        private Thickness m_margin = new Thickness(0);

        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get
            {
                return m_textAlignment;
            }
            set
            {
                UpdateProperty(ref m_textAlignment, value);
            }
        }

        [ManuscriptProperty("Margin", Default = "0")]
        public Thickness Margin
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
    }
}

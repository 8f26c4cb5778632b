/*
 * Carries the formatting of a paragraph block: a font, a collection of inline channel items, an
 * optional style name, and alignment, margin, padding and border settings. Each of the last four
 * sits beside its own UseCustom flag. Every setter passes straight to UpdateProperty with no range
 * check, so, unlike the page classes, a negative Thickness side is stored as given.
 */
using System.Windows.Media;
using System.Windows.Media.Converters;
using ZallaRen.Analytics.Analyses;
using System.Windows;
using ZallaRen.Analytics.Document;
using System.Collections.ObjectModel;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ParagraphProperties : BlockProperties
    {
        public ParagraphProperties()
        {
            // BlockType is fixed in the constructor, so every instance reports itself as a
            // paragraph.
            BlockType = BlockType.Paragraph;
        }

        [ManuscriptNestedProperty()]
        public FontProperties Font { get; } = new FontProperties();

        /// <summary>
        /// The collection reference is read-only, but items can be added and removed. As an
        /// ObservableCollection, it raises CollectionChanged when its contents change.
        /// </summary>
        [ManuscriptChannelsProperty()]
        public ObservableCollection<InlineProperties> Channels { get; } = 
            new ObservableCollection<InlineProperties>();

        private string m_styleName;

        /// <summary>
        /// Starts null, matching Default=null. Any string, the empty one included, is stored
        /// without checks.
        /// </summary>
        [ManuscriptProperty("Style name", Default=null)]
        public string StyleName
        {
            get { return m_styleName; }
            set { UpdateProperty(ref m_styleName, value); }
        }

        /// <summary>
        /// Text alignment starts at the enum's zero value, which is TextAlignment.Left, and border
        /// color starts at black, so these fields agree with the declared defaults. The Thickness
        /// fields start at zero on all sides.
        /// </summary>
        private bool m_useCustomTextAlignment;
        private TextAlignment m_textAlignment;
        private bool m_useCustomMargin;
        private Thickness m_margin;
        private bool m_useCustomPadding;
        private Thickness m_padding;
        private bool m_useCustomBorderThickness;
        private Thickness m_borderThickness;
        private bool m_useCustomBorderColor;
        private Color m_borderColor = Colors.Black;

        /// <summary>
        /// Unlike the page flags, these UseCustom flags are not marked IsPinning in their
        /// attributes.
        /// </summary>
        [ManuscriptProperty("Use custom text alignment", Default = false)]
        public bool UseCustomTextAlignment
        {
            get { return m_useCustomTextAlignment; }
            set { UpdateProperty(ref m_useCustomTextAlignment, value); }
        }

        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value); }
        }

        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }

        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }

        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value); }
        }

        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get { return m_padding; }
            set { UpdateProperty(ref m_padding, value); }
        }

        [ManuscriptProperty("Use custom border thickness", Default = false)]
        public bool UseCustomBorderThickness
        {
            get { return m_useCustomBorderThickness; }
            set { UpdateProperty(ref m_useCustomBorderThickness, value); }
        }

        [ManuscriptProperty("Border thickness")]
        public Thickness BorderThickness
        {
            get { return m_borderThickness; }
            set { UpdateProperty(ref m_borderThickness, value); }
        }

        [ManuscriptProperty("Use custom border color", Default = false)]
        public bool UseCustomBorderColor
        {
            get { return m_useCustomBorderColor; }
            set { UpdateProperty(ref m_useCustomBorderColor, value); }
        }

        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value); }
        }
    }
}

/*
 * Describes one paragraph block in a binder document. The constructor tags it as
 * BlockType.Paragraph. It owns its own font settings and an ordered Channels collection of inline
 * children, both created with the object and exposed get-only, so they are filled in place and
 * never replaced. It also carries a style name and five settings, each paired with a UseCustom*
 * flag: alignment, margin, padding, border thickness and border color. Nothing here links a flag
 * to its value; both are stored independently through UpdateProperty.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.FileStorage;
    using ZallaRen.Utilities;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Xml.Serialization;
    using System.Windows.Documents;


    public class ParagraphProperties : BlockProperties
    {
 
        /// <summary>
        /// BlockType is set here, so every instance identifies as a paragraph without help from the
        /// caller.
        /// </summary>
        public ParagraphProperties()
        {
            BlockType = BlockType.Paragraph;
        }

        /// <summary>
        /// Get-only with an initializer, so each paragraph has its own FontProperties instance that
        /// callers modify rather than swap.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        /// <summary>
        /// Children are typed as InlineProperties, so both RunProperties and SpanProperties, which
        /// derive from it, can be added. Because the collection is never reassigned, handlers
        /// attached to it keep seeing every change.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<InlineProperties> Channels { get; } = new ObservableCollection<InlineProperties>();

        private bool m_useCustomTextAlignment;
        /// <summary>
        /// With no initializer this is the enum's zero value, TextAlignment.Left, which agrees with
        /// the attribute default.
        /// </summary>
        private TextAlignment m_textAlignment;

        private bool m_useCustomMargin;
        /// <summary>
        /// Margin, padding and border thickness start as default(Thickness), which is 0 on all four
        /// sides, and their attributes record no Default.
        /// </summary>
        private Thickness m_margin;

        private bool m_useCustomPadding;
        private Thickness m_padding;

        private bool m_useCustomBorderThickness;
        private Thickness m_borderThickness;

        private bool m_useCustomBorderColor;
        /// <summary>
        /// Initialized to black so the field matches the attribute's Default = "Black", which is
        /// given as a string.
        /// </summary>
        private Color m_borderColor = Colors.Black;

        /// <summary>
        /// Starts null, which equals the Default = null declared on StyleName.
        /// </summary>
        private string m_styleName;

        [ManuscriptProperty("Style name", Default = null)]
        public string StyleName
        {
            get
            {
                return m_styleName;
            }
            set
            {
                UpdateProperty(ref m_styleName, value);
            }
        }
        
        [ManuscriptProperty("Use custom text alignment", Default = false)]
        public bool UseCustomTextAlignment
        {
            get
            {
                return m_useCustomTextAlignment;
            }
            set
            {
                UpdateProperty(ref m_useCustomTextAlignment, value);
            }
        }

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

        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get
            {
                return m_useCustomMargin;
            }
            set
            {
                UpdateProperty(ref m_useCustomMargin, value);
            }
        }

        [ManuscriptProperty("Margin")]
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

        [ManuscriptProperty("Use custom padding", Default=false)]
        public bool UseCustomPadding
        {
            get
            {
                return m_useCustomPadding;
            }
            set
            {
                UpdateProperty(ref m_useCustomPadding, value);
            }
        }

        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get
            {
                return m_padding;
            }
            set
            {
                UpdateProperty(ref m_padding, value);
            }
        }
        [ManuscriptProperty("Use custom border thickness", Default = false)]
        public bool UseCustomBorderThickness
        {
            get
            {
                return m_useCustomBorderThickness;
            }
            set
            {
                UpdateProperty(ref m_useCustomBorderThickness, value);
            }
        }

        [ManuscriptProperty("Border thickness")]
        public Thickness BorderThickness
        {
            get
            {
                return m_borderThickness;
            }
            set
            {
                UpdateProperty(ref m_borderThickness, value);
            }
        }

        [ManuscriptProperty("Use custom border color", Default = false)]
        public bool UseCustomBorderColor
        {
            get
            {
                return m_useCustomBorderColor;
            }
            set
            {
                UpdateProperty(ref m_useCustomBorderColor, value);
            }
        }
        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                UpdateProperty(ref m_borderColor, value);
            }
        }
    }
}

/*
 * Holds the layout settings of one table cell and its nested block content. Text alignment,
 * margin, padding, border thickness and border colour each come with a UseCustom flag beside the
 * value. Every setter hands the backing field, new value and property name to UpdateProperty. The
 * fields sit at the end of the class, and their initial values line up with the attributes'
 * Default entries.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
namespace ZallaRen.WpfClient.Analyses.Binder
{
    /// <summary>
    /// Content lives in Channels as block items, so a cell can hold paragraphs, sections or tables.
    /// </summary>
    public class TableCellProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// ColumnSpan
        /// </summary>
        [ManuscriptProperty("Column span", Default = 0)]
        public int ColumnSpan
        {
            // The setter checks no range, so any int, negative ones included, is stored as given;
            // the field starts at 0, matching Default.
            get { return m_columnSpan; }
            set { UpdateProperty(ref m_columnSpan, value, "ColumnSpan"); }
        }

        /// <summary>
        /// RowSpan
        /// </summary>
        [ManuscriptProperty("Row span", Default = 0)]
        public int RowSpan
        {
            // Same handling as ColumnSpan: no range check, and the initial value 0 matches
            // Default.
            get { return m_rowSpan; }
            set { UpdateProperty(ref m_rowSpan, value, "RowSpan"); }
        }

        /// <summary>
        /// UseCustomTextAlignment
        /// </summary>
        [ManuscriptProperty("Use custom text alignment", Default = false)]
        public bool UseCustomTextAlignment
        {
            // Only a stored flag beside TextAlignment; setting it leaves the alignment value
            // unchanged, and the alignment is kept whether the flag is true or false.
            get { return m_useCustomTextAlignment; }
            set { UpdateProperty(ref m_useCustomTextAlignment, value, "UseCustomTextAlignment"); }
        }

        /// <summary>
        /// TextAlignment
        /// </summary>
        [ManuscriptProperty("Text alignment", Default = TextAlignment.Left)]
        public TextAlignment TextAlignment
        {
            // m_textAlignment starts at the enum's zero value, TextAlignment.Left, which agrees
            // with the attribute's Default.
            get { return m_textAlignment; }
            set { UpdateProperty(ref m_textAlignment, value, "TextAlignment"); }
        }

        /// <summary>
        /// UseCustomMargin
        /// </summary>
        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value, "UseCustomMargin"); }
        }

        /// <summary>
        /// Margin
        /// </summary>
        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            // The attribute gives no Default; m_margin starts as a zero Thickness on all four
            // sides.
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value, "Margin"); }
        }

        /// <summary>
        /// UseCustomPadding
        /// </summary>
        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value, "UseCustomPadding"); }
        }

        /// <summary>
        /// Padding
        /// </summary>
        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            // Like Margin, this has no declared Default and starts as a zero Thickness;
            // UseCustomPadding is stored apart from it.
            get { return m_padding; }
            set { UpdateProperty(ref m_padding, value, "Padding"); }
        }

        /// <summary>
        /// UseCustomBorderThickness
        /// </summary>
        [ManuscriptProperty("Use custom border thickness", Default = false)]
        public bool UseCustomBorderThickness
        {
            get { return m_useCustomBorderThickness; }
            set { UpdateProperty(ref m_useCustomBorderThickness, value, "UseCustomBorderThickness"); }
        }

        /// <summary>
        /// BorderThickness
        /// </summary>
        [ManuscriptProperty("Border thickness")]
        public Thickness BorderThickness
        {
            // Starts as a zero Thickness with no declared Default; it is paired with
            // UseCustomBorderThickness in the same way as the other flag and value pairs.
            get { return m_borderThickness; }
            set { UpdateProperty(ref m_borderThickness, value, "BorderThickness"); }
        }

        /// <summary>
        /// UseCustomBorderColor
        /// </summary>
        [ManuscriptProperty("Use custom border color", Default = false)]
        public bool UseCustomBorderColor
        {
            get { return m_useCustomBorderColor; }
            set { UpdateProperty(ref m_useCustomBorderColor, value, "UseCustomBorderColor"); }
        }

        /// <summary>
        /// BorderColor
        /// </summary>
        [ManuscriptProperty("Border color", Default = "Black")]
        public Color BorderColor
        {
            // m_borderColor is initialised to Colors.Black so the starting value agrees with
            // Default = "Black".
            get { return m_borderColor; }
            set { UpdateProperty(ref m_borderColor, value, "BorderColor"); }
        }
        /// <summary>
        /// Channels
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();
        /// <summary>
        /// m_columnSpan
        /// </summary>
        private int m_columnSpan;

        /// <summary>
        /// m_rowSpan
        /// </summary>
        private int m_rowSpan;

        /// <summary>
        /// m_useCustomTextAlignment
        /// </summary>
        private bool m_useCustomTextAlignment;

        /// <summary>
        /// m_textAlignment
        /// </summary>
        private TextAlignment m_textAlignment;

        /// <summary>
        /// m_useCustomMargin
        /// </summary>
        private bool m_useCustomMargin;

        /// <summary>
        /// m_margin
        /// </summary>
        private Thickness m_margin;

        /// <summary>
        /// m_useCustomPadding
        /// </summary>
        private bool m_useCustomPadding;

        /// <summary>
        /// m_padding
        /// </summary>
        private Thickness m_padding;

        /// <summary>
        /// m_useCustomBorderThickness
        /// </summary>
        private bool m_useCustomBorderThickness;

        /// <summary>
        /// m_borderThickness
        /// </summary>
        private Thickness m_borderThickness;

        /// <summary>
        /// m_useCustomBorderColor
        /// </summary>
        private bool m_useCustomBorderColor;

        /// <summary>
        /// m_borderColor
        /// </summary>
        private Color m_borderColor = Colors.Black;
    }
}

/*
 * Describes one table cell. Its Channels collection holds block children, so a cell can contain
 * paragraphs, sections or nested tables. Row and column spans are stored as given. The cell also
 * carries five settings, each paired with a UseCustom* flag, matching the layout
 * ParagraphProperties uses for alignment, margin, padding, border thickness and border color.
 * Every setter goes through UpdateProperty, and no code here makes a value depend on its flag.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;
    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;
    using ZallaRen.FileStorage;
    using ZallaRen.Utilities;
    using System.Windows;
    using System.Windows.Media;

    public class TableCellProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Created once and get-only, so handlers attached to it keep seeing every change.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

        #region ColumnSpan property

        /// <summary>
        /// Starts at 0, the declared default. The setter does no range check, so negative or zero
        /// spans are stored unchanged.
        /// </summary>
        private int m_columnSpan;

        [ManuscriptProperty("Column span", Default=0)]
        public int ColumnSpan
        {
            get
            {
                return m_columnSpan;
            }
            set
            {
                UpdateProperty(ref m_columnSpan, value);
            }
        }

        #endregion


        #region RowSpan property

        /// <summary>
        /// Same as ColumnSpan: 0 by default and stored without validation.
        /// </summary>
        private int m_rowSpan;

        [ManuscriptProperty("Row span", Default=0)]
        public int RowSpan
        {
            get
            {
                return m_rowSpan;
            }
            set
            {
                UpdateProperty(ref m_rowSpan, value);
            }
        }

        #endregion

        #region UseCustomTextAlignment

        /// <summary>
        /// The flags start false, matching their Default = false attributes.
        /// </summary>
        private bool m_useCustomTextAlignment;
        /// <summary>
        /// The enum's zero value, TextAlignment.Left, which is also the declared default.
        /// </summary>
        private TextAlignment m_textAlignment;
        private bool m_useCustomMargin;
        /// <summary>
        /// Margin, padding and border thickness start as default(Thickness), which is 0 on every
        /// side, and their attributes give no Default.
        /// </summary>
        private Thickness m_margin;
        private bool m_useCustomPadding;
        private Thickness m_padding;
        private bool m_useCustomBorderThickness;
        private Thickness m_borderThickness;
        private bool m_useCustomBorderColor;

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
        /// <summary>
        /// Declared apart from the other fields but initialized to black, which matches the
        /// attribute's string Default = "Black".
        /// </summary>
        private Color m_borderColor = Colors.Black;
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
        #endregion
    }
}

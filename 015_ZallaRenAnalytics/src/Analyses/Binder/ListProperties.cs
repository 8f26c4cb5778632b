/*
 * Describes a list block: marker style, start index, optional marker offset, margin and padding, a
 * nested font, and the ordered list items. The constructor fixes BlockType to List. Each scalar
 * setter passes its field by reference to the inherited UpdateProperty. The UseCustom flags sit
 * beside the values they go with but are stored as separate fields.
 */
using System.Windows;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Binder;
namespace ZallaRen.Analytics.Analyses.Binder
{
    public class ListProperties : BlockProperties
    {
        /// <summary>
        /// Nothing else in this class assigns BlockType, so a new instance reports itself as a list
        /// from construction on.
        /// </summary>
        public ListProperties()
        {
            BlockType = BlockType.List;
        }

        private TextMarkerStyle m_markerStyle;
        [ManuscriptProperty("Marker style", Default = TextMarkerStyle.None)]
        public TextMarkerStyle MarkerStyle
        {
            get { return m_markerStyle; }
            set { UpdateProperty(ref m_markerStyle, value); }
        }

        /// <summary>
        /// Starts at 1 to match the attribute's Default, so a new list numbers from 1 without any
        /// setter call. There is no range check, so 0 or negative values are stored as given.
        /// </summary>
        private int m_startIndex = 1;
        [ManuscriptProperty("Start index", Default = 1)]
        public int StartIndex
        {
            get { return m_startIndex; }
            set { UpdateProperty(ref m_startIndex, value); }
        }

        private bool m_useCustomMarkerOffset;
        [ManuscriptProperty("Use custom marker offset", Default = false)]
        public bool UseCustomMarkerOffset
        {
            get { return m_useCustomMarkerOffset; }
            set { UpdateProperty(ref m_useCustomMarkerOffset, value); }
        }

        /// <summary>
        /// Stored without a range check, so any double is accepted, including negative values and
        /// NaN.
        /// </summary>
        private double m_markerOffset;
        [ManuscriptProperty("Marker offset")]
        public double MarkerOffset
        {
            get { return m_markerOffset; }
            set { UpdateProperty(ref m_markerOffset, value); }
        }

        private bool m_useCustomMargin;
        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get { return m_useCustomMargin; }
            set { UpdateProperty(ref m_useCustomMargin, value); }
        }
        private Thickness m_margin;
        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            get { return m_margin; }
            set { UpdateProperty(ref m_margin, value); }
        }
        private bool m_useCustomPadding;
        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get { return m_useCustomPadding; }
            set { UpdateProperty(ref m_useCustomPadding, value); }
        }
        private Thickness m_padding;
        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get { return m_padding; }
            set { UpdateProperty(ref m_padding, value); }
        }

        /// <summary>
        /// Created with the list and exposed without a setter, so font changes are made on this one
        /// instance.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        /// <summary>
        /// Items here are typed as ListItemProperties only, while each item's own Channels holds
        /// general BlockProperties.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ListItemProperties> Channels { get; } = new ObservableCollection<ListItemProperties>();
    }
}

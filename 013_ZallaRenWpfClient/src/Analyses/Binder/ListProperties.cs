/*
 * Describes a list block whose constructor sets BlockType to List. Its children are
 * ListItemProperties, and a FontProperties object created once holds the list's font settings.
 * Marker style, start index, marker offset, margin and padding are plain values, and the offset,
 * margin and padding each come with a use-custom flag.
 */
#nullable enable

using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ListProperties : BlockProperties
    {
        /// <summary>
        /// Starts at 1 to match the attribute Default. The setter does not check the range, so a
        /// start index of 0 or below is stored as given.
        /// </summary>
        private int m_startIndex = 1;
        private TextMarkerStyle m_markerStyle;
        private bool m_useCustomMarkerOffset;
        /// <summary>
        /// MarkerOffset, Margin and Padding declare no attribute Default and start at 0 and a zero
        /// Thickness.
        /// </summary>
        private double m_markerOffset;
        private bool m_useCustomMargin;
        private Thickness m_margin;
        private bool m_useCustomPadding;
        private Thickness m_padding;

        public ListProperties()
        {
            // Runs after the field initializers, so BlockType already reads List when the
            // constructor returns.
            BlockType = BlockType.List;
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ListItemProperties> Channels { get; } = new ObservableCollection<ListItemProperties>();

        /// <summary>
        /// Font has no setter, so its contents are edited in place.
        /// </summary>
        [ManuscriptNestedProperty]
        public FontProperties Font { get; } = new FontProperties();

        [ManuscriptProperty("Marker style", Default = TextMarkerStyle.None)]
        public TextMarkerStyle MarkerStyle
        {
            get => m_markerStyle;
            set => UpdateProperty(ref m_markerStyle, value);
        }

        [ManuscriptProperty("Start index", Default = 1)]
        public int StartIndex
        {
            get => m_startIndex;
            set => UpdateProperty(ref m_startIndex, value);
        }

        [ManuscriptProperty("Use custom marker offset", Default = false)]
        public bool UseCustomMarkerOffset
        {
            get => m_useCustomMarkerOffset;
            set => UpdateProperty(ref m_useCustomMarkerOffset, value);
        }

        [ManuscriptProperty("Marker offset")]
        public double MarkerOffset
        {
            get => m_markerOffset;
            set => UpdateProperty(ref m_markerOffset, value);
        }

        [ManuscriptProperty("Use custom margin", Default = false)]
        public bool UseCustomMargin
        {
            get => m_useCustomMargin;
            set => UpdateProperty(ref m_useCustomMargin, value);
        }

        [ManuscriptProperty("Margin")]
        public Thickness Margin
        {
            get => m_margin;
            set => UpdateProperty(ref m_margin, value);
        }

        [ManuscriptProperty("Use custom padding", Default = false)]
        public bool UseCustomPadding
        {
            get => m_useCustomPadding;
            set => UpdateProperty(ref m_useCustomPadding, value);
        }

        [ManuscriptProperty("Padding")]
        public Thickness Padding
        {
            get => m_padding;
            set => UpdateProperty(ref m_padding, value);
        }
    }
}

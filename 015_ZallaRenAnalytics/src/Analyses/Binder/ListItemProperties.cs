/*
 * Holds the settings of one list item: an optional margin and padding, each beside its own
 * UseCustom flag, and an ordered collection of child blocks. Every setter passes its backing field
 * by reference to the inherited UpdateProperty.
 */
using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.Binder;
using ZallaRen.Analytics.Analyses.CommonProperties;
namespace ZallaRen.Analytics.Analyses.Binder
{
    public class ListItemProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// The flag and the Margin value are separate fields, so setting Margin does not turn this
        /// flag on.
        /// </summary>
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
        /// The collection is created once per item and has no setter, so callers add or remove
        /// blocks in place instead of replacing it.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();
    }
}

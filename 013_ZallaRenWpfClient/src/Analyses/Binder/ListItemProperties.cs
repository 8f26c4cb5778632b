/*
 * Holds one list entry: optional custom margin and padding, each with a use-custom flag, and a
 * child collection of BlockProperties. Because ListProperties is itself a BlockProperties, an item
 * can contain another list, so lists can nest.
 */
#nullable enable

using System.Collections.ObjectModel;
using System.Windows;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class ListItemProperties : OrderedChannelPropertiesBase
    {
        private bool m_useCustomMargin;
        /// <summary>
        /// Margin and Padding declare no attribute Default and start as a zero Thickness.
        /// </summary>
        private Thickness m_margin;
        private bool m_useCustomPadding;
        private Thickness m_padding;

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

        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();
    }
}

using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.SeriesTable
{
    /// <summary>
    /// The properties for each channel
    /// </summary>
    public class TableChannelProperties : PropertyChangedBase
    {
        private bool m_isIncluded;
        /// <summary>
        /// Custom decimals and scale are the values used when automatic value settings are off.
        /// </summary>
        private int m_customDecimals = 4;
        private int m_customScale;
        /// <summary>
        /// -1 means no custom display order has been assigned.
        /// </summary>
        private int m_customDisplayIndex = -1;
        private bool m_useAutomaticValueSettings;
        private bool m_isNew;

        /// <summary>
        /// Determines if this channel is included in the table
        /// </summary>
        [ManuscriptProperty("Include this series in the table", Default = true)]
        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set { UpdateProperty(ref m_isIncluded, value, nameof(IsIncluded)); }
        }

        /// <summary>
        /// Determines if this channel is using automatic settings for decimals/scale
        /// </summary>
        [ManuscriptProperty("If automatic values for decimals/scale should be used for channel values.", Default = true)]
        public bool UseAutomaticValueSettings
        {
            get { return m_useAutomaticValueSettings; }
            set { UpdateProperty(ref m_useAutomaticValueSettings, value, nameof(UseAutomaticValueSettings)); }
        }

        /// <summary>
        /// The custom scale of this channel
        /// </summary>
        [ManuscriptProperty("Custom scale for a series", Default = 0)]
        public int CustomScale
        {
            get { return m_customScale; }
            set { UpdateProperty(ref m_customScale, value, nameof(CustomScale)); }
        }

        /// <summary>
        /// The display order of the channel.
        /// </summary>
        [ManuscriptProperty("The display order of the series in the table", Default = -1)]
        public int CustomDisplayIndex
        {
            get { return m_customDisplayIndex; }
            set { UpdateProperty(ref m_customDisplayIndex, value, nameof(CustomDisplayIndex)); }
        }

        /// <summary>
        /// The decimals to present from this channel
        /// </summary>
        [ManuscriptProperty("Custom decimals for a series", Default = 4)]
        public int CustomDecimals
        {
            get { return m_customDecimals; }
            set { UpdateProperty(ref m_customDecimals, value, nameof(CustomDecimals)); }
        }

        /// <summary>
        /// Determines if the channel has changed soo much that its considered new to everything and have to be re-added
        /// </summary>
        [ManuscriptProperty("Series is new", Default = true)]
        public bool IsNew
        {
            get { return m_isNew; }
            // Marks a channel that must be added again to the table rather than updated in place.
            set { UpdateProperty(ref m_isNew, value, nameof(IsNew)); }
        }
    }
}

using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Channel properties for slice.
    /// </summary>
    public class SliceChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Channels are included in slicing unless turned off.
        /// </summary>
        private bool m_isIncluded = true;

        /// <summary>
        /// Creates a new instance of the <see cref="SliceChannelProperties"/> class.
        /// </summary>
        public SliceChannelProperties()
        {
            // Slice channels opt out of LoadPropertiesFromList. It is set at construction, before
            // any other use.
            LoadPropertiesFromList = false;
        }

        /// <summary>
        /// Determines if the channel is included for slicing
        /// </summary>
        [ManuscriptProperty("Include in slicing", Default = true)]
        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set
            {
                UpdateProperty(ref m_isIncluded, value, nameof(IsIncluded));
            }
        }
    }
}

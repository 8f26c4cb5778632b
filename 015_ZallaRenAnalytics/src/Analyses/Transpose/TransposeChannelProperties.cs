/*
 * Adds one stored flag, IsIncluded, to a transpose list channel on top of what ListChannelBase
 * supplies.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.Transpose
{
    public class TransposeChannelProperties : ListChannelBase
    {
        private bool m_isIncluded;

        [ManuscriptProperty("Is included")]
        public bool IsIncluded
        {
            get { return m_isIncluded; }
            set { UpdateProperty(ref m_isIncluded, value); }
        }
    }
}

/*
 * Per-channel cross-variance setting: whether the series is included, true by default.
 */
namespace ZallaRen.Analytics.Analyses.CrossVariance
{
    using ZallaRen.Analytics.Document;

    public class CrossVarianceChannelProperties : ListChannelBase
    {
        public CrossVarianceChannelProperties()
        {
            // Turns off the inherited LoadPropertiesFromList flag for this channel type.
            LoadPropertiesFromList = false;
        }

        private bool m_isIncluded = true;

        [ManuscriptProperty("Include in cross variance", Default = true)]
        public bool IsIncluded
        {
            get => m_isIncluded;
            set => this.UpdateProperty(ref m_isIncluded, value);
        }
    }
}

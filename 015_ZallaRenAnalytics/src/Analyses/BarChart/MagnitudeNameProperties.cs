/*
 * Same pattern for magnitude names: one UseCustomMagnitudeNames flag over the inherited template
 * settings, defaulting to false, marked pinning and only stored by this class.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class MagnitudeNameProperties : MagnitudeNameTemplateProperties
    {
        private bool m_useCustomMagnitudeNames;

        [ManuscriptProperty("Use custom magnitude names", Default = false, IsPinning = true)]
        public bool UseCustomMagnitudeNames
        {
            get { return m_useCustomMagnitudeNames; }
            set { UpdateProperty(ref m_useCustomMagnitudeNames, value); }
        }
    }
}

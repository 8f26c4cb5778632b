/*
 * Adds one setting to the inherited magnitude-name template: UseCustomMagnitudeNames, a pinning
 * manuscript flag that defaults to false and is written through UpdateProperty.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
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

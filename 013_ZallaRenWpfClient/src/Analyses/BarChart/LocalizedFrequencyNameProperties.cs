/*
 * Adds one setting to the inherited frequency-name template: UseCustomFrequencyNames, a pinning
 * manuscript flag that defaults to false and is stored through UpdateProperty.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public class LocalizedFrequencyNameProperties : LocalizedFrequencyNameTemplateProperties
    {
        private bool m_useCustomFrequencyNames;
        
        [ManuscriptProperty("Use custom frequency names", Default = false, IsPinning = true)]
        public bool UseCustomFrequencyNames
        {
            get { return m_useCustomFrequencyNames; }
            set { UpdateProperty(ref m_useCustomFrequencyNames, value); }
        }
    }
}

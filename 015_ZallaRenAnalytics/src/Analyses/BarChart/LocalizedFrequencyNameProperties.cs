/*
 * Adds one flag, UseCustomFrequencyNames, to the inherited frequency name template settings; it
 * defaults to false, is marked pinning, and is only stored, never read, here.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.BarChart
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

/*
 * Adds a pinning flag, UseCustomFrequencyNames, to the inherited frequency-name template settings;
 * its setter stores the value through UpdateProperty, and its attribute declares false as the
 * default.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses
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

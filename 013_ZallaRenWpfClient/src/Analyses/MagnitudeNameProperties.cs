/*
 * Adds a pinning flag, UseCustomMagnitudeNames, to the inherited magnitude-name template settings;
 * its setter stores the value through UpdateProperty, and its attribute declares false as the
 * default.
 */
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses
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

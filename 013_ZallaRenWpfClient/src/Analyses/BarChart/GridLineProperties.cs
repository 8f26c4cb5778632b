/*
 * Adds two boolean flags to the grid line template values: UseCustomStyle and UseCustomColor. Both
 * are attributed as pinning with a Default of false, and their backing fields also start false.
 */
using ZallaRen.Analytics.Document;

#pragma warning disable 1591

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  [ManuscriptGenerator]
  public class GridLineProperties : GridLineTemplateProperties
  {
    public GridLineProperties()
    {
    }

    [ManuscriptProperty("Use custom style", IsPinning = true, Default = false)]
    public bool UseCustomStyle
    {
      get => m_useCustomStyle;
      set => UpdateProperty(ref m_useCustomStyle, value);
    }

    [ManuscriptProperty("Use custom color", IsPinning = true, Default = false)]
    public bool UseCustomColor
    {
      get => m_useCustomColor;
      set => UpdateProperty(ref m_useCustomColor, value);
    }

    private bool m_useCustomStyle;
    private bool m_useCustomColor;
  }
}

/*
 * Adds a nested graph area to the base chart properties, and its setter stores the new value
 * through the inherited UpdateProperty helper.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart;

public class BarChartTemplateProperties : ChartPropertiesBase
{
  private GraphAreaProperties m_graphArea;

  [ManuscriptNestedProperty]
  public GraphAreaProperties GraphArea
  {
    get => m_graphArea;
    set => UpdateProperty(ref m_graphArea, value);
  }
}

using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Stylesheet
{
  public sealed class WpfDocumentStringStore : DocumentStringStore
  {
    /// <summary>
    /// Base conversion always runs first; for the listed chart kinds its result is discarded and
    /// true is returned.
    /// </summary>
    protected override bool ConvertProperties(ManuscriptPropertiesBase properties, bool convertToReferences, string analysisName)
    {
      bool baseResult = base.ConvertProperties(properties, convertToReferences, analysisName);
      switch (analysisName)
      {
      case "TimeChart":
      case "CategoryChart":
      case "ScatterChart":
      case "OrdinalScatterChart":
        ConvertTimeChartProperties(properties, convertToReferences);
        return true;
      case "OrdinalBarChart":
      case "OrdinalPieChart":
        ConvertBarChart(properties, convertToReferences);
        return true;
      }
      return baseResult;
    }

    private void ConvertTimeChartProperties(ManuscriptPropertiesBase properties, bool convertToReferences)
    {
      if (properties.TryGetNestedProperty("Copyright", out var copyright)) 
      {
        this.Convert("Svg", copyright, convertToReferences);
        properties.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
      }
    }

    /// <summary>
    /// Bar and pie charts may carry a logo both inside "Template" and at top level; each is
    /// converted independently.
    /// </summary>
    private void ConvertBarChart(ManuscriptPropertiesBase properties, bool convertToReferences)
    {
      if (properties.TryGetNestedProperty("Template", out var template) && template.TryGetNestedProperty("Copyright", out var copyright))
      {
        this.Convert("Svg", copyright, convertToReferences);
        template.StoreProperty("Copyright", copyright.ManuscriptPropertyStore);
        properties.StoreProperty("Template", template.ManuscriptPropertyStore);
      }
      if (properties.TryGetNestedProperty("Copyright", out var copyright2)) 
      {
        this.Convert("Svg", copyright2, convertToReferences);
        properties.StoreProperty("Copyright", copyright2.ManuscriptPropertyStore);
      }
    }
  }
}

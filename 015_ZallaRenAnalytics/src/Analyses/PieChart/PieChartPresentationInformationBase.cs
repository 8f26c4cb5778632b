/*
 * Shared information base that places every pie chart presentation in the Presentations group and
 * records the data language when one is added.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.PieChart
  {
  /// <summary>
  /// Base analysis information for pie chart presentations
  /// </summary>
  public abstract class PieChartPresentationInformationBase : AnalysisInformationBase
    {
    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;

    public override void SetupAnalysisProperties(AnalysisAddOperation operation,
                                                 AnalysisProperties properties,
                                                 Language language)
      {
      base.SetupAnalysisProperties(operation, properties, language);
      // After the base setup, the language passed in is stored under the DataLanguage key on the
      // new pie chart's properties.
      properties.StoreProperty("DataLanguage", language);
      }
    }
  }

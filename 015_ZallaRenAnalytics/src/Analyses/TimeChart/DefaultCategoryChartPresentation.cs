/*
 * Registers the category chart presentation as an analysis that does no work of its own.
 * Announcing and calculating both finish at once with true and leave the result untouched. Its
 * description comes from the shared information instance.
 */
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
  public sealed class DefaultCategoryChartPresentation : IAnalysis
  {
    public IAnalysisInformation AnalysisInformation => CategoryChartPresentationInformation;
    public bool NeedDataForAnnouncement => false;

    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
      CalculationResult inputData, CalculationResult result)
    {
      return Task.FromResult(true);
    }

    public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
      CalculationResult inputData, CalculationResult result)
    {
      return Task.FromResult(true);
    }

    /// <summary>
    /// Reads the singleton Instance each time, so every presentation object reports the same
    /// information.
    /// </summary>
    public static CategoryChartPresentationInformation CategoryChartPresentationInformation =>
      CategoryChartPresentationInformation.Instance;
  }
}

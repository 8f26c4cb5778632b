/*
 * Implements IAnalysis directly for the category pie chart. Announcement and calculation both
 * finish at once with true and never touch the input or the result, and NeedDataForAnnouncement is
 * false. The shared static information object is returned as AnalysisInformation.
 */
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.PieChart
  {
  /// <summary>
  /// Category PIE chart for DF.
  /// </summary>
  public sealed class DefaultCategoryPieChartPresentation : IAnalysis
    {
    /// <summary>
    /// Analysis information
    /// </summary>
    public static CategoryPieChartPresentationInformation CategoryPieChartPresentationInformation { get; } =
      new CategoryPieChartPresentationInformation();

    public IAnalysisInformation AnalysisInformation => CategoryPieChartPresentationInformation;

    /// <inheritdoc />
    public bool NeedDataForAnnouncement => false;

    /// <summary>
    /// Task.FromResult returns an already completed task, so callers awaiting it continue without
    /// waiting.
    /// </summary>
    public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) =>
      Task.FromResult(true);

    public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) =>
      Task.FromResult(true);
    }
  }

/*
 * A presentation analysis that passes matrix data straight through. Announcing only prepares the
 * result for new data, using the input's variable lookup. Calculating copies the input's
 * MatrixResult onto the result. Both steps finish synchronously with an already completed true
 * task.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.SeriesMatrix;

public sealed class SeriesMatrixPresentation
  : IAnalysis
{
  public static SeriesMatrixPresentationInformation MatrixPresentationInformation { get; } = new SeriesMatrixPresentationInformation();
  IAnalysisInformation IAnalysis.AnalysisInformation
  {
    get
    {
      return MatrixPresentationInformation;
    }
  }
  bool IAnalysis.NeedDataForAnnouncement
  {
    get
    {
      return false;
    }
  }
  Task<bool> IAnalysis.DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
  {
    result.InitiateForNewData(analysisProperties, inputData.VariableLookup);
    return TaskUtilities.CompletedTrue;
  }

  Task<bool> IAnalysis.DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
  {
    result.MatrixResult = inputData.MatrixResult;
    return TaskUtilities.CompletedTrue;
  }
}

/*
 * Registers the scatter chart presentation as an analysis, handing out the shared
 * ScatterChartPresentationInformation singleton as its information. Announcement needs no input
 * data. DoAnnounce and DoCalculate each return an already completed task holding true and leave
 * result unchanged, so this analysis adds nothing to the calculation result.
 */
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public sealed class DefaultScatterChartPresentation : IAnalysis
    {
        public static ScatterChartPresentationInformation ScatterChartPresentationInformation => ScatterChartPresentationInformation.Instance;

        public IAnalysisInformation AnalysisInformation => ScatterChartPresentationInformation;

        public bool NeedDataForAnnouncement => false;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }
    }
}

/*
 * Registers the time chart presentation as an analysis, returning the shared
 * TimeChartPresentationInformation singleton as its information and stating that announcement
 * needs no input data. DoAnnounce and DoCalculate both return an already completed true task and
 * do not touch result, so calling them in any order is harmless.
 */
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public sealed class DefaultTimeChartPresentation : IAnalysis
    {
        public static TimeChartPresentationInformation TimeChartPresentationInformation => TimeChartPresentationInformation.Instance;

        public IAnalysisInformation AnalysisInformation => TimeChartPresentationInformation;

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

/*
 * Implements the analysis contract for a category chart presentation with no work to do. Both the
 * announce and calculate steps return an already finished task holding true and leave the passed
 * results untouched. No input data is requested before announcing.
 */
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public sealed class CategoryChartPresentation : IAnalysis
    {
        /// <summary>
        /// A single static information object, created once, is shared by every instance through
        /// AnalysisInformation.
        /// </summary>
        public static CategoryChartPresentationInformation CategoryChartPresentationInformation { get; } =
            new CategoryChartPresentationInformation();

        public IAnalysisInformation AnalysisInformation => CategoryChartPresentationInformation;

        public bool NeedDataForAnnouncement => false;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator,
            object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator,
            object taskId,
            AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            return Task.FromResult(true);
        }
    }
}

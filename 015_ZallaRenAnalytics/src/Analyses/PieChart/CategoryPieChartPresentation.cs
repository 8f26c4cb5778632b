/*
 * Implements IAnalysis for the category pie chart presentation; both announce and calculate return
 * an already completed task holding true, without reading their inputs or writing to the result.
 */
using ZallaRen.Analytics.Analyses.PieChart;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.MyCalculatedSeries;
using ZallaRen.Analytics.Document;
using ZallaRen.Document;
using ZallaRen.DataSeries;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.PieChart
{
    public sealed class CategoryPieChartPresentation : IAnalysis
    {
        public IAnalysisInformation AnalysisInformation => CategoryPieChartPresentationInformation;

        /// <summary>
        /// A single static information object is shared by every instance and handed out through
        /// AnalysisInformation.
        /// </summary>
        public static CategoryPieChartPresentationInformation CategoryPieChartPresentationInformation { get; } =
            new CategoryPieChartPresentationInformation();


        /// <summary>
        /// Fixed at false for every instance, since it is a get-only auto-property with an
        /// initializer.
        /// </summary>
        public bool NeedDataForAnnouncement { get; } = false;
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties,
            CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator,object taskId, AnalysisProperties analysisProperties, CalculationResult inputData,
            CalculationResult result)
        {
            return Task.FromResult(true);
        }
    }
}

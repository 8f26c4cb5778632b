/*
 * Exposes a category bar chart as an analysis whose announce and calculate steps do no work: both
 * return an already completed task holding true, without reading the coordinator, properties or
 * results. Its information object is one shared static instance, and it reports that announcement
 * needs no data.
 */
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public sealed class CategoryBarChartPresentation : IAnalysis
	{
        public static CategoryBarChartPresentationInformation CategoryBarChartPresentationInformation { get; } = new CategoryBarChartPresentationInformation();
		public IAnalysisInformation AnalysisInformation => CategoryBarChartPresentationInformation;
		public bool NeedDataForAnnouncement => false;

		public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, Document.AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) => Task.FromResult(true);
		public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, Document.AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) => Task.FromResult(true);
	}
}

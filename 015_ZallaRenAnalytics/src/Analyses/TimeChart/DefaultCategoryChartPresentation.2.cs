/*
 * Registers the category chart presentation as an analysis: it exposes the shared
 * CategoryChartPresentationInformation singleton as its analysis information and says announcement
 * needs no input data. Both DoAnnounce and DoCalculate return an already completed task holding
 * true and leave result unchanged, so the coordinator always sees this step as successful.
 */
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Expressions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Exceptions;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public sealed class DefaultCategoryChartPresentation : IAnalysis
    {
        public static CategoryChartPresentationInformation CategoryChartPresentationInformation => CategoryChartPresentationInformation.Instance;

        public IAnalysisInformation AnalysisInformation => CategoryChartPresentationInformation;

        public bool NeedDataForAnnouncement => false;

        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Calculation returns the same completed true result as announcement, without reading
        /// inputData or writing result.
        /// </summary>
        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            return Task.FromResult(true);
        }
    }
}

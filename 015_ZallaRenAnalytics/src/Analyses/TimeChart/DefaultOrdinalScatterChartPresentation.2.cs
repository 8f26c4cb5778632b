/*
 * Registers the ordinal scatter chart presentation as an analysis by exposing the shared
 * OrdinalScatterChartPresentationInformation singleton through AnalysisInformation. Announcement
 * needs no input data. DoAnnounce and DoCalculate both return an already completed task holding
 * true without reading any argument, so neither call changes result, and the two may be called in
 * either order.
 */
using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Expressions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Exceptions;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public sealed class DefaultOrdinalScatterChartPresentation : IAnalysis
    {
        public static OrdinalScatterChartPresentationInformation OrdinalScatterChartPresentationInformation => OrdinalScatterChartPresentationInformation.Instance;

        public IAnalysisInformation AnalysisInformation => OrdinalScatterChartPresentationInformation;

        /// <summary>
        /// False tells the caller that announcement does not depend on input data.
        /// </summary>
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

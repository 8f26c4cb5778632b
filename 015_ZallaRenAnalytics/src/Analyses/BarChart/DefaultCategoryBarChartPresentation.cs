using System.Threading.Tasks;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// This is the analysis class with the default implementation for a CategoryBarChartPresentation analysis.
    /// </summary>
    public sealed class DefaultCategoryBarChartPresentation : IAnalysis
    {
        /// <inheritdoc />
        public IAnalysisInformation AnalysisInformation => CategoryBarChartPresentationInformation;

        /// <summary>
        /// The CategoryBarChartPresentation analysis' information.
        /// </summary>
        public static CategoryBarChartPresentationInformation CategoryBarChartPresentationInformation { get; } = new CategoryBarChartPresentationInformation();

        /// <inheritdoc />
        public bool NeedDataForAnnouncement => false;

        /// <inheritdoc />
        public Task<bool> DoAnnounce([NotNull] ICalculationCoordinator coordinator, [NotNull] object taskId, [NotNull] AnalysisProperties analysisProperties, [NotNull] CalculationResult inputData, CalculationResult result) => Task.FromResult(true);

        /// <inheritdoc />
        public Task<bool> DoCalculate([NotNull] ICalculationCoordinator coordinator, [NotNull] object taskId, [NotNull] AnalysisProperties analysisProperties, CalculationResult inputData, [NotNull] CalculationResult result) => Task.FromResult(true);
    }
}

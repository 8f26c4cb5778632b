using ZallaRen.AnalyticsProperties;
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    using System.Threading.Tasks;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

    /// <summary>
    /// OrdinalScatterChart presentation.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.Analyses.IAnalysis" />
    public sealed class OrdinalScatterChartPresentation : IAnalysis
    {
        /// <summary>
        /// The analysis information
        /// </summary>
        public static OrdinalScatterChartPresentationInformation OrdinalScatterChartPresentationInformation { get; } = new OrdinalScatterChartPresentationInformation();

        /// <summary>
        /// Gets the analysis information
        /// </summary>
        public IAnalysisInformation AnalysisInformation => OrdinalScatterChartPresentationInformation;

        /// <summary>
        /// Gets a value indicating whether the chart requires datafor the presentaion
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        #region Interface IAnalysis methods

        /// <summary>
        /// Do Announce method.
        /// </summary>
        /// <returns>Always True.</returns>
        public Task<bool> DoAnnounce(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalyticsProperties.AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            // Completes synchronously with success, because this presentation produces no
            // calculated data.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Do Calculate method.
        /// </summary>
        /// <returns>Always True.</returns>
        public Task<bool> DoCalculate(
            ICalculationCoordinator coordinator,
            object taskId,
            AnalyticsProperties.AnalysisProperties analysisProperties,
            CalculationResult inputData,
            CalculationResult result)
        {
            // Completes synchronously with success and leaves result as it was.
            return Task.FromResult(true);
        }
        #endregion
    }
}

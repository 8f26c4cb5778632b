using ZallaRen.AnalyticsProperties.Analyses.Forecast;

namespace ZallaRen.Analytics.Analyses.Forecast
{
    /// <summary>
    /// The forecast calculation task.
    /// </summary>
    /// <seealso cref="ZallaRen.Analytics.Analyses.Forecast.ChannelCalculationTask{ZallaRen.Analytics.Analyses.Forecast.ForecastProperties, ZallaRen.Analytics.Analyses.Forecast.ForecastChannelProperties}" />
    public class ForecastCalculationTask : ChannelCalculationTask<ForecastProperties, ForecastChannelProperties>
    {
        /// <summary>
        /// Gets the channel analysis description.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="result">The result.</param>
        /// <returns>Always <c>null</c>.</returns>
        public override string GetChannelAnalysisDescription(ForecastChannelProperties properties, ChannelCalculationResult result)
        {
            // This task provides no per-channel description, whatever the properties or result.
            return null;
        }
    }
}

namespace ZallaRen.AnalyticsProperties.Analyses.Forecast
{
    /// <summary>
    /// Holds no settings; forecast options are kept per channel.
    /// </summary>
    public class ForecastProperties : PropertyChangedBase
    {
    }
}

namespace ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13
{
    /// <summary>
    /// The global seasonal adjustment X13 properties.
    /// </summary>
    public class SeasonalAdjustmentX13Properties : PropertyChangedBase
    {
    }
}

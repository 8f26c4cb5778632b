namespace ZallaRen.AnalyticsProperties.Analyses
{
    /// <summary>
    /// Settings that an analysis hands on with its calculation result
    /// (<see cref="ReadOnlyCalculationResult.InternalSettings2"/>) for its presentation: chart
    /// presentation settings, table formatting instructions. Each analysis reads its own type.
    /// </summary>
    public interface IInternalSettings
    {
    }
}

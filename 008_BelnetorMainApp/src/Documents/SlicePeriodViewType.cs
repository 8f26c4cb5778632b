namespace Belnetor.MainApp.Documents;

/// <summary>
/// Determines the type of periods supplied for a slice
/// </summary>
public enum SlicePeriodViewType
{
    /// <summary>
    /// Frequency specified, periods 'standard' forward looking/backward looking/middle without beg/end
    /// </summary>
    Standard,
    /// <summary>
    /// Periods are a list of begin/end dates
    /// </summary>
    CustomRanges,
    /// <summary>
    /// Periods are a list of 'special points in time' with begin=end
    /// </summary>
    CustomPointsInTime,
    /// <summary>
    /// Columns are derived from time points of a source series
    /// </summary>
    FromSeries
}

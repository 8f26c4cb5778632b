namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// Determines the seasonal adjustment method to use.
/// </summary>
public enum X13Method
{
    /// <summary>
    /// Specifies the <c>x11</c> method be used.
    /// </summary>
    X11,

    /// <summary>
    /// Specifies the <c>seats</c> method should be used.
    /// </summary>
    SEATS,
}

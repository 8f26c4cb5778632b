namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// Additional settings in the X13 input.
/// </summary>
public enum X13Flags
{
    /// <summary>
    /// No additional settings.
    /// </summary>
    None = 0,

    /// <summary>
    /// Identifies additive, level shift or temporary change outliers.
    /// </summary>
    Outlier = 1,

    /// <summary>
    /// Signals the estimation of the RegARIMA model parameters and the possible identification of
    /// the appropriate RegARIMA model. If a model is specified by the automodel spec, the
    /// program will estimate it using the option parameters in the arima, transform and
    /// identify specs.
    /// </summary>
    ARIMA = 2,

    /// <summary>
    /// Identifies outliers related to Easter holidays.
    /// </summary>
    Easter = 4,

    /// <summary>
    /// Identifies outliers related to working days.
    /// </summary>
    TradingDay = 8,

    /// <summary>
    /// Specifies the use of all flags.
    /// </summary>
    All = Outlier | ARIMA | Easter | TradingDay,
}

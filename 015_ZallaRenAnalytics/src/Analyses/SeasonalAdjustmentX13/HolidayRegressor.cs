using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13;

/// <summary>
/// A holiday series turned into a user regressor for x13as: one value per observation of the
/// adjusted series, continued past its end so that the forecasts are covered.
/// </summary>
public sealed record HolidayRegressor(string Name, Vector Data);

using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// Internal interface to allow the regression analysis to support dependent series with a different calendar to the independents.
/// </summary>
public interface IRegressionCalendarChanger
{
    /// <summary>
    /// Gets a value indicating whether the current range in the model is valid.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Gets a value indicating whether the model contains dependant series.
    /// </summary>
    bool HasDependantSeries { get; }

    /// <summary>
    /// Gets the model definition that is handled by this changer.
    /// </summary>
    RegressionModelDefinition Model { get; }

    /// <summary>
    /// Gets the calendar the dependant series will have after the expansion.
    /// </summary>
    SeriesCalendar DependantCalendar { get; }

    /// <summary>
    /// Gets the start index of the calculation range in the dependant calendar.
    /// </summary>
    int CalculationRangeStartIndex { get; }

    /// <summary>
    /// Gets the number of observations in the calculation range in the dependant calendar.
    /// </summary>
    int CalculationRangeCount { get; }

    /// <summary>
    /// Gets or sets the start index of the forecast range in the dependant calendar.
    /// </summary>
    int ForecastStartIndex { get; set; }

    /// <summary>
    /// Gets or sets the number of observations in the forecast range in the dependant calendar.
    /// </summary>
    int ForecastCount { get; set; }

    /// <summary>
    /// Gets the start index and count of all Y values in the calculation range.
    /// </summary>
    Pair<int, int> DependentStartAndCount { get; }

    /// <summary>
    /// Gets the range of X values for all independent that only exists in the forward calculations. This will only yield results when backcasting.
    /// </summary>
    IEnumerable<Pair<int, int>> NonDependantIndependentsStartAndCount { get; }

    /// <summary>
    /// Gets the range of X values for all independent series used in the model.
    /// </summary>
    IEnumerable<Pair<int, int>> IndependentsStartAndCount { get; }
}

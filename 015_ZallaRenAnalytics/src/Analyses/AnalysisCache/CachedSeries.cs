using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.AnalysisCache;

/// <summary>
/// An optimized serializable representation of a series. Optimized to save space.
/// </summary>
public sealed class CachedSeries
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CachedSeries"/> class.
    /// </summary>
    public CachedSeries()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CachedSeries"/> class.
    /// </summary>
    /// <param name="series">The series that should be serializable.</param>
    public CachedSeries(Series? series)
    {
        // A null series leaves StartDate at its default and Observations null, which ToSeries
        // turns back into null.
        if (series is null)
        {
            return;
        }

        // Stores a date rather than an index so the cached data can be mapped onto the calendar
        // given to ToSeries.
        StartDate = series.Calendar.GetEndTimeFromIndex(series.Observations.StartIndex);
        // The observations are kept as a compact string; ToSeries must parse them with the same
        // argument of 1 to read them back.
        Observations = series.Observations.ToString(1);
    }

    /// <summary>
    /// Gets or sets the start date of the observations.
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// Gets or sets the observations.
    /// </summary>
    public string? Observations { get; set; }

    /// <summary>
    /// Converts this serializable representation to a full series.
    /// </summary>
    /// <param name="name">Name for resulting series.</param>
    /// <param name="primaryName">Primary name for resulting series.</param>
    /// <param name="calendar">Calendar for resulting series.</param>
    /// <param name="meta">Meta attributes for resulting series.</param>
    /// <returns>The full series.</returns>
    public Series? ToSeries(string name, string primaryName, SeriesCalendar calendar, MetaAttributeCollection meta)
    {
        // A series that was null when cached comes back as null.
        if (Observations is null)
        {
            return null;
        }

        // The date is turned back into an index in the given calendar, so that calendar has to
        // match the one the series was cached with.
        return new(name, primaryName, ObservationValueCollection.Parse(Observations, calendar.GetIndexFromTime(StartDate), 1).Item1, calendar, meta);
    }
}

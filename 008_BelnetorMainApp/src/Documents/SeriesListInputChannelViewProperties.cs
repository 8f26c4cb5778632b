/*
 * Holds the display state for one input channel of a series list: a title, revision text, the last
 * observation and last forecast as formatted dates, and option lists for the channel's conversion
 * settings. Setting OriginalSeries recomputes LastObservation from that series, and the
 * constructor links the same change to a HasCurrencyAttribute notice. Each Channel* list copies a
 * shared list from SeriesListInputViewProperties. When the matching Automatic* property has a
 * value, the Auto entry's description gets that concrete choice appended in parentheses.
 * UpdateLastForecast is a separate call, and the OriginalSeries setter does not make it.
 */
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Belnetor.MainApp.Documents;

/// <summary>
/// Observe, UpdateProperty, OnPropertyChanged and Forecast are used but not declared in this class,
/// so they come from SeriesListInputChannelProperties or its bases.
/// </summary>
public sealed class SeriesListInputChannelViewProperties : SeriesListInputChannelProperties
{
    private string m_title;
    /// <summary>
    /// Backs OriginalSeries and is also read directly by UpdateLastForecast, which needs the
    /// calendar and observations of the current series.
    /// </summary>
    private Series m_series;
    private string m_lastObservation;
    private string m_lastForecast;
    private string m_revisionSuffix;
    private string m_revisionWarning;

    public SeriesListInputChannelViewProperties()
    {
        // HasCurrencyAttribute has no setter, so its change notice is raised here whenever the
        // observed OriginalSeries property changes; bindings to it would otherwise never refresh.
        Observe(nameof(OriginalSeries), () => OnPropertyChanged(nameof(HasCurrencyAttribute)));
    }

    public string Title { get => m_title; set => UpdateProperty(ref m_title, value); }
    public string RevisionSuffix { get => m_revisionSuffix; set => UpdateProperty(ref m_revisionSuffix, value); }
    public Series OriginalSeries
    {
        get => m_series;
        set
        {
            // Nothing is raised or recomputed when the same value is assigned again.
            if (m_series != value)
            {
                m_series = value;
                // The OriginalSeries notice fires before LastObservation is updated, so the
                // HasCurrencyAttribute observer registered in the constructor runs first.
                OnPropertyChanged(nameof(OriginalSeries));
                // A null series, or a series where no valid observation index is found, clears
                // LastObservation to null instead of leaving the old series' date.
                if (m_series != null && ForecastConverter.TryGetIndexOfLastValidValue(m_series.Observations, out int index))
                {
                    // The index found is a position on the series calendar, and it is formatted
                    // with the current UI culture.
                    LastObservation = SeriesCalendarFormatter.FormatPointInTime(
                        CultureInfo.CurrentCulture, null, m_series.Calendar, index);
                }
                else
                {
                    LastObservation = null;
                }
            }
        }
    }
    public string LastObservation { get => m_lastObservation; set => UpdateProperty(ref m_lastObservation, value); }
    public string LastForecast { get => m_lastForecast; set => UpdateProperty(ref m_lastForecast, value); }
    public string RevisionWarning { get => m_revisionWarning; set => UpdateProperty(ref m_revisionWarning, value); }

    /// <summary>
    /// False prefers observations and true prefers forecasts on dates that carry both; callers see
    /// it only through ValuePreferences.
    /// </summary>
    private static readonly ValueDescription<bool>[] AllValuePreferences = new[]
    {
          new ValueDescription<bool>(false, "Observations", "For dates where series contains both observation and forecast we use the observation"),
          new ValueDescription<bool>(true, "Forecasts", "For dates where series contains both observation and forecast we use the forecast"),
    };

    /// <summary>
    /// Returns the shared list unchanged, without the per-channel Auto suggestion that
    /// ChannelMissingValueMethods adds.
    /// </summary>
    public static IEnumerable<ValueDescription<MissingValueMethod>> MissingValueMethods => SeriesListInputViewProperties.AllMissingValueMethods.Wrap();
    /// <summary>
    /// Built lazily with yield, so each enumeration reads AutomaticMissingValueMethod at that
    /// moment. Entry order and values are kept; only the Auto entry's description can change.
    /// Example: with the automatic method set to PreviousValue and the Auto description D, the Auto
    /// entry becomes "D (previous value)" with its help text kept. When AutomaticMissingValueMethod
    /// is null, the entry is yielded as is.
    /// </summary>
    public IEnumerable<ValueDescription<MissingValueMethod>> ChannelMissingValueMethods
    {
        get
        {
            foreach (var v in SeriesListInputViewProperties.AllMissingValueMethods)
            {
                if (v.Value == MissingValueMethod.Auto)
                {
                    if (AutomaticMissingValueMethod.HasValue)
                    {
                        var suggestion = GetMissingValueShortName(AutomaticMissingValueMethod.Value);
                        var description = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", v.Description, suggestion);
                        // A new entry is built because only its description differs; the value
                        // stays Auto, so selecting it still means automatic.
                        yield return new ValueDescription<MissingValueMethod>(v.Value, description, v.DescriptionWithHelpText?.HelpText);
                        continue;
                    }
                }

                yield return v;
            }
        }
    }

    /// <summary>
    /// Gives the short lowercase text placed in the parentheses. Auto throws because the suggestion
    /// must already be a concrete method. Any value not listed throws ArgumentOutOfRangeException,
    /// and that exception surfaces while the channel list is being enumerated.
    /// </summary>
    private static string GetMissingValueShortName(MissingValueMethod method)
    {
        switch(method)
        {
            case MissingValueMethod.None: return "do not fill in";
            case MissingValueMethod.Auto: throw new ArgumentException("Auto should be replaced.", nameof(method));
            case MissingValueMethod.PreviousValue: return "previous value";
            case MissingValueMethod.NextValue: return "next value";
            case MissingValueMethod.ZeroValue: return "zero";
            case MissingValueMethod.LinearInterpolation: return "linear interpolation";
            default: throw new ArgumentOutOfRangeException(nameof(method), method, "Unknown missing value method");
        }
    }

    /// <summary>
    /// Works like ChannelMissingValueMethods, reading AutomaticToLowerFrequencyMethod to decorate
    /// the Auto entry.
    /// </summary>
    public IEnumerable<ValueDescription<ToLowerFrequencyConversionMethod>> ChannelToLowerFrequencyConversionMethods
    {
        get
        {
            foreach (var v in SeriesListInputViewProperties.AllToLowerFrequencyConversionMethods)
            {
                if (v.Value == ToLowerFrequencyConversionMethod.Auto)
                {
                    if (AutomaticToLowerFrequencyMethod.HasValue)
                    {
                        var suggestion = GetToLowerFrequencyConversionMethod(AutomaticToLowerFrequencyMethod.Value);
                        var description = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", v.Description, suggestion);
                        yield return new ValueDescription<ToLowerFrequencyConversionMethod>(v.Value, description, v.DescriptionWithHelpText?.HelpText);
                        continue;
                    }
                }

                yield return v;
            }
        }
    }

    /// <summary>
    /// The six single-word methods reuse their enum names in lowercase, so Flow becomes "flow". The
    /// two multi-word methods are spelled out with spaces, because lowercasing their names would
    /// run the words together.
    /// </summary>
    private static string GetToLowerFrequencyConversionMethod(ToLowerFrequencyConversionMethod method)
    {
        switch (method)
        {
            case ToLowerFrequencyConversionMethod.Auto: throw new ArgumentException("Auto should be replaced.", nameof(method));
            case ToLowerFrequencyConversionMethod.Average:
            case ToLowerFrequencyConversionMethod.First:
            case ToLowerFrequencyConversionMethod.Last:
            case ToLowerFrequencyConversionMethod.Flow:
            case ToLowerFrequencyConversionMethod.Highest:
            case ToLowerFrequencyConversionMethod.Lowest:
                return method.ToString().ToLowerInvariant();
            case ToLowerFrequencyConversionMethod.PercentageChange: return "percentage change";
            case ToLowerFrequencyConversionMethod.ConditionalPercentageChange: return "conditional percentage change";
            default: throw new ArgumentOutOfRangeException(nameof(method));
        }
    }

    /// <summary>
    /// Works like ChannelMissingValueMethods, reading AutomaticToHigherFrequencyMethod to decorate
    /// the Auto entry.
    /// </summary>
    public IEnumerable<ValueDescription<ToHigherFrequencyConversionMethod>> ChannelToHigherFrequencyConversionMethods
    {
        get
        {
            foreach (var v in SeriesListInputViewProperties.AllToHigherFrequencyConversionMethods)
            {
                if (v.Value == ToHigherFrequencyConversionMethod.Auto)
                {
                    if (AutomaticToHigherFrequencyMethod.HasValue)
                    {
                        var suggestion = GetToHigherFrequencyConversionMethod(AutomaticToHigherFrequencyMethod.Value);
                        var description = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", v.Description, suggestion);
                        yield return new ValueDescription<ToHigherFrequencyConversionMethod>(v.Value, description, v.DescriptionWithHelpText?.HelpText);
                        continue;
                    }
                }

                yield return v;
            }
        }
    }

    private static string GetToHigherFrequencyConversionMethod(ToHigherFrequencyConversionMethod method)
    {
        switch (method)
        {
            case ToHigherFrequencyConversionMethod.Auto: throw new ArgumentException("Auto should be replaced.", nameof(method));
            case ToHigherFrequencyConversionMethod.Same: return "same";
            case ToHigherFrequencyConversionMethod.Distribute: return "distribute";
            case ToHigherFrequencyConversionMethod.PercentageChange: return "percentage change";
            case ToHigherFrequencyConversionMethod.LinearInterpolation: return "linear interpolation";
            case ToHigherFrequencyConversionMethod.Pulse: return "pulse";
            case ToHigherFrequencyConversionMethod.QuadraticInterpolation: return "quadratic interpolation";
            case ToHigherFrequencyConversionMethod.CubicInterpolation: return "cubic interpolation";
            case ToHigherFrequencyConversionMethod.ConditionalPercentageChange: return "conditional percentage change";
            default: throw new ArgumentOutOfRangeException(nameof(method));
        }
    }

    /// <summary>
    /// Works like ChannelMissingValueMethods, reading AutomaticPartialPeriodsToLowerMethod to
    /// decorate the Auto entry.
    /// </summary>
    public IEnumerable<ValueDescription<PartialPeriodsToLowerMethod>> ChannelToPartialPeriodsMethods
    {
        get
        {
            foreach (var v in SeriesListInputViewProperties.AllPartialPeriodsToLowerMethods)
            {
               if (v.Value == PartialPeriodsToLowerMethod.Auto)
                {
                    if (AutomaticPartialPeriodsToLowerMethod.HasValue)
                    {
                        var suggestion = GetPartialPeriodsToLowerMethod(AutomaticPartialPeriodsToLowerMethod.Value);
                        var description = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", v.Description, suggestion);
                        yield return new ValueDescription<PartialPeriodsToLowerMethod>(v.Value, description, v.DescriptionWithHelpText?.HelpText);
                        continue;
                    }
                }

                yield return v;
            }
        }
    }

    /// <summary>
    /// Each text names the way a partial period is handled; for example, RepeatLastValue shows as
    /// "repeat" and FlowCurrentSum as "flow".
    /// </summary>
    private static string GetPartialPeriodsToLowerMethod(PartialPeriodsToLowerMethod method)
    {
        switch (method)
        {
            case PartialPeriodsToLowerMethod.Auto: throw new ArgumentException("Auto should be replaced.", nameof(method));
            case PartialPeriodsToLowerMethod.None: return "do not extend";
            case PartialPeriodsToLowerMethod.RepeatLastValue: return "repeat";
            case PartialPeriodsToLowerMethod.FlowCurrentSum: return "flow";
            case PartialPeriodsToLowerMethod.PastRateOfChange: return "rate of change";
            case PartialPeriodsToLowerMethod.Zero: return "zero";
            default: throw new ArgumentOutOfRangeException(nameof(method));
        }
    }

    /// <summary>
    /// Works like ChannelMissingValueMethods, reading AutomaticCurrencyConversionMethod to decorate
    /// the Auto entry.
    /// </summary>
    public IEnumerable<ValueDescription<CurrencyConversionMethod>> ChannelCurrencyConversionMethods
    {
        get
        {
            foreach (var v in SeriesListInputViewProperties.AllCurrencyConversionMethods)
            {
                if (v.Value == CurrencyConversionMethod.Auto)
                {
                    if (AutomaticCurrencyConversionMethod.HasValue)
                    {
                        var suggestion = GetCurrencyConversionMethod(AutomaticCurrencyConversionMethod.Value);
                        var description = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", v.Description, suggestion);
                        yield return new ValueDescription<CurrencyConversionMethod>(v.Value, description, v.DescriptionWithHelpText?.HelpText);
                        continue;
                    }
                }

                yield return v;
            }
        }
    }

    private static string GetCurrencyConversionMethod(CurrencyConversionMethod method)
    {
        switch (method)
        {
            case CurrencyConversionMethod.Auto: throw new ArgumentException("Auto should be replaced.", nameof(method));
            // Legacy is rejected just like Auto, so an automatic currency method of either value
            // makes enumeration of ChannelCurrencyConversionMethods throw.
            case CurrencyConversionMethod.Legacy: throw new ArgumentException("Auto should not suggest legacy.", nameof(method));
            case CurrencyConversionMethod.First: return "first";
            case CurrencyConversionMethod.First5DayMedian: return "first 5d median";
            case CurrencyConversionMethod.Last: return "last";
            case CurrencyConversionMethod.Last5DayMedian: return "last 5d median";
            case CurrencyConversionMethod.Average: return "average";
            // None is shown as "none".
            case CurrencyConversionMethod.None: return "none";
            default: throw new ArgumentOutOfRangeException(nameof(method));
        }
    }
    /// <summary>
    /// Exposes the fixed observation-or-forecast choices in the same wrapped form as
    /// MissingValueMethods.
    /// </summary>
    public static IEnumerable<ValueDescription<bool>> ValuePreferences => AllValuePreferences.Wrap();

    public bool IsNew { get; set; }

    /// <summary>
    /// Null means no suggestion is known, and the Auto entry then keeps its plain description.
    /// </summary>
    public MissingValueMethod? AutomaticMissingValueMethod { get; set; }

    public ToHigherFrequencyConversionMethod? AutomaticToHigherFrequencyMethod { get; set; }
    
    public ToLowerFrequencyConversionMethod? AutomaticToLowerFrequencyMethod { get; set; }

    public PartialPeriodsToLowerMethod? AutomaticPartialPeriodsToLowerMethod { get; set; }

    public CurrencyConversionMethod? AutomaticCurrencyConversionMethod { get; set; }

    public ProcessorResult Result { get; set; }

    /// <summary>
    /// Computed on each read, so it has no backing field. It is false when no series is set, and
    /// true only when the series' MetaAttributes yields values for "Currency".
    /// </summary>
    public bool HasCurrencyAttribute => OriginalSeries?.MetaAttributes.TryGetValues("Currency", out _) ?? false;

    /// <summary>
    /// Needs OriginalSeries to be set first; without a series, LastForecast is cleared and Forecast
    /// is not read.
    /// </summary>
    public void UpdateLastForecast()
    {
        if (m_series == null)
        {
            LastForecast = null;
            return;
        }

        // Converts the channel's forecast entries onto the series calendar alongside its
        // observations, using the forecast's own date and value methods. Each result pairs a
        // calendar index in Item1 with further data.
        var timeSeries = new ForecastConverter(Forecast).ConvertToObservations(Forecast.Forecasts, m_series.Calendar, m_series.Observations, Forecast.DateMethod, Forecast.ValueMethod);
        if (timeSeries.Any())
        {
            // Takes Item1 of the last element in sequence order, not the largest index. For
            // results at indices 10, 11 and 12, index 12 is formatted.
            int index = timeSeries.Select(x => x.Item1).Last();
            LastForecast = SeriesCalendarFormatter.FormatPointInTime(CultureInfo.CurrentCulture, null, m_series.Calendar, index);
            return;
        }

        // An empty conversion result leaves no forecast date to show.
        LastForecast = null;
    }
}

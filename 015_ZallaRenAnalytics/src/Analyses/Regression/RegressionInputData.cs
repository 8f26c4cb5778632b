using ZallaRen.AnalyticsProperties.Analyses.Regression;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Regression;

/// <summary>
/// The input of one regression model: its dependent, its independents (lagged where the model asks
/// for lags), the difference method of each channel and the calculation and forecast ranges, as
/// indices into the dependent's calendar.
/// </summary>
internal sealed class RegressionInputData : IRegressionCalendarChanger
{
    private readonly List<ChannelCalculationResult> m_independents = new List<ChannelCalculationResult>();
    private readonly HashSet<string> m_dependentLagIds = new HashSet<string>();
    private readonly Dictionary<string, RegressionDiffCalculationMethod> m_diffMethods = new Dictionary<string, RegressionDiffCalculationMethod>();

    public RegressionInputData(RegressionModelDefinition model, bool hasSeveralModels)
    {
        Model = model ?? throw new ArgumentNullException(nameof(model));
        HasSeveralModels = hasSeveralModels;
    }

    public RegressionModelDefinition Model { get; }

    public bool HasSeveralModels { get; }

    /// <summary>
    /// Gets or sets how many channels the model marks as dependent; a valid model has exactly one.
    /// </summary>
    public int NumberOfDependents { get; set; }

    public ChannelCalculationResult Dependent { get; set; }

    public IList<ChannelCalculationResult> Independents => m_independents;

    /// <summary>
    /// Gets the observations of each independent by channel id (lagged ones moved by their lag).
    /// </summary>
    public Dictionary<string, ObservationValueCollection> ObservationsTable { get; } = new Dictionary<string, ObservationValueCollection>();

    /// <summary>
    /// Gets the lists of the input, used to name the channels in the report.
    /// </summary>
    public ListCalculationResult Lists { get; set; }

    public string ErrorText { get; private set; }

    public bool IsValid => string.IsNullOrEmpty(ErrorText);

    public bool HasDependantSeries => Dependent?.Series != null;

    public SeriesCalendar DependantCalendar => Dependent?.Series?.Calendar;

    public int CalculationRangeStartIndex { get; private set; }

    public int CalculationRangeCount { get; private set; }

    public int ForecastStartIndex { get; set; }

    public int ForecastCount { get; set; }

    public Pair<int, int> DependentStartAndCount
    {
        get
        {
            var observations = Dependent.Series.Observations;
            var start = Math.Max(observations.StartIndex, CalculationRangeStartIndex);
            var end = Math.Min(observations.StartIndex + observations.Count, CalculationRangeStartIndex + CalculationRangeCount);
            return new Pair<int, int>(start, Math.Max(0, end - start));
        }
    }

    public IEnumerable<Pair<int, int>> IndependentsStartAndCount => RangesOf(m_independents);

    public IEnumerable<Pair<int, int>> NonDependantIndependentsStartAndCount => RangesOf(m_independents.Where(x => !m_dependentLagIds.Contains(x.Id)));

    /// <summary>
    /// Adds a regressor. <paramref name="observations"/> is null for a channel that carries an error.
    /// </summary>
    public void AddIndependent(ChannelCalculationResult channel, ObservationValueCollection observations, bool isLagOfDependent, RegressionDiffCalculationMethod diffMethod)
    {
        m_independents.Add(channel);
        if (observations != null)
        {
            ObservationsTable[channel.Id] = observations;
        }
        if (isLagOfDependent)
        {
            m_dependentLagIds.Add(channel.Id);
        }
        if (diffMethod != RegressionDiffCalculationMethod.None)
        {
            m_diffMethods[channel.Id] = diffMethod;
        }
    }

    public void AddDifferentialChannelId(string channelId, RegressionDiffCalculationMethod diffMethod) => m_diffMethods[channelId] = diffMethod;

    public RegressionDiffCalculationMethod GetDiffCalculationMethod(string channelId) =>
        m_diffMethods.TryGetValue(channelId, out var method) ? method : RegressionDiffCalculationMethod.None;

    public bool CalculateDiffOnChannel(string channelId) => GetDiffCalculationMethod(channelId) != RegressionDiffCalculationMethod.None;

    /// <summary>
    /// Checks the dependent and the independents and sets the calculation range: the model's
    /// estimation sample range, or the dependent's observations where the model leaves it open.
    /// </summary>
    public void ValidateCalculationRange()
    {
        ErrorText = null;
        if (NumberOfDependents == 0 || Dependent == null)
        {
            ErrorText = "No dependent series is selected";
            return;
        }
        if (NumberOfDependents > 1)
        {
            ErrorText = "Only one dependent series can be selected";
            return;
        }
        if (!string.IsNullOrEmpty(Dependent.ErrorMessage))
        {
            ErrorText = Dependent.ErrorMessage;
            return;
        }
        var failed = m_independents.FirstOrDefault(x => !string.IsNullOrEmpty(x.ErrorMessage));
        if (failed != null)
        {
            ErrorText = failed.ErrorMessage;
            return;
        }
        if (Dependent.Series == null)
        {
            ErrorText = "The dependent series has no values";
            return;
        }

        var calendar = Dependent.Series.Calendar;
        var observations = Dependent.Series.Observations;
        var start = Model.CalculationRangeStart.IsEmpty ? observations.StartIndex : Model.CalculationRangeStart.GetCalendarIndex(calendar, false);
        var end = Model.CalculationRangeEnd.IsEmpty ? observations.StartIndex + observations.Count : Model.CalculationRangeEnd.GetCalendarIndex(calendar, true) + 1;
        if (end <= start)
        {
            ErrorText = "The estimation sample range is empty";
            return;
        }
        CalculationRangeStartIndex = start;
        CalculationRangeCount = end - start;
    }

    /// <summary>
    /// Checks the input again once the forecast series are made. With dynamic forecasts up to a
    /// given end, the independents that are not lags of the dependent must reach that end.
    /// </summary>
    public void Validate(bool dynamicForecasts, PointInTime forecastEndTime = null)
    {
        if (!IsValid)
        {
            return;
        }
        if (!HasDependantSeries)
        {
            ErrorText = "The dependent series has no values";
            return;
        }
        if (dynamicForecasts && forecastEndTime != null && !forecastEndTime.IsEmpty)
        {
            var endIndex = forecastEndTime.GetCalendarIndex(Dependent.Series.Calendar, true);
            if (NonDependantIndependentsStartAndCount.Any(x => x.First + x.Second <= endIndex))
            {
                ErrorText = "The independent series do not cover the forecasts up to " + forecastEndTime;
            }
        }
    }

    private IEnumerable<Pair<int, int>> RangesOf(IEnumerable<ChannelCalculationResult> channels)
    {
        foreach (var channel in channels)
        {
            if (ObservationsTable.TryGetValue(channel.Id, out var observations))
            {
                yield return new Pair<int, int>(observations.StartIndex, observations.Count);
            }
        }
    }
}

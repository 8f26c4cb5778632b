/*
 * Shifts each channel's series later (positive length, a lag) or earlier (negative length, a lead)
 * by its length converted to observations of that series' calendar. PreCalculation runs first and
 * splits the tasks into ordinal and time-series groups. For each group it builds one calendar from
 * the smallest and largest shift. CalculateTask then moves each series' start index and attaches
 * the calendar of its group, and PostCalculation drops the calendars again. The calendars and the
 * error text are instance fields shared by these calls, so an error raised while building either
 * calendar is reported on every channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Lag;

public sealed class LagAnalysis :
    CalculatorWithChannelsBase<LagProperties, LagChannelProperties, LagCalculationTask>
{
    public static LagAnalysisInformation LagAnalysisInformation { get; } = new LagAnalysisInformation();

    public LagAnalysis(IConverter converter, ILogger logger,
                       IRecordFactory recordFactory, IUsageCounter usageCounter)
        : base(converter, logger, recordFactory, () => new LagCalculationTask(), x => x.AllChannelCalculationResults, _ => true)
    {
        // Each constructed instance is counted once under the Lag key.
        usageCounter.Increment("Framework.Analysis.Lag");
    }

    public override IAnalysisInformation AnalysisInformation => LagAnalysisInformation;

    protected override bool CreatesNewCalendar => true;

    private SeriesCalendar m_calendarTimeSeries;

    private SeriesCalendar m_calendarOrdinalSeries;

    private string m_error;

    protected override bool PreCalculation(IReadOnlyCollection<LagCalculationTask> calculationTasks,
                                           ICalculationCoordinator coordinator)
    {
        // Cleared here rather than in PostCalculation, so an error only lasts until the next run
        // starts.
        m_error = null;

        // startLead collects the largest shift and endLag the smallest; the seeds make any real
        // length replace them. Example: lengths 2, -3 and 0 give startLead 2 and endLag -3.
        int startLead = int.MinValue;
        int endLag = int.MaxValue;
        int startLeadOrdinal = int.MinValue;
        int endLagOrdinal = int.MaxValue;

        // The two groups get separate calendars because ordinal and time series are extended
        // independently.
        IEnumerable<LagCalculationTask> ordinalTasks = calculationTasks.Where(x => x.OutputCalculationResult.IsOrdinal);
        IEnumerable<LagCalculationTask> timeSeriesTasks = calculationTasks.Where(x => !x.OutputCalculationResult.IsOrdinal);

        foreach (LagCalculationTask task in timeSeriesTasks)
        {
            int length = GetLength(task);

            if (length > startLead)
            {
                startLead = length;
            }

            if (length < endLag)
            {
                endLag = length;
            }
        }
        foreach (LagCalculationTask task in ordinalTasks)
        {
            int length = GetLength(task);

            if (length > startLeadOrdinal)
            {
                startLeadOrdinal = length;
            }

            if (length < endLagOrdinal)
            {
                endLagOrdinal = length;
            }
        }

        // No calendar is built when the group is empty (seed unchanged) or when every shift is
        // zero. CalculateTask then falls back to each input series' own calendar.
        if ((startLead == 0 && endLag == 0) || startLead == int.MinValue)
        {
            m_calendarTimeSeries = null;
        }
        else
        {
            // The first task with an input series supplies the base calendar for the whole group.
            LagCalculationTask task = timeSeriesTasks.FirstOrDefault(x => (x.InputCalculationResult.Series is not null));
            if (task is null)
            {
                m_calendarTimeSeries = null;
            }
            else
            {
                try
                {
                    // The SeriesCalendar constructor rejects the requested extension with
                    // ArgumentException, which becomes the shared error instead of failing the
                    // run.
                    m_calendarTimeSeries = new SeriesCalendar(task.InputCalculationResult.Series!.Calendar, endLag, startLead);
                }
                catch (ArgumentException)
                {
                    m_error = "The lag interval is too large for one or more series.";
                }
            }
        }

        if ((startLeadOrdinal == 0 && endLagOrdinal == 0) || startLeadOrdinal == int.MinValue)
        {
            m_calendarOrdinalSeries = null;
        }
        else
        {
            LagCalculationTask task = ordinalTasks.FirstOrDefault(x => (x.InputCalculationResult.Series is not null));
            if (task is null)
            {
                m_calendarOrdinalSeries = null;
            }
            else
            {
                try
                {
                    m_calendarOrdinalSeries = new SeriesCalendar(task.InputCalculationResult.Series!.Calendar, endLagOrdinal, startLeadOrdinal);
                }
                catch (ArgumentException)
                {
                    m_error = "The lag interval is too large for one or more series.";
                }
            }
        }

        return base.PreCalculation(calculationTasks, coordinator);
    }

    protected override bool CalculateTask(LagCalculationTask calculationTask, IProgressReportTracker progressReporter)
    {
        // The upstream error is passed on first, so it survives unless the shared lag error
        // overwrites it.
        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

        // With a calendar error, every channel gets the message and no series, but the task still
        // counts as completed.
        if (!string.IsNullOrEmpty(m_error))
        {
            calculationTask.OutputCalculationResult.ErrorMessage = m_error;
            return true;
        }

        if (calculationTask.InputCalculationResult.Series is null)
        {
            return true;
        }

        // A null group calendar means no extension was needed or possible, so the input calendar
        // is reused.
        SeriesCalendar calendar = calculationTask.OutputCalculationResult.IsOrdinal ? m_calendarOrdinalSeries : m_calendarTimeSeries;
        Series inputSeries = calculationTask.InputCalculationResult.Series;
        int len = GetLength(calculationTask);

        if (calendar is null)
        {
            calendar = inputSeries.Calendar;
        }

        ObservationValueCollection outputObservations;

        // A zero shift reuses the input observations without moving them.
        if (len == 0)
        {
            outputObservations = calculationTask.InputCalculationResult.Series.Observations;
        }
        else
        {
            // The values stay the same and only the start index moves. Example: a series starting
            // at index 40 with a lag of 3 starts at 43.
            outputObservations = new ObservationValueCollection(
                inputSeries.Observations,
                inputSeries.Observations.StartIndex + len);
        }

        // Labels, where present, are shifted by the same length so they stay aligned with the
        // moved values.
        calculationTask.OutputCalculationResult.Series = new Series(
            inputSeries!.Name,
            inputSeries.PrimaryName,
            outputObservations,
            calendar,
            calculationTask.OutputCalculationResult.MetaAttributes,
            inputSeries.Labels?.Lag(len));

        return true;
    }

    /// <summary>
    /// Without an input series the configured length is returned unconverted. Otherwise it is
    /// converted to observations using the series' calendar and the configured unit.
    /// </summary>
    private static int GetLength(LagCalculationTask task)
    {
        LagChannelProperties properties = task.ChannelProperties;
        Series inputSeries = task.InputCalculationResult.Series;

        if (inputSeries is null)
        {
            return properties.Length;
        }

        return ObservationLengthEvaluator.GetObservationLength(inputSeries.Calendar, properties.Length, properties.Unit);
    }

    protected override bool PostCalculation(IEnumerable<LagCalculationTask> calculationTasks,
                                            ICalculationCoordinator coordinator)
    {
        // Calendars are only valid for one run, so they are dropped before the next PreCalculation
        // rebuilds them.
        m_calendarTimeSeries = null;
        m_calendarOrdinalSeries = null;

        return base.PostCalculation(calculationTasks, coordinator);
    }
}

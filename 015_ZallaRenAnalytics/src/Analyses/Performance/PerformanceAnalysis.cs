/*
 * Computes each channel's performance over a window chosen by the common ChangePeriod setting.
 * PreCalculation runs once per batch: it takes the calendar of the first task that has a series
 * and cuts a window from it, stored in m_calendar. CalculateTask then, for every task, finds a
 * base value just before or inside that window and trims or rescales the observations.
 * PostCalculation clears the window. Tasks may run concurrently and only read m_calendar, which
 * only PreCalculation and PostCalculation write. Window errors are written to every task's output
 * and make CalculateTask skip that task.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Performance
  {
  public class PerformanceAnalysis : CalculatorWithChannelsBase<PerformanceProperties, PerformanceChannelProperties, PerformanceCalculationTask>
    {
    /// <summary>
    /// Analysis information
    /// </summary>
    public static PerformanceAnalysisInformation PerformanceAnalysisInformation { get; } = new PerformanceAnalysisInformation();

    /// <summary>
    /// Each construction counts one use of the performance analysis.
    /// </summary>
    public PerformanceAnalysis(IConverter converter, ILogger logger, RecordFactory recordFactory, IUsageCounter usageCounter)
      : base(converter, logger, recordFactory, () => new PerformanceCalculationTask())
      {
      usageCounter.Increment("Framework.Analysis.Performance");
      }

    public override IAnalysisInformation AnalysisInformation => PerformanceAnalysisInformation;

    /// <inheritdoc/>
    protected override Boolean UseConcurrentCalculations => true;

    /// <inheritdoc/>
    protected override bool CreatesNewCalendar => true;

    /// <inheritdoc/>
    protected override Boolean PreCalculation(IReadOnlyCollection<PerformanceCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
      {
      // With no tasks there is no window, and the base pre-calculation still runs.
      if (calculationTasks == null || calculationTasks.Count == 0)
        {
        m_calendar = null;
        }
      else
        {
        var properties = calculationTasks.First().CommonProperties;

        // search because first does not have to have a series
        var task = calculationTasks.FirstOrDefault(x => (x.InputCalculationResult.Series != null));
        if (task == null)
          {
          m_calendar = null;
          // No task has a series, so every CalculateTask stops at its null-series check. This path
          // returns before base.PreCalculation.
          return true; // no series, we are done here
          }

        // The window is cut from this one calendar, and its indices are then used for every task's
        // observations.
        var calendar = task.InputCalculationResult.Series.Calendar;

        try
          {
          // Each case turns the chosen period into a start delta and an end delta, relative to the
          // input calendar's first and last index, and builds the shared window from them.
          switch (properties.ChangePeriod)
            {
            case ChangePeriod.None:
              // same as all data
              m_calendar = null;
              break;
            // Example: with no SpecificTime the end date is the calendar's last time. If the
            // calendar starts at index 100 with 500 entries, and the year holding that date starts
            // at index 450 and ends at 599, the deltas are 350 and 0.
            case ChangePeriod.YearToDate:
              CalculatePeriodToDateDeltaIndecies(properties.SpecificTime, calendar, PerformanceDateFunctions.FindYearForDate,
                                                out Int32 sy, out Int32 ey);
              m_calendar = new SeriesCalendar(calendar, sy, ey);
              break;
            case ChangePeriod.QuarterToDate:
              CalculatePeriodToDateDeltaIndecies(properties.SpecificTime, calendar, PerformanceDateFunctions.FindQuarterForDate,
                                                out Int32 sq, out Int32 eq);
              m_calendar = new SeriesCalendar(calendar, sq, eq);
              break;
            case ChangePeriod.MonthToDate:
              CalculatePeriodToDateDeltaIndecies(properties.SpecificTime, calendar, PerformanceDateFunctions.FindMonthForDate,
                                                 out Int32 sm, out Int32 em);
              m_calendar = new SeriesCalendar(calendar, sm, em);
              break;
            case ChangePeriod.WeekToDate:
              CalculatePeriodToDateDeltaIndecies(properties.SpecificTime, calendar, PerformanceDateFunctions.FindWeekForDate,
                                                out Int32 sw, out Int32 ew);
              m_calendar = new SeriesCalendar(calendar, sw, ew);
              break;
            // Back periods count from the calendar end and keep it, so their end delta is always
            // 0.
            case ChangePeriod.YearsBack:
              CalculatePeriodBackDeltaIndecies(properties.NumberOfPeriods, calendar, PerformanceDateFunctions.FindYearsBackFromDate,
                                                out Int32 qby, out Int32 eqby);
              m_calendar = new SeriesCalendar(calendar, qby, eqby);
              break;
            case ChangePeriod.QuartersBack:
              CalculatePeriodBackDeltaIndecies(properties.NumberOfPeriods, calendar, PerformanceDateFunctions.FindQuartersBackFromDate,
                                                out Int32 qbq, out Int32 eqbq);
              m_calendar = new SeriesCalendar(calendar, qbq, eqbq);
              break;
            case ChangePeriod.MonthsBack:
              CalculatePeriodBackDeltaIndecies(properties.NumberOfPeriods, calendar, PerformanceDateFunctions.FindMonthsBackFromDate,
                                                out Int32 qbm, out Int32 eqbm);
              m_calendar = new SeriesCalendar(calendar, qbm, eqbm);
              break;
            case ChangePeriod.WeeksBack:
              CalculatePeriodBackDeltaIndecies(properties.NumberOfPeriods, calendar, PerformanceDateFunctions.FindWeeksBackFromDate,
                                                out Int32 qbw, out Int32 eqbw);
              m_calendar = new SeriesCalendar(calendar, qbw, eqbw);
              break;
            case ChangePeriod.SpecificDate:
              // Example: a calendar starting at index 100 with SpecificTime at index 130 gives a
              // start delta of 30, and the end delta 0 keeps the series end.
              var sdsi = properties.SpecificTime.GetCalendarIndex(calendar) - calendar.StartIndex;
              m_calendar = new SeriesCalendar(calendar, sdsi, 0);
              break;

            default:
              // ArgumentOutOfRangeException derives from ArgumentException, so this is caught
              // below and becomes each task's error message instead of escaping.
              throw new ArgumentOutOfRangeException(nameof(calculationTasks), "Unknown Change period");
            }
          }
        catch (InvalidDateRangeException exception)
          {
          // Thrown for a reference date after the series end or for a period count outside
          // DateTime's range. Every task gets the message, so each CalculateTask returns early.
          foreach (var item in calculationTasks)
            {
            item.OutputCalculationResult.ErrorMessage = exception.Message;
            }
          }
        catch (ArgumentException exception)
          {
          foreach (var item in calculationTasks)
            {
            item.OutputCalculationResult.ErrorMessage = exception.Message;
            }
          }
        }
      return base.PreCalculation(calculationTasks, coordinator);
      }

    /// <inheritdoc/>
    protected override Boolean PostCalculation(IEnumerable<PerformanceCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
      {
      // The window belongs to one run; clearing it keeps it from reaching a later batch whose
      // PreCalculation throws before setting it.
      m_calendar = null;
      return base.PostCalculation(calculationTasks, coordinator);
      }

    /// <summary>
    /// Window shared by all tasks of one run; null means the input series passes through unchanged.
    /// </summary>
    private SeriesCalendar m_calendar;

    /// <inheritdoc/>
    protected override Boolean CalculateTask(PerformanceCalculationTask calculationTask, IProgressReportTracker progressReporter)
      {
      // An error set in PreCalculation takes precedence, and the task is left as it is.
      if (!String.IsNullOrEmpty(calculationTask.OutputCalculationResult.ErrorMessage))
        {
        return true;
        }

      // From here the output carries the input's error, which may be empty.
      calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
      if (calculationTask.InputCalculationResult.Series == null)
        {
        return true;
        }

      if (m_calendar == null)
        {
        // With no window, as for ChangePeriod None, the output reuses the input series object.
        calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
        return true;
        }

      var calendar = calculationTask.InputCalculationResult.Series.Calendar;
      var baseValue = ObservationValue.Missing;
      // When a SpecificDate window starts at this series' first index there is nothing earlier, so
      // the base value is the first non-missing observation inside the window.
      if (calculationTask.CommonProperties.ChangePeriod == ChangePeriod.SpecificDate
       && m_calendar.StartIndex == calendar.StartIndex)
        {
        // Handles case where the base value comes from the period itself. One example is 
        // price change of an index after the deleval time has been moved one day.
        // Another example is when the baesvalue is found in the period by non-missing value
        for (var d = m_calendar.StartIndex; d < m_calendar.StartIndex + m_calendar.Count; d++)
          {
          baseValue = calculationTask.InputCalculationResult.Series.Observations[d];
          if (!baseValue.IsMissing)
            {
            break;
            }
          }
        }
      else
        {
        // Otherwise the base is the nearest non-missing value before the window. With the window
        // at 130, a missing value at 129 and 50 at 128, the base is 50. If every earlier value is
        // missing, the base stays missing.
        for (var d = m_calendar.StartIndex - 1; d >= calendar.StartIndex; d--)
          {
          baseValue = calculationTask.InputCalculationResult.Series.Observations[d];
          if (!baseValue.IsMissing)
            {
            break;
            }
          }
        }

      var method = calculationTask.ChannelProperties.Method;

      // Method None only trims the series, so it needs no base value.
      if (baseValue.IsMissing && method != PerformanceMethod.None)
        {
        calculationTask.OutputCalculationResult.ErrorMessage = "Could not calculate performance; no base value found for the specified start date";
        return true;
        }

      ObservationValueCollection data;
      // None cuts the window out unchanged; the other methods rescale the window's observations
      // against the base value.
      switch (method)
        {
        case PerformanceMethod.None:
          data = calculationTask.InputCalculationResult.Series.Observations.SubRange(m_calendar.StartIndex, m_calendar.Count);
          break;
        case PerformanceMethod.Value:
          data = calculationTask.InputCalculationResult.Series.Observations.CalculateValuePerformance(baseValue, m_calendar.StartIndex, m_calendar.Count);
          break;
        case PerformanceMethod.Percentage:
          data = calculationTask.InputCalculationResult.Series.Observations.CalculatePercentagePerformance(baseValue, m_calendar.StartIndex, m_calendar.Count);
          break;
        case PerformanceMethod.Logarithmic:
          data = calculationTask.InputCalculationResult.Series.Observations.CalculateLogarithmicPerformance(baseValue, m_calendar.StartIndex, m_calendar.Count);
          break;
        default:
          // Unlike the period switch in PreCalculation, this exception is not turned into an error
          // message.
          throw new ArgumentOutOfRangeException(nameof(calculationTask), "Unknown performance method");
        }

      // The new series keeps the input's names but takes the shared window as its calendar.
      calculationTask.OutputCalculationResult.Series = new Series(
        calculationTask.InputCalculationResult.Series.Name,
        calculationTask.InputCalculationResult.Series.PrimaryName,
        data, m_calendar, calculationTask.OutputCalculationResult.MetaAttributes);

      return true;
      }

    /// <summary>
    /// Finds the period holding the end date, which is the calendar's last time or an earlier
    /// reference date. Returns the period's first and last index as offsets from the calendar's
    /// first and last index.
    /// </summary>
    private static void CalculatePeriodToDateDeltaIndecies(
            PointInTime referenceDate,
            SeriesCalendar calendar,
            Func<DateTime, SeriesCalendar, Pair<Int32, Int32>> dateFinder,
            out Int32 startDelta, out Int32 endDelta)
      {
      var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count - 1);
      if (referenceDate != null && !referenceDate.IsEmpty)
        {
        var referenceDateIndex = referenceDate.GetCalendarIndex(calendar);
        var referenceDateTime = calendar.GetTimeFromIndex(referenceDateIndex);
        // A reference date after the last observation is rejected with InvalidDateRangeException,
        // which PreCalculation reports on every task.
        if (referenceDateTime > endDate)
          {
          throw new InvalidDateRangeException(string.Format(
                  CultureInfo.CurrentCulture,
                  "Invalid date range: '{0}' is after series end date '{1}'",
                  referenceDate,
                  endDate.ToString("d", CultureInfo.CurrentCulture)));
          }

        endDate = referenceDateTime;
        }

      var pair = dateFinder(endDate, calendar);
      startDelta = pair.First - calendar.StartIndex;
      endDelta = pair.Second - (calendar.StartIndex + calendar.Count - 1);
      }

    /// <summary>
    /// Counts the periods back from the time at index StartIndex + Count, one step past the last
    /// entry, and returns the start as an offset from the calendar's first index.
    /// </summary>
    private static void CalculatePeriodBackDeltaIndecies(
        Int32 periods,
        SeriesCalendar calendar,
        Func<DateTime, Int32, SeriesCalendar, Int32> dateFinder,
        out Int32 startDelta, out Int32 endDelta)
      {
      var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
      startDelta = dateFinder(endDate, periods, calendar);
      startDelta = startDelta - calendar.StartIndex;
      endDelta = 0;
      }
    }
  }

/*
 * Shifts each channel's series forward or backward by a per-channel length by moving the start
 * index of its observations. PreCalculation sees all tasks first and splits them into time and
 * ordinal groups. For each group it builds one shared calendar from the largest and smallest
 * converted lags, or records a shared error. CalculateTask reads those fields for each task, and
 * PostCalculation clears the calendars. A calendar error is reported on every channel instead of a
 * series.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.UsageStatistics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.Lag
{
    /// <summary>
    /// Analysis used to lag or lead time series.
    /// </summary>
    public sealed class LagAnalysis : CalculatorWithChannelsBase<LagProperties, LagChannelProperties, LagCalculationTask>
    {
        /// <summary>
        /// Null when no calendar was built for the group; CalculateTask then keeps each channel's
        /// input calendar.
        /// </summary>
        private SeriesCalendar? m_calendarTimeSeries;
        private SeriesCalendar? m_calendarOrdinalSeries;
        /// <summary>
        /// Reset at the start of each PreCalculation. When set, it replaces the result of every
        /// channel in both groups.
        /// </summary>
        private string? m_error;

        /// <summary>
        /// Initializes a new instance of the <see cref="LagAnalysis"/>
        /// class.
        /// </summary>
        /// <param name="converter">Reference to converter implementation.</param>
        /// <param name="logger">Reference to logger.</param>
        /// <param name="recordFactory">Reference to current recordFactory.</param>
        /// <param name="usageCounter">Reference to current usageMeasurement.</param>
        public LagAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter)
            : base(converter, logger, recordFactory, () => new LagCalculationTask(), x => x.AllChannelCalculationResults, _ => true)
        {
            usageCounter.Increment("Framework.Analysis.Lag");
        }

        /// <inheritdoc />
        public override IAnalysisInformation AnalysisInformation
        {
            get { return LagAnalysisInformation; }
        }

        /// <summary>
        /// Gets the static information about this analysis.
        /// </summary>
        public static LagAnalysisInformation LagAnalysisInformation { get; } = new LagAnalysisInformation();

        /// <summary>
        /// Gets a value indicating whether the calculator creates a new calendar when calculating or the input should be used.
        /// </summary>
        protected override bool CreatesNewCalendar
        {
            get { return true; }
        }

        /// <inheritdoc />
        protected override bool PreCalculation(IReadOnlyCollection<LagCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
        {
            m_error = null;

            // Calculate the required start index and size of new calendar.
            int startIndexTime = int.MinValue;
            // The first task in each group overwrites these seeds, so start ends as the largest
            // lag and end as the smallest. A start still at int.MinValue means the group has no
            // tasks. Example: lags 2, -1 and 0 give start 2 and end -1.
            int endIndexTime = int.MaxValue;
            int startIndexOrdinal = int.MinValue;
            int endIndexOrdinal = int.MaxValue;

            // Grouped by the output's ordinal flag, because time and ordinal series get separate
            // calendars.
            var timeCalculationTasks = calculationTasks.Where(x => x.OutputCalculationResult.IsOrdinal == false);
            var ordinalCalculationTasks = calculationTasks.Where(x => x.OutputCalculationResult.IsOrdinal);

            // Get the largest start index and the smallest end index.
            // Do not create a calendar if there are no series or all series are 0 shift.
            foreach (var task in timeCalculationTasks)
            {
                var length = GetLength(task);
                if (length > startIndexTime)
                {
                    startIndexTime = length;
                }
                if (length < endIndexTime)
                {
                    endIndexTime = length;
                }
            }

            // Get the largest start index and the smallest end index.
            // Do not create a calendar if there are no series or all series are 0 shift.
            foreach (var task in ordinalCalculationTasks)
            {
                var length = GetLength(task);
                if (length > startIndexOrdinal)
                {
                    startIndexOrdinal = length;
                }
                if (length < endIndexOrdinal)
                {
                    endIndexOrdinal = length;
                }
            }

            // Create the calendar.
            if ((startIndexTime == 0 && endIndexTime == 0) || startIndexTime == int.MinValue)
            {
                // No calendar is built when the group is empty or when both extremes are 0,
                // meaning every lag in it is zero.
                m_calendarTimeSeries = null;
            }
            else
            {
                // The new calendar derives from the input calendar of the first task that has a
                // series. If no task has one, the group gets no calendar.
                var task = timeCalculationTasks.FirstOrDefault(x => x.InputCalculationResult.Series != null);
                if (task == null)
                {
                    m_calendarTimeSeries = null;
                }
                else
                {
                    try
                    {
                        // The smallest and largest lags go to the constructor. An
                        // ArgumentException from it becomes the shared error instead of
                        // propagating.
                        m_calendarTimeSeries = new SeriesCalendar(task.InputCalculationResult.Series!.Calendar, endIndexTime, startIndexTime);
                    }
                    catch (System.ArgumentException)
                    {
                        m_error = "The lag interval is too large for one or more series.";
                    }
                }
            }

            // Create the calendar.
            if ((startIndexOrdinal == 0 && endIndexOrdinal == 0) || startIndexOrdinal == int.MinValue)
            {
                m_calendarOrdinalSeries = null;
            }
            else
            {
                var task = ordinalCalculationTasks.FirstOrDefault(x => x.InputCalculationResult.Series != null);
                if (task == null)
                {
                    m_calendarOrdinalSeries = null;
                }
                else
                {
                    try
                    {
                        m_calendarOrdinalSeries = new SeriesCalendar(task.InputCalculationResult.Series!.Calendar, endIndexOrdinal, startIndexOrdinal);
                    }
                    catch (System.ArgumentException)
                    {
                        m_error = "The lag interval is too large for one or more series.";
                    }
                }
            }

            return base.PreCalculation(calculationTasks, coordinator);
        }

        /// <inheritdoc />
        protected override bool CalculateTask(LagCalculationTask calculationTask, IProgressReportTracker progressReporter)
        {
            // The input error is carried over first, so a channel without a series still shows it.
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

            if (!string.IsNullOrEmpty(m_error))
            {
                // A calendar error overrides the input error and leaves the channel without a
                // series.
                calculationTask.OutputCalculationResult.ErrorMessage = m_error;
                return true;
            }

            if (calculationTask.InputCalculationResult.Series == null)
            {
                return true;
            }

            var calendar = (calculationTask.OutputCalculationResult.IsOrdinal ? m_calendarOrdinalSeries : m_calendarTimeSeries);
            var series = calculationTask.InputCalculationResult.Series;
            int length = GetLength(calculationTask);

            // Example: when every lag in the group is zero, the series keeps its own calendar.
            if (calendar == null)
            {
                calendar = series.Calendar;
            }

            ObservationValueCollection observations;
            if (length == 0)
            {
                // A zero lag reuses the input observations unchanged.
                observations = calculationTask.InputCalculationResult.Series.Observations;
            }
            else
            {
                // Only the start index moves. For an input starting at 10, a lag of 2 starts the
                // output at 12 and a lead of -3 starts it at 7.
                observations = new ObservationValueCollection(series.Observations, series.Observations.StartIndex + length);
            }

            // Labels, when present, shift by the same converted length.
            calculationTask.OutputCalculationResult.Series = new Series(series.Name, series.PrimaryName, observations, calendar, calculationTask.OutputCalculationResult.MetaAttributes, series.Labels?.Lag(length));
            return true;
        }

        private static int GetLength(LagCalculationTask task)
        {
            var properties = task.ChannelProperties;
            var series = task.InputCalculationResult.Series;
            if (series == null)
            {
                // Without a series there is no calendar to convert against, so the configured
                // length is returned as it stands.
                return properties.Length;
            }
            return ObservationLengthEvaluator.GetObservationLength(series.Calendar, properties.Length, properties.Unit);
        }

        /// <inheritdoc />
        protected override bool PostCalculation(IEnumerable<LagCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
        {
            // m_error is left set here; the next PreCalculation resets it.
            m_calendarTimeSeries = null;
            m_calendarOrdinalSeries = null;
            return base.PostCalculation(calculationTasks, coordinator);
        }
    }
}

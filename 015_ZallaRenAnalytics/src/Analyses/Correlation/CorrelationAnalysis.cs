/*
 * Computes a cross-correlogram. For each lag in the configured range, it correlates an input
 * channel with a lagged copy of a second channel and stores the coefficients as a new series
 * indexed by lag. DoAnnounce trims list results to the channel results that exist. PreCalculation
 * builds one lag calendar from the first task's lags, CalculateTask fills each output series
 * against that calendar, possibly concurrently, and PostCalculation clears it. The calendar field
 * must therefore be set before CalculateTask runs and is valid only until PostCalculation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Correlation;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using System.Globalization;
using System.Collections.Generic;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.Correlation
{
    public class CorrelationAnalysis : CalculatorWithChannelsBase<CorrelationProperties, CorrelationChannelProperties, CorrelationCalculationTask>
    {
        /// <summary>
        /// The base receives a selector over all channel results and a predicate that accepts every
        /// item, so nothing is filtered out at this level.
        /// </summary>
        public CorrelationAnalysis(IConverter converter, ILogger logger, IUsageCounter counter, IRecordFactory recordFactory, Func<CorrelationCalculationTask> factory, IDictionaryAttributeCollectionSource dictionaryAttributeSource) : base(converter, logger, recordFactory, factory, a => a.AllChannelCalculationResults, _=>true)
        {
            counter.Increment("Framework.Analysis.Correlation");
            DictionarySource = dictionaryAttributeSource;
            ChannelsCanDependOnMultipleInputs = true;
        }

        public static CorrelationAnalysisInformation CorrelationAnalysisInformation { get; } = new CorrelationAnalysisInformation();

        public override IAnalysisInformation AnalysisInformation => CorrelationAnalysisInformation;

        public override async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            var res = await base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false);
            // Groups channel results by list id, leaving out channels in no list. Indexing a
            // lookup with a missing key yields an empty sequence rather than throwing.
            var ll = result.AllChannelCalculationResults.Where(c => c.ListId != null).ToLookup(c=>c.ListId);
            // Iterates a copy because the loop may remove entries from the collection it walks.
            foreach (var calculationResult in result.Lists.ListChannelCalculationResults.ToList())
            {
                var channels = ll[calculationResult.Id].AsList();
                // A list with no matching channels is removed entirely. One whose declared ids
                // differ in count from the matches is stored again with the matches, e.g. 3
                // declared ids with 2 matching results are rewritten as those 2.
                if (channels.Count == 0)
                {
                    result.Lists.RemoveListChannelCalculationResult(calculationResult);
                    continue;
                }

                if (calculationResult.ChannelIds.Count != channels.Count)
                {
                    result.StoreList(calculationResult, channels);
                }
            }
            return res;
        }

        /// <summary>
        /// The cast throws InvalidCastException for any other channel property type.
        /// </summary>
        protected override string GetDependencyChannelId(ListChannelBase c)
        {
            return ((CorrelationChannelProperties) c).CorrelationChannelId;
        }

        /// <summary>
        /// Output is indexed by lag rather than by the input's dates, which is why PreCalculation
        /// builds a separate calendar.
        /// </summary>
        protected override bool CreatesNewCalendar => true;

        protected override bool UseConcurrentCalculations => true;

        protected override bool StoreChannelPropertiesInInternalSettings => true;

        /// <summary>
        /// Every output list is reported as ordinal regardless of the input list, matching the
        /// lag-indexed output.
        /// </summary>
        protected override bool IsOutputListOrdinal(ListChannelCalculationResult inputList)
        {
            return true;
        }

        protected override bool CalculateTask(CorrelationCalculationTask calculationTask, IProgressReportTracker progressReporter)
        {
            // With no output slot or no resolved second channel, the task returns true without
            // writing anything.
            if (calculationTask.OutputCalculationResult == null || calculationTask.CorrelationChannelResult == null)
            {
                return true;
            }
            var startLag = calculationTask.CommonProperties.StartLag;
            var endLag = calculationTask.CommonProperties.EndLag;
            var inputSeries = calculationTask.InputCalculationResult.Series;
            var correlationSeries = calculationTask.CorrelationChannelResult.Series;
            // A missing series on either side is reported on the output by copying that side's
            // error message instead of computing.
            if (inputSeries == null)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
                return true;
            }

            if (correlationSeries == null)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.CorrelationChannelResult.ErrorMessage;
                return true;
            }

            // Both series use the same optional sample range, but each maps it through its own
            // calendar, so the index bounds can differ between them.
            var firstInputIndex = FindRangeStart(inputSeries, calculationTask.CommonProperties.CalculationRangeStart);
            var lastInputIndex = FindRangeEnd(inputSeries, calculationTask.CommonProperties.CalculationRangeEnd);
            var firstCorrIndex = FindRangeStart(correlationSeries, calculationTask.CommonProperties.CalculationRangeStart);
            var lastCorrIndex = FindRangeEnd(correlationSeries, calculationTask.CommonProperties.CalculationRangeEnd);
            // An inverted input range stops the task with an error message on the output.
            if (firstInputIndex > lastInputIndex)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = "Estimation sample range is invalid with end before start";
                return true;
            }
            // Lags may be given in either order, and the loop always runs from the smaller to the
            // larger. StartLag 3 with EndLag -2 gives firstLag -2, lastLag 3 and 6 results.
            var firstLag = Math.Min(startLag, endLag);
            var lastLag = Math.Max(startLag, endLag);
            var calcCount = lastInputIndex - firstInputIndex + 1;
            var corrCount = lastCorrIndex - firstCorrIndex + 1;
            var resultObservationCount = lastLag - firstLag + 1;

            var observationResults = new ObservationValue[resultObservationCount];
            var labelResults = new string[resultObservationCount];
            int i = firstLag;
            var resultIndex = 0;
            while( i <= lastLag)
            {
                // For lag i, the second series is cut to its sample range and shifted by -i, then
                // correlated with the input over the input's range. This gives one coefficient per
                // lag, labelled with the lag as text in the current culture.
                var lagVector = FormulaFunctions.Lag(FormulaFunctions.Cut(correlationSeries.Observations, new ObservationValue(firstCorrIndex), new ObservationValue(lastCorrIndex + 1), firstCorrIndex, corrCount), new ObservationValue(-i), firstCorrIndex, corrCount);
                var res = FormulaFunctions.Correlation(null,
                    inputSeries.Observations,
                    lagVector,
                    firstInputIndex, 
                    calcCount);
                observationResults[resultIndex] = res;
                labelResults[resultIndex] = i.ToString(CultureInfo.CurrentCulture);
                ++i;
                ++resultIndex;
            }

            ValueLabels labelCollection = null;
            ObservationValueCollection resultCollection;
            // For descending lags, results and labels are reversed so the first slot holds
            // StartLag. With StartLag 3 and EndLag -2, the slots read lags 3, 2 … -2 while indices
            // still start at -2, so the labels carry the real lag. Ascending lags need no labels
            // because each index equals its lag.
            if (startLag > endLag)
            {
                resultCollection = new ObservationValueCollection(observationResults.Reverse().ToArray(), firstLag);
                labelCollection = new ValueLabels(firstLag, labelResults.Reverse(), null);
            }
            else
            {
                resultCollection = new ObservationValueCollection(observationResults, startLag);
            }

            // Uses the shared m_calendar from PreCalculation, so all outputs of this run share one
            // lag-based calendar.
            calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, resultCollection, m_calendar, calculationTask.OutputCalculationResult.MetaAttributes, labelCollection);
            return true;
        }

        /// <summary>
        /// Written in PreCalculation and cleared in PostCalculation; CalculateTask only reads it.
        /// </summary>
        SeriesCalendar m_calendar;

        protected override bool PreCalculation(IReadOnlyCollection<CorrelationCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
        {
            if (!base.PreCalculation(calculationTasks, coordinator))
            {
                return false;
            }

            // The calendar comes from the first task's common lags, and with no tasks the field is
            // left unchanged. StartLag 5 with EndLag 1 gives startIndex 1 and count 5.
            var firstOrDefault = calculationTasks.FirstOrDefault();
            if (firstOrDefault != null)
            {
                int startIndex = Math.Min(firstOrDefault.CommonProperties.StartLag, firstOrDefault.CommonProperties.EndLag);
                var count = Math.Max(firstOrDefault.CommonProperties.StartLag, firstOrDefault.CommonProperties.EndLag) - startIndex + 1;
                m_calendar = new SeriesCalendar(startIndex, count);
            }
            return true;
        }

        protected override bool PostCalculation(IEnumerable<CorrelationCalculationTask> calculationTasks, ICalculationCoordinator coordinator)
        {
            // Clearing the calendar before the base call ensures a later run must go through
            // PreCalculation again before it has one.
            m_calendar = null;
            return base.PostCalculation(calculationTasks, coordinator);
        }

        /// <summary>
        /// An explicit, non-empty range start becomes an index in this series' own calendar;
        /// otherwise the first observation index is used.
        /// </summary>
        private static int FindRangeStart(Series inputSeries, PointInTime rangeStart)
        {
            int firstInputIndex;
            if (rangeStart != null && !rangeStart.IsEmpty)
            {
                firstInputIndex = rangeStart.GetCalendarIndex(inputSeries.Calendar, false);
            }
            else
            {
                firstInputIndex = inputSeries.Observations.StartIndex;
            }
            return firstInputIndex;
        }

        /// <summary>
        /// Without an explicit end, the last observation is used: StartIndex 10 with Count 5 gives
        /// 14. The flag passed to GetCalendarIndex is the opposite of FindRangeStart's.
        /// </summary>
        private static int FindRangeEnd(Series inputSeries, PointInTime rangeEnd)
        {
            int lastInputIndex;
            if (rangeEnd != null && !rangeEnd.IsEmpty)
            {
                lastInputIndex = rangeEnd.GetCalendarIndex(inputSeries.Calendar, true);
            }
            else
            {
                lastInputIndex = inputSeries.Observations.StartIndex + inputSeries.Observations.Count - 1;
            }
            return lastInputIndex;
        }
    }

    /// <summary>
    /// Static metadata for the analysis: statistical group, with time series as input, output and
    /// transitive capability.
    /// </summary>
    public class CorrelationAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "Correlation";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

        public override string DisplayName => "Correlation";

        public override string Description => "Correlate time series";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries;
    }
}

/*
 * Computes a statistic series over a calculation range of each channel's input series: mean,
 * median, min, max, percentile, or a linear or exponential trend. The result is either shown
 * beside the raw series or removed from it by subtraction or division. CalculateTask drives each
 * task. It copies input errors forward and passes the input through for None. It then gets the
 * statistic from DoStatisticsCalculation, which checks the range against the series calendar and
 * dispatches to StatisticsAnalysisHelper. Finally DoStandardDeviation builds lower and upper band
 * series, scaled by a multiplier derived from the confidence interval. Problems are mostly
 * reported through ErrorMessage on the output results, and every piece of per-run state lives on
 * the task object.
 */
using ZallaRen.AnalyticsProperties.Analyses.Statistics;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using System;
using ZallaRen.AnalyticsProperties;
using MetaAttributeCollection = ZallaRen.Common.Entities.MetaAttributeCollection;
using ObservationValue = ZallaRen.Common.Entities.ObservationValue;
using ObservationValueCollection = ZallaRen.Common.Entities.ObservationValueCollection;
using PointInTime = ZallaRen.Common.Entities.PointInTime;
using Series = ZallaRen.Common.Entities.Series;
using SeriesCalendar = ZallaRen.Common.Entities.SeriesCalendar;

namespace ZallaRen.Analytics.Analyses.Statistics
{
    /// <summary>
    /// Per-channel statistics calculator; the base class supplies tasks carrying channel
    /// properties, common range properties, one input result and up to four output results (main,
    /// statistics, lower band, upper band).
    /// </summary>
    public sealed class StatisticsAnalysis : CalculatorWithChannelsBase<AnalyticsProperties.Analyses.Statistics.StatisticsProperties, StatisticsChannelProperties, StatisticsCalculationTask>
    {
        /// <summary>
        /// Exposes the shared static descriptor, so every instance reports the same information
        /// object.
        /// </summary>
        public override AnalyticsProperties.IAnalysisInformation AnalysisInformation
        {
            get
            {
                return StatisticsAnalysisInformation;
            }
        }

        public static StatisticsAnalysisInformation StatisticsAnalysisInformation { get; } = new StatisticsAnalysisInformation();

        /// <summary>
        /// Tasks may be calculated concurrently; this holds up because CalculateTask and its
        /// helpers touch only the task passed in, static methods and a constant.
        /// </summary>
        protected override bool UseConcurrentCalculations
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Message given to both band outputs whenever no band can be produced, including range
        /// errors whose own text goes only to the statistics output.
        /// </summary>
        private const string NoStdDev = "Std. dev. could not be calculated.";

        /// <summary>
        /// Hands the base a factory that creates a fresh StatisticsCalculationTask, a selector over
        /// AllChannelCalculationResults and an always-true predicate.
        /// </summary>
        public StatisticsAnalysis(IConverter converter, ILogger logger, AnalyticsProperties.IRecordFactory recordFactory, IUsageCounter usageCounter)
            : base(converter, logger, recordFactory, () => new StatisticsCalculationTask(), (a) => a.AllChannelCalculationResults, _ => true)
        {
            // Counted once per constructed instance, not once per calculation.
            usageCounter.Increment("Framework.Analysis.Statistics");
        }

        protected override bool CalculateTask(StatisticsCalculationTask calculationTask, IProgressReportTracker progressReporter)
        {
            // Any upstream error is carried to the main output first, so it survives even when the
            // calculation below succeeds.
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
            var calculationOption = calculationTask.ChannelProperties.CalculationMethod;
            // With no input series nothing can be derived; each optional output that exists gets
            // the input's error message, and the task still counts as handled.
            if (calculationTask.InputCalculationResult.Series == null)
            {
                //If input is null, also no standard deviation can be calculated
                if (calculationTask.OutputStatisticsCalculationResult != null)
                {
                    calculationTask.OutputStatisticsCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
                }
                if (calculationTask.OutputLowerStdDevCalculationResult != null)
                {
                    calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
                }
                if (calculationTask.OutputUpperStdDevCalculationResult != null)
                {
                    calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
                }
                return true;
            }
            var inputSeries = calculationTask.InputCalculationResult.Series;
            // None means the raw series is shown as is; statistics and band outputs are left
            // untouched.
            if (calculationOption == StatisticsCalculationMethod.None)
            {
                calculationTask.OutputCalculationResult.Series = inputSeries;
                return true;
            }
            var commonProperties = calculationTask.CommonProperties;
            // Statistic meta attributes go to the dedicated statistics output when one exists,
            // otherwise to the main output.
            var metaAttributes = calculationTask.OutputStatisticsCalculationResult != null ? calculationTask.OutputStatisticsCalculationResult.MetaAttributes : calculationTask.OutputCalculationResult.MetaAttributes;
            // A non-empty error here means range validation failed and statisticsSeries is null;
            // exceptions from the helpers are not caught and propagate.
            var (statisticsSeries, error) = DoStatisticsCalculation(calculationTask.ChannelProperties.CalculationMethod, inputSeries, commonProperties.CalculationRangeStart, commonProperties.CalculationRangeEnd, calculationTask.ChannelProperties, metaAttributes);
            var displayMethod = calculationTask.ChannelProperties.DisplayMethod;
            // Dividing by a statistic is only kept for the trend methods; for mean, median, min,
            // max and percentile a multiplicative request falls back to additive removal. The
            // adjusted value is also what DoStandardDeviation receives.
            switch (calculationOption)
            {
                case StatisticsCalculationMethod.Trend:
                case StatisticsCalculationMethod.ExponentialTrend:
                    break;
                default:
                    if (displayMethod == DisplayMethod.RemovedMultiplicative)
                    {
                        displayMethod = DisplayMethod.RemovedAdditive;
                    }
                    break;
            }
            switch (displayMethod)
            {
                // Both: the main output keeps the raw input; the statistic lands in the statistics
                // output only if that output exists, otherwise it is dropped.
                case DisplayMethod.Both:
                    calculationTask.OutputCalculationResult.Series = inputSeries;
                    if (statisticsSeries != null && calculationTask.OutputStatisticsCalculationResult != null)
                    {
                        calculationTask.OutputStatisticsCalculationResult.Series = statisticsSeries;
                    }
                    break;
                case DisplayMethod.RemovedAdditive:
                    // When statisticsSeries is null because the range was invalid, the main output
                    // series is simply left unset.
                    if (statisticsSeries != null)
                    {
                        //Calculate the difference
                        ObservationValueCollection differenceObservations = VectorCalculations.Subtract(inputSeries.Observations, statisticsSeries.Observations);
                        // The residual series keeps the input's name, primary name and calendar
                        // but takes the main output's meta attributes; e.g. input 10 with a mean
                        // of 7 gives 3.
                        calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, differenceObservations, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, null);
                    }
                    break;
                case DisplayMethod.RemovedMultiplicative:
                    if (statisticsSeries != null)
                    {
                        //Calculate the ratio
                        ObservationValueCollection ratioObservations = VectorCalculations.Divide(inputSeries.Observations, statisticsSeries.Observations);
                        // Ratio series built the same way; e.g. input 10 against a trend value of
                        // 8 gives 1.25.
                        calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, ratioObservations, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, null);
                    }
                    break;
                default:
                    // Only reachable for a DisplayMethod value not listed above, since Both,
                    // RemovedAdditive and RemovedMultiplicative are all handled.
                    throw new InvalidOperationException("Unknown display method for statistics: " + displayMethod);
            }
            // On a range error the statistics output gets the specific text, while the bands get
            // the generic NoStdDev message and DoStandardDeviation is skipped.
            if (!string.IsNullOrEmpty(error))
            {
                if (calculationTask.OutputStatisticsCalculationResult != null)
                {
                    calculationTask.OutputStatisticsCalculationResult.ErrorMessage = error;
                }
                if (calculationTask.OutputLowerStdDevCalculationResult != null)
                {
                    calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                }
                if (calculationTask.OutputUpperStdDevCalculationResult != null)
                {
                    calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
                }
            }
            else
            {
                DoStandardDeviation(calculationTask, displayMethod);
            }
            return true;
        }

        /// <summary>
        /// Returns either the computed statistic with a null error or a null series with the
        /// validation error; CalculateTask deconstructs this pair.
        /// </summary>
        private static Tuple<Series, string> DoStatisticsCalculation(StatisticsCalculationMethod method, Series inputSeries, PointInTime rangeStart, PointInTime rangeEnd, StatisticsChannelProperties channelProperties, MetaAttributeCollection metaAttributes)
        {
            SeriesCalendar seriesCalendar = inputSeries.Calendar;
            // Start and end are each checked against the series calendar; the second check runs
            // only if the first passed, so error holds the message of whichever failed.
            if (!StatisticsAnalysisHelper.IsRangeValidForCalendar(seriesCalendar, rangeStart, out string error) || !StatisticsAnalysisHelper.IsRangeValidForCalendar(seriesCalendar, rangeEnd, out error))
            {
                return Tuple.Create<Series, string>(null, error);
            }
            
            // A null or empty range start means the calculation begins at the first observation
            // index of the series.
            var calculationStartIndex = rangeStart != null && !rangeStart.IsEmpty ? rangeStart.GetCalendarIndex(seriesCalendar, false) : inputSeries.Observations.StartIndex;
            // The number of observations in the range is derived from rangeEnd relative to the
            // chosen start index.
            var count = StatisticsAnalysisHelper.GetRangeCount(inputSeries, rangeEnd, calculationStartIndex);
            Series statisticsSeries;

            switch (method)
            {
                // Kept for completeness; CalculateTask already returns before calling this method
                // when the method is None.
                case StatisticsCalculationMethod.None: //Raw - the default
                    {
                        statisticsSeries = inputSeries;
                        break;
                    }
                case StatisticsCalculationMethod.Mean:
                    {
                        statisticsSeries = StatisticsAnalysisHelper.CalculateMeanSeries(inputSeries, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                case StatisticsCalculationMethod.Median:
                    {
                        statisticsSeries = StatisticsAnalysisHelper.CalculateMedianSeries(inputSeries, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                case StatisticsCalculationMethod.Min:
                    {
                        statisticsSeries = StatisticsAnalysisHelper.CalculateMinSeries(inputSeries, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                case StatisticsCalculationMethod.Max:
                    {
                        statisticsSeries = StatisticsAnalysisHelper.CalculateMaxSeries(inputSeries, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                case StatisticsCalculationMethod.Trend:
                    {
                        statisticsSeries = StatisticsAnalysisHelper.CalculateLinearRegressionSeries(inputSeries, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                case StatisticsCalculationMethod.ExponentialTrend:
                    {
                        //Exponential Regression
                        statisticsSeries = StatisticsAnalysisHelper.CalculateExponentialRegressionSeries(inputSeries, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                case StatisticsCalculationMethod.Percentile:
                    {
                        // Percentile is the only method that uses a channel setting beyond the
                        // range.
                        statisticsSeries = StatisticsAnalysisHelper.CalculatePercentileSeries(inputSeries, channelProperties.Percentile, calculationStartIndex, count, metaAttributes);
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(method), method, "Unknown calculation method for statistics");
            }
            // The cast gives the second element a type so Tuple.Create can infer Tuple<Series,
            // string>.
            return Tuple.Create(statisticsSeries, (string)null);
        }
        
        /// <summary>
        /// Adds a confidence band around whichever series is displayed, using a standard deviation
        /// scaled by a multiplier. When CalculateStdDev is set, both band outputs are written
        /// without null checks, so they must exist on the task in that case.
        /// </summary>
        private static void DoStandardDeviation(StatisticsCalculationTask calculationTask, DisplayMethod method)
        {
            var calculationrangeStart = calculationTask.CommonProperties.CalculationRangeStart;
            var calculationrangeEnd = calculationTask.CommonProperties.CalculationRangeEnd;
            if (calculationTask.ChannelProperties.CalculateStdDev)
            {
                try
                {
                    // The confidence interval must lie strictly between 0 and 100; 0, 100 or
                    // anything outside yields the NoStdDev message instead of bands.
                    if (calculationTask.ChannelProperties.ConfidenceInterval <= 0 || calculationTask.ChannelProperties.ConfidenceInterval >= 100)
                    {
                        calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                        calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
                    }
                    else
                    {
                        // Multiplier taken from the confidence interval; it scales the raw
                        // standard deviation into the band half-width.
                        var percentile = new ObservationValue(VectorCalculations.StandardNormInvPercentile(calculationTask.ChannelProperties.ConfidenceInterval));
                        ObservationValue stdDev;
                        // Both: the spread is measured on residuals between raw input and
                        // statistic within the range, and the band is centred on the statistic
                        // series.
                        if (method == DisplayMethod.Both)
                        {
                            //Calculate stdDev of difference between calcSeries and rawSeries
                            ObservationValueCollection obsValues = StatisticsAnalysisHelper.GetRange(calculationTask.InputCalculationResult.Series, calculationrangeStart, calculationrangeEnd);
                            ObservationValueCollection calcObsValues = StatisticsAnalysisHelper.GetRange(calculationTask.OutputStatisticsCalculationResult.Series, calculationrangeStart, calculationrangeEnd);
                            // E.g. a residual standard deviation of 2 and a multiplier of 1.5 give
                            // 3, so the bands lie at the statistic minus 3 and plus 3.
                            stdDev = VectorCalculations.StandardDeviation(obsValues, calcObsValues) * percentile;
                            // A missing result means the deviation could not be computed over the
                            // range, so no band series are set.
                            if (stdDev.IsMissing)
                            {
                                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
                            }
                            else
                            {
                                // The same helper builds both bands, with the negated width for
                                // the lower one and the positive width for the upper one.
                                calculationTask.OutputLowerStdDevCalculationResult.Series = StatisticsAnalysisHelper.CalculateDiffSeries(calculationTask.OutputStatisticsCalculationResult.Series, new ObservationValue(-stdDev.Value), calculationTask.OutputLowerStdDevCalculationResult.MetaAttributes);
                                calculationTask.OutputUpperStdDevCalculationResult.Series = StatisticsAnalysisHelper.CalculateDiffSeries(calculationTask.OutputStatisticsCalculationResult.Series, stdDev, calculationTask.OutputUpperStdDevCalculationResult.MetaAttributes);
                            }
                        }
                        else
                        {
                            //Calculate stdDev of timeseries
                            ObservationValueCollection obsValues = StatisticsAnalysisHelper.GetRange(calculationTask.OutputCalculationResult.Series, calculationrangeStart, calculationrangeEnd);
                            stdDev = percentile * VectorCalculations.StandardDeviation(obsValues);
                            if (stdDev.IsMissing)
                            {
                                calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = NoStdDev;
                                calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = NoStdDev;
                            }
                            else
                            {
                                calculationTask.OutputLowerStdDevCalculationResult.Series = StatisticsAnalysisHelper.CalculateDiffSeries(calculationTask.OutputCalculationResult.Series, new ObservationValue(-stdDev.Value), calculationTask.OutputLowerStdDevCalculationResult.MetaAttributes);
                                calculationTask.OutputUpperStdDevCalculationResult.Series = StatisticsAnalysisHelper.CalculateDiffSeries(calculationTask.OutputCalculationResult.Series, stdDev, calculationTask.OutputUpperStdDevCalculationResult.MetaAttributes);
                            }
                        }
                    }
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = ex.Message;
                    calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = ex.Message;
                }
                catch (InvalidDateRangeException ex)
                {
                    calculationTask.OutputLowerStdDevCalculationResult.ErrorMessage = ex.Message;
                    calculationTask.OutputUpperStdDevCalculationResult.ErrorMessage = ex.Message;
                }
            }
        }
    }
}

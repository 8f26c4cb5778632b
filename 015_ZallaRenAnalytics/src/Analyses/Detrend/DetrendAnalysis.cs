/*
 * Detrends each channel by computing a reference series from the input over an optional Start–End
 * range. The reference is mean, median, min, max, linear regression or exponential regression. It
 * is then subtracted from the input, or, for the two regression methods only, the input is divided
 * by it. CalculateTask handles one channel: it copies the input error, passes the series through
 * for method None, leaves the output empty when there is no input, and stores a message instead of
 * a series when the range is rejected. DoStatisticsCalculation validates the range against the
 * series calendar and delegates to StatisticsAnalysisHelper.
 */
using System;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Detrend;
using ZallaRen.Analytics.Analyses.Statistics;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Detrend;

public sealed class DetrendAnalysis : CalculatorWithChannelsBase<DetrendProperties, DetrendChannelProperties, DetrendCalculationTask>
{
    /// <summary>
    /// The base gets a factory for fresh tasks, a selector over all channel results of the input,
    /// and a filter that accepts every channel.
    /// </summary>
    public DetrendAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter)
        : base(converter, logger, recordFactory, () => new DetrendCalculationTask(), a => a.AllChannelCalculationResults, _ => true)
    {
        // Counted once per constructed instance, not per calculation.
        usageCounter.Increment("Framework.Analysis.Detrend");
    }

    public static DetrendAnalysisInformation DetrendAnalysisInformation { get; } = new();
    public override IAnalysisInformation AnalysisInformation => DetrendAnalysisInformation;
    protected override bool UseConcurrentCalculations => true;

    protected override bool CalculateTask(DetrendCalculationTask calculationTask, IProgressReportTracker progressReporter)
    {
        var calculationProperties = calculationTask.ChannelProperties;
        // The input error is copied first so it stays on every early return; a range error below
        // overwrites it.
        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
        var method = calculationProperties.CalculationMethod;

        var inputSeries = calculationTask.InputCalculationResult.Series;
        // A channel without series data succeeds with no output series.
        if (inputSeries is null)
        {
            return true;
        }

        // None passes the input through unchanged, so DoStatisticsCalculation's None branch is not
        // reached from here.
        if (method == DetrendCalculationMethod.None)
        {
            calculationTask.OutputCalculationResult.Series = inputSeries;
            return true;
        }

        var outputMetadata = calculationTask.OutputCalculationResult.MetaAttributes;
        // Null bounds become Empty; an empty start makes the range begin at the first observation.
        var start = calculationProperties.Start ?? PointInTime.Empty;
        var end = calculationProperties.End ?? PointInTime.Empty;
        var calculationResult = DoStatisticsCalculation(calculationTask.ChannelProperties.CalculationMethod, inputSeries, start, end, outputMetadata);
        // An error takes precedence: no output series is assigned, yet the method still returns
        // true.
        if (!string.IsNullOrEmpty(calculationResult.Item2))
        {
            calculationTask.OutputCalculationResult.ErrorMessage = calculationResult.Item2;
            return true;
        }
        var series = calculationResult.Item1;

        var displayMethod = calculationTask.ChannelProperties.DisplayMethod;
        // Mean, median, min or max with multiplicative display fall back to subtraction, so Mean
        // with RemovedMultiplicative yields input minus mean.
        if ((displayMethod == DisplayMethod.RemovedMultiplicative)
            && (method != DetrendCalculationMethod.Trend)
            && (method != DetrendCalculationMethod.ExponentialTrend))
        {
            // Only linear and exp. regression has subtract/ratio mode
            displayMethod = DisplayMethod.RemovedAdditive;
        }

        switch (displayMethod)
        {
            case DisplayMethod.RemovedAdditive:
                // If the helper produced no series, the output series stays unassigned.
                if (series is not null)
                {
                    // The residual keeps the input's names, calendar and labels but takes the
                    // output channel's metadata; an input of 10 against a reference of 8 gives 2.
                    var obs = VectorCalculations.Subtract(inputSeries.Observations, series.Observations);
                    calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, obs, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, inputSeries.Labels);
                }
                break;
            case DisplayMethod.RemovedMultiplicative:
                if (series is not null)
                {
                    // The ratio instead: 10 over a reference of 8 gives 1.25.
                    var obs = VectorCalculations.Divide(inputSeries.Observations, series.Observations);
                    calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, obs, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, inputSeries.Labels);
                }
                break;
            default:
                // Reached for any display value other than the two removal modes.
                throw new InvalidOperationException("Unknown display method for statistics: " + displayMethod);
        }

        return true;
    }

    /// <summary>
    /// Returns either a series with a null message or a null series with a message; CalculateTask
    /// tests the message first.
    /// </summary>
    private static Tuple<Series, string> DoStatisticsCalculation(DetrendCalculationMethod method, Series inputSeries, PointInTime rangeStart, PointInTime rangeEnd, MetaAttributeCollection metaAttributes)
    {
        var inputCalendar = inputSeries.Calendar;
        // If the start fails, the end check is short-circuited and the start's message is
        // returned.
        if (!StatisticsAnalysisHelper.IsRangeValidForCalendar(inputCalendar, rangeStart, out var errorMessage)
            || !StatisticsAnalysisHelper.IsRangeValidForCalendar(inputCalendar, rangeEnd, out errorMessage))
        {
            return Tuple.Create<Series, string>(null, errorMessage);
        }

        // A null or empty start begins the range at the series' first observation index.
        var rangeStartIndex = rangeStart is not null
            && !rangeStart.IsEmpty ? rangeStart.GetCalendarIndex(inputCalendar) : inputSeries.Observations.StartIndex;
        var rangeCount = StatisticsAnalysisHelper.GetRangeCount(inputSeries, rangeEnd, rangeStartIndex);

        // A count of zero or less is reported as an error instead of calculating over no points.
        if (rangeCount <= 0)
        {
            return Tuple.Create<Series, string>(null, "The calculation interval (From to To) must contain at least one data point");
        }

        Series calculatedSeries;
        switch (method)
        {
            // CalculateTask returns before calling this with None, so this branch only serves
            // other callers.
            case DetrendCalculationMethod.None:
                calculatedSeries = inputSeries;
                break;
            case DetrendCalculationMethod.Mean:
                calculatedSeries = StatisticsAnalysisHelper.CalculateMeanSeries(inputSeries, rangeStartIndex, rangeCount, metaAttributes);
                break;
            case DetrendCalculationMethod.Median:
                calculatedSeries = StatisticsAnalysisHelper.CalculateMedianSeries(inputSeries, rangeStartIndex, rangeCount, metaAttributes);
                break;
            case DetrendCalculationMethod.Min:
                calculatedSeries = StatisticsAnalysisHelper.CalculateMinSeries(inputSeries, rangeStartIndex, rangeCount, metaAttributes);
                break;
            case DetrendCalculationMethod.Max:
                calculatedSeries = StatisticsAnalysisHelper.CalculateMaxSeries(inputSeries, rangeStartIndex, rangeCount, metaAttributes);
                break;
            case DetrendCalculationMethod.Trend:
                calculatedSeries = StatisticsAnalysisHelper.CalculateLinearRegressionSeries(inputSeries, rangeStartIndex, rangeCount, metaAttributes);
                break;
            case DetrendCalculationMethod.ExponentialTrend:
                calculatedSeries = StatisticsAnalysisHelper.CalculateExponentialRegressionSeries(inputSeries, rangeStartIndex, rangeCount, metaAttributes);
                break;
            default:
                throw new InvalidOperationException("Unknown calculation method for statistics: " + method);
        }

        return Tuple.Create<Series, string>(calculatedSeries, null);
    }
}

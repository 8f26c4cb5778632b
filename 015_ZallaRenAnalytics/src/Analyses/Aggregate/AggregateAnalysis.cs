/*
 * Turns a channel's input series into an aggregated series, with the method chosen by the
 * channel's period. None passes the series through, All aggregates from a start index onward, and
 * any other period aggregates or sums by frequency. The base class receives a factory for new
 * AggregateAnalysisTask objects and runs CalculateTask for each task concurrently.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Aggregate;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Aggregate;

/// <summary>
/// Aggregate analysis.
/// </summary>
public sealed class AggregateAnalysis : CalculatorWithChannelsBase<AggregateProperties, AggregateChannelProperties, AggregateAnalysisTask>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AggregateAnalysis"/> class.
    /// </summary>
    /// <param name="converter">Converter to convert double values to pennies.</param>
    /// <param name="logger">Logger for informative messages and debugging messages.</param>
    /// <param name="recordFactory">Record factory for histogram bander settings validation.</param>
    /// <param name="usageCounter">Service for counting usage..</param>
    public AggregateAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter)
        : base(converter, logger, recordFactory, static () => new AggregateAnalysisTask(), static a => a.AllChannelCalculationResults, static _ => true)
    {
        usageCounter.Increment("Framework.Analysis.Aggregate");
    }

    /// <inheritdoc/>
    public override IAnalysisInformation AnalysisInformation => AggregateAnalysisInformation;

    /// <summary>
    /// Gets the information about this analysis.
    /// </summary>
    public static AggregateAnalysisInformation AggregateAnalysisInformation { get; } = new();

    /// <inheritdoc/>
    protected override bool UseConcurrentCalculations => true;

    /// <inheritdoc/>
    protected override bool CalculateTask(AggregateAnalysisTask calculationTask, IProgressReportTracker progressReporter)
    {
        // This is copied first so that every return path, including the early ones, carries the
        // input's error. Only the start-date check below replaces it.
        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

        // Period None skips aggregation and reuses the same input series instance as the output.
        if (calculationTask.ChannelProperties.Period == AggregatePeriod.None)
        {
            calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
            return true;
        }

        // The output Series is left as it was, and the input error has already been copied.
        if (calculationTask.InputCalculationResult.Series is null)
        {
            return true; // No error, just nothing to calculate.
        }

        var inputSeries = calculationTask.InputCalculationResult.Series;
        var channelProperties = calculationTask.ChannelProperties;

        if (channelProperties.Period == AggregatePeriod.All)
        {
            // Aggregation starts at the later of the first observation and the configured start
            // date. For example, observations from index 10 and a start date at index 4 give 10.
            var startIndex = Math.Max(
                inputSeries.Observations.StartIndex,
                calculationTask.ChannelProperties.StartDate.GetCalendarIndex(inputSeries.Calendar, false));

            // StartIndex + Count is one past the last observation. With start 10 and count 5 that
            // is 15, so a start index of 16 fails here.
            if (inputSeries.Observations.StartIndex + inputSeries.Observations.Count < startIndex)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = "Cannot calculate aggregate since the start date is after the end of the series";
                return true;
            }

            var outputObservations = inputSeries.Observations.CalculateAggregateAll(startIndex, channelProperties.Percentage);
            // Keeps the input's name, calendar and labels, but uses the output result's meta
            // attributes.
            calculationTask.OutputCalculationResult.Series = new(inputSeries.Name, inputSeries.PrimaryName, outputObservations, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, inputSeries.Labels);
        }
        else
        {
            // Rolling takes the per-frequency sum and does not use Percentage. Otherwise
            // Percentage is passed to the period aggregate.
            var outputObservations = channelProperties.Rolling
                ? inputSeries.Observations.CalculateSumPeriod(inputSeries.Calendar, channelProperties.Frequency)
                : inputSeries.Observations.CalculateAggregatePeriod(inputSeries.Calendar, channelProperties.Frequency, channelProperties.Percentage);

            calculationTask.OutputCalculationResult.Series = new(inputSeries.Name, inputSeries.PrimaryName, outputObservations, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, inputSeries.Labels);
        }

        // Every path returns true, and failures are reported only through ErrorMessage.
        return true;
    }
}

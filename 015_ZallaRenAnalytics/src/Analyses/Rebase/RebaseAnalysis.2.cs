/*
 * Rebases channel series by scaling each input series with one factor, so that the series takes a
 * chosen value at a base point. The target is either a fixed number or another channel's series.
 * DoAnnounce drops excluded list channels when the missing input mode is Exclude. CalculateTask
 * then runs once per channel task, possibly concurrently. It copies the input's error message,
 * passes the series through for method None, and otherwise hands the observations to
 * RebaseCalculator. A BySeries channel names its base in RelativeChannel, which
 * GetDependencyChannelId also reports.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Rebase;

public sealed class RebaseAnalysis : CalculatorWithChannelsBase<RebaseProperties, RebaseChannelProperties, RebaseCalculationTask>
{
    /// <summary>
    /// Counts each construction under a fixed usage key and keeps the attribute source for list
    /// mapping. Allowing channels to depend on multiple inputs lets a BySeries channel read its own
    /// input and the channel named in RelativeChannel.
    /// </summary>
    public RebaseAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter, Func<RebaseCalculationTask> factory, IDictionaryAttributeCollectionSource attributeCollectionSource)
            : base(converter, logger, recordFactory, factory)
    {
        usageCounter.Increment("Framework.Analysis.Rebase");
        DictionarySource = attributeCollectionSource;
        ChannelsCanDependOnMultipleInputs = true;
    }

    /// <summary>
    /// Gets a instance of an information class with information about the analysis.
    /// </summary>
    public override IAnalysisInformation AnalysisInformation =>
        RebaseAnalysisInformation;

    protected override bool UseConcurrentCalculations => true;

    protected override bool StoreChannelPropertiesInInternalSettings => true;

    public static RebaseAnalysisInformation RebaseAnalysisInformation { get; } = new();

    /// <summary>
    /// Stops with false if the base announcement fails. Otherwise it reads the common properties
    /// from the record so that, in Exclude mode, channels that cannot be computed are removed from
    /// the announced result.
    /// </summary>
    public override async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
    {
        if (!await base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false))
        {
            return false;
        }

        RebaseProperties properties = new();
        analysisProperties.LoadRecord(properties, Converter);
        if (properties.SelectedMissingInputMode == MissingInputMode.Exclude)
        {
            RemoveExcludedListChannels(result);
        }

        return true;
    }

    /// <summary>
    /// The cast assumes every channel passed here is a RebaseChannelProperties.
    /// </summary>
    protected override string GetDependencyChannelId(ListChannelBase c) =>
        ((RebaseChannelProperties) c).RelativeChannel;

    /// <summary>
    /// This method might or might not be called from a different thread.
    /// </summary>
    protected override bool CalculateTask(RebaseCalculationTask calculationTask, IProgressReportTracker progressReporter)
    {
        // In Exclude mode, RebaseCalculationTask creates no output result for a BySeries list
        // channel without a mapped base. A null output here therefore means the channel was
        // skipped.
        if (calculationTask.OutputCalculationResult == null && calculationTask.CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
        {
            return true;
        }

        if (calculationTask.InputCalculationResult == null)
        {
            throw new InvalidOperationException("calculationTask.InputCalculationResult == null");
        }

        // The input's error message is copied first so that it survives every return below, unless
        // a base-series error replaces it.
        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

        if (calculationTask.ChannelProperties.Method is RebaseMethod.None)
        {
            calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;

            return true;
        }

        if (calculationTask.InputCalculationResult.Series is not { } inputSeries)
        {
            return true;
        }

        switch (calculationTask.ChannelProperties.Method)
        {
            case RebaseMethod.ByValue:
                // Example: BaseValue 100 and a first usable observation of 50 give factor 2, so
                // every observation is doubled. Name, calendar and start index stay those of the
                // input.
                calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, CalculateAbsolute(inputSeries, calculationTask.ChannelProperties.BaseValue, calculationTask.ChannelProperties.BasePointInTime), inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes);
                break;

            case RebaseMethod.BySeries:
                if (calculationTask.BaseCalculationResult == null)
                {
                    calculationTask.OutputCalculationResult.ErrorMessage = "Base series not selected";

                    return true;
                }

                // A failed base channel's error message replaces the input's, and no series is
                // produced.
                if (calculationTask.BaseCalculationResult is not null && !string.IsNullOrEmpty(calculationTask.BaseCalculationResult.ErrorMessage))
                {
                    calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.BaseCalculationResult.ErrorMessage;

                    return true;
                }

                // With no base series there is nothing to rebase against; the output keeps only the
                // copied error message.
                if (calculationTask.BaseCalculationResult.Series is not { } baseSeries)
                {
                    return true;
                }

                // Both series are indexed on the input's calendar, and the factor makes the input
                // match the base at the base point.
                calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, CalculateRelative(inputSeries, baseSeries, calculationTask.ChannelProperties.BasePointInTime), inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes);
                break;

            default:
                throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Unknown method for Rebase: {0}", calculationTask.ChannelProperties.Method));
        }

        return true;
    }

    private static ObservationValueCollection CalculateAbsolute(Series inputSeries, double baseValue, PointInTime pointInTime) =>
        RebaseCalculator.CalculateAbsoluteRebase(inputSeries.Calendar, inputSeries.Observations, baseValue, pointInTime);

    private static ObservationValueCollection CalculateRelative(Series inputSeries, Series baseSeries, PointInTime pointInTime) =>
        RebaseCalculator.CalculateRelativeRebase(inputSeries.Calendar, inputSeries.Observations, baseSeries.Observations, pointInTime);
}

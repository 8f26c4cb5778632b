/*
 * Runs the rebase transformation on each time-series channel, scaling or shifting a series so it
 * takes a chosen value at a point in time, or so it matches a second base series there. The
 * constructor passes the task factory and attribute source to the base calculator. DoAnnounce
 * loads the common properties and, in Exclude mode, drops excluded list channels.
 * LoadChannelPropertiesAndStoreSettings raises the required document version for additive
 * channels. CalculateTask then reads each RebaseCalculationTask that Setup prepared, copies the
 * input error message and hands the observations to RebaseCalculator for the chosen method.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.Rebase
{
    public sealed class RebaseAnalysis : CalculatorWithChannelsBase<RebaseProperties, RebaseChannelProperties, RebaseCalculationTask>
    {
        public RebaseAnalysis(IConverter converter, ILogger logger, IRecordFactory recordFactory, IUsageCounter usageCounter, System.Func<RebaseCalculationTask> factory, IDictionaryAttributeCollectionSource attributeCollectionSource)
            : base(converter, logger, recordFactory, factory)
        {
            // Each construction of the analysis is counted under a fixed usage key.
            usageCounter.Increment("Framework.Analysis.Rebase");

            this.DictionarySource = attributeCollectionSource;
            // Relative channels read both their input channel and a base channel named by
            // RelativeChannel, so a channel may depend on more than one input.
            this.ChannelsCanDependOnMultipleInputs = true;
        }
        public static RebaseAnalysisInformation RebaseAnalysisInformation { get; } = new RebaseAnalysisInformation();

        /// <inheritdoc/>
        public override IAnalysisInformation AnalysisInformation => RebaseAnalysisInformation;

        /// <inheritdoc/>
        protected override bool UseConcurrentCalculations => true;

        protected override bool StoreChannelPropertiesInInternalSettings => true;

        public override async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object? taskId, AnalysisProperties analysisProperties, CalculationResult? inputData, CalculationResult result)
        {
            // The base announcement runs first; if it fails, no rebase settings are loaded and
            // false is passed on.
            if (!(await base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false)))
                return false;

            var rebaseAnalysisProperties = new RebaseProperties();
            // The common settings are read into a fresh RebaseProperties record through the
            // converter, only to learn the missing input mode.
            analysisProperties.LoadRecord(rebaseAnalysisProperties, Converter);

            if (rebaseAnalysisProperties.SelectedMissingInputMode is MissingInputMode.Exclude)
                this.RemoveExcludedListChannels(result);

            return true;
        }
        protected override RebaseChannelProperties LoadChannelPropertiesAndStoreSettings(CalculationResult result, AnalysisProperties analysisProperties, ChannelCalculationResult channel)
        {
            var properties = base.LoadChannelPropertiesAndStoreSettings(result, analysisProperties, channel);
            // Additive channels mark the result as needing the additive rebase document version.
            if (properties.Method is RebaseMethod.Additive)
                result.RequiredVersion = DocumentUpgrade.AdditiveRebaseSliceVersion;

            return properties;
        }

        /// <summary>
        /// A channel's dependency is its RelativeChannel, which is null for channels that name no
        /// base series; the cast expects every channel here to be a RebaseChannelProperties.
        /// </summary>
        protected override string? GetDependencyChannelId(ListChannelBase c) => ((RebaseChannelProperties)c).RelativeChannel;

        protected override bool CalculateTask(RebaseCalculationTask calculationTask, IProgressReportTracker progressReporter)
        {
            // In Exclude mode, RebaseCalculationTask creates no output result for a relative list
            // channel that has no base, so a null output here means the channel was skipped.
            if (calculationTask.OutputCalculationResult is null && calculationTask.CommonProperties.SelectedMissingInputMode is MissingInputMode.Exclude)
                return true;
            if (calculationTask.InputCalculationResult is null)
                throw new System.InvalidOperationException($"{nameof(calculationTask)}.{nameof(calculationTask.InputCalculationResult)} == null");

            // Copy series
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
            // Method None passes the input series through unchanged, after the error message has
            // already been copied.
            if (calculationTask.ChannelProperties.Method is RebaseMethod.None)
            {
                calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
                return true;
            }

            // Get input series
            var inputSeries = calculationTask.InputCalculationResult.Series;
            if (inputSeries is null)
                return true;

            switch (calculationTask.ChannelProperties.Method)
            {
                case RebaseMethod.Absolute:
                    // The new series keeps the input's names and calendar but takes the output's
                    // meta attributes; its observations are scaled so that the value at
                    // BasePointInTime becomes BaseValue.
                    calculationTask.OutputCalculationResult.Series = new Common.Entities.Series(
                        inputSeries.Name,
                        inputSeries.PrimaryName,
                        CalculateAbsolute(inputSeries, calculationTask.ChannelProperties.BaseValue, calculationTask.ChannelProperties.BasePointInTime),
                        inputSeries.Calendar,
                        calculationTask.OutputCalculationResult.MetaAttributes,
                        null);
                    break;
                case RebaseMethod.Relative:
                    if (calculationTask.BaseCalculationResult is null)
                    {
                        // A relative rebase with no base result still counts as handled, and the
                        // problem is reported through the error message instead of an exception.
                        calculationTask.OutputCalculationResult.ErrorMessage = "Base series not selected";
                        return true;
                    }
                    if (calculationTask.BaseCalculationResult is not null && !string.IsNullOrEmpty(calculationTask.BaseCalculationResult.ErrorMessage))
                    {
                        // An error on the base series is carried to the output instead of
                        // computing against that series.
                        calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.BaseCalculationResult.ErrorMessage;
                        return true;
                    }
                    // Without a base series, the output keeps only the copied error message.
                    if (calculationTask.BaseCalculationResult.Series is null)
                        return true;

                    // The observations are multiplied by base over input at the point in time, so
                    // the output keeps the input's shape but equals the base series there.
                    calculationTask.OutputCalculationResult.Series = new Common.Entities.Series(
                        inputSeries.Name,
                        inputSeries.PrimaryName,
                        CalculateRelative(inputSeries, calculationTask.BaseCalculationResult.Series, calculationTask.ChannelProperties.BasePointInTime),
                        inputSeries.Calendar,
                        calculationTask.OutputCalculationResult.MetaAttributes,
                        null);
                    break;
                case RebaseMethod.Additive:
                    // The observations are shifted, not scaled, so the value at BasePointInTime
                    // becomes BaseValue.
                    calculationTask.OutputCalculationResult.Series = new Common.Entities.Series(
                        inputSeries.Name,
                        inputSeries.PrimaryName,
                        CalculateAdditive(inputSeries, calculationTask.ChannelProperties.BaseValue, calculationTask.ChannelProperties.BasePointInTime),
                        inputSeries.Calendar,
                        calculationTask.OutputCalculationResult.MetaAttributes,
                        null);
                    break;
                default:
                    // Any method value outside the handled cases stops the calculation with an
                    // exception.
                    throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Unknown method for Rebase: {0}", calculationTask.ChannelProperties.Method));
            }
            return true;
        }
        /// <summary>
        /// These helpers only split a series into its calendar and observations for
        /// RebaseCalculator, and they pass no precomputed factor.
        /// </summary>
        private static Common.Entities.ObservationValueCollection CalculateAbsolute(Common.Entities.Series inputSeries, double baseValue, Common.Entities.PointInTime pointInTime)
            => RebaseCalculator.CalculateAbsoluteRebase(inputSeries.Calendar, inputSeries.Observations, baseValue, pointInTime);
        private static Common.Entities.ObservationValueCollection CalculateRelative(Common.Entities.Series inputSeries, Common.Entities.Series baseSeries, Common.Entities.PointInTime pointInTime)
            => RebaseCalculator.CalculateRelativeRebase(inputSeries.Calendar, inputSeries.Observations, baseSeries.Observations, pointInTime);
        private static Common.Entities.ObservationValueCollection CalculateAdditive(Common.Entities.Series inputSeries, double baseValue, Common.Entities.PointInTime pointInTime)
            => RebaseCalculator.CalculateAdditiveRebase(inputSeries.Calendar, inputSeries.Observations, baseValue, pointInTime);
    }
}

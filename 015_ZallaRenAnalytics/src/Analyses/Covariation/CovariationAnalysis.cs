/*
 * Computes rolling statistics of an input channel over a window of observations. The statistic is
 * either standard deviation or, against a second explanatory channel, correlation, covariance, or
 * regression intercept or slope. DoAnnounce removes excluded list channels under the Exclude
 * missing-input mode. CalculateTask validates each task, converts the window to an observation
 * count for the input calendar, calls the matching formula function, and writes a series on the
 * input's own calendar and labels. Channels with covariation type None pass their input series
 * through unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Covariation;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.Covariation
{
    public class CovariationAnalysis : CalculatorWithChannelsBase<CovariationProperties, CovariationChannelProperties, CovariationCalculationTask>
    {
        /// <summary>
        /// The base gets a selector over all channel results and a predicate accepting every item,
        /// so every channel result is a candidate.
        /// </summary>
        public CovariationAnalysis(IConverter converter, ILogger logger, IUsageCounter counter, IRecordFactory recordFactory, Func<CovariationCalculationTask> factory, IDictionaryAttributeCollectionSource attributeCollectionSource) : base(converter, logger, recordFactory, factory, a => a.AllChannelCalculationResults, _=>true)
        {
            counter.Increment("Framework.Analysis.Covariation");
            DictionarySource = attributeCollectionSource;
            ChannelsCanDependOnMultipleInputs = true;
        }

        public static CovariationAnalysisInformation CovariationAnalysisInformation { get; } = new CovariationAnalysisInformation();

        public override IAnalysisInformation AnalysisInformation => CovariationAnalysisInformation;

        protected override bool UseConcurrentCalculations => true;

        protected override bool StoreChannelPropertiesInInternalSettings => true;

        public override async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // A failed base announcement stops here, before any list channels are removed.
            if (!await base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false))
            {
                return false;
            }

            // A fresh properties record is loaded from the announced properties only to read the
            // missing-input mode.
            var manuscript = new CovariationProperties();
            analysisProperties.LoadRecord(manuscript, Converter);
            if (manuscript.SelectedMissingInputMode == MissingInputMode.Exclude)
            {
                RemoveExcludedListChannels(result);
            }

            return true;
        }

        /// <summary>
        /// The explanatory channel id is the dependency. The cast throws InvalidCastException for
        /// any other channel property type.
        /// </summary>
        protected override string GetDependencyChannelId(ListChannelBase c)
        {
            return ((CovariationChannelProperties) c).ExplanatoryChannelId;
        }

        protected override bool CalculateTask(CovariationCalculationTask calculationTask, IProgressReportTracker progressReporter)
        {
            // Under Exclude, a channel with no configured output slot is skipped, such as a list
            // channel that needs an explanatory series but has none.
            if (calculationTask.OutputCalculationResult == null && calculationTask.CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude)
            {
                return true;
            }
            var inputSeries = calculationTask.InputCalculationResult.Series;
            if (inputSeries == null)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;
                return true;
            }
            // An explanatory channel that exists but has no series is reported with a prefix,
            // distinguishing it from an input failure.
            if (calculationTask.ExplanatoryChannelResult != null && calculationTask.ExplanatoryChannelResult.Series == null)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = "Explanatory series has errors: " +
                                                                       calculationTask.ExplanatoryChannelResult.ErrorMessage;
                return true;
            }

            // None passes the input series through unchanged, so it skips window validation and
            // needs no explanatory series.
            if (calculationTask.ChannelProperties.CovariationType == CovariationType.None)
            {
                calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
                return true;
            }

            // Validation also ensures an explanatory result for every type except
            // StandardDeviation. Together with the check above, this makes the Series dereferences
            // in the switch non-null.
            var error = ValidateAnalysisProperties(calculationTask);
            if (!string.IsNullOrEmpty(error))
            {
                calculationTask.OutputCalculationResult.ErrorMessage = error;
                return true;
            }

            // The configured window is converted once into an observation count, and every
            // statistic uses the same value.
            var windowLength = GetWindowLength(calculationTask);
            var windowLengthValue = new ObservationValue(windowLength);
            IObservationValueResultVector results;
            switch (calculationTask.ChannelProperties.CovariationType)
            {
                case CovariationType.StandardDeviation:
                    // Each formula runs over the whole input range, from the input's StartIndex
                    // for its Count.
                    results = FormulaFunctions.StdDev(null, 
                        inputSeries.Observations,
                        windowLengthValue, 
                        inputSeries.Observations.StartIndex, 
                        inputSeries.Observations.Count);
                    // Annualizing scales the deviation by the square root of the calendar's
                    // observation count in daily frequency, since standard deviation grows with
                    // the square root of the period; a count of 4 doubles the result.
                    if (calculationTask.ChannelProperties.Annualize)
                    {
                        var annualizeConstant = new SingleValueVector(new ObservationValue(Math.Sqrt(inputSeries.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Daily))), inputSeries.Observations.StartIndex, inputSeries.Observations.Count);
                        results = FormulaFunctions.Multiply(results,
                            annualizeConstant,
                            inputSeries.Observations.StartIndex,
                            inputSeries.Observations.Count);
                    }
                    break;
                    
                case CovariationType.Correlation:
                    var correlationSeries = calculationTask.ExplanatoryChannelResult.Series.Observations;
                    results = FormulaFunctions.Correlation(null,
                        inputSeries.Observations,
                        correlationSeries,
                        windowLengthValue,
                        inputSeries.Observations.StartIndex,
                        inputSeries.Observations.Count);
                    break;
                    
                case CovariationType.Covariance:
                    var covarianceSeries = calculationTask.ExplanatoryChannelResult.Series.Observations;
                    results = FormulaFunctions.CoVariance(null,
                        inputSeries.Observations,
                        covarianceSeries,
                        windowLengthValue,
                        inputSeries.Observations.StartIndex,
                        inputSeries.Observations.Count);
                    // Covariance scales linearly with that count, so it is multiplied by the count
                    // itself; a count of 4 multiplies it by 4.
                    if (calculationTask.ChannelProperties.Annualize)
                    {
                        var annualizeConstant = new SingleValueVector(new ObservationValue(inputSeries.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Daily)), inputSeries.Observations.StartIndex, inputSeries.Observations.Count);
                        results = FormulaFunctions.Multiply(results,
                            annualizeConstant,
                            inputSeries.Observations.StartIndex,
                            inputSeries.Observations.Count);
                    }
                    break;
                    
                case CovariationType.RegressionIntercept:
                    var interceptSeries = calculationTask.ExplanatoryChannelResult.Series.Observations;
                    results = FormulaFunctions.Intercept(null,
                        inputSeries.Observations,
                        interceptSeries,
                        windowLengthValue,
                        inputSeries.Observations.StartIndex,
                        inputSeries.Observations.Count);
                    break;

                case CovariationType.RegressionSlope:
                    var betaSeries = calculationTask.ExplanatoryChannelResult.Series.Observations;
                    // Beta receives the explanatory series first and the input second, the reverse
                    // of the order used by correlation, covariance and intercept.
                    results = FormulaFunctions.Beta(null,
                        betaSeries,
                        inputSeries.Observations,
                        windowLengthValue,
                        inputSeries.Observations.StartIndex,
                        inputSeries.Observations.Count);
                    break;

                default:
                    // Reached only for a covariation type not handled above, since None already
                    // returned earlier.
                    throw new InvalidOperationException("Unknown calculation type for covariation: " + calculationTask.ChannelProperties.CovariationType);
            }

            var observationCollection = VectorCalculations.ToObservationValueCollection(results);
            // The output keeps the input's calendar and labels, so results are indexed like the
            // input observations.
            calculationTask.OutputCalculationResult.Series = new Series(inputSeries.Name, inputSeries.PrimaryName, observationCollection, inputSeries.Calendar, calculationTask.OutputCalculationResult.MetaAttributes, inputSeries.Labels);
            return true;
        }

        /// <summary>
        /// Falls back to the raw CalculationWindow when no input series is available. Otherwise
        /// ObservationLengthEvaluator converts it using the input calendar and the configured unit.
        /// </summary>
        private static int GetWindowLength(CovariationCalculationTask task)
        {
            var channelProperties = task.ChannelProperties;
            var inputCalculationResult = task.InputCalculationResult;
            if (inputCalculationResult == null)
            {
                return channelProperties.CalculationWindow;
            }
            var inputSeries = inputCalculationResult.Series;
            if (inputSeries == null)
            {
                return channelProperties.CalculationWindow;
            }
            return ObservationLengthEvaluator.GetObservationLength(inputSeries.Calendar, channelProperties.CalculationWindow, channelProperties.Unit);
        }

        /// <summary>
        /// Returns null for a valid task, otherwise a message for the output. A window below 2
        /// observations is rejected, and types other than None and StandardDeviation require an
        /// explanatory series.
        /// </summary>
        private static string ValidateAnalysisProperties(CovariationCalculationTask task)
        {
            if (GetWindowLength(task) < 2)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Observations window must be 2 or higher");
            }
            if(task.ChannelProperties.CovariationType != CovariationType.None && task.ChannelProperties.CovariationType != CovariationType.StandardDeviation && task.ExplanatoryChannelResult == null)
            {
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "You must choose a explanatory series for {0} covariation", task.ChannelProperties.CovariationType);
            }

            return null;
        }
    }

    /// <summary>
    /// Metadata for the analysis. Its output capability is None, while input and transitive
    /// capabilities are time series.
    /// </summary>
    public class CovariationAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "Covariation";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

        public override string DisplayName => "Covariation";

        public override string Description => "Covariation of time series";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;

        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries;
    }
}

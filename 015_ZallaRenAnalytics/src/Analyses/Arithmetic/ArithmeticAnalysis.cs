using System;
using System.Globalization;
using System.Threading.Tasks;

using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;

using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.Arithmetic
{
    /// <summary>
    /// Analysis of simple arithmetical operations performed on series.
    /// </summary>
    public class ArithmeticAnalysis : CalculatorWithChannelsBase<ArithmeticProperties, ArithmeticChannelProperties, ArithmeticCalculationTask>
    {
        /// <summary>
        /// The analysis information.
        /// </summary>
        public static ArithmeticAnalysisInformation ArithmeticAnalysisInformation { get; } = new ArithmeticAnalysisInformation();

        /// <summary>
        /// Create a new i nstance of <see cref="ArithmeticAnalysis"/>.
        /// </summary>
        public ArithmeticAnalysis(IConverter converter, ILogger logger, IUsageCounter usageCounter, IRecordFactory recordFactory, Func<ArithmeticCalculationTask> factory, IDictionaryAttributeCollectionSource attributeSource)
            : base(converter, logger, recordFactory, factory, x => x.AllChannelCalculationResults, _ => true)
        {
            // This counts one use each time an instance is constructed.
            usageCounter.Increment("Framework.Analysis.Arithmetic");

            DictionarySource = attributeSource; // for equatable analyses

            // An output channel may depend on both its input channel and an operand channel.
            ChannelsCanDependOnMultipleInputs = true;
        }

        /// <inheritdoc />
        public override IAnalysisInformation AnalysisInformation => ArithmeticAnalysisInformation;

        /// <inheritdoc />
        protected override bool UseConcurrentCalculations => true;

        /// <inheritdoc />
        protected override bool StoreChannelPropertiesInInternalSettings => true;

        /// <inheritdoc />
        public override async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (!await base.DoAnnounce(coordinator, taskId, analysisProperties, inputData, result).ConfigureAwait(false))
            {
                return false;
            }

            var analysisProps = analysisProperties.LoadRecord<ArithmeticProperties>(Converter);

            // The loaded properties become the result's internal settings, as
            // StoreChannelPropertiesInInternalSettings requests.
            result.InternalSettings = analysisProps;

            // In Exclude mode, list channels are removed at announce time, before any calculation
            // runs.
            if (analysisProps.SelectedMissingInputMode == MissingInputMode.Exclude)
            {
                RemoveExcludedListChannels(result);
            }

            return true;
        }

        /// <inheritdoc />
        protected override string? GetDependencyChannelId(ListChannelBase c) =>
            ((ArithmeticChannelProperties)c).OperandChannelId;

        /// <summary>
        /// Calculate a single output depending on a single input.
        /// </summary>
        /// <param name="calculationTask">The calculation task to perform.</param>
        /// <param name="progressReporter">The progress reporter.</param>
        /// <returns>The result output.</returns>
        protected override bool CalculateTask(ArithmeticCalculationTask calculationTask, IProgressReportTracker? progressReporter)
        {
            // A task without an output result has nothing to write, yet it still counts as
            // success.
            if (calculationTask.OutputCalculationResult == null)
            {
                return true;
            }

            // The input error is copied before any early return, so an input error reaches the
            // output even when no series is produced.
            calculationTask.OutputCalculationResult.ErrorMessage = calculationTask.InputCalculationResult.ErrorMessage;

            // Without an input series the output keeps only the copied error and has no series.
            if (calculationTask.InputCalculationResult.Series == null)
            {
                return true;
            }

            // For speed: When no arithmetic operations are specified, copy the original data unchanged.
            if (calculationTask.ChannelProperties.SeriesOperation == ArithmeticOperation.None &&
                calculationTask.ChannelProperties.ValueOperation == ArithmeticOperation.None)
            {
                // The output shares the input series instance rather than a copy.
                calculationTask.OutputCalculationResult.Series = calculationTask.InputCalculationResult.Series;
                return true;
            }

            // For value operations: If the value operand is 0 return an error
            if (calculationTask.ChannelProperties.ValueOperation == ArithmeticOperation.Divide && calculationTask.ChannelProperties.ValueOperand == 0)
            {
                calculationTask.OutputCalculationResult.ErrorMessage = "Cannot divide by zero";
                return true;
            }

            try
            {
                // The calculation starts from the input observations, and each operation below
                // replaces result.
                var result = calculationTask.InputCalculationResult.Series.Observations;
                Series? operand = null;

                // Check if the series operation is not nothing
                if (calculationTask.ChannelProperties.SeriesOperation != ArithmeticOperation.None)
                {
                    //Set an error if the operand channel is not set
                    if (calculationTask.OperandCalculationResult == null)
                    {
                        calculationTask.OutputCalculationResult.ErrorMessage = "Operand series not selected";
                        return true;
                    }

                    //Retrieve the operand series and set an error if it is null
                    if (calculationTask.OperandCalculationResult.Series == null)
                    {
                        // A missing operand series with its own error gives "Operand series
                        // missing (<that error>)".
                        var errorMessageText = !string.IsNullOrEmpty(calculationTask.OperandCalculationResult.ErrorMessage)
                            ? string.Format(CultureInfo.CurrentCulture, "Operand series missing ({0})", calculationTask.OperandCalculationResult.ErrorMessage)
                            : "Operand series missing";
                        calculationTask.OutputCalculationResult.ErrorMessage = errorMessageText;
                        return true;
                    }
                    operand = calculationTask.OperandCalculationResult.Series;

                    // The input comes first in every operation, so Subtract gives input - operand
                    // and Divide gives input / operand.
                    result = CalculateSeriesOperation(calculationTask.ChannelProperties.SeriesOperation, calculationTask.OperandCalculationResult.Series, calculationTask.InputCalculationResult.Series);
                }

                //Check if the value operation is not Nothing
                if (calculationTask.ChannelProperties.ValueOperation != ArithmeticOperation.None)
                {
                    // The value operation is applied after the series operation. For example,
                    // input 10, operand 4, Subtract, then Multiply by 2 gives (10 - 4) * 2 = 12.
                    result = CalculateValueOperation(calculationTask.ChannelProperties.ValueOperation, result, calculationTask.ChannelProperties.ValueOperand);
                }

                // create a new series so that the result gets the dimension of the input series
                var original = calculationTask.InputCalculationResult.Series;
                var labels = GetNonConflictingLabels(original, operand);
                // The name, primary name and calendar of the input are kept, with the output's own
                // meta attributes.
                calculationTask.OutputCalculationResult.Series = new Series(
                    original.Name,
                    original.PrimaryName,
                    result, // no clone needed
                    original.Calendar,
                    calculationTask.OutputCalculationResult.MetaAttributes,
                    labels);
            }
            catch (ArgumentException ex)
            {
                // convert exception to a descriptive error message
                calculationTask.OutputCalculationResult.ErrorMessage = ex.Message;
                // The message is recorded on the output and then rethrown, so the caller also sees
                // the failure.
                throw;
            }

            return true;
        }

        private static ValueLabels? GetNonConflictingLabels(Series original, [CanBeNull] Series? operand)
        {
            // Without operand observations, the result takes the original series' labels.
            if (operand?.Observations == null)
            {
                // No operand? Just use the original labels.
                return original.Labels;
            }

            if (original.Labels == null && original.Labels == null)
            {
                // Neither have labels, no need to do anything.
                return null;
            }
            else if (operand.Labels != null)
            {
                // operand has labels. We can only use them if they are the same as the original labels.
                return original.Labels.Equals(operand.Labels) ? original.Labels : null;
            }
            else if (original.Labels == null)
            {
                // operand has no labels while the original has. We need to check that the original labels could be used
                // for the resulting series.
                if (operand.Labels != null)
                {
                    return original.Observations.StartIndex == operand.Observations.StartIndex && original.Observations.Count == operand.Observations.Count
                        ? operand.Labels
                        : null;
                }

                return null;
            }

            return original.Labels;
        }

        /// <summary>
        /// Calculate a value operator on a observation value collection.
        /// </summary>
        /// <param name="arithmeticOperation">The operator.</param>
        /// <param name="calculatedValues">The list of observations.</param>
        /// <param name="operandValue">The operand value.</param>
        /// <returns>The resulting observation value calculation.</returns>
        private static ObservationValueCollection CalculateValueOperation(ArithmeticOperation arithmeticOperation, ObservationValueCollection calculatedValues, double operandValue)
        {
            var operand = new ObservationValue(operandValue);
            ObservationValueCollection value;
            switch (arithmeticOperation)
            {
                case ArithmeticOperation.Add:
                    value = VectorCalculations.Add(calculatedValues, operand);
                    break;
                case ArithmeticOperation.Divide:
                    value = VectorCalculations.Divide(calculatedValues, operand);
                    break;
                case ArithmeticOperation.Multiply:
                    value = VectorCalculations.Multiply(calculatedValues, operand);
                    break;
                case ArithmeticOperation.Subtract:
                    value = VectorCalculations.Subtract(calculatedValues, operand);
                    break;
                default:
                    // Nothing never reaches this point, because the caller checks for it before
                    // calling.
                    throw new ArgumentException("Unknown ArithmeticOperation " + arithmeticOperation);
            }

            return value;
        }

        /// <summary>
        /// Calculate a series operator on a observation value collection.
        /// </summary>
        /// <param name="arithmeticOperation">The operator.</param>
        /// <param name="operandChannel">The operand channel series.</param>
        /// <param name="inputSeries">The input series.</param>
        /// <returns>The resulting observation value calculation.</returns>
        private static ObservationValueCollection CalculateSeriesOperation(ArithmeticOperation arithmeticOperation, Series operandChannel, Series inputSeries)
        {
            ObservationValueCollection result;
            switch (arithmeticOperation)
            {
                case ArithmeticOperation.Add:
                    result = VectorCalculations.Add(inputSeries.Observations, operandChannel.Observations);
                    break;
                case ArithmeticOperation.Divide:
                    result = VectorCalculations.Divide(inputSeries.Observations, operandChannel.Observations);
                    break;
                case ArithmeticOperation.Multiply:
                    result = VectorCalculations.Multiply(inputSeries.Observations, operandChannel.Observations);
                    break;
                case ArithmeticOperation.Subtract:
                    result = VectorCalculations.Subtract(inputSeries.Observations, operandChannel.Observations);
                    break;
                default:
                    throw new ArgumentException("Unknown ArithmeticOperation " + arithmeticOperation);
            }

            return result;
        }
    }
}

/*
 * Prepares one channel of the arithmetic analysis for calculation. Setup maps the channel's
 * operand onto the input lists, decides whether to skip the channel, and stores the operand's
 * result in OperandCalculationResult, which ArithmeticAnalysis.CalculateTask reads later, so Setup
 * must run first. GetChannelAnalysisDescription builds a short text out of the series part and the
 * value part. ConfigureOutputCalculationResults flags the outputs when a series operation has no
 * operand, except in the case that Setup skips.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Arithmetic;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.Common;
using ZallaRen.Communication.Entity;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses.Arithmetic
{
    /// <summary>
    /// The calculation for the arithmetic analysis.
    /// </summary>
    public class ArithmeticCalculationTask : ChannelCalculationTask<ArithmeticProperties, ArithmeticChannelProperties>
    {
        /// <summary>
        /// Passed to AnalysisHelper.MapLists in Setup so the operand channel id can be matched
        /// inside list channels.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_attributeSource;

        /// <summary>
        /// Constructs an ArithmeticCalculationTask with the provided IDictionaryAttributeCollectionSource.
        /// </summary>
        /// <param name="attributeSource">The attribute source delegate.</param>
        public ArithmeticCalculationTask(IDictionaryAttributeCollectionSource attributeSource)
        {
            m_attributeSource = attributeSource;
        }

        /// <summary>
        /// The operand calculation result.
        /// </summary>
        [CanBeNull]
        public ChannelCalculationResult? OperandCalculationResult { get; private set; }

        /// <inheritdoc />
        public override string? GetChannelAnalysisDescription(ArithmeticChannelProperties properties, [CanBeNull] ChannelCalculationResult result)
        {
            // Turns an operation and its operand text into a fragment such as "/ 3". It gives null
            // when the operand is null or the operation is None or unknown.
            string? CreateOperandDescription(ArithmeticOperation operation, string? operand)
            {
                return operand == null ? null : operation switch
                {
                    ArithmeticOperation.Add => "+ " + operand,
                    ArithmeticOperation.Divide => "/ " + operand,
                    ArithmeticOperation.Multiply => "* " + operand,
                    ArithmeticOperation.Subtract => "- " + operand,
                    _ => null
                };
            }

            // Holds the series part first and ends up as the whole description.
            string? distance = null;
            if (properties.SeriesOperation != ArithmeticOperation.None)
            {
                // With a Subtract series operation on a channel described as "Price", this gives
                // "- Price". It gives null if the operand channel has no description.
                distance = CreateOperandDescription(properties.SeriesOperation, InputResult.FindRelativeChannelDescription(properties.OperandChannelId));
            }

            // The value part is always formatted in the current culture, so 2.5 shows as "2.5" or
            // "2,5". It becomes null when ValueOperation is None.
            var description = CreateOperandDescription(properties.ValueOperation, properties.ValueOperand.ToString(CultureInfo.CurrentCulture));

            // Joins the two parts with a space. Example: "- Price" and "* 2" give "- Price * 2".
            // If only the value part exists, it is used alone.
            if (!string.IsNullOrEmpty(distance))
            {
                if (!string.IsNullOrEmpty(description))
                {
                    distance = distance + " " + description;
                }
            }
            else
            {
                distance = description;
            }

            return distance;
        }

        /// <summary>
        /// Setup the operand calculation result.
        /// </summary>
        public override async ValueTask<IEnumerable<CalculationTaskInformation>> Setup(ChannelCalculationResult channel, CancellationToken cancellationToken)
        {
            // Must run before the checks below, because it can rewrite OperandChannelId for
            // channels that come from a list.
            await AnalysisHelper.MapLists(ChannelProperties, channel, InputResult.Lists, c => c.OperandChannelId, (c, value) => c.OperandChannelId = value, m_attributeSource, cancellationToken).ConfigureAwait(false);

            // In Exclude mode, a list channel whose operand could not be mapped gets no task
            // information. It also gets no error, because ConfigureOutputCalculationResults leaves
            // this same case alone.
            if (ChannelProperties.SeriesOperation != ArithmeticOperation.None
                && CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude
                && ChannelProperties.OperandChannelId == null
                && ChannelProperties.ListId != null)
            {
                return new List<CalculationTaskInformation>();
            }

            if (ChannelProperties.OperandChannelId != null)
            {
                // This may still be null. CalculateTask then reports "Operand series not
                // selected".
                OperandCalculationResult = InputResult.FindChannelCalculationResult(ChannelProperties.OperandChannelId);
            }

            return await base.Setup(channel, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public override void ConfigureOutputCalculationResults(ArithmeticChannelProperties calculationProperties, IList<ChannelCalculationResult> outputCalculationResults)
        {
            // Check if the mode is series operation, then make sure there is an operand selected.
            if (calculationProperties.SeriesOperation != ArithmeticOperation.None
                && calculationProperties.OperandChannelId == null)
            {
                // Mirrors the skip condition in Setup, so excluded list channels are not marked
                // with an error.
                if (CommonProperties.SelectedMissingInputMode == MissingInputMode.Exclude
                    && ChannelProperties.ListId != null)
                {
                    return;
                }

                foreach (var outputCalculationResult in outputCalculationResults)
                {
                    // The error is set before the base call, so the base configuration runs on
                    // results that already carry it.
                    outputCalculationResult.ErrorMessage = "Operand series not selected";
                }
            }

            base.ConfigureOutputCalculationResults(calculationProperties, outputCalculationResults);
        }
    }
}

/*
 * Computes scalar results for one input channel: each configured operation reduces that channel's
 * series to a single value, and the values become one output series on the output calendar, one
 * observation per operation in operation order. The constructor records the first validation error
 * among the operations, and every calculation then returns that error instead of computing. A null
 * channel entry yields a placeholder series named Missing, while a channel without a series passes
 * its own error message through.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Scalar;

public sealed class ScalarSeriesCalculatorPerInputChannel: IScalarSeriesCalculator
{
    public ScalarSeriesCalculatorPerInputChannel(IList<ChannelCalculationResult> calculationResults, IList<ScalarOperation> operations, SeriesCalendar outputCalendar, ValueLabels valueLabels)
    {
        m_valueLabels = valueLabels;
        m_outputCalendar = outputCalendar;
        m_calculationResults = calculationResults;
        m_operations = operations;

        // Use the first invalid operation's message.
        var operation = m_operations.FirstOrDefault(a => !string.IsNullOrEmpty(a.Validate()));
        if (operation != null)
        {
            m_operationError = operation.Validate();
        }
    }


    /// <summary>
    /// Only the channel index and the meta attributes are used; the operation argument and
    /// seriesPerGroup are ignored, because the operations were fixed in the constructor.
    /// </summary>
    public ScalarCalculationResult CalculateScalarSeries(ScalarOperation operation, int indexOfFirstInputChannel, int seriesPerGroup, MetaAttributeCollection metaAttributes)
    {
        return CalculateScalarSeriesPerInputChannel(indexOfFirstInputChannel, metaAttributes);
    }

    private ScalarCalculationResult CalculateScalarSeriesPerInputChannel(int channelIndex, MetaAttributeCollection metaAttributes)
    {
        var scalarCalculationResult = new ScalarCalculationResult { ErrorMessage = m_operationError };
        if (scalarCalculationResult.ErrorMessage != null)
        {
            return scalarCalculationResult;
        }

        // Holds one (value, optional int) pair per operation, filled by the loop below in the same
        // order as m_operations.
        var timestampedObservation = new (ObservationValue, int?)[m_operations.Count];
        var onlyCalculationResult = m_calculationResults[channelIndex];
        if (onlyCalculationResult is null)
        {
            scalarCalculationResult.Series = new Series(MissingSeriesDescription, null, ObservationValueCollection.WithValue(ObservationValue.Missing, 0, 1), m_outputCalendar, metaAttributes, m_valueLabels);
            return scalarCalculationResult;
        }

        if (onlyCalculationResult.Series is null)
        {
            scalarCalculationResult.ErrorMessage = onlyCalculationResult.ErrorMessage;
            return scalarCalculationResult;
        }

        var series = onlyCalculationResult.Series;

        // Calculators take a list of input channels; this one-slot list is reused, and slot 0 is
        // overwritten with the channel's data before each call.
        var observationAndFrequencyArray = new List<InputChannelData> { new InputChannelData(null, SeriesCalendarFrequency.None, null) };

        for (int i = 0; i < m_operations.Count; i++)
        {
            var calculator = ScalarSeriesCalculator.GetCalculator(m_operations[i].Function);
            var observationAndFrequency = ScalarUtilities.GetObservationsAndOriginalFrequency(series);
            observationAndFrequencyArray[0] = observationAndFrequency;
            var channel1ObservationsPerCalculatedSeries = calculator(m_operations[i], observationAndFrequencyArray, series.Calendar);
            // Only the first result the calculator returns is kept for this operation.
            timestampedObservation[i] = channel1ObservationsPerCalculatedSeries[0];
        }

        ScalarSeriesCalculator.ApplyObservationDateMetaIfPossible(metaAttributes, series.Calendar, timestampedObservation);
        metaAttributes.MakeCalculatedReadOnly();
        // Keeps the input series' names but places the values on m_outputCalendar, so three
        // operations give a three-value series.
        scalarCalculationResult.Series = new Series(series.Name, series.PrimaryName, new ObservationValueCollection(timestampedObservation.Select(a => a.Item1).ToArray(), 0), m_outputCalendar, metaAttributes, m_valueLabels);

        return scalarCalculationResult;
    }

    public static string MissingSeriesDescription { get; } = "Missing";

    private readonly SeriesCalendar m_outputCalendar;
    private readonly ValueLabels m_valueLabels;

    private readonly IList<ChannelCalculationResult> m_calculationResults;
    private readonly IList<ScalarOperation> m_operations;
    private readonly string m_operationError;
}

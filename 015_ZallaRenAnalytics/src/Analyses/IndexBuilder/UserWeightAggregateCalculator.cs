namespace ZallaRen.Analytics.Analyses.IndexBuilder;

using System; 
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;

/// <summary>
/// Implementation for aggregate return calculator. Missing values are left out of the weighted average.
/// </summary>
public sealed class UserWeightAggregateCalculator : IndexWithUserWeightCalculator
{
    /// <summary>Constructor for calculator</summary>
    /// <param name="properties">Search properties to build the index with</param>
    public UserWeightAggregateCalculator(IndexBuilderProperties? properties) : base(properties)
    {
    }

    /// <summary>This method will recalculate the aggregate each time</summary>
    /// <param name="calendar">Calendar that is assigned to the data</param>
    /// <param name="startIndex">Start index for result calculation</param>
    /// <param name="endIndex">End index for result calculation</param>
    /// <param name="coordinator"></param>
    public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
    {
        // Some sanity checks
        if (!IsInitialized) throw new InvalidOperationException("Index calculator is not initialized");
        if (endIndex < startIndex) throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
        if (ActiveSeries.Count == 0) throw new CalculationException("There are no active series");

        if (startIndex == endIndex || CustomWeights.Count == 0)
        {
            // No points to calculate on, so return empty series
            IndexSeries = new Series("Aggregate", null, new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex), calendar, MetaAttributes);
            return;
        }

        // Skip forward to start index
        ObservationValue[] observations = new ObservationValue[endIndex - startIndex];
        // Weight sets switch on the same schedule as in the unit index: entry 0 first, then each
        // entry's First index.
        int nextValueDateIndex = CustomWeights.Count > 1 ? CustomWeights[1].First : int.MaxValue;
        List<double> currentWeight = CustomWeights[0].Second;
        int nextWeightIndex = 1;

        // Now we just need to calculate the index in the interval and return a correctly scaled series
        // Sum the values for each series;
        for (int i = startIndex, j = 0; i < endIndex; ++i, ++j)
        {
            // Cancelling returns without assigning IndexSeries.
            if (coordinator.CancellationPending) return;
            // First do we need to update the weights for the series
            while (i >= nextValueDateIndex)
            {
                currentWeight = CustomWeights[nextWeightIndex].Second;
                nextWeightIndex++;
                nextValueDateIndex = CustomWeights.Count > nextWeightIndex ? CustomWeights[nextWeightIndex].First : int.MaxValue;
            }

            // Potentially calculate a new observation value
            bool hasValue = false;
            ObservationValue newSum = new ObservationValue(0);
            double newWeight = 0;
            for (int k = 0; k < ActiveSeries.Count; ++k)
            {
                double factor = currentWeight[k];
                // Zero weights are skipped, so they add nothing to the sum or to the divisor.
                if (!IsZero(factor))
                {
                    ObservationValue component = ActiveSeries[k].Series.Observations[i] * new ObservationValue(factor);
                    if (!component.IsMissing)
                    {
                        newSum += component;
                        // Only the weights of series that have a value count toward the divisor,
                        // so a missing series is renormalized out. For example, weights 0.5/0.5
                        // with one value missing give that one value unchanged.
                        newWeight += factor;
                        hasValue = true;
                    }
                }
            }

            // If the weights that have values sum to zero, for example 1 and -1, the divisor is
            // zero.
            observations[j] = hasValue ? newSum / new ObservationValue(newWeight) : ObservationValue.Missing;
        }

        // Create the new series index;
        IndexSeries = new Series("Aggregate", null, new ObservationValueCollection(observations, startIndex), calendar, MetaAttributes);
    }

    /// <summary>An aggregate implies that the sum of the weights is equal to one</summary>
    public override string AnalysisLegendDescription => "aggregate variable weights";
}

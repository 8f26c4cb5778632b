namespace ZallaRen.Analytics.Analyses.IndexBuilder;

using System; 
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;

/// <summary>Index calculator for weights using the data as return</summary>
/// <remarks>
/// Each series in the collection will have an assigned weight. This calculator makes no validation on the sum
/// of the weights, they are just normalized. Each series will contain the value for the resulting price
/// series of a portfolio with a relative weights equal to each series weight.
/// This index makes the following assumptions:
/// 1. If a value is missing in the calculation then the weights are normalized again without that series.
/// 2. When weights change then the index value continues from that point on from the changed weights.
/// </remarks>
public sealed class UserWeightIndexCalculator : IndexWithUserWeightCalculator
{
    /// <summary>Constructor for calculator</summary>
    /// <param name="properties">Search properties to build the index with</param>
    public UserWeightIndexCalculator(IndexBuilderProperties? properties) : base(properties)
    {
    }

    /// <summary>An index makes no assumptions about the sign you place on the weights</summary>
    public override string AnalysisLegendDescription => "index variable weights";

    /// <summary>
    /// This will calculate the index between the given start index and end index. If the series
    /// contained RET for example then you would expect the index to give the return based on the
    /// weights you apply.
    /// </summary>
    /// <param name="calendar">Calendar that is assigned to the data</param>
    /// <param name="startIndex">Start index for result calculation</param>
    /// <param name="endIndex">End index for result calculation</param>
    /// <param name="coordinator"></param>
    /// <see cref="UserWeightAggregateCalculator"/>
    /// <see cref="UserWeightAggregateCalculator"/>
    /// <see cref="UserUnitIndexCalculator"/>
    public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
    {
        // Some sanity checks
        if (!IsInitialized) throw new InvalidOperationException("Index calculator is not initialized");
        if (endIndex < startIndex) throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
        if (ActiveSeries.Count == 0) throw new CalculationException("There are no active series");

        // Check the pre-requisites for running this method.

        if (startIndex == endIndex || CustomWeights.Count == 0)
        {
            // No points to calculate on, so return empty series
            IndexSeries = new Series("Index", null, new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex), calendar, MetaAttributes);
            return;
        }

        // Skip forward to start index
        ObservationValue[] observations = new ObservationValue[endIndex - startIndex];
        // The first point is the start value itself, and later points multiply it by weighted
        // price ratios.
        ObservationValue indexScaler = new ObservationValue(Properties!.StartValue);
        observations[0] = indexScaler;
        int nextValueDateIndex = CustomWeights.Count > 1 ? CustomWeights[1].First : int.MaxValue;

        // Initially normalize the weights
        ObservationValue[] normalizedWeights = new ObservationValue[ActiveSeries.Count];
        // Weights are normalized over series that have values at both startIndex and startIndex +
        // 1, so a ratio can be formed for the first step.
        GetNormalizedWeights(normalizedWeights, startIndex, 0);
        int currentWeightsUsed = 0;

        // Moving to the requested date
        ObservationValue[] previousValues = new ObservationValue[ActiveSeries.Count];
        for (int k = 0; k < ActiveSeries.Count; ++k)
        {
            // Ratios are measured against these base values until the next rebase, not against the
            // previous step.
            previousValues[k] = ActiveSeries[k].Series.Observations[startIndex];
        }

        // Now we just need to calculate the index in the interval and return a correctly scaled series
        // Sum the values for each series;
        ObservationValue[] returns = new ObservationValue[ActiveSeries.Count];
        // The loop starts one past startIndex because observations[0] already holds the start
        // value.
        for (int i = startIndex + 1, j = 1; i < endIndex; ++i, ++j)
        {
            if (coordinator.CancellationPending) return;
            for (int k = 0; k < ActiveSeries.Count; ++k)
            {
                ObservationValueCollection values = ActiveSeries[k].Series.Observations;
                // A missing value on either side gives a missing ratio, which then drops out of
                // the sum below.
                returns[k] = values[i] / previousValues[k];
            }

            ObservationValue newSum = new ObservationValue(0);
            bool hasComponent = false;
            for (int k = 0; k < ActiveSeries.Count; ++k)
            {
                // The normalized weights sum to one, so equal ratios of 1.1 give newSum 1.1 and
                // scale the index by 10%.
                ObservationValue component = returns[k] * normalizedWeights[k];
                if (!component.IsMissing)
                {
                    newSum += component;
                    hasComponent = true;
                }
            }

            // For example, a scaler of 100 and newSum 1.05 give 105, which becomes the new scaler
            // if a rebase follows.
            ObservationValue newIndex = hasComponent ? indexScaler * newSum : indexScaler;
            observations[j] = newIndex;

            // Determine if we need to mark for recalculation on next point
            bool relaculateWeights = false;
            // Weights are switched after the value at i is computed, so the new set takes effect
            // from the ratio i to i+1.
            if (i >= nextValueDateIndex)
            {
                // Date has changed on next iteration, so recalculate weights; every set starting
                // at or before this index is passed, so the latest one that applies is used.
                relaculateWeights = true;
                while (i >= nextValueDateIndex)
                {
                    currentWeightsUsed++;
                    int nextIndex = currentWeightsUsed + 1;
                    nextValueDateIndex = CustomWeights.Count > nextIndex ? CustomWeights[nextIndex].First : int.MaxValue;
                }
            }
            else
            {
                for (int k = 0; k < ActiveSeries.Count; ++k)
                {
                    if (!normalizedWeights[k].IsMissing )
                    {
                        // Reading i + 1 here and in GetNormalizedWeights assumes each series has
                        // an observation past endIndex - 1.
                        if (ActiveSeries[k].Series.Observations[i + 1].IsMissing )
                        {
                            relaculateWeights = true;
                            break;
                        }
                    }
                    else if (!IsZero(CustomWeights[currentWeightsUsed].Second[k]) && !ActiveSeries[k].Series.Observations[i].IsMissing && !ActiveSeries[k].Series.Observations[i + 1].IsMissing)
                    {
                        relaculateWeights = true;
                        break;
                    }
                }
            }

            // On a rebase the current index value becomes the new base, so the index carries on
            // without a jump.
            if (relaculateWeights)
            {
                // Since we use the last value as the valid index value we have to skip the
                // return for the first observation in the evaluation
                indexScaler = newIndex;
                GetNormalizedWeights(normalizedWeights, i, currentWeightsUsed);
                for (int k = 0; k < ActiveSeries.Count; ++k)
                {
                    previousValues[k] = ActiveSeries[k].Series.Observations[i];
                }
            }
        }

        // Create the new series index;
        IndexSeries = new Series("Index", null, new ObservationValueCollection(observations, startIndex), calendar, MetaAttributes);
    }

    private void GetNormalizedWeights(ObservationValue[] weights, int position, int weightIndex)
    {
        double sumWeight = 0;
        List<double> currentWeights = CustomWeights[weightIndex].Second;
        for (int k = 0; k < ActiveSeries.Count; k++)
        {
            ObservationValueCollection p = ActiveSeries[k].Series.Observations;
            double rawWeight = currentWeights[k];
            // A series takes part only if it has a nonzero weight and values at both position and
            // position + 1.
            if (!IsZero(rawWeight) && !p[position].IsMissing && !p[position + 1].IsMissing)
            {
                weights[k] = new ObservationValue(rawWeight);
                sumWeight += rawWeight;
            }
            else
            {
                weights[k] = ObservationValue.Missing;
            }
        }

        // Handle zero weight series
        if (IsZero(sumWeight))
        {
            // With no usable weight, every weight is missing, and the next sums have no components,
            // so the index holds its value.
            SetAllWeightsToMissing(weights);
            return;
        }

        ObservationValue scaler = new ObservationValue(sumWeight);
        for (int k = 0; k < ActiveSeries.Count; k++)
        {
            // Missing entries are expected to stay missing after the division.
            weights[k] /= scaler;
        }
    }

    private static void SetAllWeightsToMissing(ObservationValue[] weights)
    {
        for (int k = 0; k < weights.Length; k++)
        {
            weights[k] = ObservationValue.Missing;
        }
    }
}

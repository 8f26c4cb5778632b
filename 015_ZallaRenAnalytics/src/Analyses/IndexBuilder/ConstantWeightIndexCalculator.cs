/*
 * Builds a chained index from several weighted component series and stores it in IndexSeries.
 * Initialize keeps only the included components with a positive weight, and both CalculateRange
 * and Calculate read that list, so Initialize must run first; both methods throw until the
 * calculator is initialized. CalculateRange derives a half-open span from the components'
 * observation ranges. Calculate walks that span, computes each component's period-to-period growth
 * rate, averages the available rates with their normalized weights and multiplies the running
 * index level by that average.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder;

/// <summary>
/// Calculates the chained sum of the weighted links of a growth rate index.
/// </summary>
public sealed class ConstantWeightIndexCalculator : IndexCalculator
{
    /// <summary>
    /// Initializes an instance of the <see cref="ConstantWeightIndexCalculator"/> class.
    /// </summary>
    /// <param name="properties">Properties.</param>
    public ConstantWeightIndexCalculator(IndexBuilderProperties properties)
        : base(properties)
    {
    }

    /// <summary>
    /// A list of all series which are actually used in the index calculation.
    /// </summary>
    private List<IndexBuilderComponent> m_activeSeries;

    /// <inheritdoc/>
    public override void Initialize(IReadOnlyList<IndexBuilderComponent> includedSeries, IReadOnlyList<IndexBuilderComponent> weightSeries,
        IReadOnlyList<Pair<int, List<double>>> customWeights, MetaAttributeCollection metaAttributes)
    {
        base.Initialize(includedSeries, weightSeries, customWeights, metaAttributes);
        // Components with zero or negative weight are dropped here, so they never count in the
        // range or in any growth-rate average.
        m_activeSeries = includedSeries.Where(x => x.Properties.Weight > 0).ToList();
    }

    /// <inheritdoc />
    public override string AnalysisLegendDescription => "index constant weights";

    /// <inheritdoc />
    public override bool UsesWeightSeries => false;

    /// <summary>
    /// Returns a half-open [start, end) span. startShortest takes the latest component start and
    /// otherwise the earliest; endShortest takes the earliest end and otherwise the latest.
    /// Example: A starts at 10 with 20 values (end 30) and B starts at 12 with 15 values (end 27);
    /// both flags set give (12, 27), neither gives (10, 30).
    /// </summary>
    public override Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest)
    {
        if (!IsInitialized)
        {
            throw new InvalidOperationException("Index calculator is not initialized");
        }

        if (m_activeSeries.Count == 0)
        {
            // Without weighted components the span is empty and is placed at the calendar start.
            return Pair.Create(calendar.StartIndex, calendar.StartIndex);
        }

        // initial values
        int startIndex = startShortest ? int.MinValue : int.MaxValue;
        // Each seed is the opposite extreme of its comparison, so the first component's indices
        // replace it.
        int endIndex = endShortest ? int.MaxValue : int.MinValue;

        // get range as the intersection between all component series
        foreach (ObservationValueCollection observationValues in m_activeSeries.Select(x => x.Series.Observations))
        {
            if (startShortest)
            {
                if (observationValues.StartIndex > startIndex)
                {
                    startIndex = observationValues.StartIndex;
                }
            }
            else
            {
                if (observationValues.StartIndex < startIndex)
                {
                    startIndex = observationValues.StartIndex;
                }
            }
            // Exclusive end, matching the way Calculate uses end minus start as the number of
            // values.
            int seriesEndIndex = observationValues.StartIndex + observationValues.Count;
            if (endShortest)
            {
                if (seriesEndIndex < endIndex)
                {
                    endIndex = seriesEndIndex;
                }
            }
            else
            {
                if (seriesEndIndex > endIndex)
                {
                    endIndex = seriesEndIndex;
                }
            }
        }

        return Pair.Create(startIndex, endIndex);
    }

    /// <inheritdoc />
    public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
    {
        if (!IsInitialized)
        {
            throw new InvalidOperationException("Index calculator is not initialized");
        }

        // Equal indices are allowed and mean an empty span.
        if (endIndex < startIndex)
        {
            throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
        }

        // if all weights are zero or if there are no series whatsoever, we can not calculate the index at all
        if (m_activeSeries.Count == 0)
        {
            throw new CalculationException("All series have weight 0");
        }

        if (startIndex == endIndex)
        {
            // The empty result is anchored at the calendar start, not at startIndex.
            IndexSeries = new Series(
                "Index",
                null,
                new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex),
                calendar,
                MetaAttributes,
                null);

            return;
        }

        // Slot 0 always holds Properties.StartValue. Every later slot chains from the previous
        // level, so reading starts at startIndex + 1 and compares each position with the one
        // before it.
        int dataLength = endIndex - startIndex;
        ObservationValue[] observations = new ObservationValue[dataLength];
        ObservationValue indexValue = new(Properties.StartValue);
        observations[0] = indexValue;

        double[] weights = new double[m_activeSeries.Count];
        ObservationValue[] growthRates = new ObservationValue[m_activeSeries.Count];

        int destinationIndex = 1;
        int sourceIndex = startIndex + 1;
        while (destinationIndex < dataLength)
        {
            // On cancellation IndexSeries is not assigned, so no partial index is published.
            if (coordinator.CancellationPending)
            {
                return;
            }

            // active series (not missing, not completely zero)
            int activeSeriesCount = 0;
            double weightSum = 0;
            for (int seriesIndex = 0; seriesIndex < m_activeSeries.Count; seriesIndex++)
            {
                IndexBuilderComponent builderSeries = m_activeSeries[seriesIndex];
                ObservationValueCollection observations1 = m_activeSeries[seriesIndex].Series.Observations;
                // A component whose growth rate is missing gets weight 0 for this step only. It
                // still counts at later positions.
                ObservationValue g = observations1[sourceIndex] / observations1[sourceIndex - 1];
                growthRates[seriesIndex] = g;
                bool notMissing = !g.IsMissing;

                if (notMissing)
                {
                    double weight = builderSeries.Properties.Weight;
                    weights[seriesIndex] = weight;
                    weightSum += weight;
                    activeSeriesCount++;
                }
                else
                {
                    weights[seriesIndex] = 0.0;
                }
            }

            // If every rate is missing, the slot is left unassigned and indexValue stays
            // unchanged, so the next step chains from the last computed level.
            if (activeSeriesCount != 0)
            {
                // normalize weights if there are any values left
                if (!IsZero(weightSum))
                {
                    // Weights are rescaled to sum to 1 over the components present at this step.
                    // Example: weights 2 and 1 with rates 1.1 and 1.04 become 2/3 and 1/3, the
                    // average is 0.7333 + 0.3467 = 1.08, and a level of 100 becomes 108.
                    for (int funIndex = 0; funIndex < m_activeSeries.Count; funIndex++)
                    {
                        weights[funIndex] /= weightSum;
                    }
                }
                ObservationValue sum = new ObservationValue(0.0);
                for (int q = 0; q < m_activeSeries.Count; q++)
                {
                    ObservationValue g1 = growthRates[q] * new ObservationValue(weights[q]);
                    if (!g1.IsMissing)
                    {
                        sum += g1;
                    }
                }

                // The new level is both stored and kept as the base for the next step.
                observations[destinationIndex] = indexValue = indexValue * sum;
            }

            destinationIndex++;
            sourceIndex++;
        }

        // Anchoring at startIndex lines up the start value with the first position of the
        // requested span.
        IndexSeries = new Series(
            "Index",
            null,
            new ObservationValueCollection(observations, startIndex),
            calendar,
            MetaAttributes,
            null);
    }
}

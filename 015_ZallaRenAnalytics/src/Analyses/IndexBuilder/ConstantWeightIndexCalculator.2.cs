/*
 * Builds a chained index from the included series whose weight is positive. Each period it takes a
 * weighted average of every series' ratio to its previous observation and compounds it onto a
 * start value. Initialize must run first: it fills the active-series list that CalculateRange and
 * Calculate both read, and both throw if the calculator is not initialized. Weights are
 * renormalized each period over the series with a non-missing ratio, so a gap in one series moves
 * its share onto the others.
 */
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Calculator for constant weight index.
    /// </summary>
    public sealed class ConstantWeightIndexCalculator : IndexCalculator
    {
        /// <summary>
        /// Filled by Initialize. CalculateRange and Calculate dereference it only after their
        /// IsInitialized check.
        /// </summary>
        private List<IndexBuilderComponent>? m_activeSeries; // Series with weights > 0.

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantWeightIndexCalculator"/> class.
        /// </summary>
        public ConstantWeightIndexCalculator(IndexBuilderProperties properties)
            : base(properties)
        {
        }

        /// <inheritdoc />
        public override void Initialize(IReadOnlyList<IndexBuilderComponent> includedSeries, IReadOnlyList<IndexBuilderComponent> weightSeries, IReadOnlyList<Pair<int, List<double>>>? customWeights, MetaAttributeCollection metaAttributes)
        {
            base.Initialize(includedSeries, weightSeries, customWeights, metaAttributes);
            // Series with weight zero or below are dropped here, so they never affect the range or
            // the index. If every weight is zero, this list is empty.
            m_activeSeries = includedSeries.Where(x => x.Properties.Weight > 0).ToList();
        }

        /// <inheritdoc />
        public override string AnalysisLegendDescription
        {
            get { return "index constant weights"; }
        }

        /// <inheritdoc />
        public override bool UsesWeightSeries
        {
            // Only each included series' own Weight property is used; the weight series passed to
            // Initialize play no part here.
            get { return false; }
        }

        /// <inheritdoc />
        public override Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest)
        {
            if (IsInitialized == false)
            {
                throw new InvalidOperationException("Index calculator is not initialized");
            }

            if (m_activeSeries!.Count == 0)
            {
                return Pair.Create(calendar.StartIndex, calendar.StartIndex);
            }

            // The seeds make the first series replace them. With startShortest the start becomes
            // the latest start, otherwise the earliest; with endShortest the end becomes the
            // earliest end, otherwise the latest. Ends are exclusive: collections starting at 5
            // with 16 values and at 8 with 23 values end at 21 and 31. They give 8..21 when both
            // flags are set and 5..31 when neither is.
            int startIndex = startShortest ? int.MinValue : int.MaxValue;
            int endIndex = endShortest ? int.MaxValue : int.MinValue;

            foreach (var observations in m_activeSeries.Select(x => x.Series!.Observations))
            {
                if (startShortest)
                {
                    if (observations.StartIndex > startIndex)
                    {
                        startIndex = observations.StartIndex;
                    }
                }
                else
                {
                    if (observations.StartIndex < startIndex)
                    {
                        startIndex = observations.StartIndex;
                    }
                }

                var end = observations.StartIndex + observations.Count;
                if (endShortest)
                {
                    if (end < endIndex)
                    {
                        endIndex = end;
                    }
                }
                else
                {
                    if (end > endIndex)
                    {
                        endIndex = end;
                    }
                }
            }

            return Pair.Create(startIndex, endIndex);
        }

        /// <inheritdoc />
        public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
        {
            if (IsInitialized == false)
            {
                throw new InvalidOperationException("Index calculator is not initialized");
            }
            if (endIndex < startIndex)
            {
                throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
            }
            // CalculateRange returns an empty range when no series has a positive weight, but
            // calculating in that case is an error.
            if (m_activeSeries!.Count == 0)
            {
                throw new CalculationException("All series have weight 0");
            }

            if (startIndex == endIndex)
            {
                // Equal indices yield an empty index anchored at the calendar start rather than at
                // startIndex.
                IndexSeries = new Series("Index", null, new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex), calendar, MetaAttributes, null);
                return;
            }

            int length = endIndex - startIndex;
            ObservationValue[] index = new ObservationValue[length];
            ObservationValue currentLevel = new ObservationValue(Properties.StartValue);
            index[0] = currentLevel;

            double[] actualWeights = new double[m_activeSeries.Count];
            ObservationValue[] changes = new ObservationValue[m_activeSeries.Count];
            int resultIndex = 1; // Skip index at index 0, it has been calculated and stored above
            // Position 0 already holds the start value. seriesIndex stays one ahead of startIndex
            // in step with resultIndex, so output position k uses the ratio of series positions
            // startIndex+k and startIndex+k-1.
            int seriesIndex = startIndex + 1;
            while (resultIndex < length)
            {
                if (coordinator.CancellationPending)
                {
                    // Cancelling leaves IndexSeries unchanged, with no partial result.
                    return;
                }

                int nonMissingCount = 0;
                double totalWeight = 0.0;

                for (int i = 0; i < m_activeSeries.Count; i++)
                {
                    var includedSeries = m_activeSeries[i];
                    var observations = m_activeSeries[i].Series!.Observations;
                    // When this ratio is missing, the series gets weight 0 for this period only.
                    var change = observations[seriesIndex] / observations[seriesIndex - 1];
                    changes[i] = change;
                    if (change.IsMissing == false)
                    {
                        var weight = includedSeries.Properties.Weight;
                        actualWeights[i] = weight;
                        totalWeight += weight;
                        nonMissingCount++;
                    }
                    else
                    {
                        actualWeights[i] = 0.0;
                    }
                }

                if (nonMissingCount != 0)
                {
                    // Scaling makes the weights of series that have a ratio sum to 1. Example:
                    // weights 2 and 1 with ratios 1.10 and 0.97 scale to 2/3 and 1/3, giving an
                    // increment of about 1.0567, so a level of 100 becomes about 105.67. If the
                    // second ratio is missing, the first gets weight 1 and the increment is 1.10.
                    if (!IsZero(totalWeight))
                    {
                        // Calculate scaled weights.
                        for (int i = 0; i < m_activeSeries.Count; i++)
                        {
                            actualWeights[i] /= totalWeight;
                        }
                    }

                    ObservationValue incrementInIndex = new ObservationValue(0.0);
                    for (int i = 0; i < m_activeSeries.Count; i++)
                    {
                        var incr = changes[i] * new ObservationValue(actualWeights[i]);
                        if (!incr.IsMissing) // Do not add missing values
                        {
                            incrementInIndex += incr;
                        }
                    }
                    // If every ratio is missing, this position is not written and the level
                    // carries forward unchanged.
                    index[resultIndex] = currentLevel = currentLevel * incrementInIndex;
                }

                resultIndex++;
                seriesIndex++;
            }

            IndexSeries = new Series("Index", null, new ObservationValueCollection(index, startIndex), calendar, MetaAttributes, null);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents an index calculator that uses weight series
    /// </summary>
    public abstract class IndexWithSeriesWeightCalculator : IndexCalculator
    {
        /// <summary>
        /// The active series
        /// </summary>
        private IList<Pair<Series, Series?>>? m_activeSeries;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexWithSeriesWeightCalculator"/> class.
        /// </summary>
        /// <param name="properties">The index builder analysis properties</param>
        protected IndexWithSeriesWeightCalculator(IndexBuilderProperties properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Gets a value indicating if the calculator uses the weight series
        /// </summary>
        public override bool UsesWeightSeries => true;

        /// <summary>
        /// Initializes the calculator
        /// </summary>
        /// <param name="includedSeries">The series to include</param>
        /// <param name="weightSeries">The weight series</param>
        /// <param name="customWeights">The custom weights</param>
        /// <param name="metaAttributes">The meta attributes</param>
        public override void Initialize(IReadOnlyList<IndexBuilderComponent> includedSeries, IReadOnlyList<IndexBuilderComponent> weightSeries, IReadOnlyList<Pair<int, List<double>>> customWeights, MetaAttributeCollection metaAttributes)
        {
            base.Initialize(includedSeries, weightSeries, customWeights, metaAttributes);
            // Each included series is paired with the weight series at the same position. Both
            // lists are assumed to be in the same order.
            m_activeSeries = includedSeries.ZipSafe(weightSeries, (firstItem, secondItem) => Pair.Create<Series, Series?>(firstItem.Series, secondItem.Series)).ToList();
        }

        /// <summary>
        /// Calculates the possible start and end index in the given calendar for this operation using the given series
        /// </summary>
        /// <param name="calendar">The calendar to use</param>
        /// <param name="startShortest">Use the shortest series to determine the start index or use the longest series</param>
        /// <param name="endShortest">Use the shortest series to determine the end index or use the longest series</param>
        /// <returns>The possible start and end index within the given calendar</returns>
        public override Pair<int, int> CalculateRange(SeriesCalendar calendar, bool startShortest, bool endShortest)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Index calculator is not initialized");
            }

            // With no constituents the result is an empty range at the calendar start, so start
            // equals end.
            if (!m_activeSeries!.Any())
            {
                return Pair.Create(calendar.StartIndex, calendar.StartIndex);
            }

            // The seeds make the first series always win. With startShortest the latest start is
            // kept (a running maximum); otherwise the earliest start is kept.
            int startIdx = startShortest ? int.MinValue : int.MaxValue;
            int endIdx = endShortest ? int.MaxValue : int.MinValue;
            
            foreach (Pair<Series, Series?> items in m_activeSeries!)
            {
                int itemStartIndex = items.First.Observations.StartIndex;
                // A constituent is usable only where both the close series and its weight series
                // have data. Its effective start is therefore the later of the two starts.
                if (items.Second != null && items.Second.Observations.StartIndex > itemStartIndex)
                {
                    itemStartIndex = items.Second.Observations.StartIndex;
                }

                if (startShortest)
                {
                    if (itemStartIndex > startIdx)
                    {
                        startIdx = itemStartIndex;
                    }
                }
                else if (itemStartIndex < startIdx)
                {
                    startIdx = itemStartIndex;
                }
                
                // End indices are exclusive: StartIndex + Count. For example, a start of 10 with 5
                // observations ends at 15.
                int itemEndIndex = items.First.Observations.StartIndex + items.First.Observations.Count;
                if (items.Second != null)
                {
                    int weightEndIndex = items.Second.Observations.StartIndex + items.Second.Observations.Count;
                    // The effective end is the earlier of the close end and the weight end.
                    if (weightEndIndex < itemEndIndex)
                    {
                        itemEndIndex = weightEndIndex;
                    }
                }

                // With endShortest the earliest end is kept (a running minimum); otherwise the
                // latest end is kept.
                if (endShortest)
                {
                    if (itemEndIndex < endIdx)
                    {
                        endIdx = itemEndIndex;
                    }
                }
                else if (itemEndIndex > endIdx)
                {
                    endIdx = itemEndIndex;
                }
            }
            
            return Pair.Create(startIdx, endIdx);
        }

        /// <summary>
        /// Gets the active series
        /// </summary>
        protected IList<Pair<Series, Series?>> ActiveSeries
        {
            get
            {
                if (!IsInitialized)
                {
                    throw new InvalidOperationException("Index calculator is not initialized");
                }

                // Non-null once initialized, because Initialize assigns it before IsInitialized
                // can be observed by this class.
                return m_activeSeries!;
            }
        }

        /// <summary>
        /// Gets the weights taking the weight cap into account
        /// </summary>
        /// <param name="weights">The array of weights to populate</param>
        /// <param name="activeSeries">The active series</param>
        /// <param name="position1">The position to use the first value at</param>
        /// <param name="position2">The position to use the second value at</param>
        /// <param name="weightCap">The weight cap</param>
        /// <remarks>
        /// Using this function we use the peek method to determine the weights for the next index step
        /// this way we will assure that when we hit the rebalance day, the index and the weights are
        /// still consistent, because we have calculated the weights using the same state that we would
        /// have, had we simply used the current calculated price index
        /// </remarks>
        protected static void GetCappedWeights(ObservationValue[] weights, IList<Pair<Series, Series?>> activeSeries, int position1, int position2, double weightCap)
        {
            double weightSum = 0.0;
            int evaluatedCount = 0;
            
            for (int i = 0; i < activeSeries.Count; ++i)
            {
                Pair<Series, Series?> items = activeSeries[i];
                
                ObservationValueCollection closeObservations = items.First.Observations;
                // The weight is taken at position1 only. A constituent still counts only if its
                // close price exists at both position1 and position2.
                ObservationValue weight = items.Second!.Observations[position1];

                if (!weight.IsMissing && !closeObservations[position1].IsMissing && !closeObservations[position2].IsMissing)
                {
                    weights[i] = weight;
                    ++evaluatedCount;
                    weightSum += weight.Value;
                }
                else
                {
                    weights[i] = ObservationValue.Missing;
                }
            }

            // If the usable constituents cannot reach a total of 1 without breaking the cap, no
            // valid weighting exists. For example, 3 constituents with a cap of 0.25 give 0.75 <
            // 1, so all weights become missing.
            if (weightCap * evaluatedCount < 1.0)
            {
                SetAllWeightsToMissing(weights);
                return;
            }

            // A zero total cannot be normalised, so all weights become missing rather than
            // dividing by zero.
            if (IsZero(weightSum))
            {
                SetAllWeightsToMissing(weights);
                return;
            }
            
            double excess = 0.0;
            double sumBelowCap = 0.0;
            ObservationValue weightSumResult = new ObservationValue(weightSum);
            for (int i = 0; i < activeSeries.Count; ++i)
            {
                ObservationValue weightValue = weights[i];
                if (weightValue.IsMissing)
                {
                    continue;
                }
                
                // Normalise each weight to its share of the total and clip any share above the
                // cap. For example, raw weights 6, 3 and 1 with a cap of 0.5 give 0.6, 0.3 and
                // 0.1. The first share is clipped to 0.5, leaving excess 0.1 and sumBelowCap 0.4.
                ObservationValue previousWeight = weightValue / weightSumResult;
                if (previousWeight.Value > weightCap)
                {
                    excess += previousWeight.Value - weightCap;
                    weights[i] = new ObservationValue(weightCap, previousWeight.Properties);
                    continue;
                }
                
                weights[i] = previousWeight;
                // Weights exactly at the cap are left out of sumBelowCap, because they cannot
                // absorb any more excess.
                if (previousWeight.Value < weightCap)
                {
                    sumBelowCap += previousWeight.Value;
                }
            }
            
            // Spread the excess over the uncapped weights in proportion to their size. Continuing
            // the example, the factor is 0.1 / 0.4 + 1 = 1.25, so 0.3 and 0.1 become 0.375 and
            // 0.125. The total is 1 again and no excess remains. Any weight pushed over the cap is
            // clipped and its overflow is carried into the next pass.
            while(excess > 0.0)
            {
                if (IsZero(sumBelowCap))
                {
                    // This can happen if most index constitutes is far from the cap. 
                    // We set all weights to missing and subsequently exit the calculation
                    SetAllWeightsToMissing(weights);
                    return;
                }

                double factor = (excess / sumBelowCap) + 1.0;
                excess = 0;
                sumBelowCap = 0;
                for (int i = 0; i < activeSeries.Count; ++i)
                {
                    ObservationValue weight = weights[i];
                    // Weights already at the cap keep their value through every redistribution
                    // pass.
                    if(weight.IsMissing || weight.Value >= weightCap)
                    {
                        continue;
                    }

                    double newRelativeWeight = weight.Value * factor;
                    if (newRelativeWeight > weightCap)
                    { 
                        excess += newRelativeWeight - weightCap;
                        weights[i] = new ObservationValue(weightCap, weight.Properties);
                        continue;
                    }

                    weights[i] = new ObservationValue(newRelativeWeight, weight.Properties);
                    if (newRelativeWeight < weightCap)
                    {
                        sumBelowCap += newRelativeWeight;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the weight property to missing
        /// </summary>
        protected static void SetAllWeightsToMissing(ObservationValue[] weights)
        {
            for (int i = 0; i < weights.Length; ++i)
            {
                weights[i] = ObservationValue.Missing;
            }
        }
    }
}

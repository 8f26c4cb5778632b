/*
 * Builds an aggregate series by summing each position's component values scaled by their capped,
 * normalized weights. Calculate checks initialization, range, weight series and cap, then walks
 * the range once. It recomputes the weights at every position through GetCappedWeights, so no
 * weight state carries over from one position to the next. A position with no usable weighted
 * value becomes missing, and the resulting series starts at startIndex.
 */
using System;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents an index calculator that uses series weights aggregated
    /// </summary>
    public class SeriesWeightAggregateCalculator : IndexWithSeriesWeightCalculator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesWeightAggregateCalculator"/> type
        /// </summary>
        /// <param name="properties">The index builder analysis properties</param>
        public SeriesWeightAggregateCalculator(IndexBuilderProperties properties)
            : base(properties)
        {
        }
        
        /// <summary>
        /// Calculates the index between start and end
        /// </summary>
        /// <param name="calendar">The calendar the index should be calculated in</param>
        /// <param name="startIndex">The start index to use for the calculations</param>
        /// <param name="endIndex">The end index to use for the calculations</param>
        /// <param name="coordinator">The coordinator</param>
        public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Index calculator is not initialized");
            }

            if (endIndex < startIndex)
            {
                throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
            }

            if (!ActiveSeries.Any())
            {
                throw new CalculationException("All series have weight 0");
            }

            // GetCappedWeights reads the weight series without a null check, so every pair needs
            // one by this point.
            if (ActiveSeries.Any(x => x.Second == null))
            {
                throw new CalculationException("One or more weight series are not specified");
            }

            if (Properties.Cap <= 0)
            {
                throw new CalculationException("The weight cap value must be > 0");
            }
            
            // An empty range yields an empty series anchored at the calendar start rather than at
            // startIndex.
            if (startIndex == endIndex)
            {
                IndexSeries = new Series("Aggregate", null, new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex), calendar, MetaAttributes);
                return;
            }
            
            ObservationValue[] calculatedObservations = new ObservationValue[endIndex - startIndex];
            
            // The cap becomes the fraction that GetCappedWeights compares each normalized weight
            // against.
            double cap = Properties.Cap / 100;
            
            // One slot per active series, reused and overwritten at every position.
            ObservationValue[] weights = new ObservationValue[ActiveSeries.Count];
            int calculationCount = 0;
            for (int i = startIndex; i < endIndex; ++i)
            {
                if (coordinator.CancellationPending)
                {
                    // Returning here leaves IndexSeries as it was before this call.
                    return;
                }
                
                // Passing i twice means a series counts only where both its close and its weight
                // are present at i. If the cap times that count is below 1, for example 0.25 with
                // three series, every weight comes back missing and the position becomes missing.
                GetCappedWeights(weights, ActiveSeries, i, i, cap);
                
                bool valuesValid = false;
                // Starts at zero so the sum can build up, while valuesValid tells a real zero
                // apart from a position with no contributions.
                ObservationValue dayValue = new ObservationValue(0);
                for (int j = 0; j < ActiveSeries.Count; ++j)
                {
                    ObservationValue weight = weights[j];
                    if (weight.IsMissing || IsZero(weight.Value))
                    {
                        continue;
                    }

                    // A product marked missing is skipped so it never enters the sum.
                    ObservationValue observation = weight * ActiveSeries[j].First.Observations[i];
                    if (observation.IsMissing)
                    {
                        continue;
                    }

                    dayValue += observation;
                    valuesValid = true;
                }
                
                // calculationCount always equals i - startIndex, so each slot lines up with a
                // series that starts at startIndex.
                calculatedObservations[calculationCount] = valuesValid ? dayValue : ObservationValue.Missing;
                ++calculationCount;
            }

            IndexSeries = new Series("Aggregate", null, new ObservationValueCollection(calculatedObservations, startIndex), calendar, MetaAttributes);
        }

        /// <summary>
        /// Gets the analysis legend description
        /// </summary>
        public override string AnalysisLegendDescription => "aggregate series weights";
    }
}

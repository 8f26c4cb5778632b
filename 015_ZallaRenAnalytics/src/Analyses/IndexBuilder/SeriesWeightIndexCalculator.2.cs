using System;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
    /// <summary>
    /// Represents an index calculator that balances using series weights
    /// </summary>
    public class SeriesWeightIndexCalculator : IndexWithSeriesWeightCalculator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesWeightIndexCalculator"/> type
        /// </summary>
        /// <param name="properties">The index builder analysis properties</param>
        public SeriesWeightIndexCalculator(IndexBuilderProperties properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Gets the analysis legend description
        /// </summary>
        public override string AnalysisLegendDescription => "index series weights";

        /// <summary>
        /// Calculates the index between start and end
        /// </summary>
        /// <param name="calendar">The calendar the index should be calculated in</param>
        /// <param name="startIndex">The start index to use for the calculations</param>
        /// <param name="endIndex">The end index to use for the calculations</param>
        /// <param name="coordinator">The coordinator</param>
        public override void Calculate(SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator)
        {
            if (endIndex < startIndex)
            {
                throw new ArgumentOutOfRangeException(nameof(endIndex), endIndex, "The end index must not be before the start index");
            }

            if (!ActiveSeries.Any())
            {
                throw new CalculationException("All series have weight 0");
            }
            
            // Rebalancing cannot be done at a frequency whose numeric value exceeds the data
            // calendar's. In that case the calendar frequency is used instead.
            SeriesCalendarFrequency rebalanceFrequency = (int)Properties.RebalancingFrequency > (int)calendar.Frequency
                ? calendar.Frequency
                : Properties.RebalancingFrequency;

            if (ActiveSeries.Any(x => x.Second == null))
            {
                throw new CalculationException("One or more weight series are not specified");
            }

            if (Properties.Cap <= 0)
            {
                throw new CalculationException("The weight cap value must be > 0");
            }

            // An empty range gives an empty series anchored at the calendar start.
            if (startIndex == endIndex)
            {
                IndexSeries = new Series("Index", null, new ObservationValueCollection(Array.Empty<ObservationValue>(), calendar.StartIndex), calendar, MetaAttributes);
                return;
            }

            // Cap is a percentage, converted to a fraction.
            double cap = Properties.Cap / 100;
            SeriesCalendar rebalanceCalendar = CreateRebalanceCalendar(calendar, rebalanceFrequency);
            
            // Get the index of the calendar at the start time
            int calendarIndex = calendar.GetIndexInOtherCalendar(rebalanceCalendar, startIndex + 1);
            
            int posCount = endIndex - startIndex;
            ObservationValue[] activeObservations = new ObservationValue[posCount];
            
            // First item will simply be the start value as no calculations can be done
            ObservationValue indexValue = new ObservationValue(Properties.StartValue);
            activeObservations[0] = indexValue;
            
            // Store the weights of each active series
            ObservationValue[] weights = new ObservationValue[ActiveSeries.Count];
            // Initial weights use the weight at startIndex. They require closes at both startIndex
            // and the next step, the first step that is priced.
            GetCappedWeights(weights, ActiveSeries, startIndex, startIndex + 1, cap);
            
            // Get the starting close price for each close series
            ObservationValue[] basePrices = new ObservationValue[ActiveSeries.Count];
            for (int i = 0; i < ActiveSeries.Count; ++i)
            {
                // Base prices are the closes at the last rebalance point. Each step's return is
                // measured from them.
                basePrices[i] = ActiveSeries[i].First.Observations[startIndex];
            }

            ObservationValue[] closePrices = new ObservationValue[ActiveSeries.Count];
            for (int i = 1, j = startIndex + 1; i < posCount; ++i, ++j)
            {
                if (coordinator.CancellationPending)
                {
                    return;
                }

                // Simply the close prices will divided by the base close price
                for (int k = 0; k < ActiveSeries.Count; ++k)
                {
                    Pair<Series, Series?> items = ActiveSeries[k];
                    ObservationValueCollection closeObservations = items.First.Observations;
                    // This is the price relative since the last rebalance. For example, a close of
                    // 110 against a base of 100 gives 1.1.
                    closePrices[k] = closeObservations[j] / basePrices[k];
                }
                
                ObservationValue indexOffset = new ObservationValue(0);
                for (int k = 0; k < ActiveSeries.Count; ++k)
                {
                    // Pairs that are missing on either side are skipped. A constituent without a
                    // weight or a price therefore adds nothing to the index.
                    ObservationValue offset = closePrices[k] * weights[k];
                    if(offset.IsMissing)
                    {
                        continue;
                    }
                    indexOffset += offset;
                }

                // The index is chained from the last rebalance. For example, from 100 with weights
                // 0.5 and 0.5 and relatives 1.1 and 1.0, the result is 100 × (0.55 + 0.5) = 105.
                ObservationValue newIndexValue = indexValue * indexOffset;
                
                activeObservations[i] = newIndexValue;

                // Get the new index of the calendar of the current time
                int newCalendarIndex = calendar.GetIndexInOtherCalendar(rebalanceCalendar, j + 1);
                bool rebalanceIntoNextObservation = false;
                
                // If the index has changed since last iteration then the calendar has changed
                // if so it is time to re-calculate weights, because of the new data throughout the calender
                if (calendarIndex != newCalendarIndex)
                {
                    rebalanceIntoNextObservation = true;
                    calendarIndex = newCalendarIndex;
                }
                else
                {
                    // If the calendar does not have a new index, check if any of the values transition into missing values in the next run
                    // if so, we re-apply the weights to ensure that the index runs on the same stocks as before as much as possible
                    for (int k = 0; k < ActiveSeries.Count; ++k)
                    {
                        if (weights[k].IsMissing)
                        {
                            continue;
                        }

                        if (ActiveSeries[k].First.Observations[j + 1].IsMissing)
                        {
                            rebalanceIntoNextObservation = true;
                            break;
                        }
                    }
                }

                // On rebalance the current value becomes the new chain base and the prices at j
                // become the new bases. This keeps the index continuous across the weight change.
                if (rebalanceIntoNextObservation)
                {
                    // Update the index value with the calculated one
                    indexValue = newIndexValue;

                    for (int k = 0; k < ActiveSeries.Count; ++k)
                    {
                        basePrices[k] = ActiveSeries[k].First.Observations[j];
                    }
                    
                    // New weights use the state at j, and only constituents that still have a
                    // close at j + 1 are included.
                    GetCappedWeights(weights, ActiveSeries, j, j + 1, cap);
                }
            }
            
            IndexSeries = new Series("Index", null, new ObservationValueCollection(activeObservations, startIndex), calendar, MetaAttributes);
        }

        /// <summary>
        /// Creates a rebalance calendar that has the specified frequency
        /// </summary>
        /// <param name="calendar">The calendar to base the rebalance calendar on</param>
        /// <param name="rebalancingFrequency">The rebalancing frequency</param>
        /// <returns>The created calendar</returns>
        private static SeriesCalendar CreateRebalanceCalendar(SeriesCalendar calendar, SeriesCalendarFrequency rebalancingFrequency)
        {
            // Reuse the data calendar when the frequencies match, so period indices map
            // one-to-one.
            if (calendar.Frequency == rebalancingFrequency)
            {
                return calendar;
            }

            return new SeriesCalendar(rebalancingFrequency, calendar.DayMask, SeriesCalendarMergeMode.Intersection, calendar.Yield());
        }
    }
}

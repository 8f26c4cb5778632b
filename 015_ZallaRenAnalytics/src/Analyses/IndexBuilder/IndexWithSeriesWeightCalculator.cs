/*
 * Shared logic for calculators that weight each component by a companion weight series. Initialize
 * pairs every included series with the weight series at the same position. CalculateRange then
 * intersects or unions the date coverage of those pairs. GetCappedWeights turns the raw weight
 * observations at a date into normalized fractions, each no larger than the cap. Subclasses read
 * the pairs through ActiveSeries, which throws until Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public abstract class IndexWithSeriesWeightCalculator : IndexCalculator {
        /// <summary>
        /// Holds the component series as First and the weight series as Second; it stays null until
        /// Initialize runs.
        /// </summary>
        private IList<Pair<Series, Series>> m_activeSeries;

        protected IndexWithSeriesWeightCalculator( IndexBuilderProperties properties ) : base( properties ) {
        }

        public override bool UsesWeightSeries => true;

        public override void Initialize(
            IReadOnlyList<IndexBuilderComponent> includedSeries,
            IReadOnlyList<IndexBuilderComponent> weightSeries,
            IReadOnlyList<Pair<int, List<double>>> customWeights,
            MetaAttributeCollection metaAttributes ) {
            base.Initialize( includedSeries, weightSeries, customWeights, metaAttributes );
            // Pairs are formed by position, so includedSeries and weightSeries must list matching
            // components in the same order.
            m_activeSeries = includedSeries.ZipSafe(
                    weightSeries,
                    ( firstItem, secondItem ) =>
                        Pair.Create( firstItem.Series, secondItem.Series ) )
                .ToList();
        }

        /// <summary>
        /// With startShortest the result starts at the latest start, so every pair has data;
        /// otherwise it starts at the earliest. endShortest likewise picks the earliest end,
        /// otherwise the latest. Ends are exclusive (StartIndex + Count). Example: pairs covering
        /// [3,10) and [5,8) give (5,8) when both flags are set and (3,10) when neither is.
        /// </summary>
        public override Pair<int, int> CalculateRange( SeriesCalendar calendar, bool startShortest, bool endShortest ) {
            if( !IsInitialized )
                throw new InvalidOperationException( "Index calculator is not initialized" );
            // With no pairs, the result is an empty range at the calendar start.
            if( !m_activeSeries.Any() )
                return Pair.Create( calendar.StartIndex, calendar.StartIndex );
            int actualStart = startShortest ? int.MinValue : int.MaxValue;
            int actualEnd = endShortest ? int.MaxValue : int.MinValue;
            foreach( Pair<Series, Series> pair in m_activeSeries ) {
                int seriesStartIndex = pair.First.Observations.StartIndex;
                // if the signal weight series does not start until later, use that date
                if( pair.Second != null )
                    if( pair.Second.Observations.StartIndex > seriesStartIndex )
                        seriesStartIndex = pair.Second.Observations.StartIndex;
                if( startShortest ) {
                    if( seriesStartIndex > actualStart )
                        actualStart = seriesStartIndex;
                } else {
                    if( seriesStartIndex < actualStart )
                        actualStart = seriesStartIndex;
                }

                int seriesEndIndex = pair.First.Observations.StartIndex + pair.First.Observations.Count;
                // if at least one weight series ends earlier, use that date
                if( pair.Second != null ) {
                    int endIndex = pair.Second.Observations.StartIndex + pair.Second.Observations.Count;
                    if( endIndex < seriesEndIndex )
                        seriesEndIndex = endIndex;
                }

                if( endShortest ) {
                    if( seriesEndIndex < actualEnd )
                        actualEnd = seriesEndIndex;
                } else {
                    if( seriesEndIndex > actualEnd )
                        actualEnd = seriesEndIndex;
                }
            }

            return Pair.Create( actualStart, actualEnd );
        }

        protected IList<Pair<Series, Series>> ActiveSeries {
            get {
                if( !IsInitialized )
                    throw new InvalidOperationException( "Index calculator is not initialized" );
                return m_activeSeries;
            }
        }

        /// <summary>
        /// Fills weights[i] with each pair's share of the total weight, read at position1. A pair
        /// counts only if its weight and its component values at both positions are present. Shares
        /// above weightCap are clipped, and the excess is spread over the uncapped shares until
        /// none overflows. If the cap cannot be met or the weights sum to zero, every entry becomes
        /// missing. Each pair needs a non-null Second.
        /// </summary>
        protected static void GetCappedWeights(
            ObservationValue[] weights,
            IList<Pair<Series, Series>> activeSeries,
            int position1,
            int position2,
            double weightCap ) {
            double sumOfWeights = 0;
            int countOfWeights = 0;
            for( int i = 0; i < activeSeries.Count; i++ ) {
                Pair<Series, Series> pair = activeSeries[i];
                ObservationValueCollection observations = pair.First.Observations;
                ObservationValue weightObservation = pair.Second.Observations[position1];
                if( !weightObservation.IsMissing &&
                    !observations[position1].IsMissing &&
                    !observations[position2].IsMissing ) {
                    weights[i] = weightObservation;
                    countOfWeights++;
                    sumOfWeights += weightObservation.Value;
                } else {
                    weights[i] = ObservationValue.Missing;
                }
            }

            // Edge cases
            if( weightCap * countOfWeights < 1.0 ) {
                SetAllWeightsToMissing( weights );
                return;
            }

            if( IsZero( sumOfWeights ) ) {
                SetAllWeightsToMissing( weights );
                return;
            }

            double extra = 0.0;
            double totalBelow = 0.0;

            var sow = new ObservationValue( sumOfWeights );

            // The first pass normalizes by the sum and clips. extra collects the clipped excess,
            // and totalBelow sums the shares still strictly under the cap, since only those can
            // absorb the excess.
            for( int i = 0; i < activeSeries.Count; i++ ) {
                ObservationValue weight = weights[i];
                if( !weight.IsMissing ) {
                    ObservationValue relativeWeight = weight / sow;
                    if( relativeWeight.Value > weightCap ) {
                        extra += relativeWeight.Value - weightCap;
                        weights[i] = new ObservationValue( weightCap, relativeWeight.Properties );
                    } else {
                        weights[i] = relativeWeight;
                        if( relativeWeight.Value < weightCap )
                            totalBelow += relativeWeight.Value;
                    }
                }
            }

            // Each round scales every under-cap share by extra / totalBelow + 1, which hands out
            // exactly the excess; shares pushed past the cap are clipped again and feed the next
            // round. Example with cap 0.5: raw weights 6, 3, 1 normalize to 0.6, 0.3, 0.1. The 0.6
            // clips to 0.5, leaving extra 0.1 and totalBelow 0.4, so the factor is 1.25. The
            // others become 0.375 and 0.125, and the shares sum to 1.
            while( extra > 0.0 ) {
                // If every share already sits at the cap, the excess has nowhere to go, so the
                // whole weighting is dropped.
                if( IsZero( totalBelow ) ) {
                    SetAllWeightsToMissing( weights );
                    return;
                }

                double extraFactor = extra / totalBelow + 1.0;
                extra = 0.0;
                totalBelow = 0.0;
                for( int i = 0; i < activeSeries.Count; i++ ) {
                    ObservationValue weight = weights[i];
                    if( !weight.IsMissing )
                        if( weight.Value < weightCap ) {
                            double test = weight.Value * extraFactor;
                            if( test > weightCap ) {
                                extra += test - weightCap;
                                weights[i] = new ObservationValue( weightCap, weight.Properties );
                            } else {
                                weights[i] = new ObservationValue( test, weight.Properties );
                                if( test < weightCap )
                                    totalBelow += test;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Clears the whole array, not just the first activeSeries.Count entries.
        /// </summary>
        protected static void SetAllWeightsToMissing( ObservationValue[] weights ) {
            for( int i = 0; i < weights.Length; i++ ) {
                weights[i] = ObservationValue.Missing;
            }
        }
    }
}

/*
 * Builds an "Index" series that starts at Properties.StartValue and grows by the weighted return
 * of the components, with weights held fixed between rebalances. Returns are measured against the
 * component values saved at the last rebalance, and the level saved then is multiplied by the
 * weighted cumulative return, so each period behaves as buy-and-hold. A rebalance happens when the
 * next position falls in a new period of the rebalance calendar or when a weighted component is
 * missing there. Each rebalance recomputes capped weights through GetCappedWeights.
 */
using System;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public class SeriesWeightIndexCalculator : IndexWithSeriesWeightCalculator {
        public SeriesWeightIndexCalculator( IndexBuilderProperties properties ) : base( properties ) {
        }

        public override string AnalysisLegendDescription => "index series weights";

        public override void Calculate(
            SeriesCalendar calendar,
            int startIndex,
            int endIndex,
            ICalculationCoordinator coordinator ) {
            if( endIndex < startIndex )
                throw new ArgumentOutOfRangeException(
                    nameof(endIndex),
                    endIndex,
                    "The end index must not be before the start index" );

            if( !this.ActiveSeries.Any() )
                throw new CalculationException( "All series have weight 0" );

            // The rebalancing frequency is clamped to the calendar's frequency whenever the
            // configured value compares greater in the enum ordering.
            SeriesCalendarFrequency rebalanceFrequency = Properties.RebalancingFrequency > calendar.Frequency
                                                             ? calendar.Frequency
                                                             : Properties.RebalancingFrequency;

            if( ActiveSeries.Any( x => x.Second == null ) )
                throw new CalculationException( "One or more weight series are not specified" );


            if( Properties.Cap <= 0.0 )
                throw new CalculationException( "The weight cap value must be > 0" );

            if( startIndex == endIndex ) {
                IndexSeries = new Series(
                    "Index",
                    null,
                    new ObservationValueCollection( Array.Empty<ObservationValue>(), calendar.StartIndex ),
                    calendar,
                    MetaAttributes );
                return;
            }

            double cap = Properties.Cap / 100.0;

            SeriesCalendar rebalanceCalendar = CreateRebalanceCalendar( calendar, rebalanceFrequency );
            // Holds the rebalance-calendar period of the first computed position, startIndex + 1.
            int currentRebalanceIndex = calendar.GetIndexInOtherCalendar( rebalanceCalendar, startIndex + 1 );


            // We need only an array with (end - start) elements, because
            // the 0th index in a calendar/series is a "sentinel" - only used
            // for pointing at a certain temporal date
            int elementCount = endIndex - startIndex;
            var outputObservations = new ObservationValue[elementCount];
            // Position startIndex holds the starting level. The initial weights are read at
            // startIndex and need component values at both startIndex and startIndex + 1.
            ObservationValue currentLevel = new(Properties.StartValue);
            outputObservations[0] = currentLevel;

            var relativeWeights = new ObservationValue[ActiveSeries.Count];
            GetCappedWeights( relativeWeights, ActiveSeries, startIndex, startIndex + 1, cap );

            var lastValues = new ObservationValue[ActiveSeries.Count];
            for( int i = 0; i < ActiveSeries.Count; i++ ) {
                lastValues[i] = ActiveSeries[i].First.Observations[startIndex];
            }

            var currentReturns = new ObservationValue[ActiveSeries.Count];

            for( int currentOutputIndex = 1, currentCalendarPosition = startIndex + 1;
                 currentOutputIndex < elementCount;
                 currentOutputIndex++, currentCalendarPosition++ ) {
                if( coordinator.CancellationPending )
                    return;

                // Each return is relative to the value saved at the last rebalance, not to the
                // previous position.
                for( int j = 0; j < ActiveSeries.Count; j++ ) {
                    Pair<Series, Series> pair = ActiveSeries[j];
                    ObservationValueCollection observations = pair.First.Observations;
                    ObservationValue currentValue = observations[currentCalendarPosition];
                    currentReturns[j] = currentValue / lastValues[j];
                }

                // Missing products add nothing to the sum. Example: level 100, weights 0.5 each, A
                // rising from 10 to 11 and B flat at 20 give 0.55 + 0.5 = 1.05, so the new level
                // is 105.
                var periodReturn = new ObservationValue( 0.0 );
                for( int j = 0; j < ActiveSeries.Count; j++ ) {
                    ObservationValue returnObservation = currentReturns[j] * relativeWeights[j];
                    if( !returnObservation.IsMissing )
                        periodReturn += returnObservation;
                }

                ObservationValue newLevel = currentLevel * periodReturn;

                outputObservations[currentOutputIndex] = newLevel;

                // Looks one position ahead. A change of rebalance period there, or a currently
                // weighted component that is missing there, forces a rebalance at the current
                // position.
                int nextRebalanceIndex = calendar.GetIndexInOtherCalendar( rebalanceCalendar, currentCalendarPosition + 1 );

                bool mustRebalance = false;
                if( currentRebalanceIndex != nextRebalanceIndex ) {
                    mustRebalance = true;
                    currentRebalanceIndex = nextRebalanceIndex;
                } else {
                    for( int weightIndex = 0; weightIndex < ActiveSeries.Count; weightIndex++ ) {
                        if( !relativeWeights[weightIndex].IsMissing )
                            if( ActiveSeries[weightIndex].First.Observations[currentCalendarPosition + 1].IsMissing ) {
                                mustRebalance = true;
                                break;
                            }
                    }
                }

                if( mustRebalance ) {
                    // compute new weights
                    currentLevel = newLevel;
                    for( int j = 0; j < ActiveSeries.Count; j++ ) {
                        lastValues[j] = ActiveSeries[j].First.Observations[currentCalendarPosition];
                    }

                    // The new weights are read at the current position and require component
                    // values both now and at the next position, which the following step reads.
                    GetCappedWeights(
                        relativeWeights,
                        ActiveSeries,
                        currentCalendarPosition,
                        currentCalendarPosition + 1,
                        cap );
                }
            }

            // The output is anchored at startIndex and has endIndex - startIndex entries.
            IndexSeries = new Series(
                "Index",
                null,
                new ObservationValueCollection( outputObservations, startIndex ),
                calendar,
                MetaAttributes );
        }

        /// <summary>
        /// Returns the input calendar when the frequencies match. Otherwise it builds a calendar at
        /// the rebalance frequency from that calendar, keeping its day mask and using the
        /// AvailableInAll merge mode.
        /// </summary>
        private static SeriesCalendar CreateRebalanceCalendar(
            SeriesCalendar calendar,
            SeriesCalendarFrequency rebalancingFrequency ) {
            if( calendar.Frequency == rebalancingFrequency )
                return calendar;
            return new SeriesCalendar(
                rebalancingFrequency,
                calendar.DayMask,
                SeriesCalendarMergeMode.AvailableInAll,
                calendar.Yield() );
        }
    }
}

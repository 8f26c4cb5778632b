/*
 * Builds an "Aggregate" series in which each date's value is the sum of the component values at
 * that date, each multiplied by its capped, normalized weight. Weights are recomputed from the
 * weight series at every position, so no rebalancing state is carried from one date to the next.
 */
using System;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public class SeriesWeightAggregateCalculator : IndexWithSeriesWeightCalculator {
        public SeriesWeightAggregateCalculator( IndexBuilderProperties properties ) : base( properties ) {
        }

        public override void Calculate(
            SeriesCalendar calendar, int startIndex, int endIndex, ICalculationCoordinator coordinator ) {
            if( !IsInitialized )
                throw new InvalidOperationException( "Index calculator is not initialized" );
            // Inputs are checked in this order: range direction, at least one pair, a weight
            // series for every pair, and a positive cap.
            if( endIndex < startIndex )
                throw new ArgumentOutOfRangeException(
                    nameof(endIndex),
                    endIndex,
                    "The end index must not be before the start index" );
            if( !this.ActiveSeries.Any() )
                throw new CalculationException( "All series have weight 0" );

            if( ActiveSeries.Any( x => x.Second == null ) )
                throw new CalculationException( "One or more weight series are not specified" );


            if( Properties.Cap <= 0.0 )
                throw new CalculationException( "The weight cap value must be > 0" );
            // An empty range yields an empty series anchored at the calendar start rather than at
            // startIndex.
            if( startIndex == endIndex ) {
                IndexSeries = new Series(
                    "Aggregate",
                    null,
                    new ObservationValueCollection( Array.Empty<ObservationValue>(), calendar.StartIndex ),
                    calendar,
                    MetaAttributes );
                return;
            }

            var outputObservations = new ObservationValue[endIndex - startIndex];

            // The cap is given as a percentage: 25 becomes 0.25, so no component may take more
            // than a quarter of the weight.
            double cap = Properties.Cap / 100.0;

            var relativeWeights = new ObservationValue[ActiveSeries.Count];

            int outputIndex = 0;
            for( int currentCalendarPosition = startIndex; currentCalendarPosition < endIndex; currentCalendarPosition++ ) {
                // On cancellation the method returns without assigning IndexSeries, which keeps
                // its previous value.
                if( coordinator.CancellationPending )
                    return;

                // Both positions are the current one, so a pair counts only when its weight and
                // its value both exist at this date.
                GetCappedWeights(
                    relativeWeights,
                    ActiveSeries,
                    currentCalendarPosition,
                    currentCalendarPosition,
                    cap );

                bool foundObservation = false;
                var outputObservationValue = new ObservationValue( 0d );

                for( int weightIndex = 0; weightIndex < ActiveSeries.Count; weightIndex++ ) {
                    ObservationValue weightObservation = relativeWeights[weightIndex];
                    if( !weightObservation.IsMissing ) {
                        // Zero-weight components are skipped, so on their own they never mark the
                        // date as found.
                        if( IsZero( weightObservation.Value ) )
                            continue;
                        ObservationValue product =
                            weightObservation * ActiveSeries[weightIndex].First.Observations[currentCalendarPosition];
                        if( !product.IsMissing ) {
                            outputObservationValue += product;
                            foundObservation = true;
                        }
                    }
                }

                // A date with no contributing component is missing rather than zero, for example
                // when every weight is missing because the cap could not be met.
                outputObservations[outputIndex] =
                    foundObservation
                    ? outputObservationValue
                    : ObservationValue.Missing;
                outputIndex++;
            }

            IndexSeries = new Series(
                "Aggregate",
                null,
                new ObservationValueCollection( outputObservations, startIndex ),
                calendar,
                MetaAttributes );
        }

        public override string AnalysisLegendDescription => "aggregate series weights";
    }
}

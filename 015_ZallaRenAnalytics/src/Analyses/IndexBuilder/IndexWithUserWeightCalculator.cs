/*
 * Base for calculators whose weights come from custom weight entries supplied by the user rather
 * than from weight series. Initialize copies the included components and custom weights into lists
 * for subclasses. CalculateRange derives the usable index range from the component series alone,
 * starting no earlier than the first custom weight entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.IndexBuilder {
    public abstract class IndexWithUserWeightCalculator : IndexCalculator {
        protected IndexWithUserWeightCalculator( IndexBuilderProperties properties ) : base( properties ) {
        }

        public override void Initialize(
            IReadOnlyList<IndexBuilderComponent> includedSeries,
            IReadOnlyList<IndexBuilderComponent> weightSeries,
            IReadOnlyList<Pair<int, List<double>>> customWeights,
            MetaAttributeCollection metaAttributes ) {
            base.Initialize( includedSeries, weightSeries, customWeights, metaAttributes );
            ActiveSeries = includedSeries.ToList();
            CustomWeights = customWeights.ToList();
        }

        public override bool UsesWeightSeries => false;


        public override Pair<int, int> CalculateRange( SeriesCalendar calendar, bool startShortest, bool endShortest ) {
            if( !IsInitialized )
                throw new InvalidOperationException( "Index calculator is not initialized" );
            // If there are no components or no custom weights, the result is an empty range at the
            // calendar start. This also keeps CustomWeights.First() below from running on an empty
            // list.
            if( ActiveSeries.Count == 0 )
                return Pair.Create( calendar.StartIndex, calendar.StartIndex );
            if( CustomWeights.Count == 0 )
                return Pair.Create( calendar.StartIndex, calendar.StartIndex );
            // Start and end are chosen as in the series-weight version but without weight-series
            // trimming: startShortest takes the latest start, and endShortest takes the earliest
            // exclusive end.
            int actualStart = startShortest ? int.MinValue : int.MaxValue;
            int actualEnd = endShortest ? int.MaxValue : int.MinValue;
            foreach( ObservationValueCollection observationValues in ActiveSeries.Select( x =>
                         x.Series.Observations ) ) {
                if( startShortest ) {
                    if( observationValues.StartIndex > actualStart )
                        actualStart = observationValues.StartIndex;
                } else {
                    if( observationValues.StartIndex < actualStart )
                        actualStart = observationValues.StartIndex;
                }

                int seriesEndIndex = observationValues.StartIndex + observationValues.Count;
                if( endShortest ) {
                    if( seriesEndIndex < actualEnd )
                        actualEnd = seriesEndIndex;
                } else {
                    if( seriesEndIndex > actualEnd )
                        actualEnd = seriesEndIndex;
                }
            }

            // The first entry's integer is compared as an index. If it is later than the computed
            // start, the range begins there; for example, components starting at 4 with a first
            // entry at 6 give a start of 6.
            int startIndex = CustomWeights.First().First;
            if( startIndex > actualStart )
                actualStart = startIndex;

            return Pair.Create( actualStart, actualEnd );
        }

        protected List<IndexBuilderComponent> ActiveSeries { get; private set; }

        protected List<Pair<int, List<double>>> CustomWeights { get; private set; }
    }
}

/*
 * Builds one observation series per requested zero-coupon instrument across every calendar index.
 * For each index it picks the latest epoch that has already started and builds that epoch's
 * segments in order. It joins them into a ZeroCouponCurve and reads each instrument's rate at its
 * actual/actual year fraction. Each output array is then trimmed of leading and trailing missing
 * values and exposed as an ObservationValueCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    public sealed class ZeroCouponSeriesGenerator
    {
        /// <summary>
        /// Caps parallel work at the machine's processor count.
        /// </summary>
        private static readonly ParallelOptions ProcessorCountParallelism = new() { MaxDegreeOfParallelism = Environment.ProcessorCount };

        private readonly List<ObservationValueCollection> m_observationCollections;

        public ZeroCouponSeriesGenerator(IEnumerable<ZeroCouponEpoch> epochs, IList<ZeroCouponInstrument> zeroCurvesToGenerate, SeriesCalendar calendar)
        {
            {
                int curveCount = zeroCurvesToGenerate.Count;
                List<ObservationValue[]> observationValueArrays = GenerateOutputVectors(curveCount, calendar);

                // sort the epochs by their start index
                var orderedEpoches = epochs.Select(x => Tuple.Create(x.Start.GetCalendarIndex(calendar), x)).OrderBy(x => x.Item1).ToList();

                // now calculate into the output arrays
                int cnt = calendar.Count;
                // Array slot i holds calendar index i plus startIndex.
                int startIndex = calendar.StartIndex;
                // Each iteration writes only slot i of every output array and builds its own
                // segments and curve, so iterations share no mutable data. The epoch for an index
                // is the last one, in start order, whose start is at or before it.
                Parallel.For(0, cnt, ProcessorCountParallelism, delegate (int i)
                {
                    int index = i + startIndex;

                    // find the epoch that is active for this index
                    Tuple<int, ZeroCouponEpoch> epoch = orderedEpoches.LastOrDefault(x => x.Item1 <= index);
                    // Indexes before the first epoch get Missing in every output.
                    if (epoch == null)
                    {
                        for (int o = 0; o < curveCount; o++)
                            observationValueArrays[o][i] = ObservationValue.Missing;
                        return;
                    }

                    // create the segments
                    CurveSegment previousSegment = null;
                    List<CurveSegment> segments = new List<CurveSegment>(epoch.Item2.SegmentGenerators.Count);
                    foreach (ICurveSegmentGenerator generator in epoch.Item2.SegmentGenerators)
                    {
                        // Segments are created in generator order, and each receives the one
                        // created just before it.
                        previousSegment = generator.CreateCurveSegment(index, calendar, previousSegment);
                        segments.Add(previousSegment);
                    }

                    // create the curve object
                    ZeroCouponCurve curve = new ZeroCouponCurve(segments);
                    // A curve with fewer than two usable points makes every output Missing for
                    // this index.
                    if (!curve.AnyValues)
                    {
                        for (int o = 0; o < curveCount; o++)
                            observationValueArrays[o][i] = ObservationValue.Missing;
                        return;
                    }

                    // extract the requested values
                    DateTime today = calendar.GetTimeFromIndex(index);
                    for (int o = 0; o < curveCount; o++)
                    {
                        ZeroCouponInstrument instrument = zeroCurvesToGenerate[o];
                        // The instrument's maturity and trade-day offset give start and end dates
                        // for this day. Their actual/actual year fraction is the maturity looked
                        // up on the curve.
                        instrument.Maturity.CalculateDates(index, today, instrument.TradeDayOffset, calendar, out DateTime startDate, out DateTime endDate);
                        double yearsForwardDate = startDate.YearsActualActual(endDate);
                        ObservationValue value = curve.Rate(yearsForwardDate);
                        observationValueArrays[o][i] = value;
                    }
                });

                // compact the output observation collection ranges
                m_observationCollections = new List<ObservationValueCollection>(curveCount);
                for (int o = 0; o < curveCount; o++)
                {
                    ObservationValue[] observationValues = observationValueArrays[o];
                    // Each series keeps only the span from its first to its last non-missing
                    // value, shifted back to calendar indices.
                    var validRange = FindValidRange(observationValues);

                    m_observationCollections.Add(
                        new ObservationValueCollection(observationValues, startIndex)
                        .SubRange(validRange.Item1 + startIndex, validRange.Item2 - validRange.Item1 + 1)
                    );
                }
            }
        }

        /// <summary>
        /// One collection per instrument, in the order the instruments were given.
        /// </summary>
        public IList<ObservationValueCollection> ObservationCollections => m_observationCollections;

        /// <summary>
        /// Allocates one array of calendar.Count slots per requested curve, indexed by offset from
        /// the calendar start.
        /// </summary>
        private static List<ObservationValue[]> GenerateOutputVectors(int curveCount, SeriesCalendar calendar)
        {
            var observationValueArrays = new List<ObservationValue[]>(curveCount);
            for (int o = 0; o < curveCount; o++)
            {
                var observationValues = new ObservationValue[calendar.Count];
                observationValueArrays.Add(observationValues);
            }

            return observationValueArrays;
        }

        /// <summary>
        /// Returns the first and last non-missing positions, e.g. [M, 1, 2, M] gives (1, 2).
        /// All-missing input gives (0, 0), which still leaves one Missing value.
        /// </summary>
        private static Tuple<int, int> FindValidRange(ObservationValue[] values)
        {
            int start = 0;
            for (; start < values.Length; start++)
                if (!values[start].IsMissing)
                    break;
            if (start == values.Length)
                return Tuple.Create(0, 0);
            int end = values.Length - 1;
            // The loop stops at zero; a non-missing start was already found, so end never falls
            // below start.
            for (; end > 0; end--)
                if (!values[end].IsMissing)
                    break;
            return Tuple.Create(start, end);
        }
    }
}

#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Creates <see cref="FraImmCurveSegment" /> instances for a given set of instruments and times
    /// </summary>
    /// <seealso cref="FraImmCurveSegment" />
    public sealed class FraImmCurveSegmentGenerator : ICurveSegmentGenerator
    {
        readonly IList<FraImmInstrument> m_instruments;
        readonly bool m_preferBeforePrevious;

        /// <summary>
        ///     Creates a new FraImmCurveSegmentGenerator
        /// </summary>
        /// <param name="instruments">The instruments to use when generating segments</param>
        /// <param name="preferBeforePrevious">True to prefer the rate before a previous rate, false if not</param>
        /// <exception cref="ArgumentOutOfRangeException">There are no instruments in <paramref name="instruments" /></exception>
        /// <exception cref="ArgumentException">Two instruments in <paramref name="instruments" /> share a position</exception>
        public FraImmCurveSegmentGenerator(IEnumerable<FraImmInstrument> instruments, bool preferBeforePrevious)
        {
            // Sorting by position here is what lets the segment constructor require consecutive
            // positions in the list order.
            m_instruments = instruments.OrderBy(x => x.Position).ToList();
            m_preferBeforePrevious = preferBeforePrevious;
            var count = m_instruments.Count;
            if (count <= 0)
                throw new ArgumentOutOfRangeException(nameof(instruments),
                    "One or more instruments must be specified");
            if (count <= 1)
                return;
            var lastPosition = m_instruments[0].Position;
            var position = 0;
            // After sorting, duplicates are adjacent, so comparing each entry with its predecessor
            // finds all of them.
            while (++position < count)
            {
                var postion = m_instruments[position].Position;
                if (postion == lastPosition)
                    throw new ArgumentException(string
                        .Format(CultureInfo.CurrentCulture, "There was a duplicate position of {0}",
                            m_instruments[position].Position), nameof(instruments));
                lastPosition = postion;
            }
        }

        /// <summary>
        ///     Creates a curve segment for the instruments of this segment generator for a given time, optionally observing a previous curve segment for hybrid
        ///     curves.
        /// </summary>
        /// <param name="index">The index of the time/time series to create the curve segment for</param>
        /// <param name="calendar">The observation times of the date source</param>
        /// <param name="previousSegment">The previous curve segment or <c>null</c> if there is no previous segment</param>
        /// <returns>The created curve segment</returns>
        public CurveSegment CreateCurveSegment(int index, SeriesCalendar calendar, CurveSegment previousSegment)
        {
            return new FraImmCurveSegment(m_instruments, index, m_preferBeforePrevious, calendar, previousSegment);
        }
    }
}

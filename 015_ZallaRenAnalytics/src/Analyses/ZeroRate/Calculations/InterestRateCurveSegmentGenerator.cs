#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Analytics.Analyses.YieldCurve;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Creates <see cref="InterestRateCurveSegment" /> instances for a given set of instruments and times
    /// </summary>
    /// <seealso cref="InterestRateCurveSegment" />
    public sealed class InterestRateCurveSegmentGenerator : ICurveSegmentGenerator
    {
        readonly IList<InterestRateInstrument> m_instruments;
        readonly bool m_preferBeforePrevious;

        /// <summary>
        ///     Creates a new InterestRateCurveSegmentGenerator
        /// </summary>
        /// <param name="instruments">The instruments to use when generating segments</param>
        /// <param name="preferBeforePrevious">True to prefer the rate before a previous rate, false if not</param>
        /// <exception cref="ArgumentOutOfRangeException">There are no instruments in <paramref name="instruments" /></exception>
        /// <exception cref="ArgumentException">Two instruments in <paramref name="instruments" /> share a maturity length</exception>
        public InterestRateCurveSegmentGenerator(IEnumerable<InterestRateInstrument> instruments,
            bool preferBeforePrevious)
        {
            // Sorting uses the Days360 ordering, so spans in different units with equal 360-day
            // length, such as 12M and 1Y, count as duplicates below.
            m_instruments = instruments.OrderBy(x => x.Maturity).ToList();
            m_preferBeforePrevious = preferBeforePrevious;
            var count = m_instruments.Count;
            if (count <= 0)
                throw new ArgumentOutOfRangeException(nameof(instruments),
                    "One or more instruments must be specified");
            if (count <= 1)
                return;
            var position = 0;
            var lastDays = m_instruments[position].Maturity.Days360;
            while (++position < count)
            {
                var days360 = m_instruments[position].Maturity.Days360;
                if (days360 == lastDays)
                {
                    // The duplicate length is reported in years, for example 90 days becomes 0.25.
                    var lengthString = MaturityHelper.TranslateMaturityLength(CultureInfo.CurrentCulture, new ObservationValue(days360/360.0));
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, "There was a duplicate maturity length of {0}",
                            lengthString),
                        nameof(instruments));
                }

                lastDays = days360;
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
            return new InterestRateCurveSegment(m_instruments, index, m_preferBeforePrevious, calendar, previousSegment);
        }
    }
}

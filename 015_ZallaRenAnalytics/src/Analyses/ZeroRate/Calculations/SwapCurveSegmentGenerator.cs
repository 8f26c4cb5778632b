/*
 * Holds swap instruments sorted by maturity and gives each new SwapCurveSegment the same sorted
 * list, plus the calendar index, calendar and previous segment. Construction rejects an empty set
 * and any two instruments with the same 360-day length. SwapInstrument accepts only year-based
 * maturities with a positive count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    public sealed class SwapCurveSegmentGenerator : ICurveSegmentGenerator
    {
        private readonly IList<SwapInstrument> m_instruments;
        private readonly bool m_preferBeforePrevious;

        public SwapCurveSegmentGenerator(IEnumerable<SwapInstrument> instruments, bool preferBeforePrevious)
        {
            // Sorting first lets the duplicate check compare only neighbouring instruments.
            m_instruments = instruments.OrderBy(x => x.Maturity).ToList();
            m_preferBeforePrevious = preferBeforePrevious;

            int cnt = m_instruments.Count;
            if (cnt <= 0)
                throw new ArgumentOutOfRangeException(nameof(instruments), "One or more instruments must be specified");

            if (cnt > 1)
            {
                // Adjacent sorted entries are compared by Days360, so two maturities with equal
                // 360-day lengths throw even if written differently.
                int previousLength = m_instruments[0].Maturity.Days360;
                for (int index = 1; index < cnt; index++)
                {
                    int length = m_instruments[index].Maturity.Days360;
                    if (length == previousLength)
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "There was a duplicate maturity length of {0}", m_instruments[index].Maturity), nameof(instruments));
                    previousLength = length;
                }
            }
        }

        /// <summary>
        /// A new segment is created on every call; the generator itself keeps no per-index state.
        /// </summary>
        public CurveSegment CreateCurveSegment(int index, SeriesCalendar calendar, CurveSegment previousSegment)
        {
            return new SwapCurveSegment(m_instruments, index, m_preferBeforePrevious, calendar, previousSegment);
        }
    }

    public sealed class SwapInstrument
    {
        /// <summary>
        /// Only the maturity is validated; values and the trade-day offset are stored as given.
        /// </summary>
        public SwapInstrument(ObservationValueCollection values, CalendarTimeSpan maturity, int tradeDayOffset)
        {
            if (maturity.Unit != SeriesCalendarFrequency.Year)
                throw new ArgumentOutOfRangeException(nameof(maturity), maturity.Unit, "The maturity length for SWAP instruments must be expressed in years");
            if (maturity.Count <= 0)
                throw new ArgumentOutOfRangeException(nameof(maturity), maturity.Count, "The maturity length for SWAP instruments must be > 0");

            Values = values;
            Maturity = maturity;
            TradeDayOffset = tradeDayOffset;
        }

        public ObservationValueCollection Values { get; }

        public CalendarTimeSpan Maturity { get; }

        public int TradeDayOffset { get; }
    }
}

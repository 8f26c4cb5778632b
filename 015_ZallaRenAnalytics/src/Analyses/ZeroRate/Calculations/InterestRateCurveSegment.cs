#region

using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Implements a curve segment that is based on regular S/L/O instruments
    /// </summary>
    public sealed class InterestRateCurveSegment : CurveSegment
    {
        #region Fields

        readonly Lazy<CubicSpline> m_spline;
        readonly Vector m_maturities;
        readonly Vector m_rates;
        readonly ObservationProperties m_properties;
        private readonly double m_maturityStart;
        private readonly double m_maturityEnd;

        #endregion

        #region Constructors

        /// <summary>
        ///     Creates a new InterestRateCurveSegment for the specified instruments
        /// </summary>
        /// <param name="instruments">The instruments to use when constructing this curve segment</param>
        /// <param name="index">The index of the price time</param>
        /// <param name="preferBeforePrevious">True to prefer the rate before a previous rate, false if not</param>
        /// <param name="calendar">The calendar to observe when calculating dates</param>
        /// <param name="previousSegment">The previous curve segment or null</param>
        /// <exception cref="ArgumentNullException">An argument was <c>null</c></exception>
        /// <exception cref="ArgumentOutOfRangeException">An argument was outside of the valid range</exception>
        public InterestRateCurveSegment(IList<InterestRateInstrument> instruments, int index,
            bool preferBeforePrevious, SeriesCalendar calendar, CurveSegment previousSegment)
            : base(preferBeforePrevious, previousSegment)
        {
            var instrCount = instruments.Count;
            var rates = new List<double>(instrCount);
            var maturities = new List<double>(instrCount);
            var observationDate = calendar.GetTimeFromIndex(index);
            for (var i = 0; i < instrCount; i++)
            {
                var instrument = instruments[i];
                var rateObs = instrument.Values[index];
                // Missing quotes are skipped rather than ending the segment, so the spline
                // interpolates across them, unlike FRA segments which stop at the first gap.
                if (rateObs.IsMissing)
                    // No point in calculating values for a rate that's missing... Entries will be missing in the array, but that's expected.
                    continue;
                m_properties |= rateObs.Properties;
                DateTime startDate, endDate;
                instrument.Maturity.CalculateDates(index, observationDate, instrument.TradeDayOffset, calendar,
                    out startDate,
                    out endDate);
                // Discount-type quotes are simple rates on ACT/360 and are converted to effective
                // rates over their actual day span. Other types are taken as already effective,
                // and in the units they were quoted in, because they are not divided by 100.
                if (instrument.RateType == YieldRateType.Simple)
                {
                    var days = (endDate - startDate).Days;
                    var mccDay = days / 360.0;
                    var effectiveRate = Financial.SimpleToEffectiveRate(rateObs.Value, mccDay);
                    rates.Add(effectiveRate);
                }
                else
                {
                    rates.Add(rateObs.Value);
                }
                // The x-axis is ACT/ACT years between the computed start and end dates, so a trade
                // day offset shifts the maturity only by the change in period length.
                maturities.Add(startDate.YearsActualActual(endDate));
            }

            // This relies on maturities ascending in instrument order, which the generator's
            // Days360 sort ensures for typical tenors.
            if (maturities.Count > 1)
            {
                m_maturities = new Vector(maturities.ToArray());
                m_rates = new Vector(rates.ToArray());
                m_spline = new Lazy<CubicSpline>(() => new CubicSpline(this.m_maturities, this.m_rates));
                m_maturityStart = maturities[0];
                m_maturityEnd = maturities[maturities.Count - 1];
            }
            else
            {
                m_spline = null;
            }
        }

        #endregion

        /// <summary>
        ///     Gets whether or not this curve segment contains values
        /// </summary>
        /// <remarks>Should be checked before anything else.</remarks>
        public override bool AnyValues => m_spline != null;

        /// <summary>Gets the start of the maturity range spanned by this segment.</summary>
        /// <exception cref="InvalidOperationException">This segments has no values, check <see cref="CurveSegment.AnyValues" /> first.</exception>
        public override double MaturityStart
        {
            get
            {
                if (m_spline == null)
                    throw new InvalidOperationException("The segment has no values");
                return m_maturityStart;
            }
        }

        /// <summary>Gets the end of the maturity range spanned by this segment.</summary>
        /// <exception cref="InvalidOperationException">This segments has no values, check <see cref="CurveSegment.AnyValues" /> first.</exception>
        public override double MaturityEnd
        {
            get
            {
                if (m_spline == null)
                    throw new InvalidOperationException("The segment has no values");
                return m_maturityEnd;
            }
        }

        /// <summary>Calculates the rate for the specified maturity</summary>
        public override ObservationValue Rate(double maturity)
        {
            if (m_spline == null || (maturity < m_maturityStart || maturity > m_maturityEnd))
                return ObservationValue.Missing;
            return new ObservationValue(m_spline.Value.CalculateY(maturity), m_properties);
        }

        /// <summary>Gets all rates of the curve within the specified range</summary>
        /// <remarks>
        ///     May return duplicates if the curve contained points whose maturity match
        ///     those of the instruments used to create the curves. Do not rely on order,
        ///     itterate the whole sequance.
        /// </remarks>
        public override IEnumerable<Tuple<double, ObservationValue>> GetRates(double minLength, double maxLength)
        {
            if (m_spline == null)
                yield break;

            var count = m_maturities.Count;
            for (var i = 0; i < count; i++)
            {
                var maturity = m_maturities[i];
                if (maturity < minLength)
                    continue;
                if (maturity >= maxLength)
                    break;
                yield return Tuple.Create(maturity, new ObservationValue(m_rates[i], m_properties));
            }
        }
    }
}

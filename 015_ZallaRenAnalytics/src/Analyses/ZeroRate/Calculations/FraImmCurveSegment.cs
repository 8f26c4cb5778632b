#region

using System;
using System.Collections.Generic;
using System.Globalization;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Implements a curve segment that is based on Fra or Imm instruments
    /// </summary>
    public sealed class FraImmCurveSegment : CurveSegment
    {
        #region Fields

        readonly Lazy<CubicSpline> m_spline;
        readonly Vector m_maturities;
        readonly Vector m_rates;
        readonly ObservationProperties m_properties;
        readonly double m_maturityStart;
        readonly double m_maturityEnd;

        #endregion

        #region Constructors

        /// <summary>
        ///     Creates a new FraImmCurveSegment for the specified instruments
        /// </summary>
        /// <param name="instruments">The instruments to use when constructing this curve segment</param>
        /// <param name="index">The index of the price time</param>
        /// <param name="preferBeforePrevious">True to prefer the rate before a previous rate, false if not</param>
        /// <param name="calendar">The calendar to observe when calculating dates</param>
        /// <param name="previousSegment">The previous curve segment or null</param>
        /// <exception cref="ArgumentNullException">An argument was <c>null</c></exception>
        /// <exception cref="ArgumentOutOfRangeException">An argument was outside of the valid range</exception>
        public FraImmCurveSegment(IList<FraImmInstrument> instruments, int index,
            bool preferBeforePrevious, SeriesCalendar calendar, CurveSegment previousSegment)
            : base(preferBeforePrevious, previousSegment)
        {
            // A FRA/IMM segment can only be built on a previous segment that supplies the rate up
            // to the first IMM date. Without one it stays empty, with AnyValues false.
            if (previousSegment == null)
            {
                m_spline = null;
                return;
            }

            var count = instruments.Count;
            var maturities = new List<double>(count + 1);
            var rates = new List<double>(count + 1);
            DateTime? previousEndDate = null;
            var discountFactor = 0.0;
            int? previousPosition = null;
            var observationDate = calendar.GetTimeFromIndex(index);
            for (var i = 0; i < count; i++)
            {
                var instr = instruments[i];
                var rateObs = instr.Values[index];
                // Quotes are chained, so a gap ends the segment at the last contiguous instrument
                // instead of skipping the gap.
                if (rateObs.IsMissing)
                {
                    break;
                }
                m_properties |= rateObs.Properties;
                // Quotes arrive in percent, so 3.5 becomes 0.035.
                var rate = rateObs.Value / 100.0;
                if (previousEndDate == null)
                {
                    int startIndex;
                    if (calendar.Frequency == SeriesCalendarFrequency.Daily)
                    {
                        startIndex = index + instr.TradeDayOffset;
                    }
                    else
                    {
                        startIndex = index;
                    }
                    // We start out this curve segment by looking at a point in time relative to the observation date.
                    // We then look at the FRA or IMM.
                    previousPosition = instr.Position;
                    // The first instrument fixes where the strip starts: its position is the count
                    // of IMM dates from the start, so position 1 starts at the first IMM date on
                    // or after the start date, given that NextImmDate(0) behaves that way.
                    previousEndDate = calendar.GetTimeFromIndex(startIndex).NextImmDate(instr.Position - 1);

                    // Getting the starting set up for discount-factor/rate is harder. We need to figure out our starting rate and position.
                    var maturity = observationDate.YearsActualActual(previousEndDate.Value);
                    // The rate from the start date to the first IMM date comes from the previous
                    // segment. If that segment does not reach this maturity, the segment gets no
                    // points at all.
                    var previousRate = previousSegment.Rate(maturity);
                    if (previousRate.IsMissing)
                        break;
                    discountFactor = Financial.EffectiveRateToDiscountFactor(
                        previousRate.Value, maturity);
                    maturities.Add(maturity);
                    rates.Add(previousRate.Value);
                    m_properties |= previousRate.Properties;
                }
                else
                {
                    // Each later instrument must be the next IMM period; gaps cannot be bridged
                    // because every discount factor builds on the one before.
                    if ((previousPosition.Value + 1) != instr.Position)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                            "The position of the IMM FRAs must be continuous. {0} should is followed by {1}",
                            previousPosition.Value, instr.Position));
                    }

                    previousPosition = instr.Position;
                }

                // We now leap forward to the next IMM date and need to find out how many days that is, then use that to 
                // calculate a discount factor.
                var newEndDate = previousEndDate.Value.NextImmDate(1);
                var days = (newEndDate - previousEndDate.Value).Days;
                // Simple interest on an ACT/360 basis: a 91-day period at 4% gives a factor of 1 /
                // (1 + 0.04 × 91/360) ≈ 0.99000.
                var time = days / 360d;
                var localFactor = 1d / (1 + (rate * time));
                discountFactor *= localFactor;
                // Maturities are ACT/ACT years from the observation date, while the period accrual
                // above uses ACT/360.
                var currentMaturity = observationDate.YearsActualActual(newEndDate);
                rates.Add(Financial.DiscountFactorToEffectiveRate(discountFactor, currentMaturity));
                maturities.Add(currentMaturity);
                previousEndDate = newEndDate;
            }

            // A spline needs at least two points, so a single anchor point with no FRA leaves the
            // segment empty.
            if (maturities.Count > 1)
            {
                m_maturities = new Vector(maturities.ToArray());
                m_rates = new Vector(rates.ToArray());
                // The spline is built lazily, so segments that are never queried do not pay for
                // the fit.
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
            // Values are never extrapolated: maturities outside the points used to build the
            // segment return Missing.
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
                // Stops at the first maturity at or above maxLength, which is only correct because
                // the maturities are stored in ascending order. The range is half-open:
                // [minLength, maxLength).
                if (maturity >= maxLength)
                    break;
                yield return Tuple.Create(maturity, new ObservationValue(m_rates[i], m_properties));
            }
        }
    }
}

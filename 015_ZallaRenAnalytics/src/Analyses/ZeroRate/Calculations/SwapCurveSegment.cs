#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Implements a curve segment that is based on swap instruments
    /// </summary>
    public sealed class SwapCurveSegment : CurveSegment
    {
        readonly Lazy<CubicSpline> m_spline;
        readonly Vector m_maturities;
        readonly Vector m_rates;
        readonly ObservationProperties m_properties;
        readonly double m_maturityStart;
        readonly double m_maturityEnd;

        /// <summary>
        ///     Creates a new SwapCurveSegment for the specified instruments
        /// </summary>
        /// <param name="instruments">The instruments to use when constructing this curve segment</param>
        /// <param name="index">The index of the price time</param>
        /// <param name="preferBeforePrevious">True to prefer the rate before a previous rate, false if not</param>
        /// <param name="calendar">The calendar to observe when calculating dates</param>
        /// <param name="previousSegment">The previous curve segment or null</param>
        /// <exception cref="ArgumentNullException">An argument was <c>null</c></exception>
        /// <exception cref="ArgumentOutOfRangeException">An argument was outside of the valid range</exception>
        public SwapCurveSegment(IList<SwapInstrument> instruments, int index,
            bool preferBeforePrevious, SeriesCalendar calendar, CurveSegment previousSegment)
            : base(preferBeforePrevious, previousSegment)
        {
            var count = instruments.Count;
            if (count == 0)
            {
                m_spline = null;
                return;
            }
            // Swap maturities are read as whole annual counts and the instruments are assumed
            // sorted ascending, since the first and last entries are taken as the shortest and
            // longest.
            var minLength = instruments[0].Maturity.Count;
            var maxLength = instruments[count - 1].Maturity.Count;
            var rates = new List<double>(maxLength);
            var maturities = new List<double>(maxLength);
            var discountFactors = new List<double>(maxLength);
            var instructionPosition = 0;
            var observationDate = calendar.GetTimeFromIndex(index);
            Tuple<CubicSpline, int, int> derivedSwapSpline = null;
            // Bootstraps every year from 1 to maxLength, because each annual discount factor needs
            // all earlier ones. The loop stops at the first year it cannot fill, so later years
            // are dropped.
            for (var length = 1; length <= maxLength; length++)
            {
                var instr = instruments[instructionPosition];
                var mat = new CalendarTimeSpan(SeriesCalendarFrequency.Annual, length);
                DateTime startDate, endDate;
                // The trade day offset of the current instrument is used even for the years before
                // minLength.
                mat.CalculateDates(index, observationDate, instr.TradeDayOffset, calendar, out startDate, out endDate);
                var yearFraction = startDate.YearsActualActual(endDate);
                if (length >= minLength)
                {
                    var derivedRate = double.NaN;

                    // check if we have the exact instrument we'd need to construct the value
                    if (instr.Maturity.Count == length)
                    {
                        var rateObs = instr.Values[index];
                        if (!rateObs.IsMissing)
                        {
                            m_properties |= rateObs.Properties;
                            derivedRate = rateObs.Value / 100.0;
                        }
                        instructionPosition++;
                    }

                    // if we don't see if we can get the value from the spline we generate for the available instruments

                    if (double.IsNaN(derivedRate))
                    {
                        if (derivedSwapSpline == null)
                            derivedSwapSpline = CreateSwapSpline(instruments, index);
                        // Interpolation happens only inside the range of quoted swaps; a missing
                        // year outside that range ends the curve there.
                        if (derivedSwapSpline == null || length < derivedSwapSpline.Item2 || length > derivedSwapSpline.Item3)
                            break;
                        derivedRate = derivedSwapSpline.Item1.CalculateY(length) / 100.0;
                    }
                    var sum = 0.0;
                    // Annual coupons are assumed: the par condition is r·(DF1+…+DFn-1) + (1+r)·DFn
                    // = 1. For example, with DF1 = 0.97 and r = 0.03, DF2 = (1 − 0.0291) / 1.03 ≈
                    // 0.94262.
                    for (var i = 0; i < length - 1; i++)
                    {
                        sum += derivedRate*discountFactors[i];
                    }

                    var discountFactor = (1 - sum) / (1 + derivedRate);
                    // A non-positive factor means the quoted rates are inconsistent with earlier
                    // factors, and no effective rate would exist for it.
                    if (discountFactor <= 0)
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "The discount factor for swap {0} was {1} but must be > 0", instr.Maturity, discountFactor));
                    discountFactors.Add(discountFactor);
                    rates.Add(Financial.DiscountFactorToEffectiveRate(discountFactor, yearFraction));
                    maturities.Add(yearFraction);
                }
                else
                {
                    // Missing a base instrument to calculate a swap, so use previous values
                    var previousValue = (PreviousSegment?.Rate(yearFraction)) ?? ObservationValue.Missing;
                    if (previousValue.IsMissing)
                        break;
                    discountFactors.Add(Financial.EffectiveRateToDiscountFactor(previousValue.Value, yearFraction));
                    rates.Add(previousValue.Value);
                    maturities.Add(yearFraction);
                    m_properties |= previousValue.Properties;
                }
            }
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

        /// <summary>
        ///     Generates a spline function from the reported swap rates, interpolating any missing values in the middle.
        /// </summary>
        /// <param name="instruments">The instruments containing swaps.</param>
        /// <param name="index">The index to the time series.</param>
        /// <returns>A tuple containing the spline, and the shortest and longest swaps that we have values for.</returns>
        static Tuple<CubicSpline, int, int> CreateSwapSpline(IList<SwapInstrument> instruments, int index)
        {
            var nonMissing =
                instruments.Count(instr => !instr.Values[index].IsMissing);

            // At least two quoted swaps are required to fit a spline; with fewer, missing years
            // cannot be filled and the curve stops.
            if (nonMissing < 2)
                return null;

            var maturities = new Vector(nonMissing);
            var rates = new Vector(nonMissing);

            var minLength = 0;
            int maxLength;
            var vectorIndex = 0;
            // The loop has no bound check; it ends because exactly nonMissing non-missing entries
            // exist, as counted above. Spline x values are whole years and y values stay in
            // percent.
            for (var i = 0; ; i++)
            {
                var instr = instruments[i];
                var rateObs = instr.Values[index];
                if (!rateObs.IsMissing)
                {
                    maturities[vectorIndex] = instr.Maturity.Count;
                    rates[vectorIndex] = rateObs.Value;

                    if (vectorIndex == 0)
                    {
                        minLength = instr.Maturity.Count;
                    }

                    vectorIndex++;
                    if (vectorIndex == nonMissing)
                    {
                        maxLength = instr.Maturity.Count;
                        break;
                    }
                }
            }
            return Tuple.Create(new CubicSpline(maturities, rates), minLength, maxLength);
        }
    }
}

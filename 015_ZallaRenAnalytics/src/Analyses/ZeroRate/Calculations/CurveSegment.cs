#region

using System;
using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Numerical;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Base class for a segment of a rate curve, optionally chained to a previous segment
    /// </summary>
    public abstract class CurveSegment
    {
        /// <summary>
        ///     Initializes the base of a curve segment
        /// </summary>
        /// <param name="preferBeforePrevious">True to prefer the rate before a previous rate, false if not</param>
        /// <param name="previousSegment">The previous curve segment or null</param>
        protected CurveSegment(bool preferBeforePrevious, CurveSegment previousSegment)
        {
            PreferBeforePrevious = preferBeforePrevious;
            PreviousSegment = previousSegment;
        }

        /// <summary>
        ///     Gets whether or not this curve segment contains values
        /// </summary>
        public abstract bool AnyValues { get; }

        /// <summary>Gets the start of the maturity range spanned by this segment.</summary>
        public abstract double MaturityStart { get; }

        /// <summary>Gets the end of the maturity range spanned by this segment.</summary>
        public abstract double MaturityEnd { get; }

        /// <summary>True to prefer the rate before a previous rate, false if not</summary>
        public bool PreferBeforePrevious { get; }

        /// <summary>The previous curve segment or null</summary>
        public CurveSegment PreviousSegment { get; }

        /// <summary>Calculates the rate for the specified maturity</summary>
        public abstract ObservationValue Rate(double maturity);

        /// <summary>Gets all rates of the curve within the specified range</summary>
        public abstract IEnumerable<Tuple<double, ObservationValue>> GetRates(double minLength, double maxLength);

        /// <summary>Calculates the discount factor for the specified maturity</summary>
        public virtual ObservationValue DiscountFactor(double maturity)
        {
            // A missing rate is passed through as is, so callers see Missing rather than a
            // discount factor computed from NaN.
            var rate = Rate(maturity);
            if (rate.IsMissing)
                return rate;
            // The maturity is in years and must be on the same basis as the rate, which is an
            // effective annual rate.
            return new ObservationValue(Financial.EffectiveRateToDiscountFactor(rate.Value, maturity), rate.Properties);
        }
    }
}

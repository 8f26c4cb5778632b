#region

using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>Represents a regular S/L/O instrument</summary>
    public sealed class InterestRateInstrument
    {
        /// <summary>Creates a new InterestRateInstrument</summary>
        /// <param name="values">The values of the instrument</param>
        /// <param name="maturity">The term spanned by this instrument</param>
        /// <param name="tradeDayOffset">Trade day offset for the underlying security.</param>
        /// <param name="rateType">The YieldRateType of the instrument.</param>
        /// <exception cref="System.ArgumentNullException">An argument was <c>null</c></exception>
        /// <exception cref="System.ArgumentOutOfRangeException">An argument was outside of the valid range</exception>
        public InterestRateInstrument(ObservationValueCollection values, CalendarTimeSpan maturity, YieldRateType rateType, int tradeDayOffset)
        {
            // Only positive tenors are accepted, because a zero or negative span has no forward
            // maturity to place on the curve.
            if (maturity.Count <= 0)
                throw new System.ArgumentOutOfRangeException(nameof(maturity), maturity,
                    "The maturity length for interest rate instruments must be > 0");

            RateType = rateType;
            Values = values;
            Maturity = maturity;
            TradeDayOffset = tradeDayOffset;
        }

        /// <summary>The values of the instrument</summary>
        public ObservationValueCollection Values { get; }

        /// <summary>The length of this instrument's maturity</summary>
        public CalendarTimeSpan Maturity { get; }

        /// <summary>
        ///     The Yield rate type of the instrument which determines how rates are interpreted while being
        ///     asssembled in the yield curve.
        /// </summary>
        public YieldRateType RateType { get; }

        /// <summary>
        ///     Trade day offset for the underlying security.
        /// </summary>
        public int TradeDayOffset { get; }
    }
}

/*
 * Describes one requested zero-coupon output by maturity span and trade-day offset.
 */
using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    public sealed class ZeroCouponInstrument
    {
        public ZeroCouponInstrument(CalendarTimeSpan maturity, int tradeDayOffset)
        {
            // Only a non-positive count is rejected; the maturity unit is not restricted.
            if (maturity.Count <= 0)
                throw new ArgumentOutOfRangeException(nameof(maturity), maturity, "The maturity length must be > 0");

            Maturity = maturity;
            TradeDayOffset = tradeDayOffset;
        }

        public CalendarTimeSpan Maturity { get; }

        public int TradeDayOffset { get; }
    }
}

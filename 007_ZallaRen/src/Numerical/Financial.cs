using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Conversions between interest rates and discount factors. Rates are fractions (0.04 for 4%)
    /// and times are in years.
    /// </summary>
    public static class Financial
    {
        /// <summary>Discount factor of an effective annual rate over <paramref name="time"/>: (1 + r)^-t.</summary>
        public static double EffectiveRateToDiscountFactor(double rate, double time) => Math.Pow(1 + rate, -time);

        /// <summary>Discount factor of a simple rate over <paramref name="time"/>: 1 / (1 + r t).</summary>
        public static double SimpleRateToDiscountFactor(double rate, double time) => 1 / (1 + rate * time);

        /// <summary>Effective annual rate that gives <paramref name="discountFactor"/> over <paramref name="time"/>.</summary>
        public static double DiscountFactorToEffectiveRate(double discountFactor, double time) => Math.Pow(discountFactor, -1 / time) - 1;

        /// <summary>Simple rate that gives <paramref name="discountFactor"/> over <paramref name="time"/>.</summary>
        public static double DiscountFactorToSimpleRate(double discountFactor, double time) => (1 / discountFactor - 1) / time;

        /// <summary>Effective annual rate equivalent to a simple rate over <paramref name="time"/>.</summary>
        public static double SimpleToEffectiveRate(double rate, double time) => DiscountFactorToEffectiveRate(SimpleRateToDiscountFactor(rate, time), time);
    }
}

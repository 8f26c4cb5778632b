/*
 * Converts paired maturity and rate observations into discount factors index by index. The
 * effective or simple conversion is chosen once for the whole array. Every output value keeps the
 * rate observation's properties.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public static class DiscountFactorCalculator
    {
        public static ObservationValue[] CalculateDiscountFactors(ObservationValue[] maturities, ObservationValue[] rates, YieldRateType outputRateType)
        {
            ArgumentNullExceptionEx.ThrowIfNull(maturities, nameof(maturities));
            ArgumentNullExceptionEx.ThrowIfNull(rates, nameof(rates));
            // The arrays are paired by position, so unequal lengths are rejected before any
            // conversion starts.
            if (rates.Length != maturities.Length)
                throw new ArgumentException("Length of maturity and rate arrays must be equal");

            // Any rate type other than Effective falls through to the simple-rate conversion.
            if (outputRateType == YieldRateType.Effective)
                return CalculateDiscountFactorsFromEffectiveRate(maturities, rates);

            return CalculateDiscountFactorsFromSimpleRate(maturities, rates);
        }

        private static ObservationValue[] CalculateDiscountFactorsFromEffectiveRate(ObservationValue[] maturities, ObservationValue[] rates)
        {
            var result = new ObservationValue[rates.Length];
            for (int c = 0; c < rates.Length; c++)
                result[c] = CalculateDiscountFactorForEffectiveRate(rates[c], maturities[c]);

            return result;
        }

        private static ObservationValue[] CalculateDiscountFactorsFromSimpleRate(ObservationValue[] maturities, ObservationValue[] rates)
        {
            var result = new ObservationValue[rates.Length];
            for (int c = 0; c < rates.Length; c++)
                result[c] = CalculateDiscountFactorForSimpleRate(rates[c], maturities[c]);

            return result;
        }

        public static ObservationValue CalculateDiscountFactorForEffectiveRate(ObservationValue rate, ObservationValue maturity)
        {
            // Only the maturity's numeric value is used; the properties of the new observation
            // come from the rate.
            return new ObservationValue(Financial.EffectiveRateToDiscountFactor(rate.Value, maturity.Value), rate.Properties);
        }

        public static ObservationValue CalculateDiscountFactorForSimpleRate(ObservationValue rate, ObservationValue maturity)
        {
            return new ObservationValue(Financial.SimpleRateToDiscountFactor(rate.Value, maturity.Value), rate.Properties);
        }
    }
}

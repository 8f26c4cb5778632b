/*
 * Turns a curve of maturities (X) and yields (Y) into forward values between each pair of adjacent
 * maturities. The constructor checks and keeps both arrays. Calculate derives discount factors
 * from them, then walks adjacent pairs and returns either each discount-factor ratio or an
 * annualised percentage rate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public sealed class ForwardRatesBetweenInstrumentsCalculator
    {
        private readonly ObservationValue[] m_valuesX;
        private readonly ObservationValue[] m_valuesY;

        [SuppressMessage("ReSharper", "ArgumentsStyleAnonymousFunction", Justification = "analysis does not understand lambdas")]
        public ForwardRatesBetweenInstrumentsCalculator(ObservationValue[] valuesX, ObservationValue[] valuesY)
        {
            ArgumentNullExceptionEx.ThrowIfNull(valuesX, "valuesX");
            ArgumentNullExceptionEx.ThrowIfNull(valuesY, "valuesY");

            if (valuesY.Length != valuesX.Length)
            {
                throw new ArgumentException("Cannot calculate cubic spline, X and Y axis have different lengths", "valuesY");
            }
            // Requiring two points guarantees Calculate has at least one interval to produce.
            if (valuesY.Length < 2)
            {
                throw new ArgumentException("Too few series to calculate cubic spline", "valuesY");
            }

            m_valuesY = valuesY;
            m_valuesX = valuesX;
        }

        public Tuple<ObservationValue[], ObservationValue[]> Calculate(YieldRateType rateType, YieldCurveOutputUnitType outputUnit)
        {
            // Read in step with m_valuesX, so entries i and i+1 bracket each interval.
            ObservationValue[] discountValues = DiscountFactorCalculator.CalculateDiscountFactors(m_valuesX, m_valuesY, rateType);

            var outputX = new List<ObservationValue>();
            var outputY = new List<ObservationValue>();

            bool convertToRate = outputUnit == YieldCurveOutputUnitType.Rate;

            for (int i = 0; i < m_valuesX.Length - 1; i++)
            {
                ObservationValue maturity = m_valuesX[i];
                ObservationValue dfA = discountValues[i];
                ObservationValue dfB = discountValues[i + 1];

                // This is the forward discount factor from maturity i to i+1, e.g. 0.94 / 0.98 ≈
                // 0.9592.
                double yield = dfB.Value / dfA.Value;
                if (convertToRate)
                {
                    // Inverts the ratio and annualises it over the interval length: with
                    // maturities 1 and 2, 0.9592^-1 ≈ 1.0426, giving about 4.26.
                    yield = (Math.Pow(yield, -1.0 / (m_valuesX[i + 1].Value - maturity.Value)) * 100.0) - 100.0;
                }

                // Each forward is keyed by its interval's starting maturity, so the output has one
                // entry fewer than the input.
                var valueY = new ObservationValue(yield, dfA.Properties);
                outputY.Add(valueY);
                outputX.Add(maturity);
            }

            return Tuple.Create(outputX.ToArray(), outputY.ToArray());
        }
    }
}

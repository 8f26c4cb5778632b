/*
 * Fits a cubic spline through maturity (X) and curve (Y) observations and derives forward values
 * over a fixed forward period. CalculateForwardRate gives, for each maturity, the forward from
 * that maturity to maturity plus the period. It gives either a discount-factor ratio or a rate
 * rebuilt through discount factors. CalculateFixedForwardRate instead fixes the forward start at
 * the period length and reports forwards to every later maturity. Every method builds its own
 * spline from the stored arrays, and the instance holds no other shared state.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public sealed class ForwardRateCalculator
    {
        private readonly ObservationValue[] m_valuesX;
        private readonly ObservationValue[] m_valuesY;
        /// <summary>
        /// Length of the forward period, in the same units as the X values.
        /// </summary>
        private readonly double m_forwardFactor;
        /// <summary>
        /// Last X minus the forward period, e.g. last X 10 and period 2 give 8. Later points would
        /// need the spline past its last knot, so the loops stop at the first X above this, which
        /// relies on X ascending.
        /// </summary>
        private readonly double m_maximumX;

        public ForwardRateCalculator(ObservationValue[] valuesX, ObservationValue[] valuesY, double forwardFactor)
        {
            ArgumentNullExceptionEx.ThrowIfNull(valuesX, nameof(valuesX));
            ArgumentNullExceptionEx.ThrowIfNull(valuesY, nameof(valuesY));
            if (valuesY.Length != valuesX.Length)
                throw new ArgumentException("Cannot calculate cubic spline, X and Y axis have different lengths", nameof(valuesY));
            // A cubic spline needs at least two points.
            if (valuesY.Length < 2)
                throw new ArgumentException("Too few series to calculate cubic spline", nameof(valuesY));

            m_valuesX = valuesX;
            m_valuesY = valuesY;
            m_forwardFactor = forwardFactor;
            m_maximumX = valuesX[valuesX.Length - 1].Value - forwardFactor;
        }

        public Tuple<ObservationValue[], ObservationValue[]> CalculateForwardRate(YieldRateType rateType, YieldCurveOutputUnitType outputUnit)
        {
            // Discount-factor output ignores rateType; for rate output, only Effective selects the
            // effective conversion, and every other type uses simple.
            return outputUnit == YieldCurveOutputUnitType.DiscountFactors ? CalculateDiscountFactors() : CalculateRate(rateType == YieldRateType.Effective);
        }

        /// <summary>
        /// Converts the inputs to discount factors with rateType and fits the spline to them. For
        /// each X beyond the forward period, it reports DF(X)/DF(period) at the shifted maturity X
        /// minus period.
        /// </summary>
        public Tuple<ObservationValue[], ObservationValue[]> CalculateFixedForwardRate(YieldRateType rateType, YieldCurveOutputUnitType outputUnit)
        {
            Vector xs = YieldCurveSplineCalculator.ToVector(m_valuesX);
            Vector ys = YieldCurveSplineCalculator.ToVector(DiscountFactorCalculator.CalculateDiscountFactors(m_valuesX, m_valuesY, rateType));
            CubicSpline spline = new(xs, ys);

            List<ObservationValue> rXs = new();
            List<ObservationValue> rYs = new();

            double forwardYValue = spline.CalculateY(m_forwardFactor);
            for (int index = 0; index < m_valuesX.Length; index++)
            {
                double xValue = xs[index];

                // Points at or before the forward start have no positive forward length. Skipping
                // them also avoids a zero fixedX in the exponent below.
                if (xValue <= m_forwardFactor)
                    continue;

                double yValueRaw = ys[index];
                double fixedX = xValue - m_forwardFactor;
                rXs.Add(new ObservationValue(fixedX, m_valuesX[index].Properties));

                double yValue = yValueRaw / forwardYValue;
                if (outputUnit == YieldCurveOutputUnitType.Rate)
                    yValue = Math.Pow(yValue, -1 / fixedX) * 100 - 100;

                rYs.Add(new ObservationValue(yValue, m_valuesY[index].Properties));
            }

            return Tuple.Create(rXs.ToArray(), rYs.ToArray());
        }

        /// <summary>
        /// Treats Y as discount factors directly and returns DF(x+period)/DF(x) at each x. For
        /// example, DF(1)=0.97 and DF(3)=0.90 with period 2 give 0.9278 at x=1.
        /// </summary>
        private Tuple<ObservationValue[], ObservationValue[]> CalculateDiscountFactors()
        {
            Vector xs = YieldCurveSplineCalculator.ToVector(m_valuesX);
            Vector ys = YieldCurveSplineCalculator.ToVector(m_valuesY);
            CubicSpline spline = new CubicSpline(xs, ys);

            List<ObservationValue> resultX = new List<ObservationValue>();
            List<ObservationValue> resultY = new List<ObservationValue>();

            for (int index = 0; index < m_valuesY.Length; index++)
            {
                double xValue = xs[index];
                if (xValue > m_maximumX)
                    break;

                double forwardXValue = xValue + m_forwardFactor;

                double forwardYValue = spline.CalculateY(forwardXValue);
                double yValue = ys[index];

                // The division yields the forward discount factor from xValue to forwardXValue.
                forwardYValue = forwardYValue / yValue;

                resultY.Add(new ObservationValue(forwardYValue, m_valuesY[index].Properties));
                resultX.Add(m_valuesX[index]);
            }

            return Tuple.Create(resultX.ToArray(), resultY.ToArray());
        }

        /// <summary>
        /// Treats Y as rates. It interpolates the rate at x plus the period and turns both ends
        /// into discount factors with the same convention. The forward rate comes from their ratio
        /// over the period length.
        /// </summary>
        private Tuple<ObservationValue[], ObservationValue[]> CalculateRate(bool effective)
        {
            Vector xs = YieldCurveSplineCalculator.ToVector(m_valuesX);
            Vector ys = YieldCurveSplineCalculator.ToVector(m_valuesY);
            CubicSpline spline = new CubicSpline(xs, ys);

            List<ObservationValue> resultX = new List<ObservationValue>();
            List<ObservationValue> resultY = new List<ObservationValue>();

            for (int index = 0; index < m_valuesY.Length; index++)
            {
                double xValue = xs[index];
                if (xValue > m_maximumX)
                    break;

                double forwardXValue = xValue + m_forwardFactor;

                double forwardYValue = spline.CalculateY(forwardXValue);
                double rate;
                if (effective)
                {
                    double d1 = Financial.EffectiveRateToDiscountFactor(forwardYValue, forwardXValue);
                    double d2 = Financial.EffectiveRateToDiscountFactor(ys[index], xValue);
                    rate = Financial.DiscountFactorToEffectiveRate(d1 / d2, m_forwardFactor);
                }
                else
                {
                    double d3 = Financial.SimpleRateToDiscountFactor(forwardYValue, forwardXValue);
                    double d4 = Financial.SimpleRateToDiscountFactor(ys[index], xValue);
                    rate = Financial.DiscountFactorToSimpleRate(d3 / d4, m_forwardFactor);
                }

                resultY.Add(new ObservationValue(rate, m_valuesY[index].Properties));
                resultX.Add(m_valuesX[index]);
            }

            return Tuple.Create(resultX.ToArray(), resultY.ToArray());
        }
    }
}

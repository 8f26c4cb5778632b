/*
 * Joins the rates from an ordered list of curve segments into one cubic spline over maturity. Each
 * segment is asked for rates starting after the last maturity already taken. A segment is bounded
 * above only when the next segment prefers to come before it and has values. Missing values are
 * dropped, and the properties of all kept values are OR-combined onto every rate the curve
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    public sealed class ZeroCouponCurve
    {
        private readonly ObservationProperties m_properties;
        private readonly CubicSpline m_spline;

        public ZeroCouponCurve(IList<CurveSegment> segments)
        {
            int segCnt = segments.Count;
            // With no segments the spline stays null, so AnyValues is false and Rate returns
            // Missing.
            if (segCnt == 0)
                return;

            List<double> maturities = new List<double>();
            List<double> rates = new List<double>();
            CurveSegment currentSegment = segments[0];
            // Last maturity accepted so far; it sets where the next segment may begin.
            double maximumMaturity = double.NegativeInfinity;
            for (int segIndex = 0; segIndex < segCnt; segIndex++)
            {
                CurveSegment nextSegment = segIndex < segCnt - 1 ? segments[segIndex + 1] : null;

                double nextSegmentStart;
                // Only a following segment that prefers precedence and has values cuts the current
                // one short at its own start. Otherwise the current segment runs unbounded.
                if (nextSegment != null &&
                    nextSegment.PreferBeforePrevious &&
                    nextSegment.AnyValues)
                    nextSegmentStart = nextSegment.MaturityStart;
                else
                    nextSegmentStart = double.PositiveInfinity;

                // A segment that prefers precedence starts at the last accepted maturity; any
                // other segment starts a small fixed step past it.
                double startMaturity = currentSegment.PreferBeforePrevious
                    ? maximumMaturity
                    : maximumMaturity + 0.00027397260273972606;

                var segmentRates = currentSegment.GetRates(startMaturity, nextSegmentStart);
                foreach (Tuple<double, ObservationValue> t in segmentRates)
                {
                    // Missing values add no point and do not advance maximumMaturity.
                    if (!t.Item2.IsMissing)
                    {
                        maturities.Add(t.Item1);
                        rates.Add(t.Item2.Value);
                        maximumMaturity = t.Item1;
                        m_properties |= t.Item2.Properties;
                    }
                }

                currentSegment = nextSegment;
            }

            // A spline needs two points; with fewer, the curve reports no values.
            if (maturities.Count > 1)
            {
                Vector xs = new Vector(maturities.ToArray());
                Vector ys = new Vector(rates.ToArray());
                m_spline = new CubicSpline(xs, ys);
                MaturityStart = xs[0];
                MaturityEnd = maximumMaturity;
            }
            else
                m_spline = null;
        }

        public ObservationValue Rate(double maturity)
        {
            if (m_spline == null)
                return ObservationValue.Missing;
            // No extrapolation: maturities outside the fitted range give Missing.
            if (maturity < MaturityStart || maturity > MaturityEnd)
                return ObservationValue.Missing;
            return new ObservationValue(m_spline.CalculateY(maturity), m_properties);
        }

        public bool AnyValues => m_spline is not null;

        public double MaturityStart { get; }

        public double MaturityEnd { get; }
    }
}

/*
 * Computes a widened axis range so that markers with a pixel radius at the extreme data values fit
 * inside a plot of a given pixel width. With both extreme points given, CalculateMargin solves two
 * linear equations for both ends. With only one, a helper solves for that end and keeps the other
 * end of the range fixed. On a logarithmic axis, values pass through the natural log before
 * solving and through Math.Exp afterwards. Any case that cannot be satisfied returns a default
 * Range.
 */
using System;

namespace ZallaRen.WpfClient.ChartCommon
{
    public static class MarginUtilities
    {
        /// <summary>
        /// low and high pair the lowest and highest plotted values with the radius each needs;
        /// width is in pixels.
        /// </summary>
        public static Range<double> CalculateMargin(double width, Range<double> range, ValueSize<double>? low, ValueSize<double>? high, bool isLogarithmic)
        {
            if (width <= 0 || (!low.HasValue && !high.HasValue))
            {
                return new Range<double>();
            }
            if (low.HasValue && high.HasValue)
            {
                double r1 = low.Value.Radius;
                double r2 = high.Value.Radius;
                // Fails when both radii are non-positive or a marker is wider than half the width.
                if ((r1 <= 0.0 && r2 <= 0.0) || (width < r1 * 2.0) || (width < r2 * 2.0))
                {
                    return new Range<double>();
                }
                double v1 = low.Value.Value;
                double v2 = high.Value.Value;
                if (isLogarithmic)
                {
                    v1 = Math.Log(v1);
                    v2 = Math.Log(v2);
                }
                // Solves for a range in which v1 sits r1 pixels above min and v2 sits r2 pixels
                // below max. With width 100, v1 0, v2 80 and both radii 10, min is 800 / -80 = -10
                // and max is 80 + 80 * 10 / 80 = 90.
                double min = ((v2 * r1) + (v1 * (r2 - width))) / (r1 - width + r2);
                double max = v2 + ((v2 - v1) * r2 / (width - r1 - r2));
                if (isLogarithmic)
                {
                    min = Math.Exp(min);
                    max = Math.Exp(max);
                }
                // A minimum above the maximum means no range can place both markers.
                if (min > max)
                {
                    return new Range<double>();
                }
                return new Range<double>(min, max);
            }
            if (low.HasValue)
            {
                return CalculateMarginLow(width, range, low.Value, isLogarithmic);
            }
            else
            {
                return CalculateMarginHigh(width, range, high.Value, isLogarithmic);
            }
        }

        /// <summary>
        /// Keeps range.Maximum and solves for a minimum that puts low.Value low.Radius pixels above
        /// it. With width 100, radius 10, value 0 and maximum 90, min = (0 - 9) / 0.9 = -10.
        /// </summary>
        private static Range<double> CalculateMarginLow(double width, Range<double> range, ValueSize<double> low, bool isLogarithmic)
        {
            if (width < low.Radius * 2.0)
            {
                return new Range<double>();
            }
            double v1 = low.Value;
            double v2 = range.Maximum;
            if (isLogarithmic)
            {
                v1 = Math.Log(v1);
                v2 = Math.Log(v2);
            }
            double min = (v1 - (v2 * (low.Radius / width))) / (1.0 - (low.Radius / width));
            double max = range.Maximum;
            if (isLogarithmic)
            {
                min = Math.Exp(min);
            }
            if (min > max)
            {
                return new Range<double>();
            }
            return new Range<double>(min, max);
        }

        /// <summary>
        /// Mirror of CalculateMarginLow: keeps range.Minimum and solves for a maximum that puts
        /// high.Value high.Radius pixels below it.
        /// </summary>
        private static Range<double> CalculateMarginHigh(double width, Range<double> range, ValueSize<double> high, bool isLogarithmic)
        {
            if (width < high.Radius * 2.0)
            {
                return new Range<double>();
            }
            double v1 = high.Value;
            double v2 = range.Minimum;
            if (isLogarithmic)
            {
                v1 = Math.Log(v1);
                v2 = Math.Log(v2);
            }
            double min = range.Minimum;
            double max = (v1 - (v2 * (high.Radius / width))) / (1.0 - (high.Radius / width));
            if (isLogarithmic)
            {
                max = Math.Exp(max);
            }
            if (min > max)
            {
                return new Range<double>();
            }
            return new Range<double>(min, max);
        }
    }
}

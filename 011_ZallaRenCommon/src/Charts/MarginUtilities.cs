/*
 * Widens a data range so that marker shapes of a given radius at the lowest and/or highest values
 * fit inside the axis width. Each case solves the linear pixel mapping for new bounds, using
 * natural-log space for logarithmic axes. Any impossible case yields the default range.
 */
namespace ZallaRen.Common.Charts;

public static class MarginUtilities
{
    public static DataRange<double> CalculateMargin(double width, DataRange<double> range, ValueSize<double>? low, ValueSize<double>? high, bool isLogarithmic)
    {
        // A default range means no margin: no width, or no sizes at all.
        if (width <= 0 || (!low.HasValue && !high.HasValue))
        {
            return default;
        }

        if (low.HasValue && high.HasValue)
        {
            double lowWidth = low.Value.Radius;
            double highWidth = high.Value.Radius;

            // Fails when neither marker has a size, or when either radius exceeds half the width.
            if ((lowWidth <= 0 && highWidth <= 0) || width < (lowWidth * 2) || width < (highWidth * 2))
            {
                return default;
            }

            double lowValue = low.Value.Value;
            double highValue = high.Value.Value;

            // Logarithmic axes are solved on natural logs, and the results are brought back with
            // Exp.
            if (isLogarithmic)
            {
                lowValue = Math.Log(lowValue);
                highValue = Math.Log(highValue);
            }

            // Places lowValue lowWidth pixels from the start and highValue highWidth pixels from
            // the end. With width 100, low 0 radius 10 and high 80 radius 10, one pixel equals one
            // unit, so the range becomes -10 to 90.
            var min = (highValue * lowWidth + lowValue * (highWidth - width)) / (lowWidth - width + highWidth);
            var max = highValue + (highValue - lowValue) * highWidth / (width - lowWidth - highWidth);

            if (isLogarithmic)
            {
                min = Math.Exp(min);
                max = Math.Exp(max);
            }

            if (min > max)
            {
                return default;
            }

            return new DataRange<double>(min, max);
        }

        if (low.HasValue)
        {
            return CalculateMarginLow(width, range, low.Value, isLogarithmic);
        }

        return CalculateMarginHigh(width, range, high.Value, isLogarithmic);
    }

    /// <summary>
    /// Keeps range.Maximum and lowers the minimum so the low value sits low.Radius pixels in. With
    /// width 100, radius 10, low 0 and maximum 90, the minimum becomes -9/0.9 = -10.
    /// </summary>
    private static DataRange<double> CalculateMarginLow(double width, DataRange<double> range, ValueSize<double> low, bool isLogarithmic)
    {
        if (width < (low.Radius * 2))
        {
            return default;
        }

        double lowValue = low.Value;
        double rangeMax = range.Maximum;

        if (isLogarithmic)
        {
            lowValue = Math.Log(lowValue);
            rangeMax = Math.Log(rangeMax);
        }

        var min = (lowValue - rangeMax * (low.Radius / width)) / (1.0 - low.Radius / width);
        var max = range.Maximum;

        if (isLogarithmic)
        {
            min = Math.Exp(min);
        }

        if (min > max)
        {
            return default;
        }

        return new DataRange<double>(min, max);
    }

    /// <summary>
    /// Keeps range.Minimum and raises the maximum so the high value sits high.Radius pixels from
    /// the end. With width 100, radius 10, minimum 0 and high 90, the maximum becomes 100.
    /// </summary>
    private static DataRange<double> CalculateMarginHigh(double width, DataRange<double> range, ValueSize<double> high, bool isLogarithmic)
    {
        if (width < (high.Radius * 2))
        {
            return default;
        }

        double highValue = high.Value;
        double rangeMin = range.Minimum;

        if (isLogarithmic)
        {
            highValue = Math.Log(highValue);
            rangeMin = Math.Log(rangeMin);
        }

        var min = range.Minimum;
        var max = (highValue - rangeMin * (high.Radius / width)) / (1.0 - high.Radius / width);

        if (isLogarithmic)
        {
            max = Math.Exp(max);
        }

        if (min > max)
        {
            return default;
        }

        return new DataRange<double>(min, max);
    }
}

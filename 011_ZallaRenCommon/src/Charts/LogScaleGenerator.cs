/*
 * Produces a logarithmic axis scale on top of a ValueLogScaleCalculator, which supplies the
 * bottom, top, step ratio, tick count and automatic scaling. The constructor builds that
 * calculator, derives a scale factor from the chosen mode, and works out how many decimals to
 * show. Coordinate conversion works linearly in log base step of the value, through the nested
 * LogCoordinateCalculator. StepUp and StepDown move between minor ticks within one step interval,
 * so MinorTickMarkDivisions must be set to a positive value before they are called.
 */
using ZallaRen.Common.Enums;

namespace ZallaRen.Common.Charts;

public sealed class LogScaleGenerator : IScaleGenerator
{
    private readonly ChartScaleMode m_scaleMode;
    private readonly ValueLogScaleCalculator m_calculator;
    private readonly int m_decimals;
    private readonly int m_scaleFactor;

    public LogScaleGenerator(int decimals, ChartScaleMode scaleMode, double bottom, double top, double? step)
    {
        // Both calculator constructors throw when bottom exceeds top, so an inverted range
        // collapses to a single value instead.
        if (bottom > top)
        {
            top = bottom;
        }

        m_scaleMode = scaleMode;

        // With an explicit step, the calculator keeps the given bounds. Without one, it picks its
        // own bottom, step ratio and top.
        m_calculator =
            step.HasValue
                ? new ValueLogScaleCalculator(bottom, top, step.Value, scaleMode == ChartScaleMode.Automatic)
                : new ValueLogScaleCalculator(bottom, top, scaleMode == ChartScaleMode.Automatic);

        // Must run after m_calculator is assigned, because the automatic mode reads the
        // calculator's Scaling.
        m_scaleFactor = GenerateScaleFactor();
        m_decimals = decimals < 0 ? m_calculator.Decimals : decimals;

        // A negative decimals argument means automatic. When labels are scaled, the decimals are
        // recomputed from the tick values after multiplying them by ten to the scale factor.
        if (decimals < 0 && m_scaleFactor != 0)
        {
            m_decimals = ValueLogScaleCalculator.GetDecimalsForScale(m_calculator.Bottom, m_calculator.Step, m_calculator.TickMarks, m_scaleFactor);
        }
    }

    int IScaleGenerator.Decimals => m_decimals;

    int IScaleGenerator.ScaleFactor => m_scaleFactor;

    double IScaleGenerator.Top => m_calculator.Top;

    double IScaleGenerator.Bottom => m_calculator.Bottom;

    int IScaleGenerator.TickMarks => m_calculator.TickMarks;

    double IScaleGenerator.StepLength => m_calculator.Step;

    double IScaleGenerator.Origin => m_calculator.Bottom;

    public int MinorTickMarkDivisions { get; set; }

    IEnumerable<double> IScaleGenerator.GetMajorTickMarkValues(bool oneExtraTick)
    {
        // Tick i is bottom times step to the power i. With bottom 1, step 10 and three ticks, this
        // gives 1, 10 and 100, plus 1000 when oneExtraTick is set.
        var tickMarkCount = m_calculator.TickMarks;

        if (oneExtraTick)
        {
            tickMarkCount++;
        }

        for (var i = 0; i < tickMarkCount; ++i)
        {
            var value = m_calculator.Bottom * Math.Pow(m_calculator.Step, i);

            yield return value;
        }
    }

    /// <summary>
    /// Inverse of the LogCoordinateCalculator mapping. With bottom 1, top 100, step 10, length 200
    /// and no margins, range is 2, so coordinate 100 gives 10^(100*2/200) = 10.
    /// </summary>
    double IScaleGenerator.GetValueAtPosition(double coordinate, double length, double lowMargin, double highMargin, bool isReversed)
    {
        var bottomLog = Math.Log(m_calculator.Bottom, m_calculator.Step);
        var range = Math.Log(m_calculator.Top, m_calculator.Step) - bottomLog;
        var actualLength = Math.Max(length - lowMargin - highMargin, 0);

        if (range == 0)
        {
            range = 1e-234;
        }

        return isReversed
            ? Math.Pow(m_calculator.Step, (range / actualLength) * (highMargin + actualLength - coordinate)) * m_calculator.Bottom
            : Math.Pow(m_calculator.Step, ((coordinate - lowMargin) * range) / actualLength) * m_calculator.Bottom;
    }

    double IScaleGenerator.GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed)
    {
        var calculator = new LogCoordinateCalculator(m_calculator.Bottom, m_calculator.Top, length, lowMargin, highMargin, m_calculator.Step, isReversed);

        return calculator.GetPlotAreaCoordinate(value);
    }

    CoordinateCalculator<double> IScaleGenerator.GetCoordinateCalculator(double actualLength, double lowMargin, double highMargin, bool isReversed) =>
        new LogCoordinateCalculator(m_calculator.Bottom, m_calculator.Top, actualLength, lowMargin, highMargin, m_calculator.Step, isReversed);

    double IScaleGenerator.StepUp(double value)
    {
        // Finds the step interval [bottom*step^p, bottom*step^(p+1)] holding the value and splits
        // it into MinorTickMarkDivisions equal increments. Adding a third of an increment moves a
        // value already on a boundary to the next one. With bottom 1, step 10, 10 divisions and
        // value 19: start 10, incr 9, steps ceil(12/9) = 2, result 28.
        var power = (int)Math.Floor(Math.Log(value / m_calculator.Bottom, m_calculator.Step));
        var start = m_calculator.Bottom * Math.Pow(m_calculator.Step, power);
        var incr = ((m_calculator.Bottom * Math.Pow(m_calculator.Step, power + 1)) - start) / MinorTickMarkDivisions;
        var steps = (int)Math.Ceiling(((value - start) + (incr / 3)) / incr);

        return start + (incr * steps);
    }

    double IScaleGenerator.StepDown(double value)
    {
        // Mirrors StepUp, taking the interval whose top is at or above the value. For value 28:
        // power 2, start 10, incr 9, steps floor(15/9) = 1, result 19.
        var power = (int)Math.Ceiling(Math.Log(value / m_calculator.Bottom, m_calculator.Step));
        var start = m_calculator.Bottom * Math.Pow(m_calculator.Step, power - 1);
        var incr = ((m_calculator.Bottom * Math.Pow(m_calculator.Step, power)) - start) / MinorTickMarkDivisions;
        var steps = (int)Math.Floor(((value - start) - (incr / 3)) / incr);

        return start + (incr * steps);
    }

    private int GenerateScaleFactor()
    {
        // Fixed modes give negative powers of ten, which divide tick values by a thousand, a
        // million and so on. Any other mode uses the calculator's automatic Scaling.
        return m_scaleMode switch
        {
            ChartScaleMode.None => 0,
            ChartScaleMode.Thousands => -3,
            ChartScaleMode.Millions => -6,
            ChartScaleMode.Billions => -9,
            ChartScaleMode.Trillions => -12,
            _ => m_calculator?.Scaling ?? 0
        };
    }

    /// <summary>
    /// Maps a value linearly in log base step onto the plot length. With bottom 1, top 1000, step
    /// 10, length 300 and no margins, the multiplier is 100, so value 100 lands at 200.
    /// </summary>
    private sealed class LogCoordinateCalculator : CoordinateCalculator<double>
    {
        /// <summary>
        /// Results more than this many axis lengths outside the axis are clamped to that distance.
        /// </summary>
        private const double Ratio = 100;

        private readonly double m_offset;

        private readonly double m_multiplier;

        private readonly double m_minimum;

        private readonly double m_step;

        private readonly double m_lengthRatio;

        private readonly double m_length;

        public LogCoordinateCalculator(double minimum, double maximum, double length, double lowMargin, double highMargin, double step, bool isReverse)
        {
            var bottomLog = Math.Log(minimum, step);
            var range = Math.Log(maximum, step) - bottomLog;
            var actualLength = Math.Max(length - lowMargin - highMargin, 0);

            // A bottom equal to top would make range a zero divisor.
            if (range == 0)
            {
                range = 1e-234;
            }

            m_minimum = bottomLog;
            m_multiplier = actualLength / range;

            // In reverse, bottom maps to highMargin + actualLength and the coordinate decreases as
            // the value grows.
            if (isReverse)
            {
                m_offset = highMargin + actualLength;
                m_multiplier = -m_multiplier;
            }
            else
            {
                m_offset = lowMargin;
            }

            m_step = step;

            m_length = length;
            m_lengthRatio = length * Ratio;
        }

        public override double GetPlotAreaCoordinate(double value)
        {
            // A value of zero or less has no logarithm, so it yields NaN, which
            // TryCalculateCoordinate reports as failure.
            if (double.IsNaN(value) || value <= 0)
            {
                return double.NaN;
            }

            var result = m_offset + ((Math.Log(value, m_step) - m_minimum) * m_multiplier);

            if (result < 0)
            {
                if (-result / m_length > Ratio)
                {
                    result = -m_lengthRatio;
                }
            }
            else if (result > m_length)
            {
                if (((result - m_length) / m_length) > Ratio)
                {
                    result = m_length + m_lengthRatio;
                }
            }
            return result;
        }
    }
}

/*
 * Computes the layout of a logarithmic axis: bottom, top, a multiplicative step between major
 * ticks, the tick count, label decimals, and an optional power-of-three scaling. One constructor
 * chooses all of these from a data range. The other takes bounds and step as given. Both replace
 * non-positive bounds, because a log axis needs positive values.
 */
using ZallaRen.Common.Numerics;

namespace ZallaRen.Common.Charts;

public sealed class ValueLogScaleCalculator
{
    /// <summary>
    /// Chooses bottom, step and top itself, then, when autoScaling is set, a scaling that also
    /// resets Decimals if it is nonzero.
    /// </summary>
    public ValueLogScaleCalculator(double low, double high, bool autoScaling)
    {
        if (low > high)
        {
            throw new ArgumentOutOfRangeException(nameof(low), low, "The low value must be lower than the high value.");
        }

        Init(low, high);

        if (autoScaling)
        {
            InitScaling();

            if (Scaling != 0)
            {
                Decimals = GetDecimalsForScale(Bottom, Step, TickMarks, Scaling);
            }
        }
        else
        {
            Scaling = 0;
        }
    }

    public ValueLogScaleCalculator(double bottom, double top, double step, bool autoScaling)
    {
        if (step <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(step), step, "The step length must be > 0.");
        }

        if (bottom > top)
        {
            throw new ArgumentOutOfRangeException(nameof(bottom), bottom, "The bottom must be lower than the top.");
        }

        // Top drops to 1 if not positive. Bottom then becomes 0.1, or half of top when top is at
        // most 0.1.
        if (top <= 0)
        {
            top = 1;
        }

        if (bottom <= 0)
        {
            bottom = top <= 0.1 ? top / 2 : 0.1;
        }

        Bottom = bottom;
        Top = top;
        Step = step;

        // The tick count is the whole number of step ratios between bottom and top. With bottom 1,
        // top 1000 and step 10, it is 3, giving 4 tick marks. Top is not snapped onto a tick.
        double tickCountRaw = Math.Log10(top / bottom);
        int tickCount = (int)(tickCountRaw / Math.Log10(Step));

        // Caps the count at 1000 and widens Step so that 1000 steps still span the range.
        if (tickCount > 1000)
        {
            tickCount = 1000;
            Step = Math.Pow(10.0, tickCountRaw / tickCount);
        }

        TickMarks = tickCount + 1;

        if (autoScaling)
        {
            InitScaling();
        }
        else
        {
            Scaling = 0;
        }

        Decimals = GetDecimalsForScale(Bottom, Step, TickMarks, Scaling);
    }

    public double Top { get; private set; }

    public double Bottom { get; private set; }

    public double Step { get; private set; }

    public int Decimals { get; private set; }

    public int TickMarks { get; private set; }

    public int Scaling { get; private set; }

    private void Init(double low, double high)
    {
        if (high <= 0)
        {
            high = 1;
        }

        if (low <= 0)
        {
            low = high <= 0.1 ? high / 2 : 0.1;
        }

        bool adjustDecimals = false;

        #region Generate bottom value

        // Bottom is the power of ten one below low's. The int cast truncates toward zero, so low
        // 0.05 gives power -2, bottom 0.01 and 2 decimals.
        if (low <= 1)
        {
            int power = (int)Math.Log10(low) - 1;
            Decimals = -power;
            Bottom = Math.Pow(10.0, power);
        }
        else
        {
            // Rounds four times low down to its leading digit, then divides by four. Low 37 gives
            // 148, then 100, then a bottom of 25.
            double value = low * 4.0;
            int power = (int)Math.Log10(value);
            double pow = Math.Pow(10.0, power);
            Bottom = (Math.Floor(value / pow) * pow) / 4.0;

            adjustDecimals = true;
        }

        #endregion

        #region Calculate range magnitude and tick count

        // Counts the decades between bottom and high.
        double tickCountRaw = Math.Log10(high / Bottom);

        // Check if we are below double.MinValue / double.MaxValue
        if (double.IsInfinity(tickCountRaw))
        {
            // An infinite decade count is replaced by 306.
            tickCountRaw = 102 * 3;
        }

        // The step grows with the span. Three decades give ceil(10^0.3) = 2, so step 2, 10 step
        // counts, 11 tick marks, and, with bottom 1, a top of 1024.
        double tickCount = Math.Ceiling(Math.Pow(10.0, tickCountRaw / 10d));

        // We want the step length to be 1, 2, 4 or 10 times a power of ten
        double cPower = Math.Pow(10, Math.Floor(Math.Log10(tickCount)));
        double cCheck = Math.Floor(tickCount / cPower);

        if (cCheck > 4)
        {
            cCheck = 10;
        }
        else if (cCheck > 2)
        {
            cCheck = 4;
        }
        else if (cCheck > 1)
        {
            cCheck = 2;
        }
        else
        {
            cCheck = 1;
        }

        // The step ratio is never below 2.
        Step = Math.Max(2, cCheck * cPower);
        int tickCountInt = (int)Math.Ceiling(tickCountRaw / Math.Log10(Step));
        TickMarks = tickCountInt + 1;

        #endregion

        // Top is snapped up to the last tick, so it can exceed high.
        Top = Math.Pow(Step, tickCountInt) * Bottom;

        if (adjustDecimals)
        {
            // Scaling is still 0 here, because InitScaling runs only after Init.
            Decimals = GetDecimalsForScale(Bottom, Step, TickMarks, Scaling);
        }
    }

    private void InitScaling()
    {
        double bottom = Bottom;

        // Bottoms at or below 1e-40 get no scaling.
        if (bottom > 1e-40)
        {
            // getting magnitude of value to use as a scale factor
            Scaling = (int)Math.Floor(Math.Log10(bottom)) / 3 * -3;

            if (Math.Abs(Scaling) < 6)
            {
                Scaling = 0;
            }
        }
        else
        {
            Scaling = 0;
        }
    }

    /// <summary>
    /// Returns the largest scale that GetDoubleInfo reports over all tick values after multiplying
    /// them by ten to the scaleFactor. Values it rejects are skipped, and zero ticks give 0.
    /// </summary>
    public static int GetDecimalsForScale(double bottom, double step, int tickMarks, int scaleFactor)
    {
        int maxCount = 0;

        for (int i = 0; i < tickMarks; ++i)
        {
            double d = bottom * Math.Pow(step, i) * Math.Pow(10, scaleFactor);

            if (NumericalUtilities.GetDoubleInfo(d, out var _, out var _, out var scale))
            {
                if (scale > maxCount)
                {
                    maxCount = scale;
                }
            }
        }

        return maxCount;
    }
}

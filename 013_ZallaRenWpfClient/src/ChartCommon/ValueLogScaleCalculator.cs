/*
 * Works out a logarithmic axis: a bottom, a ratio step between major ticks, a tick count, a top, a
 * power-of-ten scaling and a decimal count. The three-argument constructor fits a rounded scale
 * around a low/high pair. The four-argument one keeps the caller's bottom, top and step, shrinking
 * the step if needed to cap ticks at 1001. Both replace non-positive ends, since they have no
 * logarithm. Decimals come from GetDecimalsForScale, which LogScaleGenerator also calls with its
 * own scale factor.
 */
using ZallaRen.Utilities;
using System;

namespace ZallaRen.WpfClient.ChartCommon
{
    public sealed class ValueLogScaleCalculator
    {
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
                // Init has worked out decimals with Scaling still 0, so they are recomputed once a
                // nonzero scaling exists.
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
            // Non-positive ends are replaced: top becomes 1, and bottom becomes 0.1, or half of
            // top when top is at most 0.1.
            if (top <= 0.0)
            {
                top = 1d;
            }
            if (bottom <= 0.0)
            {
                if (top <= 0.1)
                {
                    bottom = top / 2d;
                }
                else
                {
                    bottom = 0.1;
                }
            }
            Bottom = bottom;
            Top = top;
            Step = step;

            double powerDifference = Math.Log10(top / bottom);
            // The cast truncates, so with bottom 1, top 1000 and step 10 there are 3 intervals and
            // 4 tick marks; if the ratio is not a whole power of step, the last tick falls below
            // top.
            int numberOfTicks = (int)(powerDifference / Math.Log10(Step));
            // Caps the count at 1000 intervals and replaces Step with the ratio that spans the
            // range in exactly that many.
            if (numberOfTicks > 1000)
            {
                numberOfTicks = 1000;
                Step = Math.Pow(10, powerDifference / numberOfTicks);
            }
            TickMarks = numberOfTicks + 1;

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

        public double Top
        {
            get;
            private set;
        }

        public double Bottom
        {
            get;
            private set;
        }

        public double Step
        {
            get;
            private set;
        }

        public int Decimals
        {
            get;
            private set;
        }

        public int TickMarks
        {
            get;
            private set;
        }

        public int Scaling
        {
            get;
            private set;
        }

        private void Init(double low, double high)
        {
            if (high <= 0.0)
            {
                high = 1.0;
            }
            if (low <= 0.0)
            {
                if (high <= 0.1)
                {
                    low = high / 2.0;
                }
                else
                {
                    low = 0.1;
                }
            }

            bool updateDecimals = false;
            // The cast truncates toward zero, so low 0.05 gives (int)(-1.30) - 1 = -2, a bottom of
            // 0.01 and 2 decimals.
            if (low <= 1.0)
            {
                int powerBottom = (int)Math.Log10(low) - 1;
                Decimals = -powerBottom;
                Bottom = Math.Pow(10, powerBottom);
            }
            else
            {
                // Rounds low down to a quarter of a leading digit: low 37 gives d 148, v 100, and
                // bottom floor(1.48) * 100 / 4 = 25.
                double d = low * 4.0;
                int val = (int)Math.Log10(d);
                double v = Math.Pow(10, val);
                Bottom = Math.Floor(d / v) * v / 4.0;
                updateDecimals = true;
            }

            double powerDifference = Math.Log10(high / Bottom);
            // An infinite ratio is replaced by a fixed 306 powers of ten so the step arithmetic
            // below stays finite.
            if (Double.IsInfinity(powerDifference))
            {
                powerDifference = 306;
            }

            // The tenth root of the ratio aims at about ten intervals; its leading digit is
            // rounded to 1, 2, 4 or 10, and Step is never below 2. With bottom 0.01 and high 1000
            // the ratio is 10^5, the tenth root 3.16 rounds up to 4, and Step is 4.
            double tenthRoot = Math.Ceiling(Math.Pow(10, (powerDifference / 10)));
            double largeStepFirstDigit = Math.Pow(10, Math.Floor(Math.Log10(tenthRoot)));
            double firstDigit = Math.Floor(tenthRoot / largeStepFirstDigit);

            if (firstDigit > 4)
            {
                firstDigit = 10;
            }
            else if (firstDigit > 2)
            {
                firstDigit = 4;
            }
            else if (firstDigit > 1)
            {
                firstDigit = 2;
            }
            else
            {
                firstDigit = 1;
            }

            Step = Math.Max(2, firstDigit * largeStepFirstDigit);

            int numberOfTicks = (int)Math.Ceiling(powerDifference / Math.Log10(Step));
            TickMarks = numberOfTicks + 1;
            // Top is extended to the first power of Step at or above high. Continuing the example,
            // ceil(5 / 0.602) = 9 intervals, 10 tick marks and a top of 4^9 * 0.01 = 2621.44.
            Top = Math.Pow(Step, numberOfTicks) * Bottom;
            if (updateDecimals)
            {
                Decimals = GetDecimalsForScale(Bottom, Step, TickMarks, Scaling);
            }
        }

        /// <summary>
        /// Only Bottom drives scaling here. Bottom 2e7 gives floor(log10) 7, integer division by 3
        /// gives 2, and Scaling is -6. Magnitudes below 6 fall back to 0.
        /// </summary>
        private void InitScaling()
        {
            double value = Bottom;
            if (value > 1e-40)
            {
                Scaling = (int)Math.Floor(Math.Log10(value)) / 3 * -3;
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
        /// Multiplies each tick value by 10^scaleFactor and keeps the largest exponent
        /// NumericalUtilities.GetDoubleInfo reports; ticks it rejects are ignored, and the result
        /// is 0 if none pass.
        /// </summary>
        public static int GetDecimalsForScale(double bottom, double step, int tickMarks, int scaleFactor)
        {
            int result = 0;
            for (int i = 0; i < tickMarks; i++)
            {
                int exponent;
                bool sign;
                int digits;
                if (NumericalUtilities.GetDoubleInfo((bottom * Math.Pow(step, i)) * Math.Pow(10.0, scaleFactor), out sign, out digits, out exponent))
                {
                    if (exponent > result)
                    {
                        result = exponent;
                    }
                }
            }
            return result;
        }
    }
}

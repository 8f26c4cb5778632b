/*
 * Linear counterpart of ValueLogScaleCalculator. The three-argument constructor picks a step of 1,
 * 2.5 or 5 times a power of ten, aiming at about five intervals. It aligns bottom and top to that
 * step and derives the tick count, decimals and scaling. The four-argument constructor keeps the
 * caller's bottom, top and step and derives only decimals and the tick count. It replaces the step
 * when the count falls outside 1..1000.
 */
using ZallaRen.Utilities;
using System;

namespace ZallaRen.WpfClient.ChartCommon
{
    public sealed class ValueScaleCalculator
    {
        public ValueScaleCalculator(double low, double high, bool autoScaling)
        {
            if (low > high)
            {
                throw new ArgumentOutOfRangeException(nameof(low), low, "The low value must be lower than the high value.");
            }
            Init(low, high, false);
            if (autoScaling)
            {
                InitScaling();
            }
            else
            {
                Scaling = 0;
            }
        }

        /// <summary>
        /// Bottom, Top and Step are assigned before Init, because manual Init reads them rather
        /// than computing them.
        /// </summary>
        public ValueScaleCalculator(double bottom, double top, double step, bool autoScaling)
        {
            if (step <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(step), step, "The step length must be > 0.");
            }
            if (bottom > top)
            {
                throw new ArgumentOutOfRangeException(nameof(bottom), bottom, "The bottom must be lower than the top.");
            }
            Bottom = bottom;
            Top = top;
            Step = step;
            Init(bottom, top, true);
            // With bottom 0, top 1 and step 0.0001, the first pass gives 10001 ticks, so the step
            // becomes 0.001 and the second pass gives 1001.
            if (TickMarks <= 0 || TickMarks > 1000)
            {
                Step = (Top - Bottom) / 1000d;
                Init(bottom, top, true);
            }
            if (autoScaling)
            {
                InitScaling();
            }
            else
            {
                Scaling = 0;
            }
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

        public int Scaling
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

        /// <summary>
        /// Scales the step by 10^scaling and rounds it to StepValueDigits before asking
        /// NumericalUtilities for its digits; returns 0 when that call fails.
        /// </summary>
        public static int GetDecimalsForScale(double step, double scaling)
        {
            int result;
            bool b;
            int i;
            if (NumericalUtilities.GetDoubleInfo(NumericalUtilities.RoundValue(Math.Abs(step * Math.Pow(10.0, scaling)), StepValueDigits), out b, out i, out result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }

        private void Init(double low, double high, bool manual)
        {
            double minimum = low;
            double maximum = high;

            double range = maximum - minimum;
            // For a nonzero minimum the range becomes 10 percent of its size plus 0.1, e.g. 50
            // becomes 50..55.1.
            if (range == 0.0)
            {
                maximum = minimum + 0.1*Math.Abs(minimum) + 0.1; // +0.1 needed, if minimum = 0.0
                range = maximum - minimum;
            }
            double rangePerTick = range / 5.0;   // 5 major ticks on the main ax
            double rangePerTickNormalized = rangePerTick;
            int exponent = 0;
            // Normalizes the per-tick range into 10..100 while counting powers of ten; both loops
            // are bounded so they end even if the value never reaches that band.
            while (rangePerTickNormalized < 10 && exponent < 10000)
            {
                rangePerTickNormalized *= 10;
                exponent++;
            }
            while (rangePerTickNormalized > 100 && exponent > -10000)
            {
                rangePerTickNormalized /= 10;
                exponent--;
            }

            // rangePerTickPow is a power of 10.
            double rangePerTickPow = rangePerTick / rangePerTickNormalized;

            double niceRange;
            if (rangePerTickNormalized < 25.0)
            {
                niceRange = 10.0;
            }
            else if (rangePerTickNormalized < 50.0)
            {
                niceRange = 25.0;
            }
            else
            {
                niceRange = 50.0;
            }

            // bottom and top
            if (manual)
            {
                int digits;
                bool b;
                int i;
                if (NumericalUtilities.GetDoubleInfo(Step, out b, out i, out digits))
                {
                    Decimals = digits;
                }
                if (NumericalUtilities.GetDoubleInfo(Bottom, out b, out i, out digits) && digits > Decimals)
                {
                    Decimals = digits;
                }
            }
            else
            {
                Step = NumericalUtilities.RoundValue(niceRange * rangePerTickPow, StepValueDigits);
                Bottom = Step * Math.Floor(minimum / Step);
                Top = Step * Math.Ceiling(maximum / Step);
                // The 10 and 50 steps need one decimal fewer than the 25 step. A range of 37 gives
                // 7.4 per tick, normalized 74 with exponent 1, so the step is 5 with 0 decimals.
                if (niceRange != 25.0)
                {
                    exponent--;
                }
                Decimals = exponent <= 0 ? 0 : exponent;
            }

            // The small epsilon keeps a quotient that floating point lands just below a whole
            // number, such as 0.3 / 0.1 = 2.9999999999999996, from losing a tick.
            TickMarks = (int)Math.Floor((Top - Bottom) / Step + 0.000000001) + 1;
        }

        private void InitScaling()
        {
            // The larger absolute end drives scaling: a top of 3e9 gives floor(log10) 9 and
            // Scaling -9.
            double value = Math.Max(Math.Abs(Top), Math.Abs(Bottom));
            if (value > 1e-40)
            {
                Scaling = (int)Math.Floor(Math.Log10(value)) / 3 * -3;
                if (Math.Abs(Scaling) < 6)
                {
                    Scaling = 0;
                }
                if (Scaling != 0)
                {
                    // Recalculate decimals if scalefactor is not auto
                    Decimals = GetDecimalsForScale(Step, Scaling);
                }
            }
            else
            {
                Scaling = 0;
            }
        }

        /// <summary>
        /// Number of digits a generated or scaled step is rounded to before it is used or measured.
        /// </summary>
        private const int StepValueDigits = 7;
    }
}

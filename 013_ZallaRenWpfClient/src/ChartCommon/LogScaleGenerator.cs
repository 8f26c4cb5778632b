/*
 * Builds a logarithmic axis from a ValueLogScaleCalculator. The constructor clamps an inverted
 * range and builds the calculator, auto-fitted or with a fixed ratio step. It then picks a
 * power-of-ten scale factor from the scale mode, and takes decimals from the caller or from the
 * calculator. Major ticks are Bottom times Step raised to successive powers. Coordinate mapping
 * places log base Step of a value linearly between the margins, either directly in the two mapping
 * methods or through the nested cached calculators. StepUp and StepDown move between equal linear
 * subdivisions of one Step segment and depend on MinorTickMarkDivisions holding a positive count.
 */
using ZallaRen.Analytics.Analyses;
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.ChartCommon
{
    public sealed class LogScaleGenerator : IScaleGenerator
    {
        public LogScaleGenerator(int decimals, ChartScaleMode scaleMode, double bottom, double top, double? step)
        {
            // Raising top to bottom keeps the calculator constructors from throwing on an inverted
            // range.
            if (bottom > top)
            {
                top = bottom;
            }

            m_scaleMode = scaleMode;
            // Auto-scaling is requested from the calculator only in Auto mode; a given step
            // selects the constructor that keeps the caller's ratio step.
            m_calculator = step == null ? new ValueLogScaleCalculator(bottom, top, scaleMode == ChartScaleMode.Auto) : new ValueLogScaleCalculator(bottom, top, step.Value, scaleMode == ChartScaleMode.Auto);
            // Must run after m_calculator is assigned, because the Auto case reads the
            // calculator's Scaling.
            m_scaleFactor = GenerateScaleFactor();

            // A negative decimals argument means the caller wants the value derived; otherwise the
            // caller's count is used as is.
            m_decimals = decimals < 0 ? m_calculator.Decimals : decimals;
            if (decimals < 0 && m_scaleFactor != 0)
            {
                // Recalculate decimals if scalefactor is not auto
                m_decimals = ValueLogScaleCalculator.GetDecimalsForScale(m_calculator.Bottom, m_calculator.Step, m_calculator.TickMarks, m_scaleFactor);
            }
        }

        int IScaleGenerator.Decimals
        {
            get
            {
                return m_decimals;
            }
        }

        int IScaleGenerator.ScaleFactor
        {
            get
            {
                return m_scaleFactor;
            }
        }

        double IScaleGenerator.Top
        {
            get
            {
                return m_calculator.Top;
            }
        }

        double IScaleGenerator.Bottom
        {
            get
            {
                return m_calculator.Bottom;
            }
        }

        int IScaleGenerator.TickMarks
        {
            get
            {
                return m_calculator.TickMarks;
            }
        }

        double IScaleGenerator.StepLength
        {
            get
            {
                return m_calculator.Step;
            }
        }

        /// <summary>
        /// The origin is Bottom rather than zero, because zero has no logarithm.
        /// </summary>
        double IScaleGenerator.Origin
        {
            get
            {
                return m_calculator.Bottom;
            }
        }

        public int MinorTickMarkDivisions
        {
            get;
            set;
        }

        /// <summary>
        /// With Bottom 0.1, Step 10 and 4 tick marks this yields 0.1, 1, 10, 100; oneExtraTick adds
        /// 1000.
        /// </summary>
        IEnumerable<double> IScaleGenerator.GetMajorTickMarkValues(bool oneExtraTick)
        {
            int ticks = m_calculator.TickMarks;
            if (oneExtraTick)
            {
                ticks++;
            }
            for (int i = 0; i < ticks; i++)
            {
                double value = m_calculator.Bottom * Math.Pow(m_calculator.Step, i);
                yield return value;
            }
        }

        /// <summary>
        /// Inverse of GetPlotAreaCoordinate: the pixel fraction of the plot area times the log span
        /// gives the exponent above Bottom. With Bottom 1, Top 100, Step 10, low margin 0, plot
        /// area 200 and coordinate 100, the result is 10^(100 * 2 / 200) = 10.
        /// </summary>
        double IScaleGenerator.GetValueAtPosition(double coordinate, double length, double lowMargin, double highMargin, bool isReversed)
        {
            double minimum = Math.Log(m_calculator.Bottom, m_calculator.Step);
            double maximum = Math.Log(m_calculator.Top, m_calculator.Step) - minimum;
            double plotarea = Math.Max(length - lowMargin - highMargin, 0.0);
            // A zero log span (Bottom equal to Top) is replaced by a tiny positive number, the
            // same guard used where the span is a divisor.
            if (maximum == 0.0)
            {
                maximum = 1e-234;
            }
            // When reversed, distances are measured down from highMargin + plotarea, which is
            // where Bottom sits.
            if (isReversed)
            {
                return Math.Pow(m_calculator.Step, ((maximum / plotarea) * ((highMargin + plotarea) - coordinate))) * m_calculator.Bottom;
            }
            return Math.Pow(m_calculator.Step, (((coordinate - lowMargin) * maximum) / plotarea)) * m_calculator.Bottom;
        }

        double IScaleGenerator.GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed)
        {
            // A non-positive value has no logarithm, so it gets no coordinate.
            if (value <= 0.0)
            {
                return Double.NaN;
            }
            double minimum = Math.Log( m_calculator.Bottom, m_calculator.Step);
            double maximum = Math.Log(m_calculator.Top, m_calculator.Step) - minimum;
            double plotarea = Math.Max(length - lowMargin - highMargin, 0.0);
            if (maximum == 0.0)
            {
                maximum = 1e-234;
            }
            if (isReversed)
            {
                return highMargin + plotarea - ((Math.Log(value,m_calculator.Step) - minimum) * (plotarea / maximum));
            }
            // With Bottom 1, Top 100, Step 10, low margin 10 and plot area 200, the value 10 maps
            // to 10 + 1 * (200 / 2) = 110.
            return lowMargin + ((Math.Log(value,m_calculator.Step) - minimum) * (plotarea / maximum));
        }

        /// <summary>
        /// The nested calculators compute the log minimum, multiplier and offset once, instead of
        /// on every call as the two methods above do.
        /// </summary>
        CoordinateCalculator IScaleGenerator.GetCoordinateCalculator(double actualLength, double lowMargin, double highMargin, bool isReversed)
        {
            if (isReversed)
            {
                return new ReversedLogCoordinateCalculator(m_calculator.Bottom, m_calculator.Top, actualLength, lowMargin, highMargin, m_calculator.Step);
            }
            return new LogCoordinateCalculator(m_calculator.Bottom, m_calculator.Top, actualLength, lowMargin, highMargin, m_calculator.Step);
        }

        /// <summary>
        /// Finds the Step segment that holds the value and splits it into MinorTickMarkDivisions
        /// equal linear parts. Adding a third of a part before the ceiling skips a boundary the
        /// value already sits on or near. With Bottom 1, Step 10 and 5 divisions, each part is 1.8,
        /// and the value 2 steps up to 2.8.
        /// </summary>
        double IScaleGenerator.StepUp(double value)
        {
            int index = (int)Math.Floor(Math.Log(value / m_calculator.Bottom, m_calculator.Step));
            double lowerValueOfSegment = m_calculator.Bottom * Math.Pow(m_calculator.Step, index);
            double range = ((m_calculator.Bottom * Math.Pow(m_calculator.Step, index + 1)) - lowerValueOfSegment) / MinorTickMarkDivisions;
            int subDivisionIndex = (int)Math.Ceiling((value - lowerValueOfSegment + (range / 3)) / range);
            return lowerValueOfSegment + (range * subDivisionIndex);
        }

        /// <summary>
        /// Uses Math.Ceiling so that a value exactly on a power of Step falls in the segment below;
        /// subtracting a third of a part skips the boundary it sits on. With Bottom 1, Step 10 and
        /// 5 divisions, 2.8 steps down to 1 and 10 steps down to 8.2.
        /// </summary>
        double IScaleGenerator.StepDown(double value)
        {
            int index = (int)Math.Ceiling(Math.Log(value / m_calculator.Bottom, m_calculator.Step));
            double lowerValueOfSegment = m_calculator.Bottom * Math.Pow(m_calculator.Step, index - 1);
            double d = ((m_calculator.Bottom * Math.Pow(m_calculator.Step, index)) - lowerValueOfSegment) / MinorTickMarkDivisions;
            int subDivisionIndex = (int)Math.Floor((value - lowerValueOfSegment - (d / 3)) / d);
            return lowerValueOfSegment + (d * subDivisionIndex);
        }

        /// <summary>
        /// Fixed modes give negative exponents because values are multiplied by 10^factor for
        /// display; Thousands turns 25000 into 25.
        /// </summary>
        private int GenerateScaleFactor()
        {
            switch (m_scaleMode)
            {
                case ChartScaleMode.No:
                    return 0;
                case ChartScaleMode.Thousands:
                    return -3;
                case ChartScaleMode.Millions:
                    return -6;
                case ChartScaleMode.Billions:
                    return -9;
                case ChartScaleMode.Trillions:
                    return -12;
                case ChartScaleMode.Auto:
                default:
                    // Auto and any mode not listed use the calculator's own Scaling, which is 0
                    // when auto-scaling was off.
                    return m_calculator?.Scaling ?? 0;
            }
        }

        private readonly ChartScaleMode m_scaleMode;
        private readonly ValueLogScaleCalculator m_calculator;
        private readonly int m_decimals;
        private readonly int m_scaleFactor;

        /// <summary>
        /// Maps a value to lowMargin + (log base step of value - log base step of minimum) *
        /// plotarea / log span.
        /// </summary>
        private sealed class LogCoordinateCalculator : CoordinateCalculator
        {
            public LogCoordinateCalculator(double minimum, double maximum, double length, double lowMargin, double highMargin, double step)
                : base(length)
            {
                double min = Math.Log(minimum, step);
                double max = Math.Log(maximum, step) - min;
                double plotarea = Math.Max(length - lowMargin - highMargin, 0.0);
                if (max == 0.0)
                {
                    max = 1e-234;
                }
                m_minimum = min;
                m_multiplier = plotarea / max;
                m_offset = lowMargin;
                m_step = step;
            }

            protected override double CalculateCoordinateCore(double value)
            {
                if (value <= 0.0)
                {
                    return Double.NaN;
                }
                return m_offset + ((Math.Log(value,m_step) - m_minimum)) * m_multiplier;
            }

            private readonly double m_offset;
            private readonly double m_multiplier;
            private readonly double m_minimum;
            private readonly double m_step;
        }

        /// <summary>
        /// Bottom maps to highMargin + plotarea, and larger values move toward highMargin.
        /// </summary>
        private sealed class ReversedLogCoordinateCalculator : CoordinateCalculator
        {
            public ReversedLogCoordinateCalculator(double minimum, double maximum, double length, double lowMargin, double highMargin, double step)
                : base(length)
            {
                double min = Math.Log( minimum, step);
                double max = Math.Log(maximum, step) - min;
                double plotarea = Math.Max(length - lowMargin - highMargin, 0.0);
                if (max == 0.0)
                {
                    max = 1e-234;
                }
                m_minimum = min;
                m_multiplier = plotarea / max;
                m_offset = highMargin + plotarea;
                m_step = step;
            }

            protected override double CalculateCoordinateCore(double value)
            {
                if (value <= 0.0)
                {
                    return Double.NaN;
                }
                return (m_offset) - ((Math.Log(value,m_step) - m_minimum)) * m_multiplier;
            }

            private readonly double m_offset;
            private readonly double m_multiplier;
            private readonly double m_minimum;
            private readonly double m_step;
        }
    }
}

/*
 * Makes an axis snap to a list of grading values, on top of another scale generator. The
 * constructor uses the spacing of the first two gradings as the step. It moves bottom and top onto
 * grading-aligned values, then passes the adjusted range and step to the supplied factory. Every
 * axis property and coordinate method is forwarded to the generator the factory returns. StepUp
 * and StepDown instead walk the grading list itself, moving to the neighbouring grading when the
 * value matches one exactly.
 */
using ZallaRen.Utilities;
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.ChartCommon
{
    public sealed class GradingScaleGenerator : IScaleGenerator
    {
        /// <summary>
        /// The factory receives the adjusted bottom, top and step. The index searches below treat
        /// the gradings as ascending and evenly spaced.
        /// </summary>
        public GradingScaleGenerator(double bottom, double top, Func<double, double, double?, IScaleGenerator> func, IReadOnlyList<Grading> gradings)
        {
            AllGradings = gradings;
            double gradingStep;
            // With fewer than two gradings there is no spacing to use, so the step is 1 and the
            // range is widened outward to whole numbers, e.g. 2.3..7.1 becomes 2..8.
            if (gradings.Count > 1)
            {
                gradingStep = gradings[1].Value - gradings[0].Value;
                // Snapping happens only when the grading span overlaps [bottom, top]; otherwise
                // bottom and top pass through unchanged with the grading step.
                if (gradings[0].Value <= top && gradings[gradings.Count - 1].Value >= bottom)
                {
                    // Steps back one grading when the first one at or above bottom is not exactly
                    // bottom, so bottom stays covered. With gradings 0, 10, 20 and bottom 5, index
                    // 1 (value 10) becomes index 0 (value 0).
                    int startIndex = gradings.IndexOf(g => g.Value >= bottom);
                    if (startIndex > 0 && gradings[startIndex].Value != bottom)
                    {
                        startIndex--;
                    }
                    // Mirror of the start search: with gradings 0, 10, 20 and top 15, index 1
                    // (value 10) advances to index 2 (value 20).
                    int endIndex = gradings.LastIndexOf(g => g.Value <= top);
                    if (endIndex + 1 < gradings.Count && gradings[endIndex].Value != top)
                    {
                        endIndex++;
                    }
                    // A positive diff means the nearest grading is above bottom, so bottom is
                    // moved down by whole steps. With gradings 0, 10, 20 and bottom -25, the
                    // result is 0 - 10 * 3 = -30.
                    double diff = gradings[startIndex].Value - bottom;
                    if (diff > 0.0)
                    {
                        bottom = gradings[startIndex].Value - (gradingStep * Math.Ceiling(diff / gradingStep));
                    }
                    else if (diff < 0)
                    {
                        // A negative diff means the chosen grading lies below bottom, so bottom
                        // snaps down to it, e.g. 5 becomes 0.
                        bottom = gradings[startIndex].Value;
                    }
                    // Mirror for top: with gradings 0, 10, 20 and top 35, diff is 15 and top
                    // becomes 20 + 10 * Math.Ceiling(1.5) = 40.
                    diff = top - gradings[endIndex].Value;
                    if (diff > 0.0)
                    {
                        top = gradings[endIndex].Value + (gradingStep * Math.Ceiling(diff / gradingStep));
                    }
                    else if (diff < 0)
                    {
                        // The chosen grading lies above top, so top snaps up to it.
                        top = gradings[endIndex].Value;
                    }
                }
            }
            else
            {
                gradingStep = 1.0;
                bottom = Math.Floor(bottom);
                top = Math.Ceiling(top);
            }
            // The wrapped generator gets the final say on ticks, decimals and scaling for this
            // range.
            Generator = func(bottom, top, gradingStep);
        }

        public int Decimals
        {
            get
            {
                return Generator.Decimals;
            }
        }

        public int ScaleFactor
        {
            get
            {
                return Generator.ScaleFactor;
            }
        }

        public double Top
        {
            get
            {
                return Generator.Top;
            }
        }

        public double Bottom
        {
            get
            {
                return Generator.Bottom;
            }
        }

        public int TickMarks
        {
            get
            {
                return Generator.TickMarks;
            }
        }

        public double StepLength
        {
            get
            {
                return Generator.StepLength;
            }
        }

        public double Origin
        {
            get
            {
                return Generator.Origin;
            }
        }

        /// <summary>
        /// The setter writes straight to the wrapped generator, so minor divisions are held in one
        /// place only.
        /// </summary>
        public int MinorTickMarkDivisions
        {
            get
            {
                return Generator.MinorTickMarkDivisions;
            }
            set
            {
                Generator.MinorTickMarkDivisions = value;
            }
        }

        public CoordinateCalculator GetCoordinateCalculator(double actualLength, double actualLowMargin, double actualHighMargin, bool isReversed)
        {
            return Generator.GetCoordinateCalculator(actualLength, actualLowMargin, actualHighMargin, isReversed);
        }

        public IEnumerable<double> GetMajorTickMarkValues(bool oneExtraTick)
        {
            return Generator.GetMajorTickMarkValues(oneExtraTick);
        }

        public double GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed)
        {
            return Generator.GetPlotAreaCoordinate(value, length, lowMargin, highMargin, isReversed);
        }

        public double GetValueAtPosition(double coordinate, double length, double actualLowMargin, double actualHighMargin, bool isReversed)
        {
            return Generator.GetValueAtPosition(coordinate, length, actualLowMargin, actualHighMargin, isReversed);
        }

        /// <summary>
        /// The match uses exact double equality, so a value that is not exactly a grading, or is
        /// the first grading, comes back unchanged.
        /// </summary>
        public double StepDown(double value)
        {
            int index = AllGradings.IndexOf(g => g.Value == value);
            return index > 0 ? AllGradings[index - 1].Value : value;
        }

        /// <summary>
        /// A value that is not exactly a grading, or is the last grading, comes back unchanged.
        /// </summary>
        public double StepUp(double value)
        {
            int index = AllGradings.IndexOf(g => g.Value == value);
            if (index >= 0)
            {
                index++;
                if (index < AllGradings.Count)
                {
                    return AllGradings[index].Value;
                }
            }
            return value;
        }

        private IScaleGenerator Generator
        {
            get;
        }

        private IReadOnlyList<Grading> AllGradings
        {
            get;
        }
    }
}

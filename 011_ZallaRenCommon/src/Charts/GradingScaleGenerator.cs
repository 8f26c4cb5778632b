/*
 * Builds an axis scale whose ends line up with a sorted list of gradings. The constructor moves
 * bottom and top onto grading values, or onto a grid spaced by the gap between the first two
 * gradings. It then passes the adjusted bounds and step to a caller-supplied factory, which
 * creates the generator that does the real work. Every scale property and coordinate method
 * forwards to that generator. StepUp and StepDown instead move between neighbouring entries of the
 * full grading list. With fewer than two gradings, the bounds are widened to whole numbers and the
 * step is 1.
 */
using ZallaRen.Common.Enums;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Common.Charts;

public sealed class GradingScaleGenerator : IScaleGenerator
{
    /// <summary>
    /// Built once by the factory in the constructor; every member except StepUp and StepDown
    /// delegates to it.
    /// </summary>
    private IScaleGenerator Generator { get; }

    // Gradings are required to be sorted, from low to high
    private IReadOnlyList<Grading> AllGradings { get; }

    public GradingScaleGenerator(double bottom, double top, Func<double, double, double?, IScaleGenerator> func, IReadOnlyList<Grading> gradings)
    {
        AllGradings = gradings;
        double step;

        if (gradings.Count > 1)
        {
            // The step comes from the first two gradings only, so extending the bounds beyond the
            // outer gradings uses that first gap.
            step = gradings[1].Value - gradings[0].Value;

            // Bounds are only adjusted when the grading span overlaps [bottom, top]; otherwise
            // they reach the factory unchanged.
            if (gradings[0].Value <= top && gradings[gradings.Count - 1].Value >= bottom)
            {
                int firstVisibleGradingIndex = gradings.IndexOf(g => g.Value >= bottom);

                // Steps back one grading so the grading just below bottom is included, unless a
                // grading lies exactly on bottom. With gradings 0, 5, 10 and bottom 7, index 2
                // becomes index 1.
                if (firstVisibleGradingIndex > 0 && gradings[firstVisibleGradingIndex].Value != bottom)
                {
                    firstVisibleGradingIndex--;
                }

                int lastVisibleGradingIndex = gradings.LastIndexOf(g => g.Value <= top);

                // Mirrors the bottom case: steps forward to the grading just above top, unless a
                // grading lies exactly on top.
                if (lastVisibleGradingIndex + 1 < gradings.Count && gradings[lastVisibleGradingIndex].Value != top)
                {
                    lastVisibleGradingIndex++;
                }

                // Extend over the leading space
                double leadingSpace = gradings[firstVisibleGradingIndex].Value - bottom;

                if (leadingSpace > 0)
                {
                    // Keeps bottom on the step grid. With a grading at 10, step 5 and bottom 2,
                    // the leading space is 8, so bottom becomes 10 - 5*2 = 0.
                    bottom = gradings[firstVisibleGradingIndex].Value - (step * Math.Ceiling(leadingSpace / step));
                }
                else if (leadingSpace < 0)
                {
                    // The chosen grading lies below bottom, so bottom drops onto it. In the 0, 5,
                    // 10 example, bottom 7 becomes 5.
                    bottom = gradings[firstVisibleGradingIndex].Value;
                }

                double trailingSpace = top - gradings[lastVisibleGradingIndex].Value;

                if (trailingSpace > 0)
                {
                    // Mirrors the bottom case. With a grading at 20, step 5 and top 32, the
                    // trailing space is 12, so top becomes 20 + 5*3 = 35.
                    top = gradings[lastVisibleGradingIndex].Value + (step * Math.Ceiling(trailingSpace / step));
                }
                else if (trailingSpace < 0)
                {
                    // The chosen grading lies above top, so top rises onto it.
                    top = gradings[lastVisibleGradingIndex].Value;
                }
            }
        }
        else
        {
            // With zero or one grading, bottom 2.3 and top 7.6 become 2 and 8, with step 1.
            step = 1;
            bottom = Math.Floor(bottom);
            top = Math.Ceiling(top);
        }

        Generator = func(bottom, top, step);
    }

    public int Decimals => Generator.Decimals;

    public int ScaleFactor => Generator.ScaleFactor;

    public double Top => Generator.Top;

    public double Bottom => Generator.Bottom;

    public int TickMarks => Generator.TickMarks;

    public double StepLength => Generator.StepLength;

    public double Origin => Generator.Origin;

    public int MinorTickMarkDivisions
    {
        get => Generator.MinorTickMarkDivisions;
        set => Generator.MinorTickMarkDivisions = value;
    }

    public CoordinateCalculator<double> GetCoordinateCalculator(double actualLength, double actualLowMargin, double actualHighMargin, bool isReversed) =>
        Generator.GetCoordinateCalculator(actualLength, actualLowMargin, actualHighMargin, isReversed);

    public IEnumerable<double> GetMajorTickMarkValues(bool oneExtraTick) =>
        Generator.GetMajorTickMarkValues(oneExtraTick);

    public double GetPlotAreaCoordinate(double value, double length, double lowMargin, double highMargin, bool isReversed) =>
        Generator.GetPlotAreaCoordinate(value, length, lowMargin, highMargin, isReversed);

    public double GetValueAtPosition(double coordinate, double length, double actualLowMargin, double actualHighMargin, bool isReversed) =>
        Generator.GetValueAtPosition(coordinate, length, actualLowMargin, actualHighMargin, isReversed);

    /// <summary>
    /// Uses exact equality on doubles. A value that is not a grading, or the lowest grading, comes
    /// back unchanged because the index must be above zero.
    /// </summary>
    public double StepDown(double value)
    {
        int index = AllGradings.IndexOf(g => g.Value == value);

        return index > 0 ? AllGradings[index - 1].Value : value;
    }

    /// <summary>
    /// The pre-increment in the condition moves to the next grading. A value that is not a grading,
    /// or the highest grading, is returned unchanged.
    /// </summary>
    public double StepUp(double value)
    {
        int index = AllGradings.IndexOf(g => g.Value == value);

        if (index >= 0 && ++index < AllGradings.Count)
        {
            return AllGradings[index].Value;
        }

        return value;
    }
}

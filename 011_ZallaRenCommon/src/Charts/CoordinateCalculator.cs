/*
 * Abstract mapping from an axis value to a plot-area coordinate.
 */
namespace ZallaRen.Common.Charts;

public abstract class CoordinateCalculator<TValue>
    where TValue : struct
{
    public abstract double GetPlotAreaCoordinate(TValue value);
}

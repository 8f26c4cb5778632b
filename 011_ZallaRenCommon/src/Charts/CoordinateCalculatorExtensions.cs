/*
 * Wraps GetPlotAreaCoordinate in a Try pattern: a NaN coordinate means failure, yet it is still
 * returned through the out parameter.
 */
namespace ZallaRen.Common.Charts;

public static class CoordinateCalculatorExtensions
{
    public static bool TryCalculateCoordinate<TValue>(this CoordinateCalculator<TValue> @this, TValue value, out double coordinate)
        where TValue : struct =>
        !double.IsNaN(coordinate = @this.GetPlotAreaCoordinate(value));
}

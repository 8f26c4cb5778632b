using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.YieldCurve;

/// <summary>
/// Calculates the cubic spline of a <see cref="ISeries{T}"/>.
/// </summary>
public sealed class YieldCurveSplineCalculator
{
    private readonly ObservationValue[] m_valuesX;
    private readonly ObservationValue[] m_valuesY;

    /// <summary>
    /// Creates a new <see cref="YieldCurveSplineCalculator"/> instance.
    /// </summary>
    /// <param name="valuesX">The rate value array to calculate the cubic spline on.</param>
    /// <param name="valuesY">The PV value array.</param>
    public YieldCurveSplineCalculator(ObservationValue[] valuesX, ObservationValue[] valuesY)
    {
        ArgumentNullExceptionEx.ThrowIfNull(valuesX, nameof(valuesX));
        ArgumentNullExceptionEx.ThrowIfNull(valuesY, nameof(valuesY));
        if (valuesY.Length != valuesX.Length)
        {
            throw new ArgumentException("Cannot calculate cubic spline, X and Y axis have different lengths", nameof(valuesY));
        }

        // A cubic spline needs two knots at the least; with one there is no interval to
        // interpolate over.
        if (valuesY.Length < 2) // we need at least 2 series to calculate a spline
        {
            throw new ArgumentException("Too few series to calculate cubic spline", nameof(valuesY));
        }

        m_valuesX = valuesX;
        m_valuesY = valuesY;
    }

    // the rates are not linear, we need to insert data points into the shorter rates, date with a tick of 1 as we only want
    // to see a curve, not the actual data points
    public Tuple<ObservationValue[], ObservationValue[]> Calculate(double maturityTick, out int[] labelIndexes)
    {
        // input
        var vectorX = ToVector(m_valuesX);
        var cubicSpline = new CubicSpline(vectorX, ToVector(m_valuesY));
        // output
        var labelIndices = new List<int>();
        int index = 0;
        double minX = vectorX[index];
        // Without this margin, accumulated tick rounding could leave minX a hair above the last
        // maturity and skip the final input point.
        double maxX = vectorX[vectorX.Count - 1] + 1e-10; // extend the end slightly so the last point is included
        var groupedValuesX = new List<ObservationValue>();
        var splineValuesY = new List<ObservationValue>();
        int scaled = 0;
        double remainder = 0;
        // Walks from the first to the last maturity in maturityTick steps, using the real input
        // value at each knot and the spline value in between. The loop assumes X is sorted
        // ascending and that maturityTick is positive; zero would never end.
        while (minX <= maxX)
        {
            ObservationValue splineValueY;
            double inputPointX = vectorX[index];
            if (NumericalUtilities.AreValuesApproximatelyEqual(minX, inputPointX))
            {
                // can use point y input value
                splineValueY = m_valuesY[index];
                index++;
                // but still need to store that indice
                labelIndices.Add(scaled);
            }
            else if (minX > inputPointX)
            {
                // we have gone slightly over the input data, no choice but to select last input
                splineValueY = m_valuesY[index];
                // Snapping back to the knot keeps the grid anchored at input points, so later
                // steps start from exact maturities.
                minX = inputPointX; // and set this so we don't exit early
                index++;
                // but still need to store that indice
                labelIndices.Add(scaled);
            }
            else
            {
                // can calculate spline value
                splineValueY = new ObservationValue(cubicSpline.CalculateY(minX));
            }

            splineValuesY.Add(splineValueY);
            groupedValuesX.Add(new ObservationValue(minX));
            // we need to store our tick using a specific algorithm so we don't lose precision half way
            var neededAdd = maturityTick - remainder;
            var newValue = minX + neededAdd;
            remainder = (newValue - minX) - neededAdd;
            minX = newValue;
            scaled++;
        }

        // add the last input point if the loop did not reach it
        if (index < m_valuesX.Length)
        {
            splineValuesY.Add(m_valuesY[index]);
            groupedValuesX.Add(m_valuesX[index]);
            labelIndices.Add(scaled);
        }

        labelIndexes = labelIndices.ToArray();
        return Tuple.Create(groupedValuesX.ToArray(), splineValuesY.ToArray());
    }

    internal static Vector ToVector(ObservationValue[] values)
    {
        var temp = new double[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            temp[i] = values[i].Value;
        }
        return new Vector(temp);
    }
}

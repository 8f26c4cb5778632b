using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
	/// <summary>
	/// Calculates interpolated cubic spline y axis given maturity times
	/// https://en.wikipedia.org/wiki/Spline_(mathematics)
	/// </summary>
	public sealed class YieldCurveSplineCalculator
	{
		private readonly ObservationValue[] m_valuesX;
		private readonly ObservationValue[] m_valuesY;

		/// <summary>Create new instance of cubic spline calculator behind financial yield curves</summary>
		/// <param name="valuesX">The X values.</param>
		/// <param name="valuesY">The Y values.</param>
		/// <exception cref="ArgumentNullException"><paramref name="valuesX"/> or <paramref name="valuesY"/> are <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException">
		/// Lengths of <paramref name="valuesY"/> and <paramref name="valuesX"/> aren't equal.<br/>
		/// -or-<br/>
		/// Length of <paramref name="valuesY"/> is less than 2.
		/// </exception>
		public YieldCurveSplineCalculator(ObservationValue[] valuesX, ObservationValue[] valuesY)
		{
			ArgumentNullExceptionEx.ThrowIfNull(valuesX, nameof(valuesX));
			ArgumentNullExceptionEx.ThrowIfNull(valuesY, nameof(valuesY));
			if (valuesY.Length != valuesX.Length)
			{
				throw new ArgumentException("Cannot calculate cubic spline, X and Y axis have different lengths", nameof(valuesY));
			}
			// A cubic spline needs at least two knots.
			if (valuesY.Length < 2)
			{
				throw new ArgumentException("Too few series to calculate cubic spline", nameof(valuesY));
			}
			// The arrays are kept as given. Calculate walks X forward, so it must be ascending.
			m_valuesX = valuesX;
			m_valuesY = valuesY;
		}

		/// <summary>Calculates the spline values</summary>
		/// <param name="maturityTick">The calculation step in X units</param>
		/// <param name="labelIndexes">The array of indexes with labels (there might be extra labels inserted into curve).</param>
		/// <returns>Interpolated curve X and Y. X values are incremented by given maturity tick,
		/// Y values are interpolated with cubic spline coefficients, as well as the label array</returns>
		public Tuple<ObservationValue[], ObservationValue[]> Calculate(double maturityTick, out int[] labelIndexes)
		{
			var xAxis = ToVector(m_valuesX);
			var spline = new CubicSpline(xAxis, ToVector(m_valuesY));

			List<int> list = [];
			var valueXIndex = 0;
			// The grid starts at the first knot, not at zero. maturityTick must be positive for
			// the loop to move on.
			var valueX = xAxis[valueXIndex];

			//Even if catalog is sorted, sometimes interpolation yields max X larger than what was requested
			var maxValue = xAxis[xAxis.Count - 1] + 1e-10;

			var listY = new List<ObservationValue>();
			var listX = new List<ObservationValue>();
			var labelIndex = 0;
			double totalError = 0;
			while (valueX <= maxValue)
			{
				ObservationValue filledY;
				var currentValue = xAxis[valueXIndex];
				// A grid point that lands on a knot takes the original Y, not the spline value,
				// and its position is recorded as a label.
				if (NumericalUtilities.AreValuesApproximatelyEqual(valueX, currentValue))
				{
					filledY = m_valuesY[valueXIndex];
					valueXIndex++;
					list.Add(labelIndex);
				}
				else if (valueX > currentValue)
				{
					filledY = m_valuesY[valueXIndex];
					valueX = currentValue;
					valueXIndex++;
					list.Add(labelIndex);
				}
				else
				{
					filledY = new(spline.CalculateY(valueX));
				}
				listY.Add(filledY);
				listX.Add(new ObservationValue(valueX));
				//Do the original value increment, but with rounding error kept and added into next increment
				var currentIncrement = maturityTick - totalError;
				var corrected = valueX + currentIncrement;
				totalError = corrected - valueX - currentIncrement;
				valueX = corrected;
				labelIndex++;
			}

			// The loop can end past the last knot without emitting it, as in the example above.
			// The last knot is appended here so the curve always ends on real data.
			if (valueXIndex < m_valuesX.Length)
			{
				listY.Add(m_valuesY[valueXIndex]);
				listX.Add(m_valuesX[valueXIndex]);
				list.Add(labelIndex);
			}
			// These are the positions of the original knots in the returned arrays.
			labelIndexes = [.. list];
			return new Tuple<ObservationValue[], ObservationValue[]>([.. listX], [.. listY]);
		}

		internal static Vector ToVector(ObservationValue[] values)
		{
			var arr = new double[values.Length];
			for (var i = 0; i < values.Length; ++i)
			{
				arr[i] = values[i].Value;
			}
			return new Vector(arr);
		}
	}
}

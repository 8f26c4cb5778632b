using ZallaRen.Common.Entities;
namespace ZallaRen.WpfClient.ChartCommon
{
	using System;

	using ZallaRen.DataSeries;

	/// <summary>
	/// Contains the algorithm for calculating coordinates, which is used by both the individual
	/// observation coordinate collections (<see cref="ObservationCoordinateCollection"/>) and
	/// the general purpose methods in the <see cref="BoundaryBox"/> class.
	/// </summary>
	public abstract class CoordinateCalculator : CoordinateCalculator<Double>
	{
		#region Fields

		/// <summary>
		/// Coordinates more than 100 axis lengths past either end are clamped to that distance.
		/// </summary>
		private const double Ratio = 100.0;

		private readonly double m_lengthRatio;
		private readonly double m_length;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CoordinateCalculator" /> class.
		/// </summary>
		/// <param name="length">The length of the target axis.</param>
		protected CoordinateCalculator(double length)
		{
			m_length = length;
			// Precomputed clamp distance; a 400-unit axis clamps to -40000 or 40400.
			m_lengthRatio = length * Ratio;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Calculates the coordinate for the given value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The coordinate for the value, after it has been trimmed of far-away regions.</returns>
		public double CalculateCoordinate(ObservationValue value)
		{
			if (value.IsMissing)
			{
				// Missing observations give NaN so the graph leaves a gap there.
				return Double.NaN;
			}

			return this.GetPlotAreaCoordinate(value.Value);
		}

		/// <summary>
		///	Returns the coordinate of a number on the axis, with far-away
		///	coordinates trimmed to stay reasonably close to the plot area.
		///	Returns NaN if no coordinate could be calculated for the number.
		/// </summary>
		/// <param name="value">The number to calculate a coordinate for.</param>
		/// <returns>The coordinate for the value, after it has been trimmed of far-away regions.</returns>
		public override double GetPlotAreaCoordinate(Double value)
		{
			double calculatedCoordinate = this.CalculateCoordinateCore(value);

			if (Double.IsNaN(calculatedCoordinate))
			{
				return Double.NaN;
			}

			if (calculatedCoordinate < 0)
			{
				// Remove far-away values. This is done so that for example
				// volume spikes would not be rendered physically hundreds
				// of thousands kilometers away from the graph plot area.

				// Ratio to allow some space before the coordinate is trimmed.
				if ((-calculatedCoordinate / m_length) > Ratio)
				{
					// 'Physical' length of the graph plot area multiplied by ratio.
					// Forces the coordinate to be outside the plot area, but not too far.
					calculatedCoordinate = -m_lengthRatio;
				}
			}
			else if (calculatedCoordinate > m_length)
			{
				// Ratio to allow some space before the coordinate is trimmed.
				if (((calculatedCoordinate - m_length) / m_length) > Ratio)
				{
					// 'Physical' length of the graph plot area multiplied by ratio.
					// Forces the coordinate to be outside the plot area, but not too far.
					calculatedCoordinate = m_length + m_lengthRatio;
				}
			}

			// Coordinates within the margin are returned unchanged, including those outside the
			// plot area.
			return calculatedCoordinate;
		}

		/// <summary>
		/// Derived classes must override this method with their calculations.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The relative coordinate. Zero means the minimum coordinate of the axis,
		///	one means the maximum coordinate of the axis.</returns>
		protected abstract double CalculateCoordinateCore(Double value);

		#endregion Methods
	}
}

/*
 * Converts lengths between pixels and millimeters or inches at 96 pixels per inch, infers a unit
 * from a pixel size and its size in units, and gives short unit labels.
 */
using ZallaRen.Common.Numerics;

namespace ZallaRen.Common.Enums
{
	public static class ChartSizeUnitConverterBase
	{
		/// <summary>
		/// 96 pixels per inch divided by 25.4 millimeters per inch.
		/// </summary>
		private const double PIXEL_PER_MILLIMETER = 3.779527559055118;
		private const double PIXEL_PER_INCH = 96d;

		/// <summary>
		/// Unknown enum values pass through unchanged in both directions.
		/// </summary>
		public static double TransformUnitToPixel(double x, ChartSizeUnit unit) => unit switch
		{
			ChartSizeUnit.Pixel => x,
			ChartSizeUnit.Millimeter => x * PIXEL_PER_MILLIMETER,
			ChartSizeUnit.Inch => x * PIXEL_PER_INCH,
			_ => x
		};

		public static double TransformPixelToUnit(double x, ChartSizeUnit unit) => unit switch
		{
			ChartSizeUnit.Pixel => x,
			ChartSizeUnit.Millimeter => x / PIXEL_PER_MILLIMETER,
			ChartSizeUnit.Inch => x / PIXEL_PER_INCH,
			_ => x
		};

		/// <summary>
		/// Divides pixels by units and matches the ratio against the known factors; for example 192
		/// / 2 = 96 gives Inch, and a ratio matching neither falls back to Pixel.
		/// </summary>
		public static ChartSizeUnit GetUnitFromSize(double size, double sizeInUnits)
		{
			// millimeters
			var cellWidthInMillimeters = size / sizeInUnits;
			if (NumericalUtilities.AreValuesApproximatelyEqual(cellWidthInMillimeters, PIXEL_PER_MILLIMETER))
				return ChartSizeUnit.Millimeter;

			// inch
			if (NumericalUtilities.AreValuesApproximatelyEqual(cellWidthInMillimeters, PIXEL_PER_INCH))
				return ChartSizeUnit.Inch;

			// pixel
			return ChartSizeUnit.Pixel;
		}

		public static string ToStringShorthand(ChartSizeUnit unit) => unit switch
		{
			ChartSizeUnit.Pixel => "px",
			ChartSizeUnit.Millimeter => "mm",
			ChartSizeUnit.Inch => "in",
			_ => "unknown"
		};
	}
}

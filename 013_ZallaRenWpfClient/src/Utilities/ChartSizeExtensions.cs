using System.Windows;
using ZallaRen.Common.Enums;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// A chart size in pixels or in a chart size unit (<see cref="ChartSizeUnitConverter"/>).
	/// </summary>
	public static class ChartSizeExtensions
	{
		public static Size ToPixel(this Size sizeInUnit, ChartSizeUnit unit) =>
			ChartSizeUnitConverter.TransformUnitToPixel(sizeInUnit, unit);

		public static Size ToUnit(this Size sizeInPixels, ChartSizeUnit unit) =>
			new(ChartSizeUnitConverter.TransformPixelToUnit(sizeInPixels.Width, unit), ChartSizeUnitConverter.TransformPixelToUnit(sizeInPixels.Height, unit));
	}
}

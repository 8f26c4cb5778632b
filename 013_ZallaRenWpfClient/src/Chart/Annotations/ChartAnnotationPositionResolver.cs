/*
 * Declares the contracts that place chart annotations. A resolver turns an annotation coordinate
 * into a horizontal or vertical value for a given panel size. It also reports, per axis, whether
 * it cannot resolve relative to the canvas, and raises CoordinatesChanged when its coordinates
 * change.
 */
using ZallaRen.WpfClient.WindowsPlatform;
using System.Windows;

namespace ZallaRen.WpfClient.Chart.Annotations;

public interface IDetachable
{
	void Detach();
}

public enum ChartAnnotationPositionMode
{
	Canvas,
	Value,
	PixelSize,
	PointInTime
}

public interface IChartAnnotationPositionResolver
{
	double ResolveHorizontalCoordinate(ChartAnnotationCoordinate coordinate, Size sizePanel);

	double ResolveVerticalCoordinate(ChartAnnotationCoordinate coordinate, Size sizePanel);

	bool CannotResolveHorizontalCoordinatesRelativeCanvas { get; }

	bool CannotResolveVerticalCoordinatesRelativeCanvas { get; }

	event EventHandler CoordinatesChanged;
}

public interface ILegendItemPositionResolver : IChartAnnotationPositionResolver
{
	LegendLabelViewProperties LegendLabelProperties { get; }
}

public interface IValueLabelsHost
{
	ValueLabelsViewProperties ValueLabelsProperties { get; }
}

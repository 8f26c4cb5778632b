/*
 * Generic axis over a comparable value type. It holds a data range, converts between values and
 * plot-area coordinates, and takes ranges, value sizes and pixel margins from providers.
 */
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Controls.Chart;

using ZallaRen.Common.Charts;
using System;

public interface IRangeAxis<TValue> : IAxis, IRangeConsumer<TValue>, IValueSizeConsumer<TValue>, IPixelMarginConsumer<TValue> where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
	DataRange<TValue> Range { get; }

	TValue? GetValueAtPosition(double coordinate);

	double GetPlotAreaCoordinate(TValue value);

	TValue? Origin { get; }

	CoordinateCalculator<TValue> GetCoordinateCalculator(double length);

	bool IsValid(TValue value);
}

using ZallaRen.Common;
using ZallaRen.Common.Charts;

namespace ZallaRen.WpfClient.Controls.Chart;

/// <summary>
/// Notified to pull new pixel margins from a provider.
/// </summary>
public interface IPixelMarginConsumer<TValue> where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
	void UpdatePixelMargins(IPixelMarginProvider<TValue> provider);
}

/// <summary>
/// Margins are cumulative: a consumer sees the space of all segments added before it, so the order
/// in which segments are added changes the result.
/// </summary>
public interface IPixelMarginProvider<TValue> where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
	/// <summary>
	/// Compute pixel margins, i.e. empty space in item coordinates, from the perspective of the specified consumer.
	/// Implementations of <see cref="IPixelMarginProvider{TValue}" /> must accumulate logical pixels from all segments added before the specified <paramref name="consumer"/>.
	/// </summary>
	/// <param name="coordinateCalculator">The range-aware coordinate calculator for the item coordinate.</param>
	/// <param name="dataRange">The data range of the control.</param>
	/// <param name="consumer">The <see cref="IValueSizeConsumer{TValue}" /> which must be used to compute the empty space until this segment.</param>
	/// <returns>The pixel sizes of empty space in item coordinates that different segments require.</returns>
	IEnumerable<PixelSize> GetPixelMargins(CoordinateCalculator<TValue> coordinateCalculator, DataRange<TValue> dataRange, IValueSizeConsumer<TValue> consumer);

	/// <summary>
	///    Calculate the maximum pixel margins.
	/// </summary>
	/// <param name="consumer">The <see cref="IValueSizeConsumer{TValue}" /> which is used to compute the maximum empty space.</param>
	/// <returns>The maximum space in logical pixels that this segment requires.</returns>
	double GetMaximumPixelMargin(IValueSizeConsumer<TValue> consumer);
}

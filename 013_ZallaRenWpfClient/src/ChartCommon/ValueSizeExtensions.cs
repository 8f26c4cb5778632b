/*
 * Converts an int ValueSize to a double one by passing Value, Coordinate and Radius to the new
 * instance.
 */
namespace ZallaRen.WpfClient.ChartCommon
{
	public static class ValueSizeExtensions
	{
		public static ValueSize<double> ToDouble(this ValueSize<int> value)
		{
			return new ValueSize<double>(value.Value, value.Coordinate, value.Radius);
		}
	}
}

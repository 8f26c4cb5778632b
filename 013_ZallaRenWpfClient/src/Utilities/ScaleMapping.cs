using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Numerics;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// The scales that values can be shown in: Value is the power of ten of the unit, so 3 shows
	/// values in thousands, and Description is its name from NumericalUtilities.GetScaleName.
	/// </summary>
	public static class ScaleMapping
	{
		/// <summary>
		/// The powers of ten from -18 to 18, the range that a scale is read from a template in.
		/// </summary>
		public static IReadOnlyList<ValueDescription<int>> AvailableScales { get; } =
			Enumerable.Range(-18, 37).Select(Create).ToList();

		/// <summary>
		/// The steps of a thousand that the chart scale modes have: none, thousand, million,
		/// billion, trillion.
		/// </summary>
		public static IReadOnlyList<ValueDescription<int>> LimitedScaleList { get; } =
			new[] { 0, 3, 6, 9, 12 }.Select(Create).ToList();

		private static ValueDescription<int> Create(int power)
		{
			return new ValueDescription<int>(power, NumericalUtilities.GetScaleName(power));
		}
	}
}

/*
 * Base for the histogram variants. The constructor checks the bin size, drops missing
 * observations, sorts the rest and records their extremes. Each subclass's CreateHistogram maps
 * those extremes to bin numbers with GetBinNumber, walks the bins between them and labels them
 * with GetBinLabels. Bins sit on a grid anchored at a root bin centered on zero, so the same bin
 * size yields the same edges whatever the data.
 */
#region Using Directives

using System.Globalization;
using System.Linq;

using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Numerics;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public abstract class HistogramData
	{
		#region Public Constructors

		/// <summary>
		/// Needs at least one non-missing value; with none, reading SortedValues[0] throws. A
		/// missing or non-positive bin size throws ArgumentException before any sorting happens.
		/// </summary>
		protected HistogramData(
			ObservationValue binSize,
			ObservationValue[] values, 
            HistogramOutputUnit outputUnit)
		{
            if (binSize.IsMissing)
            {
                throw new System.ArgumentException("Bin size must be a valid numerical value", nameof(binSize));
            }

			if (binSize.Value <= 0.0)
			{
				throw new System.ArgumentException("Bin size must be greater than 0", nameof(binSize));
			}

			BinSize = binSize;
			SortedValues = (from a in values where !a.IsMissing orderby a select a).ToArray();
			MinimumValue = SortedValues[0];
			MaximumValue = SortedValues[SortedValues.Length - 1];
			OutputUnit = outputUnit;
			m_root = new HistogramBin(new ObservationValue(0.0), BinSize);
		}

		#endregion

		#region Public Properties

		public ObservationValue MinimumValue { get; }

		public ObservationValue MaximumValue { get; }

		public ObservationValue[] SortedValues { get; }

		public HistogramOutputUnit OutputUnit { get; }

		public ObservationValue BinSize { get; }

		#endregion

		#region Public Methods

		public abstract HistogramResult CreateHistogram(
			ObservationValue mean,
			ObservationValue standardDeviation,
			ObservationValue validCount);

		public int GetBinCount()
		{
			// Counts the bins inclusively from the minimum's bin to the maximum's bin. With bin
			// size 2, values 0.5 and 3.5 map to bins 0 and 2, which gives a count of 3.
			return GetBinNumber(this.MaximumValue) - GetBinNumber(this.MinimumValue) + 1;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Rewrites the array in place: with divide each value becomes value / count · 100,
		/// otherwise value · count · 100; for example 5 divided by a count of 20 becomes 25.
		/// </summary>
		protected static void ConvertToPercent(ObservationValue[] values, ObservationValue count, bool divide)
		{
			var hundred = new ObservationValue(100.0);
			for (var j = 0; j < values.Length; j++)
			{
				var value = divide ? values[j] / count : values[j] * count;
				values[j] = value * hundred;
			}
		}

		/// <summary>
		/// Uses one decimal count suggested for the whole array, so every label has the same number
		/// of decimals.
		/// </summary>
		protected static string[] GetBinLabels(double[] values)
		{
			var decimals = NumericalUtilities.SuggestDoubleFormatting(values, 5);
			var result = new string[values.Length];
			for (var j = 0; j < values.Length; j++)
			{
				result[j] = NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, values[j], decimals);
			}

			return result;
		}

		/// <summary>
		/// Bins are half-open, (lower, upper]. With bin size 2 the root bin is (-1, 1]; 3.5 gives
		/// ceil(2.5/2) = 2, which is bin (3, 5], and -2.5 gives ceil(-1.5/2) - 1 = -1, which is bin
		/// (-3, -1]. Subtracting 1 below the root puts an exact lower edge such as -3 in bin -2.
		/// </summary>
		protected virtual int GetBinNumber(ObservationValue value)
		{
			if (value > m_root.LowerBounds && value <= m_root.UpperBounds)
			{
				return 0;
			}

            if (value < m_root.LowerBounds)
            {
                var d = value - m_root.LowerBounds;
                return (int)System.Math.Ceiling(d.Value / BinSize.Value) - 1;
            }

            return (int)System.Math.Ceiling((value - m_root.UpperBounds).Value / BinSize.Value);
        }

		#endregion

		#region Private Fields

		private readonly HistogramBin m_root;

		#endregion
	}
}

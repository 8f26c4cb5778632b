/*
 * Plain binned histogram on the zero-centered grid, where bin k has midpoint k·h and bounds (k·h -
 * h/2, k·h + h/2]. One pass over the sorted observations counts every bin. The output is either
 * raw counts or, in Relative mode, a density equal to count / validCount / h. When the mean and
 * standard deviation are present, a normal curve at each midpoint is scaled the same way so the
 * two can be overlaid. NormalKernelHistogram and UniformCumulativeHistogram derive from this
 * class.
 */
#region Using Directives

using System;

using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public class UniformKernelHistogram : HistogramData
	{
		#region Public Constructors

		public UniformKernelHistogram(
            ObservationValue binSize,
            ObservationValue[] values,
            HistogramOutputUnit outputUnit)
              : base(binSize, values, outputUnit)
        {
        }

        #endregion

        #region Public Methods

        public override HistogramResult CreateHistogram(
            ObservationValue mean,
            ObservationValue standardDeviation,
            ObservationValue validCount)
        {
            // Bin numbers come only from the two extremes. IsRangeValid runs before any array is
            // allocated, so an oversized range returns an error result instead.
            var minBin = GetBinNumber(MinimumValue);
            var maxBin = GetBinNumber(MaximumValue);
            var bins = maxBin - minBin + 1;
            if (!HistogramCalculationHelper.IsRangeValid(bins, out var message))
            {
                return new HistogramResult(message);
            }

            var doubles = new double[bins];
            var valuesX = new ObservationValue[bins];
            var valuesY = new ObservationValue[bins];
            var normal = mean.IsMissing || standardDeviation.IsMissing ? null : new ObservationValue[bins];
            var index1 = 0;
            var doPercent = OutputUnit == HistogramOutputUnit.Relative;
            var previousBin = ObservationValue.Missing;
            for (var k = minBin; k <= maxBin; k++)
            {
                var index2 = new ObservationValue(k);
                var bin = new HistogramBin(index2 * BinSize, BinSize);
                // The first bin's lower edge starts the chain. After that, each bin's lower limit
                // is the previous bin's upper edge, so neighboring bins share a boundary and no
                // observation is counted twice.
                if (previousBin.IsMissing)
                {
                    previousBin = bin.LowerBounds;
                }

                var sum = 0;
                while (index1 < SortedValues.Length)
                {
                    var observation = SortedValues[index1];
                    if (!(observation > previousBin) || !(observation <= bin.UpperBounds))
                    {
                        break;
                    }

                    sum++;
                    ++index1;
                }

                var index3 = k - minBin;
                var value = new ObservationValue(sum);
                valuesX[index3] = bin.Midpoint;
                // Relative example: 5 observations out of a validCount of 20, in a bin of size 2,
                // give 5 / 20 / 2 = 0.125, so each bar's area equals the fraction of observations
                // in that bin.
                valuesY[index3] = doPercent ? value / validCount / BinSize : value;

                doubles[index3] = bin.Midpoint.Value;
                if (normal != null)
                {
                    var format = NormalDensity(bin.Midpoint.Value, mean.Value, standardDeviation.Value);
                    if (!doPercent)
                    {
                        // Absolute mode multiplies the density by validCount · h, the expected
                        // count in a bin of width h, so the curve matches the raw counts.
                        format = format * validCount.Value * BinSize.Value;
                    }

                    normal[index3] = new ObservationValue(format);
                }

                previousBin = bin.UpperBounds;
            }
            var labels = new ValueLabels(0, GetBinLabels(doubles), null);
            return new HistogramResult(valuesX, valuesY, normal, labels);
        }
		#endregion

		#region Protected Methods

		/// <summary>
		/// The normal probability density 1/(σ√(2π)) · exp(-(x - μ)²/(2σ²)) evaluated at the
		/// midpoint. NormalKernelHistogram also uses it.
		/// </summary>
		protected static double NormalDensity(double midpoint, double mean, double standardDeviation)
        {
            var starter = 1.0 / (Pi2Root * standardDeviation);
            var d = midpoint - mean;
            var number = Math.Exp(((-d) * d) / (2.0 * standardDeviation * standardDeviation));
            return starter * number;
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// √(2π) computed once and reused by NormalDensity.
        /// </summary>
        private static readonly double Pi2Root = Math.Sqrt(2.0 * Math.PI);

		#endregion
	}
}

/*
 * Cumulative histogram that reports, for each bin, how many observations lie at or below the bin's
 * upper edge. Its bins run (k·h, (k+1)·h], so the edges fall on multiples of the bin size instead
 * of around zero, which is why GetBinNumber is overridden. A single forward pass over the sorted
 * values feeds a running total across the bins.
 */
#region Using Directives

using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public sealed class UniformCumulativeHistogram : UniformKernelHistogram
	{
		#region Public Constructors

		public UniformCumulativeHistogram(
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
			var halfBinSize = new ObservationValue(BinSize.Value / 2.0);
			var valuesInBin = 0;
			var previousBin = ObservationValue.Missing;
			for (var k = minBin; k <= maxBin; k++)
			{
				var index2 = new ObservationValue(k);
				// Adding half a bin to the midpoint makes bin k span k·h to (k+1)·h.
				var bin = new HistogramBin(index2 * BinSize + halfBinSize, BinSize);
				if (previousBin.IsMissing)
				{
					previousBin = bin.LowerBounds;
				}

                var sum = 0;
				// SortedValues is ascending, so index1 only moves forward. Each observation is
				// counted in the first bin whose upper edge it does not exceed, and never again.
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

				valuesInBin += sum;
                var valueIndex = k - minBin;
                valuesX[valueIndex] = bin.UpperBounds;
				// Example with h = 1 and values 0.5, 1.2, 1.8, 2.4: bins (0,1], (1,2] and (2,3]
				// add 1, 2 and 1, so Y is 1, 3, 4 at X 1, 2, 3. Relative mode divides by
				// validCount, which gives fractions.
				valuesY[valueIndex] = doPercent ? new ObservationValue(valuesInBin) / validCount : new ObservationValue(valuesInBin);

				if (normal != null)
				{
					// The normal value is FormulaFunctions.NormDist of the standardized upper
					// edge, multiplied by validCount in absolute mode so it is on the same scale
					// as the counts.
					var normDist = FormulaFunctions.NormDist((bin.UpperBounds - mean) / standardDeviation);
					if (!doPercent)
					{
						normDist = normDist * validCount;
					}
					normal[valueIndex] = normDist;
				}

				doubles[valueIndex] = bin.UpperBounds.Value;
				previousBin = bin.UpperBounds;
			}

			var labels = new ValueLabels(0, GetBinLabels(doubles), null);
			return new HistogramResult(valuesX, valuesY, normal, labels);
        }

        /// <summary>
        /// ceil((v - h)/h) equals ceil(v/h) - 1, which picks the bin whose upper edge is the first
        /// multiple of h at or above v. With h = 1, the values 2.5 and 3 both give bin 2, (2, 3],
        /// and -0.5 gives bin -1, (-1, 0].
        /// </summary>
        protected override int GetBinNumber(ObservationValue value)
        {
            if (value < new ObservationValue(0.0))
            {
                var d = value - new ObservationValue(0.0);
                return (int)System.Math.Ceiling((d - BinSize).Value / BinSize.Value);
            }

           return (int)System.Math.Ceiling((value - BinSize).Value / BinSize.Value);
        }
		#endregion
	}
}

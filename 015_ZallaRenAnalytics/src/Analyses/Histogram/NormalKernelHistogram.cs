/*
 * Gaussian kernel density estimate evaluated at bin midpoints, using the bin size h as the
 * bandwidth. Every observation adds exp(-½((midpoint - x)/h)²) to every bin, so the cost is bins
 * times observations. The class reuses the zero-centered grid and NormalDensity from
 * UniformKernelHistogram but not its counting loop.
 */
#region Using Directives

using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public sealed class NormalKernelHistogram : UniformKernelHistogram
	{
		#region Public Constructors

		public NormalKernelHistogram(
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
			// The factor 1/(h·√(2π)) turns the kernel sum into a density per unit of x. In
			// Relative mode the result is also divided by validCount, so the curve describes
			// fractions rather than counts.
			var starter1 = new ObservationValue(1.0) / (BinSize * ObservationValue.Sqrt(new ObservationValue(2.0 * System.Math.PI)));
			var two = new ObservationValue(2.0);
			var half = new ObservationValue(-0.5);
			var doPercent = OutputUnit == HistogramOutputUnit.Relative;
			for (var k = minBin; k <= maxBin; k++)
			{
				var binNumber = new ObservationValue(k);
				var bin = new HistogramBin(binNumber * BinSize, BinSize);

				var c = new ObservationValue(0.0);
				var y = new ObservationValue(0.0);

				// Kahan compensated summation: y carries the rounding error lost from the running
				// sum c and is subtracted from the next term. This matters here because each bin
				// adds up every observation, including many very small tail terms.
				foreach (var obs in SortedValues)
				{
					var t = ObservationValue.Exp(half * ObservationValue.Pow((bin.Midpoint - obs) / BinSize, two)) - y;
					var t2 = c + t;
					y = t2 - c - t;
					c = t2;
				}

				var index = k - minBin;
				valuesX[index] = bin.Midpoint;

				valuesY[index] = doPercent ? (c * starter1) / validCount : c * starter1;

				if (normal != null)
				{
					// Relative output is compared with the normal density directly; absolute
					// output scales the density by validCount to match c · starter1, which has not
					// been divided by the count.
					var format = NormalDensity(bin.Midpoint.Value, mean.Value, standardDeviation.Value);
					if (!doPercent)
					{
						format = format * validCount.Value;
					}

					normal[index] = new ObservationValue(format);
				}

				doubles[index] = bin.Midpoint.Value;
			}

			var labels = new ValueLabels(0, GetBinLabels(doubles), null);
            return new HistogramResult(valuesX, valuesY, normal, labels);
        }
		#endregion
	}
}

/*
 * Shared histogram helpers: a rule-of-thumb bin width, a factory that picks the histogram class
 * for a calculation method, and a bin-count check. The histogram classes call that check before
 * they allocate their per-bin arrays.
 */
#region Using Directives

using System;

using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public static class HistogramCalculationHelper
	{
		#region Private Fields

		private static readonly ObservationValue AutoBinSizeMultiplier = new ObservationValue(1.06);

        /// <summary>
        /// Upper limit on the number of bins, so a tiny bin size over a wide value range cannot
        /// allocate very large arrays.
        /// </summary>
        private const int MaximumBinCount = 10000;

        #endregion

		#region Public Methods

		/// <summary>
		/// Returns 1.06 · stdDev / count^0.2, a width that shrinks with the fifth root of the
		/// count; for stdDev 2 and count 32, 32^0.2 = 2, which gives 1.06.
		/// </summary>
		public static ObservationValue CalculateAutomaticBinSize(
			ObservationValue stdDev,
			ObservationValue count)
		{
			return AutoBinSizeMultiplier * (stdDev / ObservationValue.Pow(count, new ObservationValue(0.2)));
		}

		public static HistogramData GetHistogramCalculator(
			ObservationValue[] observations,
			ObservationValue binSize,
			HistogramChannelCalculationMethod method, 
            HistogramOutputUnit outputUnit)
		{
			// Throws for any method value not listed here. The chosen class's constructor then
			// validates the bin size and sorts the observations.
			switch (method)
			{
				// The kernels give densities, Uniform and Empirical cumulative counts.
				case HistogramChannelCalculationMethod.UniformKernel:
					return new UniformKernelHistogram(binSize, observations, outputUnit);
				case HistogramChannelCalculationMethod.NormalKernel:
					return new NormalKernelHistogram(binSize, observations, outputUnit);
				case HistogramChannelCalculationMethod.Uniform:
					return new UniformCumulativeHistogram(binSize, observations, outputUnit);
                case HistogramChannelCalculationMethod.Empirical:
                    return new EmpiricalCumulativeHistogram(binSize, observations, outputUnit);
                default:
					throw new ArgumentOutOfRangeException(nameof(method), method, "Unknown histogram calculation method.");
			}
		}

		/// <summary>
		/// Returns false for a zero, negative or above-limit count and sets a message for the
		/// caller to report. On success the message is null.
		/// </summary>
		public static bool IsRangeValid(
			int binCount,
			out string message)
		{
            if (binCount <= 0)
            {
                message = "Bin count exceeds maximum value of " + MaximumBinCount;
                return false;
            }

            if (binCount > MaximumBinCount)
			{
				message = $"Bin count {binCount} exceeds maximum value of {MaximumBinCount}";
				return false;
			}

			message = null;
			return true;
		}

		#endregion
	}
}

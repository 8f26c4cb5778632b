namespace ZallaRen.Analytics.Analyses.Histogram;

using ZallaRen.AnalyticsProperties.Analyses.Histogram;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

/// <summary>Empirical cumulative histogram data object</summary>
/// <remarks>Does not use bin size, x axis is 0 - 1 for probability output.  Fit is percentile, normal distribution calculated if mean and std is not missing.</remarks>
public sealed class EmpiricalCumulativeHistogram : HistogramData
{
    /// <summary>Constructor for the empirical cumulative histogram</summary>
    /// <param name="binSize">Not used</param>
    /// <param name="values">Values to use, a new sort array will be created</param>
    /// <param name="outputUnit">Output y axis format</param>
    public EmpiricalCumulativeHistogram(ObservationValue binSize, ObservationValue[] values, HistogramOutputUnit outputUnit) : base(binSize, values, outputUnit)
    {
    }

    /// <summary>Create the histogram (Amortized O(n))</summary>
    /// <param name="mean">Mean of all observations or missing</param>
    /// <param name="standardDeviation">Standard deviation of all observations or missing</param>
    /// <param name="validCount">Count of observations</param>
    /// <returns>The histogram result</returns>
    public override HistogramResult CreateHistogram(ObservationValue mean, ObservationValue standardDeviation, ObservationValue validCount)
    {
        ObservationValue[] sorted = SortedValues;
        ObservationValue[] xAxis = new ObservationValue[sorted.Length];
        ObservationValue[] yAxis = new ObservationValue[sorted.Length];
        // The fit is built only when both the mean and the standard deviation are present.
        ObservationValue[]? fit = mean.IsMissing || standardDeviation.IsMissing ? null : new ObservationValue[sorted.Length];
        bool percentile = OutputUnit == HistogramOutputUnit.Relative;
        for (int i = 0; i < sorted.Length; ++i)
        {
            // Create the x and y positions for this graph
            ObservationValue entry = sorted[i];
            // For example, with 4 values the probability x positions are 0.25, 0.5, 0.75 and 1.0;
            // otherwise x is the rank.
            ObservationValue x = percentile ? new ObservationValue(((double)(i + 1)) / sorted.Length) : new ObservationValue(i + 1);
            xAxis[i] = x;
            yAxis[i] = entry;

            // Calculate fit
            if (fit != null)
            {
                // Values are standardized so the cumulative normal can be read at each sorted
                // value.
                ObservationValue normalizedValue = (entry - mean) / standardDeviation;
                ObservationValue normal = FormulaFunctions.NormDist(normalizedValue);
                if (!percentile)
                {
                    // In count mode the fitted probability is scaled by validCount to match the
                    // rank axis.
                    normal *= validCount;
                }

                fit[i] = normal;
            }
        }

        // The sorted values are passed as the first argument and the positions as the second.
        return new HistogramResult(yAxis, xAxis, fit, null);
    }
}

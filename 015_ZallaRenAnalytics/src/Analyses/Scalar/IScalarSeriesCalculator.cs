using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Scalar;

/// <summary>
/// Provides methods for calculating scalar time series.
/// </summary>
public interface IScalarSeriesCalculator
{
    /// <summary>
    /// Calculates the specified scalar time series analyses.
    /// </summary>
    /// <param name="operation">The scalar operation.</param>
    /// <param name="indexOfFirstInputChannel">The index of the first input channel.</param>
    /// <param name="seriesPerGroup">The series per group.</param>
    /// <param name="metaAttributes">The meta attributes.</param>
    /// <returns>The calculation result.</returns>
    ScalarCalculationResult CalculateScalarSeries(
        ScalarOperation operation,
        int indexOfFirstInputChannel,
        int seriesPerGroup,
        MetaAttributeCollection metaAttributes);
}

/*
 * Declares cross-section function choices with explicit numbers 0 to 14, so a stored or cast
 * integer keeps its member even if the declaration order changes.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.CrossSection
{
    public enum CrossSectionFunction
    {
        None = 0,
        High = 1,
        Low = 2,
        Mean = 3,
        Median = 4,
        StandardDeviation = 5,
        Sum = 6,
        Product = 7,
        Percentile = 8,
        CountValid = 9,
        Count = 10,
        AverageCorrelation = 11,
        AverageAbsoluteCorrelation = 12,
        LowerPercentileMean = 13,
        UpperPercentileMean = 14
    }
}

/*
 * Two ways to give the Hodrick-Prescott factor; FrequencyAdjusted is default zero.
 */
namespace ZallaRen.Analytics.Analyses.Smoothing
{
    public enum HPFilterFactorType
    {
        FrequencyAdjusted,
        Lambda
    }
}

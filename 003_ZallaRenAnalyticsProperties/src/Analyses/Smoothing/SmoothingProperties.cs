/*
 * Declares Hodrick-Prescott factor type and smoothing method choices; FrequencyAdjusted and None
 * are the zero defaults, and every member takes its number from its position.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Smoothing
{
    public enum HPFilterFactorType
    {
        FrequencyAdjusted,

        Lambda
    }

    public enum SmoothingMethod
    {
        None,

        MovingAverage,

        CenteredMovingAverage,

        Exponential,

        HodrickPrescottFilter,

        OneSidedHodrickPrescottFilter,

        BaxterKingFilter,

        ChristianoFitzgeralStationary,

        ChristianoFitzgeraldRandomWalk
    }
}

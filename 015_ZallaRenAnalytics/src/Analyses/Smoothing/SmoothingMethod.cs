/*
 * Smoothing choices, from moving averages and exponential smoothing to Hodrick-Prescott and
 * band-pass filters; None is zero, the default value.
 */
namespace ZallaRen.Analytics.Analyses.Smoothing
{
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

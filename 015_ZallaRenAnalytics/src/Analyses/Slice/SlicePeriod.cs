/*
 * Slice period choices; Year is zero, and the two Custom kinds follow Month.
 */
namespace ZallaRen.Analytics.Analyses.Slice
{
    public enum SlicePeriod
    {
        Year,
        Quarter,
        Month,
        Custom,
        CustomPointsInTime
    }
}

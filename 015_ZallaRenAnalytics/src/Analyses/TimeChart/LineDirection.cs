/*
 * Diagonal line direction by compass quadrant; Southeast is zero.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum LineDirection
    {
        Southeast = 0,
        Southwest = 1,
        Northeast = 2,
        Northwest = 3
    }
}

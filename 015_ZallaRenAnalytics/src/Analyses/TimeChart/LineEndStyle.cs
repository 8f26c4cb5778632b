/*
 * Line end styles; None is zero and so the default value.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum LineEndStyle
    {
        None,
        Arrow,
        FilledArrow,
        Diamond
    }
}

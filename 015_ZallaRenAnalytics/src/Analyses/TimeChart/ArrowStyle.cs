/*
 * The names match LineEndStyle's last three members, but each number here is one lower.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum ArrowStyle
    {
        Arrow,
        FilledArrow,
        Diamond
    }
}

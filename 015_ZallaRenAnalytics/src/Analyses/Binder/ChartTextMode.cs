/*
 * Chart text position, from Top to Right, or Hidden as the zero value.
 */
namespace ZallaRen.Analytics.Analyses.Binder
{
    public enum ChartTextMode
    {
        Hidden = 0,
        Top = 1,
        Bottom = 2,
        Left = 3,
        Right = 4
    }
}

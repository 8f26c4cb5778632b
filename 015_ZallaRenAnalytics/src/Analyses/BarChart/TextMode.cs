/*
 * Text element mode: Default (zero), Custom, None or Logo.
 */
namespace ZallaRen.Analytics.Analyses.BarChart
{
    public enum TextMode
    {
        Default = 0,
        Custom = 1,
        None = 2,
        Logo = 3
    }
}

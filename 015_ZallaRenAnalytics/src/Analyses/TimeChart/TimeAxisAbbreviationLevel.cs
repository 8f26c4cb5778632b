/*
 * Abbreviation levels for the time axis; All is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public enum TimeAxisAbbreviationLevel
    {
        All,
        Short,
        NoAbbreviations
    }
}

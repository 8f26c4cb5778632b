/*
 * Declares period date presentation kinds; Label, at zero, is the default.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.SeriesTable
{
    public enum PeriodDatePresentationKind
    {
        Label,
        First,
        Last
    }
}

/*
 * Chooses how a period date is shown; Label is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.SeriesTable
{
    public enum PeriodDatePresentationKind
    {
        Label,
        First,
        Last
    }
}

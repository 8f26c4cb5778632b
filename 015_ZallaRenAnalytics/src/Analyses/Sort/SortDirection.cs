/*
 * Sort direction; None, the default zero, sits before Ascending and Descending.
 */
namespace ZallaRen.Analytics.Analyses.Sort
{
    public enum SortDirection
    {
        None,
        Ascending,
        Descending
    }
}

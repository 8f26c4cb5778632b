/*
 * Declares sort directions; None, at zero, is the default value.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Sort
{
    public enum SortDirection
    {
        None,

        Ascending,

        Descending
    }
}

/*
 * Pairs major and minor grid line settings, each marked as a nested manuscript property.
 */
using ZallaRen.Analytics.Document;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public interface IGridLinesProperties
    {
        [ManuscriptNestedProperty]
        MajorGridLinesProperties MajorGridLines { get; set; }

        [ManuscriptNestedProperty]
        MinorGridLinesProperties MinorGridLines { get; set; }
    }
}

/*
 * Ways a slice period can be defined: standard, ranges, points, or series.
 */
namespace Belnetor.MainApp.Documents
{
    public enum SlicePeriodViewType
    {
        Standard,
        CustomRanges,
        CustomPointsInTime,
        FromSeries
    }
}

/*
 * Sorts report cells by what they hold; None is zero, the default, and later members count up
 * implicitly in order.
 */
namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator
{
    public enum ReportCellClass
    {
        None,
        StaticText,
        AttributeValue,
        AttributeDescription,
        LastSeriesValue,
        CalendarDate,
        AttributeValueDescription,
        CalendarSeriesValue,
        EntityComment
    }
}

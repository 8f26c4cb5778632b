/*
 * Declares the kinds of report cell content; None is the zero default, and the remaining members
 * run from StaticText at 1 to EntityComment at 8.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator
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

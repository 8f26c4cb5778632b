/*
 * Declares report cell styles; Normal, at zero, is the default.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Report
{
    public enum ReportCellStyle
    {
        Normal,
        Heading1,
        Heading2,
        Error,
        Mono
    }
}

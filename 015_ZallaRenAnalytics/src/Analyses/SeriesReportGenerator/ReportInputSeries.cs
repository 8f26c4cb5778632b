using ZallaRen.AnalyticsProperties.Analyses.SeriesReportGenerator;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator;

/// <summary>
/// Represents input series for report generation.
/// </summary>
public record ReportInputSeries(string Description, string Id, MetaAttributeCollection Meta);

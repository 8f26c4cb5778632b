/*
 * Describes the series report generator analysis. It is grouped with presentations, takes
 * time-series input, yields matrix output and passes no capabilities through.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.SeriesReportGenerator;

public sealed class SeriesReportGeneratorAnalysisInformation
  : AnalysisInformationBase
{
  public override string AnalysisName
  {
    get { return "SeriesReportGenerator"; }
  }
  public override AnalysisGroupKind AnalysisGroup
  {
    get { return AnalysisGroupKind.Presentations; }
  }
  public override string DisplayName
  {
    get { return "Series report generator"; }
  }
  public override string Description
  {
    get { return "Generates a report"; }
  }
  /// <summary>
  /// The analysis is kept out of user selection. Its matrix output is the input type the matrix
  /// presentation accepts.
  /// </summary>
  public override bool HideFromUserSelection
  {
    get { return true; }
  }
  public override AnalysisDataCapabilities InputCapabilities
  {
    get { return AnalysisDataCapabilities.TimeSeries; }
  }
  public override AnalysisDataCapabilities OutputCapabilities
  {
    get { return AnalysisDataCapabilities.Matrix; }
  }
  public override AnalysisDataCapabilities TransitiveCapabilities
  {
    get { return AnalysisDataCapabilities.None; }
  }
}

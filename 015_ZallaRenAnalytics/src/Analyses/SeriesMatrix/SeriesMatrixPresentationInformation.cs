/*
 * Describes the matrix presentation analysis. It sits in the presentations group under the
 * internal name "MatrixTable", accepts matrix input, produces table output and passes no
 * capabilities through.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.SeriesMatrix;

public sealed class SeriesMatrixPresentationInformation
  : AnalysisInformationBase
{
  public override string AnalysisName
  {
    get { return "MatrixTable"; }
  }
  public override AnalysisGroupKind AnalysisGroup
  {
    get { return AnalysisGroupKind.Presentations; }
  }
  public override string DisplayName
  {
    get { return "Matrix"; }
  }
  public override string Description
  {
    get { return "Presents matrix data"; }
  }
  public override AnalysisDataCapabilities InputCapabilities
  {
    get { return AnalysisDataCapabilities.Matrix; }
  }
  public override AnalysisDataCapabilities OutputCapabilities
  {
    get { return AnalysisDataCapabilities.Table; }
  }
  public override AnalysisDataCapabilities TransitiveCapabilities
  {
    get { return AnalysisDataCapabilities.None; }
  }
}

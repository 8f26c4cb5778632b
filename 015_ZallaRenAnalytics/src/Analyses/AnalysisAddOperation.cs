/*
 * Lists the two ways an analysis can be added, passed to SetupAnalysisProperties.
 */
namespace ZallaRen.Analytics.Analyses
{
  public enum AnalysisAddOperation
  {
    Insert,
    AddAfter
  }
}

/*
 * Categories an analysis reports through AnalysisGroup; charts report Presentations.
 */
namespace ZallaRen.Analytics.Analyses
{
  public enum AnalysisGroupKind
  {
    Presentations,
    Transformations,
    Calculus,
    SeriesOperations,
    Filters,
    Statistical,
    /// <summary>
    /// The explicit 7 leaves 6 unused; the earlier members run 0 through 5.
    /// </summary>
    FixedIncome = 7
  }
}

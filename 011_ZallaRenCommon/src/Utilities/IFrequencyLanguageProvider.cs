namespace ZallaRen.Common.Utilities
{
  /// <summary>
  /// Supplies the prefixes that shape quarterly and weekly period labels.
  /// </summary>
  public interface IFrequencyLanguageProvider
  {
    /// <summary>
    /// Gets the quarterly frequency prefix, for instance ann then it produces 1Q2023 instead of Q1-2023
    /// </summary>
    /// <value>
    /// The quarterly frequency prefix.
    /// </value>
    public string QuarterlyFrequencyPrefix { get; }

    /// <summary>
    /// Gets the weekly frequency prefix, for instance ann then it produces 2023W01 instead of W01-2023
    /// </summary>
    /// <value>
    /// The weekly frequency prefix.
    /// </value>
    public string WeeklyFrequencyPrefix { get; }
  }
}

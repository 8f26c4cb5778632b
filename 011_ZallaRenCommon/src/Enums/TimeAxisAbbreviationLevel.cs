namespace ZallaRen.Common.Enums;

/// <summary>
/// Indicates whether time axis should use all abbreviations, short abbreviations only or no
/// abbreviations.
/// </summary>
public enum TimeAxisAbbreviationLevel
{
  /// <summary>
  /// Uses all possible abbreviations.
  /// </summary>
  All,

  /// <summary>
  /// Uses short abbreviations as month (Jan) and quarter (Q1) or this option to avoid
  /// abbreviations: January and 1st quarter, accordingly.
  /// </summary>
  Short,

  /// <summary>
  /// No abbreviations used.
  /// </summary>
  NoAbbreviations,
}

namespace ZallaRen.Common.Enums;

/// <summary>
/// Represents an information criteria type.
/// </summary>
public enum InformationCriteriaType
{
  /// <summary>
  /// True if the Schwarz information critera should be calculated.
  /// </summary>
  Schwarz = 0,

  /// <summary>
  /// True if the Akaike information critera should be calculated.
  /// </summary>
  Akaike = 1,

  /// <summary>
  /// True if the Hannan-Quinn information critera should be calculated.
  /// </summary>
  HannanQuinn = 2,

  /// <summary>
  /// True if the final prediction error should be calculated.
  /// </summary>
  FinalPredictionError = 3
}

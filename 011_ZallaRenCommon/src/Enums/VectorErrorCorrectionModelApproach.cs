namespace ZallaRen.Common.Enums;

/// <summary>
/// Defines the approach taken to calculate the Vector Error Correction Model coefficients.
/// </summary>
public enum VectorErrorCorrectionModelApproach
{
  /// <summary>
  /// Coefficients are calculated using the Johansen method.
  /// </summary>
  Johansen = 0,

  /// <summary>
  /// Coefficients are calculated using the Ahn-Reinsel-Saikkonen method.
  /// </summary>
  AhnReinselSaikkonen = 1
}

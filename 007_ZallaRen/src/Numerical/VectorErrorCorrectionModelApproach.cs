namespace ZallaRen.Numerical;

/// <summary>
/// The basic Vector Error Correction model in a system has several specific forms based on the
/// deterministic components specifications. In the present form, all vector error correction
/// models can be related to the Johansen form.
/// </summary>
public enum VectorErrorCorrectionModelApproach
{
    /// <summary>
    /// Deterministic-term forms; all relate to the Johansen form.
    /// </summary>
    Johansen,
    AhnReinselSaikkonen
}

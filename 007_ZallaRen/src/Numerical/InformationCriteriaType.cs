namespace ZallaRen.Numerical;

/// <summary>
/// Information Criteria are used for model selection. Several popular forms are enumerated
/// here: AIC (Akaike), SIC (Schwarz), FPE (Final Prediction Error), and Hannan-Quinn. Dealing
/// with small sample properties in a VAR model is difficult to sort out and Johansen (1995)
/// suggests significant corrections to IC's values in order to account for small sample
/// properties of a VAR model. This correction is employed here.
/// </summary>
public enum InformationCriteriaType
{
    /// <summary>
    /// Selection criteria; small-sample corrections apply to each.
    /// </summary>
    Schwarz,
    Akaike,
    HannanQuinn,
    FinalPredictionError
}

namespace ZallaRen.Numerical;

/// <summary>
/// Method used to fit the vector autoregressive model.
/// </summary>
public enum AutomaticVarMethod
{
    /// <summary>
    /// Lag structure used when fitting the VAR automatically.
    /// </summary>
    RegularLags,
    SymmetricLags,
    SemiSymmetricLags
}

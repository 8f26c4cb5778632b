namespace ZallaRen.Numerical.Estimators;

/// <summary>
/// How should one perform estimation? With Durbin-Levinson or with the innovations algorithm? The difference is to a large extent semantical.
/// </summary>
public enum Approach
{
    /// <summary>
    /// The innovations algorithm approach to the log-likelihood
    /// </summary>
    InnovationsAlgorithm = 0,

    /// <summary>
    /// The Durbin-Levinson recursion as the alternative to the innovations algorithm.
    /// </summary>
    DurbinLevinson = 1
}

namespace ZallaRen.Numerical;

/// <summary>
/// In a VAR model the residual covariance matrix is not necessarily diagonal.
/// Recursive VAR estimation implies a diagonal structure for this matrix. General
/// VAR models do not. The two general approaches to computing impulse responses
/// rely on an ordering of the variables in a VAR model from which an orthogonalizing
/// transformation of the non diagonal residual covariance is computed.
/// </summary>
/// <remarks>
/// <para>
/// The first approach is via a Cholesky factor of the residual covariance matrix as computed
/// by the Maximum Likelihood estimation procedure.
/// </para> 
/// <para>
/// The second approach computes the derivative of the orthonormal factor of the triangular
/// decomposition of the residual covariance matrix as computed by the Least Squares
/// estimation procedure.
/// </para>
/// </remarks>
public enum ImpulseResponseApproach
{
    /// <summary>
    /// Computes the derivative of the orthonormal factor of the triangular 
    /// decomposition of the residual covariance matrix as computed by the 
    /// Least Squares estimation procedure.
    /// </summary>
    ResidualUnitary,

    /// <summary>
    /// Computes the derivative of the residual covariance matrix as computed
    /// by the Least Squares estimation procedure.
    /// </summary>
    ResidualStandardDeviation,

    /// <summary>
    /// Computes a Cholesky factor of the residual covariance matrix as computed by the
    /// Maximum Likelihood estimation procedure.
    /// </summary>
    Cholesky,

    /// <summary>
    /// Computes a Cholesky factor of the residual covariance matrix as computed by the
    /// Maximum Likelihood estimation procedure with a Degrees of Freedom Adjustment.
    /// </summary>
    CholeskyDegreesOfFreedomAdjusted,

    /// <summary>
    /// Computes the derivative of the residual covariance matrix as computed
    /// by the Maximum Likelihood estimation procedure.
    /// </summary>
    StandardDeviation
}

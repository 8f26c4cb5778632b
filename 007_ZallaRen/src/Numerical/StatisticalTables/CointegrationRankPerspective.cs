using System.ComponentModel;

namespace ZallaRen.Numerical.StatisticalTables;

/// <summary>
/// Different critical values are computed and available under two
/// distinct perspectives.
/// Perspective Lambda Max computes critical values for
/// asymptotic normal distribution when the number of
/// cointegration vectors as specified under Null equals some
/// number less than the number of variables in the system. 
/// Perspective Lambda Trace computes critical values for
/// asymptotic normal distribution when the number of
/// cointegration vectors as specified under Null is less than or
/// equal to some number less than the number of variables in the
/// system whereas the Alternate is that there exists an additional
/// linear independent cointegration vector.
/// </summary>
public enum CointegrationRankPerspective
{
    /// <summary>
    /// The Description gives display text; Trace has none and so shows its name.
    /// </summary>
    [Description("Maximum Eigenvalue")]
    MaximumEigenvalue,

    Trace
}

namespace ZallaRen.Numerical;

/// <summary>
/// Distributional families used for vector AR models (SMV and BEKK).
/// </summary>
public enum DistributionFamily
{
    /// <summary>
    /// A multivariate Gaussian distribution, recommended for speed.
    /// </summary>
    Gaussian   = 0,

    /// <summary>
    /// A multivariate Laplacian distribution, recommended for thick tails.
    /// </summary>
    Laplacian  = 1,

    /// <summary>
    /// A multivariate Yule-Walker distribution
    /// </summary>
    YuleWalker = 2
}


/// <summary>
/// Describes an integer index range from Start to End, with a lookup that maps a double to an
/// element.
/// </summary>
public interface IInterval
{
    int End { get; set; }

    int Start { get; set; }

    int Count { get; }


    int FindElement(double comparer);
}

/// <summary>
/// Selects the statistic used in a rank test: trace or eigenvalue.
/// </summary>
public enum RankTestStatisticType
{
    Trace      = 0,

    Eigenvalue = 1
}

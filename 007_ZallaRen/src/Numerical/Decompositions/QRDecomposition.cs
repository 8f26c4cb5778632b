namespace ZallaRen.Numerical.Decompositions;

using System;
using ZallaRen.Numerical.Matrices;

/// <summary>
/// A wrapper for the product of a TSM and UTM.
/// </summary>
public class QRDecomposition : Tuple<Matrix, UpperTriangularMatrix>
{
    /// <summary>
    /// Assign a pair.
    /// </summary>
    /// <param name="q">The Q matrix.</param>
    /// <param name="r">The R matrix.</param>
    public QRDecomposition(Matrix q, UpperTriangularMatrix r)
        : base(q, r)
    {
        // Q and R are also kept as Item1 and Item2 of the tuple base; the properties give them
        // typed names.
        Q   =   q;
        R   =   r;
    }

    /// <summary>
    /// The R matrix.
    /// </summary>
    public UpperTriangularMatrix R { get; }


    /// <summary>
    /// The Q tall matrix.
    /// </summary>
    public ITallMatrix Q { get; }
}

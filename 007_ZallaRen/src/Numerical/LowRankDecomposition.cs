/*
 * Holds a factorization as Alpha times Beta, checks that the inner dimensions agree, and rebuilds
 * the full matrix with Recompose; Rank is Beta's row count, so 5×2 and 2×4 give rank 2 and a 5×4
 * product.
 */
using ZallaRen.Numerical.Matrices;
using System;

namespace ZallaRen.Numerical
{
    public class LowRankDecomposition
    {
        public LowRankDecomposition(Matrix alpha, Matrix beta)
        {
            // ensures conformability
            if (alpha.ColumnCount != beta.RowCount)
                throw new ArgumentException("The matrices must be able to form the product alpha * beta");

            Alpha = alpha;
            Beta = beta;
            Rank = Beta.RowCount;
        }


        public Matrix Alpha { get; }
        public Matrix Beta { get; }
        public int Rank { get; }


        public Matrix Recompose()
        {
            return Alpha * Beta;
        }
    }
}

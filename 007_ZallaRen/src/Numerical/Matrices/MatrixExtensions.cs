namespace ZallaRen.Numerical.Matrices
{
    /// <summary>
    /// Operations that every matrix form has through its dense copy.
    /// </summary>
    public static class MatrixExtensions
    {
        /// <summary>
        /// A'A.
        /// </summary>
        public static SymmetricMatrix Selfproject(this IMatrix matrix) => SymmetricMatrix.Selfproject(matrix);
    }
}

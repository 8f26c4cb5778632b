using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A square matrix with zeros below the diagonal, such as the Cholesky factor U of A = U'U.
    /// </summary>
    public class UpperTriangularMatrix : Matrix
    {
        public UpperTriangularMatrix(int dimension)
            : base(dimension, dimension)
        {
        }

        private UpperTriangularMatrix(Matrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// The transpose, a lower triangular matrix.
        /// </summary>
        public Matrix Transposed => Transpose();

        /// <summary>
        /// Solves U' X = M, overwriting M with X.
        /// </summary>
        public void SolveLeft(Matrix matrix)
        {
            int n = RowCount;
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                for (int i = 0; i < n; i++)
                {
                    double value = matrix[i, column];
                    for (int k = 0; k < i; k++)
                    {
                        value -= this[k, i] * matrix[k, column];
                    }

                    matrix[i, column] = value / this[i, i];
                }
            }
        }

        /// <summary>
        /// Solves U X = M, overwriting M with X.
        /// </summary>
        public void SolveRight(Matrix matrix)
        {
            int n = RowCount;
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                for (int i = n - 1; i >= 0; i--)
                {
                    double value = matrix[i, column];
                    for (int k = i + 1; k < n; k++)
                    {
                        value -= this[i, k] * matrix[k, column];
                    }

                    matrix[i, column] = value / this[i, i];
                }
            }
        }

        /// <summary>
        /// The factor of A without its variable at index: the column is removed and Givens rotations
        /// bring the rest back to triangular form, so the result R keeps R'R equal to A without that
        /// row and column.
        /// </summary>
        public new UpperTriangularMatrix DeleteColumn(int index)
        {
            var reduced = base.DeleteColumn(index);
            int n = RowCount;
            for (int k = index; k < n - 1; k++)
            {
                double a = reduced[k, k];
                double b = reduced[k + 1, k];
                double r = Math.Sqrt(a * a + b * b);
                if (r == 0)
                {
                    continue;
                }

                double c = a / r;
                double s = b / r;
                for (int column = k; column < n - 1; column++)
                {
                    double upper = reduced[k, column];
                    double lower = reduced[k + 1, column];
                    reduced[k, column] = c * upper + s * lower;
                    reduced[k + 1, column] = -s * upper + c * lower;
                }
            }

            var result = new UpperTriangularMatrix(n - 1);
            for (int column = 0; column < n - 1; column++)
            {
                for (int row = 0; row <= column; row++)
                {
                    result[row, column] = reduced[row, column];
                }
            }

            return result;
        }
    }
}

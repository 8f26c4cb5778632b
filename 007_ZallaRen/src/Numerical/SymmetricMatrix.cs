using System;
using System.Linq;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A square matrix equal to its transpose; setting an element sets its mirror too.
    /// </summary>
    public class SymmetricMatrix : Matrix, IMatrixSymmetric
    {
        public SymmetricMatrix(int dimension)
            : base(dimension, dimension)
        {
        }

        /// <summary>
        /// From the lower triangle packed by columns: (0,0), (1,0) ... (n-1,0), (1,1), (2,1) ...
        /// </summary>
        public SymmetricMatrix(double[] packedLowerTriangle, int dimension)
            : base(dimension, dimension)
        {
            if (packedLowerTriangle.Length != dimension * (dimension + 1) / 2)
            {
                throw new ArgumentException("The packed triangle does not fit the dimension", nameof(packedLowerTriangle));
            }

            int index = 0;
            for (int column = 0; column < dimension; column++)
            {
                for (int row = column; row < dimension; row++)
                {
                    this[row, column] = packedLowerTriangle[index++];
                }
            }
        }

        public SymmetricMatrix(SymmetricMatrix matrix)
            : base(matrix)
        {
        }

        /// <summary>
        /// A copy of a matrix that is symmetric by construction; the lower triangle is taken.
        /// </summary>
        public SymmetricMatrix(Matrix matrix)
            : this(matrix.RowCount)
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column <= row; column++)
                {
                    this[row, column] = matrix[row, column];
                }
            }
        }

        public new double this[int row, int column]
        {
            get => base[row, column];
            set
            {
                base[row, column] = value;
                base[column, row] = value;
            }
        }

        public new Vector Diagonal
        {
            get => base.Diagonal;
            set => base.Diagonal = value;
        }

        public static SymmetricMatrix CreateIdentity(int dimension)
        {
            var identity = new SymmetricMatrix(dimension);
            for (int i = 0; i < dimension; i++)
            {
                identity[i, i] = 1;
            }

            return identity;
        }

        /// <summary>
        /// A'A for any matrix A.
        /// </summary>
        public static SymmetricMatrix Selfproject(IMatrix matrix)
        {
            var dense = matrix as Matrix ?? matrix.ToDense();
            var columns = dense.GetColumns().ToArray();
            var result = new SymmetricMatrix(dense.ColumnCount);
            for (int i = 0; i < columns.Length; i++)
            {
                for (int j = i; j < columns.Length; j++)
                {
                    result[i, j] = columns[i].DotProduct(columns[j]);
                }
            }

            return result;
        }

        /// <summary>
        /// The leading block of rows and columns from start up to, not including, end.
        /// </summary>
        public SymmetricMatrix GetSubMatrix(int start, int end)
        {
            var result = new SymmetricMatrix(end - start);
            for (int column = start; column < end; column++)
            {
                for (int row = column; row < end; row++)
                {
                    result[row - start, column - start] = this[row, column];
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the outer product x x' away, in place: the cross products without the row x.
        /// </summary>
        public void Downdate(Vector x)
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column <= row; column++)
                {
                    this[row, column] -= x[row] * x[column];
                }
            }
        }

        /// <summary>
        /// The matrix without the row and the column of the index.
        /// </summary>
        public SymmetricMatrix RemoveColumn(int index) => ToSymmetric(DeleteRow(index).DeleteColumn(index));

        /// <summary>
        /// The Kronecker product, symmetric as both factors are.
        /// </summary>
        public SymmetricMatrix Kron(SymmetricMatrix matrix) => ToSymmetric(base.Kron(matrix));

        /// <summary>
        /// The matrix to a real power (-0.5 gives the inverse square root), through its eigenvalues.
        /// </summary>
        public static SymmetricMatrix operator ^(SymmetricMatrix matrix, double power) => MatrixSpectra.Power(matrix, power);

        public new SymmetricMatrix Inverse() => ToSymmetric(base.Inverse());

        public SymmetricMatrix GetInverse() => Inverse();

        public new Matrix Multiply(Matrix matrix) => base.Multiply(matrix);

        /// <summary>
        /// The upper triangular U with U'U equal to this matrix, which must be positive definite.
        /// </summary>
        public UpperTriangularMatrix CholeskyDecompose()
        {
            int n = RowCount;
            var upper = new UpperTriangularMatrix(n);
            for (int j = 0; j < n; j++)
            {
                double diagonal = this[j, j];
                for (int k = 0; k < j; k++)
                {
                    diagonal -= upper[k, j] * upper[k, j];
                }

                if (diagonal <= 0)
                {
                    throw new InvalidOperationException("The matrix is not positive definite");
                }

                upper[j, j] = Math.Sqrt(diagonal);
                for (int i = j + 1; i < n; i++)
                {
                    double value = this[j, i];
                    for (int k = 0; k < j; k++)
                    {
                        value -= upper[k, j] * upper[k, i];
                    }

                    upper[j, i] = value / upper[j, j];
                }
            }

            return upper;
        }

        private static SymmetricMatrix ToSymmetric(Matrix matrix)
        {
            var result = new SymmetricMatrix(matrix.RowCount);
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                for (int row = column; row < matrix.RowCount; row++)
                {
                    result[row, column] = (matrix[row, column] + matrix[column, row]) / 2;
                }
            }

            return result;
        }

        public static SymmetricMatrix operator +(SymmetricMatrix left, SymmetricMatrix right) => (SymmetricMatrix)Combine(left, right, (a, b) => a + b, new SymmetricMatrix(left.RowCount));

        public static SymmetricMatrix operator -(SymmetricMatrix left, SymmetricMatrix right) => (SymmetricMatrix)Combine(left, right, (a, b) => a - b, new SymmetricMatrix(left.RowCount));

        public static SymmetricMatrix operator *(SymmetricMatrix matrix, double factor) => (SymmetricMatrix)Map(matrix, a => a * factor, new SymmetricMatrix(matrix.RowCount));

        public static SymmetricMatrix operator *(double factor, SymmetricMatrix matrix) => matrix * factor;

        public static SymmetricMatrix operator /(SymmetricMatrix matrix, double divisor) => (SymmetricMatrix)Map(matrix, a => a / divisor, new SymmetricMatrix(matrix.RowCount));
    }
}

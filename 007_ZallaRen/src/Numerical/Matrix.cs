/*
 * Stores a dense double matrix as one flat array in column order, so element (row, column) sits at
 * column * RowCount + row. Structural operations (slices, sub-blocks, row and column deletion,
 * concatenation, transpose, Kronecker product) build new matrices. The products run down whole
 * columns to match that layout. Determinant, Inverse and Solve share one private LU decomposition
 * with partial pivoting, always run on a copy so the matrix itself is not changed. The in-place
 * helpers (Multiply by a factor, Subtract, CenterColumns, AccumulateRows) change this matrix,
 * while the operators always return new ones through the Combine and Map helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A dense matrix of doubles, stored by columns. Constructors from vectors or arrays of arrays
    /// take each one as a column.
    /// </summary>
    public class Matrix : IMatrixSquare, ITallMatrix
    {
        /// <summary>
        /// Flat column-major storage of RowCount * ColumnCount values. The dimensions never change
        /// after construction.
        /// </summary>
        private readonly double[] m_data;

        /// <summary>
        /// All elements start at zero.
        /// </summary>
        public Matrix(int rowCount, int columnCount)
        {
            RowCount = rowCount;
            ColumnCount = columnCount;
            m_data = new double[rowCount * columnCount];
        }

        public Matrix(Matrix matrix)
        {
            RowCount = matrix.RowCount;
            ColumnCount = matrix.ColumnCount;
            // The array is cloned, so later writes to either matrix leave the other unchanged.
            m_data = (double[])matrix.m_data.Clone();
        }

        public Matrix(IEnumerable<IReadOnlyList<double>> columns)
        {
            // The sequence is materialised once, so a lazy source is enumerated only once.
            var list = columns.ToList();
            ColumnCount = list.Count;
            // The first column sets the row count. An empty sequence gives a 0 by 0 matrix, and
            // every later column must match the first or the constructor throws.
            RowCount = list.Count == 0 ? 0 : list[0].Count;
            m_data = new double[RowCount * ColumnCount];
            for (int column = 0; column < ColumnCount; column++)
            {
                if (list[column].Count != RowCount)
                {
                    throw new ArgumentException("All columns must have the same length", nameof(columns));
                }

                for (int row = 0; row < RowCount; row++)
                {
                    // Each input column is copied into one contiguous run of the array. For
                    // columns (1, 2) and (3, 4), m_data becomes 1, 2, 3, 4.
                    m_data[column * RowCount + row] = list[column][row];
                }
            }
        }

        public Matrix(IEnumerable<Vector> columns)
            : this(columns.Cast<IReadOnlyList<double>>())
        {
        }

        /// <summary>
        /// A matrix of the columns; the values are always copied, whatever the flag asks.
        /// </summary>
        public Matrix(IEnumerable<Vector> columns, bool copy)
            : this(columns)
        {
        }

        /// <summary>
        /// A square matrix of zeros.
        /// </summary>
        public Matrix(int dimension)
            : this(dimension, dimension)
        {
        }

        public Matrix(double[][] columns)
            : this(columns.Cast<IReadOnlyList<double>>())
        {
        }

        public int RowCount { get; }

        public int ColumnCount { get; }

        public double this[int row, int column]
        {
            // For a 3 by 2 matrix, (1, 1) maps to index 1 * 3 + 1 = 4, the second element of the
            // second column.
            get => m_data[column * RowCount + row];
            set => m_data[column * RowCount + row] = value;
        }

        /// <summary>
        /// The main diagonal; setting it writes the values back onto the diagonal.
        /// </summary>
        public Vector Diagonal
        {
            // The length is the smaller dimension, so a 3 by 2 matrix gives (A[0,0], A[1,1]).
            get => new Vector(Math.Min(RowCount, ColumnCount), i => this[i, i]);
            set
            {
                // Writes value.Count elements, so the vector must be no longer than the smaller
                // dimension. Off-diagonal elements keep their values.
                for (int i = 0; i < value.Count; i++)
                {
                    this[i, i] = value[i];
                }
            }
        }

        public static Matrix Identity(int dimension)
        {
            var identity = new Matrix(dimension, dimension);
            for (int i = 0; i < dimension; i++)
            {
                identity[i, i] = 1;
            }

            return identity;
        }

        /// <summary>
        /// A row is spread across the array with a stride of RowCount, so it is gathered element by
        /// element.
        /// </summary>
        public Vector GetRow(int index) => new Vector(ColumnCount, column => this[index, column]);

        /// <summary>
        /// A column is one contiguous run of the array, so it is copied in one slice with no
        /// per-element index arithmetic.
        /// </summary>
        public Vector GetColumn(int index) => new Vector(m_data.AsSpan(index * RowCount, RowCount).ToArray());

        public IEnumerable<Vector> GetColumns()
        {
            for (int column = 0; column < ColumnCount; column++)
            {
                yield return GetColumn(column);
            }
        }

        public IEnumerable<Vector> GetRows()
        {
            for (int row = 0; row < RowCount; row++)
            {
                yield return GetRow(row);
            }
        }

        /// <summary>
        /// values must hold at least ColumnCount elements; any extra elements are ignored.
        /// </summary>
        public void SetRow(Vector values, int index)
        {
            for (int column = 0; column < ColumnCount; column++)
            {
                this[index, column] = values[column];
            }
        }

        public void SetColumn(Vector values, int index)
        {
            for (int row = 0; row < RowCount; row++)
            {
                this[row, index] = values[row];
            }
        }

        public Matrix ToDense() => new Matrix(this);

        public Matrix Transpose()
        {
            var result = new Matrix(ColumnCount, RowCount);
            for (int column = 0; column < ColumnCount; column++)
            {
                for (int row = 0; row < RowCount; row++)
                {
                    result[column, row] = this[row, column];
                }
            }

            return result;
        }

        /// <summary>
        /// The rows at the given positions, in that order.
        /// </summary>
        public ITallMatrix GetHorizontalSubMatrix(int[] selection)
        {
            var result = new Matrix(selection.Length, ColumnCount);
            for (int column = 0; column < ColumnCount; column++)
            {
                for (int i = 0; i < selection.Length; i++)
                {
                    // The selection may repeat or reorder positions, and each output row i copies
                    // input row selection[i].
                    result[i, column] = this[selection[i], column];
                }
            }

            return result;
        }

        /// <summary>
        /// The block from rowStart and columnStart up to, not including, rowEnd and columnEnd.
        /// </summary>
        public Matrix GetSubMatrix(int rowStart, int columnStart, int rowEnd, int columnEnd)
        {
            // Equal start and end values are allowed and give an empty block. For example, (1, 0,
            // 1, 2) on a 3 by 2 matrix gives a 0 by 2 result.
            if (rowStart < 0 || columnStart < 0 || rowStart > rowEnd || columnStart > columnEnd || rowEnd > RowCount || columnEnd > ColumnCount)
            {
                throw new ArgumentOutOfRangeException(nameof(rowStart), "The sub matrix lies outside the matrix");
            }

            var result = new Matrix(rowEnd - rowStart, columnEnd - columnStart);
            for (int column = columnStart; column < columnEnd; column++)
            {
                for (int row = rowStart; row < rowEnd; row++)
                {
                    result[row - rowStart, column - columnStart] = this[row, column];
                }
            }

            return result;
        }

        /// <summary>
        /// Copies matrix into this one with its top left element at (rowStart, columnStart).
        /// </summary>
        public void SetSubMatrix(int rowStart, int columnStart, Matrix matrix)
        {
            // The caller must make sure the block fits inside this matrix, since this overload
            // checks no sizes.
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                for (int row = 0; row < matrix.RowCount; row++)
                {
                    this[rowStart + row, columnStart + column] = matrix[row, column];
                }
            }
        }

        public void SetSubMatrix(int rowStart, int columnStart, int rowEnd, int columnEnd, Matrix matrix)
        {
            // Both the size of the block and the size of the matrix must agree; the position is
            // then passed to the unchecked overload.
            if (rowEnd - rowStart != matrix.RowCount || columnEnd - columnStart != matrix.ColumnCount)
            {
                throw new ArgumentException("The block must have the size of the matrix", nameof(matrix));
            }

            SetSubMatrix(rowStart, columnStart, matrix);
        }

        public Matrix DeleteRow(int index)
        {
            var result = new Matrix(RowCount - 1, ColumnCount);
            for (int column = 0; column < ColumnCount; column++)
            {
                for (int row = 0; row < RowCount - 1; row++)
                {
                    // Rows at or past the deleted index shift up by one. Deleting row 1 of rows 0,
                    // 1, 2 keeps rows 0 and 2.
                    result[row, column] = this[row < index ? row : row + 1, column];
                }
            }

            return result;
        }

        public Matrix DeleteColumn(int index)
        {
            var result = new Matrix(RowCount, ColumnCount - 1);
            for (int column = 0; column < ColumnCount - 1; column++)
            {
                // Whole columns are copied through GetColumn and SetColumn, skipping the deleted
                // one in the same way DeleteRow skips a row.
                result.SetColumn(GetColumn(column < index ? column : column + 1), column);
            }

            return result;
        }

        /// <summary>
        /// This matrix with the columns of right appended on its right.
        /// </summary>
        public Matrix ConcatenateRight(Matrix right)
        {
            if (right.RowCount != RowCount)
            {
                throw new ArgumentException("The matrices must have the same row count", nameof(right));
            }

            var result = new Matrix(RowCount, ColumnCount + right.ColumnCount);
            // The left block goes at column 0 and the right block starts at the old ColumnCount,
            // so for 2 by 2 and 2 by 1 inputs the result is 2 by 3.
            result.SetSubMatrix(0, 0, this);
            result.SetSubMatrix(0, ColumnCount, right);
            return result;
        }

        /// <summary>
        /// A times v.
        /// </summary>
        public Vector RightMultiply(Vector vector)
        {
            if (vector.Count != ColumnCount)
            {
                throw new ArgumentException($"The size of the vector ({vector.Count}) must be the column count ({ColumnCount})", nameof(vector));
            }

            // Builds the result as a sum of columns scaled by the vector's elements, so the inner
            // loop walks the array in order. For A with columns (1, 2) and (3, 4) and v = (1, 1),
            // the result is (4, 6).
            var result = new Vector(RowCount);
            for (int column = 0; column < ColumnCount; column++)
            {
                double factor = vector[column];
                int offset = column * RowCount;
                for (int row = 0; row < RowCount; row++)
                {
                    result[row] += m_data[offset + row] * factor;
                }
            }

            return result;
        }

        /// <summary>
        /// v times A, which is A' times v.
        /// </summary>
        public Vector LeftMultiply(Vector vector)
        {
            if (vector.Count != RowCount)
            {
                throw new ArgumentException($"The size of the vector ({vector.Count}) must be the row count ({RowCount})", nameof(vector));
            }

            var result = new Vector(ColumnCount);
            for (int column = 0; column < ColumnCount; column++)
            {
                // Each result element is the dot product of one stored column with the vector,
                // read contiguously.
                double sum = 0;
                int offset = column * RowCount;
                for (int row = 0; row < RowCount; row++)
                {
                    sum += m_data[offset + row] * vector[row];
                }

                result[column] = sum;
            }

            return result;
        }

        public Matrix Multiply(Matrix matrix)
        {
            if (ColumnCount != matrix.RowCount)
            {
                throw new ArgumentException("The column count must match the row count of the argument", nameof(matrix));
            }

            // Column j of the result is the sum over k of column k of this matrix times matrix[k,
            // j]. The loop adds one scaled column at a time into the array.
            var result = new Matrix(RowCount, matrix.ColumnCount);
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                for (int k = 0; k < ColumnCount; k++)
                {
                    double factor = matrix[k, column];
                    // A zero factor adds nothing, so its whole column pass is skipped. This makes
                    // products with sparse or diagonal right-hand sides cheaper.
                    if (factor == 0)
                    {
                        continue;
                    }

                    for (int row = 0; row < RowCount; row++)
                    {
                        result.m_data[column * RowCount + row] += m_data[k * RowCount + row] * factor;
                    }
                }
            }

            return result;
        }

        public IMatrix Multiply(DiagonalMatrix matrix)
        {
            if (ColumnCount != matrix.RowCount)
            {
                throw new ArgumentException("Matrix multiplication dimensions do not agree", nameof(matrix));
            }

            // Right multiplication by a diagonal scales column c by Diagonal[c]. Starting from a
            // copy leaves this matrix unchanged.
            var result = new Matrix(this);
            for (int column = 0; column < ColumnCount; column++)
            {
                for (int row = 0; row < RowCount; row++)
                {
                    result[row, column] *= matrix.Diagonal[column];
                }
            }

            return result;
        }

        /// <summary>
        /// A'A.
        /// </summary>
        public SymmetricMatrix Selfproject() => SymmetricMatrix.Selfproject(this);

        public double Trace()
        {
            double sum = 0;
            // Only the smaller dimension's worth of diagonal elements is summed, so non-square
            // matrices are accepted.
            for (int i = 0; i < Math.Min(RowCount, ColumnCount); i++)
            {
                sum += this[i, i];
            }

            return sum;
        }

        public double Determinant()
        {
            CheckSquare();
            // The decomposition overwrites its matrix, so it runs on a copy.
            var lu = new Matrix(this);
            var pivots = new int[RowCount];
            // A zero sign means an exact zero pivot was found, so the determinant is 0 with no
            // further work.
            int sign = lu.DecomposeLowerUpper(pivots);
            if (sign == 0)
            {
                return 0;
            }

            // The determinant is the permutation sign times the product of U's diagonal. For [[0,
            // 1], [1, 0]], one row swap gives sign -1 and U's diagonal is 1, 1, so the result is
            // -1. A 0 by 0 matrix gives 1.
            double determinant = sign;
            for (int i = 0; i < RowCount; i++)
            {
                determinant *= lu[i, i];
            }

            return determinant;
        }

        public Matrix Inverse()
        {
            CheckSquare();
            return Solve(Identity(RowCount));
        }

        /// <summary>
        /// Replaces the values of this matrix with the inverse of the given matrix, which keeps
        /// its values.
        /// </summary>
        public void InvertSubstitution(Matrix matrix)
        {
            // The inverse is written starting at (0, 0), so this matrix must be at least as large
            // as the argument. Elements outside that block keep their values.
            var inverse = matrix.Inverse();
            SetSubMatrix(0, 0, inverse);
        }

        /// <summary>
        /// v' A v.
        /// </summary>
        public double LeftRightMultiply(Vector vector) => LeftMultiply(vector).DotProduct(vector);

        /// <summary>
        /// The x for which A x = b.
        /// </summary>
        public Vector Solve(Vector vector) => Solve(new Matrix(new[] { vector })).GetColumn(0);

        /// <summary>
        /// The X for which A X = B.
        /// </summary>
        public Matrix Solve(Matrix matrix)
        {
            CheckSquare();
            if (matrix.RowCount != RowCount)
            {
                throw new ArgumentException("The right-hand side must have the row count of the matrix", nameof(matrix));
            }

            // Working on a copy keeps this matrix unchanged, so Solve can be called again on the
            // same matrix.
            var lu = new Matrix(this);
            var pivots = new int[RowCount];
            // Only an exact zero pivot counts as singular; a nearly singular matrix passes and can
            // give very large values.
            if (lu.DecomposeLowerUpper(pivots) == 0)
            {
                throw new SingularException("The matrix is singular");
            }

            int n = RowCount;
            var result = new Matrix(n, matrix.ColumnCount);
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                var x = new double[n];
                for (int i = 0; i < n; i++)
                {
                    // The right-hand side is reordered with the same row swaps the decomposition
                    // made. pivots[i] names the original row that now sits in position i.
                    x[i] = matrix[pivots[i], column];
                }

                // Forward substitution with L. L's diagonal is implicitly 1, so there is no
                // division here.
                for (int i = 0; i < n; i++)
                {
                    for (int k = 0; k < i; k++)
                    {
                        x[i] -= lu[i, k] * x[k];
                    }
                }

                // Back substitution with U, from the last row up, dividing by each nonzero pivot.
                // Each right-hand column is solved independently.
                for (int i = n - 1; i >= 0; i--)
                {
                    for (int k = i + 1; k < n; k++)
                    {
                        x[i] -= lu[i, k] * x[k];
                    }

                    x[i] /= lu[i, i];
                }

                for (int i = 0; i < n; i++)
                {
                    result[i, column] = x[i];
                }
            }

            return result;
        }

        public static Vector SolveEquation(Matrix matrix, Vector vector) => matrix.Solve(vector);

        /// <summary>
        /// Decomposes this matrix in place into L (below the diagonal, unit diagonal) and U with
        /// partial pivoting; pivots receives the row order. Gives the permutation's sign, or 0 when
        /// the matrix is singular.
        /// </summary>
        private int DecomposeLowerUpper(int[] pivots)
        {
            // Column k's pivot is the row at or below k with the largest absolute value. Below the
            // diagonal the method stores the elimination factors, which form L, and on and above
            // it the reduced rows, which form U.
            int n = RowCount;
            int sign = 1;
            for (int i = 0; i < n; i++)
            {
                pivots[i] = i;
            }

            for (int k = 0; k < n; k++)
            {
                int pivot = k;
                for (int i = k + 1; i < n; i++)
                {
                    // The comparison is strict, so on a tie the higher row keeps the pivot and no
                    // swap is made.
                    if (Math.Abs(this[i, k]) > Math.Abs(this[pivot, k]))
                    {
                        pivot = i;
                    }
                }

                // Because the pivot has the largest magnitude in its column, a zero here means the
                // whole remaining column is zero.
                if (this[pivot, k] == 0)
                {
                    return 0;
                }

                if (pivot != k)
                {
                    // Whole rows are swapped, including the factors already stored to the left.
                    // This keeps L consistent with the row order that pivots records.
                    for (int column = 0; column < n; column++)
                    {
                        (this[k, column], this[pivot, column]) = (this[pivot, column], this[k, column]);
                    }

                    (pivots[k], pivots[pivot]) = (pivots[pivot], pivots[k]);
                    // Every swap flips the sign that Determinant multiplies in.
                    sign = -sign;
                }

                for (int i = k + 1; i < n; i++)
                {
                    double factor = this[i, k] / this[k, k];
                    // The factor goes into the cell it eliminates, which sets up the L part used
                    // by Solve's forward pass.
                    this[i, k] = factor;
                    for (int column = k + 1; column < n; column++)
                    {
                        this[i, column] -= factor * this[k, column];
                    }
                }
            }

            return sign;
        }

        /// <summary>
        /// The singular value decomposition, the singular values in the given order.
        /// </summary>
        public static SingularValueDecomposition SingularValueDecompose(Matrix matrix, Order order) => MatrixSpectra.SingularValueDecompose(matrix, order);

        /// <summary>
        /// The eigenvalues of this square matrix, complex in general.
        /// </summary>
        public System.Numerics.Complex[] ComplexEigenvalues()
        {
            CheckSquare();
            return MatrixSpectra.ComplexEigenvalues(this);
        }

        /// <summary>
        /// Multiplies every element by the factor, in place.
        /// </summary>
        public void Multiply(double factor) => Map(this, a => a * factor, this);

        /// <summary>
        /// Subtracts the matrix from this one, in place.
        /// </summary>
        public void Subtract(Matrix matrix) => Combine(this, matrix, (a, b) => a - b, this);

        /// <summary>
        /// This matrix plus its transpose.
        /// </summary>
        public Matrix AddTranspose() => this + Transpose();

        /// <summary>
        /// The product with the transpose of the argument, A B'.
        /// </summary>
        public Matrix MultiplyWithImplicitTranspose(Matrix matrix) => Multiply(matrix.Transpose());

        /// <summary>
        /// The product, known to be symmetric (such as X' W X).
        /// </summary>
        public SymmetricMatrix MultiplyToSymmetric(Matrix matrix)
        {
            // Any difference between mirrored elements of the product, for example from rounding,
            // is evened out by averaging. A 1.0 and a 1.0000000002 become 1.0000000001. The
            // product must be square, and only the lower triangle is written into the result.
            var product = Multiply(matrix);
            var result = new SymmetricMatrix(product.RowCount);
            for (int row = 0; row < product.RowCount; row++)
            {
                for (int column = 0; column <= row; column++)
                {
                    result[row, column] = (product[row, column] + product[column, row]) / 2;
                }
            }

            return result;
        }

        /// <summary>
        /// The diagonal of A B', without the rest of the product.
        /// </summary>
        public Vector DiagonalOfProductWithImplicitTranspose(Matrix matrix) =>
            new Vector(RowCount, row => Enumerable.Range(0, ColumnCount).Sum(k => this[row, k] * matrix[row, k]));

        /// <summary>
        /// The columns from start up to, not including, end.
        /// </summary>
        public Matrix GetVerticalSlice(int start, int end) => GetSubMatrix(0, start, RowCount, end);

        /// <summary>
        /// The rows from start up to, not including, end.
        /// </summary>
        public Matrix GetHorizontalSlice(int start, int end) => GetSubMatrix(start, 0, end, ColumnCount);

        /// <summary>
        /// The block from (row, column) to the last row and column.
        /// </summary>
        public Matrix GetSubMatrixFrom(int row, int column) => GetSubMatrix(row, column, RowCount, ColumnCount);

        /// <summary>
        /// The columns stacked one after the other.
        /// </summary>
        public Vector Vec => new Vector((double[])m_data.Clone());

        /// <summary>
        /// The Kronecker product: each element of this matrix times the whole argument.
        /// </summary>
        public Matrix Kron(Matrix matrix)
        {
            // Element (row, column) of this matrix scales a whole copy of the argument. For 2 by 2
            // inputs, the term this[1, 0] * matrix[1, 1] lands at (3, 1) of the 4 by 4 result.
            var result = new Matrix(RowCount * matrix.RowCount, ColumnCount * matrix.ColumnCount);
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {
                    for (int r = 0; r < matrix.RowCount; r++)
                    {
                        for (int c = 0; c < matrix.ColumnCount; c++)
                        {
                            result[row * matrix.RowCount + r, column * matrix.ColumnCount + c] = this[row, column] * matrix[r, c];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Subtracts from each column its mean, in place.
        /// </summary>
        public void CenterColumns()
        {
            for (int column = 0; column < ColumnCount; column++)
            {
                // Each mean is taken from the column as it stands before that column changes;
                // columns are independent, so the order does not matter.
                var mean = GetColumn(column).Mean();
                for (int row = 0; row < RowCount; row++)
                {
                    this[row, column] -= mean;
                }
            }
        }

        /// <summary>
        /// The correlation matrix of the columns.
        /// </summary>
        public SymmetricMatrix Correlation()
        {
            // Centering runs on a copy, so this matrix keeps its values.
            var centered = new Matrix(this);
            centered.CenterColumns();
            var products = centered.Selfproject();
            var result = new SymmetricMatrix(ColumnCount);
            for (int row = 0; row < ColumnCount; row++)
            {
                for (int column = 0; column <= row; column++)
                {
                    // Each centered cross product is divided by the square root of the two sums of
                    // squares, which puts the diagonal at 1. A constant column has a zero sum of
                    // squares, and its elements become NaN.
                    result[row, column] = products[row, column] / Math.Sqrt(products[row, row] * products[column, column]);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces each row by the sum of the rows up to it, in place.
        /// </summary>
        public void AccumulateRows()
        {
            // Row r-1 already holds its running sum when row r adds it, so a column of 1, 2, 3
            // becomes 1, 3, 6.
            for (int row = 1; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {
                    this[row, column] += this[row - 1, column];
                }
            }
        }

        /// <summary>
        /// The autocovariance matrix at the lag of the rows of this matrix (one observation a row):
        /// the sum of u(t) u(t - lag)' divided by the row count. The parameter count of the model
        /// that made the rows does not enter it.
        /// </summary>
        public Matrix AutoCovarianceMatrix(int lag, int parameterCount)
        {
            var result = new Matrix(ColumnCount, ColumnCount);
            // Only rows from lag onward have a partner lag rows earlier. With 5 rows and lag 2 the
            // sum runs over t = 2, 3, 4, and a lag of RowCount or more leaves the sum at zero.
            for (int t = lag; t < RowCount; t++)
            {
                for (int i = 0; i < ColumnCount; i++)
                {
                    for (int j = 0; j < ColumnCount; j++)
                    {
                        result[i, j] += this[t, i] * this[t - lag, j];
                    }
                }
            }

            // The divisor is always the full row count, not the number of terms summed; for 5 rows
            // and lag 2 it is 5, not 3.
            return result / RowCount;
        }

        /// <summary>
        /// Determinant, Inverse, Solve and ComplexEigenvalues need a square matrix and throw
        /// InvalidOperationException before any work.
        /// </summary>
        private void CheckSquare()
        {
            if (RowCount != ColumnCount)
            {
                throw new InvalidOperationException("The matrix must be square");
            }
        }

        private static void CheckSameSize(Matrix left, Matrix right)
        {
            if (left.RowCount != right.RowCount || left.ColumnCount != right.ColumnCount)
            {
                throw new ArgumentException("matrix dimensions must be identical");
            }
        }

        /// <summary>
        /// Works element by element over the flat arrays, which works because both matrices share
        /// one layout once their sizes match. Passing this as result makes the operation run in
        /// place.
        /// </summary>
        protected static Matrix Combine(Matrix left, Matrix right, Func<double, double, double> operation, Matrix result)
        {
            CheckSameSize(left, right);
            for (int i = 0; i < left.m_data.Length; i++)
            {
                result.m_data[i] = operation(left.m_data[i], right.m_data[i]);
            }

            return result;
        }

        /// <summary>
        /// Applies the operation to every stored value. As with Combine, result may be the input
        /// itself for an in-place update.
        /// </summary>
        protected static Matrix Map(Matrix matrix, Func<double, double> operation, Matrix result)
        {
            for (int i = 0; i < matrix.m_data.Length; i++)
            {
                result.m_data[i] = operation(matrix.m_data[i]);
            }

            return result;
        }

        /// <summary>
        /// The operators always write into a new matrix, so neither operand changes.
        /// </summary>
        public static Matrix operator +(Matrix left, Matrix right) => Combine(left, right, (a, b) => a + b, new Matrix(left.RowCount, left.ColumnCount));

        public static Matrix operator -(Matrix left, Matrix right) => Combine(left, right, (a, b) => a - b, new Matrix(left.RowCount, left.ColumnCount));

        public static Matrix operator -(Matrix matrix) => Map(matrix, a => -a, new Matrix(matrix.RowCount, matrix.ColumnCount));

        /// <summary>
        /// Goes through Multiply, so the sizes must match and zero elements of the right operand
        /// skip their column pass.
        /// </summary>
        public static Matrix operator *(Matrix left, Matrix right) => left.Multiply(right);

        /// <summary>
        /// Scales each column by the matching diagonal element.
        /// </summary>
        public static Matrix operator *(Matrix left, DiagonalMatrix right) => left.Multiply(right.ToDense());

        /// <summary>
        /// The matrix times a column vector, which is RightMultiply.
        /// </summary>
        public static Vector operator *(Matrix left, Vector right) => left.RightMultiply(right);

        /// <summary>
        /// A row vector times the matrix uses LeftMultiply, so a vector on the left gives A' times
        /// v.
        /// </summary>
        public static Vector operator *(Vector left, Matrix right) => right.LeftMultiply(left);

        public static Matrix operator *(Matrix matrix, double factor) => Map(matrix, a => a * factor, new Matrix(matrix.RowCount, matrix.ColumnCount));

        public static Matrix operator *(double factor, Matrix matrix) => matrix * factor;

        /// <summary>
        /// Division by zero follows IEEE rules and gives infinities or NaN, not an exception.
        /// </summary>
        public static Matrix operator /(Matrix matrix, double divisor) => Map(matrix, a => a / divisor, new Matrix(matrix.RowCount, matrix.ColumnCount));

        /// <summary>
        /// One line per row, joined with the platform's newline.
        /// </summary>
        public override string ToString() => string.Join(Environment.NewLine, GetRows().Select(r => r.ToString()));
    }
}

using System;
using System.Diagnostics;
using System.Numerics;
using Antlr4.Runtime.Misc;
using ZallaRen.Common.Numerics;
using ZallaRen.Extensions.System;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides a matrix building logic diaganol matrix of complex numbers. (Note: unlike all other matrix like types, this class may be mutated directly)
    /// </summary>
    public class MatrixDiagonalComplex
    {
        /// <summary>
        /// stored matrix data
        /// </summary>
        [NotNull]
        private readonly ComplexVector m_data;

        /// <summary>
        /// number or columns (and rows)
        /// </summary>
        private readonly int m_dimension;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vector">vector representing diagonal elements of matrix</param>
        public MatrixDiagonalComplex([NotNull] ComplexVector vector)
        {
            // The vector is stored, not copied, so later writes through this matrix or through
            // Elements change the caller's vector too.
            m_data = vector;
            // The dimension is fixed here; the vector's count at this point defines both RowCount
            // and ColumnCount.
            m_dimension = vector.Count;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimension">number of rows and columns</param>
        /// <param name="diagonalElements">value to fill diagonal with</param>
        public MatrixDiagonalComplex(int dimension, double diagonalElements)
        {
            m_dimension = dimension;
            // A real value is lifted to a complex number with a zero imaginary part, so 2.5
            // becomes (2.5, 0).
            var value = new Complex(diagonalElements, 0);
            m_data = new ComplexVector(dimension, value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dimension">number of rows and columns</param>
        /// <param name="diagonalElements">value to fill diagonal with</param>
        public MatrixDiagonalComplex(int dimension, Complex diagonalElements)
        {
            m_dimension = dimension;
            m_data = new ComplexVector(dimension, diagonalElements);
        }

        /// <summary>
        /// Number of columns
        /// </summary>
        public int ColumnCount => m_dimension;

        /// <summary>
        /// Number of rows
        /// </summary>
        public int RowCount => m_dimension;

        /// <summary>
        /// Vector of diagnol elements
        /// </summary>
        [NotNull]
        public ComplexVector Elements => m_data;

        /// <summary>
        /// gets element at given row and column
        /// </summary>
        /// <param name="row">matrix row</param>
        /// <param name="column">matrix column</param>
        /// <returns>a reference to the element at the given row and column</returns>
        private Complex GetAt(int row, int column)
        {
            // Every off-diagonal position reads as zero without any storage; only the diagonal is
            // held in m_data.
            if (row == column)
            {
                return m_data[row];
            }

            // No bounds check is made off the diagonal, so any unequal pair of indices, even
            // negative ones, returns zero.
            return 0;
        }

        /// <summary>
        /// sets element at given row and column
        /// </summary>
        /// <param name="row">matrix row</param>
        /// <param name="column">matrix column</param>
        /// <param name="value">value to be set</param>
        private void SetAt(int row, int column, Complex value)
        {

            // Bounds are checked before the diagonal rule so an out-of-range index reports the
            // range problem rather than the diagonal one.
            if (row < 0 || row >= RowCount)
            {
                throw new ArgumentException("row index out of bounds");
            }
            if (column < 0 || column >= ColumnCount)
            {
                throw new ArgumentException("column index out of bounds");
            }
            // Writing an off-diagonal element would break the diagonal shape, so it is rejected
            // even when the value is zero.
            if (row != column)
            {
                throw new ArgumentException("only diagonal elements are allowed to be changed");
            }
            m_data[row] = value;
        }

        /// <summary>
        /// the transpose (same as original for a diagonal matrix)
        /// </summary>
        public MatrixDiagonalComplex T => this;

        /// <summary>
        /// substracts diagonal matrix from complex matrix
        /// </summary>
        /// <param name="left">matrix that is subtracted from</param>
        /// <param name="right">matrix to be subtracted</param>
        /// <returns>matrix</returns>
        [NotNull]
        public static ComplexMatrix Subtract([NotNull] ComplexMatrix left, [NotNull] MatrixDiagonalComplex right)
        {
            // The left matrix is copied first so the caller's matrix is left unchanged by the
            // subtraction.
            var matrix = new ComplexMatrix(left);
            matrix.Subtract(right);
            return matrix;
        }

        /// <summary>
        /// substracts diagonal matrix from complex matrix
        /// </summary>
        /// <param name="left">matrix that is subtracted from</param>
        /// <param name="right">matrix to be subtracted</param>
        /// <returns>matrix</returns>
        [NotNull]
        public static ComplexMatrix operator -([NotNull] ComplexMatrix left, [NotNull] MatrixDiagonalComplex right)
        {
            return Subtract(left, right);
        }

        /// <summary>
        /// adds diagonal matrix to complex matrix
        /// </summary>
        /// <param name="left">matrix that is added to</param>
        /// <param name="right">matrix to be added</param>
        /// <returns>matrix</returns>
        [NotNull]
        public static ComplexMatrix operator +([NotNull] ComplexMatrix left, [NotNull] MatrixDiagonalComplex right)
        {
            // The copy keeps the left operand unchanged; only the returned matrix carries the sum.
            var matrix = left.DeepCopy();
            matrix.Add(right);
            return matrix;
        }

        /// <summary>
        /// the transpose (same as original for a diagonal matrix)
        /// </summary>
        public MatrixDiagonalComplex Transpose()
        {
            return this;
        }

        /// <summary>
        /// Calculates the sum of diagnol matrices.
        /// </summary>
        /// <param name="matrix">an diagnol matrix</param>
        /// <returns>a reference to matrix</returns>
        public MatrixDiagonalComplex Add(MatrixDiagonalComplex matrix)
        {
            // Both counts come from the same dimension, so this compares the two matrices' sizes
            // once in effect.
            if (RowCount != matrix.RowCount || ColumnCount != matrix.ColumnCount)
            {
                throw new ArgumentException("Matrix dimensions must agree");
            }

            for (int index = 0; index < RowCount; index++)
            {
                // This adds in place and returns this instance, unlike operator + which builds a
                // new matrix.
                this[index, index] = this[index, index] + matrix[index, index];
            }

            return this;
        }

        /// <summary>
        /// Left multiplies the diaganol matrix with given vector
        /// </summary>
        /// <returns>new vector</returns>
        [NotNull]
        public ComplexVector LeftMultiply([NotNull] ComplexVector vector)
        {
            var result = new ComplexVector(vector.Count);
            for (int index = 0; index < vector.Count; index++)
            {
                // Each output entry scales one input entry by the matching diagonal value, so [2,
                // 3] times diag(4, 5) gives [8, 15].
                result[index] = m_data[index] * vector[index];
            }
            return result;
        }

        /// <summary>
        /// Right multiplies the diaganol matrix with given vector
        /// </summary>
        /// <returns>new vector</returns>
        [NotNull]
        public ComplexVector RightMultiply([NotNull] ComplexVector vector)
        {
            // For a diagonal matrix left and right products are the same element-wise scaling.
            var result = new ComplexVector(vector.Count);
            for (int index = 0; index < vector.Count; index++)
            {
                result[index] = m_data[index] * vector[index];
            }
            return result;
        }


        /// <summary>
        /// Gets the specified submatrix
        /// </summary>
        /// <param name="rowStart">The row starting point</param>
        /// <param name="columnStart">The column starting point</param>
        /// <param name="rowEnd">The row ending point.</param>
        /// <param name="columnEnd">The column ending point.</param>
        /// <returns>Sub Matrix</returns>
        public MatrixDiagonalComplex this[int rowStart, int columnStart, int rowEnd, int columnEnd]
        {
            get
            {
                // Only square slices that start and end on the diagonal stay diagonal, so the row
                // and column bounds must match.
                if (rowStart != columnStart || rowEnd != columnEnd)
                {
                    throw new ArgumentException("Submatrix must also be diagonal");
                }
                return new MatrixDiagonalComplex(new ComplexVector(m_data.GetRange(rowStart, rowEnd)));
            }
        }

        /// <summary>
        /// indexer into the matrix
        /// </summary>
        /// <param name="row">matrix row</param>
        /// <param name="column">matrix column</param>
        public Complex this[int row, int column]
        {
            get
            {
                return GetAt(row, column);
            }
            set
            {
                SetAt(row, column, value);
            }
        }

        /// <summary>
        /// Operator overrided method. Calculates the sum of diagnol matrices.
        /// </summary>
        /// <param name="left">an diagnol matrix</param>
        /// <param name="matrix">an diagnol matrix</param>
        /// <returns>a new matrix</returns>
        public static MatrixDiagonalComplex operator +(MatrixDiagonalComplex left, MatrixDiagonalComplex matrix)
        {
            // The result starts as a copy of the right operand's elements and every diagonal entry
            // is then overwritten, so neither operand is mutated.
            var result = new MatrixDiagonalComplex(new ComplexVector(matrix.Elements));
            // The loop runs over the left operand's size; the dimensions are not compared here.
            for (int row = 0; row < left.RowCount; row++)
            {
                result[row, row] = left[row, row] + matrix[row, row];
            }
            return result;
        }

        /// <summary>
        /// Returns a diagonal matrix with Hadamard square (element-by-element square) of *this.
        /// </summary>
        /// <returns>A diagnol matrix</returns>
        public MatrixDiagonalComplex Square()
        {
            var result = new Complex[m_data.Count];
            for (int index = 0; index < m_data.Count; index++)
            {
                // Entries are squared independently, so diag(2, 3i) becomes diag(4, -9).
                result[index] = m_data[index] * m_data[index];
            }

            return new MatrixDiagonalComplex (new ComplexVector(result));
        }

        /// <summary>
        /// Returns the determinant of this matrix.
        /// </summary>
        /// <returns>The matrix determinate</returns>
        public Complex Determinant()
        {
            // The determinant of a diagonal matrix is the product of its diagonal; it starts at
            // one so an empty matrix gives one.
            Complex result = 1;
            for (int index = 0; index < m_data.Count; index++)
            {
                result *= m_data[index];
            }
            return result;
        }

        /// <summary>
        /// Calculates the Choleski decomposition of the matrix.
        /// </summary>
        /// <returns>The transpose of the Choleski factor</returns>
        public MatrixDiagonalComplex Chol()
        {
            // The factor of a diagonal matrix is diagonal with element-wise square roots, so
            // diag(4, 9) gives diag(2, 3).
            var results = new ComplexVector(RowCount);
            for (int index = 0; index < RowCount; index++)
            {
                // Complex.Sqrt returns the principal root, so a negative real entry yields an
                // imaginary value instead of failing.
                results[index] = Complex.Sqrt(m_data[index]);
            }
            return new MatrixDiagonalComplex(results);
        }

        /// <summary>
        /// overrides the instance equality method
        /// </summary>
        /// <param name="left">left argument</param>
        /// <param name="right">right argument</param>
        /// <returns>true if equivalent, otherwise false</returns>
        public static bool operator ==(MatrixDiagonalComplex left, MatrixDiagonalComplex right)
        {
            // The casts to object avoid calling this operator again and recursing.
            if ((object)left == null)
            {
                return (object)right == null;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// overrides the instance not equals method
        /// </summary>
        /// <param name="left">left argument</param>
        /// <param name="right">right argument</param>
        /// <returns>true if not equivalent, otherwise false</returns>
        public static bool operator !=(MatrixDiagonalComplex left, MatrixDiagonalComplex right)
        {
            if ((object)left == null)
            {
                return (object)right != null;
            }
            return !left.Equals(right);
        }

        /// <summary>
        /// checks for equality
        /// </summary>
        /// <param name="other">other matrix</param>
        /// <returns>true if equivalent otherwise false</returns>
        public bool Equals(MatrixDiagonalComplex other)
        {
            // This comparison goes through operator ==, which handles a null argument without
            // recursion.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Matrices of different sizes are never equal, whatever their values.
            if (other.m_dimension != m_dimension)
            {
                return false;
            }

            for (int index = 0; index < m_data.Count; index++)
            {
                // Real and imaginary parts are compared separately with a tolerance, so tiny
                // rounding differences still count as equal.
                if (!NumericalUtilities.AreValuesApproximatelyEqual(m_data[index].Real, other.m_data[index].Real))
                {
                    return false;
                }

                if (!NumericalUtilities.AreValuesApproximatelyEqual(m_data[index].Imaginary, other.m_data[index].Imaginary))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// checks for equality
        /// </summary>
        /// <param name="obj">matrix to be compared</param>
        /// <returns>true if equivalent otherwise false</returns>
        public override bool Equals(object obj)
        {
            var matrix = obj as MatrixDiagonalComplex;
            return matrix != null && Equals(matrix);
        }

        /// <summary>
        /// returns the hash code for the matrix
        /// </summary>
        /// <returns>the hash code</returns>
        public override int GetHashCode()
        {
            // The hash comes from the stored vector while equality is approximate, so
            // approximately equal matrices need not share a hash code.
            return m_data.GetHashCode();
        }

        /// <summary>
        /// Calculates the trace of a 2D matrix (the sum of the main diagonal elements)
        /// </summary>
        public Complex Trace()
        {
            // The trace of a diagonal matrix is simply the sum of its stored diagonal.
            return m_data.Sum();
        }

        /// <summary>
        /// prints the matrix (compiled for .NET DEBUG code only)
        /// </summary>
        [Conditional("DEBUG")]
        public void DebugPrint()
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {

                }
            }
        }

        /// <summary>
        /// Returns the inverse of the matrix.
        /// </summary>
        /// <returns>The inverse matrix</returns>
        public virtual MatrixDiagonalComplex Inverse() => new MatrixDiagonalComplex((Complex)1/m_data);
        
        /// <summary>
        /// solves the equation represented byt this matrix A and the given b vector
        /// </summary>
        /// <param name="vector">the b vector</param>
        /// <returns>vector x</returns>
        public ComplexVector Solve(ComplexVector vector)
        {
            // The copy only sizes the result; every entry is then replaced by the quotient.
            var result = new ComplexVector(vector);
            for (int index = 0; index < vector.Count; index++)
            {
                // Each unknown is found by dividing by its diagonal entry, so b = [6, 10] with
                // diag(2, 5) gives x = [3, 2].
                result[index] = vector[index] / this[index, index];
            }
            return result;
        }
        /// <summary>
        /// prints the matrix (compiled for .NET DEBUG code only)
        /// </summary>
        /// <param name="message">message to print above the matrix</param>
        [Conditional("DEBUG")]
        public void DebugPrint(string message)
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {

                }
            }
        }
    }
}

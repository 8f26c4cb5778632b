/*
 * Represents a square diagonal matrix by its diagonal vector alone, so its products cost time
 * linear in the dimension, per column where a dense matrix is involved, instead of a full dense
 * product. Vector products scale elementwise, a dense product scales rows, and ToDense builds an
 * ordinary Matrix with only the diagonal filled.
 */
using System;

namespace ZallaRen.Numerical.Matrices
{
    /// <summary>
    /// A square matrix with only its diagonal set, held as that vector.
    /// </summary>
    public class DiagonalMatrix : IMatrixSquare
    {
        public DiagonalMatrix(Vector diagonal)
        {
            Diagonal = diagonal;
        }

        /// <summary>
        /// The vector is kept as given, not copied, so changes made through it also change this
        /// matrix.
        /// </summary>
        public Vector Diagonal { get; }

        public int RowCount => Diagonal.Count;

        public int ColumnCount => Diagonal.Count;

        /// <summary>
        /// A diagonal matrix equals its transpose, so left and right products are the same
        /// elementwise scaling.
        /// </summary>
        public Vector RightMultiply(Vector vector) => Multiply(vector);

        public Vector LeftMultiply(Vector vector) => Multiply(vector);

        private Vector Multiply(Vector vector)
        {
            if (vector.Count != Diagonal.Count)
            {
                throw new ArgumentException("The vector must have the dimension of the matrix", nameof(vector));
            }

            // Element i is Diagonal[i] times vector[i]. For diagonal (2, 3) and vector (5, 7) that
            // gives (10, 21).
            return new Vector(vector.Count, i => Diagonal[i] * vector[i]);
        }

        /// <summary>
        /// Computes D times the matrix: row r of the argument is scaled by Diagonal[r], and a copy
        /// keeps the argument unchanged.
        /// </summary>
        public Matrix Multiply(Matrix matrix)
        {
            if (matrix.RowCount != Diagonal.Count)
            {
                throw new ArgumentException("Matrix multiplication dimensions do not agree", nameof(matrix));
            }

            var result = new Matrix(matrix);
            for (int column = 0; column < matrix.ColumnCount; column++)
            {
                for (int row = 0; row < matrix.RowCount; row++)
                {
                    result[row, column] *= Diagonal[row];
                }
            }

            return result;
        }

        /// <summary>
        /// Two diagonals multiply elementwise; a different length throws from the vector product.
        /// </summary>
        public IMatrix Multiply(DiagonalMatrix matrix) => new DiagonalMatrix(Multiply(matrix.Diagonal));

        public Matrix ToDense()
        {
            var result = new Matrix(RowCount, ColumnCount);
            // The Matrix setter writes each element onto the diagonal of the zero-filled result.
            result.Diagonal = Diagonal;
            return result;
        }

        public double Trace() => Diagonal.Sum();

        public double Determinant()
        {
            // An empty diagonal gives 1, the empty product; any zero element gives 0.
            double product = 1;
            foreach (var value in Diagonal)
            {
                product *= value;
            }

            return product;
        }
    }
}

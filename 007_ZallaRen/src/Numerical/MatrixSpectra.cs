/*
 * Computes spectral decompositions of dense matrices. SingularValueDecompose uses one-sided Jacobi
 * rotations to make the columns of a working matrix orthogonal, applying the same rotations to V.
 * It then reads the singular values off the column norms and reorders everything by the requested
 * Order into a SingularValueDecomposition. SymmetricEigen applies two-sided Jacobi rotations until
 * the part above the diagonal vanishes, and Power builds on it to raise a symmetric matrix to a
 * real power. ComplexEigenvalues instead forms the characteristic polynomial and passes its
 * coefficients to a root finder; Rotate is the column rotation shared by both Jacobi methods.
 */
using System;
using System.Linq;
using System.Numerics;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A singular value decomposition A = U S V': the singular values on the diagonal of S in the
    /// order asked for, U and V with the matching columns, and IndexOrder, for each position, the
    /// position that the value had before it was ordered.
    /// </summary>
    public sealed class SingularValueDecomposition
    {
        /// <summary>
        /// Stores the four results as given, without copying them. IndexOrder[k] is the original
        /// column whose value sits at S[k, k], so for column norms 1, 3, 2 in descending order it
        /// holds 1, 2, 0.
        /// </summary>
        public SingularValueDecomposition(Matrix u, Matrix s, Matrix v, int[] indexOrder)
        {
            U = u;
            S = s;
            V = v;
            IndexOrder = indexOrder;
        }

        public Matrix U { get; }

        public Matrix S { get; }

        public Matrix V { get; }

        public int[] IndexOrder { get; }
    }

    /// <summary>
    /// Eigenvalues and decompositions of matrices.
    /// </summary>
    internal static class MatrixSpectra
    {
        /// <summary>
        /// Caps the number of full sweeps over all index pairs. When the cap is reached, the
        /// iteration ends with whatever state it has, and the caller gets no signal.
        /// </summary>
        private const int MaximumSweeps = 100;

        /// <summary>
        /// The singular value decomposition by one-sided Jacobi rotations of the columns.
        /// </summary>
        public static SingularValueDecomposition SingularValueDecompose(Matrix matrix, Order order)
        {
            // The rotations change u in place, and its columns stay equal to A V throughout, so
            // once they are mutually orthogonal their lengths are the singular values.
            var u = new Matrix(matrix);
            int m = u.RowCount, n = u.ColumnCount;
            var v = Matrix.Identity(n);
            for (int sweep = 0; sweep < MaximumSweeps; sweep++)
            {
                var rotated = false;
                for (int p = 0; p < n - 1; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        // alpha and beta are the squared lengths of columns p and q, and gamma is
                        // their dot product.
                        double alpha = 0, beta = 0, gamma = 0;
                        for (int i = 0; i < m; i++)
                        {
                            alpha += u[i, p] * u[i, p];
                            beta += u[i, q] * u[i, q];
                            gamma += u[i, p] * u[i, q];
                        }

                        // A pair counts as already orthogonal when the cosine of the angle between
                        // the two columns is at most 1e-15, and it is then left alone.
                        if (Math.Abs(gamma) <= 1e-15 * Math.Sqrt(alpha * beta) || gamma == 0)
                        {
                            continue;
                        }

                        rotated = true;
                        // t is the smaller root of t² + 2 zeta t − 1 = 0, the tangent that makes
                        // the new dot product c s (alpha − beta) + (c² − s²) gamma zero. Taking
                        // the smaller root keeps the angle within 45 degrees, and zeta = 0 gives t
                        // = 1, exactly 45 degrees.
                        var zeta = (beta - alpha) / (2 * gamma);
                        var t = Math.Sign(zeta == 0 ? 1 : zeta) / (Math.Abs(zeta) + Math.Sqrt(1 + zeta * zeta));
                        var c = 1 / Math.Sqrt(1 + t * t);
                        var s = c * t;
                        // Applying the same rotation to v, which starts as the identity, keeps A V
                        // equal to the rotated u.
                        Rotate(u, p, q, c, s);
                        Rotate(v, p, q, c, s);
                    }
                }

                // A sweep without any rotation means every pair passed the orthogonality test, so
                // further sweeps would change nothing.
                if (!rotated)
                {
                    break;
                }
            }

            var values = Enumerable.Range(0, n).Select(j => u.GetColumn(j).Norm()).ToArray();
            var indices = Enumerable.Range(0, n).ToArray();
            // Any other Order value keeps the columns in the order they were computed.
            indices = order switch
            {
                Order.Ascending => indices.OrderBy(j => values[j]).ToArray(),
                Order.Descending => indices.OrderByDescending(j => values[j]).ToArray(),
                _ => indices,
            };

            // U is m by n and S is n by n, which is the thin form of the decomposition.
            var left = new Matrix(m, n);
            var right = new Matrix(n, n);
            var singular = new Matrix(n, n);
            for (int k = 0; k < n; k++)
            {
                var j = indices[k];
                singular[k, k] = values[j];
                for (int i = 0; i < m; i++)
                {
                    // Dividing by the norm turns each column into a unit left singular vector. A
                    // zero singular value leaves a zero column instead of dividing by zero.
                    left[i, k] = values[j] == 0 ? 0 : u[i, j] / values[j];
                }

                for (int i = 0; i < n; i++)
                {
                    right[i, k] = v[i, j];
                }
            }

            return new SingularValueDecomposition(left, singular, right, indices);
        }

        /// <summary>
        /// Replaces column p by c·p − s·q and column q by s·p + c·q. This is a plane rotation with
        /// c² + s² = 1, so the sum of the two squared column lengths is preserved.
        /// </summary>
        private static void Rotate(Matrix matrix, int p, int q, double c, double s)
        {
            for (int i = 0; i < matrix.RowCount; i++)
            {
                var first = matrix[i, p];
                var second = matrix[i, q];
                matrix[i, p] = c * first - s * second;
                matrix[i, q] = s * first + c * second;
            }
        }

        /// <summary>
        /// The eigenvalues and eigenvectors (as columns) of a symmetric matrix, by Jacobi rotations.
        /// </summary>
        public static (double[] Values, Matrix Vectors) SymmetricEigen(SymmetricMatrix matrix, int maximumSweeps = MaximumSweeps)
        {
            int n = matrix.RowCount;
            var a = new Matrix(matrix);
            var vectors = Matrix.Identity(n);
            for (int sweep = 0; sweep < maximumSweeps; sweep++)
            {
                // Sums the squares above the diagonal; once that sum is below 1e-30 the matrix
                // counts as diagonal and the sweeps stop.
                double offDiagonal = 0;
                for (int p = 0; p < n; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        offDiagonal += a[p, q] * a[p, q];
                    }
                }

                if (offDiagonal < 1e-30)
                {
                    break;
                }

                for (int p = 0; p < n - 1; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        if (a[p, q] == 0)
                        {
                            continue;
                        }

                        // Uses the same root choice as the singular value code: t solves t² + 2
                        // theta t − 1 = 0, which makes the rotated a[p, q] zero.
                        var theta = (a[q, q] - a[p, p]) / (2 * a[p, q]);
                        var t = Math.Sign(theta == 0 ? 1 : theta) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1));
                        var c = 1 / Math.Sqrt(t * t + 1);
                        var s = t * c;
                        // The column update followed by the row update forms Jᵀ A J, which keeps a
                        // symmetric and its eigenvalues unchanged. A later rotation can make an
                        // earlier zeroed entry nonzero again, which is why whole sweeps are
                        // repeated.
                        for (int k = 0; k < n; k++)
                        {
                            var kp = a[k, p];
                            var kq = a[k, q];
                            a[k, p] = c * kp - s * kq;
                            a[k, q] = s * kp + c * kq;
                        }

                        for (int k = 0; k < n; k++)
                        {
                            var pk = a[p, k];
                            var qk = a[q, k];
                            a[p, k] = c * pk - s * qk;
                            a[q, k] = s * pk + c * qk;
                        }

                        // vectors accumulates the product of all rotations, so its columns become
                        // the eigenvectors.
                        Rotate(vectors, p, q, c, s);
                    }
                }
            }

            // The eigenvalues come back unsorted, in diagonal order, and column i of vectors
            // belongs to value i.
            return (Enumerable.Range(0, n).Select(i => a[i, i]).ToArray(), vectors);
        }

        /// <summary>
        /// The matrix to a real power, through its eigenvalues: V diag(λ^power) V'.
        /// </summary>
        public static SymmetricMatrix Power(SymmetricMatrix matrix, double power)
        {
            var (values, vectors) = SymmetricEigen(matrix);
            int n = matrix.RowCount;
            var result = new SymmetricMatrix(n);
            for (int row = 0; row < n; row++)
            {
                // Only entries with column ≤ row are computed and assigned, since the result is
                // symmetric.
                for (int column = 0; column <= row; column++)
                {
                    double sum = 0;
                    for (int k = 0; k < n; k++)
                    {
                        // Math.Pow gives NaN for a negative eigenvalue with a non-integer power,
                        // and infinity for a zero eigenvalue with a negative power. Either value
                        // carries into every entry it touches.
                        sum += vectors[row, k] * Math.Pow(values[k], power) * vectors[column, k];
                    }

                    result[row, column] = sum;
                }
            }

            return result;
        }

        /// <summary>
        /// The eigenvalues of a square matrix: the roots of its characteristic polynomial, whose
        /// coefficients come from the Faddeev-LeVerrier recursion.
        /// </summary>
        public static Complex[] ComplexEigenvalues(Matrix matrix)
        {
            // coefficients[i] holds the coefficient of λ^i, and the leading coefficient is fixed
            // at 1.
            int n = matrix.RowCount;
            var coefficients = new double[n + 1];
            coefficients[n] = 1;
            var m = new Matrix(n, n);
            var identity = Matrix.Identity(n);
            for (int k = 1; k <= n; k++)
            {
                m = matrix * m + identity * coefficients[n - k + 1];
                coefficients[n - k] = -(matrix * m).Trace() / k;
            }

            return Mathematics.PolynomialRoots(new Vector(coefficients)).ToArray();
        }
    }
}

using System;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// The companion matrix of a vector autoregression, kept as its equation rows: for K equations
    /// and p lags the rows [c A1 ... Ap] (c only with an intercept); the rows below them, which
    /// carry the constant and shift the lags down, follow from the structure. A product with a
    /// companion matrix keeps only the equation rows of the result, so the powers of the companion
    /// matrix give the moving average matrices <see cref="Phi"/>.
    /// </summary>
    public sealed class DenseCompanionMatrix
    {
        private readonly Matrix m_rows;

        private readonly bool m_intercept;

        public DenseCompanionMatrix(Matrix equationRows, bool intercept)
        {
            m_rows = equationRows;
            m_intercept = intercept;
        }

        /// <summary>
        /// The zeroth power: the identity in the columns of the first lag.
        /// </summary>
        public DenseCompanionMatrix(int columnCount, int equationCount, bool intercept)
            : this(Seed(columnCount, equationCount, intercept, _ => 1), intercept)
        {
        }

        /// <summary>
        /// The zeroth power scaled by the given diagonal in the columns of the first lag.
        /// </summary>
        public DenseCompanionMatrix(Vector diagonal, int equationCount, bool intercept)
            : this(Seed(equationCount + (intercept ? 1 : 0), equationCount, intercept, i => diagonal[i]), intercept)
        {
        }

        public int RowCount => m_rows.RowCount;

        public int ColumnCount => m_rows.ColumnCount;

        private int Offset => m_intercept ? 1 : 0;

        /// <summary>
        /// The K x K block of the first lag: the moving average matrix of this power.
        /// </summary>
        public Matrix Phi => m_rows.GetSubMatrix(0, Offset, RowCount, Offset + RowCount);

        /// <summary>
        /// The equation rows, over all columns.
        /// </summary>
        public Matrix FullMatrix => m_rows;

        /// <summary>
        /// The whole square companion matrix.
        /// </summary>
        public Matrix ToDense()
        {
            var size = m_rows.ColumnCount;
            var dense = new Matrix(size, size);
            if (m_intercept)
            {
                dense[0, 0] = 1;
            }

            for (var row = 0; row < m_rows.RowCount; row++)
            {
                for (var column = 0; column < size; column++)
                {
                    dense[Offset + row, column] = m_rows[row, column];
                }
            }

            for (var row = Offset + m_rows.RowCount; row < size; row++)
            {
                dense[row, row - m_rows.RowCount] = 1;
            }

            return dense;
        }

        public static DenseCompanionMatrix operator *(DenseCompanionMatrix left, DenseCompanionMatrix right)
        {
            var dense = right.ToDense();
            var result = new Matrix(left.RowCount, dense.ColumnCount);
            for (var row = 0; row < left.RowCount; row++)
            {
                for (var column = 0; column < dense.ColumnCount; column++)
                {
                    double sum = 0;
                    for (var k = 0; k < Math.Min(left.ColumnCount, dense.RowCount); k++)
                    {
                        sum += left.m_rows[row, k] * dense[k, column];
                    }

                    result[row, column] = sum;
                }
            }

            return new DenseCompanionMatrix(result, right.m_intercept);
        }

        private static Matrix Seed(int columnCount, int equationCount, bool intercept, Func<int, double> diagonal)
        {
            var rows = new Matrix(equationCount, columnCount);
            for (var i = 0; i < equationCount; i++)
            {
                rows[i, i + (intercept ? 1 : 0)] = diagonal(i);
            }

            return rows;
        }
    }
}

/*
 * A square block-diagonal matrix built from one square block repeated along the diagonal, with
 * determinant and trace taken from that block: a block with determinant 3 and trace 4, repeated
 * twice, gives determinant 9 and trace 8.
 */
using ZallaRen.Numerical.Matrices;
using System;

namespace ZallaRen.Numerical;

public class MatrixBlockDiagonalRepetitiveSquare : MatrixBlockDiagonalRepetitive
{
    public MatrixBlockDiagonalRepetitiveSquare(IMatrixSquare matrix, int repetitions) : base(matrix, repetitions)
    {
        m_repetitions = repetitions;
        m_matrix = matrix;
    }

    /// <summary>
    /// A dense product through the element indexer that visits every entry of this matrix rather
    /// than only the blocks, so the cost grows with RowCount × ColumnCount × matrix.ColumnCount.
    /// </summary>
    public Matrix Multiply(Matrix matrix)
    {
        if (ColumnCount != matrix.RowCount)
            throw new ArgumentException("The column size must match the row count");

        Matrix answer = new(RowCount, matrix.ColumnCount);

        for (int i = 0; i < RowCount; i++)
        {
            for (int j = 0; j < matrix.ColumnCount; j++)
            {
                for (int k = 0; k < ColumnCount; k++)
                    answer[i, j] += this[i, k] * matrix[k, j];
            }
        }

        return answer;
    }


    public double Determinant()
    {
        return Math.Pow(m_matrix.Determinant(), m_repetitions);
    }

    public double Trace()
    {
        return m_matrix.Trace() * m_repetitions;
    }


    private readonly IMatrixSquare m_matrix;
    private readonly int m_repetitions;
}

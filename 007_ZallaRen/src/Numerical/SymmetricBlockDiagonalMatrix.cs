using ZallaRen.Extensions.System;
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides a square block diagnol matrix that fills the diagnols with n x n matrices
    /// </summary>
    public class SymmetricBlockDiagonalMatrix : MatrixBlockDiagonal
    {
        /// <summary>
        /// backing data store
        /// </summary>
        private readonly SymmetricMatrix[] m_data;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="diagonalBlocks">symmetric blocks on the diagonal</param>
        public SymmetricBlockDiagonalMatrix(IEnumerable<SymmetricMatrix> diagonalBlocks)
            : base(diagonalBlocks)
        {
            // The blocks are copied to an array once so the sequence is not enumerated again
            // during Solve.
            m_data = diagonalBlocks.ToArray();
        }

        /// <summary>
        /// Solves the system of equations Ax = b and returns x as a vector
        /// </summary>
        /// <remarks>This method balances the use of floating point operations and memory use</remarks>
        /// <param name="vector">the values b</param>
        /// <returns>x</returns>
        public Vector Solve(Vector vector)
        {
            var result = new Vector(vector.Count);
            int index = 0;
            foreach (var block in m_data)
            {
                // Each block covers a run of the vector as long as its own row count, taken in
                // block order.
                int next = index + block.RowCount;
                var subVector = vector.GetRange(index, next);
                // Each block is solved on its own because blocks of a block-diagonal system do not
                // interact.
                var subResult = block.Solve(subVector);
                result.SetRange(index, next, subResult);
                index += block.RowCount;
            }
            return result;
        }
    }
}

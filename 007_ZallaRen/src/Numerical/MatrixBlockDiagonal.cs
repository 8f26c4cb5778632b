using System.Collections.Generic;
using System.Linq;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// A block diagonal matrix of the design matrices of several equations, one block an equation:
    /// it multiplies the stacked coefficients of all equations, or the stacked observations, without
    /// being made dense.
    /// </summary>
    public class MatrixBlockDiagonal
    {
        private readonly IList<ITallMatrix> m_blocks;

        public MatrixBlockDiagonal(IList<ITallMatrix> blocks)
        {
            m_blocks = blocks;
        }

        public int RowCount => m_blocks.Sum(b => b.RowCount);

        public int ColumnCount => m_blocks.Sum(b => b.ColumnCount);

        /// <summary>
        /// X b: each block times its part of the stacked vector, the results stacked.
        /// </summary>
        public Vector RightMultiply(Vector vector)
        {
            var results = new List<Vector>();
            var offset = 0;
            foreach (var block in m_blocks)
            {
                results.Add(block.RightMultiply(vector.GetRange(offset, offset + block.ColumnCount)));
                offset += block.ColumnCount;
            }

            return new Vector(results);
        }

        /// <summary>
        /// X' v: each block's transpose times its part of the stacked vector, the results stacked.
        /// </summary>
        public Vector LeftMultiply(Vector vector)
        {
            var results = new List<Vector>();
            var offset = 0;
            foreach (var block in m_blocks)
            {
                results.Add(block.LeftMultiply(vector.GetRange(offset, offset + block.RowCount)));
                offset += block.RowCount;
            }

            return new Vector(results);
        }
    }
}

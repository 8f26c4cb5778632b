using System;
using ZallaRen.Common.Numerics;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides an utility class for iterating on a value stream until convergence.
    /// </summary>
    public class MatrixIteration
    {
        /// <summary>
        /// stored value
        /// </summary>
        private Matrix m_value;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="length">length or vector</param>
        public MatrixIteration(int length)
        {
            // The tracker starts with the given length and no recorded change, so the first
            // assignment is compared against this starting matrix.
            m_value = new Matrix(length);
            HasConverged = false;
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="matrix">matrix</param>
        public MatrixIteration(Matrix matrix)
        {
            m_value = new Matrix(matrix);
            HasConverged = false;
        }
        /// <summary>
        /// Gets the value
        /// </summary>
        public Matrix Value
        {
            get { return m_value; }
            set
            {
                // A new value must have the same shape as the current one so that element-wise
                // comparison is possible.
                if (value.RowCount != Value.RowCount || value.ColumnCount != Value.ColumnCount)
                {
                    throw new ArgumentException("Matrix dimensions must agree");
                }

                // Once converged, further values are refused so LastValue and Count stay at the
                // converged state.
                if (HasConverged)
                {
                    throw new ArgumentException("Matrix has already converged!");
                }

                // The previous value is copied before the swap so it survives any later changes to
                // the old instance.
                LastValue = new Matrix(Value);
                m_value = value;
                ++Count;

                for (int column = 0; column < value.ColumnCount; column++)
                {
                    for (int row = 0; row < value.RowCount; row++)
                    {
                        // A single changed element ends the check early and convergence stays
                        // false for this step.
                        if (!NumericalUtilities.AreValuesApproximatelyEqual(LastValue[row, column], Value[row, column], 1000000000))
                        {
                            return;
                        }

                    }
                }
                // break condition is that parameters have not changed
                HasConverged = true;
            }
        }

        /// <summary>
        /// Gets the last value
        /// </summary>
        public Matrix LastValue { get; private set; }

        /// <summary>
        /// checks if has converged
        /// </summary>
        public bool HasConverged { get; private set; }

        /// <summary>
        /// gets the number of iterations
        /// </summary>
        public int Count { get; private set; }
    }
}

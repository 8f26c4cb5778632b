using System.Linq;
using ZallaRen.DataSeries;
using ZallaRen.Common.Utilities;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides a stochastic probability table.
    /// </summary>
    public class ProbabilityTable
    {
        /// <summary>
        /// Occurance matrix 
        /// </summary>
        private readonly Matrix m_table;

        /// <summary>
        /// occurances sorted out as regression variable count
        /// </summary>
        private readonly int[] m_sizes;

        /// <summary>
        /// pobability table 
        /// </summary>
        private readonly Vector m_probabilities;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProbabilityTable(Matrix values, int[] sizes, Vector statistics)
        {
            m_table = values;
            m_sizes = sizes;
            m_probabilities = statistics;
        }

        /// <summary>
        /// Gets the probability from the table
        /// </summary>
        public double GetProbability(int variables, int statistic)
        {
            int row = 0;
            int index = 0;
            for (; index < m_sizes.Length; index++)
            {
                // The row counter grows with each size entry passed, so it gives a one-based
                // position in the sizes array.
                row += 1;
                if (m_sizes[index] >= variables)
                {
                    break;
                }
            }

            // This looks at the next size as well, so it requires index + 1 to be within the sizes
            // array.
            if (index + 1 < m_sizes.Length && (m_sizes[index] - row) > (m_sizes[index + 1] - row))
            {
                row += 1;
            }

            int column = 0;
            index = 0;
            for (; index < m_probabilities.Count; index++)
            {
                column += 1;
                // The column search compares each probability with the statistic argument.
                if (m_probabilities[index] > statistic)
                {
                    break;
                }
            }

            var result = m_table[row - 1, column - 1];
            if (index + 1 < m_probabilities.Count)
            {
                // linear interpolate
                var sizeDiff = m_probabilities[index + 1] - m_probabilities[index];
                var lagDiff = m_table[row - 1, index + 1] - m_table[row - 1, index];
                result += lagDiff / sizeDiff * (statistic - m_probabilities[index]);
            }

            return result;
        }
    }
}

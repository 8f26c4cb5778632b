using System;
using System.Collections.Generic;
using ZallaRen.Numerical.Matrices;
using Tuple=System.Tuple;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// Provides objective solver designed for linear programming. (Note in computer programming the Simplex method is less efficient than interior point methods).
    /// -> Given contraint are represented as equality 
    /// </summary>
    public class Simplex
    {
        /// <summary>
        /// non-basic indexes
        /// </summary>
        private readonly HashSet<int> m_n = new HashSet<int>();

        /// <summary>
        /// basic indexes
        /// </summary>
        private readonly HashSet<int> m_b = new HashSet<int>();

        /// <summary>
        /// vector of basic values & slack
        /// </summary>
        private readonly Vector m_bc;

        /// <summary>
        /// objecive vectors
        /// </summary>
        private readonly Vector m_c;

        /// <summary>
        /// design matrix
        /// </summary>
        private readonly Matrix m_a;

        /// <summary>
        /// objectve value
        /// </summary>
        private double m_v;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="designMatrix">a design matrix</param>
        /// <param name="constraints">a set of restrictions</param>
        /// <param name="objectiveFunction">an objective function (as a vector of independent variable coefficents)</param>
        public Simplex(Matrix designMatrix, Vector constraints, Vector objectiveFunction)
        {
            var numberOfVariables = objectiveFunction.Count;
            var numberOfConstraints = constraints.Count;
            if (numberOfVariables != designMatrix.ColumnCount)
            {
                throw new ArgumentException("Number of variables in objective funtion does not match the design matrix.", "objectiveFunction");
            }

            if (numberOfConstraints != designMatrix.RowCount)
            {
                throw new ArgumentException("Number of constraints between design matrix and restricting vector do not match.", "constraints");
            }

            // Variables and slack share one index space: the first entries are the variables and
            // the slack values follow them.
            m_c = new Vector(numberOfVariables + numberOfConstraints);
            m_c.SetRange(0, objectiveFunction);
            m_a = new Matrix(numberOfVariables + numberOfConstraints, numberOfVariables + numberOfConstraints);

            for (int row = 0; row < numberOfConstraints; row++)
            {
                for (int column = 0; column < numberOfVariables; column++)
                {
                    // Constraint rows are placed below the variable rows so each row index equals
                    // its slack variable's index.
                    m_a[row + numberOfVariables, column] = designMatrix[row, column];
                }
            }

            // Basic values hold the objective coefficients followed by the constraint bounds,
            // giving one entry per variable and slack.
            m_bc = objectiveFunction.Concat(constraints);
            for (int var = 0; var < numberOfVariables; var++)
            {
                m_n.Add(var);
            }

            // Each slack variable starts basic, so the first basis is made only of slacks.
            for (int slack = 0; slack < numberOfConstraints; slack++)
            {
                m_b.Add(numberOfVariables + slack);
            }
        }

        /// <summary>
        /// maximizes the objective function
        /// </summary>
        public Tuple<double, double[]> Maximize()
        {
            while (true)
            {
                // 1. Find the coefficent with the larget positive value. -> K
                int e = -1;
                // Starting at zero means only strictly positive coefficients can enter, since none
                // of those means no further improvement is possible.
                var small = 0.0;

                foreach (var item in m_n)
                {
                    if (m_c[item] > small)
                    {
                        small = m_c[item];
                        e = item;
                    }
                }

                // jump if none
                if (e == -1)
                {
                    // With no positive coefficient left the objective cannot grow, so the current
                    // basis is optimal.
                    break;
                }

                var minimum = Double.PositiveInfinity;
                int l = -1;
                foreach (var item in m_b)
                {
                    // Only rows with a positive entry limit how far the entering variable can
                    // increase.
                    if (m_a[item,e] > 0)
                    {
                        // The ratio test picks the row that becomes zero first, which keeps every
                        // basic value non-negative.
                        var d = m_bc[item] / m_a[item,e];
                        if (d < minimum)
                        {
                            minimum = d;
                            l = item;
                        }
                    }
                }

                // If no row limits the entering variable the objective grows without bound and no
                // assignment is returned.
                if (Double.IsInfinity(minimum))
                {
                    return Tuple.Create(Double.PositiveInfinity, (double[])null);
                }

                // 3. Pivot & repeat
                Pivot(e, l);
            }

            // Return the assigment
            var solution = new double[m_bc.Count];
            int numberOfSolutions = m_bc.Count, value = 0;
            for (; value < numberOfSolutions; value++)
            {
                // Only basic variables take their stored values; non-basic ones are zero.
                solution[value] = m_b.Contains(value) ? m_bc[value] : 0.0;
            }
            return new Tuple<double, double[]>(m_v, solution);
        }

        /// <summary>
        /// pivots based on basic values
        /// </summary>
        /// <param name="e">entering index</param>
        /// <param name="l">leaving index</param>
        private void Pivot(int e, int l)
        {
            // replace e,l in nonbasic/basic indecies
            m_n.Remove(e);
            // Both index sets are updated before the arithmetic so the loops below run over the
            // other basic and non-basic indices.
            m_b.Remove(l);

            // change new e to the old l values
            m_bc[e] = m_bc[l] / m_a[l, e];
            // The leaving row is divided by the pivot element so the entering variable gets
            // coefficient one.
            foreach (var j in m_n)
            {
                m_a[e, j] = m_a[l, j] / m_a[l, e];
            }
            m_a[e , l] = 1.0 / m_a[l, e];

            foreach (var i in m_b)
            {
                // The entering variable is eliminated from every other basic row using its new
                // value.
                m_bc[i] = m_bc[i] - m_a[i, e] * m_bc[e];

                foreach (var j in m_n)
                {
                    m_a[i, j] = m_a[i, j] - m_a[i, e] * m_a[e, j];
                }
                // initialize the new l value
                m_a[i, l] = -1.0 * m_a[i, e] * m_a[e, l];
            }

            // update out vector
            m_v += m_c[e] * m_bc[e];
            foreach (var j in m_n)
            {
                m_c[j] = m_c[j] - m_c[e] * m_a[e, j];
            }
            // new l is the inverse of the old e
            m_c[l] = -1.0 * m_c[e] * m_a[e, l];
            
            //switch basic/nonbasic index collections
            m_n.Add(l);
            // The swap is completed last so the new basis holds e and the non-basic set holds l.
            m_b.Add(e);
        }
    }
}

/*
 * Describes a linear restriction on VAR coefficients as parallel lists of equation, variable
 * index, lag and multiplier, plus a result, and extends the GLS restriction with lag information.
 * The list constructor passes equations, variables, multipliers and result to the base, then
 * validates the lists and keeps the variable and lag indexes itself. The two-term constructor and
 * ZeroRestriction build those lists for common shapes.
 */
using ZallaRen.Common.Utilities;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ZallaRen.Analytics.Econometrics
{
    public class VectorAutoregressionRestriction : GeneralizedLeastSquaresRegressionRestriction
    {
        /// <summary>
        /// Packs the two terms into two-element lists with the first term at position 0, and reuses
        /// the list constructor's checks.
        /// </summary>
        public VectorAutoregressionRestriction(int firstEquation, int secondEquation, int firstVariable, int secondVariable, int firstLag, int secondLag, double firstMultiplier, double secondMultiplier, double result) 
            : this(
                new List<int> { firstEquation, secondEquation }, 
                new List<int> { firstVariable, secondVariable }, 
                new List<int> { firstLag, secondLag }, 
                new List<double> { firstMultiplier, secondMultiplier }, 
                result)
        {
        }

        public VectorAutoregressionRestriction(IList<int> equations, IList<int> variableIndexes, IList<int> lagIndexes, IList<double> multipliers, double result) 
            : base(equations, variableIndexes, multipliers, result)
        {
            // Position i of each list describes one term, so the lists must have equal lengths.
            if (equations.Count != lagIndexes.Count || lagIndexes.Count != multipliers.Count)
            {
                throw new ArgumentException($"The number of equation indices, parameter indices and multipliers must all be the same");
            }

            // Rejects any multiplier whose magnitude falls below this fixed threshold, including
            // exactly 0.
            if (multipliers.Any(multiplier => Math.Abs(multiplier) < 4.940656e-318))
            {
                throw new ArgumentException($"Coefficient-multiplier is close to zero.");
            }

            // Lag 0 is the instantaneous term; Min throws InvalidOperationException if the list is
            // empty.
            if (lagIndexes.Min() < 0)
            {
                throw new ArgumentException($"The lag indices are not allowed to be less than zero, which is instantanteous.");
            }

            // -1 stands for the intercept, so it is the only negative index allowed.
            if (variableIndexes.Min() < -1)
            {
                throw new ArgumentException($"The variable indices are not allowed to be less than -1, where -1 refers to the intercept.");
            }

            VariableIndexes = variableIndexes;
            LagIndexes = lagIndexes;
        }

        /// <summary>
        /// Used to impose a zero restriction on a VAR model coefficient.
        /// </summary>
        public static VectorAutoregressionRestriction ZeroRestriction(int equation, int variable, int lag)
        {
            // Builds a single term with multiplier 1 and result 0, holding one coefficient at
            // zero; for example, ZeroRestriction(0, 2, 1) targets equation 0, variable 2, lag 1.
            return new VectorAutoregressionRestriction(new List<int> { equation }, new List<int> { variable }, new List<int> { lag }, new List<double> { 1 }, 0);
        }

        public IList<int> VariableIndexes { get; }

        public IList<int> LagIndexes { get; }
    }
}

/*
 * Stores one restriction for a generalized least squares regression as three parallel lists
 * (equation numbers, variable indexes and multipliers) plus a single result value. The shorter
 * constructors wrap a single term in one-element lists, with the multiplier defaulting to 1.0.
 */
using System;
using System.Collections.Generic;

// ReSharper disable ParameterHidesMember

namespace ZallaRen.Analytics.Econometrics
{
    public class GeneralizedLeastSquaresRegressionRestriction
    {
        public GeneralizedLeastSquaresRegressionRestriction(IList<int> equations, IList<int> indexes, IList<double> multipliers, double result)
        {
            // A null list fails here on Count. Unequal lengths, such as two equations with three
            // multipliers, throw before anything is stored.
            if (equations.Count != indexes.Count || equations.Count != multipliers.Count)
            {
                throw new ArgumentException("List of equations, indexes and multipliers must all be of equal length");
            }

            // The caller's lists are kept by reference, so later edits to them show through these
            // properties.
            Equations = equations;
            Variables = indexes;
            Multipliers = multipliers;
            // VariableCount is fixed here and will not follow later changes to the list.
            VariableCount = multipliers.Count;
            Result = result;
        }

        public GeneralizedLeastSquaresRegressionRestriction(int equation, int index, double multiplier, double result)
            : this(new List<int> { equation }, new List<int> { index }, new List<double> { multiplier }, result)
        {
        }

        public GeneralizedLeastSquaresRegressionRestriction(int equation, int variable, double result)
            : this(new List<int> { equation }, new List<int> { variable }, new List<double> { 1.0d }, result)
        {
        }

        public IList<int> Equations { get; }

        public IList<int> Variables { get; }

        public IList<double> Multipliers { get; }

        public double Result { get; }

        public int VariableCount { get; }
    }
}

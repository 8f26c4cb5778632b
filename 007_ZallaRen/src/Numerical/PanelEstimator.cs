using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Numerical.Estimators;
using ZallaRen.Analytics.Econometrics.Estimators;

namespace ZallaRen.Numerical
{
    /// <summary>
    /// provides a mechanism for calculating the panel data a key class used in hypothesis testing.
    /// </summary>
    public class PanelEstimator : EstimatedGeneralizedLeastSquaresEstimator
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dependentVariables">list of dependnet variables</param>
        /// <param name="independentVariablesList">list of independent variables</param>
        public PanelEstimator(Vector[] dependentVariables, IList<IList<Vector>> independentVariablesList)
            : base(dependentVariables, independentVariablesList.Select(x => (ITallMatrix)new Matrix(x)).ToList())
        {
            DependentVariables = dependentVariables;
            IndependentVariablesList = independentVariablesList;
        }

        /// <summary>
        /// gets the list of design matrices 
        /// </summary>
        public IList<IList<Vector>> IndependentVariablesList { get; }

        /// <summary>
        /// sets the estimation data using "Pooled OLS", i.e. before fitting
        /// </summary>
        public void SolveWithPooledOrdinaryLeastSquares()
        {
            SolveOrdinaryLeastSquares();
        }

        /// <summary>
        /// sets the estimation data using "Random effects", i.e after fitting
        /// </summary>
        public void SolveWithRandomEffects()
        {
            Fit();
        }

        /// <summary>
        /// sets the estimation data using "Fixed effects" by subtracting mean panel group effect 
        /// </summary>
        public void SolveWithFixedEffects()
        {
            // The design matrices are converted to dense form so they can be averaged and demeaned
            // element by element.
            var designMatricesDense = DesignMatrices.Select(x => x.ToDense()).ToList();
            var meanDesignMatrix = designMatricesDense.First();
            foreach (var matrix in designMatricesDense.Skip(1))
            {
                meanDesignMatrix += matrix.ToDense();
            }
            // Dividing the sum by the number of equations gives the mean design matrix across
            // panel groups.
            meanDesignMatrix /= EquationCount;

            foreach (var matrix in designMatricesDense)
            {
                // Removing the group mean from each matrix takes out the common effect before the
                // ordinary least squares fit.
                matrix.Subtract(meanDesignMatrix);
            }
            DesignMatrices = designMatricesDense.ToList<ITallMatrix>();
            SolveOrdinaryLeastSquares();
        }
    }
}

/*
 * Solves a multi-equation least squares system in which every equation shares one regressor matrix
 * X, working from cross-products rather than raw data. Solve forms Y'Y, X'Y and a Cholesky factor
 * of X'X once and caches them. It then takes the residual covariance from Y'Y minus the explained
 * part, and computes the coefficients only when full is set. RemoveIndependentVariable(s) build
 * new instances from those cached pieces with a regressor dropped, so Solve must have run on the
 * source first.
 */
namespace ZallaRen.Analytics.Econometrics.Estimators
{
    using System;
    using System.Linq;
    using Numerical;
    using Numerical.Matrices;
    using static Numerical.Vectors.ParallelVectorFunctions;

    public class OrdinaryLeastSquares : EstimatedGeneralizedLeastSquaresEstimator
    {
        /// <summary>
        /// X'Y, one column per equation; cached by Solve and trimmed row by row as regressors are
        /// removed.
        /// </summary>
        internal Matrix DependentProjections;
        /// <summary>
        /// Upper-triangular Cholesky factor of X'X, cached by Solve and trimmed by column as
        /// regressors are removed.
        /// </summary>
        internal UpperTriangularMatrix SelfProjectionCholeskyMatrix;

        #region Constructors

        public OrdinaryLeastSquares(Matrix dependents, ITallMatrix independents)
        {
            EquationCount = dependents.ColumnCount;
            DependentVariables = dependents.GetColumns().ToArray();
            Dependents = dependents;
            DesignMatrices = new ITallMatrix[EquationCount];

            for (var i = 0; i < EquationCount; i++)
            {
                DesignMatrices[i] = independents;
            }

            // Every equation shares the same regressors: with 3 regressors each equation's
            // residuals lose 3 degrees of freedom.
            int freeCoefficients = independents.ColumnCount;
            DegreesOfFreedom = SampleSize - freeCoefficients;
        }

        public OrdinaryLeastSquares(EstimatedGeneralizedLeastSquaresEstimator estimator)
        {
            if (!estimator.IsOrdinaryLeastSquares)
            {
                throw new ArgumentException("Estimator must be ordinary least squares, i.e. it must have the same regressors for each equation", nameof(estimator));
            }

            DesignMatrices = estimator.DesignMatrices;
            EquationCount = estimator.EquationCount;
            DependentVariables = estimator.DependentVariables;
            // Only the equation vectors are taken from the other estimator, so the dependents
            // matrix is rebuilt from them.
            Dependents = new Matrix(estimator.DependentVariables);
            DegreesOfFreedom = estimator.DegreesOfFreedom;
        }

        public OrdinaryLeastSquares(OrdinaryLeastSquares estimator)
        {
            EquationCount = estimator.EquationCount;
            DependentVariables = estimator.DependentVariables;
            // Falls back to building the matrix from the vectors when the source holds none.
            Dependents = estimator.Dependents ?? new Matrix(estimator.DependentVariables);
            DesignMatrices = estimator.DesignMatrices;
            DegreesOfFreedom = estimator.DegreesOfFreedom;
        }

        internal OrdinaryLeastSquares()
        {
        }

        #endregion Constructors

        #region Workhorses

        public Matrix Dependents { get; protected set; }

        public void Solve(bool full = false)
        {
            // Each cross-product is computed only when it is not yet set. Later calls, and
            // instances built by RemoveIndependentVariable, reuse the values already there.
            if (DependentsSelfProjection == null)
            {
                DependentsSelfProjection = Dependents.Selfproject();
            }

            DependentProjections ??= DesignMatrices[0].Transpose().Multiply(Dependents);
            SelfProjectionCholeskyMatrix ??= DesignMatrices[0].Selfproject().CholeskyDecompose();

            var m = new Matrix(DependentProjections);
            // The triangular solve turns X'Y into m, and m's self-projection is the part of Y'Y
            // the regressors explain. Subtracting it leaves the residual cross-products.
            SelfProjectionCholeskyMatrix.SolveLeft(m);
            // Dividing by DegreesOfFreedom turns these into the covariance estimate; for example,
            // 100 observations and 4 regressors divide by 96.
            ResidualCovarianceMatrix = (DependentsSelfProjection - m.Selfproject()) / DegreesOfFreedom;

            if (full)
            {
                // A second triangular solve completes (X'X)^-1 X'Y, giving one coefficient column
                // per equation. This step is skipped when only the covariance is wanted.
                SelfProjectionCholeskyMatrix.SolveRight(m);
                CoefficientsList = m.GetColumns().ToList();
            }
        }

        public OrdinaryLeastSquares RemoveIndependentVariable(int index)
        {
            // X'Y has one row per regressor, so one fewer remains after the removal. For example,
            // 5 regressors over 100 observations leave 4, giving 96 degrees of freedom.
            int freeCoefficients = DependentProjections.RowCount - 1;
            int degreesOfFreedom = SampleSize - freeCoefficients;
            // DesignMatrices is not carried over; the new instance works only from the cached
            // cross-products.
            return new OrdinaryLeastSquares
                   {
                       SelfProjectionCholeskyMatrix = SelfProjectionCholeskyMatrix.DeleteColumn(index),
                       DependentProjections = DependentProjections.DeleteRow(index),
                       DependentsSelfProjection = DependentsSelfProjection,
                       DegreesOfFreedom = degreesOfFreedom,
                       Dependents = Dependents,
                       DependentVariables = DependentVariables,
                   };
        }
        #endregion Solvers

        protected SymmetricMatrix DependentsSelfProjection { get; set; }
        public OrdinaryLeastSquares RemoveIndependentVariables(int[] indexes)
        {
            // Sorting, then removing from the highest index down, keeps each remaining index on
            // the same regressor. The caller's array is sorted in place.
            Array.Sort(indexes);
            OrdinaryLeastSquares ols = this;
            for (int i = indexes.Length - 1; i >= 0; i--)
            {
                int index = indexes[i];
                ols = ols.RemoveIndependentVariable(index);
            }

            return ols;
        }
    }
}

/*
 * Fits one least-squares equation through the normal equations. It keeps X'X and X'y and solves
 * them for Coefficients, then derives the fitted values, residuals, SSR, standard errors and t
 * values in that order. Fit(true) reuses the stored cross-products, which RemoveRows can downdate
 * to drop observations without rebuilding them from the data.
 */
namespace ZallaRen.Analytics.Econometrics.Estimators
{
    using System;
    using System.Collections.Generic;
    using Numerical;
    using Numerical.Matrices;
    using static Numerical.Vectors.ParallelVectorFunctions;

    public class SingleEquationOrdinaryLeastSquaresEstimator : LinearEstimatorFunctionality
    {
        /// <summary>
        /// X'X of the design, or only of its in-sample rows after a full Fit with an offset.
        /// </summary>
        internal SymmetricMatrix SquaredDesignMatrix;
        /// <summary>
        /// X'y, the right-hand side of the normal equations.
        /// </summary>
        internal Vector YTimesA;

        #region Constructors

        protected SingleEquationOrdinaryLeastSquaresEstimator()
        {
        }

        public SingleEquationOrdinaryLeastSquaresEstimator(Vector dependentVariable, IEnumerable<Vector> independentVariables)
            : this(dependentVariable, new Matrix(independentVariables))
        {
            SquaredDesignMatrix = DesignMatrix.Selfproject();
            SampleSize = DesignMatrix.RowCount;
        }

        public SingleEquationOrdinaryLeastSquaresEstimator(Vector dependentVariable, Matrix independentVariables)
            : base(dependentVariable, independentVariables)
        {
            SquaredDesignMatrix = DesignMatrix.Selfproject();
            SampleSize = DesignMatrix.RowCount;
        }

        protected SingleEquationOrdinaryLeastSquaresEstimator(Vector dependentVariable, IList<Vector> independentVariables, bool intercept, int? outOfSampleOffset = null)
            : base(dependentVariable, independentVariables, intercept, outOfSampleOffset)
        {
            SquaredDesignMatrix = DesignMatrix.Selfproject();
        }

        public SingleEquationOrdinaryLeastSquaresEstimator(SingleEquationOrdinaryLeastSquaresEstimator estimator)
            : base(estimator)
        {
            SquaredDesignMatrix = estimator.SquaredDesignMatrix;
            YTimesA = estimator.YTimesA;
        }

        #endregion Constructors

        #region Workhorses

        public void Fit()
        {
            Fit(false);
        }

        public void Fit(bool economical)
        {
            // The full path rebuilds both cross-products. The economical path solves with whatever
            // is stored, so YTimesA must come from an earlier full Fit or the copy constructor.
            if (!economical)
            {
                // With an offset, the last OutOfSampleOffset rows are held out, as in
                // ComputeEstimate: only the rows before them enter the normal equations.
                var matrix = OutOfSampleOffset.HasValue
                                 ? DesignMatrix.GetSubMatrix(0, 0, DesignMatrix.RowCount - OutOfSampleOffset.Value, DesignMatrix.ColumnCount)
                                 : DesignMatrix;
                SquaredDesignMatrix = matrix.Selfproject();
                // y is cut to the same rows; for example, 100 observations with offset 10 use rows
                // 0 to 89.
                YTimesA = matrix.LeftMultiply(DependentVariable.Take(matrix.RowCount));
            }

            Coefficients = SquaredDesignMatrix.Solve(YTimesA);
        }

        #endregion Workhorses

        #region Vector Removers

        public void RemoveRows(IEnumerable<int> rows)
        {
            foreach (int i in rows)
            {
                var x = DesignMatrix.GetRow(i);
                // Dropping observation i subtracts x_i x_i' from X'X and y_i x_i from X'y, so a
                // later Fit(true) gives coefficients without that row. DesignMatrix and
                // DependentVariable themselves are left as they are.
                SquaredDesignMatrix.Downdate(x);
                YTimesA -= DependentVariable[i] * x;
            }
        }

        #endregion Vector Removers

        #region Statistics

        public void ComputeBasicStatistics()
        {
            ComputeEstimate();
            ComputeResiduals();
            // SSR is the residual sum of squares, e'e.
            SSR = Residuals.SelfDotProduct();
        }

        public void ComputeStandardErrors()
        {
            // Each error is sqrt(s² · diag((X'X)^-1)) with s² = e'e / DegreesOfFreedom. For
            // example, e'e of 48, 96 degrees of freedom and a diagonal entry of 0.02 give sqrt(0.5
            // · 0.02) = 0.1. Residuals must already be computed, and the inverse uses the whole
            // design, including any held-out rows.
            var inverse = DesignMatrix.Selfproject().GetInverse();
            var v = Residuals;
            var d = (v.DotProduct(v) / DegreesOfFreedom) * inverse.Diagonal;
            d.Transform(Math.Sqrt);
            StandardErrors = d;
        }

        public void ComputeTValues()
        {
            // Element-wise ratio, which needs Fit and ComputeStandardErrors first; for example, a
            // coefficient of 0.3 over an error of 0.1 gives 3.
            TValues = Coefficients / StandardErrors;
        }

        #endregion Statistics

        #region Properties
        public double SSR { get; private set; }
        public Vector StandardErrors { get; private set; }

        public Vector TValues { get; private set; }

        public Vector PValues { get; protected set; }

        #endregion Properties
    }
}

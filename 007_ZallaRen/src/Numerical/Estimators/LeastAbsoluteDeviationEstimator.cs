/*
 * Approximates least absolute deviations by iteratively reweighted least squares. Each pass
 * weights rows by the reciprocal of the previous absolute residuals, solves the weighted normal
 * equations, and recomputes fitted values and absolute residuals for the next pass. Both Solve
 * methods run the same loop. ComputeL1Norm then sums the stored absolute residuals with Kahan
 * compensation and scales by the degrees of freedom.
 */
using System;
using System.Linq;
using ZallaRen.Common.Numerics;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Analytics.Econometrics;

namespace ZallaRen.Numerical.Estimators
{
    /// <summary>
    /// Estimator that utilises an approximation of the least absolute deviations (LAD) estimator, i.e. the
    /// L^1 norm equivalent of OLS, in order to minimise the error.
    /// </summary>
    public class LeastAbsoluteDeviationEstimator : LinearEstimatorFunctionality
    {
        // Squared error is sometimes called the L^2 norm
        public LeastAbsoluteDeviationEstimator(Vector dependentVariable, LaggedMatrix designMatrix) : base(dependentVariable, designMatrix)
        {
        }

        public LeastAbsoluteDeviationEstimator(Vector dependentVariable, Matrix designMatrix) : base(dependentVariable, designMatrix) { }

        public Double L1Norm { get; private set; }

        public void Solve(Int32 iterations)
        {
            // With no residuals yet, all weights are 1, so the first pass is plain least squares.
            if (Residuals == null)
            {
                Residuals = new Vector(DesignMatrix.RowCount, 1);
            }
            // The weights are recomputed from the latest residuals on every iteration.
            Vector results = null;
            // Stops after the requested passes or as soon as any coefficient is NaN. A zero
            // residual gives an infinite weight, which can surface as NaN.
            for (Int32 i = 0; i < iterations && (Coefficients == null || !Coefficients.Any(Double.IsNaN)); i++)
            {
                DiagonalMatrix weights = new DiagonalMatrix(new Vector(Residuals.Select(r => 1 / r)));
                // Rows are scaled by the square roots of the weights, so their self-projection is
                // the weighted cross-product, e.g. residual 4 → weight 0.25 → row scale 0.5. The
                // right-hand side applies the full weights.
                DiagonalMatrix diagonalMatrix = new DiagonalMatrix(new Vector(weights.Diagonal.Select(Math.Sqrt)));
                results = diagonalMatrix.Multiply(DesignMatrix.ToDense()).Selfproject().Solve(DesignMatrix.LeftMultiply(weights.RightMultiply(DependentVariable)));
                Coefficients = results;
                ComputeProjection();
                Residuals = new Vector((DependentVariable - Estimate).Select(Math.Abs));
            }

            // With zero iterations, results stays null and Coefficients becomes null.
            Coefficients = results;
        }

        // ReSharper disable once InconsistentNaming
        public void SolveLiiArce(Int32 iterations)
        {
            if (Residuals == null)
            {
                Residuals = new Vector(DesignMatrix.RowCount, 1);
            }
            Vector results = null;
            for (Int32 i = 0; i < iterations && (Coefficients == null || !Coefficients.Any(Double.IsNaN)); i++)
            {
                DiagonalMatrix weights = new DiagonalMatrix(new Vector(Residuals.Select(r => 1 / r)));
                DiagonalMatrix diagonalMatrix = new DiagonalMatrix(new Vector(weights.Diagonal.Select(Math.Sqrt)));
                results = diagonalMatrix.Multiply(DesignMatrix.ToDense()).Selfproject().Solve(DesignMatrix.LeftMultiply(weights.RightMultiply(DependentVariable)));
                Coefficients = results;
                ComputeProjection();
                Residuals = new Vector((DependentVariable - Estimate).Select(Math.Abs));
            }

            Coefficients = results;
        }
        /// <summary>
        /// Residuals are stored as absolute values, so signs are lost; the reweighting step only
        /// needs magnitudes.
        /// </summary>
        protected void ComputeProjection()
        {
            Estimate = DesignMatrix.RightMultiply(Coefficients);
            Residuals = new Vector(DependentVariable.Zip(Estimate, (x, y) => Math.Abs(x - y)));
        }

        public void ComputeL1Norm()
        {
            SumKahan sumKahan = new SumKahan();
            // Runs over DependentVariable.Count, so Residuals must be at least that long.
            for (Int32 i = 0; i < DependentVariable.Count; i++)
            {
                sumKahan.Add(Math.Abs(Residuals[i]));
            }

            // e.g. absolute residuals summing to 6 with 3 degrees of freedom give 2.
            L1Norm = sumKahan.Sum / DegreesOfFreedom;
        }
    }
}

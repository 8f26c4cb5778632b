/*
 * Tests the regression routines against the hand example in the class comment. The routines
 * covered are the normal equations X'X b = X'y solved by Matrix.SolveEquation, fitted values, the
 * statistics container and standard errors from the inverse. Also covered are forecasts, the form
 * without an intercept, and the OrdinaryLeastSquares and AugmentedDickeyFuller estimators. Vectors
 * holds the dependent series first and the regressor second, the order every call here passes them
 * in.
 */
using System;
using Xunit;
using ZallaRen.Analytics.Analyses.Regression;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Analytics.Econometrics.StatisticalTests;
using ZallaRen.Numerical;

namespace Belnetor.Tests.Analytics
{
    // Figures by hand: y = 2, 4, 5, 4, 5 on x = 1..5 gives y = 2.2 + 0.6 x, fitted 2.8 3.4 4.0 4.6 5.2,
    // residuals -0.8 0.6 1.0 -0.6 -0.2, SSE 2.4, SST 6, X'X = [[5, 15], [15, 55]] with inverse
    // [[1.1, -0.3], [-0.3, 0.1]], 3 degrees of freedom.
    public class RegressionTests
    {
        private static readonly Vector[] Vectors =
        {
            new Vector(new[] { 2.0, 4, 5, 4, 5 }),
            new Vector(new[] { 1.0, 2, 3, 4, 5 }),
        };

        [Fact]
        public void FitsTheLineAndItsStatisticsAsTheRegressionAnalysisDoes()
        {
            var matrix = RegressionCalculations.CalculateRegressionMatrix(Vectors);
            // The right side is X'y = (Σy, Σxy) = (20, 66). With the inverse, 1.1·20 - 0.3·66 =
            // 2.2 and -0.3·20 + 0.1·66 = 0.6.
            var betas = Matrix.SolveEquation(new Matrix(matrix), RegressionCalculations.CalculateRegressionB(Vectors));
            Assert.Equal(2.2, betas[0], 10);
            Assert.Equal(0.6, betas[1], 10);

            var estimated = RegressionCalculations.CalculateEstimated(Vectors, betas);
            // The 3 matches the 3 degrees of freedom (5 observations less 2 coefficients). The
            // test without an intercept passes 4 for its single coefficient.
            var statistics = new RegressionCalculationContainer(Vectors[0] - estimated, Vectors[0], estimated, 3, 1, 5, true);
            Assert.Equal(2.4, statistics.SumOfSquaredErrors, 10);
            // R² = 1 - SSE/SST = 1 - 2.4/6.
            Assert.Equal(0.6, statistics.R2, 10);
            // Adjusted R² = 1 - (1 - R²)(n - 1)/df = 1 - 0.4·4/3.
            Assert.Equal(1 - 0.4 * 4 / 3, statistics.AdjustedR2, 10);
            // The standard error is √(SSE/df) = √(2.4/3) = √0.8.
            Assert.Equal(Math.Sqrt(0.8), statistics.StandardError, 10);
            // F = (SST - SSE)/1 over SSE/3 = 3.6/0.8.
            Assert.Equal(4.5, statistics.F, 10);
            // With one regressor, F = t², so this equals the slope's two-sided t p-value checked
            // in the estimator test.
            Assert.Equal(0.124027, statistics.P, 5);
            // Successive residual differences 1.4, 0.4, -1.6 and 0.4 square to 4.84, which is
            // divided by SSE 2.4.
            Assert.Equal(4.84 / 2.4, statistics.DurbinWatson, 10);
            // ln L per observation 1 + ln 2π + ln(2.4 / 5); two parameters.
            Assert.Equal(2.903908, statistics.Aic, 5);

            // Each coefficient's standard error is s·√ of its diagonal entry of (X'X)⁻¹.
            var errors = RegressionCalculations.CalculateStandardErrors(matrix.Inverse(), statistics.StandardError);
            Assert.Equal(Math.Sqrt(0.8 * 1.1), errors[0], 10);
            Assert.Equal(Math.Sqrt(0.8 * 0.1), errors[1], 10);
        }

        [Fact]
        public void ForecastsFromTheIndependentsUntilTheyEnd()
        {
            var betas = new Vector(new[] { 2.2, 0.6 });
            var future = new PartialVector(new Vector(new[] { 6.0, 7 }), 3);

            var forecasts = RegressionCalculations.CalculateEstimatedForecasts(new[] { future, future }, betas);

            // 2.2 + 0.6·6 = 5.8 and 2.2 + 0.6·7 = 6.4.
            Assert.Equal(5.8, forecasts[0], 10);
            Assert.Equal(6.4, forecasts[1], 10);
            // The independents have no third value, so the third forecast is NaN instead of an
            // extrapolation.
            Assert.True(double.IsNaN(forecasts[2]));
        }

        [Fact]
        public void WithoutInterceptTheSumsOfSquaresAreUncentred()
        {
            // y = b x through the origin: b = Σxy / Σx² = 66 / 55 = 1.2; SSE = Σy² - b Σxy = 86 - 79.2.
            var matrix = RegressionCalculations.CalculateRegressionMatrixNoIntercept(Vectors);
            // Σx² = 55 and Σxy = 66.
            var betas = Matrix.SolveEquation(matrix, RegressionCalculations.CalculateRegressionBNoIntercept(Vectors));
            Assert.Equal(1.2, Assert.Single(betas), 10);

            var estimated = RegressionCalculations.CalculateEstimatedNoIntercept(Vectors, betas);
            var statistics = new RegressionCalculationContainer(Vectors[0] - estimated, Vectors[0], estimated, 4, 1, 5, false);
            // 86 - 1.2·66 = 6.8.
            Assert.Equal(6.8, statistics.SumOfSquaredErrors, 10);
            // Without an intercept, R² uses the uncentred total Σy² = 86.
            Assert.Equal(1 - 6.8 / 86, statistics.R2, 10);
            // F = df·(Σy² - SSE)/SSE, with df 4 and one coefficient.
            Assert.Equal(4 * (86 - 6.8) / 6.8, statistics.F, 10);
        }

        [Fact]
        public void TheLeastSquaresEstimatorGivesTheSameFitAndItsPValues()
        {
            // The design's first column is five ones for the intercept, and x comes second.
            var design = new Matrix(new[] { new Vector(5, 1.0), Vectors[1] });
            var ols = new OrdinaryLeastSquares(new Matrix(new[] { Vectors[0] }), design);

            // Solve must run before ComputeStatistics, which works on its coefficients and
            // residuals.
            ols.Solve(full: true);
            ols.ComputeStatistics();

            Assert.Equal(2.2, ols.CoefficientsList[0][0], 10);
            Assert.Equal(0.6, ols.CoefficientsList[0][1], 10);
            // The residual variance is SSE/df = 2.4/3.
            Assert.Equal(0.8, ols.ResidualCovarianceMatrix[0, 0], 10);
            Assert.Equal(Math.Sqrt(0.8 * 0.1), ols.StandardErrorsList[0][1], 10);
            // t = 0.6 / sqrt(0.08) = 2.1213 on 3 degrees of freedom: two-sided p 0.124027.
            Assert.Equal(0.124027, ols.PvaluesList[0][1], 5);
        }

        [Fact]
        public void ASecondEquationOnTheSameRegressorsKeepsTheFirstOnesStatistics()
        {
            var design = new Matrix(new[] { new Vector(5, 1.0), Vectors[1] });
            // The second dependent series is 1, 3, 2, 5, 4. The first equation's figures must not
            // change because of it.
            var ols = new OrdinaryLeastSquares(new Matrix(new[] { Vectors[0], new Vector(new[] { 1.0, 3, 2, 5, 4 }) }), design);

            ols.Solve(full: true);
            ols.ComputeStatistics();

            // Each equation estimates its own 2 coefficients from the 5 observations: 3 degrees of freedom.
            Assert.Equal(0.8, ols.ResidualCovarianceMatrix[0, 0], 10);
            Assert.Equal(0.124027, ols.PvaluesList[0][1], 5);
        }

        [Fact]
        public void TheDickeyFullerCriteriaCountEveryCoefficient()
        {
            var adf = new AugmentedDickeyFuller(new Vector(new[] { 1.0, 3, 2, 5, 4, 6, 5, 8, 7, 9, 8, 11, 10, 12 }), 1, 2, true, false);
            adf.Fit();
            adf.ComputeBasicStatistics();

            var diagnostics = new RegressionDiagnostics(adf);

            // The lagged level, two lagged differences and the intercept: 4 coefficients.
            var t = adf.Residuals.Count;
            // This is AIC = -2 ln L / T + 2k / T, with k = 4 and T the number of residuals.
            Assert.Equal(-2 * diagnostics.LogLikelihood / t + 2.0 * 4 / t, diagnostics.Aic, 10);
        }
    }
}

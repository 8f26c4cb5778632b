using System;
using System.Collections.Generic;
using ZallaRen.Numerical;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Analytics.Econometrics.StatisticalTests;

namespace ZallaRen.Analytics.Econometrics {
    /// <summary>
    /// Goodness-of-fit statistics, all computed once in the constructor from the dependent
    /// variable, the residuals and the design matrix's column count.
    /// </summary>
    public class RegressionDiagnostics {

        /// <summary>
        /// Constructs the <see cref="RegressionDiagnostics"/> object.
        /// </summary>
        public RegressionDiagnostics(Vector dependentVariable, Vector residuals, IMatrix designMatrix, int equations) {
            int n = dependentVariable.Count;
            DependentMean = dependentVariable.Mean();
            Vector demeanedDependentVariable = dependentVariable - DependentMean;
            DependentStandardDeviation = dependentVariable.StandardDeviation(false);
            SumOfSquaredResiduals = residuals.DotProduct(residuals);
            Vector estimate = dependentVariable - residuals;
            SumOfSquaredRegression = estimate.DotProduct(estimate);
            // Sum of squared deviations of the dependent variable from its mean, used as the
            // denominator of R².
            double sumOfSquaredResiduals = demeanedDependentVariable.DotProduct(demeanedDependentVariable);
            StandardError = residuals.StandardDeviation(1);
            // For example, 2 over 10 gives 0.8. A constant dependent variable makes the
            // denominator zero, so the result is infinite or NaN rather than an exception.
            RSquared = 1 - SumOfSquaredResiduals / sumOfSquaredResiduals;
            int regressors = designMatrix.ColumnCount;
            // For example, 100 observations and 4 regressors give 96. Zero here, or a single
            // regressor, sends the adjusted R² or the F-statistic to infinity or NaN.
            DegreesOfFreedom = n - regressors;
            // With R² = 0.8, 4 regressors and 96 degrees of freedom: 0.8 - 0.2 * 3 / 96 = 0.79375.
            RSquaredAdjusted = RSquared - (1 - RSquared) * (regressors - 1) / DegreesOfFreedom;
            // Same inputs: (0.8 / 0.2) * 96 / 3 = 128.
            FStatistic = (RSquared / (1.0 - RSquared)) * DegreesOfFreedom / (regressors - 1);
            double omega = Math.Log(residuals.DotProduct(residuals) / (n));
            double lomega = 1 + Math.Log(2 * Math.PI);
            // Gaussian log-likelihood with the variance taken as the sum of squared residuals over
            // n, without a degrees-of-freedom correction.
            LogLikelihood = -(n / 2.0) * (lomega + omega);
            int T = residuals.Count;
            double le = -2 * LogLikelihood / T;
            int k = equations;
            // k is the equations argument, not the regressor count.
            Aic = le + 2.0 * k / T;
            Schwarz = le + k * Math.Log(T) / T;
        }
       

        /// <summary>
        /// Passes the number of estimated coefficients to the information criteria.
        /// </summary>
        public RegressionDiagnostics(AugmentedDickeyFuller estimator) : this(estimator.DependentVariable, estimator.Residuals, estimator.DesignMatrix, estimator.DesignMatrix.ColumnCount) {
            m_metaDataCoefficients = estimator.DesignMatrix.ColumnData;
        }
 


        /// <summary>
        /// The standard error.
        /// </summary>
        public double StandardError { get; }

        /// <summary>
        /// Degrees of freedom.
        /// </summary>
        public int DegreesOfFreedom { get; }

        /// <summary>
        /// The log-likelihood.
        /// </summary>
        public double LogLikelihood { get; }

        /// <summary>
        /// The coefficient of determinination.
        /// </summary>
        public double RSquared { get; }

        /// <summary>
        /// The sum of squared regression.
        /// </summary>
        public double SumOfSquaredRegression { get; }

        /// <summary>
        /// The sum of squared residuals.
        /// </summary>
        public double SumOfSquaredResiduals { get; }

        /// <summary>
        /// The adjusted coefficient of determinant.
        /// </summary>
        public double RSquaredAdjusted { get; }

        /// <summary>
        /// The average of dependent variable.
        /// </summary>
        public double DependentMean { get; }

        /// <summary>
        /// The standard deviation of the dependent variable.
        /// </summary>
        public double DependentStandardDeviation { get; }

        /// <summary>
        /// The F-Statistic of the explained sum of squares.
        /// </summary>
        public double FStatistic { get; }

        /// <summary>
        /// Akaike information criterion.
        /// </summary>
        public double Aic { get; }

        /// <summary>
        /// Schwarz criterion.
        /// </summary>
        public double Schwarz { get; }

        /// <summary>
        /// Meta data associated to coefficients.
        /// </summary>
        public IEnumerable<VectorAutoregressionVariableMetadata> MetaDataCoefficients => m_metaDataCoefficients;
        /// <summary>
        /// Only the Dickey-Fuller constructor sets this, so MetaDataCoefficients is null otherwise.
        /// </summary>
        private readonly VectorAutoregressionVariableMetadata[] m_metaDataCoefficients;
    }
}

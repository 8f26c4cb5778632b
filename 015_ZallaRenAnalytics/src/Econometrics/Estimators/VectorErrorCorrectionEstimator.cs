/*
 * Builds a VAR-based estimator for an error correction model from parts already estimated: the
 * intercept and trend settings, the Alpha and Beta matrices, and the coefficients.
 */
namespace ZallaRen.Analytics.Econometrics.Estimators
{
    using System.Collections.Generic;
    using System.Linq;
    using ZallaRen.Numerical;
    using Numerical.Matrices;

    public class VectorErrorCorrectionEstimator : VectorAutoregressionEstimator
    {
        #region Constructors

        public VectorErrorCorrectionEstimator(IList<Vector> dependentVariables, LaggedMatrix designMatrix, IntegrationOrder intercept, IntegrationOrder trend, Matrix alpha, Matrix beta, IReadOnlyList<Vector> coefficients)
            : base(dependentVariables, designMatrix)
        {
            Intercept = intercept;
            Trend = trend;
            Alpha = alpha;
            Beta = beta;
            // Only columns whose IntegrationOrder is First count, plus one per Alpha column; for
            // example, 100 observations, 6 such columns and a 2-column Alpha give 92.
            DegreesOfFreedom = SampleSize - designMatrix.ColumnData.Count(x => x.IntegrationOrder == IntegrationOrder.First) - alpha.ColumnCount;
            // Assigned through the VAR setter, so the coefficients also land in the design's
            // column metadata.
            CoefficientsList = coefficients;
        }

        #endregion Constructors

        #region Properties

        public Matrix Beta { get; }

        public Matrix Alpha { get;  }

        public IntegrationOrder Trend { get; }

        public IntegrationOrder Intercept { get; }

        #endregion Properties
    }
}

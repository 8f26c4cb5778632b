/*
 * Base state for the estimators: the observed dependent variable, the fitted estimate, the
 * residuals, and the sample size and degrees of freedom that subclasses set. ComputeResiduals
 * needs DependentVariable and Estimate to be set first.
 */
namespace ZallaRen.Analytics.Econometrics.Estimators
{
    using Numerical;

    public abstract class EstimatorFunctionality
    {
        protected EstimatorFunctionality()
        {
        }

        /// <summary>
        /// Does not carry over SampleSize or DegreesOfFreedom; they stay zero unless a subclass
        /// constructor sets them.
        /// </summary>
        protected EstimatorFunctionality(EstimatorFunctionality estimator)
        {
            DependentVariable = estimator.DependentVariable;
            Estimate = estimator.Estimate;
            Residuals = estimator.Residuals;
        }

        #region Fields

        public Vector Residuals { get; protected set; }

        public Vector Estimate { get; protected set; }

        #endregion Fields

        #region Properties

        public int SampleSize { get; protected set; }
        public int DegreesOfFreedom { get; protected set; }
        public Vector DependentVariable { get; protected set; }

        public void ComputeResiduals()
        {
            // Residual is observed minus fitted, element by element; for example, 5 − 4.2 gives
            // 0.8 for that observation.
            Residuals = DependentVariable - Estimate;
        }

        #endregion Properties
    }
}

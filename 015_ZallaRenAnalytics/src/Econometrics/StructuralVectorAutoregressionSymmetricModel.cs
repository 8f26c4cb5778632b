using ZallaRen.Numerical;
using ZallaRen.Analytics.Econometrics.Estimators;


namespace ZallaRen.Analytics.Econometrics {
  /// <summary>
  /// Represents the OLS vector autoregression symmetric model.
  /// </summary>
    public class StructuralVectorAutoregressionSymmetricModel : VectorAutoregressionSymmetricModel {
        /// <summary>
        /// Constructs the <see cref="StructuralVectorAutoregressionSymmetricModel"/> object.
        /// </summary>
        /// <param name="estimator">The OLS estimator.</param>
        public StructuralVectorAutoregressionSymmetricModel(StructuralVectorAutoregressionEstimator estimator, VectorAutoregressionModelQualification qualification) : base(estimator, qualification, null, null, null) {
            // Keeps the derived estimator so callers reach Signs, Approach and Diagonal without a
            // cast. The base receives null for its last three arguments.
            Estimator = estimator;
        }


        /// <summary>
        /// The current estimator.
        /// </summary>
        public StructuralVectorAutoregressionEstimator Estimator { get; }
    }
}

/*
 * Holds the results of a vector error correction fit: rank, the matrices passed as alpha and beta,
 * the trace and eigenvalue test statistic collections, original indexes and an equivalent
 * autoregression model, all read-only after construction.
 */
using ZallaRen.Common.Enums;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Econometrics
{
    public class VectorErrorCorrectionModel : VectorAutoregressionSymmetricModel
    {
        public VectorErrorCorrectionModel(
           Estimators.VectorAutoregressionEstimator estimator,
           VectorAutoregressionAsymmetricModel varEquivalentModel,
           VectorErrorCorrectionModelApproach approach,
           VectorAutoregressionModelQualification qualification,
           TestStatisticCollection eigenvalueTestStatisticContainer,
           TestStatisticCollection traceTestStatisticContainer,
           int[] originalIndexes,
           Matrix alpha,
           Matrix beta,
           int rank)
           : base(estimator, VectorAutoregressionModelQualification.None, null, null, null)
        {
            Approach = approach;
            Qualification = qualification;
            EigenvalueTestStatisticContainer = eigenvalueTestStatisticContainer;
            TraceTestStatisticContainer = traceTestStatisticContainer;
            // The dimension count is taken from the estimator's equation count, not from the
            // shapes of alpha or beta.
            Dimensions = estimator.EquationCount;
            Estimator = estimator;
            VectorAutoregressionEquivalent = varEquivalentModel;
            OriginalIndexes = originalIndexes;
            Alpha = alpha;
            Beta = beta;
            Rank = rank;
        }

        public int Rank { get; }

        public Matrix Beta { get; }

        public Matrix Alpha { get; }

        public int[] OriginalIndexes { get; }

        public VectorAutoregressionAsymmetricModel VectorAutoregressionEquivalent { get; }

        public VectorErrorCorrectionModelApproach Approach { get; }

        public TestStatisticCollection TraceTestStatisticContainer { get; }

        public TestStatisticCollection EigenvalueTestStatisticContainer { get; }
    }
}

/*
 * VAR model whose lag layout is the same across equations, built on the asymmetric model by
 * passing each lag specification through ArrayEx.Repeat with the estimator's equation count. It
 * also chooses the better of two such models by their comparison criterion, after checking that
 * both use the same criterion type.
 */
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Common.Utilities;
using System;

namespace ZallaRen.Analytics.Econometrics
{
    public class VectorAutoregressionSymmetricModel : VectorAutoregressionAsymmetricModel
    {
        public VectorAutoregressionSymmetricModel(VectorAutoregressionEstimator estimator, VectorAutoregressionModelQualification qualification,
            int[][] endogenousLagsList = null, int[][] deterministicLagsList = null, int[][] exogenousLagsList = null) 
            : base(
                  estimator, 
                  qualification, 
                  ArrayEx.Repeat(endogenousLagsList, estimator.EquationCount), 
                  ArrayEx.Repeat(deterministicLagsList, estimator.EquationCount),
                  ArrayEx.Repeat(exogenousLagsList, estimator.EquationCount))
        {
        }

        public override string EstimationReportSummary => "The VAR model is symmetric between equations. GLS estimation is used to retrieve coefficients.";

        public VectorAutoregressionSymmetricModel CompareAndReturnBestModel(VectorAutoregressionSymmetricModel other)
        {
            // With no rival, this model wins by default.
            if (other == null)
            {
                return this;
            }

            if (this.Qualification.Criteria != other.Qualification.Criteria)
            {
                throw new ArgumentException($"Model comparison must be between the same type of criteria");
            }

            // Lower ComparisonCriteria wins, and on a tie the other model is returned; values from
            // different criterion types cannot be compared, which is why the check above comes
            // first.
            if (this.ComparisonCriteria < other.ComparisonCriteria)
            {
                return this;
            }

            return other;
        }
    }
}

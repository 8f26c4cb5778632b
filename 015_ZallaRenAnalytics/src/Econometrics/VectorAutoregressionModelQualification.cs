/*
 * Immutable set of options for judging VAR models: which information criterion to compare by,
 * whether eigenvalues are checked, and an optional normality significance level.
 */
using ZallaRen.Common.Enums;

namespace ZallaRen.Analytics.Econometrics
{
    public class VectorAutoregressionModelQualification
    {
        /// <summary>
        /// Reached only through None; it leaves Criteria at the enum default, CheckEigenvalues
        /// false and NormalitySignificanceLevel null.
        /// </summary>
        private VectorAutoregressionModelQualification()
        {
        }

        public VectorAutoregressionModelQualification(InformationCriteriaType criteria)
        {
            Criteria = criteria;
        }

        public VectorAutoregressionModelQualification(InformationCriteriaType criteria, bool checkEigenvalues)
        {
            Criteria = criteria;
            CheckEigenvalues = checkEigenvalues;
        }

        public VectorAutoregressionModelQualification(InformationCriteriaType criteria, bool checkEigenvalues, double? normalitySignificanceLevel)
        {
            Criteria = criteria;
            CheckEigenvalues = checkEigenvalues;
            NormalitySignificanceLevel = normalitySignificanceLevel;
        }

        /// <summary>
        /// Builds a fresh instance on each access rather than returning a shared one.
        /// </summary>
        public static VectorAutoregressionModelQualification None => new VectorAutoregressionModelQualification();

        public InformationCriteriaType Criteria { get; }

        public bool CheckEigenvalues { get; }

        public double? NormalitySignificanceLevel { get; }
    }
}

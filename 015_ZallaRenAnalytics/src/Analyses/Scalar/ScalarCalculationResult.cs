/*
 * Holds a calculated series or an error message; any non-null message counts as an error.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarCalculationResult
    {
        public Series Series { get; set; }

        public string ErrorMessage { get; set; }

        public bool HasError => this.ErrorMessage != null;
    }
}

using System;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// E.g. triggered by a url request for a single Channel or from a background task.
    /// </summary>
    public class PartialCalculationResult : EventArgs
    {
        public PartialCalculationResult(FullReadOnlyCalculationResult result)
        {
            this.Result = result;
        }

        /// <summary>
        /// Includes result from single channel or from sub items of Field type channels etc.
        /// </summary>
        public FullReadOnlyCalculationResult Result { get;}

        /// <summary>
        /// This Result has new data related to the analysis.
        /// </summary>
        public bool IsReadyFor(Guid analysisId)
        {
            // Ready means the snapshot is calculated and matches the analysis. IsFor below checks
            // only the id.
            return Result.IsCalculated && Result.AnalysisId == analysisId;
        }

        public bool IsFor(Guid analysisId)
        {
            return Result.AnalysisId == analysisId;
        }
    }
}

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Contains information about the analysis properties that have been changed.
    /// </summary>
    public class AnalysisPropertiesChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisPropertiesChangedEventArgs"/> class.
        /// </summary>
        /// <param name="analysisId">The analysisId of the analyses whose properties has been changed.</param>
        public AnalysisPropertiesChangedEventArgs(System.Guid analysisId)
        {
            // Only the id is carried, so handlers must fetch the current properties by this id.
            AnalysisId = analysisId;
        }
        /// <summary>
        /// The analysisId of the analyses whose properties has been changed.
        /// </summary>
        public System.Guid AnalysisId { get; }
    }
}

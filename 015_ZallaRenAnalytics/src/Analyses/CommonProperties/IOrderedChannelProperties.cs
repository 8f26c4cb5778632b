namespace ZallaRen.Analytics.Analyses.CommonProperties
{
    /// <summary>
    /// Provide ordered channel properties needed for basic view models to function.
    /// </summary>
    public interface IOrderedChannelProperties
    {
        /// <summary>
        /// Gets the index.
        /// </summary>
        int Index { get; }
        
        /// <summary>
        /// Gets the analysis channel identifier.
        /// </summary>
        string AnalysisChannelId { get; }
    }
}

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Determines how the analysis manipulates a source analysis.
    /// </summary>
    public enum AnalysisAddOperation
    {
        /// <summary>
        /// Generates an analysis as an alternative route to provide results; by setting and rewriting source
        /// analysis properties as needed.
        /// </summary>
        Insert,
        /// <summary>
        /// Generates an analysis that continues down the route- e.g. as an addition to the analysis or an alternative
        /// presentation preceeding the source analysis.
        /// </summary>
        AddAfter
    }
}

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Property names shared by all analyses; they serve as keys in stored settings, so renaming a
    /// value breaks settings already saved.
    /// </summary>
    public static class WellKnownAnalysisProperties
    {
        public const string AnalysisName = "Analysis";
        public const string ChannelOrdinal = "ChannelOrdinal";
        public const string AnalysisDescription = "AnalysisDescription";
        public const string AnalysisComment = "AnalysisComment";

        // Parameters defining the size a chart, table, text, or any other presentation, prefere in the format (PhysicalDimensions?)

        public const string PresentationSize = "PresentationSize";
        /// <summary>
        /// Its value is only "Unit", not a name prefixed with PresentationSize.
        /// </summary>
        public const string PresentationSizeUnit = "Unit";
        public const string PresentationSizeInUnit = "PresentationSizeInUnit";
        public const string IsFixedSize = "IsFixedSize";
        public const string DocumentName = "DocumentName";
        public const string DataLanguage = "DataLanguage";
    }
}

namespace ZallaRen.Common
{
    /// <summary>
    /// Well-known file extensions used by the application.
    /// </summary>
    public static class WellKnownFileExtensions
    {
        /// <summary>
        /// Every value includes the leading dot.
        /// </summary>
        public const string Quanovel = ".mbnd";
        public const string StyleSheet = ".mbndt";
        public const string TimeRange = ".mbtr";
        public const string CalculatedSeriesDocument = ".mbndcalc";
        public const string QuanovelPresentation = ".mbndp";
        public const string QuanovelSearchFilter = ".mbsf";
        public const string QuanovelSearchFilterGroup = ".mbsfg";
        public const string QuanovelReleaseFilterGroup = ".mbrfg";
        public const string Watchlist = ".mbndw";
        public const string Macro = ".mbndm";
        public const string List = ".mbndl";
        public const string PublishedAsset = ".mbnda";
        public const string ChartResource = ".mbndc";
        public const string TemporaryChartResource = ".mbndctemp";
        /// <summary>
        /// Semicolon-separated list of the Quanovel and QuanovelPresentation extensions. Keep it in
        /// step if either of them changes.
        /// </summary>
        public const string DocumentExtensions = ".mbnd;.mbndp";
    }
}

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    /// <summary>
    /// The raw bytes of the three report pages plus the error message, as held in the cache.
    /// </summary>
    public class X13ReportCacheData
    {
        // must describe setters explicitly as deserializer requires them
        public byte[]? Main { get; set; }
        public byte[]? Log { get; set; }
        public byte[]? Error { get; set; }
        public string? ErrorMessage { get; set; }
    }
}

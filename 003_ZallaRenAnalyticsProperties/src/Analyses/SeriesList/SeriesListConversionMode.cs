namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Selects whether frequency unification and forecasting run across all series together or
    /// separately for each series.
    /// </summary>
    public enum SeriesListConversionMode
    {
        /// <summary>
        /// frequency unification is time based and forecast is all series based
        /// </summary>
        AllSeries,
        /// <summary>
        /// both frequency unification and forecast are series based
        /// </summary>
        PerSeries
    }
}

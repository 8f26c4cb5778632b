namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Method that should be used to make missing values available in the granular interval that are inside the display interval. Missing values outside the    display interval are not available.
    /// Can be also used to afford conversion between different data types.
    /// </summary>
    public enum MissingValueMethod
    {
        /// <summary>
        /// None leaves gaps as they are; Auto picks a method from the series type.
        /// </summary>
        None,
      
        Auto,

        /// <summary>
        /// Use the latest observation.
        /// </summary>
        PreviousValue,

        /// <summary>
        /// Use zero values.
        /// </summary>
        ZeroValue,

        /// <summary>
        /// Fills a gap on a straight line between the observations either side of it.
        /// </summary>
        LinearInterpolation,

        /// <summary>
        /// Use the next observation
        /// </summary>
        NextValue
    }
}

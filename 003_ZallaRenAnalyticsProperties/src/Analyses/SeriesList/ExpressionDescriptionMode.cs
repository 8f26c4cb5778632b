namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// The order decides the stored value, so new members go at the end.
    /// </summary>
    public enum ExpressionDescriptionMode
    {
        /// <summary>
        /// Use expression description as set in the Channels data expression options. If no expression description is set use the entity description of the channel.
        /// </summary>
        Auto,

        /// <summary>
        /// Use expression description as set in the Channels data expression options.
        /// </summary>
        Expression,

        /// <summary>
        /// Use a custom expression description that has been entered manually.
        /// </summary>
        Custom,

        /// <summary>
        /// Use the series entity description.
        /// </summary>
        Entity

    }

}

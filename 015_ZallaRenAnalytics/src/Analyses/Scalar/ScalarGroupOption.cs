namespace ZallaRen.Analytics.Analyses.Scalar
{
	/// <summary>
	/// Denote scalar groupging method enumeration values.
	/// </summary>
	public enum ScalarGroupOption
    {
        /// <summary>
        /// 1. All series
        /// </summary>
        OneSeries,

        /// <summary>
        /// 2. Slice the series with fix value
        /// </summary>
        NewGroupAfterEvery,

        /// <summary>
        /// 3. Partition all series
        /// </summary>
        Partition,

        /// <summary>
        /// 4. One scalar per input
        /// </summary>
        OneSeriesPerInput
    }
}

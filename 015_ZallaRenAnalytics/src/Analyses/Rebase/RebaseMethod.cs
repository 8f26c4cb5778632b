namespace ZallaRen.Analytics.Analyses.Rebase
{
	/// <summary>
	/// Provide rebase method enumeration values.
	/// </summary>
	public enum RebaseMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Absolute
        /// </summary>
        Absolute,

        /// <summary>
        /// Relative
        /// </summary>
        Relative
    }
}

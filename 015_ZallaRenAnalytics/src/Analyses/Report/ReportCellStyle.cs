namespace ZallaRen.Analytics.Analyses.Report
{
	/// <summary>
	/// Provide report cell style enumeration values.
	/// </summary>
	public enum ReportCellStyle
    {
        /// <summary>
        /// Normal
        /// </summary>
        Normal,

        /// <summary>
        /// Heading 1
        /// </summary>
        Heading1,

        /// <summary>
        /// Heading 2
        /// </summary>
        Heading2,

        /// <summary>
        /// Error
        /// </summary>
        Error,

        /// <summary>
        /// Mono
        /// </summary>
        Mono
    }
}

namespace ZallaRen.Analytics.Analyses.PrincipalComponent
{
	/// <summary>
	/// Provide provide principal component component direction enumeration values.
	/// </summary>
	public enum ComponentDirection
    {
        /// <summary>
        /// Greatest eigenvalue
        /// </summary>
        Greatest,

        /// <summary>
        /// Smallest eigenvalue
        /// </summary>
        Smallest,

        /// <summary>
        /// All eigenvalues
        /// </summary>
        All
    }

	/// <summary>
	/// Provide include state enumeration values.
	/// </summary>
	public enum IncludeState
    {
        /// <summary>
        /// Default mode
        /// </summary>
        Default,

        /// <summary>
        /// Include series
        /// </summary>
        Include,

        /// <summary>
        /// Exclude series
        /// </summary>
        Exclude
    }

	/// <summary>
	/// Provide principal component model type enumeration values.
	/// </summary>
	public enum PrincipalComponentModelType
    {
        /// <summary>
        /// Default mode
        /// </summary>
        Default,

        /// <summary>
        /// Simple mode
        /// </summary>
        Simple
    }
}

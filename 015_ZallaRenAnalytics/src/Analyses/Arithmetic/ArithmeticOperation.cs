namespace ZallaRen.Analytics.Analyses.Arithmetic
{
	/// <summary>
	/// Provide arithmetic operation enumeration values.
	/// </summary>
	public enum ArithmeticOperation
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Add
        /// </summary>
        Add,

        /// <summary>
        /// Subtract
        /// </summary>
        Subtract,

        /// <summary>
        /// Multiply
        /// </summary>
        Multiply,

        /// <summary>
        /// Divide
        /// </summary>
        Divide
    }
}

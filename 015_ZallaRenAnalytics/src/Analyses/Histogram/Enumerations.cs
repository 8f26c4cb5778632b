namespace ZallaRen.Analytics.Analyses.Histogram
{
	/// <summary>
	/// Provide histogram method enumeration values.
	/// </summary>
	public enum HistogramCalculationMethod
    {
        /// <summary>
        /// Density
        /// </summary>
        Density,

        /// <summary>
        /// Cumulative
        /// </summary>
        Cumulative
    }
    
	/// <summary>
	/// Provide histogram channel calculation method enumeration values.
	/// </summary>
	public enum HistogramChannelCalculationMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Uniform
        /// </summary>
        Uniform,

        /// <summary>
        /// Uniform kernel
        /// </summary>
        UniformKernel,

        /// <summary>
        /// Normal kernel
        /// </summary>
        NormalKernel,

        /// <summary>
        /// Empirical
        /// </summary>
        Empirical        
    }
    
	/// <summary>
	/// Provide histogram normal distribution type enumeration values.
	/// </summary>
	public enum HistogramNormalDistributionType
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Automatic
        /// </summary>
        Automatic,

        /// <summary>
        /// Manual
        /// </summary>
        Manual     
    }
    
	/// <summary>
	/// Provide histogram output unit enumeration values.
	/// </summary>
	public enum HistogramOutputUnit
    {
        /// <summary>
        /// Relative
        /// </summary>
        Relative,

        /// <summary>
        /// Count
        /// </summary>
        Count      
    }
}

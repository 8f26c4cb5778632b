namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	/// <summary>
	/// Specifies a value condition types
	/// </summary>
	public enum ValueCondition
	{
		/// <summary>
		/// Value is between lower and upper limit for a value given as: 'Filled area'
		/// </summary>
		Between,
		/// <summary>
		/// Value is not between lower and upper limit for a value given as: 'Not Filled area'
		/// </summary>
		NotBetween,
		/// <summary>
		/// Value is Equal for a value given as: 'Filled value'
		/// </summary>
		Equal,
		/// <summary>
		/// Value is Not Equal for a value given as: 'Not Filled value'
		/// </summary>
		NotEqual,
		/// <summary>
		/// Value is Less for a value given as: 'Left trapeze'
		/// </summary>
		Less,
		/// <summary>
		/// Value is Less or Equal for a value given as: 'Left filled trapeze edge'
		/// </summary>
		LessEqual,
		/// <summary>
		/// Value is Greater for a value given as: 'Right trapeze'
		/// </summary>
		Greater,
		/// <summary>
		/// Value is Greater or Equal for a value given as: 'Right filled trapeze edge'
		/// </summary>
		GreaterEqual,
		/// <summary>
		/// Value used in current operation is missing
		/// </summary>
		IsMissing,
		/// <summary>
		/// Value used in current operation is forecast
		/// </summary>
		IsForecast,
		/// <summary>
		/// Value used in current operation occurs at a duplicate date within the selected period
		/// </summary>
		HasDuplicate
	}
}

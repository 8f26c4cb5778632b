namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// Properties of a chart view
	/// </summary>
	public interface IChartViewProperties
	{
		/// <summary>
		/// The activated variable ids
		/// </summary>
		NestedItems<Variables.ActivatableVariable> ActivatedVariableIds { get; }

		/// <summary>
		/// Update channels from result
		/// </summary>
		/// <param name="calculationResult">Calculation result</param>
		void UpdateChannelsFromResult(ReadOnlyCalculationResult calculationResult);
	}
}

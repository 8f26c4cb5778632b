namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Defines possible states of axis value labels
	/// </summary>
	public enum AxisValueLabelState
	{
		/// <summary>
		/// Axis alue label is using the document or chart default state
		/// </summary>
		Default,

		/// <summary>
		/// Axis value label is shown
		/// </summary>
		Show,

		/// <summary>
		/// Axis value label is hidden
		/// </summary>
		Hide
	}
}

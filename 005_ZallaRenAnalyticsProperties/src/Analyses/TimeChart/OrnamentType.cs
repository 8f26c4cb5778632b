namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Defines available ornament types
	/// </summary>
	public enum OrnamentType
	{
		/// <summary>
		/// Text box ornament
		/// </summary>
		TextBox,

		/// <summary>
		/// Line ornament
		/// </summary>
		Line,

		/// <summary>
		/// Legend label ornament
		/// </summary>
		LegendLabel,

		/// <summary>
		/// Value label ornament
		/// </summary>
		ValueLabel,

		/// <summary>
		/// Observation label ornament
		/// </summary>
		ObservationLabel,

		/// <summary>
		/// Legend ornament
		/// </summary>
		Legend,

		/// <summary>
		/// Range observation label ornament
		/// </summary>
		RangeObservationLabel,

		/// <summary>
		/// Arrow ornament
		/// </summary>
		Arrow,

		/// <summary>
		/// StyleSheetToolTip ornament
		/// </summary>
		StyleSheetToolTip,

		/// <summary>
		/// Bezier line ornament
		/// </summary>
		BezierLine,

		/// <summary>
		/// Bezier line arrow ornament
		/// </summary>
		BezierLineArrow,

		/// <summary>
		/// Copyright image
		/// </summary>
		CopyrightImage,

		/// <summary>
		/// Circle
		/// </summary>
		Circle
	}
}

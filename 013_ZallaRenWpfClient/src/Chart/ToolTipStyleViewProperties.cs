namespace ZallaRen.WpfClient.Chart
{
	using ZallaRen.WpfClient.Analyses.TimeChart;

	/// <summary>
	/// Controls how to format tooltips for a chart view.
	/// </summary>
	/// <seealso cref="ZallaRen.WpfClient.Analyses.TimeChart.ToolTipStyleProperties" />
	public class ToolTipStyleViewProperties : ToolTipStyleProperties
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ToolTipStyleViewProperties"/> class.
		/// </summary>
		public ToolTipStyleViewProperties()
			: base(new ToolTipPointInTimeTextViewProperties(),
			       new ToolTipDescriptionTextViewProperties(),
			       new ToolTipValueTextViewProperties())
		{
		}

		#endregion Constructors
	}
}

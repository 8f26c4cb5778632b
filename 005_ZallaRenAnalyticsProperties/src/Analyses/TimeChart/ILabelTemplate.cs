namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Interface for templates exposing label information
	/// </summary>
	public interface ILabelTemplate : IFontTemplate
	{
		/// <summary>
		/// Gets the border color
		/// </summary>
		System.Windows.Media.Color BorderColor { get; }

		/// <summary>
		/// Gets the border width
		/// </summary>
		double BorderWidth { get; }

		/// <summary>
		/// Gets if border has rounded corners
		/// </summary>
		bool BorderRounding { get; }

		/// <summary>
		/// Gets the background color
		/// </summary>
		GradientColor Background { get; }

		/// <summary>
		/// Gets the margin
		/// </summary>
		double Margin { get; }
	}
}

namespace ZallaRen.WpfClient.Modules.ChartWidth
{
	/// <summary>
	/// The chart width that was chosen last, kept between sessions.
	/// </summary>
	public interface IChartWidthState
	{
		string LastSelectedWidth { get; set; }
	}
}

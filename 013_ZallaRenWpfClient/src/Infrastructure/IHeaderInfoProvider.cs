namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// A view model whose tab or list entry shows the header it gives.
	/// </summary>
	public interface IHeaderInfoProvider<out T>
	{
		T HeaderInfo { get; }
	}

	/// <summary>
	/// The header of an activity: its title, the tool tip and the key of its icon brush.
	/// </summary>
	public sealed class ExtendedHeader
	{
		public string? Title { get; set; }

		public string? ToolTip { get; set; }

		public string? IconicBrushId { get; set; }
	}
}

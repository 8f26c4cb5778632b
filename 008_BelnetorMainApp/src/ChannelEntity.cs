namespace Belnetor.MainApp
{
	/// <summary>
	/// A series of a document by its primary name, with the channel that holds it when there is
	/// one.
	/// </summary>
	public sealed record ChannelEntity(string? AnalysisChannelId, string PrimaryName);
}

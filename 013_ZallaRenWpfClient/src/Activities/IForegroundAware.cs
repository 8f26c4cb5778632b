namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// An activity that is told when it comes to the foreground (its view becomes the active
	/// view of the activity region) and when it leaves it.
	/// </summary>
	public interface IForegroundAware
	{
		bool IsInForeground { get; set; }
	}
}

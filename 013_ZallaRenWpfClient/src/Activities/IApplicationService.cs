namespace ZallaRen.WpfClient.Activities
{
	/// <summary>
	/// The application as a service of the container: the main application's activity manager
	/// serves it beside the activity register, the recent files and the document manager.
	/// </summary>
	public interface IApplicationService
	{
	}
}

namespace ZallaRen.WpfClient.Modules.ProfileManagement
{
	/// <summary>
	/// The profile management dialog window.
	/// </summary>
	public interface IProfileManagementView : IWindowView
	{
		ProfileManagementViewModel Model { get; set; }
	}
}

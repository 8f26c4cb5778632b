namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// Shows the dialog that edits the account profiles (user, server) the client can switch
	/// between.
	/// </summary>
	public interface IProfileManagementController
	{
		void ShowDialog();
	}
}

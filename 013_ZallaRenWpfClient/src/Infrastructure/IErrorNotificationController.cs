namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// Shows the errors that were reported and not yet dismissed.
	/// </summary>
	public interface IErrorNotificationController
	{
		void ShowDialog();
	}
}

namespace ZallaRen.WpfClient.Modules.DiscontinuedEntities
{
	/// <summary>
	/// Displays dialog for discontinued series management.
	/// </summary>
	public interface IDiscontinuedEntityInformationController
	{
		/// <summary>
		/// Shows dialog for discontinued series management.
		/// </summary>
		/// <param name="target">Target document.</param>
		/// <param name="settings">Settings for the dialog.</param>
		void ShowDialog(IDiscontinuedSeriesReplacer target, DiscontinuedDialogSettings settings);
	}
}

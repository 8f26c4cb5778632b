namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// Mode for variable dialog usage.
	/// </summary>
	public enum VariableDialogMode
	{
		/// <summary>
		/// Create new variable mode.
		/// </summary>
		Create,

		/// <summary>
		/// Edit existing variable mode.
		/// </summary>
		Edit
	}
}

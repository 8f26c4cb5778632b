namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// Edits the document variables of one activity; each activity module registers it with its own
	/// variable namespace.
	/// </summary>
	public class EditVariablesViewModel
	{
		private readonly VariableNamespace m_variableNamespace;

		public EditVariablesViewModel(VariableNamespace variableNamespace)
		{
			m_variableNamespace = variableNamespace;
		}
	}
}

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// The namespace ("Analytics", "StyleSheet") that an activity's document variables are edited under.
	/// </summary>
	public sealed record VariableNamespace(string Name);
}

namespace ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels
{
	/// <summary>
	/// The list the user picked for a list variable: its primary name and its name.
	/// </summary>
	public sealed record PickedList(string PrimaryName, string Name);
}

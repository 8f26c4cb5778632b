using Microsoft.SDK.Samples.VistaBridge.Library;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// A filter of the open and save dialogs: a display name and its extensions, given as a list
	/// separated by commas or semicolons, with or without "*." before each.
	/// </summary>
	public sealed class DialogFilter : CommonFileDialogFilter
	{
		public DialogFilter(string displayName, string extensionList)
			: base(displayName, extensionList)
		{
		}
	}
}

/*
 * Save dialog settings that add a choice of prompting before overwriting a file.
 */
namespace ZallaRen.WpfClient.Utilities
{
	public interface ISaveDialogFacade : IFileDialogFacade
	{
		bool OverwritePrompt { get; set; }
	}
}

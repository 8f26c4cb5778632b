/*
 * Open dialog settings that add multiselect, name validation and folder-only picking, with the
 * chosen names as a read-only list.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Utilities
{
	public interface IOpenDialogFacade : IFileDialogFacade
	{
		IReadOnlyList<string> FileNames { get; }

		bool Multiselect { get; set; }

		bool ValidateNames { get; set; }

		bool FoldersOnly { get; set; }
	}
}

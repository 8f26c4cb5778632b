/*
 * Common file dialog settings: extension, title, directories, file name and filters; ShowDialog
 * reports its outcome as a bool.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Utilities
{
	public interface IFileDialogFacade
	{
		bool AddExtension { get; set; }

		string DefaultExtension { get; set; }

		string Title { get; set; }

		string InitialDirectory { get; set; }

		string DefaultDirectory { get; set; }

		string FileName { get; set; }

		IList<DialogFilter> Filter { get; }

		bool ShowDialog();
	}
}

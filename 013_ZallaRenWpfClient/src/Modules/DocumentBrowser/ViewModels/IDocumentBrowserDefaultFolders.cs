/*
 * Maps an integer index to a default folder location, given as an Mri.
 */
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels {
	public interface IDocumentBrowserDefaultFolders {
		Mri GetDefaultForIndex(int index);
	}
}

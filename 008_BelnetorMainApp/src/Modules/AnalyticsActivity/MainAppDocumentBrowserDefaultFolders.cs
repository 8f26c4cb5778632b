/*
 * Returns a fixed default folder for each browser index: 0 and 1 give store URIs, 2 gives
 * MruRootViewModel.StaticPath, and any other index gives null.
 */
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public class MainAppDocumentBrowserDefaultFolders : IDocumentBrowserDefaultFolders
{
	public Mri? GetDefaultForIndex(int index)
	{
		return index switch
		{
			0 => new Mri("quanovel://quanovelfilestore/quanovel/filestore/"),
			1 => new Mri("quanovel://remoteprivatefilestore/private/filestore/"),
			2 => MruRootViewModel.StaticPath,
			_ => null,
		};
	}
}

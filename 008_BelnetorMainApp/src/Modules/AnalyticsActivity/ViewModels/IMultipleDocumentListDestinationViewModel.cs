using ZallaRen.WpfClient.Modules.FileStore.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// Where several documents are written: the folder chosen for them.
/// </summary>
public interface IMultipleDocumentListDestinationViewModel
{
	DirectoryViewModel SelectedDirectory { get; }
}

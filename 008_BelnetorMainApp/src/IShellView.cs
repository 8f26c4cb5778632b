using ZallaRen.WpfClient;

namespace Belnetor.MainApp
{
	/// <summary>
	/// The main window of the application, as the shell view model sees it.
	/// </summary>
	public interface IShellView : IWindowView, IView<ShellViewModel>
	{
	}
}

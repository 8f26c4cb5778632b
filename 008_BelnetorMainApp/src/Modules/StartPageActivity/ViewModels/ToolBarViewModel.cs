/*
 * Tool bar view model with no state of its own; constructing it binds it to its view.
 */
#nullable enable

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
	public sealed class ToolBarViewModel
		: ViewModel<IView<ToolBarViewModel>>
	{
		public ToolBarViewModel(IView<ToolBarViewModel> view)
			: base(view)
		{
			view.Model = this;
		}
	}
}

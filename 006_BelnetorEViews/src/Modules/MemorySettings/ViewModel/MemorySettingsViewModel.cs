/*
 * View model for the memory settings dialog: it holds the view, exposes a close command and binds
 * itself to the view.
 */
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Belnetor.EViews.Modules.MemorySettings.View;

namespace Belnetor.EViews.Modules.MemorySettings.ViewModel
{
	public sealed class MemorySettingsViewModel : ViewModelBase
	{
		public MemorySettingsViewModel(IMemorySettingsView view)
		{
            View = view;

            // A null command parameter closes the view with false.
            CloseCommand = new DelegateCommand<bool?>(a => View.Close(a ?? false));
			// The view is bound once the close command exists.
			view.Model = this;
		}

        public DelegateCommand<bool?> CloseCommand { get; }

        public IMemorySettingsView View { get; }
    }
}

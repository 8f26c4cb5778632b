using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Belnetor.EViews.Modules.MemorySettings.View;

namespace Belnetor.EViews.Modules.MemorySettings.ViewModel
{
	public sealed class MemorySettingsViewModel : ViewModelBase
	{
		public MemorySettingsViewModel(IMemorySettingsView view)
		{
			// The view is bound before the close command exists, so the command must not be used
			// before construction completes.
			view.Model = this;
            View = view;

            // A null parameter closes with false.
            CloseCommand = new DelegateCommand<bool?>(a => View.Close(a ?? false));
		}

        public DelegateCommand<bool?> CloseCommand { get; }

        public IMemorySettingsView View { get; }
    }
}

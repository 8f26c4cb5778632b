/*
 * A view bound to MemorySettingsViewModel that can be closed with a dialog result.
 */
using Belnetor.EViews.Modules.MemorySettings.ViewModel;
using ZallaRen.WpfClient;

namespace Belnetor.EViews.Modules.MemorySettings.View
{
    public interface IMemorySettingsView : IView<MemorySettingsViewModel>
    {
        void Close(bool dialogResult);
    }
}

using Belnetor.Excel.Modules.Overview.ViewModel;
using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.Overview.View
{
    /// <summary>
    /// The overview dialog.
    /// </summary>
    public interface IOverviewView : IDialogView<OverviewViewModel>
    {
    }
}

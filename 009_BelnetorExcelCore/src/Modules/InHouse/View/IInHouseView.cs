using Belnetor.Excel.Core.Modules.InHouse.ViewModel;
using ZallaRen.WpfClient;

namespace Belnetor.Excel.Core.Modules.InHouse.View
{
    /// <summary>
    /// The in-house template dialog.
    /// </summary>
    public interface IInHouseView : IDialogView<InHouseSeriesViewModel>
    {
    }
}

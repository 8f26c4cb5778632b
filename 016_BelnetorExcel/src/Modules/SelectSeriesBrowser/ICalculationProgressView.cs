using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// The dialog that shows the progress of the data set calculations.
    /// </summary>
    public interface ICalculationProgressView : IDialogView<CalculationProgressViewModel>
    {
        void CloseDialog(bool? dialogResult);
    }
}

using ZallaRen.WpfClient;

namespace Belnetor.Excel.Modules.ReportBrowser
{
    /// <summary>
    /// The report browser dialog.
    /// </summary>
    public interface IReportBrowserDialogView : IDialogView<ReportBrowserViewModel>
    {
    }
}

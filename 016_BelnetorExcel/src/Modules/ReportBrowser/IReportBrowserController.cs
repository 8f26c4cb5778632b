using Belnetor.Excel.Core.Facades;

namespace Belnetor.Excel.Modules.ReportBrowser
{
    /// <summary>
    /// Shows the report browser for a new report data set, or for the one in the given object.
    /// </summary>
    public interface IReportBrowserController
    {
        void ShowDialog(IOleObjectFacade oleObject, IExcelWindowFacade excelWindow);
    }
}

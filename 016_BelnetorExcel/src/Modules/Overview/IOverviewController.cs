using Belnetor.Excel.Core.Facades;

namespace Belnetor.Excel.Modules.Overview
{
    /// <summary>
    /// Shows the overview dialog for a new overview data set, or for the one in the given object.
    /// </summary>
    public interface IOverviewController
    {
        void ShowOverview(IOleObjectFacade oleObject, IExcelWindowFacade excelWindow);
    }
}

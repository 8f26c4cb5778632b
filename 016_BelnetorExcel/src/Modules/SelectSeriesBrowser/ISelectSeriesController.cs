using Belnetor.Excel.Core.Facades;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>
    /// Shows the select series dialog for a data set: a new one when no OLE object is given, else
    /// the data set that the object embeds.
    /// </summary>
    public interface ISelectSeriesController
    {
        void ShowDialog(OLEObject oleObject, IExcelWindowFacade window);
    }
}

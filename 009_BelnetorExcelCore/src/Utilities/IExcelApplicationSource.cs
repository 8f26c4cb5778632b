/*
 * Supplies the running Excel application object to the facades.
 */
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.Utilities
{
    public interface IExcelApplicationSource
    {
        _Application ExcelApplication { get; }
    }
}

using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.Utilities
{
    /// <summary>
    /// The size of a worksheet in the running Excel, which depends on its version and file format.
    /// </summary>
    public static class ExcelApplicationExtensions
    {
        public static int GetMaximumNumberOfColumns(this _Application application) => application.Columns.Count;

        public static int GetMaximumNumberOfRows(this _Application application) => application.Rows.Count;
    }
}

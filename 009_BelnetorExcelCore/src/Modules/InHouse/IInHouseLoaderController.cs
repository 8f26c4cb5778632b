using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    /// <summary>
    /// Uploading reads templates from the sheets; the selection variant only looks between header
    /// columns.
    /// </summary>
    public interface IInHouseLoaderController
    {
        /// <summary>
        /// Uploads all excel data in all sheets to Quanovel.
        /// </summary>
        void LoadAllExcelData();

        /// <summary>
        /// Uploads all data between header collumns, supports multiple header collumns within same rage.
        /// </summary>
        void LoadSelectedExcelData(Range selectedRange);
    }
}

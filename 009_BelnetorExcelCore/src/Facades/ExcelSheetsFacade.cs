/*
 * Wraps an Excel Sheets collection and looks up a worksheet by name, returning it as an
 * ExcelWorksheetFacade.
 */
using Microsoft.Office.Interop.Excel;

using System;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class ExcelSheetsFacade : IExcelSheetsFacade
    {
        private const int XL_E_NOTFOUND = -2146827284; // 0x800A03EC

        private readonly Sheets m_sheets;

        public ExcelSheetsFacade(Sheets sheets)
        {
            m_sheets = sheets;
        }

        IExcelWorksheetFacade IExcelSheetsFacade.GetItem(string sheetName)
        {
            try
            {
                // The item is cast to a worksheet, and a missing name raises the COM error held in
                // XL_E_NOTFOUND, which is rethrown below as IndexOutOfRangeException carrying the
                // name.
                return new ExcelWorksheetFacade((_Worksheet)m_sheets[sheetName]);
            }
            catch (System.Runtime.InteropServices.COMException e) when (e.ErrorCode == XL_E_NOTFOUND)
            {
                throw new IndexOutOfRangeException("Could not find worksheet with name " + sheetName, e);
            }
        }
    }
}

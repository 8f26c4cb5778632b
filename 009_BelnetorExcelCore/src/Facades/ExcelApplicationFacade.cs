/*
 * Wraps an Excel application object behind IExcelApplicationFacade, taken either from an injected
 * IExcelApplicationSource or passed in directly. Members forward to the COM application, and
 * worksheet and range lookups come back as new facade objects. GetWorkbookRange resolves a text
 * address on the application itself or, when the address names a sheet, through ExcelSheetsFacade
 * and ExcelWorksheetFacade, turning Excel's not-found COM error into IndexOutOfRangeException.
 */
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;

using Microsoft.Office.Interop.Excel;

using System;
using System.Diagnostics.CodeAnalysis;

using Unity;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class ExcelApplicationFacade : IExcelApplicationFacade
    {
        private const int XL_E_NOTFOUND = -2146827284; // 0x800A03EC

        private readonly _Application m_application;

        /// <summary>
        /// Unity calls this constructor when resolving the facade, and the application is read from
        /// the source once and kept for the facade's lifetime.
        /// </summary>
        [InjectionConstructor]
        public ExcelApplicationFacade(IExcelApplicationSource source)
        {
            source.ThrowIfNull(nameof(source));
            m_application = source.ExcelApplication;
        }

        public ExcelApplicationFacade(_Application application)
        {
            m_application = application ?? throw new ArgumentNullException(nameof(application));
        }

        void IExcelApplicationFacade.AddWorkbookIfMissing()
        {
            // A workbook is added only when none is open, and an existing collection is left
            // unchanged.
            if (m_application.Workbooks.Count == 0)
            {
                m_application.Workbooks.Add();
            }
        }

        bool IExcelApplicationFacade.ScreenUpdating { get => m_application.ScreenUpdating; set => m_application.ScreenUpdating = value; }

        int IExcelApplicationFacade.GetMaximumNumberOfColumns() => m_application.GetMaximumNumberOfColumns();

        int IExcelApplicationFacade.GetMaximumNumberOfRows() => m_application.GetMaximumNumberOfRows();

        IExcelRangeFacade IExcelApplicationFacade.GetWorkbookRange(string address)
        {
            try
            {
                // An address such as "Data$A1" is split on '$' into sheet "Data" and range "A1";
                // with no '$', or with a leading '$', the address goes to Application.Range as it is.
                var facadeFront = address.Split(new[] { '$' }, 2);
                if (facadeFront.Length == 1 || facadeFront[0].Length == 0)
                {
                    return new ExcelRangeFacade(m_application.Range[address]);
                }

                IExcelSheetsFacade sheets = new ExcelSheetsFacade(m_application.Worksheets);
                // Only the first '$' separates the sheet, so "S$B$2" looks up "B$2" on sheet "S".
                return sheets.GetItem(facadeFront[0]).GetRange(facadeFront[1]);
            }
            catch (System.Runtime.InteropServices.COMException e) when (e.ErrorCode == XL_E_NOTFOUND)
            {
                // Only the COM error code held in XL_E_NOTFOUND is translated here, and other COM
                // errors propagate as they are.
                throw new IndexOutOfRangeException("Could not find range for address " + address, e);
            }
        }

        /// <summary>
        /// Each read builds a new sheets facade over the current Worksheets collection.
        /// </summary>
        IExcelSheetsFacade IExcelApplicationFacade.Worksheets => new ExcelSheetsFacade(m_application.Worksheets);
    }
}

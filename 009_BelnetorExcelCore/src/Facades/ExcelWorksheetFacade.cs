/*
 * Wraps one Excel worksheet, exposing its name, cells, names collection, OLE objects and range
 * lookups as facades. Range lookups go through the sheet's Range property by address, by a pair of
 * corner ranges, or by a defined name, and only the corner lookup converts Excel's not-found COM
 * error into IndexOutOfRangeException. Union merges any number of range facades into one through
 * the application's Union method.
 */
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class ExcelWorksheetFacade : IExcelWorksheetFacade
    {
        private readonly _Worksheet m_sheet;
        private static class Constants
        {
            public const int XL_E_NOTFOUND = -2146827284; // 0x800A03EC
            /// <summary>
            /// Type.Missing fills the unused optional arguments of Application.Union.
            /// </summary>
            public static readonly object Missing = System.Type.Missing;
        }

        public ExcelWorksheetFacade(_Worksheet sheet)
        {
            m_sheet = sheet;
        }

        /// <summary>
        /// Folds left: the first range is taken as is and each later one is joined to the running
        /// result, so three ranges take two Union calls. An empty sequence yields a facade over
        /// null whose HasRange is false.
        /// </summary>
        IExcelRangeFacade IExcelWorksheetFacade.Union(IEnumerable<IExcelRangeFacade> ranges)
        {
            var parent = m_sheet.Application;
            Range returnRange = null;

            foreach (var range in ranges)
            {
                if (returnRange == null)
                {
                    returnRange = (Range)range.ComObject;
                }
                else
                {
                    // Union takes two required ranges plus twenty-eight optional ones, all passed
                    // as Missing here.
                    returnRange = parent.Union(returnRange, (Range)range.ComObject,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing,
                        Constants.Missing, Constants.Missing, Constants.Missing, Constants.Missing);
                }
            }

            return new ExcelRangeFacade(returnRange);
        }

        string IExcelWorksheetFacade.Name { get => m_sheet.Name; set => m_sheet.Name = value; }

        IExcelRangeFacade IExcelWorksheetFacade.Cells => new ExcelRangeFacade(m_sheet.Cells);

        IExcelNamesFacade IExcelWorksheetFacade.Names => new ExcelNamesFacade(m_sheet.Names);

        IExcelRangeFacade IExcelWorksheetFacade.GetRange(IExcelRangeFacade rangeStart, IExcelRangeFacade rangeEnd)
        {
            try
            {
                // The corners' COM objects are passed to Range, which spans the rectangle between
                // them, so B2 and D5 give B2:D5.
                return new ExcelRangeFacade(m_sheet.Range[rangeStart.ComObject, rangeEnd.ComObject]);
            }
            catch (System.Runtime.InteropServices.COMException e) when (e.ErrorCode == Constants.XL_E_NOTFOUND)
            {
                throw new IndexOutOfRangeException("Could not find range for " + rangeStart + " to " + rangeEnd, e);
            }
        }

        IExcelRangeFacade IExcelWorksheetFacade.GetRange(string address)
        {
            return new ExcelRangeFacade(m_sheet.Range[address]);
        }

        object IExcelWorksheetFacade.OleObjects(string dataStoreName)
        {
            return m_sheet.OLEObjects(dataStoreName);
        }

        IExcelRangeFacade IExcelWorksheetFacade.GetRangeForName(INameFacade name)
        {
            // Only the name's text is used, so Excel resolves the range from that name on this
            // sheet rather than through RefersToRange.
            return new ExcelRangeFacade(m_sheet.Range[name.Name]);
        }
    }
}

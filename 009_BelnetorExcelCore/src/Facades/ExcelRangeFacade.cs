/*
 * Wraps an Excel Range so callers can read and write values, formats and hyperlinks and reach
 * cells, columns and the entire column through further facades. Each navigating member returns a
 * new ExcelRangeFacade over the Range that Excel hands back, while values and number formats pass
 * straight through to the COM object. The indexer turns Excel's not-found COM error into an
 * IndexOutOfRangeException naming the requested row and column.
 */
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

using System;
using System.Runtime.InteropServices;

namespace Belnetor.Excel.Core.Facades
{
    public sealed class ExcelRangeFacade : IExcelRangeFacade
    {
        private static class Constants
        {
            public const int XL_E_NOTFOUND = -2146827284; // 0x800A03EC
        }

        private readonly Range m_range;

        public ExcelRangeFacade(Range range)
        {
            m_range = range;
        }

        /// <summary>Does Excel have a range object or is Excel closed?</summary>
        /// <returns>true, if a range exists</returns>
        bool IExcelRangeFacade.HasRange => m_range != null;

        /// <param name="rowIndex">Position of the row.</param>
        /// <param name="columnIndex">Position of the column.</param>
        /// <returns>Value of the indicated cell.</returns>
        IExcelRangeFacade IExcelRangeFacade.this[int rowIndex, int columnIndex]
        {
            get
            {
                try
                {
                    // Indexes are relative to this range, so on a range starting at C3, [1, 1] is
                    // C3 itself.
                    return new ExcelRangeFacade((Range)m_range[rowIndex, columnIndex]);
                }
                catch (System.Runtime.InteropServices.COMException e) when (e.ErrorCode == Constants.XL_E_NOTFOUND)
                {
                    throw new IndexOutOfRangeException("Could not find cell for R" + rowIndex + "C" + columnIndex, e);
                }
            }

            // The value is stored as the underlying Range of the facade, not the facade object itself.
            set => m_range[rowIndex, columnIndex] = value?.ComObject;
        }

        object IExcelRangeFacade.ComObject => m_range;

        /// <summary>
        /// The address is requested in A1 reference style with the other optional arguments left at
        /// Excel's defaults, giving for example "$B$2" for a single cell.
        /// </summary>
        string IExcelRangeFacade.Address => m_range.Address[System.Type.Missing, System.Type.Missing, XlReferenceStyle.xlA1, System.Type.Missing, System.Type.Missing];

        int IExcelRangeFacade.Row => m_range.Row;

        int IExcelRangeFacade.Column => m_range.Column;

        object IExcelRangeFacade.Value
        {
            get => m_range.Value;

            set => m_range.Value = value;
        }

        object IExcelRangeFacade.Value2
        {
            get => m_range.Value2;

            set => m_range.Value2 = value;
        }

        void IExcelRangeFacade.AutoFit()
        {
            m_range.AutoFit();
        }

        IExcelRangeFacade IExcelRangeFacade.Columns => new ExcelRangeFacade(m_range.Columns);

        IExcelRangeFacade IExcelRangeFacade.EntireColumn => new ExcelRangeFacade(m_range.EntireColumn);

        object IExcelRangeFacade.NumberFormat
        {
            get => m_range.NumberFormat;

            set => m_range.NumberFormat = value;
        }

        void IExcelRangeFacade.SetValue<T>(XlRangeValueDataType dataType, T value)
        {
            // dataType is passed as the Value property's parameter and selects the form in which
            // Excel takes the value.
            m_range.Value[dataType] = value;
        }

        void IExcelRangeFacade.SetValueRange(XlRangeValueDataType dataType, System.Array valueArray)
        {
            // The whole array is written through a single assignment to the range instead of cell
            // by cell.
            m_range.Value[dataType] = valueArray;
        }

        void IExcelRangeFacade.ClearContents()
        {
            // Hyperlinks are deleted before the contents are cleared, so links added by
            // SetValueAsLink go along with the values.
            m_range.Hyperlinks.Delete();
            m_range.ClearContents();
        }

        void IExcelRangeFacade.Unmerge()
        {
            m_range.UnMerge();
        }

        void IExcelRangeFacade.SetValueAsLink(string content, string tooltip, string href)
        {
            // The range serves both as the anchor and as the cells that show content as link text,
            // with tooltip as the screen tip.
            m_range.Hyperlinks.Add(m_range, href, System.Type.Missing, tooltip, content);
        }

        public override string ToString()
        {
            // For a block of 2 rows by 3 columns starting at B4 this gives
            // ExcelRange:{c:2,r:4,cc:3, rc:2}.
            return "ExcelRange:{c:" + m_range.Column + ",r:" + m_range.Row + ",cc:" + m_range.Columns.Count + ", rc:" + m_range.Rows.Count + "}";
        }
    }
}

/*
 * Wraps Excel interop objects in interfaces for the application, worksheets, ranges, names,
 * windows and embedded OLE objects. Ranges and sheets return further facades, so chains such as
 * Cells, then the indexer, then Value stay inside these interfaces. ComObject exposes the
 * underlying COM object where raw access is needed.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Core.Facades
{
    public interface IExcelApplicationFacade
    {
        void AddWorkbookIfMissing();

        bool ScreenUpdating { get; set; }

        int GetMaximumNumberOfColumns();

        int GetMaximumNumberOfRows();

        IExcelSheetsFacade Worksheets { get; }

        IExcelRangeFacade GetWorkbookRange(string address);
    }

    public interface IExcelNamesFacade
    {
        void Add(string name, IExcelRangeFacade rangeFacade);

        INameFacade Item(string identifier);
    }

    public interface IExcelRangeFacade
    {
        int Row { get; }

        int Column { get; }

        /// <summary>
        /// Gets a facade for the cell at a row and column; the setter also takes a facade.
        /// </summary>
        IExcelRangeFacade this[int rowIndex, int columnIndex] { get; set; }

        object ComObject { get; }

        bool HasRange { get; }

        string Address { get; }

        object Value { get; set; }

        object Value2 { get; set; }

        void AutoFit();

        IExcelRangeFacade Columns { get; }

        IExcelRangeFacade EntireColumn { get; }

        object NumberFormat { get; set; }

        void ClearContents();

        void Unmerge();

        void SetValue<T>(XlRangeValueDataType dataType, T value);

        void SetValueRange(XlRangeValueDataType dataType, Array valueArray);

        void SetValueAsLink(string content, string tooltip, string href);
    }

    public interface IExcelSheetsFacade
    {
        IExcelWorksheetFacade GetItem(string sheetName);
    }

    /// <summary>
    /// Disposable, so callers release the window wrapper after use; unlike the other facades, it
    /// exposes raw interop types.
    /// </summary>
    public interface IExcelWindowFacade : IDisposable
    {
        _Worksheet ActiveSheet { get; }

        Range ActiveCell { get; }

        _Application ExcelApplication { get; }
    }

    public interface IExcelWorksheetFacade
    {
        string Name { get; set; }

        IExcelRangeFacade Cells { get; }

        IExcelNamesFacade Names { get; }

        IExcelRangeFacade Union(IEnumerable<IExcelRangeFacade> ranges);

        IExcelRangeFacade GetRange(IExcelRangeFacade rangeStart, IExcelRangeFacade rangeEnd);

        IExcelRangeFacade GetRange(string address);

        object OleObjects(string dataStoreName);

        IExcelRangeFacade GetRangeForName(INameFacade name);
    }

    public interface INameFacade
    {
        IExcelRangeFacade RefersToRange { get; }

        string Name { get; }

        void Delete();
    }

    /// <summary>
    /// Ties an embedded data store to its worksheet and start cell. MatrixOutputFormatter writes
    /// through the Cells of Parent and names its output block with RangeName.
    /// </summary>
    public interface IOleObjectFacade
    {
        IExcelWorksheetFacade Parent { get; }

        string Name { get; }

        int StartColumn { get; }

        int StartRow { get; }

        IEmbeddedDataStore DataStore { get; }

        IExcelApplicationFacade Application { get; }

        string RangeName { get; }
    }
}

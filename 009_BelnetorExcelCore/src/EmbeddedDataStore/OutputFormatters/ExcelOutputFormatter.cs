/*
 * Shared base for formatters that write calculation results into a worksheet next to an embedded
 * data object. Setting OleObject also reads the running Excel's sheet size limits, which
 * AssertRequestedRangeIsSupportedByExcel checks against. ClearNamedRange must run before writing:
 * it works out whether the object is new, moved or copied, clears the old named range where needed
 * and stores the data as XML in the object. It also records the cleared range in m_oldRange and
 * sets ApplyFormatting. SetNumberFormatOnRange, SetDateFormatOnRange and HasHeaderColumnMoved then
 * read that state to decide which cells to reformat.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public abstract class ExcelOutputFormatter : IOutputFormatter
    {
        /// <summary>
        /// OleObject is assigned through its property setter, so the row and column limits are read
        /// during construction.
        /// </summary>
        protected ExcelOutputFormatter(ILogger logger, IOleObjectFacade oleObject, IUsageCounter usageCounter, ICultureChanger cultureChanger, IForeground foreground)
        {
            OleObject = oleObject;
            Logger = logger;
            m_usageCounter = usageCounter;
            m_cultureChanger = cultureChanger;
            Foreground = foreground;
        }

        protected ILogger Logger { get; }

        protected ITitleGenerator TitleGenerator { get; set; }

        protected IOleObjectFacade OleObject
        {
            get => m_oleObject;
            set
            {
                m_oleObject = value;
                CollectVersionSpecificInformation(value);
            }
        }

        public bool ApplyFormatting { get; set; }

        public IForeground Foreground { get; }

        /// <summary>
        /// Each concrete formatter implements this to write the data for one output; the protected
        /// helpers below are called from it.
        /// </summary>
        public abstract Task Format(TitleGeneratorResult titleGeneratorResult, object data, TitleMode titleMode, IExcelWindowFacade window);

        private int m_maxColumnIndex;
        private int m_maxRowIndex;
        /// <summary>
        /// The limits stay at zero while no object has been set, so every size check fails until
        /// one is.
        /// </summary>
        private void CollectVersionSpecificInformation(IOleObjectFacade oleObjectFacade)
        {
            if (oleObjectFacade != null)
            {
                m_maxColumnIndex = oleObjectFacade.Application.GetMaximumNumberOfColumns();
                m_maxRowIndex = oleObjectFacade.Application.GetMaximumNumberOfRows();
            }
        }

        /// <summary>
        /// Every name gets the fixed prefix. This matches the name GetNamedRangeToClear builds
        /// later, when the range must be found and removed.
        /// </summary>
        protected void CreateNamedRange(IExcelWorksheetFacade sheet, IExcelRangeFacade range, string name)
        {
            var prefixedName = NamedRangePrefix + name;

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"PrefixedName: {prefixedName}");
            }

            sheet.Names.Add(prefixedName, range);
        }

        protected void CreateNamedRange(IExcelWorksheetFacade sheet, IList<IExcelRangeFacade> ranges, string name)
        {
            ArgumentNullExceptionEx.ThrowIfNull(ranges, nameof(ranges));

            var prefixedName = NamedRangePrefix + name;

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"PrefixedName: {prefixedName}");
            }

            if (ranges.Count == 0)
            {
                throw new ArgumentException("Cannot create named range, there are no Ranges!");
            }

            // Several ranges are joined into one union so a single name covers all of them; a lone
            // range is used as is.
            var range = ranges.Count > 1 ? sheet.Union(ranges) : ranges[0];
            sheet.Names.Add(prefixedName, range);
        }

        /// <summary>
        /// A null end is logged and thrown as ArgumentNullException before any Excel call. A COM
        /// failure from Excel is logged and rethrown unchanged.
        /// </summary>
        protected IExcelRangeFacade CreateRange(IExcelWorksheetFacade sheet, IExcelRangeFacade rangeStart, IExcelRangeFacade rangeEnd)
        {
            if (rangeStart == null)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.LogError("Start range is not a valid range object");
                }

                throw new ArgumentNullException(nameof(rangeStart), "Start range is not a valid range object: Object type");
            }

            if (rangeEnd == null)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.LogError("End range is not a valid range object: Object type");
                }

                throw new ArgumentNullException(nameof(rangeEnd), "End range is not a valid range object: Object type");
            }

            try
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Start range:{rangeStart.Address} End range:{rangeEnd.Address}");
                }
                return sheet.GetRange(rangeStart, rangeEnd);
            }
            catch (COMException e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.LogError(e, "Error when trying to create range");
                }
                throw;
            }
        }

        /// <summary>
        /// Each pair holds the (row, column) of the first cell and the (row, column) of the last
        /// cell, the shape ExcelRangeCollector produces. A COM failure on any pair aborts the whole
        /// list.
        /// </summary>
        protected IList<IExcelRangeFacade> CreateRanges(IExcelWorksheetFacade sheet, IEnumerable<Pair<Pair<int, int>, Pair<int, int>>> ranges)
        {
            var rangeFacades = new List<IExcelRangeFacade>();

            try
            {
                foreach (var indexRange in ranges)
                {
                    var fromPair = indexRange.First;
                    var toPair = indexRange.Second;

                    rangeFacades.Add(sheet.GetRange(sheet.Cells[fromPair.First, fromPair.Second],
                            sheet.Cells[toPair.First, toPair.Second]));
                }
            }
            catch (COMException e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.LogError(e, "Error when trying to create range");
                }
                throw;
            }

            return rangeFacades;
        }

        protected void SetValuesToRange(IExcelRangeFacade range, XlRangeValueDataType rangeValueDataType, object values)
        {
            ArgumentNullExceptionEx.ThrowIfNull(range, nameof(range));
            ArgumentNullExceptionEx.ThrowIfNull(values, nameof(values));

            // A scalar is wrapped in a one-element array, so SetValueRange always receives an
            // array.
            var toWrite = values as Array;
            if (toWrite == null)
            {
                toWrite = new object[1];
                toWrite.SetValue(values, 0);
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Range address:{range.Address} Values lenght:{toWrite.Length}");
            }

            try
            {
                range.SetValueRange(rangeValueDataType, toWrite);
            }
            catch (COMException e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.LogError(e, "Error when trying to create range");
                }

                throw;
            }
        }

        /// <summary>
        /// Works out from the names stored in embeddedData how the object got to where it is. A new
        /// object only turns formatting on. The same sheet and same name mean a rewrite in place,
        /// so the old range is cleared. A changed name or sheet means a paste: if an object with
        /// the old name still exists, the new one is a copy and nothing is cleared; otherwise it
        /// was moved and the old range is cleared. Usage counters record which case occurred.
        /// </summary>
        protected async Task ClearNamedRange(IEmbeddedData embeddedData)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug("Clearing named range.");
            }

            // Missing names are filled from the current object, so a record without names compares
            // equal to itself and is treated as staying in place.
            if (embeddedData.DataStoreName == null)
            {
                embeddedData.DataStoreName = OleObject.Name;
            }

            if (embeddedData.DataStoreSheetName == null)
            {
                embeddedData.DataStoreSheetName = OleObject.Parent.Name;
            }

            if (embeddedData.IsCreate)
            {
                //this means a new range is being created, we must set formatting
                ApplyFormatting = true;
                return;
            }

            var oldSheet = OleObject.Parent;

            // The stored names are replaced with the current ones before comparing, so the next
            // call sees this position as the old one.
            var newObjectName = OleObject.Name;
            var oldObjectName = embeddedData.DataStoreName;
            embeddedData.DataStoreName = newObjectName;

            var oldSheetName = embeddedData.DataStoreSheetName;
            embeddedData.DataStoreSheetName = oldSheet.Name;

            if (oldSheet.Name.Equals(oldSheetName, StringComparison.Ordinal))
            {
                //Same worksheet
                if (!newObjectName.Equals(oldObjectName, StringComparison.Ordinal))
                {
                    // The updated names are serialized into the object on the Foreground scheduler
                    // before probing for the old object. The continuation is not forced back to
                    // the caller's context.
                    await Task.Factory.StartNew(() => StoreInformation(embeddedData), CancellationToken.None, TaskCreationOptions.None, Foreground.TaskScheduler)
                      .ConfigureAwait(false);
                    if (IsDataStoreCopy(oldSheet, oldObjectName))
                    {
                        m_usageCounter.Increment("Excel.DataSet.Copy.SameSheet");
                        return;
                    }

                    m_usageCounter.Increment("Excel.DataSet.Cut.SameSheet");
                }

                // Reached for a same-name rewrite and for a cut within the sheet. The cleared
                // range is kept in m_oldRange for the date-format logic.
                m_oldRange = ClearNamedRangeHelper(oldSheet, GetNamedRangeToClear(oldObjectName));
            }
            else
            {
                //Different worksheet
                //Cut and Paste -> Do not clear
                //Copy and Paste -> Clear
                await Task.Factory.StartNew(() => StoreInformation(embeddedData), CancellationToken.None, TaskCreationOptions.None, Foreground.TaskScheduler)
                   .ConfigureAwait(false);
                // If the old sheet no longer exists, nothing is cleared and no usage counter is
                // incremented.
                var oldWorksheet = GetWorkSheetFromName(oldSheetName);
                if (oldWorksheet != null)
                {
                    if (IsDataStoreCopy(oldWorksheet, oldObjectName))
                    {
                        m_usageCounter.Increment("Excel.DataSet.Copy.OtherSheet");
                    }
                    else
                    {
                        m_oldRange = ClearNamedRangeHelper(oldWorksheet, GetNamedRangeToClear(oldObjectName));
                        m_usageCounter.Increment("Excel.DataSet.Cut.OtherSheet");
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the name and clears its cells, then returns the old range with formatting turned
        /// off so the existing formatting is reused. A missing name returns null with formatting
        /// on. On the merged-cell error code, a range already obtained is unmerged and cleared
        /// instead. Otherwise, any COM or ArgumentNullException failure is logged, and the method
        /// returns null with formatting on.
        /// </summary>
        private IExcelRangeFacade ClearNamedRangeHelper(IExcelWorksheetFacade sheet, string namedRangeName)
        {
            IExcelRangeFacade oldRange = null;

            try
            {
                INameFacade oldName;
                // The inner catch separates a name that does not exist from failures that happen
                // while deleting or clearing.
                try
                {
                    oldName = sheet.Names.Item(namedRangeName);
                    oldRange = sheet.GetRangeForName(oldName);
                }
                catch (COMException e)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug(e, $"No named range found with name: {namedRangeName}");
                    }
                    ApplyFormatting = true;

                    return null;
                }

                oldName.Delete();
                oldRange.ClearContents();
                ApplyFormatting = false;

                return oldRange;
            }
            catch (COMException comException)
            {
                /*The Microsoft Excel API function used to delete a named range have one issue,
                 * if the range include merged cells we get the -2146827284 exception.
                 * This is a known issue and has nothing to do with our AddIn.
                 * https://support.microsoft.com/en-us/help/202276/exception-or-error-names-an-object-or-value-that-is-not-in-the-range
                 * If this happen we try to do an UnMerge on the range object and clear the contents.
                 */
                if (comException.ErrorCode == -2146827284)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug(comException, $"We have merged cells in the range name: {namedRangeName}, we try to do UnMerge");
                    }

                    if (oldRange != null)
                    {
                        oldRange.Unmerge();
                        oldRange.ClearContents();
                        ApplyFormatting = false;
                        return oldRange;
                    }
                }
                else
                {
                    if (Logger.IsErrorEnabled)
                    {
                        Logger.LogError(comException, $"Unknown error when trying to clear range: {namedRangeName}");
                    }
                }
            }
            catch (ArgumentNullException e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.LogError(e, $"Unknown error when trying to clear range: {namedRangeName}");
                }
            }

            ApplyFormatting = true;
            return null;
        }

        /// <summary>
        /// Probes the sheet for an embedded object with the old name. Finding one means the
        /// original is still there, so the current object is a copy and formatting is turned off.
        /// Any COM failure is read as not found.
        /// </summary>
        private bool IsDataStoreCopy(IExcelWorksheetFacade sheet, string dataStoreName)
        {
            try
            {
                sheet.OleObjects(dataStoreName);
                ApplyFormatting = false;
                return true;
            }
            catch (COMException e)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug(e, $"No OlebOject found with name: {dataStoreName}");
                }
                return false;
            }
        }

        /// <summary>
        /// Writes embeddedData as unformatted XML, under a root named XmlRootName, into the
        /// object's DataStore.Data.
        /// </summary>
        private void StoreInformation(IEmbeddedData embeddedData)
        {
            var doc = new XDocument();
            doc.Add(new XElement(embeddedData.XmlRootName));
            ((IXmlLoadSave)embeddedData).SaveToXml(doc.Root);

            OleObject.DataStore.Data = doc.ToString(SaveOptions.DisableFormatting);
        }

        private IExcelWorksheetFacade GetWorkSheetFromName(string sheetName)
        {
            try
            {
                return OleObject.Application.Worksheets.GetItem(sheetName);
            }
            catch (COMException e)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug(e, $"No worksheet found with name: {sheetName}");
                }
            }

            return null;
        }

        /// <summary>
        /// Spaces are removed before prefixing, so a data store named 'Data Set 1' maps to the
        /// prefix followed by 'DataSet1'.
        /// </summary>
        private static string GetNamedRangeToClear(string dataStoreName)
        {
            return NamedRangePrefix + dataStoreName.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Leaves the range alone unless the object moved or formatting was requested. A non-string
        /// format is reset to General. A format containing 'yy' is reset too, so numbers are not
        /// shown as dates.
        /// </summary>
        protected void SetNumberFormatOnRange(IExcelRangeFacade valueRange, bool hasMoved)
        {
            if (!hasMoved && !ApplyFormatting)
            {
                return;
            }

            var format = valueRange.NumberFormat as string;
            if (format == null)
            {
                valueRange.NumberFormat = "General";
            }
            else if (format.Contains("yy"))
            {
                valueRange.NumberFormat = "General";
            }
        }

        /// <summary>
        /// With no old range, formats the whole dateRange and returns true. The old range may line
        /// up with the new header: the same column for columns, or the same row after adding
        /// dateRowOffset for rows. In that case, or when forceFormatting is set, only the cells
        /// from the old data's end onward are formatted and false is returned. If the data did not
        /// grow, nothing is formatted and false is returned.
        /// </summary>
        protected bool SetDateFormatOnRange(IExcelRangeFacade dateRange, bool isColumns, bool forceFormatting, int dateRowOffset)
        {
            var updateRow = true;
            if (m_oldRange != null)
            {
                //Here we try to determine if the header has moved. If it has not we don't try to insert a Dates Range
                if (isColumns)
                {
                    var oldColumn = m_oldRange.Column;
                    var newColumn = dateRange.Column;
                    if (oldColumn == newColumn || forceFormatting)
                    {
                        //We create a new range that contains no headers
                        var startRow = GetEndRow(m_oldRange);
                        var newStartRow = GetEndRow(dateRange);
                        int rowOffset = newStartRow - startRow;
                        if (rowOffset > 0)
                        {
                            var sheet = m_oleObject.Parent;
                            dateRange = sheet.GetRange(sheet.Cells[startRow, newColumn], sheet.Cells[startRow + rowOffset, newColumn]);
                        }
                        else
                        {
                            return false;
                        }

                        updateRow = false;
                    }
                }
                else
                {
                    var oldRow = m_oldRange.Row + dateRowOffset;
                    var newRow = dateRange.Row;
                    if (oldRow == newRow || forceFormatting)
                    {
                        //We create a new range that contains no headers
                        var startColumn = GetEndColumn(m_oldRange);
                        var newStartColumn = GetEndColumn(dateRange);
                        var columnOffset = newStartColumn - startColumn;

                        if (columnOffset > 0)
                        {
                            var sheet = m_oleObject.Parent;
                            dateRange = sheet.GetRange(sheet.Cells[newRow, startColumn], sheet.Cells[newRow, newStartColumn]);
                        }
                        else
                        {
                            return false;
                        }

                        updateRow = false;
                    }
                }
            }

            // Only an unset, empty or General format becomes m/d/yyyy; any other format already on
            // the cells is kept.
            var format = dateRange.NumberFormat;

            if (format.Equals(DBNull.Value))
            {
                dateRange.NumberFormat = "m/d/yyyy";
            }
            else
            {
                var formatString = format as string;
                if (string.IsNullOrEmpty(formatString) || formatString == "General")
                {
                    dateRange.NumberFormat = "m/d/yyyy";
                }
            }

            return updateRow;
        }

        /// <summary>
        /// Returns true when there is no old range. Otherwise it returns true only when the old
        /// range's column equals the range's column (isColumns), or when the old range's row plus
        /// one equals the range's row.
        /// </summary>
        protected bool HasHeaderColumnMoved(IExcelRangeFacade range, bool isColumns)
        {
            if (m_oldRange == null)
            {
                return true;
            }

            return isColumns ? m_oldRange.Column == range.Column :
            (m_oldRange.Row + 1) == range.Row;
        }

        /// <summary>
        /// Returns the row just below the range, using the row count of its Value2 array: a range
        /// at row 3 with 4 rows gives 7. A value that is not a 2-D array, such as a single cell's,
        /// gives 1.
        /// </summary>
        private static int GetEndRow(IExcelRangeFacade range)
        {
            if (range?.Value2 is object[,] values && values.Length > 0)
            {
                return values.GetLength(0) + range.Row;
            }

            return 1;
        }

        /// <summary>
        /// Divides the element count by the row count to get the column count: a range at column 2
        /// holding 3 rows by 4 columns gives 12 / 3 + 2 = 6.
        /// </summary>
        private static int GetEndColumn(IExcelRangeFacade range)
        {
            if (range?.Value2 is object[,] values && values.Length > 0)
            {
                return values.Length / values.GetLength(0) + range.Column;
            }

            return 1;
        }

        /// <summary>
        /// Returns the index of the first non-null entry whose Id matches, or -1 when none does.
        /// </summary>
        protected static int FindCorrectSeries(string analysisChannelId, IList<ChannelCalculationResultWrapper> seriesEnumerator)
        {
            for (int i = 0; i < seriesEnumerator.Count; i++)
            {
                if (seriesEnumerator[i] != null && seriesEnumerator[i].Id == analysisChannelId)
                {
                    return i;
                }
            }

            return -1;
        }

        protected object GetValidExcelDate(DateTime date)
        {
            return ExcelDateHelper.GetValidExcelDate(date, m_cultureChanger);
        }

        /// <summary>
        /// ErrorWrapper makes COM interop pass the integer code as an error value, so the cell
        /// shows an Excel error rather than a number.
        /// </summary>
        protected static ErrorWrapper CvErr(CvErrEnum error)
        {
            return new ErrorWrapper((int)error);
        }

        private const string NamedRangePrefix = "Quanovel_";

        private readonly ICultureChanger m_cultureChanger;
        private readonly IUsageCounter m_usageCounter;
        private IOleObjectFacade m_oleObject;
        /// <summary>
        /// Set by ClearNamedRange only when it clears a range. It is not reset otherwise, so it
        /// keeps any value from an earlier call.
        /// </summary>
        private IExcelRangeFacade m_oldRange;

        /// <summary>
        /// Indices are 1-based, so an end equal to the maximum is accepted and one past it throws a
        /// user error.
        /// </summary>
        protected void AssertRequestedRangeIsSupportedByExcel(int endRow, int endColumn)
        {
            if (m_maxColumnIndex < endColumn)
            {
                throw new UserErrorException($"Range exceeds maximum columns, only {m_maxColumnIndex} columns is possible in this version of Excel");
            }

            if (m_maxRowIndex < endRow)
            {
                throw new UserErrorException($"Range exceeds maximum rows, only {m_maxRowIndex} rows is possible in this version of Excel");
            }
        }
    }
}

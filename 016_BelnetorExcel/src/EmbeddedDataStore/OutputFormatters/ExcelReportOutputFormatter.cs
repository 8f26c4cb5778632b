using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Belnetor.Excel.EmbeddedDataStore.Reports;
using Belnetor.Excel.Core;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Analytics.Analyses.Report;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Microsoft.Office.Interop.Excel;

using ExcelApplication = Microsoft.Office.Interop.Excel.Application;

namespace Belnetor.Excel.EmbeddedDataStore.OutputFormatters
{
    public class ExcelReportOutputFormatter : ExcelOutputFormatter
    {
        private readonly IExcelApplicationSource m_excelApplicationSource;
        private IReportsStoreDefinition m_definition;

        public ExcelReportOutputFormatter(ILogger logger, IExcelApplicationSource excelApplicationSource,
            IUsageCounter usageCounter, ICultureChanger cultureChanger, IForeground foreground)
            : base(logger, null, usageCounter, cultureChanger, foreground)
        {
            m_excelApplicationSource = excelApplicationSource;
            IncludeHeader = true;
        }
        
        public void Initialize(IReportsStoreDefinition definition)
        {
            m_definition = definition;
        }

        /// <summary>
        ///     Formats the report results.
        /// </summary>
        /// <param name="data">The report results.</param>
        /// <returns>A <see cref="Task" /> that can be awaited.</returns>
        public override Task Format(TitleGeneratorResult titleGeneratorResult, object data, TitleMode titleMode,
            IExcelWindowFacade window)
        {
            // Formatting touches the spreadsheet object model, so it is marshalled onto the
            // foreground thread; the title arguments are not passed on. The task ends when the
            // formatting has.
            return Foreground.BeginInvoke<object, IExcelWindowFacade, Task>(DoFormat, ForegroundPriority.Normal, data,
                window).Unwrap();
        }

        private async Task DoFormat(object data, IExcelWindowFacade window)
        {
            using (LoggingContext.Start(Logger))
            {
                var reportData = (ReportGridData) data;

                if (reportData == null)
                {
                    return;
                }

                // Retrieve the range where the report is to be formatted.
                IOleObjectFacade oleObject = GetEmbeddedDataStore(window);
                if (oleObject == null)
                {
                    Logger.LogError(Strings.Report_CouldNotFindExcelSheetForFormatting);
                    return;
                }

                // Spreadsheet rows and columns are 1-based, so an anchor at 0 would make every
                // derived cell address invalid.
                Debug.Assert(oleObject.StartColumn > 0 && oleObject.StartRow > 0,
                    "Rows and columns are indexed at 1 -> have to start at (1, 1)");

                // Occasionally we can receive large result sets to be written into Excel.
                // In the worst case, this could result in excessive memory being allocated by Excel while
                // processing this request. We surround the update calls with resource errors messages 
                // and attempt to handle this exception here.
                try
                {
                    await RunMergeSortAndApplyStyles(reportData, oleObject);

                    WriteMessageToSheet(reportData, oleObject);
                }
                catch (COMException exception)
                {
                    Logger.LogError(exception, exception.Message);

                    const string excelOutOfMemroyErrorMessage =
                        "Out of memory error occurred while attempting to write values into Excel.";

                    ZallaRen.WpfClient.Utilities.UserNotification.Show(excelOutOfMemroyErrorMessage, "Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

                #region Backward Compatibility

#pragma warning disable 618
                // Legacy templates are no longer applied; their presence only produces a warning,
                // even when writing failed above.
                if (reportData.Template != null)
                {
                    Logger.LogWarning(LocalizationKeys.WarningLegacyTemplates);
                }
#pragma warning restore 618

                #endregion
            }
        }

        /// <summary>
        /// Gets or sets whether a row with the report's name is written above the report rows.
        /// </summary>
        public bool IncludeHeader { get; set; }

        #region Private Methods

        /// <summary>
        /// Finds the report's OLE object by its name on the sheet the definition names, or on the
        /// window's active sheet; null when there is none.
        /// </summary>
        private IOleObjectFacade GetEmbeddedDataStore(IExcelWindowFacade window)
        {
            if (m_definition == null || string.IsNullOrEmpty(m_definition.DataStoreName))
            {
                return null;
            }

            try
            {
                IExcelWorksheetFacade sheet = string.IsNullOrEmpty(m_definition.DataStoreSheetName)
                    ? new ExcelWorksheetFacade(window?.ActiveSheet ?? (_Worksheet) m_excelApplicationSource.ExcelApplication.ActiveSheet)
                    : ((IExcelApplicationFacade) new ExcelApplicationFacade(m_excelApplicationSource)).Worksheets.GetItem(m_definition.DataStoreSheetName);
                var oleObject = sheet?.OleObjects(m_definition.DataStoreName) as _OLEObject;
                if (oleObject == null)
                {
                    return null;
                }

                OleObject = new OleObjectFacade(oleObject);
                return OleObject;
            }
            catch (COMException e)
            {
                Logger.LogDebug(e, "No report data store named " + m_definition.DataStoreName);
                return null;
            }
        }

        /// <summary>
        /// Writes the report's cells below the data store (the header row first, when included),
        /// then styles the heading, error and link cells.
        /// </summary>
        private Task RunMergeSortAndApplyStyles(ReportGridData gridData, IOleObjectFacade oleObject)
        {
            var area = CreateArea(gridData, oleObject);
            var headerRows = IncludeHeader ? 1 : 0;
            var values = new object[gridData.Rows.Count + headerRows, gridData.ColumnCount];
            if (IncludeHeader)
            {
                values[0, 0] = m_definition?.DataStoreName;
            }

            var rowIndex = headerRows;
            foreach (var row in gridData.Rows)
            {
                for (var column = 0; column < gridData.ColumnCount && column < row.Count; column++)
                {
                    var cell = row[column];
                    values[rowIndex, column] = cell == null ? null : GetTypedValue(cell);
                }
                rowIndex++;
            }

            SetValuesToRange(area, XlRangeValueDataType.xlRangeValueDefault, values);

            var sheet = oleObject.Parent;
            rowIndex = oleObject.StartRow + 1 + headerRows;
            foreach (var row in gridData.Rows)
            {
                for (var column = 0; column < gridData.ColumnCount && column < row.Count; column++)
                {
                    var cell = row[column];
                    if (cell == null)
                    {
                        continue;
                    }

                    var target = sheet.Cells[rowIndex, oleObject.StartColumn + column];
                    if (cell.CellType == ReportCellType.Url && cell.Value != null)
                    {
                        target.SetValueAsLink(Convert.ToString(cell.Content, CultureInfo.CurrentCulture), cell.ToolTip, cell.Value.ToString());
                    }
                    if (cell.CellStyle == ReportCellStyle.Heading1 || cell.CellStyle == ReportCellStyle.Heading2 || cell.IsOnFirstLevelHeaderRow)
                    {
                        ((Microsoft.Office.Interop.Excel.Range) target.ComObject).Font.Bold = true;
                    }
                }
                rowIndex++;
            }

            if (ApplyFormatting)
            {
                area.Columns.AutoFit();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A report without rows leaves a message below the data store instead of an empty area.
        /// </summary>
        private void WriteMessageToSheet(ReportGridData gridData, IOleObjectFacade oleObject)
        {
            if (gridData.Rows.Count > 0)
            {
                return;
            }

            oleObject.Parent.Cells[oleObject.StartRow + 1, oleObject.StartColumn].Value = Strings.Report_NoRows;
        }

        private Belnetor.Excel.Core.Facades.IExcelRangeFacade CreateArea(ReportGridData gridData, IOleObjectFacade oleObject)
        {
            int rowCount = gridData.Rows.Count;
            // StartColumn is already 1-based, so the last column is start + count - 1; e.g. start
            // 3 with 4 columns ends at column 6.
            int startColumn = oleObject.StartColumn; //Already 1 Based index!
            int endColumn = gridData.ColumnCount + startColumn - 1;
            // Data begins one row below the data store's anchor cell, leaving the anchor row
            // itself untouched.
            int startRow = oleObject.StartRow + 1;
            int endRow = rowCount + startRow - 1;
            // The header takes one extra row on top of the data, so 10 result rows occupy 11 sheet
            // rows when IncludeHeader is true.
            if (IncludeHeader)
            {
                // +1 adds a placeholder on top of all sorted columns that contains the header titles updated with a write
                endRow++;
            }
            IExcelWorksheetFacade parent = oleObject.Parent;

            // Checks the far corner against the sheet's limits before any cell is addressed.
            AssertRequestedRangeIsSupportedByExcel(endRow, endColumn);
            var upperLeft = parent.Cells[startRow, startColumn];
            var lowerRight = parent.Cells[endRow, endColumn];
            return CreateRange(parent, upperLeft, lowerRight);
        }

        private object GetTypedValue(IReportCell reportCell)
        {
            try
            {
                switch (reportCell.CellType)
                {
                    case ReportCellType.Empty:
                        return string.Empty;
                    case ReportCellType.Number:
                        // Numeric cells carry an ObservationValue; any other value type raises
                        // InvalidCastException, which the outer handler rewraps with the value and
                        // cell type.
                        var observationValue = (ObservationValue) reportCell.Value;
                        if (observationValue.IsMissing)
                        {
                            // Missing observations become the #N/A error value rather than a blank
                            // or zero, so they stay distinguishable from real values in the sheet.
                            return CvErr(CvErrEnum.ErrNA);
                        }

                        return observationValue.Value;
                    case ReportCellType.PointInTime:
                        try
                        {
                            // get valid excel date from DateTime (excel has no support for dates prior to 1900)
                            return GetValidExcelDate((DateTime) reportCell.Value);
                        }
                        catch (InvalidCastException invalidCastException)
                        {
                            Logger.LogError(invalidCastException, "Failed to get valid excel date.");
                            // The raw value is written unchanged, so the cell shows whatever the
                            // spreadsheet makes of a non-DateTime value instead of failing the
                            // whole report.
                            return reportCell.Value; // excel error with original date 
                        }
                        
                    default:
                        return reportCell.Value;
                }
            }
            catch (InvalidCastException error)
            {
                // Keeps the original exception as the inner exception and adds the offending value
                // and declared cell type, formatted culture-independently.
                throw new InvalidCastException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Value {0} reported as {1} is not castable to target Type.", reportCell.Value,
                        reportCell.CellType), error);
            }
        }

        #endregion
    }
}

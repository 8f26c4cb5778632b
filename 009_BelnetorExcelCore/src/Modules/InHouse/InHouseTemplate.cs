/*
 * Writes an in-house series input template into an Excel worksheet column and reads such columns
 * back into Series objects with metadata. The layout comes from ValidTemplateCells: one label row
 * per entry in a label column, attribute values in the column to its right, and an optional
 * forecast column beyond that, with the last row heading the data below. The parsing paths find a
 * label column whose row 1 reads "Series type". They pair it with value columns to its right whose
 * row 1 holds the in-house identifier, and each pair becomes an InHouseSeriesData.
 * CreateSeriesFromData turns these into Series and requires Initialize to have run first, so
 * storage definitions are loaded. Most sheet reads and writes run inside a culture change from
 * m_cultureChanger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Belnetor.Excel.Core.Modules.InHouse.ViewModel;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;
using IConverter = ZallaRen.Common.IConverter;
using Series = ZallaRen.Common.Entities.Series;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    /// <summary>
    /// The only mutable field is m_isInitialized; everything about a template is read fresh from
    /// the sheet on each call.
    /// </summary>
    public sealed class InHouseTemplate : IInHouseTemplate
    {
        #region Private Fields

        /// <summary>
        /// Text expected in row 1 of each value column, compared trimmed and case-insensitively. It
        /// is also the default written next to the "Series type" label, so the parsers recognize a
        /// freshly written template as data.
        /// </summary>
        private const string InhouseIdentifier = "Quanovel in-house series";
        private readonly IExcelApplicationSource m_excelApplicationSource;
        private readonly ICultureChanger m_cultureChanger;
        private readonly ZallaRen.WpfClient.Communication.ICuratedAttributeValueProvider m_valueProvider;
        private readonly CuratedRegionsViewModel m_curatedRegionsHelper;
        private readonly ZallaRen.Translations.IDbLanguageAccessor m_dbLanguageAccessor;
        private readonly IConverter m_converter;
        private readonly ICentralDatabaseDefinitionCollectionSource m_centralDefinitionCollectionSource;
        /// <summary>
        /// Set by Initialize once storage definitions are loaded; CreateSeriesFromData refuses to
        /// run until it is true.
        /// </summary>
        private bool m_isInitialized;

        /// <summary>
        /// Template schema keyed by the label text shown in the sheet, matched case-insensitively.
        /// Its Count of 14 fixes the template height, with Dates as the last row. The second
        /// argument is the attribute read from the view model when writing a template, and the
        /// third is the fallback value. Lookups by label decide which cells in a label column count
        /// as header rows when parsing.
        /// </summary>
        private static readonly Dictionary<string, InHouseTemplateCell> ValidTemplateCells = new Dictionary<string, InHouseTemplateCell>(StringComparer.OrdinalIgnoreCase)
                                                                                             {
                                                                                                 { "Series type", new InHouseTemplateCell("Series type", string.Empty, InhouseIdentifier, TypeCode.String, false) },
                                                                                                 { "Storage", new InHouseTemplateCell("Storage", "Storage", "priv", TypeCode.String, false) },
                                                                                                 { "Name", new InHouseTemplateCell("Name", "PrimaryName", string.Empty, TypeCode.String, false) },
                                                                                                 { "Frequency", new InHouseTemplateCell("Frequency", "Frequency", "Daily", TypeCode.String, false) },
                                                                                                 { "Weekdays", new InHouseTemplateCell("Weekdays", "DayMask", string.Empty, TypeCode.String, false) },
                                                                                                 { "Description", new InHouseTemplateCell("Description", "Description", "Some description", TypeCode.String, false) },
                                                                                                 { "Country", new InHouseTemplateCell("Country", "Region", string.Empty, TypeCode.String, false) },
                                                                                                 { "Category", new InHouseTemplateCell("Category", "IHCategory", string.Empty, TypeCode.String, false) },
                                                                                                 { "Currency", new InHouseTemplateCell("Currency", "Currency", "None", TypeCode.String, true) },
                                                                                                 { "Unit", new InHouseTemplateCell("Unit", "Unit", "Not specified", TypeCode.String, true) },
                                                                                                 { "Class", new InHouseTemplateCell("Class", "Class", "Stock", TypeCode.String, true) },
                                                                                                 { "Scale", new InHouseTemplateCell("Scale", "Scale", "None", TypeCode.String, true) },
                                                                                                 { "Comment", new InHouseTemplateCell("Comment", "IHInfo", string.Empty, TypeCode.String, true) },
                                                                                                 { "Dates", new InHouseTemplateCell("Dates", string.Empty, string.Empty, TypeCode.String, false) }
                                                                                             };
        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the dependencies and loads nothing, which is why Initialize must run before
        /// series are created.
        /// </summary>
        public InHouseTemplate(ICentralDatabaseDefinitionCollectionSource definitionCollectionSource, IExcelApplicationSource excelApplicationSource, ICultureChanger cultureChanger, IConverter converter, ZallaRen.WpfClient.Communication.ICuratedAttributeValueProvider valueProvider, CuratedRegionsViewModel curatedRegionsHelper, ZallaRen.Translations.IDbLanguageAccessor dbLanguageAccessor)
        {
            m_excelApplicationSource = excelApplicationSource;
            m_cultureChanger = cultureChanger;
            m_valueProvider = valueProvider;
            m_converter = converter;
            m_centralDefinitionCollectionSource = definitionCollectionSource;
            m_curatedRegionsHelper = curatedRegionsHelper;
            m_dbLanguageAccessor = dbLanguageAccessor;
        }
        #endregion

        #region Implementation of IInHouseTemplate

        /// <summary>
        /// Async void: exceptions thrown after the first await, including the UserErrorExceptions
        /// below, surface on the captured synchronization context instead of reaching the caller.
        /// </summary>
        async void IInHouseTemplate.CreateTemplate(int column, InHouseSeriesViewModel inHouseSeriesViewModel)
        {
            TaskUtilities.VerifyAccess();

            // ConfigureAwait(true) resumes on the captured context, so the Excel calls that follow
            // run where the method started; Initialize skips loading once its flag is set.
            await Initialize().ConfigureAwait(true);

            const int firstRow = 1;
            // One row per schema entry, so the label column spans rows 1 to 14 and row 14 holds
            // the Dates label.
            int lastRow = ValidTemplateCells.Count;

            try
            {
                using (m_cultureChanger.ChangeCulture())
                {
                    var worksheet = m_excelApplicationSource.ExcelApplication.ActiveSheet as _Worksheet;
                    if (worksheet == null)
                    {
                        throw new UserErrorException($"The active sheet is not a worksheet");
                    }

                    // Whole label column of the template; it is styled as a header here and
                    // autofitted at the end.
                    Range range = worksheet.Range[worksheet.Cells[firstRow, column], worksheet.Cells[lastRow, column]];
                    SetHeaderColor(range);

                    // The first label cell gets a note telling users not to edit the labels,
                    // because the parsers match these labels by their text.
                    var keyCellComment = (Range)range.Cells[1, 1];
                    // An existing note is removed first because a cell holds only one comment.
                    keyCellComment.Comment?.Delete();
                    // Characters is 1-based, so starting at 11 skips the 10-character prefix
                    // "Quanovel: " and leaves only that prefix bold.
                    keyCellComment.AddComment("Quanovel: Please do not modify the labels in this column. They identify the values to the right.").Shape.TextFrame.Characters(11, 86).Font.Bold = false;

                    // The last label cell is the Dates row. Its note explains how dates below it
                    // are read, un-bolds the text after the prefix as the first note does, and
                    // gets a fixed height so the long text fits.
                    var lastCell = (Range)range.Cells[range.Cells.Count, 1];
                    lastCell.Comment?.Delete();
                    var commentShape = lastCell.AddComment("Quanovel: Please type dates below. If several dates are added only values with a corresponding date will be used. If only one date is added that date will be the start date and the rest of the dates will be calculated automatically according to the specified frequency. The first date must start within 10 rows below this cell.").Shape;
                    commentShape.TextFrame.Characters(11).Font.Bold = false;
                    commentShape.Height = 180;

                    // Rows are written in the dictionary's enumeration order starting at row 1, so
                    // each label lands on the row covered by the ranges computed above.
                    int row = 1;
                    foreach (InHouseTemplateCell cell in ValidTemplateCells.Values)
                    {
                        var cellName = (Range)worksheet.Cells[row, column];
                        var cellValue = (Range)worksheet.Cells[row, column + 1];

                        cellName.Value = cell.Name;
                        // A value already on the view model wins, otherwise the schema default is
                        // written; for example Frequency gets Daily and Storage gets priv. For
                        // Series type the default is the in-house identifier, which marks the
                        // value column for the parsers.
                        if (inHouseSeriesViewModel.TryGetAttributeValue(cell.AttributeName, out string attributeValue))
                        {
                            cellValue.Value = attributeValue;
                        }
                        else
                        {
                            cellValue.Value = cell.DefaultValue;
                        }

                        row++;
                    }

                    // Overwrites whatever the loop wrote for the Dates row in the value column
                    // with the Values heading of the data area.
                    var valuesCell = (Range)worksheet.Cells[lastRow, column + 1];
                    valuesCell.Value = "Values";

                    SetHeaderColor(valuesCell);

                    Range valuesRange;
                    // With a forecast column, the attribute cells above the last row are merged
                    // across the two columns. Merge(true) merges each row separately, so each
                    // attribute spans both columns while the data rows below stay apart.
                    if (inHouseSeriesViewModel.UseForecastColumn)
                    {
                        var forecastCell = (Range)worksheet.Cells[lastRow, column + 2];
                        forecastCell.Value = "Is forecast";
                        forecastCell.Comment?.Delete();
                        var shape = forecastCell.AddComment("Quanovel: Add the boolean value TRUE in cells below to indicate that the value in the cell to the left is a forecast. If the cell is empty, set to a data type that is not boolean or set to FALSE the value will be treated as a normal value. NOTE: The value for TRUE and FALSE can be different depending on language version of Excel").Shape;
                        // These character ranges set bold per span of the note text and must be
                        // changed together with that text.
                        shape.TextFrame.Characters(11, 241).Font.Bold = false;
                        shape.TextFrame.Characters(241, 5).Font.Bold = true;
                        shape.TextFrame.Characters(247).Font.Bold = false;
                        shape.Height = 170;
                        SetHeaderColor(forecastCell);

                        // Stops at lastRow - 1, so the Values and Is forecast headings on the last
                        // row stay outside the merge.
                        valuesRange = worksheet.Range[worksheet.Cells[1, column + 1], worksheet.Cells[lastRow - 1, column + 2]];
                        valuesRange.Columns.AutoFit();
                        valuesRange.Merge(true);
                    }
                    else
                    {
                        valuesRange = worksheet.Range[worksheet.Cells[1, column + 1], worksheet.Cells[lastRow - 1, column + 1]];
                        valuesRange.Columns.AutoFit();
                    }

                    SetHeaderValuesColor(valuesRange);

                    // Autofit runs last so it measures the final label text and fonts.
                    range.Columns.AutoFit();
                }
            }
            catch (COMException e)
            {
                if (e.ErrorCode == -2146827284) //There is an issue with the location you type
                {
                    // A message containing this code gets the more specific read-only hint. Other
                    // COM errors with the same ErrorCode get the generic message, and any other
                    // COM error is rethrown unchanged.
                    if (e.Message.Contains("0x800A03EC"))
                        throw new UserErrorException("There was an error updating the sheet. The most common cause is that the sheet is readonly, is locked for editing or contains locked cells in the data range.", e);

                    throw new UserErrorException("There was an error updating the sheet", e);
                }
                throw;
            }
        }

        /// <summary>
        /// Validation runs eagerly, before the local iterator is created, so a null collection or a
        /// missing Initialize call fails at call time rather than on first enumeration.
        /// </summary>
        IEnumerable<Series> IInHouseTemplate.CreateSeriesFromData(InHouseSeriesDataCollection dataCollection, Action<int> progressHandler, CancellationToken cancellationToken)
        {
            ArgumentNullExceptionEx.ThrowIfNull(dataCollection, "dataCollection");
            if (!m_isInitialized)
            {
                throw new InvalidOperationException("Must call method Initialize before using CreateSeriesFromData");
            }

            return CreateSeries();

            IEnumerable<Series> CreateSeries()
            {
                int count = dataCollection.Count;
                // An empty collection yields nothing and never calls progressHandler.
                if (count == 0)
                {
                    yield break;
                }

                int total = 0;
                int progressPercent = 0;
                foreach (var inHouseData in dataCollection)
                {
                    // Storage and PrimaryName run outside the try below, so their
                    // UserErrorExceptions reach the caller unwrapped. For example, storage priv
                    // and name GDP give priv:GDP.
                    var fullName = $"{Storage(inHouseData)}:{PrimaryName(inHouseData)}";

                    MetaAttributeCollection metaData;
                    ObservationValueCollection observationValues;
                    SeriesCalendar calendar;
                    // Any failure while reading observations or building metadata, including the
                    // UserErrorExceptions from the attribute readers, is rewrapped with the sheet
                    // name and column address.
                    try
                    {
                        using (m_cultureChanger.ChangeCulture())
                        {
                            var frequency = Frequency(inHouseData);
                            // DayMask is evaluated here and again in CreateMetaData from the same
                            // header cell, so the observation calendar and the DayMask attribute
                            // agree.
                            var observationValueDataCollection = inHouseData.Observations(frequency, DayMask(inHouseData, frequency));
                            // endDate becomes LastValueDate, and observations.First and Second
                            // become LastValue and PreviousLastValue in CreateMetaData.
                            var observations = observationValueDataCollection.GetLastAndPreviousObservation(MissingDateMarker.Special, out var endDate);
                            metaData = CreateMetaData(inHouseData, fullName, frequency, observationValueDataCollection.StartDate, endDate, observations.First, observations.Second);
                            (observationValues, calendar) = observationValueDataCollection.ToObservationValueCollection(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new UserErrorException($"Error reading from sheet {inHouseData.SheetName}, column {inHouseData.ColumnAddress}.", ex);
                    }

                    // The series is yielded before progress is reported, so the consumer receives
                    // it even if cancellation is thrown right after.
                    yield return new Series(fullName, fullName, observationValues, calendar, metaData, null);

                    unchecked
                    {
                        ++total;
                    }

                    // Progress is the rounded percentage of series produced: with 3 items it goes
                    // 33, 67, 100. Cancellation is checked and the handler called only when that
                    // value changes. With 300 items, the first series rounds to 0 and triggers
                    // neither.
                    int newProgressPercent = Convert.ToInt32((double)total / (double)count * 100);
                    if (newProgressPercent != progressPercent)
                    {
                        progressPercent = newProgressPercent;
                        cancellationToken.ThrowIfCancellationRequested();
                        progressHandler(newProgressPercent);
                    }
                }
            }
        }


        /// <summary>
        /// Scans every worksheet of the workbook.
        /// </summary>
        InHouseSeriesDataCollection IInHouseTemplate.ParseInHouseData(_Workbook workbook, CancellationToken cancellationToken)
        {
            return FindValidInHouseData(workbook, cancellationToken);
        }

        /// <summary>
        /// Limits the result to value columns inside the given range.
        /// </summary>
        InHouseSeriesDataCollection IInHouseTemplate.ParseInHouseData(Range range, CancellationToken cancellationToken)
        {
            return FindValidInHouseData(range, cancellationToken);
        }

        /// <summary>
        /// Loads storage definitions and then regions, once. The flag is set after the definitions
        /// load and before the regions helper is initialized. ConfigureAwait(false) lets the code
        /// after each await continue off the calling context.
        /// </summary>
        public async Task Initialize()
        {
            if (!m_isInitialized)
            {
                await m_centralDefinitionCollectionSource.LoadDefinitions().ConfigureAwait(false);
                m_isInitialized = true;
                await m_curatedRegionsHelper.Initialize().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Resolves a single column, which may be a value column or its forecast column; returns
        /// null when no series is found there.
        /// </summary>
        InHouseSeriesData IInHouseTemplate.ParseInHouseData(int column)
        {
            return FindValidInHouseData(column);
        }

        /// <summary>
        /// Accepts either the label heading or the identifier text, trimmed and ignoring case. A
        /// cell whose Text is not a string is never a header.
        /// </summary>
        bool IInHouseTemplate.IsHeaderRange(Range range)
        {
            var text = range.Text as string;
            if (text == null)
                return false;
            text = text.Trim();
            if (text.Equals("Series type", StringComparison.OrdinalIgnoreCase) || text.Equals(InhouseIdentifier, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Only the range's first column is checked, through the single-column lookup, which also
        /// accepts a forecast column.
        /// </summary>
        bool IInHouseTemplate.IsInHouseDataRange(Range range)
        {
            return FindValidInHouseData(range.Column) != null;
        }

        /// <summary>
        /// Checks the block the template would occupy from range: 14 rows by three columns, for
        /// labels, values and forecast. Any merged cell in that block returns false. A
        /// non-worksheet active sheet throws instead.
        /// </summary>
        bool IInHouseTemplate.IsRangeSafeForTemplate(Range range)
        {
            var worksheet = m_excelApplicationSource.ExcelApplication.ActiveSheet as _Worksheet;
            if (worksheet == null)
            {
                throw new InvalidOperationException("The active sheet is not a valid Worksheet.");
            }

            int height = ValidTemplateCells.Count;

            using (m_cultureChanger.ChangeCulture())
            {
                foreach (Range rng in worksheet.Range[range, range.Offset[height - 1, 2]])
                {
                    if (rng.MergeCells)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Dark grey fill with near-white Tahoma 10 text marks label and heading cells; ToOle
        /// converts each color to the value Excel's Color property takes.
        /// </summary>
        private static void SetHeaderColor(Range range)
        {
            range.Cells.Interior.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(127, 127, 127));
            range.Font.Name = "Tahoma";
            range.Font.Size = 10;
            range.Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(252, 252, 252));
            range.Borders.LineStyle = XlLineStyle.xlLineStyleNone;
            range.Borders.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(242, 242, 242));
        }

        /// <summary>
        /// Lighter grey fill for the attribute value block; unlike SetHeaderColor it leaves the
        /// font color unchanged.
        /// </summary>
        private static void SetHeaderValuesColor(Range range)
        {
            range.Cells.Interior.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(216, 216, 216));
            range.Font.Name = "Tahoma";
            range.Font.Size = 10;
            range.Borders.LineStyle = XlLineStyle.xlLineStyleNone;
            range.Borders.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.FromArgb(242, 242, 242));
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Walks each worksheet's used columns left to right. A column with "Series type" in row 1
        /// becomes the current header, and each later column whose row 1 is the identifier becomes
        /// a series tied to the nearest header on its left. Identifier columns before any header on
        /// a sheet are ignored, since header starts as null for each sheet.
        /// </summary>
        private InHouseSeriesDataCollection FindValidInHouseData(_Workbook workbook, CancellationToken cancellationToken)
        {
            int height = ValidTemplateCells.Count;
            var inHouseDataCollection = new InHouseSeriesDataCollection();

            using (m_cultureChanger.ChangeCulture())
            {
                foreach (object o in workbook.Worksheets)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Items that are not a _Worksheet are skipped.
                    if (o is _Worksheet sheet)
                    {
                        Range range = sheet.Cells;
                        int width = sheet.UsedRange.Columns.Count;
                        int startColumn = sheet.UsedRange.Column;
                        InHouseSeriesHeader header = null;
                        
                        // UsedRange may start past column A, so the loop runs from its first
                        // column for its width; a used range of C:E gives columns 3, 4 and 5.
                        for (int column = startColumn; column < width + startColumn; column++)
                        {
                            Range rangeCell = range[1, column];

                            if (rangeCell.Text.Equals("Series type", StringComparison.OrdinalIgnoreCase)) // Header
                            {
                                IList<Range> headerRanges = new List<Range>();

                                // Only rows whose text is a known label become header rows,
                                // matched ignoring case but untrimmed here. Blank or unrecognized
                                // rows are left out, so InHouseSeriesHeader gets only matching
                                // label cells.
                                for (int row = 1; row <= height; row++)
                                {
                                    Range cell = range[row, column];
                                    if (cell.Text is string cellValue)
                                    {
                                        if (!string.IsNullOrEmpty(cellValue) && ValidTemplateCells.ContainsKey(cellValue))
                                            headerRanges.Add(cell);
                                    }
                                }

                                header = new InHouseSeriesHeader(headerRanges, m_converter);
                            }
                            else
                            {
                                var rangeText = (rangeCell.Text as string)?.Trim();
                                if (InhouseIdentifier.Equals(rangeText, StringComparison.OrdinalIgnoreCase) && header != null)
                                {
                                    inHouseDataCollection.Add(new InHouseSeriesData(rangeCell, header, m_converter));
                                }
                            }
                        }
                    }


                }
            }

            return inHouseDataCollection;
        }

        /// <summary>
        /// The used part of the selection decides which value columns count. Headers are searched
        /// from the leftmost selected column back toward column A, so a selection to the right of
        /// its label column still resolves.
        /// </summary>
        private InHouseSeriesDataCollection FindValidInHouseData(Range range, CancellationToken cancellationToken)
        {
            int height = ValidTemplateCells.Count;
            var inHouseDataCollection = new InHouseSeriesDataCollection();

            using (m_cultureChanger.ChangeCulture())
            {
                //Find all valid columns
                var columns = range.Application.Intersect(range.Worksheet.UsedRange, range);
                // A selection entirely outside the used range gives null and an empty result.
                if (columns == null)
                {
                    return inHouseDataCollection;
                }

                // Collects the column numbers of the used part of the selection.
                var usedRows = new HashSet<int>();
                foreach (Range column in columns.Columns)
                {
                    usedRows.Add(column.Column);
                }

                // For example, with selection D:E and labels in B, startColumn is 4 and the scan
                // below checks D, C, B and stops at B. If no header is found, it stays at the
                // selection's first column.
                var startColumn = usedRows.Min();
                //Need to find a valid header, if the selection is outside a valid header
                for (int column = startColumn; column > 0; column--)
                {
                    var rangeCell = range.Worksheet.Cells[1, column];
                    if (rangeCell.Text.Equals("Series type", StringComparison.OrdinalIgnoreCase))
                    {
                        startColumn = column;
                        break;
                    }
                }


                var endColumn = usedRows.Max();
                var sheet = range.Worksheet;
                var cells = sheet.Cells;
                InHouseSeriesHeader header = null;
                // Headers outside the selection still update the current header, but only selected
                // identifier columns are added. With labels in B and values in C, D and E,
                // selecting D:E yields D and E only.
                for (int column = startColumn; column <= endColumn; column++)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    Range rangeCell = cells[1, column];

                    if (rangeCell.Text.Equals("Series type", StringComparison.OrdinalIgnoreCase)) // Header
                    {
                        IList<Range> headerRanges = new List<Range>();

                        for (int row = 1; row <= height; row++)
                        {
                            Range cell = cells[row, column];
                            if (cell.Text is string cellValue)
                            {
                                // Labels are trimmed here, unlike in the workbook scan, so padded
                                // labels still match.
                                cellValue = cellValue.Trim();
                                if (ValidTemplateCells.ContainsKey(cellValue))
                                    headerRanges.Add(cell);
                            }
                        }

                        header = new InHouseSeriesHeader(headerRanges, m_converter);
                    }
                    else
                    {
                        var rangeText = (rangeCell.Text as string)?.Trim();
                        if (usedRows.Contains(column) && InhouseIdentifier.Equals(rangeText, StringComparison.OrdinalIgnoreCase) && header != null)
                        {
                            inHouseDataCollection.Add(new InHouseSeriesData(rangeCell, header, m_converter));
                        }
                    }
                }
            }

            return inHouseDataCollection;
        }

        /// <summary>
        /// Searches left from column - 1 for the nearest "Series type" column and builds its
        /// header, then checks the given column for the identifier. Returns null when either is
        /// missing.
        /// </summary>
        private InHouseSeriesData FindValidInHouseData(int column)
        {
            var sheet = m_excelApplicationSource.ExcelApplication.ActiveSheet as _Worksheet;
            if (sheet == null)
                throw new InvalidOperationException("The active sheet is not a valid Worksheet.");

            int height = ValidTemplateCells.Count;

            using (m_cultureChanger.ChangeCulture())
            {
                InHouseSeriesHeader header = null;

                for (int startColumn = column - 1; startColumn > 0; startColumn--)
                {
                    Range rangeCell = sheet.Cells[1, startColumn];
                    var rangeText = (rangeCell.Text as string)?.Trim();
                    if (string.Equals(rangeText, "Series type", StringComparison.OrdinalIgnoreCase)) // Header
                    {
                        IList<Range> headerRanges = new List<Range>();

                        for (int row = 1; row <= height; row++)
                        {
                            Range cell = sheet.Cells[row, startColumn];
                            if (cell.Text is string cellValue)
                            {
                                if (!string.IsNullOrEmpty(cellValue) && ValidTemplateCells.ContainsKey(cellValue))
                                    headerRanges.Add(cell);
                            }
                        }

                        header = new InHouseSeriesHeader(headerRanges, m_converter);
                        break;
                    }
                }

                if (header == null)
                    return null;

                // If the given column shows "Is forecast" on the header's last row, the series
                // lives one column left. Example: labels in A, values in B, forecast in C. Passing
                // C finds the header in A, detects the forecast heading and reads the identifier
                // from B.
                if (IsForecastColumn(sheet, column, header))
                {
                    column = column - 1;
                }

                Range identifierCell = sheet.Cells[1, column];
                var identifierText = (identifierCell.Text as string)?.Trim();
                if (InhouseIdentifier.Equals(identifierText, StringComparison.OrdinalIgnoreCase))
                {
                    return new InHouseSeriesData(identifierCell, header, m_converter);
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the cell's Value rather than its Text, on the row given by header.LastHeaderRow.
        /// Only a string equal to "Is forecast", ignoring case and untrimmed, counts.
        /// </summary>
        private static bool IsForecastColumn(_Worksheet sheet, int column, InHouseSeriesHeader header)
        {
            int row = header.LastHeaderRow;
            var cell = sheet.Cells[row, column] as Range;
            var text = cell?.Value as string;
            if (text == null)
            {
                return false;
            }
            if (!text.Equals("Is forecast", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Required: a missing or empty Name throws. The trimmed name must pass
        /// PrimaryNameValidator, and its error message is appended to the exception.
        /// </summary>
        private static string PrimaryName(InHouseSeriesData inHouseData)
        {
            if (inHouseData.TryGetValueFromHeader("Name", out string primaryName) && !string.IsNullOrEmpty(primaryName))
            {
                primaryName = primaryName.Trim();
                var result = PrimaryNameValidator.IsPrimaryNameValid(primaryName, 32);
                if (!result.IsValid)
                {
                    throw new UserErrorException($"There is a problem with the name '{primaryName}' in sheet {inHouseData.SheetName}, column {inHouseData.ColumnAddress}\n{result.ErrorMessage}");
                }

                return primaryName;
            }

            throw new UserErrorException($"No valid primary name found in sheet {inHouseData.SheetName}, column {inHouseData.ColumnAddress}");
        }

        /// <summary>
        /// A missing or empty Storage cell falls back to priv, the template's default. Any other
        /// text must match a loaded definition, and the definition's Name is returned rather than
        /// the cell text.
        /// </summary>
        private string Storage(InHouseSeriesData inHouseData)
        {
            if (inHouseData.TryGetValueFromHeader("Storage", out string storageName) && !string.IsNullOrEmpty(storageName))
            {
                if (!InHouseSeriesViewModel.TryParseStorage(storageName, m_centralDefinitionCollectionSource, out CentralDatabaseDefinition storage))
                {
                    throw new UserErrorException("Not a valid storage name: " + storageName + $" at Column {inHouseData.ColumnAddress} in sheet {inHouseData.SheetName}");
                }

                return storage.Name;
            }

            return "priv";
        }

        /// <summary>
        /// Matches the cell against the frequency descriptions, ignoring case. Missing, empty or
        /// unknown text throws, so frequency is required even though the template defaults it to
        /// Daily.
        /// </summary>
        private static SeriesCalendarFrequency Frequency(InHouseSeriesData inHouseData)
        {
            if (inHouseData.TryGetValueFromHeader("Frequency", out string cellValue) && !string.IsNullOrEmpty(cellValue))
            {
                var frequency = CommonValueDescriptions.SeriesCalendarFrequencies.FirstOrDefault(y => y.Description.Equals(cellValue, StringComparison.OrdinalIgnoreCase));
                if (frequency == null)
                {
                    throw new UserErrorException($"Not a valid frequency: {cellValue}");
                }

                return frequency.Value;
            }

            throw new UserErrorException("No valid frequency found");
        }

        /// <summary>
        /// Parses the Weekdays cell as a Weekdays name ignoring case; Enum.TryParse also accepts
        /// numeric strings. A missing or unparsable cell falls back to MondayToFriday for weekly
        /// series and FullWeek otherwise.
        /// </summary>
        private static Weekdays DayMask(InHouseSeriesData inHouseData, SeriesCalendarFrequency frequency)
        {
            if (inHouseData.TryGetValueFromHeader<string>("Weekdays", out var cellValue) &&
                cellValue != null && Enum.TryParse(cellValue, true, out Weekdays result))
            {
                return result;
            }

            if (frequency == SeriesCalendarFrequency.Weekly)
            {
                return Weekdays.MondayToFriday;
            }

            return Weekdays.FullWeek;
        }

        /// <summary>
        /// Accepts a number or a scale description. Numbers from -18 to 18 are truncated toward
        /// zero by the cast, so 2.7 gives 2 and -1.5 gives -1, and anything outside throws. Text
        /// must match a ScaleMapping description. A missing cell, empty text or another type gives
        /// 0, which leaves values unscaled.
        /// </summary>
        private static int Scale(InHouseSeriesData inHouseData)
        {
            if (inHouseData.TryGetValueFromHeader<object>("Scale", out var cellObject))
            {
                if (cellObject is double value)
                {
                    // We expect the scale to be an integer, but Excel returns numeric cells as floating point numbers.
                    if(value >= -18 && value <= 18)
                    {
                        return (int)value;
                    }

                    throw new UserErrorException($"Scale is not valid: {value}");
                }
                else if (cellObject is string { Length: > 0 } cellValue)
                {
                    var scale = ScaleMapping.AvailableScales.FirstOrDefault(y => y.Description.Equals(cellValue, StringComparison.OrdinalIgnoreCase));
                    if (scale == null)
                    {
                        throw new UserErrorException($"Scale is not valid: {cellValue}");
                    }

                    return scale.Value;
                }
            }

            return 0;

        }

        /// <summary>
        /// Required text. CRLF pairs are replaced first so each becomes one space instead of two,
        /// and the char-array Replace then covers lone CR and LF. Example: "Net\r\nsales" becomes
        /// "Net sales".
        /// </summary>
        private static string Description(InHouseSeriesData inHouseData)
        {
            if (!inHouseData.TryGetValueFromHeader<string>("Description", out var value))
            {
                throw new UserErrorException("Could not find a row containing the description.");
            }

            if (string.IsNullOrEmpty(value))
            {
                throw new UserErrorException("No valid description found. The cell is empty or contains some other data type than text.");
            }

            return value.Replace("\r\n", " ").Replace(new char[] { '\r', '\n' }, ' ');
        }

        /// <summary>
        /// Required. The text is resolved through ParseRegion in the current database language,
        /// blocking on its task with Result. A null result throws ArgumentException naming sheet
        /// and column, which CreateSeries wraps like the other reader errors.
        /// </summary>
        private string Region(InHouseSeriesData inHouseData)
        {
            if (!inHouseData.TryGetValueFromHeader<string>("Country", out var value))
            {
                throw new UserErrorException("Could not find a row containing the region.");
            }

            if (string.IsNullOrEmpty(value))
            {
                throw new UserErrorException("No valid region found. The cell is empty or contains some other data type than text.");
            }

            var regionName = InHouseSeriesViewModel.ParseRegion(value, m_curatedRegionsHelper, m_dbLanguageAccessor.Language).Result;
            if (regionName == null)
            {
                throw new ArgumentException(value + " is not a valid value for attribute: Region, at " + inHouseData.SheetName + " column: " + inHouseData.ColumnAddress);
            }

            return regionName;
        }

        /// <summary>
        /// Required, and returned as typed, with no lookup or trimming.
        /// </summary>
        private static string Category(InHouseSeriesData inHouseData)
        {
            if (!inHouseData.TryGetValueFromHeader<string>("Category", out var cellValue))
            {
                throw new UserErrorException("Could not find a row containing the category.");
            }

            if (string.IsNullOrEmpty(cellValue))
            {
                throw new UserErrorException("No valid category found. The cell is empty or contains some other data type than text.");
            }

            return cellValue;
        }

        /// <summary>
        /// Class falls back to stock when the cell is missing, empty or Not specified. Otherwise it
        /// goes through the curated value list, so the template default Stock is looked up there.
        /// </summary>
        private string Class(InHouseSeriesData inHouseData) => AttributeValueFromHeader(inHouseData, "Class", "Not specified", "stock");

        /// <summary>
        /// An empty result makes CreateMetaData omit Unit; the template default Not specified
        /// yields that.
        /// </summary>
        private string Unit(InHouseSeriesData inHouseData) => AttributeValueFromHeader(inHouseData, "Unit", "Not specified", string.Empty);

        /// <summary>
        /// The template default None maps to empty, so Currency is omitted from the metadata.
        /// </summary>
        private string Currency(InHouseSeriesData inHouseData) => AttributeValueFromHeader(inHouseData, "Currency", "None", string.Empty);

        /// <summary>
        /// Optional: a missing or empty cell gives an empty string, which CreateMetaData skips.
        /// </summary>
        private static string Comment(InHouseSeriesData inHouseData)
        {
            if (inHouseData.TryGetValueFromHeader("Comment", out string result) && !string.IsNullOrEmpty(result))
            {
                return result;
            }

            return string.Empty;
        }

        /// <summary>
        /// Shared rule for curated attributes: missing or empty text, or text equal to
        /// notSpecifiedValue ignoring case, gives defaultValue. Anything else is translated from
        /// its description to its stored value.
        /// </summary>
        private string AttributeValueFromHeader(InHouseSeriesData inHouseData, string headerName, string notSpecifiedValue, string defaultValue)
        {
            if (inHouseData.TryGetValueFromHeader<string>(headerName, out string cellValue)
                && !string.IsNullOrEmpty(cellValue))
            {
                if (cellValue.Equals(notSpecifiedValue, StringComparison.OrdinalIgnoreCase))
                {
                    return defaultValue;
                }

                return AttributeValueFromDescription(headerName, cellValue, inHouseData);
            }

            return defaultValue;
        }

        /// <summary>
        /// Builds the attribute set for one series by calling the attribute readers in order, so
        /// the first missing or invalid one throws and no series is produced. LastValue and
        /// PreviousLastValue are scaled by 10^scale: scale 3 turns 1.5 into 1500, and scale -2
        /// turns 250 into 2.5.
        /// </summary>
        private MetaAttributeCollection CreateMetaData(InHouseSeriesData inhouseData, string primaryName, SeriesCalendarFrequency frequency, DateTime startDate, DateTime endDate, ObservationValue? last, ObservationValue? previous)
        {
            // PrimName prefixes the full storage:name, giving for example ih:mb:priv:GDP.
            var attributes = new MetaAttributeCollection
            {
                { "PrimName", $"ih:mb:{primaryName}" },
                { "EntityType", "TimeSeries" }
            };

            ZallaRen.Analytics.Providers.CentralDatabase.CentralDatabaseSeriesHelper.AddDefaultAttributes(attributes);

            attributes.Add("Frequency", WellKnownAttributeNames.FrequencyToString(frequency));
            attributes.Add("DayMask", (int)DayMask(inhouseData, frequency));
            attributes.Add("StartDate", startDate);
            attributes.Add("Description", Description(inhouseData));
            attributes.Add("Region", Region(inhouseData));
            attributes.Add("IHCategory", Category(inhouseData));
            attributes.Add("Class", Class(inhouseData));

            var scale = Scale(inhouseData);
            attributes.Add("Scale", scale);

            var multiplier = 1d;
            if(scale != 0)
            {
                multiplier = Math.Pow(10, scale);
            }

            // LastValue and LastValueDate are added only when a last observation exists;
            // PreviousLastValue likewise depends on a previous one.
            if (last != null)
            {
                attributes.Add("LastValue", last.Value.Value * multiplier);
                attributes.Add("LastValueDate", endDate);
            }

            if (previous != null)
            {
                attributes.Add("PreviousLastValue", previous.Value.Value * multiplier);
            }

            string unit = Unit(inhouseData);
            if (!string.IsNullOrEmpty(unit))
            {
                attributes.Add("Unit", unit);
            }

            var currency = Currency(inhouseData);
            if (!string.IsNullOrEmpty(currency))
            {
                attributes.Add("Currency", currency);
            }

            var comment = Comment(inhouseData);
            if (!string.IsNullOrEmpty(comment))
            {
                attributes.Add("IHInfo", comment);
            }

            // Called only after every attribute has been added.
            attributes.MakeReadOnly();

            return attributes;
        }

        /// <summary>
        /// Loads the curated value list for the attribute, blocking on the provider's task. It
        /// returns the Value, as a string, of the first entry whose description matches ignoring
        /// case. A null list or no match throws ArgumentException, and the no-match case names the
        /// sheet and column.
        /// </summary>
        private string AttributeValueFromDescription(string attributeName, string attributeValueDescription, InHouseSeriesData inHouseData)
        {
            var descriptions = m_valueProvider.TryGetInHouseValueListForDefinition(attributeName).Result;
            if (descriptions == null)
                throw new ArgumentException(attributeName + "is not a valid attribute name");

            foreach (var item in descriptions)
            {
                if (item.Description.Equals(attributeValueDescription, StringComparison.OrdinalIgnoreCase))
                {
                    return item.Value.ToString();
                }
            }

            throw new ArgumentException(attributeValueDescription + " is not a valid value for attribute: " + attributeName + ", at " + inHouseData.SheetName + " column: " + inHouseData.ColumnAddress);
        }
        #endregion
    }
}

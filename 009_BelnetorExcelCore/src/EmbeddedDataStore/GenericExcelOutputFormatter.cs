/*
 * Writes downloaded time series into an Excel worksheet at the location of an embedded OLE object,
 * in rows or columns as an output definition directs. Initialize supplies the definition and the
 * OLE object and must run before Format. Format clears the previous named range, turns
 * display-only series into error channels, and picks one of four layouts: all series on one shared
 * calendar, or each series on its own calendar, each in row or column orientation. Each layout
 * writes optional titles, metadata headers and values, a date or label axis and the observation
 * values, then autofits columns and registers the written cells as a named range. Failed channels
 * write their error message instead of data, and in the shared-calendar layouts blank channels
 * split the named range into separate areas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.EmbeddedDataStore.SeriesData;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using MetadataInclusion = ZallaRen.Analytics.ExcelEmbeddedDataStore.MetadataInclusion;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using RawResultExcelOutputChannel = Belnetor.Excel.Core.EmbeddedDataStore.SeriesData.RawResultExcelOutputChannel;
using Microsoft.Office.Interop.Excel;

// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    /// <summary>
    /// Implementation of Excel output formatter.
    /// </summary>
    /// <seealso cref="IOutputFormatter"/>
    /// <seealso cref="ExcelOutputFormatter"/>
    public sealed class GenericExcelOutputFormatter : ExcelOutputFormatter
    {
        /// <summary>
        /// EntityState value that TryGetSpecialCaseMeta checks for; a series whose first
        /// EntityState attribute equals it gets true in its IsDiscontinued metadata cell.
        /// </summary>
        private const int DiscontinuedEntityState = 4;

        /// <summary>
        /// Attribute definitions used to look up metadata header descriptions, value presentation
        /// text and dotted attribute path descriptions.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_source;
        /// <summary>
        /// Resolves dotted attribute paths against a series' own attributes when metadata values
        /// are written.
        /// </summary>
        private readonly IRelativeReferenceResolver m_referenceResolver;
        /// <summary>
        /// Passed to the label text and dotted-path value formatting helpers.
        /// </summary>
        private readonly ITitleGenerator m_titleGenerator;
        /// <summary>
        /// Set only by Initialize; Format and every layout helper read it without checks, so
        /// Initialize must run before Format.
        /// </summary>
        private IOutputDefinition m_outputDefinition;

        /// <summary>
        /// Creates an instance of the <see cref="GenericExcelOutputFormatter"/> class.
        /// </summary>
        /// <param name="logger"><see cref="ILogger"/> used to log activity.</param>
        /// <param name="usageCounter"><see cref="IUsageCounter"/> for collecting usage statistics.</param>
        /// <param name="cultureChanger"><see cref="ICultureChanger"/> that makes sure Excel is using the <see cref="CultureInfo.InvariantCulture"/> culture.</param>
        /// <param name="source">The <see cref="IDictionaryAttributeCollectionSource"/> which can be used to format attributes.</param>
        /// <param name="foreground">The <see cref="IForeground"/>.</param>
        /// <param name="referenceResolver">The <see cref="IRelativeReferenceResolver"/> that needs to be used to handle references.</param>
        /// <param name="titleGenerator">The <see cref="ITitleGenerator"/> to used when generating titles.</param>
        public GenericExcelOutputFormatter(ILogger logger, IUsageCounter usageCounter, ICultureChanger cultureChanger, IDictionaryAttributeCollectionSource source, IForeground foreground, IRelativeReferenceResolver referenceResolver, ITitleGenerator titleGenerator)
            : base(logger, oleObject: null, usageCounter: usageCounter, cultureChanger: cultureChanger, foreground: foreground)
        {
            // The base is given no OLE object here; Initialize sets OleObject later.
            m_titleGenerator = titleGenerator;
            m_source = source;
            m_referenceResolver = referenceResolver;
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="outputDefinition">The <see cref="IOutputDefinition"/> containing all settings to use when formatting the data.</param>
        /// <param name="oleObject">The <see cref="IOleObjectFacade"/> to put the data in.</param>
        public void Initialize(IOutputDefinition outputDefinition, IOleObjectFacade oleObject)
        {
            // A null definition is rejected. The OLE object is stored as given, and every layout
            // method reads its Parent sheet, its Application and its range names.
            m_outputDefinition = outputDefinition ?? throw new ArgumentNullException(nameof(outputDefinition));
            OleObject = oleObject;
        }

        /// <inheritdoc/>
        public override async Task Format(TitleGeneratorResult titleGeneratorResult, object data, TitleMode titleMode, IExcelWindowFacade window)
        {
            // Any other payload type, including null, is rejected before anything in the sheet is
            // touched.
            if (!(data is IEnumerable<IExcelOutputChannel> channels))
            {
                throw new ArgumentException("Data contains no channels to process.", nameof(data));
            }

            try
            {
                // ClearNamedRange runs before the empty-channel check, so it happens even when
                // there is nothing new to write.
                await ClearNamedRange(m_outputDefinition).ConfigureAwait(false);

                // Channels are copied into an array so display-only entries can be replaced in
                // place while keeping their positions, which the title and blank-gap handling
                // depends on.
                var array = channels.ToArray();
                for (var i = 0; i < array.Length; i++)
                {
                    var channel = array[i];
                    if (IsDisplayOnly(channel.MetaAttributes))
                    {
                        // The replacement wraps a download failure with a fixed message and keeps
                        // the series' preferred name, or an empty name when the channel has no
                        // series.
                        array[i] = new RawResultExcelOutputChannel(new DownloadResult<Series>(new ZallaRen.Communication.Download.DownloadException("Series is for display purposes only and cannot be exported to Excel")), channel.Series?.PreferredName() ?? string.Empty);
                    }
                }

                // An empty input returns here, after the old range was cleared, writing nothing.
                if (array.Length == 0)
                {
                    return;
                }

                // Title, label and value row and column indices are derived once from the
                // definition, OLE object, title mode and title result, and are shared by whichever
                // layout runs.
                var layoutDefinition = new ExcelLayoutDefinition(m_outputDefinition, OleObject, titleMode, titleGeneratorResult);

                // A calendar is only found when some non-blank, error-free channel has a series
                // with a calendar; otherwise every channel is written as an error label.
                if (!TryGetCalendarFromChannels(array, out SeriesCalendar calendar))
                {
                    // no valid series was available
                    var col = m_outputDefinition.FixedColumnIndex.HasValue && m_outputDefinition.FixedRowIndex.HasValue ? m_outputDefinition.FixedColumnIndex.Value : OleObject.StartColumn;
                    // The fixed position is used only when both the fixed column and the fixed row
                    // are set; with either one missing, both fall back to the OLE object's start
                    // cell.
                    var row = m_outputDefinition.FixedColumnIndex.HasValue && m_outputDefinition.FixedRowIndex.HasValue ? m_outputDefinition.FixedRowIndex.Value : OleObject.StartRow;

                    WriteErrorLabels(array, col, row);
                    return;
                }

                // With a common calendar all series share one date axis; otherwise each series is
                // written against its own calendar with its own date row or column.
                if (m_outputDefinition.UsesCommonCalendar)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug($"Output:{m_outputDefinition.OutputOrientation} StartColumn={layoutDefinition.StartColumnIndex}, StartRow={layoutDefinition.StartRowIndex}");
                    }

                    if (m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row)
                    {
                        CreateRowOutput(array, titleGeneratorResult, layoutDefinition, calendar, titleMode);
                    }
                    else
                    {
                        CreateColumnOutput(array, titleGeneratorResult, layoutDefinition, calendar, titleMode);
                    }
                }
                else if (m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row)
                {
                    CreateRawRowOutput(array, titleGeneratorResult, layoutDefinition, titleMode);
                }
                else
                {
                    CreateRawColumnOutput(array, titleGeneratorResult, layoutDefinition, titleMode);
                }
            }
            catch (COMException e)
            {
                // Only this one COM error code is turned into a user error; any other COM error is
                // rethrown unchanged, and non-COM exceptions pass through untouched.
                if (e.ErrorCode == unchecked((int)0x800A03EC))
                {
                    // The longer hint about read-only or locked cells is used only when the
                    // message text itself contains the code.
                    if (e.Message.Contains("0x800A03EC"))
                    {
                        throw new ZallaRen.Common.UserErrorException("There was an error updating the sheet. The most common cause is that the sheet is readonly, is locked for editing or contains locked cells in the data range.", e);
                    }
                    else
                    {
                        throw new ZallaRen.Common.UserErrorException("There was an error updating the sheet", e);
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes each series on its own pair of rows, a date row above a value row, each against
        /// its own calendar. Blank channels and written series both advance two rows. Unique titles
        /// sit in the start column, and metadata values fill the start of each value row before the
        /// observations. The written block becomes a named range called after the OLE object's name
        /// with spaces removed.
        /// </summary>
        private void CreateRawRowOutput(IEnumerable<IExcelOutputChannel> channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, TitleMode titleMode)
        {
            try
            {
                // Column limit of the running Excel application, used below to cap how many
                // observations fit on one row.
                var maxColumns = OleObject.Application.GetMaximumNumberOfColumns();
                var namedRange = OleObject.Name.Replace(oldValue: " ", newValue: string.Empty);
                var sheet = OleObject.Parent;
                // Unique titles are consumed in order, one per non-blank channel; the enumerator
                // also advances for failed channels, so later titles stay with their own series.
                using (var uniqueTitleEnumerator = titleGeneratorResult.UniqueTitles.GetEnumerator())
                {
                    if (layout.PrintCommonTitle)
                    {
                        sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value = titleGeneratorResult.CommonTitle;
                    }

                    var maxExcelColumn = layout.StartColumnIndex;

                    // Metadata headers are written once across the first label row; their count
                    // widens the named range's right edge.
                    var xOffset = WriteMetaHeaders(layout.LabelRowIndex, layout.ValueColumnIndex, sheet, columns: false, out _);

                    var yOffset = 0;
                    // Start and end come from the definition or from referenced cells; each series
                    // converts them to indices in its own calendar below.
                    var actualStart = GetActualStartingPoint(m_outputDefinition);
                    var actualEnd = GetActualEndPoint(m_outputDefinition);
                    bool? foundPercentage = null;
                    foreach (var channel in channels)
                    {
                        var col = layout.ValueColumnIndex;
                        if (channel.IsBlank)
                        {
                            yOffset += 2;
                        }
                        else
                        {
                            uniqueTitleEnumerator.MoveNext();
                            var row = layout.ValueRowIndex + yOffset;
                            var labelRow = layout.LabelRowIndex + yOffset;
                            if (string.IsNullOrEmpty(channel.ErrorMessage))
                            {
                                var series = channel.Series;
                                var start = actualStart.GetCalendarIndex(series.Calendar);
                                var end = actualEnd.GetCalendarIndex(series.Calendar, endOfInterval: true);
                                // count is the index span, so count + 1 observations are written;
                                // start 10 and end 13 give count 3 and four cells. A negative
                                // count means the end precedes the start in this series' calendar,
                                // and the series is skipped.
                                var count = end - start;

                                if (count < 0)
                                {
                                    continue;
                                }

                                // Checks the far end of this row against the limits the base class
                                // enforces before anything for this series is written.
                                AssertRequestedRangeIsSupportedByExcel(row, layout.StartColumnIndex + count + xOffset);

                                if (layout.PrintUniqueTitles)
                                {
                                    SetTitle(sheet.Cells[layout.UniqueTitleRowIndex + yOffset, layout.StartColumnIndex], uniqueTitleEnumerator.Current, series.PrimaryName);
                                }

                                // Metadata values fill the first cells of the value row, and col
                                // moves right past them so dates and values start after them.
                                col += WriteMetaValues(row, col, sheet, series, columns: false);

                                // Caps the span to what remains right of the start column: with
                                // 16384 columns and start column 2 the cap is 16382, and an
                                // oversized count becomes 16381, giving 16382 cells.
                                var maxColumnCount = maxColumns - layout.StartColumnIndex;
                                if (count > maxColumnCount)
                                {
                                    count = maxColumnCount - 1;
                                }

                                var calendar = series.Calendar;
                                // The first series' date row decides foundPercentage; later date
                                // rows pass force when that first result was false, and every
                                // value row uses the first result for its number format.
                                var isPercentage = CreateDateColumn(calendar, labelRow, col, start, end, sheet, rows: true, force: foundPercentage is not null && !foundPercentage.Value, hasExtraRow: true);
                                if (foundPercentage is null)
                                {
                                    foundPercentage = isPercentage;
                                }

                                var valueRange = CreateRange(sheet, sheet.Cells[row, col], sheet.Cells[row, col + count]);

                                var outputReverse = m_outputDefinition.OutputOrder == ExcelOutputOrder.NewValuesFirst;
                                // Values go into row 0; with NewValuesFirst the observation at
                                // offset i lands at count - i, so for count 3 the first
                                // observation is written last.
                                var valueArray = new object[2, count + 1];
                                for (var obsIndex = 0; obsIndex < count + 1; obsIndex++)
                                {
                                    // Observations are addressed by calendar index, so offset 0 is
                                    // the observation at the start index.
                                    var observation = series.Observations[obsIndex + start];
                                    // Missing observations become Excel's #N/A error when the
                                    // definition asks for it, otherwise null, which leaves the
                                    // cell empty.
                                    var value = observation.IsMissing
                                        ? m_outputDefinition.ExcelMissingValueOutput == ExcelMissingValueOutput.NotAvailable ? CvErr(CvErrEnum.ErrNA) : (object)null
                                        : observation.Value;

                                    if (outputReverse)
                                    {
                                        valueArray[0, count - obsIndex] = value;
                                    }
                                    else
                                    {
                                        valueArray[0, obsIndex] = value;
                                    }
                                }

                                SetValuesToRange(valueRange, XlRangeValueDataType.xlRangeValueDefault, valueArray);
                                // foundPercentage was set above on the first written series, so it
                                // has a value here.
                                SetNumberFormatOnRange(valueRange, foundPercentage!.Value);

                                // Tracks the rightmost value column so far; together with the
                                // metadata count it gives the named range's right edge.
                                var maxColumn = layout.ValueColumnIndex + count;
                                if (maxColumn > maxExcelColumn)
                                {
                                    maxExcelColumn = maxColumn;
                                }
                            }
                            else
                            {
                                // A failed channel writes its message one column left of the value
                                // column, in its value row, and writes no dates.
                                sheet.Cells[row, col - 1].Value = channel.ErrorMessage;
                            }

                            yOffset += 2;
                        }
                    }

                    // yOffset has already stepped past the last channel, so subtracting 2 gives
                    // that channel's value row.
                    var endRow = layout.ValueRowIndex + (yOffset - 2);

                    var range = CreateRange(sheet, sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex], sheet.Cells[endRow, maxExcelColumn + xOffset]);
                    if (ApplyFormatting)
                    {
                        // Autofit failures are logged and swallowed, so a formatting problem does
                        // not abort the export.
                        try
                        {
                            range.EntireColumn.AutoFit();
                        }
                        catch (COMException e)
                        {
                            Logger.LogWarning(e, "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                        }
                    }

                    // The named range spans from the common title cell to the last value row and
                    // the rightmost column.
                    CreateNamedRange(sheet, range, namedRange);
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown, so Format can still translate COM errors.
                Logger.LogWarning(e, "Exception when formatting to excel.");
                throw;
            }
        }

        /// <summary>
        /// Column counterpart of the raw layout: each series takes two columns, its own dates on
        /// the left and its values on the right, and every channel, blank or not, moves two columns
        /// right. Metadata headers run down the start column from the value row, each series'
        /// metadata values sit in its value column, and its dates and values start below them.
        /// </summary>
        private void CreateRawColumnOutput(IEnumerable<IExcelOutputChannel> channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, TitleMode titleMode)
        {
            try
            {
                using (var uniqueTitleEnumerator = titleGeneratorResult.UniqueTitles.GetEnumerator())
                {
                    // Lowest value row reached by any series, seeded with the unique title row.
                    var maxEnd = layout.UniqueTitleRowIndex;
                    var sheet = OleObject.Parent;
                    // The returned header count becomes yOffset, which extends the named range's
                    // bottom edge.
                    var yOffset = WriteMetaHeaders(layout.ValueRowIndex, layout.StartColumnIndex, sheet, columns: true, out var xOffset);

                    if (layout.PrintCommonTitle)
                    {
                        sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value = titleGeneratorResult.CommonTitle;
                    }

                    // maxExcelColumn is each channel's date column; its value column is one to the
                    // right.
                    var maxExcelColumn = layout.StartColumnIndex;

                    var actualStart = GetActualStartingPoint(m_outputDefinition);
                    var actualEnd = GetActualEndPoint(m_outputDefinition);
                    bool? foundPercentage = null;
                    foreach (var channel in channels)
                    {
                        var row = layout.ValueRowIndex;
                        if (channel.IsBlank)
                        {
                            maxExcelColumn += 2;
                        }
                        else
                        {
                            uniqueTitleEnumerator.MoveNext();
                            if (string.IsNullOrEmpty(channel.ErrorMessage))
                            {
                                var series = channel.Series;
                                if (layout.PrintUniqueTitles)
                                {
                                    SetTitle(sheet.Cells[layout.UniqueTitleRowIndex, maxExcelColumn + 1], uniqueTitleEnumerator.Current, series.PrimaryName);
                                }

                                // The series' metadata values fill the rows beside the header
                                // rows, and row moves down past them so dates and values start
                                // below.
                                row += WriteMetaValues(row, maxExcelColumn + 1, sheet, series, columns: true);

                                var start = actualStart.GetCalendarIndex(series.Calendar);
                                var end = actualEnd.GetCalendarIndex(series.Calendar, endOfInterval: true);
                                var count = end - start;

                                // A series whose end precedes its start still takes its two
                                // columns but writes no dates or values.
                                if (count < 0)
                                {
                                    maxExcelColumn += 2;
                                    continue;
                                }

                                // Checks the last value cell, including the metadata header rows,
                                // before writing.
                                AssertRequestedRangeIsSupportedByExcel(row + count + yOffset, maxExcelColumn + 1);

                                // Dates go in the column left of the values, from the same row;
                                // the pattern on foundPercentage sets force only after an earlier
                                // series found no percentage.
                                var isPercentage = CreateDateColumn(series.Calendar, row, maxExcelColumn, start, end, sheet, rows: false, force: foundPercentage is bool percentage && !percentage, hasExtraRow: true);
                                if (foundPercentage is null)
                                {
                                    foundPercentage = isPercentage;
                                }

                                var valueRange = CreateRange(sheet, sheet.Cells[row, maxExcelColumn + 1], sheet.Cells[row + count, maxExcelColumn + 1]);
                                // Values fill column 0; with NewValuesFirst the first observation
                                // is written last.
                                var valueArray = new object[count + 1, 2];
                                var outputReverse = m_outputDefinition.OutputOrder == ExcelOutputOrder.NewValuesFirst;
                                for (var obsIndex = 0; obsIndex < count + 1; obsIndex++)
                                {
                                    var observation = series.Observations[obsIndex + start];
                                    var value = observation.IsMissing
                                        ? m_outputDefinition.ExcelMissingValueOutput == ExcelMissingValueOutput.NotAvailable ? CvErr(CvErrEnum.ErrNA) : (object)null
                                        : observation.Value;

                                    if (outputReverse)
                                    {
                                        valueArray[count - obsIndex, 0] = value;
                                    }
                                    else
                                    {
                                        valueArray[obsIndex, 0] = value;
                                    }

                                    row++;
                                }

                                SetValuesToRange(valueRange, XlRangeValueDataType.xlRangeValueDefault, valueArray);
                                SetNumberFormatOnRange(valueRange, foundPercentage!.Value);

                                if (ApplyFormatting)
                                {
                                    try
                                    {
                                        valueRange.Columns.AutoFit();
                                    }
                                    catch (COMException e)
                                    {
                                        Logger.LogWarning(e, "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                                    }
                                }

                                // Bottom of this series' values measured from the value row
                                // without the metadata rows; yOffset is added back when the named
                                // range is built.
                                var endRow = layout.ValueRowIndex + count;
                                if (endRow > maxEnd)
                                {
                                    maxEnd = endRow;
                                }
                            }
                            else
                            {
                                // A failed channel writes its message in its value column, and the
                                // range is kept at least two rows below the start row.
                                sheet.Cells[row, maxExcelColumn + 1].Value = channel.ErrorMessage;
                                if (maxEnd < layout.StartRowIndex + 2)
                                {
                                    maxEnd = layout.StartRowIndex + 2;
                                }
                            }

                            maxExcelColumn += 2;
                        }
                    }

                    // The range ends at the deepest value row plus the metadata row count, and at
                    // the last value column, one left of the advanced maxExcelColumn.
                    var namedRangeEndRow = maxEnd + yOffset;
                    var range = CreateRange(sheet, sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex], sheet.Cells[namedRangeEndRow, maxExcelColumn - 1]);
                    CreateNamedRange(sheet, range, OleObject.RangeName);
                }
            }
            catch (Exception e)
            {
                // Logged only at debug level here before rethrowing to Format.
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug(e, "Exception when formatting to excel.");
                }

                throw;
            }
        }

        /// <summary>
        /// Converts a point in time to an index in the shared calendar, turning an
        /// ArgumentException into a user error that quotes the expression.
        /// </summary>
        private static int GetCalendarIndexFromPointInTime(SeriesCalendar calendar, PointInTime pointInTime, bool endOfInterval)
        {
            try
            {
                return pointInTime.GetCalendarIndex(calendar, endOfInterval);
            }
            catch (ArgumentException e)
            {
                throw new ZallaRen.Common.UserErrorException("Unable to use the expression '" + pointInTime + "' to limit data range.", e);
            }
        }

        /// <summary>
        /// Writes all series against one shared calendar: a single date or label column at the
        /// start column, then one value column per channel to its right, with blank channels
        /// leaving an empty column. Common and unique titles go above the columns, metadata headers
        /// and values sit under the value row, and the used columns are collected into areas split
        /// at blanks for autofit and the named range.
        /// </summary>
        private void CreateColumnOutput(IExcelOutputChannel[] channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, SeriesCalendar calendar, TitleMode titleMode)
        {
            // A calendar with Frequency 0 gets an ordinal column of labels from the series instead
            // of dates.
            var dateCalendar = calendar.Frequency == 0;
            var actualStart = GetActualStartingPoint(m_outputDefinition);
            var actualEnd = GetActualEndPoint(m_outputDefinition);

            var start = GetCalendarIndexFromPointInTime(calendar, actualStart, endOfInterval: false);
            var end = GetCalendarIndexFromPointInTime(calendar, actualEnd, endOfInterval: true);
            // count is the index span, so count + 1 rows are written per series; a negative span
            // writes nothing at all, not even titles.
            var count = end - start;
            if (count < 0)
            {
                return;
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Series: StartIndex:{start}, EndIndex={end}, Count={count}");
            }

            // Checks the bottom of the value rows and the rightmost channel column before writing.
            AssertRequestedRangeIsSupportedByExcel(layout.ValueRowIndex + count, layout.StartColumnIndex + channels.Length);

            var sheet = OleObject.Parent;
            // xOffset holds the number of metadata header rows here and pushes the axis down below
            // them; hasMeta decides whether per-series metadata values are written.
            var xOffset = WriteMetaHeaders(layout.ValueRowIndex, layout.StartColumnIndex, sheet, columns: true, out var hasMeta);
            bool isPercentage;

            if (dateCalendar)
            {
                // Labels start below the metadata header rows in the start column.
                isPercentage = CreateOrdinalColumn(channels, layout.ValueRowIndex + xOffset, layout.StartColumnIndex, start, end, sheet, rows: false);
            }
            else
            {
                isPercentage = CreateDateColumn(calendar, layout.ValueRowIndex + xOffset, layout.StartColumnIndex, start, end, sheet, rows: false, force: false, hasExtraRow: true);
            }

            var uniqueTitles = titleGeneratorResult.UniqueTitles;
            if (layout.PrintCommonTitle)
            {
                if (layout.HasMultipleCommonTitles)
                {
                    var channelIndex = 0;
                    // Each common title goes above the column of the next non-blank channel: for
                    // channels [A, blank, B] and titles [t1, t2], t1 lands at start column + 1 and
                    // t2 at start column + 3, matching each channel's value column.
                    foreach (var commonTitle in ((MultipleCommonTitleGeneratorResult)titleGeneratorResult).CommonTitles)
                    {
                        while (IsBlankChannel(channels, ref channelIndex))
                        {
                            channelIndex++;
                        }

                        sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex + channelIndex + 1].Value = commonTitle;
                        channelIndex++;
                    }
                }
                else
                {
                    sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value = titleGeneratorResult.CommonTitle;
                }
            }

            var maxColumn = layout.StartColumnIndex;
            // Collects rectangular areas of written cells; the first area starts at the common
            // title row in the start column, so it includes the axis column.
            var excelRangeCollector = new ExcelRangeCollector();
            excelRangeCollector.StartRange(layout.CommonTitleRowIndex, layout.StartColumnIndex);
            var uniqueOrdinal = 0;

            for (var channelNo = 0; channelNo < channels.Length; channelNo++)
            {
                var row = layout.ValueRowIndex;
                var channel = channels[channelNo];

                // maxColumn grows for every channel, blank or not, so channel n always writes to
                // start column + n + 1.
                maxColumn++;

                if (channel.IsBlank)
                {
                    // A blank closes the current area at the last value row and the column before
                    // the blank.
                    if (!excelRangeCollector.IsEnded)
                    {
                        excelRangeCollector.EndRange(layout.ValueRowIndex + count + xOffset, maxColumn - 1);
                    }

                    continue;
                }

                if (excelRangeCollector.IsEnded)
                {
                    // An area opened after a blank starts at the unique title row, one row higher
                    // when multiple common titles are shown.
                    var uniqueTitleRow = layout.UniqueTitleRowIndex;
                    if (layout.HasMultipleCommonTitles)
                    {
                        uniqueTitleRow--;
                    }

                    excelRangeCollector.StartRange(uniqueTitleRow, maxColumn);
                }

                string uniqueTitle;

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Processing Channel at index={channelNo}, column={maxColumn}, row={row}, channel={channel.Description}");
                }

                if (!string.IsNullOrEmpty(channel.ErrorMessage))
                {
                    Logger.LogDebug($"Error channel at index={channelNo}, Message={channel.ErrorMessage}");
                    // A failed channel shows its message in the unique title row and still takes a
                    // unique title slot, so later titles stay with their channels.
                    sheet.Cells[layout.UniqueTitleRowIndex, maxColumn].Value = channel.ErrorMessage;
                    uniqueOrdinal++;
                    continue;
                }

                if (layout.PrintUniqueTitles)
                {
                    // Titles are taken by ordinal among non-blank channels; a missing title gives
                    // an empty string.
                    uniqueTitle = GetUniqueTitleForChannel(uniqueTitles, uniqueOrdinal++);
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug($"Setting Unique title to {uniqueTitle}");
                    }

                    SetTitle(sheet.Cells[layout.UniqueTitleRowIndex, maxColumn], uniqueTitle, channel.Series.PrimaryName);
                }

                if (hasMeta)
                {
                    row += WriteMetaValues(row, maxColumn, sheet, channel.Series, columns: true);
                }

                // Each series is read at the shared calendar's indices, giving count + 1 values in
                // one column.
                var values = GetValuesForSeries(channel.Series, count, start, m_outputDefinition.ExcelMissingValueOutput);

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Got {values.Length} values from GetValuesForSeries(Series, {count}, {start}, {m_outputDefinition.ExcelMissingValueOutput})");
                }

                var valueRange = CreateRange(sheet, sheet.Cells[row, maxColumn], sheet.Cells[row + count, maxColumn]);
                SetValuesToRange(valueRange, XlRangeValueDataType.xlRangeValueDefault, values);
                SetNumberFormatOnRange(valueRange, isPercentage);

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Channel at index {channelNo} processed");
                }

                // With OnlyAdjustColumnWidthForValues only value columns are autofitted here;
                // otherwise the collected areas' entire columns are autofitted once at the end.
                if (m_outputDefinition.OnlyAdjustColumnWidthForValues && ApplyFormatting)
                {
                    TryAutoFitColumns(valueRange);
                }
            }

            if (!excelRangeCollector.IsEnded)
            {
                // Closes the last open area at the final value row and the last channel column.
                excelRangeCollector.EndRange(layout.ValueRowIndex + count + xOffset, maxColumn);
            }

            var ranges = CreateRanges(sheet, excelRangeCollector.Ranges);
            if (!m_outputDefinition.OnlyAdjustColumnWidthForValues && ApplyFormatting)
            {
                TryAutoFitColumns(ranges);
            }

            // All areas form one named range under the OLE object's range name.
            CreateNamedRange(sheet, ranges, OleObject.RangeName);
        }

        /// <summary>
        /// Uses the referenced workbook cell when that option is on and a cell is named, taking the
        /// last value of a multi-cell range; any failure reading it becomes a user error naming the
        /// cell. Otherwise the definition's EndDate is used.
        /// </summary>
        private PointInTime GetActualEndPoint(IOutputDefinition outputDefinition)
        {
            if (outputDefinition.UseCellReferenceForEndDate && !string.IsNullOrEmpty(outputDefinition.EndDateCell))
            {
                try
                {
                    return RangeToPointInTime(OleObject.Application.GetWorkbookRange(outputDefinition.EndDateCell), last => last.LastOrDefault());
                }
                catch (Exception e)
                {
                    throw new ZallaRen.Common.UserErrorException("Failed to find a valid date for End from the range defined: '" + outputDefinition.EndDateCell + "'.", e);
                }
            }
            else
            {
                return outputDefinition.EndDate;
            }
        }
        /// <summary>
        /// Value2 is read first to tell a multi-cell range, which yields an object[,], from a
        /// single cell; the selector picks one flattened value, while a single cell is re-read
        /// through Value, which returns date-formatted cells as DateTime.
        /// </summary>
        private static PointInTime RangeToPointInTime(IExcelRangeFacade range, Func<IEnumerable<object>, object> select)
        {
            var value = range.Value2;
            if (value is object[,] array)
            {
                value = select(array.FlattenArray<object>());
            }
            else
            {
                value = range.Value;
            }

            if (value is DateTime time)
            {
                return new PointInTime(time);
            }
            else
            {
                // Null or an empty string gives an empty point in time; anything else is parsed
                // from its text in the current culture.
                if (value == null || string.Empty.Equals(value))
                {
                    return PointInTime.Empty;
                }
                else
                {
                    return new PointInTime(value.ToString(), CultureInfo.CurrentCulture);
                }
            }
        }
        /// <summary>
        /// Mirror of GetActualEndPoint for the start, taking the first value of a multi-cell range
        /// and falling back to StartDate.
        /// </summary>
        private PointInTime GetActualStartingPoint(IOutputDefinition outputDefinition)
        {
            if (outputDefinition.UseCellReferenceForStartDate && !string.IsNullOrEmpty(outputDefinition.StartDateCell))
            {
                try
                {
                    return RangeToPointInTime(OleObject.Application.GetWorkbookRange(outputDefinition.StartDateCell), first => first.FirstOrDefault());
                }
                catch (Exception e)
                {
                    throw new ZallaRen.Common.UserErrorException("Failed to find a valid date for Start from the range defined: '" + outputDefinition.StartDateCell + "'.", e);
                }
            }
            else
            {
                return outputDefinition.StartDate;
            }
        }

        /// <summary>
        /// Reports whether the channel at index is blank; the index itself is not changed.
        /// </summary>
        private static bool IsBlankChannel(IExcelOutputChannel[] channels, ref int index)
        {
            return channels[index].IsBlank;
        }

        /// <summary>
        /// Writes the unique title into the cell, first as a hyperlink to series information when
        /// the primary name is set and not an in-house identifier, links are enabled and the title
        /// is non-empty. The link address embeds the primary name escaped with
        /// Uri.EscapeDataString.
        /// </summary>
        private void SetTitle(IExcelRangeFacade excelRangeFacade, string uniqueTitle, string primaryName)
        {
            if (!string.IsNullOrEmpty(primaryName) && !Identifier.IsInHouse(primaryName) && m_outputDefinition.TitlesAsLink && !string.IsNullOrEmpty(uniqueTitle))
            {
                var escapedName = Uri.EscapeDataString(primaryName);
                var link = string.Format(CultureInfo.InvariantCulture, "https://r.seriesvendor.example/series/{0}/time%20series%20information", escapedName);

                // Max link text is 255 sings
                string linkText;

                linkText = "Show series information for " + uniqueTitle;

                // Link text is kept under 255 characters by dropping words from its middle.
                if (linkText.Length >= 255)
                {
                    linkText = TextLineWithEllipsis.ReduceWordsMiddle(linkText, text => text.Length < 255);
                }

                excelRangeFacade.SetValueAsLink(uniqueTitle, linkText, link);
            }

            // The plain title value is set in every case, after any link.
            excelRangeFacade.Value = uniqueTitle;
        }

        /// <summary>
        /// Writes each channel's error message starting two rows below the start, down successive
        /// rows in row orientation or across successive columns otherwise, then names and autofits
        /// the block; with start row 5 and three channels in row orientation, messages go to rows
        /// 7, 8 and 9.
        /// </summary>
        private void WriteErrorLabels(IExcelOutputChannel[] channels, int startColumn, int startRow)
        {
            if (channels.Length == 0)
            {
                return;
            }

            var rows = m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row;
            var maxRow = startRow + 2;
            var maxColumn = startColumn;

            var sheet = OleObject.Parent;
            IExcelRangeFacade firstRange = null;
            IExcelRangeFacade lastRange = null;
            for (var channelNo = 0; channelNo < channels.Length; channelNo++)
            {
                lastRange = sheet.Cells[maxRow, maxColumn];
                if (channelNo == 0)
                {
                    firstRange = lastRange;
                }

                lastRange.Value = channels[channelNo].ErrorMessage;
                sheet.Cells[maxRow, maxColumn].Value = channels[channelNo].ErrorMessage;

                if (rows)
                {
                    maxRow++;
                }
                else
                {
                    maxColumn++;
                }
            }

            if (firstRange == null)
            {
                return;
            }

            var range = sheet.GetRange(firstRange, lastRange);
            CreateNamedRange(sheet, range, OleObject.RangeName);
            TryAutoFitColumns(range);
        }

        /// <summary>
        /// Writes the axis for a calendar with Frequency 0: one cell per calendar index, labelled
        /// from the first channel whose series has labels, or with the raw index when none has.
        /// Here count is the number of cells, end - start + 1, so indices 5 to 7 give three cells.
        /// Callers keep the HasHeaderColumnMoved result as their percentage flag.
        /// </summary>
        private bool CreateOrdinalColumn(IEnumerable<IExcelOutputChannel> channels, int row, int column, int startIndex, int endIndex, IExcelWorksheetFacade sheet, bool rows)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Creating date column, row={row}, column={column}, startIndex={startIndex}, endIndex={endIndex}, rows={rows}");
            }

            var count = endIndex - startIndex + 1;
            if (count < 0)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"The observation range is not valid, start index: {startIndex}, end index: {endIndex}");
                }

                return false;
            }

            var outputReverse = m_outputDefinition.OutputOrder == ExcelOutputOrder.NewValuesFirst;
            var firstChannel = channels.FirstOrDefault(a => a.Series?.Labels is not null);

            IExcelRangeFacade range;
            object values;
            if (rows)
            {
                // Row orientation uses a one-dimensional array, filling the cells to the right.
                range = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row, column + count - 1]);
                var valueArray = new object[count];

                for (var i = startIndex; i <= endIndex; i++)
                {
                    var value = GetOrdinalValueLabel(firstChannel, i);

                    if (outputReverse)
                    {
                        // Reversal maps index i to count - 1 - (i - startIndex); for indices 5 to
                        // 7, index 5 goes to slot 2.
                        valueArray[count - 1 - (i - startIndex)] = value;
                    }
                    else
                    {
                        valueArray[i - startIndex] = value;
                    }
                }

                values = valueArray;
            }
            else
            {
                range = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row + count - 1, column]);
                var valueArray = new object[count, 1];

                for (var i = startIndex; i <= endIndex; i++)
                {
                    var value = GetOrdinalValueLabel(firstChannel, i);

                    if (outputReverse)
                    {
                        valueArray[count - 1 - (i - startIndex), 0] = value;
                    }
                    else
                    {
                        valueArray[i - startIndex, 0] = value;
                    }
                }

                values = valueArray;
            }

            SetValuesToRange(range, XlRangeValueDataType.xlRangeValueDefault, values);

            if (ApplyFormatting)
            {
                TryAutoFitColumns(range);
            }

            return HasHeaderColumnMoved(range, !rows);
        }

        /// <summary>
        /// Without a labelled channel the calendar index itself is shown; otherwise the label at
        /// that index is turned into descriptive text.
        /// </summary>
        private object GetOrdinalValueLabel(IExcelOutputChannel firstChannel, int index)
        {
            if (firstChannel == null)
            {
                return index;
            }

            return GetValueLabel(firstChannel.Series.Labels[index]);
        }

        /// <summary>
        /// Autofit failures on this range are only logged.
        /// </summary>
        private void TryAutoFitColumns(IExcelRangeFacade range)
        {
            try
            {
                range.Columns.AutoFit();
            }
            catch (COMException e)
            {
                Logger.LogWarning(e, "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
            }
        }

        /// <summary>
        /// A failure on one range stops fitting of the remaining ranges and is only logged.
        /// </summary>
        private void TryAutoFitColumns(IEnumerable<IExcelRangeFacade> ranges)
        {
            try
            {
                foreach (var range in ranges)
                {
                    range.EntireColumn.AutoFit();
                }
            }
            catch (COMException e)
            {
                Logger.LogWarning(e, "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
            }
        }

        /// <summary>
        /// A null label collection gives an empty string; otherwise the full description is built
        /// in the current culture.
        /// </summary>
        [return: MaybeNull]
        private string GetValueLabel(MetaAttributeCollection meta)
        {
            if (meta == null)
            {
                return string.Empty;
            }

            return ValueLabels.GetFullDescriptionFromMeta(meta, CultureInfo.CurrentCulture, frequencyLanguageProvider: null, language: null, titleGenerator: m_titleGenerator);
        }

        /// <summary>
        /// Builds one series' value column: length is the index span, so length + 1 cells, read at
        /// calendar indices from startIndex on. Missing observations become #N/A or null per
        /// missingValueOutput, and NewValuesFirst reverses the order, so with length 2 the first
        /// observation lands in row 2.
        /// </summary>
        private object[,] GetValuesForSeries(Series series, int length, int startIndex, ExcelMissingValueOutput missingValueOutput)
        {
            var values = new object[length + 1, 1];
            var outputReverse = m_outputDefinition.OutputOrder == ExcelOutputOrder.NewValuesFirst;

            for (var i = 0; i < length + 1; i++)
            {
                var observation = series.Observations[i + startIndex];
                var value = observation.IsMissing
                    ? missingValueOutput == ExcelMissingValueOutput.NotAvailable ? CvErr(CvErrEnum.ErrNA) : null
                    : (object)observation.Value;

                if (outputReverse)
                {
                    values[length - i, 0] = value;
                }
                else
                {
                    values[i, 0] = value;
                }
            }

            return values;
        }

        /// <summary>
        /// Writes all series against one shared calendar in rows: one date or label row at the
        /// label row and one value row per channel below it, blank channels leaving an empty row.
        /// Titles sit in the start column, shifted one column when there are multiple common
        /// titles, metadata values precede the observations in each row, and written rows are
        /// collected into areas split at blanks for autofit and the named range.
        /// </summary>
        private void CreateRowOutput(IExcelOutputChannel[] channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, SeriesCalendar calendar, TitleMode titleMode)
        {
            var dateCalendar = calendar.Frequency == 0;
            var actualStart = GetActualStartingPoint(m_outputDefinition);
            var actualEnd = GetActualEndPoint(m_outputDefinition);

            // The extra date row is requested unless both fixed indices are set and titles are
            // shown; hidden titles always request it.
            var showPivot = m_outputDefinition.FixedColumnIndex == null || m_outputDefinition.FixedRowIndex == null || titleMode == TitleMode.Hidden;
            var start = GetCalendarIndexFromPointInTime(calendar, actualStart, endOfInterval: false);
            var end = GetCalendarIndexFromPointInTime(calendar, actualEnd, endOfInterval: true);
            var count = end - start;
            if (count < 0)
            {
                return;
            }

            // Checks the last channel row and the last date column before writing.
            AssertRequestedRangeIsSupportedByExcel(layout.StartRowIndex + channels.Length + 1, layout.StartColumnIndex + count + 1);

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Series: StartIndex:{start}, EndIndex={end}, Count={count}");
            }

            var yOffset = 0;
            var sheet = OleObject.Parent;
            // Metadata headers go across the label row from the value column, and their count
            // pushes the dates right by the same amount.
            var xOffset = WriteMetaHeaders(layout.LabelRowIndex, layout.ValueColumnIndex, sheet, columns: false, out var containsMeta);

            bool isPercentage;
            if (dateCalendar)
            {
                isPercentage = CreateOrdinalColumn(channels, layout.LabelRowIndex, layout.ValueColumnIndex + xOffset, start, end, sheet, rows: true);
            }
            else
            {
                isPercentage = CreateDateColumn(calendar, layout.LabelRowIndex, layout.ValueColumnIndex + xOffset, start, end, sheet, rows: true, force: false, hasExtraRow: showPivot);
            }

            if (layout.PrintCommonTitle)
            {
                if (layout.HasMultipleCommonTitles)
                {
                    var multipleCommonTitles = (MultipleCommonTitleGeneratorResult)titleGeneratorResult;
                    var channelIndex = 0;
                    // Each common title is written in the start column, two rows below the common
                    // title row plus the index of the next non-blank channel.
                    foreach (var commonTitle in multipleCommonTitles.CommonTitles)
                    {
                        while (IsBlankChannel(channels, ref channelIndex))
                        {
                            channelIndex++;
                        }

                        sheet.Cells[layout.CommonTitleRowIndex + channelIndex + 2, layout.StartColumnIndex].Value = commonTitle;
                        channelIndex++;
                    }
                }
                else
                {
                    sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value = titleGeneratorResult.CommonTitle;
                }
            }

            var uniqueTitles = titleGeneratorResult.UniqueTitles;

            var max = layout.ValueRowIndex;
            var uniqueOrdinal = 0;
            var excelRangeCollector = new ExcelRangeCollector();
            excelRangeCollector.StartRange(layout.CommonTitleRowIndex, layout.StartColumnIndex);
            // Width used for the areas' right edge, starting at count + 1 date cells and widened
            // when a series returns more values.
            var maxUniqueTitleWithNotRemovedBlanks = count + 1;

            for (var channelNo = 0; channelNo < channels.Length; channelNo++)
            {
                var column = layout.ValueColumnIndex;
                var channel = channels[channelNo];
                if (channel.IsBlank)
                {
                    // Right edge of an area: start column + width + metadata count, one less
                    // without unique titles, one more with multiple common titles; start 1, 10
                    // values, 2 metadata columns and unique titles give 13.
                    var excelCollumn = layout.StartColumnIndex + maxUniqueTitleWithNotRemovedBlanks + xOffset;
                    if (!layout.PrintUniqueTitles && excelCollumn > 0)
                    {
                        excelCollumn--;
                    }

                    if (layout.HasMultipleCommonTitles)
                    {
                        excelCollumn++;
                    }

                    // A blank closes the area at the previous row and leaves its own row empty.
                    excelRangeCollector.EndRange(max - 1, excelCollumn);

                    max++;
                    continue;
                }

                if (excelRangeCollector.IsEnded)
                {
                    excelRangeCollector.StartRange(max, layout.StartColumnIndex);
                }

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Processing Channel at index={channelNo}, column={column}, row={max}, channel={channel.Description}");
                }

                if (!string.IsNullOrEmpty(channel.ErrorMessage))
                {
                    Logger.LogError($"Error channel at index={channelNo}, Message={channel.ErrorMessage}");
                    // A failed channel's message takes its row in the start column and consumes a
                    // unique title slot.
                    sheet.Cells[max++, layout.StartColumnIndex].Value = channel.ErrorMessage;
                    uniqueOrdinal++;
                    continue;
                }

                if (layout.PrintUniqueTitles)
                {
                    var uniqueTitle = GetUniqueTitleForChannel(uniqueTitles, uniqueOrdinal++);
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug($"Setting Unique title to {uniqueTitle}");
                    }

                    // With multiple common titles the start column holds them, so unique titles
                    // move one column right.
                    var collumn = layout.StartColumnIndex;
                    if (layout.HasMultipleCommonTitles)
                    {
                        collumn++;
                    }

                    SetTitle(sheet.Cells[max, collumn], uniqueTitle, channel.Series.PrimaryName);
                }

                if (containsMeta)
                {
                    column += WriteMetaValues(max, column, sheet, channel.Series, columns: false);
                }

                // count + 1 values fill the row to the right of any metadata values.
                var values = GetRowValuesForSeries(channel.Series, count, start, m_outputDefinition.ExcelMissingValueOutput);
                if (values.Length > maxUniqueTitleWithNotRemovedBlanks)
                {
                    maxUniqueTitleWithNotRemovedBlanks = values.Length;
                }

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Got {values.Length} values from GetRowValuesForSeries(Series, {count}, {start}, {m_outputDefinition.ExcelMissingValueOutput})");
                }

                var range = CreateRange(sheet, sheet.Cells[max, column], sheet.Cells[max, column + count]);
                SetValuesToRange(range, XlRangeValueDataType.xlRangeValueDefault, values);
                SetNumberFormatOnRange(range, isPercentage);

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Channel at index {channelNo} processed");
                }

                max++;
            }

            // max is one past the last used row after the loop, so it steps back before the final
            // area is closed.
            max--;

            if (!excelRangeCollector.IsEnded)
            {
                var excelCollumn = layout.StartColumnIndex + maxUniqueTitleWithNotRemovedBlanks + xOffset;
                if (!layout.PrintUniqueTitles && excelCollumn > 0)
                {
                    excelCollumn--;
                }

                if (layout.HasMultipleCommonTitles)
                {
                    excelCollumn++;
                }

                excelRangeCollector.EndRange(max, excelCollumn);
            }

            var ranges = CreateRanges(sheet, excelRangeCollector.Ranges);
            if (ApplyFormatting)
            {
                try
                {
                    foreach (var range in ranges)
                    {
                        range.EntireColumn.AutoFit();
                    }
                }
                catch (COMException e)
                {
                    Logger.LogWarning(e, "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                }
            }

            CreateNamedRange(sheet, ranges, OleObject.RangeName);
        }

        /// <summary>
        /// Returns an empty title when the index is beyond the list, as when fewer titles than
        /// channels were generated.
        /// </summary>
        private static string GetUniqueTitleForChannel(IList<string> uniqueTitles, int titleIndex)
        {
            if (uniqueTitles.Count <= titleIndex)
            {
                return string.Empty;
            }

            return uniqueTitles[titleIndex];
        }

        /// <summary>
        /// One-dimensional counterpart of GetValuesForSeries for a value row; obsCount is the index
        /// span, so obsCount + 1 cells.
        /// </summary>
        private object[] GetRowValuesForSeries(Series series, int obsCount, int startIndex, ExcelMissingValueOutput missingValueOutput)
        {
            var values = new object[obsCount + 1];
            var outputReverse = m_outputDefinition.OutputOrder == ExcelOutputOrder.NewValuesFirst;

            for (var channelIndex = 0; channelIndex < obsCount + 1; ++channelIndex)
            {
                var observation = series.Observations[channelIndex + startIndex];
                var value = observation.IsMissing
                    ? missingValueOutput == ExcelMissingValueOutput.NotAvailable ? CvErr(CvErrEnum.ErrNA) : null
                    : (object)observation.Value;

                if (outputReverse)
                {
                    values[obsCount - channelIndex] = value;
                }
                else
                {
                    values[channelIndex] = value;
                }
            }

            return values;
        }

        /// <summary>
        /// Writes the date axis for indices startIndex to endIndex: each cell holds the period's
        /// start time when the date type is First, otherwise its end time, converted by
        /// GetValidExcelDate. It returns the percentage flag from SetDateFormatOnRange, which
        /// receives whether the axis is a column, the force flag and whether an extra row is
        /// counted.
        /// </summary>
        private bool CreateDateColumn(SeriesCalendar calendar, int row, int column, int startIndex, int endIndex, IExcelWorksheetFacade sheet, bool rows, bool force, bool hasExtraRow)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Creating date column, row={row}, column={column}, startIndex={startIndex}, endIndex={endIndex}, rows={rows}");
            }

            // count is the index span; count + 1 dates are written.
            var count = endIndex - startIndex;
            if (count < 0)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"The observation range is not valid, start index: {startIndex}, end index: {endIndex}");
                }

                return false;
            }

            var dateOutputType = m_outputDefinition.PeriodDateType;
            // AsDisplayed is treated as the start of each period.
            if (dateOutputType == ExcelPeriodDateType.AsDisplayed)
            {
                dateOutputType = ExcelPeriodDateType.First;
            }

            var outputReverse = m_outputDefinition.OutputOrder == ExcelOutputOrder.NewValuesFirst;
            IExcelRangeFacade range;
            object values;
            if (rows)
            {
                range = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row, column + count]);

                var valueArray = new object[count + 1];
                for (var i = 0; i < count + 1; i++)
                {
                    var time = dateOutputType == ExcelPeriodDateType.First ? calendar.GetTimeFromIndex(i + startIndex) : calendar.GetEndTimeFromIndex(i + startIndex);
                    var value = GetValidExcelDate(time);
                    if (outputReverse)
                    {
                        valueArray[count - i] = value;
                    }
                    else
                    {
                        valueArray[i] = value;
                    }
                }

                values = valueArray;
            }
            else
            {
                range = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row + count, column]);
                // Only column 0 of this array is filled for the single-column range.
                var valueArray = new object[count + 1, 2];
                for (var i = 0; i < count + 1; i++)
                {
                    var time = dateOutputType == ExcelPeriodDateType.First ? calendar.GetTimeFromIndex(i + startIndex) : calendar.GetEndTimeFromIndex(i + startIndex);
                    var value = GetValidExcelDate(time);

                    if (outputReverse)
                    {
                        valueArray[count - i, 0] = value;
                    }
                    else
                    {
                        valueArray[i, 0] = value;
                    }
                }

                values = valueArray;
            }

            SetValuesToRange(range, XlRangeValueDataType.xlRangeValueDefault, values);
            var extraRow = hasExtraRow ? 1 : 0;
            var isPercentage = SetDateFormatOnRange(range, !rows, force, extraRow);

            if (ApplyFormatting)
            {
                try
                {
                    range.Columns.AutoFit();
                }
                catch (COMException e)
                {
                    Logger.LogWarning(e, "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                }
            }

            return isPercentage;
        }

        /// <summary>
        /// Finds the first non-blank, error-free channel whose series has a calendar and builds a
        /// calendar from it combined with the observation start index and count of every valid
        /// series. Returns false with null when no channel qualifies.
        /// </summary>
        private static bool TryGetCalendarFromChannels(IEnumerable<IExcelOutputChannel> channels, [NotNullWhen(true)] out SeriesCalendar calendar)
        {
            // The filter is enumerated lazily, once for the search and again for the observation
            // list.
            var validSeries = channels.Where(c => !c.IsBlank && string.IsNullOrEmpty(c.ErrorMessage));
            var series = validSeries.FirstOrDefault(x => x?.Series?.Calendar != null)?.Series;

            if (series == null)
            {
                calendar = null;
                return false;
            }

            calendar = series.Calendar;
            var observationCountList = validSeries.Select(x => (x.Series.Observations.StartIndex, x.Series.Observations.Count));

            if (calendar is not null)
            {
                calendar = new SeriesCalendar(calendar, observationCountList);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes one metadata value per inclusion starting at (x, y), down when columns is set or
        /// across otherwise, and returns how many cells it wrote so callers can shift the
        /// observations. Special ids are handled first; other ids use the attribute definitions,
        /// and ids missing from them are logged and skipped without a cell.
        /// </summary>
        private int WriteMetaValues(int x, int y, IExcelWorksheetFacade sheet, Series series, bool columns)
        {
            if (m_outputDefinition is not IAdditionalMetadataStoreDefinition metaData)
            {
                return 0;
            }

            var seriesSource = m_source.AttributeCollection;
            var count = 0;

            foreach (var meta in metaData.MetaInclusions)
            {
                var hasValue = true;

                if (!TryGetSpecialCaseMeta(meta, series, out var value))
                {
                    if (seriesSource.TryGetValue(meta.Id, out var definition))
                    {
                        if (!series.MetaAttributes.TryGetValues(meta.Id, out var list))
                        {
                            // The series lacks this attribute: #N/A or an empty cell, as for
                            // missing observations.
                            value = m_outputDefinition.ExcelMissingValueOutput == ExcelMissingValueOutput.NotAvailable ? CvErr(CvErrEnum.ErrNA) : null;
                        }
                        else
                        {
                            var attributeValue = list.FirstOrDefault();
                            if (attributeValue is DateTime dateTime)
                            {
                                // UTC dates become local time before conversion to an Excel date;
                                // numbers stay numeric; anything else becomes the definition's
                                // presentation text, awaited synchronously.
                                value = GetValidExcelDate(dateTime.Kind == DateTimeKind.Utc ? dateTime.ToLocalTime() : dateTime);
                            }
                            else if (attributeValue is double number)
                            {
                                value = number;
                            }
                            else
                            {
                                value = definition.GetValuePresentationText(attributeValue, CancellationToken.None).Result;
                            }
                        }
                    }
                    else
                    {
                        Logger.LogError($"Unable to locate requested meta '{meta.Id}'");
                        hasValue = false;
                    }
                }

                if (hasValue)
                {
                    if (columns)
                    {
                        sheet.Cells[x++, y].Value = value;
                    }
                    else
                    {
                        sheet.Cells[x, y++].Value = value;
                    }

                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Writes a header per inclusion that has a description, down or across like
        /// WriteMetaValues, and returns the count written. Without an additional-metadata
        /// definition or with no inclusions it writes nothing and reports no metadata; otherwise
        /// the out flag is true even when no header text was found.
        /// </summary>
        private int WriteMetaHeaders(int x, int y, IExcelWorksheetFacade sheet, bool columns, out bool hasAdditionalMeta)
        {
            hasAdditionalMeta = false;
            if (m_outputDefinition is not IAdditionalMetadataStoreDefinition metaData || metaData.MetaInclusions.Count == 0)
            {
                return 0;
            }

            var seriesSource = m_source.AttributeCollection;
            var count = 0;

            foreach (var meta in metaData.MetaInclusions)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Adding meta '{meta.Id}' x={x} y={y} columns={columns}");
                }

                if (!TryGetSpecialCaseMetaHeader(meta, out var description))
                {
                    if (seriesSource.TryGetValue(meta.Id, out var definition))
                    {
                        description = definition.Description;
                    }
                    else
                    {
                        Logger.LogError($"Unable to locate requested meta '{meta.Id}'");
                    }
                }

                if (!string.IsNullOrEmpty(description))
                {
                    if (columns)
                    {
                        sheet.Cells[x++, y].Value = description;
                    }
                    else
                    {
                        sheet.Cells[x, y++].Value = description;
                    }

                    count++;
                }
            }

            hasAdditionalMeta = true;

            return count;
        }

        /// <summary>
        /// A series that its provider marks as not to be copied (TalrotroDisableCopy) is shown for
        /// display only and is not exported.
        /// </summary>
        private static bool IsDisplayOnly(MetaAttributeCollection meta)
        {
            // A null collection or an absent attribute counts as exportable; only a first value of
            // true marks the series display-only.
            return meta != null && meta.TryGetFirstValue(ZallaRen.Common.WellKnownAttributeNames.TalrotroDisableCopy, out bool disableCopy) && disableCopy;
        }

        /// <summary>
        /// IsDiscontinued gets a fixed header; ids containing a dot get a description of the
        /// attribute path from the attribute definitions when one can be built; all others fall
        /// through to a direct lookup.
        /// </summary>
        private bool TryGetSpecialCaseMetaHeader(MetadataInclusion meta, [MaybeNullWhen(false)] out string description)
        {
            var id = meta.Id;

            switch (id)
            {
                case "IsDiscontinued":
                    description = "Discontinued";
                    return true;
            }

            if (id.Contains('.') && AttributePathHelper.TryGetAttributePathDescription(m_source.AttributeCollection, id, out description))
            {
                return true;
            }

            description = null;
            return false;
        }

        /// <summary>
        /// Handles ids a plain definition lookup cannot: IsDiscontinued yields true for the
        /// discontinued entity state and null otherwise, and dotted ids are resolved as attribute
        /// paths against the series. Returns false only for other ids.
        /// </summary>
        private bool TryGetSpecialCaseMeta(MetadataInclusion meta, Series series, [MaybeNullWhen(false)] out object value)
        {
            var id = meta.Id;

            switch (id)
            {
                case "IsDiscontinued":
                    value = null;
                    if (series.MetaAttributes.TryGetFirstValue("EntityState", out int entityState) && entityState == DiscontinuedEntityState)
                    {
                        value = true;
                    }

                    return true;
            }

            if (id.Contains('.'))
            {
                try
                {
                    // The path is resolved synchronously; a single double is kept as a number and
                    // a single DateTime becomes local time, while anything else is turned into
                    // text by GetProperMetadataValue.
                    var resolvedAttributes = m_referenceResolver.ResolveAttributePath(series.MetaAttributes, id, CancellationToken.None).Result.ToArray();
                    if (resolvedAttributes.Length == 1)
                    {
                        value = resolvedAttributes[0].Value;
                        if (value is double)
                        {
                            return true;
                        }

                        if (value is DateTime dateTime)
                        {
                            value = dateTime.ToLocalTime();
                            return true;
                        }
                    }

                    value = AttributePathHelper.GetProperMetadataValue(m_titleGenerator, resolvedAttributes).Result;

                    return true;
                }
                catch (AggregateException e) when (e.UnwrapIfSingle() is InvalidOperationException or ArgumentOutOfRangeException)
                {
                    // Blocking on Result wraps failures in an AggregateException; when it holds a
                    // single InvalidOperationException or ArgumentOutOfRangeException the cell
                    // gets an empty string, and other failures propagate.
                    value = string.Empty;
                    return true;
                }
            }

            value = null;
            return false;
        }
    }
}

/*
 * Writes time series from embedded-data channels into an Excel worksheet in one of several
 * layouts, then registers the written area as a named range. Initialize must run first because it
 * stores the output definition and OLE object that every other method reads. Format clears the
 * previous named range and then chooses a path. With no usable calendar it writes only error
 * labels. With a common calendar it writes a shared grid in row or column orientation; otherwise
 * each series is written with its own dates. Each path turns the start and end points into
 * calendar indices, writes optional metadata, labels, titles and values as arrays, then autofits
 * and names the range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
    /// <summary>
    /// Sealed formatter whose per-output state (definition and OLE object) is set by Initialize
    /// rather than by the constructor, so a single instance can be re-initialized before each
    /// Format call.
    /// </summary>
    public sealed class GenericExcelOutputFormatter : ExcelOutputFormatter
    {
        /// <summary>
        /// TryGetSpecialCaseMeta compares the series' "EntityState" attribute with this value; on a
        /// match the "IsDiscontinued" metadata cell is set to true.
        /// </summary>
        private const int DeletedEntityState = 4;

        /// <summary>
        /// Its AttributeCollection maps metadata ids to definitions, which give header descriptions
        /// and presentation text for the ids listed in MetaInclusions.
        /// </summary>
        private readonly IDictionaryAttributeCollectionSource m_source;
        /// <summary>
        /// Resolves dotted attribute paths such as "a.b" against a series' meta attributes in
        /// TryGetSpecialCaseMeta.
        /// </summary>
        private readonly IRelativeReferenceResolver m_referenceResolver;
        /// <summary>
        /// Passed to ValueLabels and AttributePathHelper so that ordinal labels and path-based
        /// metadata are rendered as text.
        /// </summary>
        private readonly ITitleGenerator m_titleGenerator;
        /// <summary>
        /// Not readonly because Initialize replaces it; until Initialize runs it is null and any
        /// formatting call would fail on it.
        /// </summary>
        private IOutputDefinition m_outputDefinition;

        /// <summary>
        /// Stores the collaborators only; nothing is written to the sheet until Initialize and
        /// Format are called.
        /// </summary>
        public GenericExcelOutputFormatter(ILogger logger, IUsageCounter usageCounter,
            ICultureChanger cultureChanger, IDictionaryAttributeCollectionSource source,
            IForeground foreground, IRelativeReferenceResolver referenceResolver, ITitleGenerator titleGenerator)
            : base(logger, null, usageCounter, cultureChanger, foreground)
        {
            m_titleGenerator = titleGenerator;
            m_source = source;
            m_referenceResolver = referenceResolver;
        }

        /// <summary>
        /// Must precede Format. A null definition throws ArgumentNullException, while the OLE
        /// object is stored as given without a check.
        /// </summary>
        public void Initialize(IOutputDefinition outputDefinition, IOleObjectFacade oleObject)
        {
            m_outputDefinition = outputDefinition ?? throw new ArgumentNullException(nameof(outputDefinition));
            OleObject = oleObject;
        }

        /// <summary>
        /// Entry point that dispatches to a layout method. COM errors that match a known error code
        /// are rethrown as UserErrorException so the user sees a readable message; other exceptions
        /// pass through unchanged.
        /// </summary>
        public override async Task Format(TitleGeneratorResult titleGeneratorResult, object data, TitleMode titleMode, IExcelWindowFacade window)
        {
            // The pattern match fails for null as well as for any other type, so both cases throw
            // here before the sheet is touched.
            if (!(data is IEnumerable<IExcelOutputChannel> results))
                throw new ArgumentException("Data contains no channels to process.", nameof(data));
            try
            {
                // Clearing runs before the empty check, so an empty channel list removes the
                // previous named range and leaves nothing new behind.
                await ClearNamedRange(m_outputDefinition).ConfigureAwait(false);
                // Materialized once because the channels are enumerated several times below: in
                // the calendar search and again in the layout loops.
                var channels = results.ToArray();
                if (channels.Length == 0)
                {
                    return;
                }
                // Supplies the start, label, value and title cell positions that every layout
                // method reads, derived from the definition, the OLE object and the title mode.
                var layout = new ExcelLayoutDefinition(m_outputDefinition, OleObject, titleMode, titleGeneratorResult);

                // Fails when no non-blank, error-free channel has a series with a calendar, for
                // example when every channel carries an error message. In that case only the
                // messages are written.
                if (TryGetCalendarFromChannels(channels, out var calendar) == false)
                {
                    int columnIndex;
                    int rowIndex;

                    // The fixed position is used only when both the row and the column are set; a
                    // single fixed index is ignored, and the OLE object's start cell is used
                    // instead.
                    if (m_outputDefinition.FixedColumnIndex.HasValue && m_outputDefinition.FixedRowIndex.HasValue)
                    {
                        columnIndex = m_outputDefinition.FixedColumnIndex.Value;
                        rowIndex = m_outputDefinition.FixedRowIndex.Value;
                    }
                    else
                    {
                        columnIndex = OleObject.StartColumn;
                        rowIndex = OleObject.StartRow;
                    }

                    WriteErrorLabels(channels, columnIndex, rowIndex);
                }
                else if (m_outputDefinition.UsesCommonCalendar)
                {
                    // Guarded so the interpolated string is built only when debug logging is on.
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.LogDebug($"Output:{m_outputDefinition.OutputOrientation} StartColumn={layout.StartColumnIndex}, StartRow={layout.StartRowIndex}");
                    }
                    // Common-calendar path: every channel shares one row or column of labels built
                    // from the merged calendar. With Row orientation each series gets its own row.
                    if (m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row)
                    {
                        CreateRowOutput(channels, titleGeneratorResult, layout, calendar, titleMode);
                    }
                    else
                    {
                        CreateColumnOutput(channels, titleGeneratorResult, layout, calendar, titleMode);
                    }
                }
                else
                {
                    // Raw path: each series is labelled with dates from its own calendar, so
                    // series of different frequencies can sit side by side.
                    if (m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row)
                    {
                        CreateRawRowOutput(channels, titleGeneratorResult, layout, titleMode);
                    }
                    else
                    {
                        CreateRawColumnOutput(channels, titleGeneratorResult, layout, titleMode);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException exception1)
            {
                // The caught COM error code is compared with this constant. On a match, the
                // message text decides which of two user errors is thrown.
                const int ReadOnly = -2146827284;
                if (exception1.ErrorCode == ReadOnly)
                {
                    // The longer message, listing likely causes, is used only when the COM message
                    // contains this code text; otherwise a short generic message is used.
                    if (exception1.Message.Contains("0x800A03EC"))
                    {
                        throw new UserErrorException("There was an error updating the sheet. The most common cause is that the sheet is readonly, is locked for editing or contains locked cells in the data range.", exception1);
                    }
                    throw new UserErrorException("There was an error updating the sheet", exception1);
                }
                // Any other COM error is rethrown with its original stack.
                throw;
            }
        }

        /// <summary>
        /// Each non-blank channel takes two rows: a date row at LabelRowIndex plus an offset, and a
        /// value row at ValueRowIndex plus the same offset. Values start after that series'
        /// metadata cells, and the dates come from the series' own calendar.
        /// </summary>
        private void CreateRawRowOutput(IEnumerable<IExcelOutputChannel> channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, TitleMode titleMode)
        {
            try
            {
                // Upper column limit of the running Excel instance, used below to cap how many
                // points a single row may hold.
                var maximumNumberOfColumns = OleObject.Application.GetMaximumNumberOfColumns();

                // This layout names its range after the OLE object's Name with spaces removed,
                // whereas the other layouts use OleObject.RangeName.
                string rangeName = OleObject.Name.Replace(" ", string.Empty);

                var sheet = OleObject.Parent;
                // Unique titles are consumed in step with non-blank channels, error channels
                // included, so the nth title belongs to the nth non-blank channel.
                using (var commonTitleEnumerator = titleGeneratorResult.UniqueTitles.GetEnumerator())
                {
                    if (layout.PrintCommonTitle)
                    {
                        sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value = titleGeneratorResult.CommonTitle;
                    }
                    var maxColumnIndex = layout.StartColumnIndex;

                    // Headers run across the label row from the value column; the returned count
                    // widens the final named range to the right.
                    var metaColumnCount = WriteMetaHeaders(layout.LabelRowIndex, layout.ValueColumnIndex, sheet, false, out _);
                    // Row offset that grows by 2 per channel. For example, the third channel
                    // writes its labels at LabelRowIndex + 4 and its values at ValueRowIndex + 4.
                    var extraRow = 0;
                    var actualStartPointInTime = GetActualStartingPoint(m_outputDefinition);
                    var actualEndPointInTime = GetActualEndPoint(m_outputDefinition);
                    // Stays null until the first written date row reports its format. Later rows
                    // then receive force = (useNumberOnly == false), so they follow the first
                    // row's choice.
                    bool? useNumberOnly = null;
                    foreach (var channel in channels)
                    {
                        var actualColumnIndex = layout.ValueColumnIndex;
                        if (channel.IsBlank)
                        {
                            // A blank channel still moves down two rows, leaving a visible gap,
                            // but it does not consume a unique title.
                            extraRow += 2;
                            continue;
                        }

                        // Advances before the error check, so an error channel also uses up its
                        // title slot.
                        commonTitleEnumerator.MoveNext();

                        int valueRowIndex = layout.ValueRowIndex + extraRow;
                        int labelRowIndex = layout.LabelRowIndex + extraRow;

                        if (string.IsNullOrEmpty(channel.ErrorMessage))
                        {
                            var series = channel.Series;

                            // The false/true flag asks for the index at the start of the start
                            // period and at the end of the end period, mapped onto this series'
                            // own calendar.
                            var actualSeriesStartIndex =
                                actualStartPointInTime.GetCalendarIndex(series.Calendar, false);
                            var actualSeriesEndIndex =
                                actualEndPointInTime.GetCalendarIndex(series.Calendar, true);
                            // This is one less than the number of points. For example, indices 10
                            // to 14 give pointCount 4, and five cells are written.
                            var pointCount = actualSeriesEndIndex - actualSeriesStartIndex;

                            // An end before the start skips the channel without adding to
                            // extraRow, so the next channel writes into the same two rows.
                            if (pointCount < 0)
                                continue;

                            // Checks that the rightmost cell this row will need lies within
                            // Excel's sheet limits before anything is written.
                            AssertRequestedRangeIsSupportedByExcel(valueRowIndex, layout.StartColumnIndex + pointCount + metaColumnCount);

                            if (layout.PrintUniqueTitles)
                            {
                                SetTitle(sheet.Cells[layout.UniqueTitleRowIndex + extraRow, layout.StartColumnIndex],
                                    commonTitleEnumerator.Current, series.PrimaryName);
                            }

                            // Metadata values come first on the value row, and the returned count
                            // moves the first value cell to the right of them.
                            actualColumnIndex += WriteMetaValues(valueRowIndex, actualColumnIndex, sheet, series, false);

                            // The number of columns left after the start column. For example, a
                            // limit of 16384 and a start at column 2 give 16382, and pointCount is
                            // then capped at 16381.
                            var metaDataColumnCount = maximumNumberOfColumns - layout.StartColumnIndex;
                            if (pointCount > metaDataColumnCount)
                            {
                                pointCount = metaDataColumnCount - 1;
                            }

                            // The date row sits directly above the value cells, starting at the
                            // same column, so each date labels the value below it.
                            var dateResult = CreateDateColumn(series.Calendar, labelRowIndex, actualColumnIndex,
                                actualSeriesStartIndex, actualSeriesEndIndex, sheet, true, useNumberOnly == false, true);

                            if (!useNumberOnly.HasValue)
                            {
                                useNumberOnly = dateResult;
                            }

                            var valueRange = CreateRange(sheet, sheet.Cells[valueRowIndex, actualColumnIndex], sheet.Cells[valueRowIndex, actualColumnIndex + pointCount]);

                            // True for ReverseChronologicalOrder, in which case observation i goes
                            // into slot pointCount - i and the latest value appears leftmost.
                            var isAscending = m_outputDefinition.OutputOrder == ExcelOutputOrder.ReverseChronologicalOrder;

                            // Only row 0 of this array is filled; the range it is assigned to is a
                            // single row.
                            var outputValues = new object[2, pointCount + 1];
                            for (int i = 0; i < pointCount + 1; i++)
                            {
                                // The observation indexer is offset by the series start index, so
                                // i = 0 reads the first requested period.
                                var value = series.Observations[i + actualSeriesStartIndex];
                                object val = null;
                                if (value.IsMissing == false)
                                {
                                    val = value.Value;
                                }
                                else if (m_outputDefinition.ExcelMissingValueOutput == ExcelMissingValueOutput.KeepExcelNAValue)
                                {
                                    // A missing observation becomes Excel's #N/A error only with
                                    // KeepExcelNAValue; otherwise it stays null and the cell is
                                    // left empty.
                                    val = CvErr(CvErrEnum.ErrNA);
                                }
                                if (isAscending)
                                    outputValues[0, pointCount - i] = val;
                                else
                                    outputValues[0, i] = val;
                            }

                            SetValuesToRange(valueRange, XlRangeValueDataType.xlRangeValueDefault, outputValues);

                            // Applies the number format chosen from the first written date row to
                            // this row's values.
                            SetNumberFormatOnRange(valueRange, useNumberOnly.Value);

                            // Tracks the rightmost value column seen so far, so the named range
                            // covers the longest row.
                            var newMaxColumnIndex = layout.ValueColumnIndex + pointCount;
                            if (newMaxColumnIndex > maxColumnIndex)
                            {
                                maxColumnIndex = newMaxColumnIndex;
                            }
                        }
                        else
                        {
                            // The error text goes one column left of the value start, in place of
                            // the series data.
                            sheet.Cells[valueRowIndex, actualColumnIndex - 1].Value = channel.ErrorMessage;
                        }

                        extraRow += 2;
                    }

                    // extraRow has already moved past the last channel, so subtracting 2 gives its
                    // value row. With three channels, extraRow is 6 and the last row is
                    // ValueRowIndex + 4.
                    int maxRowItemIndex = layout.ValueRowIndex + (extraRow - 2);

                    // The named range runs from the common title cell to the last value row, and
                    // across to the widest row plus the metadata columns.
                    var excelRangeFacade = CreateRange(sheet, sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex], sheet.Cells[maxRowItemIndex, maxColumnIndex + metaColumnCount]);
                    if (ApplyFormatting)
                    {
                        try
                        {
                            // An autofit failure is only logged; the data is already written, so
                            // the output stays usable.
                            excelRangeFacade.EntireColumn.AutoFit();
                        }
                        catch (System.Runtime.InteropServices.COMException ex)
                        {
                            Logger.LogWarning(ex,
                                "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                        }
                    }
                    CreateNamedRange(sheet, excelRangeFacade, rangeName);
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so Format can still turn a matching COM error into a user
                // error.
                Logger.LogWarning(ex, "Exception when formatting to excel.");
                throw;
            }
        }

        /// <summary>
        /// Each non-blank channel takes a pair of columns: dates at maxColumnIndex and values at
        /// maxColumnIndex + 1. maxColumnIndex then moves right by two, so the pairs never overlap.
        /// </summary>
        private void CreateRawColumnOutput(IEnumerable<IExcelOutputChannel> channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, TitleMode titleMode)
        {
            try
            {
                using (var commonTitleEnumerator = titleGeneratorResult.UniqueTitles.GetEnumerator())
                {
                    // Starts at the title row and grows to the deepest value row reached by any
                    // series; metadata rows are added only at the end.
                    var maxRowIndex = layout.UniqueTitleRowIndex;

                    var sheet = OleObject.Parent;

                    // Headers run down the start column beginning at ValueRowIndex; the count
                    // returned is added to the final range height.
                    var metaRowCount = WriteMetaHeaders(layout.ValueRowIndex, layout.StartColumnIndex, sheet, true, out _);
                    if (layout.PrintCommonTitle)
                    {
                        sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value = titleGeneratorResult.CommonTitle;
                    }

                    var maxColumnIndex = layout.StartColumnIndex;
                    var actualStartPointInTime = GetActualStartingPoint(m_outputDefinition);
                    var actualEndPointInTime = GetActualEndPoint(m_outputDefinition);
                    bool? useNumberOnly = null;
                    foreach (var channel in channels)
                    {
                        var actualRowIndex = layout.ValueRowIndex;
                        if (channel.IsBlank)
                        {
                            // A blank channel leaves an empty two-column gap and does not consume
                            // a title.
                            maxColumnIndex += 2;
                            continue;
                        }
                        commonTitleEnumerator.MoveNext();
                        if (string.IsNullOrEmpty(channel.ErrorMessage))
                        {
                            var series = channel.Series;

                            if (layout.PrintUniqueTitles)
                            {
                                // The title sits in the value column of this channel's pair.
                                SetTitle(sheet.Cells[layout.UniqueTitleRowIndex, maxColumnIndex + 1],
                                    commonTitleEnumerator.Current, series.PrimaryName);
                            }

                            // Metadata values are written down the value column first;
                            // actualRowIndex then points below them, where dates and values begin.
                            actualRowIndex += WriteMetaValues(actualRowIndex, maxColumnIndex + 1, sheet, series, true);

                            var actualSeriesStartIndex = actualStartPointInTime.GetCalendarIndex(series.Calendar, false);
                            var actualSeriesEndIndex = actualEndPointInTime.GetCalendarIndex(series.Calendar, true);
                            var pointCount = actualSeriesEndIndex - actualSeriesStartIndex;
                            // Even when a series is skipped for a reversed range, the pair of
                            // columns is still reserved so the next series lands in fresh columns.
                            if (pointCount < 0)
                            {
                                maxColumnIndex += 2;
                                continue;
                            }

                            // Checks the bottom-most value cell against Excel's limits before
                            // writing the series.
                            AssertRequestedRangeIsSupportedByExcel(actualRowIndex + pointCount + metaRowCount, maxColumnIndex + 1);

                            // force is true only once an earlier series has settled useNumberOnly
                            // to false, so the first series decides the format for the rest.
                            var dateResult = CreateDateColumn(series.Calendar, actualRowIndex, maxColumnIndex,
                                actualSeriesStartIndex, actualSeriesEndIndex, sheet, false, useNumberOnly.HasValue && useNumberOnly.Value == false, true);

                            if (!useNumberOnly.HasValue)
                            {
                                useNumberOnly = dateResult;
                            }

                            // A single-column range from actualRowIndex down to actualRowIndex +
                            // pointCount, which holds pointCount + 1 cells.
                            var excelRangeFacade = CreateRange(sheet, sheet.Cells[actualRowIndex, maxColumnIndex + 1], sheet.Cells[actualRowIndex + pointCount, maxColumnIndex + 1]);

                            // Only column 0 is filled; the target range is one column wide.
                            var outputValues = new object[pointCount + 1, 2];

                            // True for ReverseChronologicalOrder, which writes the latest
                            // observation in the top cell.
                            var isAscending = m_outputDefinition.OutputOrder == ExcelOutputOrder.ReverseChronologicalOrder;

                            for (int i = 0; i < pointCount + 1; i++)
                            {
                                var value = series.Observations[i + actualSeriesStartIndex];
                                object val = null;

                                if (value.IsMissing == false)
                                {
                                    val = value.Value;
                                }
                                else if (m_outputDefinition.ExcelMissingValueOutput == ExcelMissingValueOutput.KeepExcelNAValue)
                                {
                                    // The same missing-value rule applies as in the row layout:
                                    // #N/A with KeepExcelNAValue, otherwise an empty cell.
                                    val = CvErr(CvErrEnum.ErrNA);
                                }
                                if (isAscending)
                                    outputValues[pointCount - i, 0] = val;
                                else
                                    outputValues[i, 0] = val;
                                actualRowIndex++;
                            }

                            SetValuesToRange(excelRangeFacade, XlRangeValueDataType.xlRangeValueDefault, outputValues);

                            // Uses the number format chosen from the first series' date column.
                            SetNumberFormatOnRange(excelRangeFacade, useNumberOnly.Value );

                            if (ApplyFormatting)
                            {
                                try
                                {
                                    // Only this series' value column is autofitted, not the whole
                                    // sheet area.
                                    excelRangeFacade.Columns.AutoFit();
                                }
                                catch (System.Runtime.InteropServices.COMException ex)
                                {
                                    Logger.LogWarning(ex,
                                        "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                                }
                            }

                            // Measured from ValueRowIndex without the metadata rows; metaRowCount
                            // is added once when the range is closed.
                            int newMaxRowIndex = layout.ValueRowIndex + pointCount;
                            if (newMaxRowIndex > maxRowIndex)
                            {
                                maxRowIndex = newMaxRowIndex;
                            }
                        }
                        else
                        {
                            // The message goes where the values would start. maxRowIndex is raised
                            // so that the named range reaches at least two rows below the start
                            // row.
                            sheet.Cells[actualRowIndex, maxColumnIndex + 1].Value = channel.ErrorMessage;
                            if (maxRowIndex < layout.StartRowIndex + 2)
                                maxRowIndex = layout.StartRowIndex + 2;

                        }
                        maxColumnIndex += 2;
                    }

                    // For example, a deepest value row of 20 and three metadata rows give a range
                    // ending at row 23.
                    int endRange = maxRowIndex + metaRowCount;
                    // maxColumnIndex was advanced by 2 after the last pair, so maxColumnIndex - 1
                    // is that pair's value column, the right edge of the range.
                    var excelRangeFacade1 = CreateRange(sheet, sheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex], sheet.Cells[endRange, maxColumnIndex - 1]);

                    // This layout names its range with OleObject.RangeName rather than a name
                    // derived from OleObject.Name.
                    CreateNamedRange(sheet, excelRangeFacade1, OleObject.RangeName);
                }
            }
            catch (Exception ex)
            {
                // Unlike the row variant, the exception here is logged only at debug level before
                // being rethrown.
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug(ex, "Exception when formatting to excel.");
                }

                throw;
            }
        }

        /// <summary>
        /// Used by the common-calendar layouts. An ArgumentException from the index lookup becomes
        /// a user error that quotes the start or end expression.
        /// </summary>
        private static int GetCalendarIndexFromPointInTime(SeriesCalendar calendar, PointInTime pointInTime, bool endOfInterval)
        {
            try
            {
                return pointInTime.GetCalendarIndex(calendar, endOfInterval);
            }
            catch (ArgumentException exception)
            {
                throw new UserErrorException("Unable to use the expression '" + pointInTime + "' to limit data range.", exception);
            }
        }

        /// <summary>
        /// Writes one shared label column at StartColumnIndex and one value column per channel to
        /// its right. Blank channels leave empty columns and split the named range into separate
        /// areas.
        /// </summary>
        private void CreateColumnOutput(IExcelOutputChannel[] channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout, 
            SeriesCalendar calendar, TitleMode titleMode)
        {
            // Ordinal calendars get text labels or plain indices in the label column instead of
            // dates.
            var isOrdinalCalendar = calendar.Frequency == SeriesCalendarFrequency.Ordinal;
            var actualStartPointInTime = GetActualStartingPoint(m_outputDefinition);
            var actualEndPointInTime = GetActualEndPoint(m_outputDefinition);
            var startIndex = GetCalendarIndexFromPointInTime(calendar, actualStartPointInTime, false);
            var endIndex = GetCalendarIndexFromPointInTime(calendar, actualEndPointInTime, true);
            // This is the index span; each series writes count + 1 cells.
            var count = endIndex - startIndex;

            if (count < 0)
                return;

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Series: StartIndex:{startIndex}, EndIndex={endIndex}, Count={count}");
            }

            // Checks the bottom value row and the right-most channel column against Excel's limits
            // before writing anything.
            AssertRequestedRangeIsSupportedByExcel(layout.ValueRowIndex + count, layout.StartColumnIndex + channels.Length);

            var worksheet = OleObject.Parent;

            // Headers run down the start column from ValueRowIndex. The labels start below them,
            // and additionalMetaWritten tells the loop whether to write per-series values.
            var metaRowCount = WriteMetaHeaders(layout.ValueRowIndex, layout.StartColumnIndex, worksheet, true, out bool additionalMetaWritten);

            bool? useNumberOnly;

            // Both branches return the flag later used to choose the values' number format.
            if (isOrdinalCalendar)
                useNumberOnly = CreateOrdinalColumn(channels, layout.ValueRowIndex + metaRowCount, layout.StartColumnIndex, startIndex, endIndex, worksheet, false);
            else
                useNumberOnly = CreateDateColumn(calendar, layout.ValueRowIndex +metaRowCount, layout.StartColumnIndex, startIndex, endIndex, worksheet, false, false, true);

            var uniqueTitles = titleGeneratorResult.UniqueTitles;

            if (layout.PrintCommonTitle)
            {
                // Each common title is placed above the next non-blank channel, skipping blank
                // ones. For example, with channels [blank, A], the first title lands at
                // StartColumnIndex + 2, which is A's column.
                if (layout.HasMultipleCommonTitles)
                {
                    int blankCount = 0;
                    foreach (string commonTitle in ((MultipleCommonTitleGeneratorResult)titleGeneratorResult).CommonTitles)
                    {
                        for (; IsBlankChannel(channels, ref blankCount); blankCount++)
                        {
                        }
                        worksheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex + blankCount + 1].Value = commonTitle;
                        blankCount += 1;
                    }
                }
                else
                {
                    worksheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value =
                        titleGeneratorResult.CommonTitle;
                }
            }

            // Starts on the label column and is incremented before each channel, so channel i
            // writes at StartColumnIndex + i + 1.
            int column = layout.StartColumnIndex;
            // Collects rectangular areas. A blank channel closes the current area and the next
            // non-blank channel opens another, so the final named range can span several areas.
            var range = new ExcelRangeCollector();
            range.StartRange(layout.CommonTitleRowIndex, layout.StartColumnIndex);
            int uniqueTitleIndex = 0;
            for (int channelIndex = 0; channelIndex < channels.Length; channelIndex++)
            {
                var row = layout.ValueRowIndex;
                var channel = channels[channelIndex];
                column++;
                if (channel.IsBlank)
                {
                    // Closes the open area at the column just before the blank one, down to the
                    // last label or value row.
                    if (!range.IsEnded)
                        range.EndRange(layout.ValueRowIndex + count + metaRowCount, column - 1);
                    continue;
                }

                if (range.IsEnded)
                    range.StartRange(layout.UniqueTitleRowIndex +(layout.HasMultipleCommonTitles ? -1 : 0), column);

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Processing Channel at index={channelIndex}, column={column}, row={row}, channel={channel.Description}");
                }

                if (!string.IsNullOrEmpty(channel.ErrorMessage))
                {
                    Logger.LogDebug($"Error channel at index={channelIndex}, Message={channel.ErrorMessage}");
                    // The error text replaces the title. The title index still advances so that
                    // later channels keep the titles meant for them.
                    worksheet.Cells[layout.UniqueTitleRowIndex, column].Value = channel.ErrorMessage;
                    uniqueTitleIndex++;
                    continue;
                }

                if (layout.PrintUniqueTitles)
                {
                    // Returns an empty title when there are fewer titles than non-blank channels.
                    var uniqueTitle = GetUniqueTitleForChannel(uniqueTitles, uniqueTitleIndex++);
                    Logger.LogDebug($"Setting Unique title to {uniqueTitle}");
                    SetTitle(worksheet.Cells[layout.UniqueTitleRowIndex, column], uniqueTitle, channel.Series.PrimaryName);
                }

                // Per-series metadata is written only if headers were written, and the values move
                // down by that many rows to stay aligned with the labels.
                if (additionalMetaWritten)
                    row += WriteMetaValues(row, column, worksheet, channel.Series, true);

                var values = GetValuesForSeries(channel.Series, count, startIndex, m_outputDefinition.ExcelMissingValueOutput);
                Logger.LogDebug($"Got {values.Length} values from GetValuesForSeries(Series, {count}, {startIndex}, {m_outputDefinition.ExcelMissingValueOutput})");

                // A single column from row to row + count, which holds the count + 1 values built
                // above.
                var range1 = CreateRange(worksheet, worksheet.Cells[row, column], worksheet.Cells[row + count, column]);

                SetValuesToRange(range1, XlRangeValueDataType.xlRangeValueDefault, values);

                SetNumberFormatOnRange(range1, useNumberOnly.Value);

                Logger.LogDebug($"Channel at index {channelIndex} processed");
                // When OnlyAdjustColumnWidthForValues is set, each value range is autofitted here;
                // otherwise whole columns of the collected areas are autofitted once at the end.
                if (m_outputDefinition.OnlyAdjustColumnWidthForValues && ApplyFormatting)
                {
                    try
                    {
                        range1.Columns.AutoFit();
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        Logger.LogWarning(ex,
                            "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                    }
                }
            }

            // The last area ends at the last channel's column.
            if (!range.IsEnded)
                range.EndRange(layout.ValueRowIndex + count + metaRowCount, column);

            // Converts the collected coordinates into range objects so that they can be autofitted
            // and named together.
            var ranges = CreateRanges(worksheet, range.Ranges);

            if (!m_outputDefinition.OnlyAdjustColumnWidthForValues && ApplyFormatting)
            {
                try
                {
                    foreach (var r in ranges)
                    {
                        r.EntireColumn.AutoFit();
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    Logger.LogWarning(ex,
                        "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                }
            }

            // All collected areas are registered under OleObject.RangeName.
            CreateNamedRange(worksheet, ranges, OleObject.RangeName);
        }
        /// <summary>
        /// When the end is taken from a cell and the cell address is non-empty, the last value of
        /// that range is used. Any failure there becomes a user error naming the cell; otherwise
        /// the definition's EndDate is used.
        /// </summary>
        private PointInTime GetActualEndPoint(IOutputDefinition outputDefinition)
        {
            if (outputDefinition.UseCellReferenceForEndDate &&
                string.IsNullOrEmpty(outputDefinition.EndDateCell) == false)
            {
                try
                {
                    return RangeToPointInTime(OleObject.Application.GetWorkbookRange(outputDefinition.EndDateCell), a => a.LastOrDefault());
                }
                catch (Exception e)
                {
                    throw new UserErrorException(
                        "Failed to find a valid date for End from the range defined: '" + outputDefinition.EndDateCell +
                        "'.", e);
                }
            }
            return outputDefinition.EndDate;
        }

        /// <summary>
        /// A multi-cell range yields a 2-D array from Value2, which is flattened and reduced by
        /// select. A single cell is read again through Value, which returns date-formatted cells as
        /// DateTime rather than as a number.
        /// </summary>
        private static PointInTime RangeToPointInTime(IExcelRangeFacade range, Func<IEnumerable<object>, object> select)
        {
            object outputdate = range.Value2;
            if (outputdate is object[,] array)
            {
                outputdate = select(array.FlattenArray<object>());
            }
            else
            {
                outputdate = range.Value;
            }

            // Dates are used as they are, with no parsing.
            if (outputdate is DateTime d)
            {
                return new PointInTime(d);
            }

            // An empty cell, an empty string, or null from select on an empty range all give
            // PointInTime.Empty.
            if (outputdate == null || string.Empty.Equals(outputdate))
            {
                return PointInTime.Empty;
            }

            // Any other value is turned into text and parsed with the current culture.
            return new PointInTime(outputdate.ToString(), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Mirrors GetActualEndPoint but takes the first value of a multi-cell range, so a range
        /// such as A1:A2 can supply the start from A1 and the end from A2.
        /// </summary>
        private PointInTime GetActualStartingPoint(IOutputDefinition outputDefinition)
        {
            if (outputDefinition.UseCellReferenceForStartDate &&
                string.IsNullOrEmpty(outputDefinition.StartDateCell) == false)
            {
                try
                {
                    return RangeToPointInTime(OleObject.Application.GetWorkbookRange(outputDefinition.StartDateCell), a => a.FirstOrDefault());
                }
                catch (Exception e)
                {
                    throw new UserErrorException(
                        "Failed to find a valid date for Start from the range defined: '" + outputDefinition.StartDateCell +
                        "'.", e);
                }
            }
            return outputDefinition.StartDate;
        }

        /// <summary>
        /// Reads the blank flag of the channel at index; the index must lie within the array.
        /// </summary>
        private static bool IsBlankChannel(IExcelOutputChannel[] channels, ref int index)
        {
            return channels[index].IsBlank;
        }

        /// <summary>
        /// Writes a hyperlinked title only when the primary name is non-empty, Identifier.IsInHouse
        /// is false for it, TitlesAsLink is set and the title is non-empty; the name is URI-escaped
        /// into the link. The title text is then set as the cell value.
        /// </summary>
        private void SetTitle(IExcelRangeFacade excelRangeFacade, string uniqueTitle, string primaryName)
        {
            if (!string.IsNullOrEmpty(primaryName) && !Identifier.IsInHouse(primaryName) && m_outputDefinition.TitlesAsLink && !string.IsNullOrEmpty(uniqueTitle))
            {
                string escapedName = Uri.EscapeDataString(primaryName);
                string address = string.Format(CultureInfo.InvariantCulture, "https://r.seriesdata.example/series/{0}/time%20series%20information", escapedName);
                string toolTip = "Show series information for " + uniqueTitle;
                // The tooltip is shortened by dropping words from the middle until it is under 255
                // characters.
                if (toolTip.Length >= 255)
                {
                    toolTip = TextLineWithEllipsis.ReduceWordsMiddle(toolTip, text => text.Length < 255);
                }
                excelRangeFacade.SetValueAsLink(uniqueTitle, toolTip, address);
            }
            excelRangeFacade.Value = uniqueTitle;
        }
        /// <summary>
        /// Writes each channel's error message, going down for Row orientation or across otherwise,
        /// then names the range from the first cell to the last and autofits it.
        /// </summary>
        private void WriteErrorLabels(IExcelOutputChannel[] channels, int startColumn, int startRow)
        {
            if (channels.Length == 0)
                return;

            bool isRow = m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Row;
            // Starts two rows below the start; for example, a start row of 5 puts the first
            // message in row 7.
            int currentRow = startRow + 2;
            int currentColumn = startColumn;

            var worksheet = OleObject.Parent;
            IExcelRangeFacade firstCell = null;
            IExcelRangeFacade lastCell = null;

            for (int i = 0; i < channels.Length; i++)
            {
                lastCell = worksheet.Cells[currentRow, currentColumn];
                if(i == 0)
                    firstCell = lastCell;
                lastCell.Value = channels[i].ErrorMessage;

                worksheet.Cells[currentRow, currentColumn].Value = channels[i].ErrorMessage;
                if (isRow)
                {
                    currentRow++;
                }
                else
                {
                    currentColumn++;
                }
            }

            if (firstCell == null)
                return;

            var excelRangeFacade = worksheet.GetRange(firstCell, lastCell);
            CreateNamedRange(worksheet, excelRangeFacade, OleObject.RangeName);
            try
            {
                excelRangeFacade.Columns.AutoFit();
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Logger.LogWarning(ex,
                    "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
            }
        }

        /// <summary>
        /// Writes ordinal labels: the label text of the first channel whose series has Labels, or
        /// the raw index when no channel has any. The flag it returns comes from
        /// HasHeaderColumnMoved.
        /// </summary>
        private bool CreateOrdinalColumn(IEnumerable<IExcelOutputChannel> channels, int row, int column,
            int startIndex, int endIndex, IExcelWorksheetFacade sheet,
            bool rows)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Creating date column, row={row}, column={column}, startIndex={startIndex}, endIndex={endIndex}, rows={rows}");
            }
            // Counts both ends, so indices 3 to 7 give size 5.
            var size = endIndex - startIndex + 1;
            if (size < 0)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"The observation range is not valid, start index: {startIndex}, end index: {endIndex}");
                }
                return false;
            }

            bool isDescendingOrder = m_outputDefinition.OutputOrder == ExcelOutputOrder.ReverseChronologicalOrder;
            // Null-conditional access lets channels without a series or labels be skipped rather
            // than throw.
            var firstChannelWithLabels = channels.FirstOrDefault(a => a.Series?.Labels != null);

            IExcelRangeFacade cell;
            object values;

            // rows selects a single row of labels; otherwise the labels form a single column.
            if (rows)
            {
                cell = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row, column + size - 1]);
                var dates = new object[size];
                int labelIndex = startIndex;
                int i = 0;
                for (; labelIndex <= endIndex; labelIndex++)
                {
                    object date = firstChannelWithLabels == null ? labelIndex : GetValueLabel(firstChannelWithLabels.Series.Labels[labelIndex]);
                    if (isDescendingOrder)
                    {
                        // Descending order fills from the end, so i = 0 goes into the last slot.
                        dates[size - i - 1] = date;
                    }
                    else
                    {
                        dates[i] = date;
                    }
                    i++;
                }
                values = dates;
            }
            else
            {
                cell = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row + size - 1, column]);
                var dates = new object[size, 1];
                int labelIndex = startIndex;
                int i = 0;
                for (; labelIndex <= endIndex; labelIndex++)
                {
                    // A label is indexed by calendar index, so Labels must cover startIndex
                    // through endIndex.
                    object date = firstChannelWithLabels == null ? labelIndex : GetValueLabel(firstChannelWithLabels.Series.Labels[labelIndex]);
                    if (isDescendingOrder)
                    {
                        dates[size - i - 1, 0] = date;
                    }
                    else
                    {
                        dates[i, 0] = date;
                    }
                    i++;
                }
                values = dates;
            }

            SetValuesToRange(cell, XlRangeValueDataType.xlRangeValueDefault, values);

            if (ApplyFormatting)
            {
                try
                {
                    cell.Columns.AutoFit();
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    Logger.LogWarning(ex,
                        "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                }
            }

            // The orientation is passed inverted: true means the labels form a column.
            return HasHeaderColumnMoved(cell, !rows);
        }

        /// <summary>
        /// A null meta collection gives an empty label instead of an exception.
        /// </summary>
        private string GetValueLabel(MetaAttributeCollection meta)
        {
            return meta == null ? string.Empty : ValueLabels.GetFullDescriptionFromMeta(meta, CultureInfo.CurrentCulture, null, null, m_titleGenerator);
        }

        /// <summary>
        /// Builds a single-column 2-D array of length + 1 rows for a vertical range. For example,
        /// with length 3 and reverse order, observation 0 goes to row 3.
        /// </summary>
        private object[,] GetValuesForSeries(Series series, int length, int startIndex, ExcelMissingValueOutput missingValueOutput)
        {
            var returnArray = new object[length + 1, 1];

            var isAscending = m_outputDefinition.OutputOrder == ExcelOutputOrder.ReverseChronologicalOrder;

            for (int i = 0; i < length + 1; i++)
            {
                var value = series.Observations[i + startIndex];
                object val = null;
                if (value.IsMissing == false)
                {
                    val = value.Value;
                }
                else if (missingValueOutput == ExcelMissingValueOutput.KeepExcelNAValue)
                {
                    val = CvErr(CvErrEnum.ErrNA);
                }

                if (isAscending)
                    returnArray[length - i, 0] = val;
                else
                    returnArray[i, 0] = val;
            }
            return returnArray;
        }

        /// <summary>
        /// Writes one shared label row to the right of the metadata columns and one row per channel
        /// below it. A blank channel leaves an empty row and splits the named range.
        /// </summary>
        private void CreateRowOutput(IExcelOutputChannel[] channels, TitleGeneratorResult titleGeneratorResult, ExcelLayoutDefinition layout,
            SeriesCalendar calendar, TitleMode titleMode)
        {
            var isOrdinalCalendar = calendar.Frequency == SeriesCalendarFrequency.Ordinal;
            var actualStartPointInTime = GetActualStartingPoint(m_outputDefinition);
            var actualEndPointInTime = GetActualEndPoint(m_outputDefinition);
            bool printCalendarIndex;

            // The calendar-index line is suppressed only when both fixed indices are set and
            // titleMode is non-default; the flag reaches CreateDateColumn as hasExtraRow.
            if (m_outputDefinition.FixedColumnIndex != null && m_outputDefinition.FixedRowIndex != null && titleMode != default(TitleMode))
            {
                printCalendarIndex = false;
            }
            else
            {
                printCalendarIndex = true;
            }

            var startIndex = GetCalendarIndexFromPointInTime(calendar, actualStartPointInTime, false);
            var endIndex = GetCalendarIndexFromPointInTime(calendar, actualEndPointInTime, true);
            var count = endIndex - startIndex;

            if (count < 0)
                return;

            // Checks one row past the last channel and one column past the last point against
            // Excel's limits.
            AssertRequestedRangeIsSupportedByExcel(layout.StartRowIndex + channels.Length + 1, layout.StartColumnIndex + count + 1);

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Series: StartIndex:{startIndex}, EndIndex={endIndex}, Count={count}");
            }

            var worksheet = OleObject.Parent;

            // Headers run along the label row from the value column; the labels start after them.
            var metaColumnCount = WriteMetaHeaders(layout.LabelRowIndex, layout.ValueColumnIndex, worksheet, false, out bool additionalMetaWritten);

            bool useNumberOnly;
            if (isOrdinalCalendar)
            {
                useNumberOnly = CreateOrdinalColumn(channels, layout.LabelRowIndex, layout.ValueColumnIndex + metaColumnCount, startIndex, endIndex, worksheet, true);
            }
            else
            {
                useNumberOnly = CreateDateColumn(calendar, layout.LabelRowIndex, layout.ValueColumnIndex + metaColumnCount, startIndex, endIndex, worksheet, true, false, printCalendarIndex);
            }
            if (layout.PrintCommonTitle)
            {
                if (layout.HasMultipleCommonTitles)
                {
                    var multipleCommonTitleGeneratorResult = (MultipleCommonTitleGeneratorResult)titleGeneratorResult;
                    int blankCount = 0;
                    foreach (string commonTitle in multipleCommonTitleGeneratorResult.CommonTitles)
                    {
                        for (; IsBlankChannel(channels, ref blankCount); blankCount++)
                        {
                        }
                        // Common titles run down the start column. For example, with channels
                        // [blank, A], the first title goes to CommonTitleRowIndex + 3.
                        worksheet.Cells[layout.CommonTitleRowIndex + blankCount + 2, layout.StartColumnIndex].Value = commonTitle;
                        blankCount += 1;
                    }
                }
                else
                {
                    worksheet.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex].Value =
                        titleGeneratorResult.CommonTitle;
                }
            }

            var uniqueTitles = titleGeneratorResult.UniqueTitles;

            int row = layout.ValueRowIndex;
            int uniqueTitleIndex = 0;
            var range = new ExcelRangeCollector();
            range.StartRange(layout.CommonTitleRowIndex, layout.StartColumnIndex);
            // The widest row so far in cells, starting at count + 1; it sets the right edge of
            // each named area.
            var maxValuesLength = count + 1;
            for (int channelIndex = 0; channelIndex < channels.Length; channelIndex++)
            {
                var column = layout.ValueColumnIndex;
                var channel = channels[channelIndex];
                if (channel.IsBlank)
                {
                    // For example, start column 1, ten values and two metadata columns give 13.
                    // Without unique titles it is one less; with multiple common titles it is one
                    // more, because those titles push the unique titles right by one column.
                    int endColumn = layout.StartColumnIndex + maxValuesLength + metaColumnCount;
                    if (!layout.PrintUniqueTitles && endColumn > 0)
                    {
                        endColumn--;
                    }
                    if (layout.HasMultipleCommonTitles)
                    {
                        endColumn++;
                    }
                    // Closes the area on the row above the blank; row then advances, leaving an
                    // empty row.
                    range.EndRange(row - 1, endColumn);
                    row++;
                    continue;
                }
                if (range.IsEnded)
                    range.StartRange(row, layout.StartColumnIndex);

                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"Processing Channel at index={channelIndex}, column={column}, row={row}, channel={channel.Description}");
                }

                if (!string.IsNullOrEmpty(channel.ErrorMessage))
                {
                    Logger.LogError($"Error channel at index={channelIndex}, Message={channel.ErrorMessage}");
                    // The error text goes in the start column. The row and title index still
                    // advance, so later channels stay aligned.
                    worksheet.Cells[row++, layout.StartColumnIndex].Value = channel.ErrorMessage;
                    uniqueTitleIndex++;
                    continue;
                }
                if (layout.PrintUniqueTitles)
                {
                    var uniqueTitle = GetUniqueTitleForChannel(uniqueTitles, uniqueTitleIndex++);
                    Logger.LogDebug($"Setting Unique title to {uniqueTitle}");
                    int colIndex = layout.StartColumnIndex;
                    // With multiple common titles the start column holds the group titles, so
                    // unique titles move one column right.
                    if (layout.HasMultipleCommonTitles)
                    {
                        colIndex++;
                    }
                    SetTitle(worksheet.Cells[row, colIndex], uniqueTitle, channel.Series.PrimaryName);
                }

                if (additionalMetaWritten)
                    column += WriteMetaValues(row, column, worksheet, channel.Series, false);

                var values = GetRowValuesForSeries(channel.Series, count, startIndex, m_outputDefinition.ExcelMissingValueOutput);
                if (values.Length > maxValuesLength)
                {
                    maxValuesLength = values.Length;
                }

                Logger.LogDebug($"Got {values.Length} values from GetRowValuesForSeries(Series, {count}, {startIndex}, {m_outputDefinition.ExcelMissingValueOutput})");

                // count + 1 cells from the value column, matching the array from
                // GetRowValuesForSeries.
                var cell = CreateRange(worksheet, worksheet.Cells[row, column], worksheet.Cells[row, column + count]);

                SetValuesToRange(cell, XlRangeValueDataType.xlRangeValueDefault, values);

                SetNumberFormatOnRange(cell, useNumberOnly);

                Logger.LogDebug($"Channel at index {channelIndex} processed");
                row++;
            }

            // The loop left row one past the last channel; stepping back gives the last row
            // written.
            row--;

            if (!range.IsEnded)
            {
                int endColumn = layout.StartColumnIndex + maxValuesLength + metaColumnCount;
                if(!layout.PrintUniqueTitles && endColumn > 0)
                {
                    endColumn--;
                }
                if (layout.HasMultipleCommonTitles)
                {
                    endColumn++;
                }
                range.EndRange(row, endColumn);
            }

            var ranges = CreateRanges(worksheet, range.Ranges);

            if (ApplyFormatting)
            {
                try
                {
                    foreach (var r in ranges)
                    {
                        r.EntireColumn.AutoFit();
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    Logger.LogWarning(ex,
                        "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                }
            }

            CreateNamedRange(worksheet, ranges, OleObject.RangeName);
        }

        /// <summary>
        /// Bounds-checked lookup: with three titles, index 3 returns an empty string instead of
        /// throwing.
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
        /// The flat-array counterpart of GetValuesForSeries for single-row ranges, with the same
        /// reverse-order and missing-value rules.
        /// </summary>
        private object[] GetRowValuesForSeries(Series series, int obsCount, int startIndex, ExcelMissingValueOutput missingValueOutput)
        {
            var returnArray = new object[obsCount + 1];

            var isAscending = m_outputDefinition.OutputOrder == ExcelOutputOrder.ReverseChronologicalOrder;

            for (int i = 0; i < obsCount + 1; i++)
            {
                var value = series.Observations[i + startIndex];
                object val = null;
                if (value.IsMissing == false)
                {
                    val = value.Value;
                }
                else if (missingValueOutput == ExcelMissingValueOutput.KeepExcelNAValue)
                {
                    val = CvErr(CvErrEnum.ErrNA);
                }

                if (isAscending)
                    returnArray[obsCount - i] = val;
                else
                    returnArray[i] = val;
            }

            return returnArray;
        }

        /// <summary>
        /// Writes period dates for startIndex..endIndex, using the start or end time according to
        /// PeriodDateType, in a row or a column, reversed for ReverseChronologicalOrder. It returns
        /// the flag from SetDateFormatOnRange, which callers keep as useNumberOnly.
        /// </summary>
        private bool CreateDateColumn(SeriesCalendar calendar, int row, int column,
            int startIndex, int endIndex, IExcelWorksheetFacade sheet,
            bool rows, bool force, bool hasExtraRow)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Creating date column, row={row}, column={column}, startIndex={startIndex}, endIndex={endIndex}, rows={rows}");
            }
            // size is the span, so size + 1 dates are written; indices 0 to 11 give 12 cells.
            var size = endIndex - startIndex;
            if (size < 0)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"The observation range is not valid, start index: {startIndex}, end index: {endIndex}");
                }

                return false;
            }

            var dateType = m_outputDefinition.PeriodDateType;
            // None is treated as Start.
            if (dateType == ExcelPeriodDateType.None)
            {
                dateType = ExcelPeriodDateType.Start;
            }

            bool isDescendingOrder = m_outputDefinition.OutputOrder == ExcelOutputOrder.ReverseChronologicalOrder;

            IExcelRangeFacade cell;
            object values;

            if (rows)
            {
                cell = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row, column + size]);
                var dates = new object[size + 1];
                for (int i = 0; i < size + 1; i++)
                {
                    var dateTime = dateType == ExcelPeriodDateType.Start ? calendar.GetTimeFromIndex(i + startIndex) : calendar.GetEndTimeFromIndex(i + startIndex);
                    // Each calendar time passes through GetValidExcelDate before it is written.
                    var date = GetValidExcelDate(dateTime);
                    if (isDescendingOrder)
                    {
                        dates[size - i] = date;
                    }
                    else
                    {
                        dates[i] = date;
                    }
                }
                values = dates;
            }
            else
            {
                cell = CreateRange(sheet, sheet.Cells[row, column], sheet.Cells[row + size, column]);
                // Only column 0 is filled; the target range is one column wide.
                var dates = new object[size + 1, 2];
                for (int i = 0; i < size + 1; i++)
                {
                    var dateTime = dateType == ExcelPeriodDateType.Start ? calendar.GetTimeFromIndex(i + startIndex) : calendar.GetEndTimeFromIndex(i + startIndex);
                    var date = GetValidExcelDate(dateTime);
                    if (isDescendingOrder)
                    {
                        dates[size - i, 0] = date;
                    }
                    else
                    {
                        dates[i, 0] = date;
                    }
                }
                values = dates;
            }

            SetValuesToRange(cell, XlRangeValueDataType.xlRangeValueDefault, values);

            // hasExtraRow becomes a 0 or 1 offset for the format call.
            int extraHeader = hasExtraRow ? 1 : 0;
            // The orientation is inverted, so the format call gets true for a vertical column of
            // dates.
            var isCalendanDateFormat = SetDateFormatOnRange(cell, ! rows, force, extraHeader);

            if (ApplyFormatting)
            {
                try
                {
                    cell.Columns.AutoFit();
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    Logger.LogWarning(ex,
                        "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                }
            }
            return isCalendanDateFormat;
        }

        /// <summary>
        /// Builds a merged calendar from the first error-free, non-blank channel's calendar and the
        /// observation spans of all such channels. It returns false when none of them has a
        /// calendar.
        /// </summary>
        private static bool TryGetCalendarFromChannels(IEnumerable<IExcelOutputChannel> channels, out SeriesCalendar calendar)
        {
            // A deferred query, so it is evaluated again by each use below.
            var validChannels = channels.Where(c => c.IsBlank == false && string.IsNullOrEmpty(c.ErrorMessage));
            var series = validChannels.FirstOrDefault(x => x?.Series?.Calendar != null)?.Series;

            if (series == null)
            {
                calendar = null;
                return false;
            }
            else
            {
                calendar = series.Calendar;
            }

            // Each valid channel contributes a (StartIndex, Count) pair, which the SeriesCalendar
            // constructor combines with the base calendar.
            var ranges = validChannels.Select(x => (x.Series.Observations.StartIndex, x.Series.Observations.Count));

            if (calendar != null)
            {
                calendar = new SeriesCalendar(calendar, ranges);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes one series' metadata values starting at row x and column y, going down when
        /// columns is true and across otherwise. It returns the number of cells written, or 0 when
        /// the definition has no metadata settings.
        /// </summary>
        private int WriteMetaValues(int x, int y, IExcelWorksheetFacade sheet, Series series, bool columns)
        {
            if (!(m_outputDefinition is IAdditionalMetadataStoreDefinition metadataSettings))
                return 0;

            var dictionary = m_source.AttributeCollection;
            int count = 0;
            foreach (var meta in metadataSettings.MetaInclusions)
            {
                // Special ids are handled first; only the other ids are looked up in the attribute
                // dictionary.
                if (!TryGetSpecialCaseMeta(meta, series, out var value))
                {
                    if (dictionary.TryGetValue(meta.Id, out var dictionaryAttributeDefinition))
                    {
                        if (!series.MetaAttributes.TryGetValues(meta.Id, out var values))
                        {
                            // A defined attribute that this series lacks becomes #N/A with
                            // KeepExcelNAValue, otherwise an empty cell.
                            value = m_outputDefinition.ExcelMissingValueOutput == ExcelMissingValueOutput.KeepExcelNAValue ? CvErr(CvErrEnum.ErrNA) : null;
                        }
                        else
                        {
                            // Only the first value of a multi-valued attribute is written.
                            var resultValue = values.FirstOrDefault();
                            if (resultValue is DateTime date)
                            {
                                // UTC dates are converted to local time before being made valid
                                // for Excel.
                                value = GetValidExcelDate(date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date);
                            }
                            else if (resultValue is double resultValueDouble)
                            {
                                value = resultValueDouble;
                            }
                            else
                            {
                                // Blocks synchronously on the asynchronous presentation-text call.
                                value = dictionaryAttributeDefinition.GetValuePresentationText(resultValue, CancellationToken.None).AsTask().Result;
                            }
                        }
                    }
                    else
                    {
                        Logger.LogError($"Unable to locate requested meta '{meta.Id}'");
                        // An unknown id is logged and skipped, so it neither uses a cell nor
                        // counts.
                        continue;
                    }
                }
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
            return count;
        }

        /// <summary>
        /// Writes header descriptions from row x and column y and returns how many were written.
        /// hasAdditionalMeta is true whenever MetaInclusions is non-empty, even if no header ends
        /// up written.
        /// </summary>
        private int WriteMetaHeaders(int x, int y, IExcelWorksheetFacade sheet, bool columns, out bool hasAdditionalMeta)
        {
            hasAdditionalMeta = false;
            if (!(m_outputDefinition is IAdditionalMetadataStoreDefinition metadataSettings) || metadataSettings.MetaInclusions.Count == 0)
                return 0;
            var dictionary = m_source.AttributeCollection;
            int count = 0;
            foreach (var meta in metadataSettings.MetaInclusions)
            {
                Logger.LogDebug($"Adding meta '{meta.Id}' x={x} y={y} columns={columns}");
                // Special and dotted ids get their description here; the other ids fall back to
                // the dictionary's Description.
                if (!TryGetSpecialCaseMetaHeader(meta, out string metaDescription))
                {

                    if (dictionary.TryGetValue(meta.Id, out var metaDefinition))
                    {
                        metaDescription = metaDefinition.Description;
                    }
                    else
                    {
                        Logger.LogError($"Unable to locate requested meta '{meta.Id}'");
                    }
                }

                // Ids with no description are skipped and not counted, so the returned count can
                // be smaller than MetaInclusions.Count.
                if (!string.IsNullOrEmpty(metaDescription))
                {
                    if (columns)
                    {
                        sheet.Cells[x++, y].Value = metaDescription;
                    }
                    else
                    {
                        sheet.Cells[x, y++].Value = metaDescription;
                    }
                    count++;
                }
            }
            hasAdditionalMeta = true;
            return count;
        }

        /// <summary>
        /// "IsDiscontinued" gets a fixed header. A dotted id is resolved through
        /// AttributePathHelper, and returns false if that fails so the caller tries the dictionary.
        /// </summary>
        private bool TryGetSpecialCaseMetaHeader(MetadataInclusion meta, out string description)
        {
            switch (meta.Id)
            {
                case "IsDiscontinued":
                    description = "Discontinued";
                    return true;
                default:
                    if (meta.Id.Contains('.'))
                    {
                        if (AttributePathHelper.TryGetAttributePathDescription(m_source.AttributeCollection, meta.Id, out description))
                        {
                            return true;
                        }
                    }
                    break;
            }

            description = null;
            return false;
        }

        /// <summary>
        /// Returns true when the value was decided here, including null or an empty string; false
        /// sends the caller to the dictionary lookup.
        /// </summary>
        private bool TryGetSpecialCaseMeta(MetadataInclusion meta, Series series, out object value)
        {
            switch (meta.Id)
            {
                case "IsDiscontinued":
                    value = null;
                    int entityState;
                    // The value is true only when EntityState exists as an int equal to
                    // DeletedEntityState; otherwise it stays null and the cell is cleared.
                    if (series.MetaAttributes.TryGetFirstValue<int>("EntityState", out entityState) && entityState == DeletedEntityState)
                    {
                        value = true;
                    }
                    return true;
                default:
                    if (meta.Id.Contains('.'))
                    {
                        try
                        {
                            // Blocks on the resolver, so any failure arrives wrapped in an
                            // AggregateException.
                            var normalized = m_referenceResolver.ResolveAttributePath(series.MetaAttributes,
                                meta.Id, CancellationToken.None).Result.ToArray();
                            // A single resolved double is used directly, and a single DateTime is
                            // converted to local time; anything else, including several values, is
                            // formatted by GetProperMetadataValue.
                            if (normalized.Length == 1)
                            {
                                value = normalized[0].Value;
                                if (value is double)
                                {
                                    return true;
                                }
                                if (value is DateTime)
                                {
                                    value = ((DateTime) value).ToLocalTime();
                                    return true;
                                }
                            }
                            value = AttributePathHelper.GetProperMetadataValue(m_titleGenerator, normalized).Result;
                            return true;
                        }
                        catch (AggregateException e)
                        {
                            // A sole inner InvalidOperationException or
                            // ArgumentOutOfRangeException gives an empty string; every other
                            // failure is rethrown.
                            var innerexception = e.UnwrapIfSingle();
                            if (innerexception is InvalidOperationException || innerexception is ArgumentOutOfRangeException)
                            {
                                value = string.Empty;
                                return true;
                            }
                            throw;
                        }
                    }
                    break;
            }

            value = null;
            return false;
        }
    }
}

/*
 * Writes a MatrixResult as a grid of values, with optional headers, into the worksheet of an
 * embedded OLE object, then names the written block. Initialize must run first. It stores the
 * output definition and the OLE object, and it reads the title mode and channel settings from a
 * DocumentDataStoreDefinition. Format clears the old named range and builds an
 * ExcelLayoutDefinition for cell positions. It picks from the orientation which label list becomes
 * Excel columns, filters both lists through GetLabels, and fills one Excel column per iteration.
 * It then registers a named range under the OLE object's RangeName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using Microsoft.Office.Interop.Excel;

namespace Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters
{
    public sealed class MatrixOutputFormatter : ExcelOutputFormatter
    {
        private IOutputDefinition m_outputDefinition;
        /// <summary>
        /// Controls heading placement and header printing in Format; the titleMode argument of
        /// Format only feeds the layout.
        /// </summary>
        private TitleMode m_titleMode;
        /// <summary>
        /// Entries with ids such as "c2" or "r0" select labels and set their order in GetLabels.
        /// </summary>
        private IList<ChannelSetting> m_channels;

        public MatrixOutputFormatter(ILogger logger, IUsageCounter usageCounter, ICultureChanger cultureChanger, IForeground foreground)
            : base(logger, null, usageCounter, cultureChanger, foreground)
        {
        }

        /// <summary>
        /// Title mode and channel selection are only taken from a DocumentDataStoreDefinition; for
        /// other definitions they keep their defaults, and GetLabels then returns every label.
        /// </summary>
        public void Initialize(IOutputDefinition outputDefinition, IOleObjectFacade oleObject)
        {
            ArgumentNullExceptionEx.ThrowIfNull(outputDefinition, nameof(outputDefinition));

            if (outputDefinition is DocumentDataStoreDefinition xmlDocument)
            {
                m_titleMode = xmlDocument.TitleMode;
                m_channels = xmlDocument.ChannelSettings;
            }

            m_outputDefinition = outputDefinition;
            OleObject = oleObject;
        }

        public override async Task Format(
            TitleGeneratorResult titleGeneratorResult,
            object data,
            TitleMode titleMode,
            IExcelWindowFacade window)
        {
            // Any other object, including null, raises ArgumentException.
            if (!(data is MatrixResult result))
            {
                throw new ArgumentException("Data contains no channels to process.", nameof(data));
            }

            var matrix = result.Matrix;
            // Awaited before any cell is written; the name is registered again at the end.
            await ClearNamedRange(m_outputDefinition).ConfigureAwait(false);
            var layout = new ExcelLayoutDefinition(m_outputDefinition, OleObject, titleMode, titleGeneratorResult);

            var columnOffset = layout.StartColumnIndex;

            var excelApp = OleObject.Parent;
            var heading = result.Heading;
            var ident = string.Empty;
            // Long puts the heading and a comma before every printed header, so the heading "Corr"
            // and the label "A" give "Corr, A". Automatic writes the heading once in the common
            // title row. Other modes print no heading.
            if (m_titleMode == TitleMode.Long)
            {
                ident = heading + ", ";
            }
            else if (m_titleMode == TitleMode.Automatic)
            {
                excelApp.Cells[layout.CommonTitleRowIndex, columnOffset].Value = heading;
            }

            var DataInColumns = false;
            int maxRows,
                maxColumns;
            IList<MatrixDataDefinition> columnLabels, rowLabels;
            // Column orientation turns each matrix column into an Excel column, with the matrix
            // rows running down. Otherwise the matrix is transposed and DataInColumns is set.
            // maxRows counts the Excel columns written and maxColumns the cells in each column.
            if (m_outputDefinition.OutputOrientation == ExcelOutputOrientation.Column)
            {
                columnLabels = GetColumnLabels(result.ColumnLabels);
                maxRows = columnLabels.Count;
                rowLabels = GetRowLabels(result.RowLabels);
                maxColumns = rowLabels.Count;
            }
            else
            {
                DataInColumns = true;
                columnLabels = GetRowLabels(result.RowLabels);
                maxRows = columnLabels.Count;
                rowLabels = GetColumnLabels(result.ColumnLabels);
                maxColumns = rowLabels.Count;
            }

            // When unique titles are printed, the data starts one column to the right of
            // columnOffset, the column that holds the value headers.
            var offset = layout.PrintUniqueTitles ? 1 : 0;
            var printValueHeader = m_titleMode != TitleMode.Hidden;
            if (printValueHeader)
            {
                for (var i = 0; i < rowLabels.Count; i++)
                {
                    // Headers go down column columnOffset in the same order as values[j] fills
                    // each data column.
                    excelApp.Cells[layout.ValueRowIndex + i, columnOffset].Value = ident + rowLabels[i].Header;
                }
            }

            var printAsNa = m_outputDefinition.ExcelMissingValueOutput
                                              == ExcelMissingValueOutput.NotAvailable;
            for (var i = 0; i < maxRows; i++)
            {
                var rowStart = layout.ValueRowIndex;
                var columnStart = columnOffset + i + offset;
                if (printValueHeader)
                {
                    // The header goes in the label row when the data is transposed, and in the
                    // unique title row otherwise.
                    excelApp.Cells[
                                   DataInColumns ? layout.LabelRowIndex : layout.UniqueTitleRowIndex,
                                   columnStart].Value =
                        ident + columnLabels[i].Header;
                }

                // The check uses the full matrix size, not the filtered label counts, and runs
                // before the values of each column are written.
                AssertRequestedRangeIsSupportedByExcel(rowStart + matrix.RowCount, columnOffset + matrix.ColumnCount);
                // With ValueRowIndex 5 and three labels, the range covers rows 5 to 7; with no
                // labels, the single cell in row 5 gets null.
                var excelRangeForSeries = CreateRange(
                    excelApp,
                    excelApp.Cells[rowStart, columnStart],
                    excelApp.Cells[rowStart + Math.Max(maxColumns, 1) - 1, columnStart]);

                // The array matches the target range of maxColumns cells (at least one) in a
                // single column.
                var values = new object[Math.Max(maxColumns, 1), 1];
                for (var j = 0; j < maxColumns; j++)
                {
                    int rowIndex, columnIndex;
                    if (DataInColumns)
                    {
                        rowIndex = columnLabels[i].MatrixIndex;
                        columnIndex = rowLabels[j].MatrixIndex;
                    }
                    else
                    {
                        rowIndex = rowLabels[j].MatrixIndex;
                        columnIndex = columnLabels[i].MatrixIndex;
                    }

                    var value = matrix[rowIndex, columnIndex];
                    // Missing values arrive as NaN. They become the #N/A error when the definition
                    // asks for NotAvailable, and otherwise null, which leaves the cell empty.
                    values[j, 0] = double.IsNaN(value)
                        ? printAsNa ? CvErr(CvErrEnum.ErrNA) : null
                        : (object)value;
                }

                SetValuesToRange(excelRangeForSeries, XlRangeValueDataType.xlRangeValueDefault, values);
                if (ApplyFormatting)
                {
                    // A COM failure in AutoFit is logged as a warning and swallowed, so the
                    // remaining columns are still written.
                    try
                    {
                        excelRangeForSeries.Columns.AutoFit();
                    }
                    catch (System.Runtime.InteropServices.COMException comEx)
                    {
                        Logger.LogWarning(
                            comEx,
                            "Exception when fitting column in excel. Not reported to the user since it is not fatal.");
                    }
                }
            }

            // With ValueRowIndex 5, three values per column, ValueColumnIndex 2 and four Excel
            // columns, the named block ends at row 7, column 5.
            var namedEndRow = (layout.ValueRowIndex + maxColumns) - 1;
            var namedEndColumn = (layout.ValueColumnIndex + maxRows) - 1;
            var namedRangeStart = excelApp.Cells[layout.CommonTitleRowIndex, layout.StartColumnIndex];
            var namedRangeEnd = excelApp.Cells[namedEndRow, namedEndColumn];
            var namedRange = CreateRange(excelApp, namedRangeStart, namedRangeEnd);
            CreateNamedRange(excelApp, namedRange, OleObject.RangeName);
        }

        private IList<MatrixDataDefinition> GetColumnLabels(IReadOnlyList<string> list)
        {
            return GetLabels(list, 'c');
        }

        private IList<MatrixDataDefinition> GetRowLabels(IReadOnlyList<string> list)
        {
            return GetLabels(list, 'r');
        }

        /// <summary>
        /// Without channel settings, every label is returned at its own position. Otherwise the
        /// order of m_channels decides. Only included entries whose id starts with prefix count,
        /// and the rest of the id is parsed as the index, so "r3" selects list[3]. An empty list
        /// gives no labels.
        /// </summary>
        private IList<MatrixDataDefinition> GetLabels(IReadOnlyList<string> list, char prefix)
        {
            var result = new List<MatrixDataDefinition>();

            // If no channels specified in output file, print them all
            if (m_channels == null || m_channels.Count == 0)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    result.Add(new MatrixDataDefinition(i, list[i]));
                }
            }
            else
            {
                if (list.Count == 0)
                {
                    return result;
                }

                for (var i = 0; i < m_channels.Count; i++)
                {
                    var channel = m_channels[i];
                    // An empty Id throws at Id[0], and a suffix that is not a number makes
                    // int.Parse throw FormatException.
                    if (channel.Id[0] == prefix
                        && channel.IsIncluded)
                    {
                        var id = int.Parse(
                            channel.Id.Substring(1),
                            CultureInfo.InvariantCulture);
                        result.Add(new MatrixDataDefinition(id, list[id]));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps each header with its matrix index, so Format reads the right cell after labels
        /// have been filtered or reordered.
        /// </summary>
        private class MatrixDataDefinition
        {
            public MatrixDataDefinition(int matrixIndex, string header)
            {
                MatrixIndex = matrixIndex;
                Header = header;
            }

            public string Header { get; }

            public int MatrixIndex { get; }
        }
    }
}

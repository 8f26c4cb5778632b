/*
 * Builds fixed-width grids of text and number cells for estimation results and turns them into a
 * standalone HTML page. ReportBuilder holds a column count, and every row it makes goes through
 * MakeReportRow, which pads the row with empty cells up to that count and rejects wider rows.
 * Coefficient tables from a LaggedMatrix, critical-value tables, matrix tables and one-line text
 * or value rows are all built on top of it. ReportGridData pairs rows with a column count and can
 * be joined with a grid of equal width. ConvertToHtml walks it row by row and column by column,
 * writing one table cell per column or one cell that spans the rest of the row.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses.Report;
using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Globalization;
using System.Linq;
using ZallaRen.Common.Numerics;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Estimators;
using ZallaRen.Numerical.Matrices;
using ZallaRen.Analytics.Econometrics;
using ZallaRen.Analytics.Econometrics.Estimators;

namespace ZallaRen.Analytics.Analyses.Report
{
    /// <summary>
    /// Every row helper here relies on Columns, so a builder must be created wide enough for its
    /// widest table: six for coefficient rows, or the matrix column count plus two for matrix rows.
    /// </summary>
    public class ReportBuilder
    {
        /// <summary>
        /// The width is stored without checks; a zero or negative value makes MakeReportRow throw
        /// for any non-empty row.
        /// </summary>
        public ReportBuilder(int columns)
        {
            this.Columns = columns;
        }

        /// <summary>
        /// Reads the design matrix of the estimator and builds the same rows as the LaggedMatrix
        /// overload.
        /// </summary>
        public IList<ReportRow> GetCoefficientReportRows(AutoregressiveEstimator estimator, IList<string> endogenousVariableNames, IList<string> exogenousVariableNames)
        {
            return this.GetCoefficientReportRows(estimator.DesignMatrix, endogenousVariableNames, exogenousVariableNames);
        }

        /// <summary>
        /// Values within 1e-13 of zero are dropped from the text, using invariant culture. For
        /// example, 3+0i gives "3", 0+2i gives "2i", 1+2i gives "1 + 2i", and 0+0i gives an empty
        /// string.
        /// </summary>
        public static string ComplexToString(Complex number)
        {
            bool isRealZero = Math.Abs(number.Real) < 1e-13;
            bool isImaginaryZero = Math.Abs(number.Imaginary) < 1e-13;
            return (isRealZero ? string.Empty : number.Real.ToString(CultureInfo.InvariantCulture)) +
                   (!isRealZero && !isImaginaryZero ? " + " : string.Empty) +
                   (isImaginaryZero ? string.Empty : number.Imaginary.ToString(CultureInfo.InvariantCulture) + "i");
        }

        /// <summary>
        /// Emits one heading row and then one row per column of the matrix, in the order of
        /// ColumnData. Each row has six cells: variable label, lag, coefficient, standard error, t
        /// value and p value.
        /// </summary>
        public IList<ReportRow> GetCoefficientReportRows(LaggedMatrix matrix, IList<string> endogenousVariableNames, IList<string> exogenousVariableNames)
        {
            string currentVariable = string.Empty;
            // The first cell is null so the headings line up above the lag and statistics columns,
            // leaving the label column blank.
            var rows = new List<ReportRow> {MakeReportRow(null, new StaticTextCell("Lag", null, ReportCellStyle.Heading2, ReportCellAlignment.Right),
                new StaticTextCell("Coeff.", null, ReportCellStyle.Heading2, ReportCellAlignment.Right), new StaticTextCell("Std.err.", null, ReportCellStyle.Heading2, ReportCellAlignment.Right), new StaticTextCell("t", null, ReportCellStyle.Heading2, ReportCellAlignment.Right), new StaticTextCell("Prob.", null, ReportCellStyle.Heading2, ReportCellAlignment.Right))};
            foreach (var data in matrix.ColumnData)
            {
                // The built-in label (such as endo1 or diff(ex2)) is shown as the cell text. A
                // user-supplied name from the lists, when found, becomes its tooltip.
                var bareName = VarTypeToString(data);
                string name = null;
                // int.MaxValue marks a column with no entry in the name lists, so no lookup is
                // done. Other indexes must be inside the matching list or the indexer throws.
                if (data.VariableIndex != int.MaxValue)
                    switch (data.VariableType)
                    {
                        case VariableType.Endogenous:
                            name = endogenousVariableNames[data.VariableIndex];
                            break;
                        case VariableType.Exogenous:
                            name = exogenousVariableNames[data.VariableIndex];
                            break;
                    }
                // With no name found, or an empty one, the tooltip repeats the built-in label.
                if (string.IsNullOrEmpty(name))
                    name = bareName;

                // Intercept, trend and other deterministic columns have no meaningful lag, so
                // their lag cell is left null.
                var showLags = data.VariableType == VariableType.Exogenous || data.VariableType == VariableType.Endogenous;
                // The label is written only when it differs from the previous row's label. Lags 1
                // and 2 of endo1 next to each other give "endo1" on the first row and a null label
                // cell on the second.
                var row = MakeReportRow(
                    (bareName != currentVariable) ? new StaticTextCell(bareName, name, ReportCellStyle.Heading2, ReportCellAlignment.Right) : null,
                     showLags ? MakeStaticValueCell(data.Lag) : null,
                     MakeStaticValueCell(data.Coefficient.Value), MakeStaticValueCell(data.StandardDeviation), MakeStaticValueCell(data.TValue),
                    MakeStaticValueCell(data.PValue));
                rows.Add(row);
                // The comparison uses bareName, not the looked-up name, so two variables that
                // share a user name still get separate labels.
                currentVariable = bareName;
            }

            return rows;
        }

        /// <summary>
        /// Calls the calculator once per test size and gives one two-cell row per size: the size as
        /// text in the current culture, then the critical value.
        /// </summary>
        public IList<ReportRow> CriticalValues(Func<double, double> criticalValueCalculator, IList<double> sizes = null)
        {
            var report = new List<ReportRow>();
            // Without sizes, the 0.1%, 1% and 5% levels are used. An empty list yields no rows.
            if (sizes == null)
            {
                sizes = new List<double>
                {
                    0.001, 0.01, 0.05
                };
            }
            foreach (var size in sizes)
            {
                var criticalValue = criticalValueCalculator(size);
                var row = MakeRow(size.ToString(CultureInfo.CurrentCulture), new ObservationValue(criticalValue));
                report.Add(row);
            }

            return report;
        }

        /// <summary>
        /// The first row is the header, spanning the whole width, followed by an optional
        /// column-heading row and then one row per matrix row. Each row has ColumnCount + 2 cells,
        /// so a 3×3 matrix needs a builder with at least five columns.
        /// </summary>
        internal IEnumerable<ReportRow> CreateMatrixReportRows(Matrix matrix, string header, Func<int, string> rowHeadersFunc, [AllowNull] Func<int, string> rowHeadersTooltips,
            [AllowNull] Func<int, string> columnHeadersFunc, [AllowNull] Func<int, string> rowColumnHeaderTooltips, ReportCellStyle headerStyle)
        {
            var rows = new List<ReportRow>();
            Cell topHeader = new StaticTextCell(header, null, headerStyle, ReportCellAlignment.Left)
            {
                SpanSubsequentCells = true
            };
            rows.Add(MakeReportRow(topHeader));
            // Column headings are skipped entirely when columnHeadersFunc is null. The tooltip
            // delegate is optional on its own.
            if (columnHeadersFunc != null)
            {
                // Slots 0 and 1 stay null so the headings sit above the value columns, which start
                // at index 2 after the row-name column at index 1.
                var colHeaderCells = new Cell[matrix.ColumnCount + 2];
                for (int i = 0; i < matrix.ColumnCount; i++)
                {
                    var colTooltip = rowColumnHeaderTooltips?.Invoke(i);
                    var colValue = columnHeadersFunc(i);
                    colHeaderCells[i + 2] = new StaticTextCell(colValue, colTooltip, ReportCellStyle.Heading2, ReportCellAlignment.Right);
                }
                rows.Add(MakeReportRow(colHeaderCells));
            }
            for (int i = 0; i < matrix.RowCount; i++)
            {
                // Slot 0 is left null in every data row. The row name goes in slot 1 and matrix
                // column j goes in slot j + 2.
                var cells = new Cell[matrix.ColumnCount + 2];
                var rowHeaderTooltip = rowHeadersTooltips?.Invoke(i);
                var rowHeaderName = rowHeadersFunc(i);
                cells[1] = new StaticTextCell(rowHeaderName, rowHeaderTooltip, ReportCellStyle.Heading2, ReportCellAlignment.Left);
                for (int j = 0; j < matrix.ColumnCount; j++)
                {
                    double current = matrix[i, j];
                    // Values are displayed with five decimals. The tooltip carries the value
                    // formatted by NumericalUtilities with 10 decimals in the current culture.
                    cells[j + 2] = new StaticValueCell(new ObservationValue(current), "0.00000", NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, current, 10),
                        ReportCellStyle.Normal, ReportCellAlignment.Right);
                }
                rows.Add(MakeReportRow(cells));
            }
            return rows;
        }

        /// <summary>
        /// A two-cell row of heading and five-decimal value. The error flag only switches the value
        /// cell to the Error style.
        /// </summary>
        internal ReportRow MakeRow(string header, ObservationValue value, bool error = false)
        {
            return this.SimpleValueRow(header, "0.00000", value, error ? ReportCellStyle.Error : ReportCellStyle.Normal);
        }

        internal ReportRow MakeReportRow(string header, string content)
        {
            return this.MakeReportRow(new Cell[] { new StaticTextCell(header, null, ReportCellStyle.Heading2, ReportCellAlignment.Left), new StaticTextCell(content, null, ReportCellStyle.Normal, ReportCellAlignment.Left) });
        }

        /// <summary>
        /// The header cell is left-aligned Heading2 and the value cell uses the given format. The
        /// tooltip is the value formatted to 10 decimals, so it can show more digits than the cell.
        /// </summary>
        internal ReportRow SimpleValueRow(string header, string format, ObservationValue value,
            ReportCellStyle cellStyle = ReportCellStyle.Normal)
        {
            var cells = new Cell[2];
            cells[0] = new StaticTextCell(header, null, ReportCellStyle.Heading2, ReportCellAlignment.Left);
            cells[1] = new StaticValueCell(value, format, NumericalUtilities.FormatNumberWithDecimals(CultureInfo.CurrentCulture, value.Value, 10), cellStyle: cellStyle,  alignment: ReportCellAlignment.Right);
            return this.MakeReportRow(cells);
        }

        /// <summary>
        /// Puts a Heading1 title row, spanning the full width, above the rows of an existing grid.
        /// The result keeps the column count of the given grid, while the title row is padded to
        /// this builder's Columns.
        /// </summary>
        internal ReportGridData CreateReport(string header, ReportGridData report)
        {
            var topRow = MakeReportRow(new StaticTextCell(header, null, ReportCellStyle.Heading1, ReportCellAlignment.Left)
            {
                SpanSubsequentCells = true
            });

            var contentRows = report.Rows;
            var rows = new List<ReportRow>(1 + contentRows.Count)
            {
                topRow
            };
            rows.AddRange(contentRows);
            return new ReportGridData(report.ColumnCount, rows);
        }

        /// <summary>
        /// Fixed width of every row produced by MakeReportRow.
        /// </summary>
        public int Columns { get; }

        /// <summary>
        /// Throws when given more cells than Columns. Otherwise the given cells come first, in
        /// order, followed by the shared StaticTextCell.Empty until the row is exactly Columns
        /// wide.
        /// </summary>
        internal ReportRow MakeReportRow(params Cell[] cells)
        {
            if (this.Columns - cells.Length < 0)
                throw new ArgumentException("You can't have more cells than columns!");

            // The list is filled from the array here, so the row holds the cells as they are at
            // this point.
            var cellList = new List<IReportCell>(cells);
            for (int i = 0; i < this.Columns - cells.Length; i++)
                cellList.Add(StaticTextCell.Empty);

            for (int i = 0; i < cells.Length; i++)
            {
                if (cells[i] == null)
                    cells[i] = new StaticTextCell(string.Empty, null, ReportCellStyle.Normal, ReportCellAlignment.Left);
            }

            return new ReportRow(cellList);
        }

        public IEnumerable<ReportRow> CreateMatrixReportRows(Matrix matrix, string header, Func<int, string> rowHeadersFunc,
            [AllowNull] Func<int, string> rowHeadersTooltips, [AllowNull] Func<int, string> columnHeadersFunc, [AllowNull] Func<int, string> rowColumnHeaderTooltips)
            => this.CreateMatrixReportRows(matrix, header, rowHeadersFunc, rowHeadersTooltips, columnHeadersFunc,
                rowColumnHeaderTooltips, ReportCellStyle.Heading2);
        #region Static Tools
        /// <summary>
        /// Builds the default label of a model column from its type, 1-based index, differencing
        /// and integration order. For example, exogenous index 0, Differenced 1, order Difference
        /// and Lag 2 gives "diff(ex1)(t-2)"; endogenous index 0 with order Difference gives "diff
        /// endo1".
        /// </summary>
        internal static string VarTypeToString(VectorAutoregressionVariableMetadata data) {
            string name = string.Empty;
            switch (data.VariableType)
            {
                case VariableType.Endogenous:
                    name += "endo" + (data.VariableIndex + 1);
                    break;
                case VariableType.Exogenous:
                    name += "ex" + (data.VariableIndex + 1);
                    break;
                case VariableType.Intercept:
                    name += "intercept";
                    break;
                case VariableType.LinearTrend:
                    name += "trend";
                    break;
                case VariableType.Deterministic:
                    name += "var";
                    break;
            }

            // A single difference is written as diff(name). Higher orders add the count, so
            // Differenced 2 gives diff(name,2); 0 or negative values leave the name unwrapped.
            if (data.Differenced == 1)
                name = "diff(" + name + ")";
            if (data.Differenced > 1)
                name = "diff(" + name + "," + data.Differenced + ")";

            // Intercept, trend and exogenous columns return here for the three listed orders,
            // without the "diff " prefix added at the end. Other orders fall through to the final
            // return.
            if ((data.VariableType == VariableType.Intercept || data.VariableType == VariableType.LinearTrend || data.VariableType == VariableType.Exogenous))
            {
                switch (data.IntegrationOrder)
                {
                    case IntegrationOrder.Difference:
                        // Only exogenous columns with a non-zero lag get the (t-lag) suffix.
                        return name + ((data.VariableType == VariableType.Exogenous && data.Lag != 0) ? "(t-" + data.Lag + ")" : string.Empty);
                    case IntegrationOrder.I1:
                    case IntegrationOrder.Level:
                        return name;
                }
            }
            // Endogenous and deterministic columns, and any order not matched above, end here.
            // They get a "diff " prefix when the order is Difference.
            return data.IntegrationOrder == IntegrationOrder.Difference ? "diff " + name : name;
        }
        #endregion Static Tools

        /// <summary>
        /// A one-cell centred Heading1 row; the other columns are padded with empty cells.
        /// </summary>
        public ReportRow GetHeader(string header)
        {
            return this.GetText(header, ReportCellStyle.Heading1, ReportCellAlignment.Center);
        }

        public ReportRow GetText(string header, ReportCellStyle style = ReportCellStyle.Normal, ReportCellAlignment alignment = ReportCellAlignment.Left)
        {
            return this.MakeReportRow(new StaticTextCell(header, null, style, alignment));
        }

        public ReportRow GetEmptyRow()
        {
            return this.MakeReportRow(new StaticTextCell(string.Empty, null, ReportCellStyle.Normal, ReportCellAlignment.Left));
        }

        public ReportRow GetTextRow(string text)
        {
            return this.MakeReportRow(new StaticTextCell(text, null, ReportCellStyle.Normal, ReportCellAlignment.Left));
        }
        /// <summary>
        /// These name helpers turn a 0-based index into a 1-based label: 0 gives eq1, endo1 or ex1.
        /// </summary>
        internal static string MakeEquationName(int equation)
        {
            return "eq" + (equation+1);
        }

        internal static string MakeEndogenousName(int equation)
        {
            return "endo" + (equation+1);
        }

        internal static string MakeExogenousName(int equation)
        {
            return "ex" + (equation+1);
        }

        #region Additional Methods

        /// <summary>
        /// Integers are shown without decimals. The null tooltip makes StaticValueCell build one
        /// from the value itself.
        /// </summary>
        internal static StaticValueCell MakeStaticValueCell(int value)
        {
            return new StaticValueCell((double)value, "0", null, ReportCellStyle.Normal, ReportCellAlignment.Right);
        }

        /// <summary>
        /// Five decimals on display; the tooltip is again built from the value by StaticValueCell.
        /// </summary>
        internal static StaticValueCell MakeStaticValueCell(double value)
        {
            return new StaticValueCell(new ObservationValue(value), "0.00000", null, ReportCellStyle.Normal, ReportCellAlignment.Right);
        }

        #endregion Additional Methods
    }
    /// <summary>
    /// An immutable pair of a column count and rows. Rows are expected to have at least ColumnCount
    /// cells, because ConvertToHtml reads each row up to that count.
    /// </summary>
    public sealed class ReportGridData
    {
        public ReportGridData(int columnCount, IReadOnlyCollection<ReportRow> rows)
        {
            this.ColumnCount = columnCount;
            this.Rows = rows;
        }

        public int ColumnCount { get; }

        public IReadOnlyCollection<ReportRow> Rows { get; }

        /// <summary>
        /// The legacy template of a report of an earlier version; such templates are no longer applied.
        /// </summary>
        [Obsolete("Legacy report templates are no longer applied.")]
        public object? Template { get; init; }

        /// <summary>
        /// Throws unless both grids have the same width. Otherwise returns a new grid with this
        /// grid's rows followed by the other grid's, copied into a new list.
        /// </summary>
        public ReportGridData Concat(ReportGridData report)
        {
            if (this.ColumnCount != report.ColumnCount)
                throw new ArgumentException("The concatenating report must have the same column count as the instance report.", nameof(report));
            return new ReportGridData(this.ColumnCount, this.Rows.Concat(report.Rows).ToList());
        }

        /// <summary>
        /// Writes a fixed XHTML head with inline CSS, then one table row per grid row, then closes
        /// the document.
        /// </summary>
        public static string ConvertToHtml(ReportGridData data)
        {
            const string Blog = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">
<html xmlns=""http://www.w3.org/1999/xhtml"" xml:lang=""en"" lang=""en""><head>
    <meta charset=""utf-8""/>
    <style type=""text/css"">
        *
        {
            white-space: nowrap;
        }

        body 
        {
            font-size: 9pt;
            font-family: Segoe UI,Tahoma;
            margin: 0;
            background: white;
        }

        th 
        {
            text-align: left;
        }

        th h1
        {
            font-weight: bold;
            font-size: 1.166666em;
            margin: 0;
            padding: 0;
        }
        
        th h2
        {
            font-size: 1em;
            font-style: italic;
            margin: 0;
            padding: 0;
        }
        
        .error
        {
            color: red;
        }

        .mono
        {
            font-family: Consolas, Segoe UI Mono, monospace;
        }
    </style>
</head><body><table>";
            // The StringBuilder starts with the fixed head so rows are appended right after the
            // opening table tag.
            var sb = new System.Text.StringBuilder(Blog);

            foreach (var row in data.Rows)
            {
                sb.Append("<tr>");
                // Columns are walked by index up to ColumnCount, not by the row's own count.
                for (int i = 0; i < data.ColumnCount; i++)
                {
                    // A null cell becomes an empty td and takes up its column.
                    var cell = row[i];
                    if (cell == null)
                    {
                        sb.Append("<td />");
                        continue;
                    }
                    // A spanning cell covers every remaining column. At index 0 of a six-column
                    // grid, colspan is 6; at index 2 it is 4. A colspan of 0 writes no attribute.
                    var colSpan = 0;
                    if (cell.SpanSubsequentCells)
                        colSpan = data.ColumnCount - i;

                    // Escapes before turning newlines into <br/>, so the inserted tags are not
                    // escaped themselves. Empty content becomes &nbsp; so the cell still renders.
                    var content = cell.Content == null ? string.Empty : System.Security.SecurityElement.Escape(cell.Content.ToString().Trim())?.Replace("\n", "<br/>");
                    if (string.IsNullOrEmpty(content))
                        content = "&nbsp;";
                    var tooltip = cell.ToolTip;
                    if (tooltip != null)
                        tooltip = System.Security.SecurityElement.Escape(tooltip);
                    // Links replace the escaped text here, so a URL cell's link markup is not
                    // escaped a second time.
                    content = FormatCellContent(content, cell);
                    switch (cell.CellStyle)
                    {
                        case ReportCellStyle.Normal:
                            AppendElementStart(sb, "td", tooltip, colSpan, cell.CellAlignment, null);
                            sb.Append(content);
                            AppendElementEnd(sb, "td");
                            break;
                        case ReportCellStyle.Heading1:
                            AppendElementStart(sb, "th", tooltip, colSpan, cell.CellAlignment, null);
                            // Heading cells carry the alignment both on the th and on the inner h1
                            // or h2, since the CSS gives headings a left default.
                            sb.Append("<h1 align=\"" + GetAlignmentName(cell.CellAlignment) + "\">").Append(content).Append("</h1>");
                            AppendElementEnd(sb, "th");
                            break;
                        case ReportCellStyle.Heading2:
                            AppendElementStart(sb, "th", tooltip, colSpan, cell.CellAlignment, null);
                            sb.Append("<h2 align=\"" + GetAlignmentName(cell.CellAlignment) + "\">").Append(content).Append("</h2>");
                            AppendElementEnd(sb, "th");
                            break;
                        case ReportCellStyle.Error:
                            AppendElementStart(sb, "td", tooltip, colSpan, cell.CellAlignment, "error");
                            sb.Append(content);
                            AppendElementEnd(sb, "td");
                            break;
                        case ReportCellStyle.Mono:
                            AppendElementStart(sb, "td", tooltip, colSpan, cell.CellAlignment, "mono");
                            sb.Append(content);
                            AppendElementEnd(sb, "td");
                            break;
                        default:
                            // Any style outside the five handled ones stops the whole conversion
                            // rather than dropping the cell.
                            throw new ArgumentOutOfRangeException(nameof(data), data, "Contained a cell with an unknown cell style: " + cell.CellStyle);
                    }
                    // After a spanning cell, the rest of the row's cells are skipped so the row
                    // stays ColumnCount wide.
                    if (colSpan > 0)
                        break;
                }
                sb.Append("</tr>");
            }
            return sb.Append("</table></body></html>").ToString();
        }

        /// <summary>
        /// Only a Url cell whose Content is a HyperlinkInformation becomes an anchor, with escaped
        /// address, tooltip and description. Any other cell keeps the already escaped text.
        /// </summary>
        private static string FormatCellContent(string content, IReportCell cell) {
            switch (cell.CellType) {
                case ReportCellType.Url:
                    var link = cell.Content as SeriesReportGenerator.HyperlinkInformation;
                    if (link == null)
                        return content;
                    return "<a href=\"" + System.Security.SecurityElement.Escape(link.Uri.OriginalString) + "\" alt=\"" + System.Security.SecurityElement.Escape(cell.ToolTip) + "\" target=\"_blank\">" + System.Security.SecurityElement.Escape(link.Description?.ToString()) + "</a>";
                default:
                    return content;
            }
        }

        /// <summary>
        /// Attributes are written in the order title, colspan, class, align, each skipped when
        /// empty, zero or absent. Colspan uses invariant culture so the number has no group
        /// separators.
        /// </summary>
        private static void AppendElementStart(System.Text.StringBuilder sb, string elementName, string title, int colspan, ReportCellAlignment? alignment, string cssClass)
        {
            sb.Append('<').Append(elementName).Append(' ');
            if (!string.IsNullOrEmpty(title))
                sb.AppendFormat("title=\"{0}\" ", title);
            if (colspan > 0)
                sb.AppendFormat(CultureInfo.InvariantCulture, "colspan=\"{0}\" ", colspan);
            if (!string.IsNullOrEmpty(cssClass))
                sb.AppendFormat("class=\"{0}\" ", cssClass);
            if (alignment.HasValue)
                sb.AppendFormat("align=\"{0}\"", GetAlignmentName(alignment.Value));
            sb.Append('>');
        }

        /// <summary>
        /// Turns an alignment into its HTML attribute value; any other enum value throws.
        /// </summary>
        private static string GetAlignmentName(ReportCellAlignment alignment)
        {
            switch (alignment)
            {
                case ReportCellAlignment.Left:
                    return "left";
                case ReportCellAlignment.Center:
                    return "center";
                case ReportCellAlignment.Right:
                    return "right";
                default:
                    throw new ArgumentOutOfRangeException(nameof(alignment), alignment, "Unknown alignment");
            }
        }

        /// <summary>
        /// Closes the element opened by AppendElementStart with the same name.
        /// </summary>
        private static void AppendElementEnd(System.Text.StringBuilder sb, string elementName)
        {
            sb.Append("</").Append(elementName).Append('>');
        }
    }
}

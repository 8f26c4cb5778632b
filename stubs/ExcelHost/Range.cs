// Excel host stand-in (see ExcelApplication.cs): a range of cells of one sheet, and the cell
// formatting objects it hands out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace ExcelHost
{
    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns
    }

    /// <summary>A range of cells; public, as the add-in reaches ranges by late binding (dynamic), as it does Excel's COM objects.</summary>
    public sealed class HostRange : Range
    {
        private string m_findWhat;
        private bool m_findFormulas;
        private bool m_findWhole;
        private bool m_findMatchCase;

        internal HostRange(HostWorksheet sheet, Area area)
            : this(sheet, new[] { area })
        {
        }

        internal HostRange(HostWorksheet sheet, IReadOnlyList<Area> areas, RangeKind kind = RangeKind.Cells)
        {
            Sheet = sheet;
            Areas = areas;
            Kind = kind;
        }

        internal HostWorksheet Sheet { get; }

        internal IReadOnlyList<Area> Areas { get; }

        internal RangeKind Kind { get; }

        private Area First => Areas[0];

        private IEnumerable<(int Row, int Column)> Positions =>
            Areas.SelectMany(a => Enumerable.Range(a.Row1, a.Rows).SelectMany(r => Enumerable.Range(a.Column1, a.Columns).Select(c => (r, c))));

        private HostRange At(int row, int column) => new HostRange(Sheet, new Area(row, column, row, column));

        private object CellValue(int row, int column) => Sheet.Cell(row, column, false)?.Value;

        private void SetCell(int row, int column, object value)
        {
            var cell = Sheet.Cell(row, column, true);
            if (cell.Formula != null)
            {
                ((ExcelApplication)Application).DisconnectRtd(cell);
            }
            cell.Formula = null;
            cell.Value = value is string text && text.Length == 0 ? null : value;
        }

        public Application Application => Sheet.Application;

        public Worksheet Worksheet => Sheet;

        public int Row => First.Row1;

        public int Column => First.Column1;

        public int Count => Kind == RangeKind.Rows ? First.Rows : Kind == RangeKind.Columns ? First.Columns : Areas.Sum(a => a.Rows * a.Columns);

        public Range Rows => new HostRange(Sheet, Areas, RangeKind.Rows);

        public Range Columns => new HostRange(Sheet, Areas, RangeKind.Columns);

        public Range Cells => new HostRange(Sheet, Areas);

        public Range EntireColumn => new HostRange(Sheet, new Area(1, First.Column1, HostWorksheet.MaxRows, First.Column2));

        public Range EntireRow => new HostRange(Sheet, new Area(First.Row1, 1, First.Row2, HostWorksheet.MaxColumns));

        /// <summary>In points, with Excel's standard column width (48) and row height (15).</summary>
        public object Left => (First.Column1 - 1) * Addresses.ColumnWidth;

        public object Top => (First.Row1 - 1) * Addresses.RowHeight;

        /// <summary>
        /// Every argument is ignored here, so the address is always absolute and in A1 style. Excel
        /// honours RowAbsolute, ColumnAbsolute, ReferenceStyle, External and RelativeTo.
        /// </summary>
        public string get_Address(object RowAbsolute, object ColumnAbsolute, object ReferenceStyle, object External, object RelativeTo) =>
            string.Join(",", Areas.Select(Addresses.Format));

        /// <summary>[row, column] is a cell counted from this range's first cell; [n] the n-th cell, row or column.</summary>
        public object get_Item(object RowIndex, object ColumnIndex)
        {
            var index = Convert.ToInt32(RowIndex);
            if (ColumnIndex != null && ColumnIndex != Type.Missing)
            {
                return At(First.Row1 + index - 1, First.Column1 + Convert.ToInt32(ColumnIndex) - 1);
            }
            switch (Kind)
            {
                case RangeKind.Rows:
                    return new HostRange(Sheet, new Area(First.Row1 + index - 1, First.Column1, First.Row1 + index - 1, First.Column2));
                case RangeKind.Columns:
                    return new HostRange(Sheet, new Area(First.Row1, First.Column1 + index - 1, First.Row2, First.Column1 + index - 1));
                default:
                    return At(First.Row1 + (index - 1) / First.Columns, First.Column1 + (index - 1) % First.Columns);
            }
        }

        public void set_Item(object RowIndex, object ColumnIndex, object value) =>
            ((HostRange)get_Item(RowIndex, ColumnIndex)).set_Value(Type.Missing, value is HostRange r ? r.get_Value(Type.Missing) : value);

        /// <summary>One cell gives its value; more give a 1-based two-dimensional array.</summary>
        public object get_Value(object RangeValueDataType)
        {
            if (First.Rows == 1 && First.Columns == 1)
            {
                return CellValue(First.Row1, First.Column1);
            }
            var values = Array.CreateInstance(typeof(object), new[] { First.Rows, First.Columns }, new[] { 1, 1 });
            foreach (var cell in Sheet.UsedCells(First))
            {
                values.SetValue(cell.Value, cell.Row - First.Row1 + 1, cell.Column - First.Column1 + 1);
            }
            return values;
        }

        /// <summary>A two-dimensional array fills the cells it covers; any other value goes into every cell.</summary>
        public void set_Value(object RangeValueDataType, object value)
        {
            if (value is Array array && array.Rank == 2)
            {
                // Cells that the array does not reach keep their old values here, where Excel
                // fills them with #N/A.
                for (var r = 0; r < Math.Min(array.GetLength(0), First.Rows); r++)
                {
                    for (var c = 0; c < Math.Min(array.GetLength(1), First.Columns); c++)
                    {
                        SetCell(First.Row1 + r, First.Column1 + c, array.GetValue(array.GetLowerBound(0) + r, array.GetLowerBound(1) + c));
                    }
                }
                return;
            }
            // A one-dimensional array fills only the first row here, while Excel writes it into
            // every row of the range.
            if (value is Array row && row.Rank == 1)
            {
                for (var c = 0; c < Math.Min(row.Length, First.Columns); c++)
                {
                    SetCell(First.Row1, First.Column1 + c, row.GetValue(row.GetLowerBound(0) + c));
                }
                return;
            }
            foreach (var (r, c) in Positions)
            {
                SetCell(r, c, value);
            }
        }

        /// <summary>As Value, with dates as serial numbers.</summary>
        public object Value2
        {
            get
            {
                var value = get_Value(Type.Missing);
                if (value is Array values)
                {
                    var copy = (Array)values.Clone();
                    for (var r = 1; r <= First.Rows; r++)
                    {
                        for (var c = 1; c <= First.Columns; c++)
                        {
                            if (copy.GetValue(r, c) is DateTime d)
                            {
                                copy.SetValue(d.ToOADate(), r, c);
                            }
                        }
                    }
                    return copy;
                }
                return value is DateTime date ? date.ToOADate() : value;
            }
            set => set_Value(Type.Missing, value);
        }

        /// <summary>A text that starts with "=" is a formula: it is calculated at once while calculation is automatic.</summary>
        public object Formula
        {
            get
            {
                // Only the first cell is read, where Excel gives an array of formulas for a range
                // of several cells.
                var cell = Sheet.Cell(First.Row1, First.Column1, false);
                return cell?.Formula ?? Convert.ToString(cell?.Value, CultureInfo.InvariantCulture) ?? string.Empty;
            }
            set
            {
                if (value is string text && text.StartsWith("=", StringComparison.Ordinal))
                {
                    // The same text goes into every cell, where Excel adjusts relative references
                    // for each cell.
                    foreach (var (r, c) in Positions)
                    {
                        var cell = Sheet.Cell(r, c, true);
                        cell.Formula = text;
                        cell.Dirty = true;
                        if (((ExcelApplication)Application).Calculation == XlCalculation.xlCalculationAutomatic)
                        {
                            Formulas.Calculate(cell);
                        }
                    }
                    return;
                }
                set_Value(Type.Missing, value);
            }
        }

        public object NumberFormat
        {
            // Only the first cell is read, where Excel gives null when the cells' formats differ.
            get => Sheet.Cell(First.Row1, First.Column1, false)?.NumberFormat ?? "General";
            set
            {
                foreach (var (r, c) in Positions)
                {
                    Sheet.Cell(r, c, true).NumberFormat = value;
                }
            }
        }

        /// <summary>
        /// NumberFormat and column width are ignored here, though Excel applies them to the text it
        /// shows.
        /// </summary>
        public object Text => Addresses.Display(CellValue(First.Row1, First.Column1));

        public Hyperlinks Hyperlinks => new HostHyperlinks(this);

        public Comment Comment => Sheet.Cell(First.Row1, First.Column1, false)?.Comment;

        /// <summary>
        /// Each range object makes new Font, Interior and Borders objects. Formatting set through
        /// one range is not seen through another range over the same cells, unlike Excel, which
        /// keeps it on the cells.
        /// </summary>
        public Font Font { get; } = new HostFont();

        public Interior Interior { get; } = new HostInterior();

        public Borders Borders { get; } = new HostBorders();

        /// <summary>
        /// This is always false, and Merge and UnMerge do nothing, where Excel merges and unmerges
        /// cells.
        /// </summary>
        public object MergeCells => false;

        public object AutoFit() => true;

        public object ClearContents()
        {
            foreach (var (r, c) in Positions)
            {
                SetCell(r, c, null);
            }
            return true;
        }

        public object Clear()
        {
            ClearContents();
            foreach (var (r, c) in Positions)
            {
                var cell = Sheet.Cell(r, c, false);
                if (cell != null)
                {
                    cell.NumberFormat = "General";
                    cell.Hyperlink = null;
                    cell.Comment = null;
                }
            }
            return true;
        }

        public void UnMerge()
        {
        }

        public void Merge(object Across)
        {
        }

        public object Select()
        {
            Sheet.Selection = this;
            return true;
        }

        public object Activate() => Select();

        public Comment AddComment(object Text)
        {
            // An existing comment is replaced here, where Excel raises an error when the cell
            // already has one.
            var cell = Sheet.Cell(First.Row1, First.Column1, true);
            cell.Comment = new HostComment(Sheet, cell, Text as string);
            return cell.Comment;
        }

        public Range get_Offset(object RowOffset, object ColumnOffset)
        {
            // Only int offsets count here, so any other number, such as a double, gives 0.
            var rows = RowOffset is int r ? r : 0;
            var columns = ColumnOffset is int c ? c : 0;
            return new HostRange(Sheet, new Area(First.Row1 + rows, First.Column1 + columns, First.Row2 + rows, First.Column2 + columns));
        }

        public Range Resize(object RowSize, object ColumnSize)
        {
            var rows = RowSize is int r ? r : First.Rows;
            var columns = ColumnSize is int c ? c : First.Columns;
            return new HostRange(Sheet, new Area(First.Row1, First.Column1, First.Row1 + rows - 1, First.Column1 + columns - 1));
        }

        /// <summary>
        /// The first cell after After (row by row, going round to the start) whose formula
        /// (LookIn xlFormulas) or value holds What, in part or whole; null when none does.
        /// </summary>
        public Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder, object SearchDirection, object MatchCase, object MatchByte, object SearchFormat)
        {
            // An omitted LookIn, LookAt or MatchCase falls back to formulas, part and
            // case-insensitive on every call, where Excel keeps the settings of the last search.
            // SearchOrder, SearchDirection and MatchByte are ignored.
            m_findWhat = Convert.ToString(What, CultureInfo.InvariantCulture);
            m_findFormulas = !(LookIn is XlFindLookIn lookIn) || lookIn == XlFindLookIn.xlFormulas;
            m_findWhole = LookAt is XlLookAt lookAt && lookAt == XlLookAt.xlWhole;
            m_findMatchCase = MatchCase is bool matchCase && matchCase;
            return FindNext(After);
        }

        public Range FindNext(object After)
        {
            var comparison = m_findMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var matches = Areas.SelectMany(a => Sheet.UsedCells(a)).Where(cell =>
            {
                var text = m_findFormulas && cell.Formula != null ? cell.Formula : Convert.ToString(cell.Value, CultureInfo.InvariantCulture) ?? string.Empty;
                return m_findWhole ? string.Equals(text, m_findWhat, comparison) : text.IndexOf(m_findWhat, comparison) >= 0;
            }).ToList();
            if (matches.Count == 0)
            {
                return null;
            }
            var after = After as HostRange;
            // Without After, the first match is returned even when it is the top-left cell, which
            // Excel searches last.
            var next = after == null ? matches[0]
                : matches.FirstOrDefault(c => c.Row > after.Row || (c.Row == after.Row && c.Column > after.Column)) ?? matches[0];
            return At(next.Row, next.Column);
        }

        public void Dirty()
        {
            foreach (var cell in Areas.SelectMany(a => Sheet.UsedCells(a)).Where(c => c.Formula != null))
            {
                cell.Dirty = true;
            }
        }

        public object Calculate()
        {
            foreach (var area in Areas)
            {
                Sheet.CalculateCells(onlyDirty: false, area);
            }
            return true;
        }

        /// <summary>The cells (or rows, or columns) of the range, each as a range.</summary>
        public IEnumerator GetEnumerator()
        {
            var count = Count;
            for (var i = 1; i <= count; i++)
            {
                yield return Kind == RangeKind.Cells && Areas.Count > 1 ? At(Positions.ElementAt(i - 1).Row, Positions.ElementAt(i - 1).Column) : get_Item(i, Type.Missing);
            }
        }
    }

    /// <summary>A1-style addresses and the standard cell size in points.</summary>
    internal static class Addresses
    {
        public const float ColumnWidth = 48f;
        public const float RowHeight = 15f;

        public static int ColumnAt(float left) => (int)(left / ColumnWidth) + 1;

        public static int RowAt(float top) => (int)(top / RowHeight) + 1;

        public static string ColumnName(int column)
        {
            var name = string.Empty;
            for (; column > 0; column = (column - 1) / 26)
            {
                name = (char)('A' + (column - 1) % 26) + name;
            }
            return name;
        }

        public static string Format(Area area)
        {
            var first = "$" + ColumnName(area.Column1) + "$" + area.Row1;
            return area.Rows == 1 && area.Columns == 1 ? first : first + ":$" + ColumnName(area.Column2) + "$" + area.Row2;
        }

        /// <summary>"A1", "$B$2", "A1:C3".</summary>
        public static bool TryParse(string address, out Area area)
        {
            area = default;
            var parts = address.Replace("$", string.Empty).Split(':');
            if (parts.Length > 2 || !TryCell(parts[0], out var r1, out var c1))
            {
                return false;
            }
            var (r2, c2) = (r1, c1);
            if (parts.Length == 2 && !TryCell(parts[1], out r2, out c2))
            {
                return false;
            }
            area = new Area(Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
            return true;
        }

        private static bool TryCell(string text, out int row, out int column)
        {
            var letters = text.TakeWhile(char.IsLetter).Count();
            column = 0;
            foreach (var ch in text.Substring(0, letters).ToUpperInvariant())
            {
                column = column * 26 + (ch - 'A' + 1);
            }
            return int.TryParse(text.Substring(letters), NumberStyles.None, CultureInfo.InvariantCulture, out row) && letters > 0 && row > 0;
        }

        /// <summary>The text that a cell shows for a value.</summary>
        public static string Display(object value) => value switch
        {
            null => string.Empty,
            ErrorWrapper e when e.ErrorCode == ExcelError.NA.ErrorCode => "#N/A",
            ErrorWrapper e when e.ErrorCode == ExcelError.Name.ErrorCode => "#NAME?",
            ErrorWrapper e when e.ErrorCode == ExcelError.Ref.ErrorCode => "#REF!",
            ErrorWrapper => "#VALUE!",
            bool b => b ? "TRUE" : "FALSE",
            DateTime d => d.ToString("d", CultureInfo.CurrentCulture),
            IFormattable f => f.ToString(null, CultureInfo.CurrentCulture),
            _ => value.ToString()
        };
    }

    internal sealed class HostHyperlinks : Hyperlinks
    {
        private readonly HostRange m_range;

        public HostHyperlinks(HostRange range)
        {
            m_range = range;
        }

        /// <summary>Links the anchor cell to Address and shows TextToDisplay (or the address) in it.</summary>
        public object Add(object Anchor, string Address, object SubAddress, object ScreenTip, object TextToDisplay)
        {
            // SubAddress and ScreenTip are ignored, and the address text is returned where Excel
            // returns a Hyperlink object.
            var anchor = (HostRange)Anchor;
            var cell = anchor.Sheet.Cell(anchor.Row, anchor.Column, true);
            cell.Hyperlink = Address;
            cell.Value = TextToDisplay as string ?? Address;
            return Address;
        }

        public void Delete()
        {
            foreach (var area in m_range.Areas)
            {
                foreach (var cell in m_range.Sheet.UsedCells(area))
                {
                    cell.Hyperlink = null;
                }
            }
        }
    }

    internal sealed class HostComment : Comment
    {
        private readonly HostCell m_cell;

        public HostComment(HostWorksheet sheet, HostCell cell, string text)
        {
            m_cell = cell;
            HostShape = new HostShape(sheet, "Comment " + Addresses.ColumnName(cell.Column) + cell.Row, 0, 0, 100, 60) { Text = text };
        }

        public HostShape HostShape { get; }

        public Shape Shape => HostShape;

        public string Text(object Text1, object Start, object Overwrite)
        {
            // Start and Overwrite are ignored here, so any text given replaces the whole comment,
            // where Excel can insert it at Start without overwriting.
            if (Text1 is string text)
            {
                HostShape.Text = text;
            }
            return HostShape.Text;
        }

        public void Delete() => m_cell.Comment = null;
    }

    internal sealed class HostCharacters : Characters
    {
        public HostCharacters(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; }

        public int Length { get; }

        public Font Font { get; } = new HostFont();
    }

    internal sealed class HostFont : Font
    {
        public object Bold { get; set; } = false;

        public object Color { get; set; } = 0;

        public object Name { get; set; } = "Calibri";

        public object Size { get; set; } = 11;
    }

    internal sealed class HostBorders : Borders
    {
        public object Color { get; set; } = 0;

        public object LineStyle { get; set; } = (int)XlLineStyle.xlLineStyleNone;
    }

    internal sealed class HostInterior : Interior
    {
        public object Color { get; set; } = 16777215;
    }
}

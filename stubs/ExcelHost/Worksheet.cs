// Excel host stand-in (see ExcelApplication.cs): a worksheet, its cells, shapes and embedded
// objects, held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace ExcelHost
{
    /// <summary>One cell: its value, or its formula and the value last calculated from it.</summary>
    internal sealed class HostCell
    {
        public HostCell(HostWorksheet sheet, int row, int column)
        {
            Sheet = sheet;
            Row = row;
            Column = column;
        }

        public HostWorksheet Sheet { get; }

        public int Row { get; }

        public int Column { get; }

        public object Value { get; set; }

        public string Formula { get; set; }

        public bool Dirty { get; set; }

        public object NumberFormat { get; set; } = "General";

        public string Hyperlink { get; set; }

        public HostComment Comment { get; set; }

        public bool IsEmpty => Value == null && Formula == null;
    }

    /// <summary>A rectangle of cells, rows and columns counted from 1.</summary>
    internal readonly record struct Area(int Row1, int Column1, int Row2, int Column2)
    {
        public int Rows => Row2 - Row1 + 1;

        public int Columns => Column2 - Column1 + 1;

        public bool Contains(int row, int column) => row >= Row1 && row <= Row2 && column >= Column1 && column <= Column2;
    }

    internal sealed class HostWorksheet : Worksheet
    {
        public const int MaxRows = 1048576;
        public const int MaxColumns = 16384;

        private readonly Dictionary<(int Row, int Column), HostCell> m_cells = new Dictionary<(int, int), HostCell>();

        public HostWorksheet(HostWorkbook workbook, string name)
        {
            Workbook = workbook;
            Name = name;
            HostNames = new HostNames(workbook, this);
            HostShapes = new HostShapes(this);
            Selection = new HostRange(this, new Area(1, 1, 1, 1));
        }

        public HostWorkbook Workbook { get; }

        public HostNames HostNames { get; }

        public HostShapes HostShapes { get; }

        /// <summary>The selected range; its first cell is the active cell.</summary>
        public HostRange Selection { get; set; }

        public Range ActiveCell => new HostRange(this, new Area(Selection.Areas[0].Row1, Selection.Areas[0].Column1, Selection.Areas[0].Row1, Selection.Areas[0].Column1));

        public HostCell Cell(int row, int column, bool create)
        {
            if (!m_cells.TryGetValue((row, column), out var cell) && create)
            {
                cell = new HostCell(this, row, column);
                m_cells.Add((row, column), cell);
            }
            return cell;
        }

        /// <summary>The cells that hold something, in the area, row by row.</summary>
        public IEnumerable<HostCell> UsedCells(Area area) =>
            m_cells.Values.Where(c => !c.IsEmpty && area.Contains(c.Row, c.Column)).OrderBy(c => c.Row).ThenBy(c => c.Column);

        public void CalculateCells(bool onlyDirty, Area? area = null)
        {
            foreach (var cell in UsedCells(area ?? new Area(1, 1, MaxRows, MaxColumns)).Where(c => c.Formula != null && (c.Dirty || !onlyDirty)).ToList())
            {
                Formulas.Calculate(cell);
            }
        }

        public string Name { get; set; }

        public int Index => Workbook.HostSheets.Items.IndexOf(this) + 1;

        public Application Application => Workbook.Application;

        public object Parent => Workbook;

        public Range Cells => new HostRange(this, new Area(1, 1, MaxRows, MaxColumns));

        public Range Rows => new HostRange(this, new[] { new Area(1, 1, MaxRows, MaxColumns) }, RangeKind.Rows);

        public Range Columns => new HostRange(this, new[] { new Area(1, 1, MaxRows, MaxColumns) }, RangeKind.Columns);

        /// <summary>From A1 to the last row and column that hold something (A1 on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                // Only cells with a value or a formula count here, whereas Excel's UsedRange also
                // takes in cells that carry only formatting, such as a number format.
                var used = m_cells.Values.Where(c => !c.IsEmpty).ToList();
                return used.Count == 0
                    ? new HostRange(this, new Area(1, 1, 1, 1))
                    : new HostRange(this, new Area(used.Min(c => c.Row), used.Min(c => c.Column), used.Max(c => c.Row), used.Max(c => c.Column)));
            }
        }

        public Names Names => HostNames;

        public Shapes Shapes => HostShapes;

        /// <summary>Range["A1"], Range["A1:B2"], Range["name"], Range[cell1, cell2] (the rectangle spanning both).</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            var first = Resolve(Cell1);
            if (Cell2 == null || Cell2 == Type.Missing)
            {
                return first;
            }
            var second = Resolve(Cell2);
            var a = first.Areas[0];
            var b = second.Areas[0];
            return new HostRange(this, new Area(Math.Min(a.Row1, b.Row1), Math.Min(a.Column1, b.Column1), Math.Max(a.Row2, b.Row2), Math.Max(a.Column2, b.Column2)));
        }

        private HostRange Resolve(object cell)
        {
            if (cell is HostRange range)
            {
                return range;
            }
            var text = (string)cell;
            var name = HostNames.Find(text) ?? Workbook.HostNames.Find(text);
            if (name != null)
            {
                return (HostRange)name.RefersToRange;
            }
            return Addresses.TryParse(text, out var area) ? new HostRange(this, area) : throw ExcelErrors.NotFoundException(text);
        }

        /// <summary>OLEObjects() is the collection of the sheet's embedded objects, OLEObjects(name or index) one of them.</summary>
        public object OLEObjects(object Index)
        {
            var objects = HostShapes.Items.Select(s => s.OleObject).Where(o => o != null).ToList();
            if (Index == null || Index == Type.Missing)
            {
                return objects;
            }
            return Index is string name
                ? objects.FirstOrDefault(o => o.Name == name) ?? throw ExcelErrors.NotFoundException(name)
                : objects[Convert.ToInt32(Index) - 1];
        }

        public void Activate() => Workbook.HostSheets.Active = this;

        /// <summary>
        /// This only activates the sheet and ignores Replace, whereas in Excel a Replace of false
        /// adds the sheet to the sheets already selected.
        /// </summary>
        public void Select(object Replace) => Activate();

        /// <summary>Calculates the formulas marked for calculation (Range.Dirty); CalculateFull does all.</summary>
        public void Calculate() => CalculateCells(onlyDirty: true);
    }

    internal sealed class HostShapes : Shapes
    {
        private readonly HostWorksheet m_sheet;

        public HostShapes(HostWorksheet sheet)
        {
            m_sheet = sheet;
        }

        public List<HostShape> Items { get; } = new List<HostShape>();

        public int Count => Items.Count;

        /// <summary>
        /// Embeds an object of the class that ClassType names (created from the host's registry) at
        /// the given position, in points.
        /// </summary>
        public Shape AddOLEObject(object ClassType, object Filename, object Link, object DisplayAsIcon, object IconFileName, object IconIndex, object IconLabel, object Left, object Top, object Width, object Height)
        {
            var progId = (string)ClassType;
            // Filename, Link and the icon arguments are ignored, and Left, Top, Width and Height
            // must be given as numbers, since Type.Missing cannot be converted to a float, whereas
            // Excel accepts them omitted and places the object itself.
            var shape = new HostShape(m_sheet, "Object " + (Items.Count + 1), Convert.ToSingle(Left), Convert.ToSingle(Top), Convert.ToSingle(Width), Convert.ToSingle(Height));
            shape.OleObject = new HostOleObject(m_sheet, shape, progId, ((ExcelApplication)m_sheet.Application).CreateObject(progId));
            Items.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A shape (an embedded object or a comment's box); public, as the add-in reaches shapes by late binding (dynamic), as it does Excel's COM objects.</summary>
    public sealed class HostShape : Shape, OLEFormat, TextFrame
    {
        private readonly HostWorksheet m_sheet;

        internal HostShape(HostWorksheet sheet, string name, float left, float top, float width, float height)
        {
            m_sheet = sheet;
            Name = name;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        internal HostOleObject OleObject { get; set; }

        public string Text { get; set; }

        internal List<HostCharacters> Runs { get; } = new List<HostCharacters>();

        public string Name { get; set; }

        public MsoShapeType Type => OleObject != null ? MsoShapeType.msoEmbeddedOLEObject : MsoShapeType.msoComment;

        /// <summary>
        /// Left and Top are fixed when the shape is made, whereas Excel lets a shape be moved by
        /// setting them.
        /// </summary>
        public float Left { get; }

        public float Top { get; }

        public float Height { get; set; }

        public float Width { get; set; }

        public Range TopLeftCell => new HostRange(m_sheet, new Area(Addresses.RowAt(Top), Addresses.ColumnAt(Left), Addresses.RowAt(Top), Addresses.ColumnAt(Left)));

        public Range BottomRightCell => new HostRange(m_sheet, new Area(Addresses.RowAt(Top + Height), Addresses.ColumnAt(Left + Width), Addresses.RowAt(Top + Height), Addresses.ColumnAt(Left + Width)));

        public OLEFormat OLEFormat => this;

        public TextFrame TextFrame => this;

        object OLEFormat.Object => OleObject;

        public string progID => OleObject?.progID;

        /// <summary>The characters from Start (1-based) on, Length of them or to the end; each run keeps its font.</summary>
        public Characters Characters(object Start, object Length)
        {
            var start = Start is int s ? s : 1;
            var length = Length is int l ? l : (Text?.Length ?? 0) - start + 1;
            var run = new HostCharacters(start, length);
            Runs.Add(run);
            return run;
        }
    }

    internal sealed class HostOleObject : OLEObject
    {
        private readonly HostWorksheet m_sheet;
        private readonly HostShape m_shape;

        public HostOleObject(HostWorksheet sheet, HostShape shape, string progId, object embedded)
        {
            m_sheet = sheet;
            m_shape = shape;
            progID = progId;
            Object = embedded;
        }

        /// <summary>The verbs sent to the object, in order (the host does not run an OLE server).</summary>
        public List<object> Verbs { get; } = new List<object>();

        public string Name { get => m_shape.Name; set => m_shape.Name = value; }

        public Application Application => m_sheet.Application;

        public object Parent => m_sheet;

        public object Object { get; }

        public object OLEType => (int)XlOLEType.xlOLEEmbed;

        public string progID { get; }

        public Range TopLeftCell => m_shape.TopLeftCell;

        public Range BottomRightCell => m_shape.BottomRightCell;

        public object Verb(object Verb1)
        {
            Verbs.Add(Verb1);
            return true;
        }

        public object Delete() => m_sheet.HostShapes.Items.Remove(m_shape);
    }
}

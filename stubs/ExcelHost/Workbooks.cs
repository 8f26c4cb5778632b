// Excel host stand-in (see ExcelApplication.cs): the workbooks, their sheets and names, and the
// window, held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace ExcelHost
{
    internal static class ExcelErrors
    {
        // The HRESULT that Excel gives for a name, sheet or range it cannot find.
        public const int NotFound = unchecked((int)0x800A03EC);

        public static COMException NotFoundException(string what) => new COMException("Exception from HRESULT: 0x800A03EC (" + what + ")", NotFound);
    }

    internal sealed class HostWorkbooks : Workbooks
    {
        private readonly ExcelApplication m_application;
        private int m_created;

        public HostWorkbooks(ExcelApplication application)
        {
            m_application = application;
        }

        public List<HostWorkbook> Items { get; } = new List<HostWorkbook>();

        public HostWorkbook Active { get; set; }

        public int Count => Items.Count;

        /// <summary>
        /// A name is matched with exact case here, and a number outside 1 to Count throws
        /// ArgumentOutOfRangeException from the list, whereas Excel matches workbook names without
        /// regard to case and raises a COM error for a bad index.
        /// </summary>
        public Workbook get_Item(object Index) => Index is string name
            ? Items.FirstOrDefault(w => w.Name == name) ?? throw ExcelErrors.NotFoundException(name)
            : Items[Convert.ToInt32(Index) - 1];

        /// <summary>A new workbook, "BookN" with one sheet "Sheet1", which becomes the active one.</summary>
        public Workbook Add(object Template)
        {
            // Template is ignored and the new workbook always starts with one sheet, whereas Excel
            // opens the template when one is given and otherwise gives as many sheets as
            // Application.SheetsInNewWorkbook.
            var workbook = new HostWorkbook(m_application, "Book" + ++m_created);
            Items.Add(workbook);
            Active = workbook;
            return workbook;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    internal sealed class HostWorkbook : Workbook
    {
        public HostWorkbook(ExcelApplication application, string name)
        {
            Application = application;
            Name = name;
            HostSheets = new HostSheets(this);
            HostNames = new HostNames(this, null);
            HostSheets.Add(Type.Missing, Type.Missing, 1, XlSheetType.xlWorksheet);
        }

        public HostSheets HostSheets { get; }

        public HostNames HostNames { get; }

        public string Name { get; }

        public string FullName => Name;

        public Application Application { get; }

        public Sheets Worksheets => HostSheets;

        public Sheets Sheets => HostSheets;

        public object ActiveSheet => HostSheets.Active;

        public Names Names => HostNames;

        public bool Saved { get; set; } = true;

        public void Activate() => ((ExcelApplication)Application).HostWorkbooks.Active = this;
    }

    internal sealed class HostSheets : Sheets
    {
        private readonly HostWorkbook m_workbook;
        private int m_created;

        public HostSheets(HostWorkbook workbook)
        {
            m_workbook = workbook;
        }

        public List<HostWorksheet> Items { get; } = new List<HostWorksheet>();

        public HostWorksheet Active { get; set; }

        public int Count => Items.Count;

        public object get_Item(object Index) => Index is string name
            ? Items.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw ExcelErrors.NotFoundException(name)
            : Convert.ToInt32(Index) is var i && i >= 1 && i <= Items.Count ? Items[i - 1] : throw ExcelErrors.NotFoundException(Index.ToString());

        /// <summary>New sheets ("SheetN"), before or after the given one or else before the active one; the last becomes active.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            // Type is ignored, so only worksheets are ever made, and a Count that is not a boxed
            // int counts as 1; Excel makes a chart sheet for xlChart and accepts other numeric
            // types for Count.
            var count = Count is int n ? n : 1;
            var position = Before is HostWorksheet before ? Items.IndexOf(before)
                : After is HostWorksheet after ? Items.IndexOf(after) + 1
                : Active == null ? Items.Count : Items.IndexOf(Active);
            HostWorksheet sheet = null;
            for (var i = 0; i < count; i++)
            {
                sheet = new HostWorksheet(m_workbook, "Sheet" + ++m_created);
                Items.Insert(position + i, sheet);
            }
            Active = sheet;
            return sheet;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    internal sealed class HostNames : Names
    {
        private readonly HostWorkbook m_workbook;
        private readonly HostWorksheet m_sheet;

        public HostNames(HostWorkbook workbook, HostWorksheet sheet)
        {
            m_workbook = workbook;
            m_sheet = sheet;
        }

        public List<HostName> Items { get; } = new List<HostName>();

        public int Count => Items.Count;

        /// <summary>A name for a range (RefersTo a Range, or an address like "=Sheet1!$A$1"); an existing name is replaced.</summary>
        public Name Add(object Name, object RefersTo, object Visible, object MacroType, object ShortcutKey, object Category, object NameLocal, object RefersToLocal, object CategoryLocal, object RefersToR1C1, object RefersToR1C1Local)
        {
            var range = RefersTo as HostRange ?? Resolve(((string)RefersTo).TrimStart('='));
            // Visible and the arguments after RefersTo are ignored, and an existing name is
            // removed only on an exact-case match, whereas Excel uses Visible to hide a name and
            // compares names without regard to case.
            Items.RemoveAll(n => n.Name == (string)Name);
            var name = new HostName(this, (string)Name, range);
            Items.Add(name);
            return name;
        }

        public Name Item(object Index, object IndexLocal, object RefersTo) => Index is string text
            ? Find(text) ?? throw ExcelErrors.NotFoundException(text)
            : Items[Convert.ToInt32(Index) - 1];

        public HostName Find(string name) => Items.FirstOrDefault(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));

        private HostRange Resolve(string address)
        {
            var parts = address.Split('!');
            var sheet = parts.Length == 2 ? (HostWorksheet)m_workbook.HostSheets.get_Item(parts[0].Trim('\'')) : m_sheet ?? m_workbook.HostSheets.Active;
            return (HostRange)sheet.get_Range(parts[parts.Length - 1], Type.Missing);
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    internal sealed class HostName : Name
    {
        private readonly HostNames m_names;

        public HostName(HostNames names, string name, HostRange range)
        {
            m_names = names;
            Name = name;
            RefersToRange = range;
        }

        public string Name { get; set; }

        public Range RefersToRange { get; }

        public void Delete() => m_names.Items.Remove(this);
    }

    /// <summary>The window of a workbook: its active sheet, and the active cell of that sheet.</summary>
    internal sealed class HostWindow : Window
    {
        private readonly HostWorkbook m_workbook;

        public HostWindow(HostWorkbook workbook)
        {
            m_workbook = workbook;
        }

        public object ActiveSheet => m_workbook.HostSheets.Active;

        public Range ActiveCell => m_workbook.HostSheets.Active?.ActiveCell;

        public object Activate()
        {
            m_workbook.Activate();
            return true;
        }
    }
}

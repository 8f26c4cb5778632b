// Excel host stand-in (see ExcelApplication.cs): calculates the formulas that the add-in's cells
// hold. Only the forms that reach an add-in are known: =Name(arguments) calls a worksheet function
// of an automation add-in, =RTD(progId, server, topic...) a real-time data server. An argument is
// a text in quotes, a number, TRUE or FALSE, a cell or range address, or left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ExcelHost
{
    internal static class Formulas
    {
        public static void Calculate(HostCell cell)
        {
            cell.Dirty = false;
            var application = (ExcelApplication)cell.Sheet.Application;
            var formula = cell.Formula.Substring(1).Trim();
            var open = formula.IndexOf('(');
            if (open <= 0 || !formula.EndsWith(")", StringComparison.Ordinal))
            {
                cell.Value = ExcelError.Name;
                return;
            }
            var name = formula.Substring(0, open).Trim();
            var args = Split(formula.Substring(open + 1, formula.Length - open - 2)).Select(a => Argument(cell.Sheet, a)).ToArray();
            try
            {
                var result = string.Equals(name, "RTD", StringComparison.OrdinalIgnoreCase)
                    ? application.Rtd((string)args[0], args.Skip(2).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture)).ToArray(), cell)
                    : application.CallFunction(name, args);
                Spill(cell, result);
            }
            catch (Exception)
            {
                // A function that fails shows #VALUE! in its cell.
                cell.Value = ExcelError.Value;
            }
        }

        /// <summary>An array result fills the cells from the formula's cell on (the formula cell gets the first value).</summary>
        private static void Spill(HostCell cell, object result)
        {
            if (result is Array array && array.Rank == 2)
            {
                for (var r = 0; r < array.GetLength(0); r++)
                {
                    for (var c = 0; c < array.GetLength(1); c++)
                    {
                        var value = array.GetValue(array.GetLowerBound(0) + r, array.GetLowerBound(1) + c);
                        if (r == 0 && c == 0)
                        {
                            cell.Value = value;
                        }
                        else
                        {
                            cell.Sheet.Cell(cell.Row + r, cell.Column + c, true).Value = value;
                        }
                    }
                }
                return;
            }
            cell.Value = result;
        }

        private static IEnumerable<string> Split(string text)
        {
            if (text.Trim().Length == 0)
            {
                yield break;
            }
            var current = new StringBuilder();
            var quoted = false;
            foreach (var ch in text)
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                }
                if (ch == ',' && !quoted)
                {
                    yield return current.ToString().Trim();
                    current.Clear();
                    continue;
                }
                current.Append(ch);
            }
            yield return current.ToString().Trim();
        }

        private static object Argument(HostWorksheet sheet, string text)
        {
            if (text.Length == 0)
            {
                return Type.Missing;
            }
            if (text.StartsWith("\"", StringComparison.Ordinal) && text.EndsWith("\"", StringComparison.Ordinal) && text.Length >= 2)
            {
                return text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return number;
            }
            if (bool.TryParse(text, out var flag))
            {
                return flag;
            }
            var parts = text.Split('!');
            var target = parts.Length == 2 ? (HostWorksheet)sheet.Workbook.HostSheets.get_Item(parts[0].Trim('\'')) : sheet;
            return target.get_Range(parts[parts.Length - 1], Type.Missing);
        }
    }
}

/*
 * Detects which date kind a raw value holds, or parses a string for a given kind.
 */
using System;

namespace ZallaRen.Analytics.Providers.Excel
{
    public interface IExcelDateParser
    {
        ExcelDateKind TryFigureOutExcelDate(object value, out DateTime outputDate);
        bool TryParseExcelDate(string value, ExcelDateKind kind, out DateTime outputDate);
    }
}

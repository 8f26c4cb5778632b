using System;
using System.Globalization;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Recognises the dates in spreadsheet cells: a date cell, a serial (OLE Automation) date
    /// written as text, or a date written as text in the user's format.
    /// </summary>
    public sealed class ExcelDateParser : IExcelDateParser
    {
        // The range DateTime.FromOADate accepts.
        private const double MinOaDate = -657435.0;
        private const double MaxOaDate = 2958466.0;

        /// <summary>
        /// Text is tried as a serial date first, then as a date, in the order the provider reads
        /// cells.
        /// </summary>
        public ExcelDateKind TryFigureOutExcelDate(object value, out DateTime outputDate)
        {
            if (value is DateTime date)
            {
                outputDate = date;
                return ExcelDateKind.Normal;
            }

            if (value is string text)
            {
                if (TryParseExcelDate(text, ExcelDateKind.StringOA, out outputDate))
                    return ExcelDateKind.StringOA;
                if (TryParseExcelDate(text, ExcelDateKind.StringDate, out outputDate))
                    return ExcelDateKind.StringDate;
            }

            outputDate = DateTime.MinValue;
            return ExcelDateKind.NoDate;
        }

        public bool TryParseExcelDate(string value, ExcelDateKind kind, out DateTime outputDate)
        {
            outputDate = DateTime.MinValue;
            if (string.IsNullOrWhiteSpace(value))
                return false;

            switch (kind)
            {
                case ExcelDateKind.StringOA:
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var serial)
                        && serial > MinOaDate && serial < MaxOaDate)
                    {
                        outputDate = DateTime.FromOADate(serial);
                        return true;
                    }
                    return false;

                case ExcelDateKind.Normal:
                case ExcelDateKind.StringDate:
                    return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out outputDate);

                default:
                    return false;
            }
        }
    }
}

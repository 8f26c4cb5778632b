using System;

namespace Belnetor.Excel.Core.Utilities;

public static class ExcelDateHelper
{
    /// <summary>
    /// Dates before 1 January 1900 are treated as values the sheet cannot hold as dates.
    /// </summary>
    private static readonly DateTime ExcelMinimumDate = new(1900, 1, 1);

    /// <summary>
    /// Returns a DateTime when valid, otherwise the short date text in the default system culture,
    /// so callers get either type.
    /// </summary>
    public static object GetValidExcelDate(DateTime date, ICultureChanger cultureChanger)
    {
        return date < ExcelMinimumDate ?
            // Behave like the COM interface if the date is invalid, when using a language where the default date for 00/00/00 is not valid
            date.ToString("d", cultureChanger.DefaultSystemCulture)
            : date;
    }
}

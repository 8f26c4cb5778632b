/*
 * Checks UdfDateIndicator, which reads a worksheet function's date argument from a cell and maps
 * it to a period index of a SeriesCalendar. A cell holding a date serial gives the index of the
 * period that contains it. An empty cell is reported through IsMissing, and asking it for an index
 * throws.
 */
using System;
using System.Globalization;
using Belnetor.Excel.Udf;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Xunit;
using ZallaRen.Common.Entities;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The date argument of a worksheet function, given as a cell on the Excel stand-in.
    /// </summary>
    public class UdfDateIndicatorTests
    {
        /// <summary>
        /// A monthly calendar of 120 periods starting in January, which is index 0.
        /// </summary>
        private static readonly SeriesCalendar Monthly = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2000, 1, 1), 0, 120);

        private static _Worksheet NewSheet()
        {
            var excel = new ExcelApplication();
            excel.Workbooks.Add();
            return (_Worksheet)excel.ActiveSheet;
        }

        [Fact]
        public void A_cell_holding_a_date_serial_gives_the_index_of_its_period()
        {
            var sheet = NewSheet();
            // A mid-month April date falls in the fourth month, which is index 3.
            sheet.Range["A1"].Value2 = new DateTime(2000, 4, 15).ToOADate();

            var date = new UdfDateIndicator(sheet.Range["A1"], CultureInfo.InvariantCulture);

            Assert.False(date.IsMissing);
            Assert.Equal(3, date.GetIndex(Monthly, false));
        }

        [Fact]
        public void An_empty_cell_counts_as_missing_and_has_no_index()
        {
            var date = new UdfDateIndicator(NewSheet().Range["B2"], CultureInfo.InvariantCulture);

            Assert.True(date.IsMissing);
            // Callers must check IsMissing first, because GetIndex throws on an empty cell.
            Assert.Throws<InvalidOperationException>(() => date.GetIndex(Monthly, false));
        }
    }
}

/*
 * Checks ExcelWorksheetFacade and ExcelSheetsFacade, the wrappers the output formatters use
 * instead of raw Excel interop objects. Each test gets a fresh application and workbook from
 * NewSheet, so no sheet state is shared. The tests cover writing a value block, resolving a
 * defined name back to its range, and turning Excel's COM not-found error into an
 * IndexOutOfRangeException.
 */
using System;
using System.Runtime.InteropServices;
using Belnetor.Excel.Core.Facades;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The facades through which the add-in's output formatters write into Excel, on the Excel
    /// stand-in.
    /// </summary>
    public class ExcelFacadeTests
    {
        /// <summary>
        /// A new application per call keeps the tests independent of each other.
        /// </summary>
        private static _Worksheet NewSheet()
        {
            var excel = new ExcelApplication();
            excel.Workbooks.Add();
            return (_Worksheet)excel.ActiveSheet;
        }

        [Fact]
        public void A_block_of_values_lands_in_the_cells_between_its_corners()
        {
            var sheet = NewSheet();
            IExcelWorksheetFacade facade = new ExcelWorksheetFacade(sheet);
            var cells = facade.Cells;

            // The corners B2 and C3 span a 2 × 2 block.
            var block = facade.GetRange(cells[2, 2], cells[3, 3]);
            // The array is row-major: its second row, { "b", 2.5 }, lands in row 3, in columns B
            // and C.
            block.SetValueRange(XlRangeValueDataType.xlRangeValueDefault, new object[,] { { "a", 1.5 }, { "b", 2.5 } });

            Assert.Equal("$B$2:$C$3", block.Address);
            Assert.Equal("b", cells[3, 2].Value2);
            Assert.Equal(2.5, cells[3, 3].Value2);
            // Cells outside the block stay empty.
            Assert.Null(cells[1, 1].Value2);
        }

        [Fact]
        public void A_named_range_is_found_again_through_its_name()
        {
            IExcelWorksheetFacade facade = new ExcelWorksheetFacade(NewSheet());
            // The name is added on the facade's own Names collection, which GetRangeForName later
            // reads.
            facade.Names.Add("DataStore1", facade.GetRange("C4:D9"));

            var name = facade.Names.Item("DataStore1");

            Assert.Equal("$C$4:$D$9", facade.GetRangeForName(name).Address);
            // RefersToRange resolves to the same area, whose first row is 4.
            Assert.Equal(4, name.RefersToRange.Row);
        }

        [Fact]
        public void Excels_not_found_error_becomes_an_index_error_naming_what_is_missing()
        {
            var sheet = NewSheet();
            IExcelSheetsFacade sheets = new ExcelSheetsFacade(sheet.Application.Worksheets);

            // The workbook has no sheet of this name.
            var error = Assert.Throws<IndexOutOfRangeException>(() => sheets.GetItem("Prices"));

            Assert.Contains("Prices", error.Message);
            // The original COMException is kept as the inner exception.
            Assert.IsType<COMException>(error.InnerException);
        }
    }
}

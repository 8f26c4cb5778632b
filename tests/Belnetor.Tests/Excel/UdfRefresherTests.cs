/*
 * Checks UdfRefresher.RefreshExplicit. It recalculates only the cells whose formulas call the
 * counted function, across all sheets or within one range. It also checks that the calculation
 * mode and screen updating are put back afterwards, even when the search through a range fails.
 * CountingFunctions is registered as an automation add-in, so each evaluation increments a
 * per-call count that the tests compare. Entering a formula evaluates it once, so a count of 2
 * means the refresh evaluated it again.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Belnetor.Excel.Udf;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Xunit;
using ZallaRen.Common.Logging;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// Refreshing the add-in's worksheet functions in a workbook on the Excel stand-in: the cells
    /// whose formulas call a Garderen function are calculated again, the others are not.
    /// </summary>
    public class UdfRefresherTests
    {
        /// <summary>Worksheet functions that count how often Excel calls them for each name.</summary>
        public sealed class CountingFunctions
        {
            /// <summary>
            /// Calls are keyed by function name plus argument, so the same function on different
            /// series is counted separately.
            /// </summary>
            public Dictionary<string, int> Calls { get; } = new Dictionary<string, int>();

            public object GarderenGet(object identifier) => Count("GarderenGet " + identifier);

            public object OtherGet(object identifier) => Count("OtherGet " + identifier);

            private object Count(string key)
            {
                // The first call stores 1, and each later call adds one.
                Calls[key] = Calls.TryGetValue(key, out var n) ? n + 1 : 1;
                // The count is returned as the cell's value, so a cell shows how often it was
                // evaluated.
                return (double)Calls[key];
            }
        }

        /// <summary>A range whose search for the next match fails, as Excel's does on a protected sheet.</summary>
        public class FailingFindNextRange : DispatchProxy
        {
            public Range Inner { get; set; }

            protected override object Invoke(MethodInfo targetMethod, object[] args) =>
                targetMethod.Name == nameof(Range.FindNext) ? throw new COMException("The cell is protected.") : targetMethod.Invoke(Inner, args);
        }

        /// <summary>
        /// Builds a workbook with two counted formulas and one other: A1 and C5 on the first sheet,
        /// and B2 on a second sheet. Each formula is evaluated once when entered.
        /// </summary>
        private static (ExcelApplication Excel, Workbook Workbook, _Worksheet First, CountingFunctions Functions) NewWorkbook()
        {
            var functions = new CountingFunctions();
            var excel = new ExcelApplication();
            // The class must be registered before the add-in can be added, so its functions
            // resolve in formulas.
            excel.RegisterClass("Test.Functions", () => functions);
            excel.AddAutomationAddIn("Test.Functions");
            var workbook = excel.Workbooks.Add();
            var first = (_Worksheet)workbook.Worksheets[1];
            first.Range["A1"].Formula = "=GarderenGet(\"usgdp\")";
            first.Range["C5"].Formula = "=OtherGet(\"usgdp\")";
            // The first sheet was captured above, so adding this sheet does not change which sheet
            // first refers to.
            var second = (_Worksheet)workbook.Worksheets.Add();
            second.Range["B2"].Formula = "=GarderenGet(\"ukgdp\")";
            return (excel, workbook, first, functions);
        }

        [Fact]
        public void Every_Garderen_function_in_the_workbook_is_calculated_again_and_calculation_is_restored()
        {
            var (excel, workbook, first, functions) = NewWorkbook();
            IUdfRefresher refresher = new UdfRefresher(NullLogger.Instance);

            refresher.RefreshExplicit(workbook);

            // The counted formulas on both sheets went from 1 to 2.
            Assert.Equal(2, functions.Calls["GarderenGet usgdp"]);
            Assert.Equal(2, functions.Calls["GarderenGet ukgdp"]);
            // The formula in C5 calls another function and keeps its single evaluation.
            Assert.Equal(1, functions.Calls["OtherGet usgdp"]);
            Assert.Equal(XlCalculation.xlCalculationAutomatic, excel.Calculation);
            Assert.True(excel.ScreenUpdating);
            // A1 now shows 2, the count returned by its second evaluation.
            Assert.Equal(2.0, first.Range["A1"].Value2);
        }

        [Fact]
        public void With_manual_calculation_the_functions_in_a_range_are_calculated_at_once_and_calculation_stays_manual()
        {
            var (excel, workbook, first, functions) = NewWorkbook();
            // With manual calculation, Excel would not recalculate anything by itself.
            excel.Calculation = XlCalculation.xlCalculationManual;
            IUdfRefresher refresher = new UdfRefresher(NullLogger.Instance);

            // The range covers only the first sheet.
            refresher.RefreshExplicit(workbook, first.Range["A1:C5"]);

            Assert.Equal(2, functions.Calls["GarderenGet usgdp"]);
            // B2 on the second sheet is outside the range and keeps its count of 1.
            Assert.Equal(1, functions.Calls["GarderenGet ukgdp"]);
            // The mode the user had, manual, is restored rather than switched to automatic.
            Assert.Equal(XlCalculation.xlCalculationManual, excel.Calculation);
        }

        [Fact]
        public void When_the_search_in_a_range_fails_calculation_and_screen_updating_are_restored()
        {
            var (excel, workbook, first, _) = NewWorkbook();
            // The proxy stands in for A1:C5, so the refresh reaches FindNext and fails there.
            var range = DispatchProxy.Create<Range, FailingFindNextRange>();
            ((FailingFindNextRange)(object)range).Inner = first.Range["A1:C5"];
            IUdfRefresher refresher = new UdfRefresher(NullLogger.Instance);

            // The failure is not passed on to the caller: no exception is expected here.
            refresher.RefreshExplicit(workbook, range);

            // Both settings are back to their defaults even though the search failed partway.
            Assert.Equal(XlCalculation.xlCalculationAutomatic, excel.Calculation);
            Assert.True(excel.ScreenUpdating);
        }
    }
}

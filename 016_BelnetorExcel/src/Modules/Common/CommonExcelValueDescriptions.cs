/*
 * Supplies fixed, labelled choices for output order and for which day of a period stands for its
 * date. Each entry pairs an enum value with a display name and a description.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Modules.Common
{
    public static class CommonExcelValueDescriptions
    {
        /// <summary>
        /// Enumeration yields old-first, then new-first.
        /// </summary>
        private static readonly ValueDescription<ExcelOutputOrder>[] OutputOrders =
        {
            new ValueDescription<ExcelOutputOrder>(ExcelOutputOrder.OldValuesFirst,
                "Old values first",
                "Data should be output with oldest values first"),
            new ValueDescription<ExcelOutputOrder>(ExcelOutputOrder.NewValuesFirst, "New values first", "Data should be output with most recent values first"),
        };

        public static IEnumerable<ValueDescription<ExcelOutputOrder>> AvailableOutputOrders => OutputOrders;

        /// <summary>
        /// Enumeration yields First, then Last.
        /// </summary>
        private static readonly ValueDescription<ExcelPeriodDateType>[] PeriodDates =
        {
            new ValueDescription<ExcelPeriodDateType>(ExcelPeriodDateType.First,
                "First",
                "First day of period will be used for date"),
            new ValueDescription<ExcelPeriodDateType>(ExcelPeriodDateType.Last,
                "Last",
                "Last day of period will be used for date"),
        };

        public static IEnumerable<ValueDescription<ExcelPeriodDateType>> AvailablePeriodDates => PeriodDates;
    }
}

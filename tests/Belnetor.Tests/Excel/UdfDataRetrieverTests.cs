/*
 * Checks UdfDataRetriever.GetValue, which answers a worksheet function from a series code and two
 * date cells. The series is loaded through EntityLoader from the shared DataServerFixture.
 * Depending on which date cells are empty, the result is the last value, the value of one dated
 * period, or a column of values. CreateRetriever wires the full loading chain by hand: connector,
 * cache, entity and series catalogs, and a relative reference resolver.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Udf;
using Belnetor.Tests.Communication;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Xunit;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The values behind the worksheet functions (=GarderenGet): Udf.Functions hands its
    /// arguments, cells of the Excel stand-in, to UdfDataRetriever, which loads the series from the
    /// data server stand-in. Functions itself is built up by the add-in's container.
    /// </summary>
    public sealed class UdfDataRetrieverTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public UdfDataRetrieverTests(DataServerFixture server) => m_server = server;

        private IUdfDataRetriever CreateRetriever()
        {
            // A fresh connector per retriever, configured for the shared fixture server.
            var connector = DataServerFixture.CreateConnector(m_server.Configuration());
            // DataCache and EntityLoader each get their own real Clock, so cache expiry follows
            // real time.
            var entityLoader = new EntityLoader(connector, new DataCache(new CachePolicyManager(connector, NullLogger.Instance), new Clock()), new Clock(), new ErrorSink(), NullLogger.Instance, null);
            var attributes = new TestAttributeSource(new EmptyDictionaryAttributeCollection());
            // The retriever and the relative reference resolver share the same attribute source
            // and entity loader.
            return new UdfDataRetriever(null!, new RelativeReferenceResolver(new EntityCatalog(entityLoader), attributes),
                new SeriesCatalog(entityLoader, new EntityDataToSeriesConverter()), attributes, new CultureChanger(1033));
        }

        [Fact]
        public async Task A_worksheet_function_gives_the_last_value_the_value_of_a_dated_period_and_a_column_for_a_range()
        {
            var excel = new ExcelApplication();
            excel.Workbooks.Add();
            var sheet = (_Worksheet)excel.ActiveSheet;
            // Dates are stored as OLE Automation serials, the way Excel keeps dates in cells.
            sheet.Range["A1"].Value2 = new DateTime(2020, 2, 15).ToOADate();
            sheet.Range["A2"].Value2 = new DateTime(2020, 12, 31).ToOADate();
            // Z1 is never written, so this indicator counts as missing.
            var missing = new UdfDateIndicator(sheet.Range["Z1"], CultureInfo.InvariantCulture);
            var first = new UdfDateIndicator(sheet.Range["A1"], CultureInfo.InvariantCulture);
            var last = new UdfDateIndicator(sheet.Range["A2"], CultureInfo.InvariantCulture);
            var retriever = CreateRetriever();

            // With both dates missing, the last value of the series is returned.
            Assert.Equal(22096.7, await retriever.GetValue("usgdp", missing, missing));
            // Only a start date gives the single value of the period containing that date.
            Assert.Equal(20953.2, await retriever.GetValue("usgdp", first, missing));
            // Both dates give an object[,] with one row per period in the range and a single
            // column.
            var column = (object[,])await retriever.GetValue("usgdp", first, last);
            Assert.Equal((4, 1), (column.GetLength(0), column.GetLength(1)));
            // The first row of the column is the same value that the start date alone returns.
            Assert.Equal(20953.2, column[0, 0]);
            // An unknown series code makes the call fail rather than return an error value.
            await Assert.ThrowsAnyAsync<Exception>(() => retriever.GetValue("nosuchseries", missing, missing));
        }
    }
}

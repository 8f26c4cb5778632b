/*
 * Checks three steps on the path between the series database and the EViews side. A quad-monthly
 * series is converted to monthly before EViewsObservationValueCreator turns it into a value array.
 * Attribute rows handed in as a two-column string table are resolved into name–value pairs. A
 * target location string is accepted only when it names a writable central database with the mb
 * prefix. The last test builds the add-in's container against the shared DataServerFixture, so the
 * database list comes from that server.
 */
using System;
using System.Linq;
using Belnetor.EViews.Infrastructure;
using Belnetor.Tests.Communication;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries.FrequencyConversion;
using Unity;
using Xunit;

namespace Belnetor.Tests.EViews
{
    /// <summary>
    /// What the database does to a series before EViews gets it (EViews has no quad-monthly
    /// frequency), and to what EViews hands in with a series to write: its attributes and the
    /// central database it goes to.
    /// </summary>
    public class EViewsSeriesShapeTests : IClassFixture<DataServerFixture>
    {
        private readonly DataServerFixture m_server;

        public EViewsSeriesShapeTests(DataServerFixture server) => m_server = server;

        [Fact]
        public void A_quad_monthly_series_reaches_EViews_as_months_with_each_value_in_the_last_month_of_its_period()
        {
            // Three quad-monthly periods and three values, so the converted series should cover 3
            // × 4 = 12 months.
            var calendar = new SeriesCalendar(SeriesCalendarFrequency.QuadMonthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 3);
            var series = new Series("q", "q", new ObservationValueCollection(new[] { 1.0, 2, 3 }, 0), calendar, new MetaAttributeCollection().MakeReadOnly());

            // The quad-monthly converter delegates the spreading to
            // PulseToHigherFrequencyConverter, which places each value in a single month rather
            // than repeating it.
            IQuadMonthlyToMonthlyFrequencyConverter converter = new QuadMonthlyToMonthlyFrequencyConverter(new PulseToHigherFrequencyConverter());
            IEViewsObservationValueCreator creator = new EViewsObservationValueCreator();
            var monthly = converter.Convert(series);
            // The creator must get the monthly series; the conversion has to happen first.
            var result = creator.CreateValuesFromSeries(monthly);

            Assert.Equal(SeriesCalendarFrequency.Monthly, monthly.Calendar.Frequency);
            Assert.Equal(12, result.Values.Length);
            Assert.Equal(new DateTime(2020, 1, 1), result.AllDates[0].Date);
            // Only indices 3, 7 and 11 hold numbers, the fourth month of each four-month period,
            // and every other month is NaN.
            Assert.Equal(new[] { 3, 7, 11 }, Enumerable.Range(0, 12).Where(i => !double.IsNaN(result.Values[i])));
            Assert.Equal(new[] { 1.0, 2, 3 }, result.Values.Where(v => !double.IsNaN(v)));
            // The dates must already be in ascending order, because AllDates is compared with a
            // sorted copy of itself.
            Assert.Equal(result.AllDates.OrderBy(d => d), result.AllDates);

            var monthlyAlready = new Series("m", "m", new ObservationValueCollection(new[] { 1.0 }, 0), new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 1), new MetaAttributeCollection().MakeReadOnly());
            // A series that is already monthly comes back as the same instance, not as a copy.
            Assert.Same(monthlyAlready, converter.Convert(monthlyAlready));
        }

        [Fact]
        public void Attributes_handed_in_by_EViews_become_one_pair_per_row_with_upper_case_names()
        {
            IEViewsAttributeResolver resolver = new EViewsAttributeResolver(NullLogger.Instance);

            // The middle row has an empty name but a value.
            var pairs = resolver.Resolve(new string[,] { { "units", "USD" }, { "", "ignored" }, { "Source", "IMF" } });

            // A row with an empty name keeps its slot as a null entry, so the result still has one
            // entry per input row and stays aligned with it.
            Assert.Equal(3, pairs.Length);
            Assert.Equal(("UNITS", "USD"), (pairs[0].First, pairs[0].Second));
            Assert.Null(pairs[1]);
            Assert.Equal(("SOURCE", "IMF"), (pairs[2].First, pairs[2].Second));
            // A table with only one column yields no pairs at all, not a row with a missing value.
            Assert.Empty(resolver.Resolve(new string[1, 1] { { "x" } }));
        }

        [Fact]
        public void A_series_is_written_only_to_a_writable_central_database_named_with_the_mb_prefix()
        {
            // The central databases as the add-in takes them, from the server.
            var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User(m_server.Url));
            // The default registrations must be in the container before
            // ICentralDatabaseDefinitionCollectionSource can be resolved from it.
            DefaultCentralDatabaseRegistration.Register(container);
            ICentralDatabaseLocationInterpreter interpreter = new CentralDatabaseLocationInterpreter(NullLogger.Instance, container.Resolve<ICentralDatabaseDefinitionCollectionSource>());

            // Surrounding spaces are trimmed and the prefix is matched regardless of case. The
            // result has a lower-case prefix and the database name in the server's own casing.
            Assert.True(interpreter.TryInterpretLocation(" MB:main ", out var actual));
            Assert.Equal("mb:Main", actual);
            // A name the server knows can still be refused. On refusal the out value is null.
            Assert.False(interpreter.TryInterpretLocation("mb:Archive", out actual));
            Assert.Null(actual);
            // Without the prefix the location is refused even though the name exists.
            Assert.False(interpreter.TryInterpretLocation("Main", out _));
        }
    }
}

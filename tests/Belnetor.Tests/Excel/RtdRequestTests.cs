/*
 * Checks RtdRequest.Create and the requests it returns. The first topic string, in any letter
 * case, picks the request class, and an unknown type or a company without its type gives null. A
 * request then turns what SetValue is handed, a Series or an EntityData, into its Value: a number,
 * a date, or an ErrorWrapper carrying an Excel error code. Requests are built on the shared empty
 * container with topic id 7, except in the text test, which has its own registered container.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Belnetor.Excel.Core;
using Belnetor.Excel.Rtd;
using Belnetor.Tests.Communication;
using Unity;
using Xunit;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// The topics that Excel hands the RTD server (=RTD("Garderen.RTD",,type,expression,...)) as
    /// requests, and the cell values they make of a downloaded series.
    /// </summary>
    public class RtdRequestTests
    {
        private static readonly IUnityContainer Container = new UnityContainer();

        /// <summary>
        /// Four quarterly observations from 2020-01-01 with the third missing: index 0 holds 100
        /// and index 3 holds 103, so "last" reads 103 and "first(1)" reads 101.
        /// </summary>
        private static readonly Series Gdp = new Series("usgdp", "usgdp",
            new ObservationValueCollection(new[] { 100.0, 101, double.NaN, 103 }, 0),
            new SeriesCalendar(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 4),
            new MetaAttributeCollection().MakeReadOnly());

        /// <summary>
        /// Every request from this helper gets topic id 7, which the first test reads back as
        /// TopicId.
        /// </summary>
        private static RtdRequest Create(params object[] topic) => RtdRequest.Create(topic, 7, Container);

        [Fact]
        public void The_first_topic_string_chooses_the_request_and_a_company_needs_its_type()
        {
            var value = Create("value", "usgdp");
            Assert.IsType<ValueRtdRequest>(value);
            Assert.False(value.IsText);
            // A request with an expression starts dirty, because its value waits for a series.
            Assert.True(value.IsDirty);
            Assert.Equal(7, value.TopicId);
            Assert.Equal("usgdp", value.Expression);

            Assert.IsType<DateRtdRequest>(Create("Date", "usgdp"));
            Assert.Null(Create("COMPANY", "acme"));
            Assert.Null(Create("PRICE", "usgdp"));
            // "VALUE" with no expression at all throws, unlike the empty expression in the next
            // test, which becomes a #REF! value.
            Assert.Throws<ArgumentNullException>(() => Create("VALUE"));
        }

        [Fact]
        public void An_empty_expression_is_answered_at_once_with_a_reference_error()
        {
            var request = Create("VALUE", "");

            // Not dirty, so nothing is waited for: the #REF! error is already the value.
            Assert.False(request.IsDirty);
            Assert.Equal((int)CvErrEnum.ErrRef, ((ErrorWrapper)request.Value).ErrorCode);
        }

        [Fact]
        public void A_value_request_reads_the_observation_its_point_in_time_names()
        {
            var last = Create("VALUE", "usgdp");
            last.SetValue(Gdp);
            Assert.Equal(103.0, last.Value);

            var second = Create("VALUE", "usgdp", "first(1)");
            second.SetValue(Gdp);
            Assert.Equal(101.0, second.Value);

            // "last(-1)" names no observation of this series, so the cell gets #N/A rather than a
            // number.
            var missing = Create("VALUE", "usgdp", "last(-1)");
            missing.SetValue(Gdp);
            Assert.Equal((int)CvErrEnum.ErrNA, ((ErrorWrapper)missing.Value).ErrorCode);

            var date = Create("DATE", "usgdp", "last");
            date.SetValue(Gdp);
            // A date request answers with the calendar's time for index 3, the last observation.
            Assert.Equal(Gdp.Calendar.GetTimeFromIndex(3), date.Value);
        }

        [Fact]
        public void A_text_request_whose_lookup_fails_shows_a_value_error_in_its_own_cell()
        {
            // The framework as the programs register it, at a server that cannot be reached, so
            // the attribute dictionary cannot be read.
            var container = CommunicationRegistrationTests.CreateContainer(CommunicationRegistrationTests.User("http://127.0.0.1:1/"));
            var region = RtdRequest.Create(new object[] { "TEXT", "usgdp", "Region" }, 8, container);

            region.SetValue(new EntityData("usgdp", "TimeSeries", new MetaAttributeCollection(new Dictionary<string, object> { ["Region"] = "US" }).MakeReadOnly(), null));

            // The failed attribute lookup ends up as #VALUE! in this request's own Value instead
            // of being thrown.
            Assert.Equal((int)CvErrEnum.ErrValue, ((ErrorWrapper)region.Value).ErrorCode);
        }
    }
}

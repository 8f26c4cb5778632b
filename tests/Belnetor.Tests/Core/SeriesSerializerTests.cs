/*
 * Saves a series to XML with SeriesSerializer and loads it back, checking values, flags, start
 * index, calendar and metadata. It also checks that a filter on the metadata can make loading
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using Xunit;

namespace Belnetor.Tests.Core;

public class SeriesSerializerTests
{
    [Fact]
    public void SeriesKeepTheirValuesFlagsCalendarAndMetadataThroughXml()
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 4);
        var attributes = new MetaAttributeCollection();
        attributes.Add("ScaleFactor", new List<object> { "1000" });
        attributes.Add("LastModifiedTimeStamp", new List<object> { new DateTime(2024, 4, 25, 12, 30, 0, DateTimeKind.Utc) });
        var values = new[] { new ObservationValue(1500), ObservationValue.Missing, new ObservationValue(2500, ObservationProperties.Forecast) };
        // The observations begin at calendar index 1.
        var series = new Series("usgdp", "usgdp", new ObservationValueCollection(values, 1), calendar, attributes.MakeReadOnly());
        var serializer = new SeriesSerializer();

        var xml = serializer.SaveToXml(series, false);
        // 1500 and 2500 are written as 1.5 and 2.5, a thousandth of each, matching the ScaleFactor
        // of 1000; the missing value is empty, and the forecast carries an "f" before it.
        Assert.Equal("1.5;;f2.5;", xml.Element("observations").Value);

        var read = serializer.LoadFromXml(XElement.Parse(xml.ToString()), false);
        Assert.Equal(new[] { 1500.0, double.NaN, 2500 }, read.Observations.Select(v => v.Value));
        // Index 3 is start 1 plus position 2, which is the forecast value.
        Assert.True(read.Observations[3].IsForecast);
        Assert.Equal(1, read.Observations.StartIndex);
        Assert.Equal(SeriesCalendarFrequency.Monthly, read.Calendar.Frequency);
        Assert.Equal(new DateTime(2024, 4, 25, 12, 30, 0, DateTimeKind.Utc), read.MetaAttributes.GetFirstValue<DateTime>("LastModifiedTimeStamp"));
        // The filter gets the metadata and returns false when a ScaleFactor exists, so this series
        // is not loaded and null comes back.
        Assert.Null(serializer.LoadFromXml(xml, meta => !meta.TryGetFirstString("ScaleFactor", out _)));
    }
}

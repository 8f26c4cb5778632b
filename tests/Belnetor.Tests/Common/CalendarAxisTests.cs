/*
 * Checks the calendar axis generators. Each is given a calendar or value labels, an index range, a
 * pixel width, a text-width measure and an index-to-coordinate map, and it produces ticks and
 * major and minor labels. The tests cover yearly labels on a monthly axis, quarter labels that use
 * the language prefix, and manual steps in days or months on a quarterly axis. They also cover an
 * ordinal axis with and without value labels, and weekly step indices.
 */
using System;
using System.Globalization;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Charts;
using ZallaRen.Common.Charts.StepCollections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;
using Xunit;

namespace Belnetor.Tests.Common;

public class CalendarAxisTests
{
    /// <summary>
    /// The quarterly prefix is K, so quarter labels read K1 to K4.
    /// </summary>
    private sealed class Prefixes : IFrequencyLanguageProvider
    {
        public string QuarterlyFrequencyPrefix => "K";
        public string WeeklyFrequencyPrefix => "W";
    }

    /// <summary>
    /// Measures seven pixels per character.
    /// </summary>
    private static double Measure(string text) => text.Length * 7.0;

    [Fact]
    public void MonthlyAxisLabelsEachYearInItsMiddleWithoutOverlap()
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2000, 1, 1), 0, 120);

        // Each month is 5 pixels wide, so a year spans 60 pixels and the 120 months fill the
        // 600-pixel width.
        var axis = new CalendarAxisTickCoordinateGenerator(CultureInfo.InvariantCulture, calendar, new Prefixes(), new DataRange<int>(0, 119), 600, 0, 0, 20, 20,
            Measure, i => i * 5.0, TimeAxisMinimumDetail.Month, false, TimeAxisAbbreviationLevel.All, false, null, null);

        Assert.False(axis.LabelsOverlap);
        Assert.Equal(Enumerable.Range(0, 10).Select(y => $"{y:00}"), axis.MajorLabels.Select(l => l.Label));
        // Each label is centred in its year: year y starts at 60*y and is labelled at 60*y+30, so
        // 2003 is labelled 03 at 210.
        Assert.Equal(Enumerable.Range(0, 10).Select(y => 60.0 * y + 30), axis.MajorLabels.Select(l => l.Coordinate));
        // The major tick at 60 marks the start of 2001.
        Assert.Contains(axis.Ticks, t => t.Coordinate == 60 && t.IsMajor);
        Assert.True(axis.Ticks.Select(t => t.Coordinate).SequenceEqual(axis.Ticks.Select(t => t.Coordinate).OrderBy(c => c)));
    }

    [Fact]
    public void QuarterlyAxisNamesQuartersWithTheLanguagePrefix()
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 8);

        var axis = new CalendarAxisTickCoordinateGenerator(CultureInfo.InvariantCulture, calendar, new Prefixes(), new DataRange<int>(0, 7), 800, 0, 0, 20, 20,
            Measure, i => i * 100.0, TimeAxisMinimumDetail.Month, false, TimeAxisAbbreviationLevel.All, false, null, null);

        Assert.Equal(new[] { "20", "21" }, axis.MajorLabels.Select(l => l.Label));
        Assert.Equal(new[] { "K1", "K2", "K3", "K4", "K1", "K2", "K3", "K4" }, axis.MinorLabels.Select(l => l.Label));
        // Quarter 0 covers 0 to 100, so its label sits at 50.
        Assert.Equal(50, axis.MinorLabels.First().Coordinate);
    }

    [Theory]
    [InlineData(182, TimeAxisManualStepUnit.Day)]
    [InlineData(6, TimeAxisManualStepUnit.Month)]
    public void AManualStepOnAQuarterlyAxisTicksInQuarters(int step, TimeAxisManualStepUnit unit)
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Quarterly, Weekdays.FullWeek, new DateTime(2020, 1, 1), 0, 12);

        var axis = new CalendarAxisTickCoordinateGenerator(CultureInfo.InvariantCulture, calendar, new Prefixes(), new DataRange<int>(0, 11), 1200, 0, 0, 20, 20,
            Measure, i => i * 100.0, false, TimeAxisAbbreviationLevel.All, step, unit, false, null, null);

        // Both 182 days and 6 months give a tick every two quarters. At 100 pixels per quarter
        // that is every 200 pixels, running up to 1200, which is the end of index 11.
        Assert.Equal(new[] { 0.0, 200, 400, 600, 800, 1000, 1200 }, axis.Ticks.Select(t => t.Coordinate));
    }

    [Fact]
    public void OrdinalAxisUsesValueLabelsOrSteppedNumbers()
    {
        var labelled = new OrdinalCalendarAxisTickCoordinateGenerator(CultureInfo.InvariantCulture, new Prefixes(), Language.English,
            new ValueLabels(0, new[] { "a", "bb", "ccc" }), new DataRange<int>(0, 2), 300, Measure, i => i * 100.0);
        // Without labels, 101 indices at 3 pixels each span the 300-pixel width.
        var numbered = new OrdinalCalendarAxisTickCoordinateGenerator(CultureInfo.InvariantCulture, new Prefixes(), Language.English,
            null, new DataRange<int>(0, 100), 300, Measure, i => i * 3.0);

        Assert.Equal(new[] { "a", "bb", "ccc" }, labelled.MajorLabels.Select(l => l.Label));
        // Numbered labels step by 10, from 0 up to 100.
        Assert.Equal(Enumerable.Range(0, 11).Select(i => (i * 10).ToString(CultureInfo.InvariantCulture)), numbered.MajorLabels.Select(l => l.Label));
        Assert.False(numbered.LabelsOverlap);
    }

    [Fact]
    public void WeeklyStepsEndWithATickPastTheRange()
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Weekly, Weekdays.FullWeek, new DateTime(2024, 1, 1), 0, 52);

        // Indices 10 to 22, stepping by 4 weeks.
        var indices = new WeeklyStepIndexCollection(calendar, new DataRange<int>(10, 22), 4, SeriesCalendarLabelMode.Week, 20, 20);

        // Steps fall on multiples of 4. 8 is the last at or before 10, and 24 is the first past
        // 22.
        Assert.Equal(new[] { 8, 12, 16, 20, 24 }, indices);
    }
}

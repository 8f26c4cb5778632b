/*
 * Covers the text forms of identifiers, observation values and value labels. The tests normalize
 * macro calls, quote and unquote identifiers, write observation text against a calendar and read
 * it back, and look up labels by series index and language. Round trips are asserted in both
 * directions.
 */
using System;
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using Xunit;

namespace Belnetor.Tests.Common;

public class ParsingTests
{
    [Fact]
    public void MacroCallsAreNormalizedArgumentByArgument()
    {
        // The expected output is lowercase, has the spaces around arguments trimmed, has a run of
        // spaces inside the quoted argument cut to one, and puts exactly one space after each
        // comma.
        Assert.Equal("#pergdp(uscpi, \"ih:mb:my series\", 4)", Identifier.Normalize("#PerGdp( USCPI ,\"ih:mb:  My Series\",4 )"));
        Assert.Equal("#a(#b(x), -1.5e3)", Identifier.Normalize(" #A(#B( X ),-1.5e3)"));
        // A macro call inside a quoted string argument is rejected rather than normalized.
        Assert.Throws<ArgumentException>(() => Identifier.Normalize("#a(\"#b(x)\")"));
    }

    /// <summary>
    /// Each row is checked both ways: a plain identifier or a macro call comes back unchanged, a
    /// space forces quotes, and quote and backslash characters get a backslash escape.
    /// </summary>
    [Theory]
    [InlineData("ih:mb:abc", "ih:mb:abc")]
    [InlineData("a b", "\"a b\"")]
    [InlineData("a\"b\\c", "\"a\\\"b\\\\c\"")]
    [InlineData("#m(x, y)", "#m(x, y)")]
    public void QuoteEscapesWhatAnIdentifierCannotHoldAndUnquoteReversesIt(string identifier, string quoted)
    {
        Assert.Equal(quoted, Identifier.Quote(identifier));
        Assert.Equal(identifier, Identifier.Unquote(quoted));
    }

    [Fact]
    public void ObservationTextMarksSkippedPeriodsAndReadsBack()
    {
        // February is the one date in the skip list, and it produces the s token between the first
        // and second values in the text below.
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, new DateTime(2024, 1, 1), 0, 3, new[] { new DateTime(2024, 2, 1) });
        var values = new ObservationValueCollection(new[] { new ObservationValue(1.5), new ObservationValue(2, ObservationProperties.Forecast), ObservationValue.Missing }, 0);

        var text = values.ToString(calendar);
        // With the arguments given here, each parsed number is ten times the written one: 1.5
        // becomes 15 and 2 becomes 20.
        var (parsed, skips) = ObservationValueCollection.Parse(text, 0, 10);

        // Reading "1.5;s;f2;;" in order gives the value, the skipped period, the forecast 2 marked
        // by f, an empty field for the missing value, and a closing separator.
        Assert.Equal("1.5;s;f2;;", text);
        Assert.Equal(new[] { 15.0, 20.0 }, parsed.Take(2).Select(v => v.Value));
        Assert.True(parsed[1].IsForecast);
        Assert.True(parsed[2].IsMissing);
        // skips holds 1, the position of the s token, and that token yields no value, since
        // parsed[1] is the forecast.
        Assert.Equal(new[] { 1 }, skips);
        // With a calendar that has no skip list, the same values give no s token.
        Assert.Equal("1.5;;", new ObservationValueCollection(new[] { new ObservationValue(1.5), ObservationValue.Missing }, 0).ToString(new SeriesCalendar(0, 2)));
        Assert.Throws<FormatException>(() => ObservationValueCollection.Parse("1;2", 0, 1));
    }

    [Fact]
    public void ValueLabelsFollowTheSeriesIndexesAndLanguage()
    {
        var translated = new MetaAttributeCollection { { "FullDescription", new StringWithTranslation("Growth", "增长") } };
        // Labels start at series index 10: the first is built from a plain description and the
        // second carries a translation.
        var labels = new ValueLabels(10, new[] { ValueLabels.GetMetaCollectionFromFullDescription("Level"), translated });

        Assert.Equal("Level", labels.GetFullDescription(10));
        Assert.Equal("增长", labels.GetFullDescription(11, null, null, Language.Chinese));
        Assert.Equal("Growth", labels.GetFullDescription(11));
        // Indexes outside 10 and 11 give an empty string rather than throwing.
        Assert.Equal(string.Empty, labels.GetFullDescription(12));
        Assert.Equal(string.Empty, labels.GetFullDescription(9));
        // Lag(2) shifts the labels two indexes on, so index 12 gets the label that index 10 had.
        Assert.Equal("Level", labels.Lag(2).GetFullDescription(12));

        var same = new ValueLabels(10, new[] { "Level", "Growth" });
        Assert.True(labels.Equals(same, Language.English));
        // Equality with a language compares the text in that language, and only the English text
        // of the two collections matches.
        Assert.False(labels.Equals(same, Language.Chinese));
        // A lagged copy is unequal even with the same text, so the starting index takes part in
        // equality.
        Assert.False(labels.Equals(same.Lag(1)));
    }
}

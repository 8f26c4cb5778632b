/*
 * Tests that SeriesIntersection finds the calendar span shared by several observation collections
 * and returns their values over that span as aligned vectors, with bridging, lags and a start
 * limit changing that span.
 */
using System.Linq;
using ZallaRen.Common.Entities;
using ZallaRen.Numerical;
using Xunit;

namespace Belnetor.Tests.Core;

public class SeriesIntersectionTests
{
    /// <summary>
    /// Builds a collection whose first value sits at calendar index start.
    /// </summary>
    private static ObservationValueCollection Values(int start, params double[] values) =>
        new ObservationValueCollection(values.Select(v => new ObservationValue(v)).ToArray(), start);

    [Fact]
    public void CommonSpanOfSeriesGivesAlignedVectors()
    {
        var calendar = new SeriesCalendar(0, 10);
        var x = Values(0, double.NaN, 1, 2, double.NaN, 4, 5, 6);
        var y = Values(2, 10, 11, 12, 13, 14, 15, 16);

        var intersection = new SeriesIntersection(new[] { x, y }, calendar, PointInTime.Empty, PointInTime.Empty);
        // The span runs from the later start (y at 2) to the earlier end (x at 6), so it starts at
        // 2 and holds 5 values.
        Assert.Equal((2, 5), (intersection.StartIndex, intersection.Count));
        Assert.Equal(new[] { 2, double.NaN, 4, 5, 6 }, intersection.GetVector(x));
        // A lag of 1 reads each value one index earlier, so indices 1 to 5 give 1, 2, NaN, 4, 5.
        Assert.Equal(new[] { 1, 2, double.NaN, 4, 5 }, intersection.GetVector(x, 1));

        // Bridging keeps the last stretch without gaps, so the vectors hold only values.
        var bridged = new SeriesIntersection(new[] { x, y }, calendar, PointInTime.Empty, PointInTime.Empty, integrityBridging: true);
        // In 2 to 6, x has a gap at 3, so the stretch 4 to 6 is kept.
        Assert.Equal((4, 3), (bridged.StartIndex, bridged.Count));
        Assert.Equal(new[] { 12.0, 13, 14 }, bridged.GetVector(y));
        var back = bridged.GetValues(new Vector(new[] { 7.0, 8, 9 }));
        // The vector maps back from index 4, so 8.0 lands at index 5.
        Assert.Equal((4, 8.0), (back.StartIndex, back[5].Value));

        var limited = new SeriesIntersection(new[] { y }, calendar, PointInTime.CreateIndexPointInTime(5), PointInTime.Empty);
        // The start limit of 5 cuts y's span of 2 to 8 down to 5 to 8.
        Assert.Equal((5, 4), (limited.StartIndex, limited.Count));
        // The second collection holds only index 8 and x ends at 6, so nothing overlaps.
        Assert.Equal(0, new SeriesIntersection(new[] { x, Values(8, 1) }, calendar, PointInTime.Empty, PointInTime.Empty).Count);
    }
}

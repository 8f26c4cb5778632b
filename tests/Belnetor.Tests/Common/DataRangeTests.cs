/*
 * Checks DataRange, a minimum and maximum pair whose default value is empty. The tests cover how
 * unions widen, how empty ranges act in unions and accessors, closed and half-open containment,
 * and conversion to double.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using Xunit;

namespace Belnetor.Tests.Common;

public class DataRangeTests
{
    [Fact]
    public void UnionGrowsToCoverBothAndIgnoresEmptyRanges()
    {
        var range = new DataRange<int>(3, 5);

        // The union of [3, 5] and [1, 4] takes the smaller minimum, 1, and the larger maximum, 5.
        Assert.Equal(new DataRange<int>(1, 5), range.Union(new DataRange<int>(1, 4)));
        // A parameterless DataRange is as empty as default, and a union with an empty range
        // returns the other operand unchanged, whichever side it is on.
        Assert.Equal(range, new DataRange<int>().Union(range));
        Assert.Equal(range, range.Union(default));
        Assert.False(default(DataRange<int>).HasData);
        // An empty range throws on Minimum, so callers check HasData before reading its bounds.
        Assert.Throws<InvalidOperationException>(() => default(DataRange<int>).Minimum);
        // A minimum above the maximum is rejected when the range is built.
        Assert.Throws<InvalidOperationException>(() => new DataRange<int>(5, 3));
    }

    [Fact]
    public void ContainsIsClosedAndContainsMaximumExclusiveIsHalfOpen()
    {
        var range = new DataRange<DateTime>(new DateTime(2024, 1, 1), new DateTime(2024, 2, 1));

        Assert.True(range.Contains(new DateTime(2024, 2, 1)));
        // The maximum itself falls outside the half-open test, while the next line shows the
        // minimum stays inside.
        Assert.False(range.ContainsMaximumExclusive(new DateTime(2024, 2, 1)));
        Assert.True(range.ContainsMaximumExclusive(new DateTime(2024, 1, 1)));
        Assert.False(range.Contains(new DateTime(2023, 12, 31)));
        Assert.False(default(DataRange<DateTime>).Contains(new DateTime(2024, 1, 1)));

        // A value 1e-15 past the maximum still counts as inside under the approximate test.
        Assert.True(new DataRange<double>(0, 1).ContainsApproximately(1 + 1e-15));
        Assert.Equal(new DataRange<double>(2, 7), new DataRange<int>(2, 7).ToDouble());
    }
}

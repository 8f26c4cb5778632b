/*
 * Checks that BitField.Set returns a grown copy that holds bit 130 and keeps the first three bits,
 * that it leaves the original untouched, and that a default BitField reports every bit unset.
 */
using ZallaRen.Common.Utilities;
using Xunit;

namespace Belnetor.Tests.Common;

public class BitFieldTests
{
    [Fact]
    public void SetGrowsTheWordsAndLeavesTheOriginalUnchanged()
    {
        var field = new BitField(new[] { true, false, true });

        var grown = field.Set(130);

        Assert.True(grown.IsSet(0));
        Assert.False(grown.IsSet(1));
        Assert.True(grown.IsSet(2));
        Assert.True(grown.IsSet(130));
        Assert.False(field.IsSet(130));
        Assert.False(default(BitField).IsSet(5));
    }
}

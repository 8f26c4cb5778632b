/*
 * Tests that SerialTaskRunner runs each delegate only after the previous one finishes, in call
 * order, and that a fault goes to its own caller while the next delegate still runs.
 */
using ZallaRen.WpfClient.Utilities;
using Xunit;

namespace Belnetor.Tests.WpfClient;

public class SerialTaskRunnerTests
{
    [Fact]
    public async Task CallsRunOneAtATimeInCallOrderAndAFaultReleasesTheNext()
    {
        var runner = new SerialTaskRunner();
        var order = new List<string>();
        var gate = new TaskCompletionSource();

        // The gate holds the first delegate, so the order stays empty until SetResult.
        var first = runner.Run(async () => { await gate.Task; order.Add("first"); throw new InvalidOperationException(); });
        var second = runner.Run(() => { order.Add("second"); return Task.CompletedTask; });

        Assert.Empty(order);
        gate.SetResult();

        await Assert.ThrowsAsync<InvalidOperationException>(() => first);
        await second;
        Assert.Equal(new[] { "first", "second" }, order);
    }
}

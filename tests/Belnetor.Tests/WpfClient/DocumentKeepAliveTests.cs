using System;
using System.Threading.Tasks;
using Xunit;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// Documents opened in the background are held by the keep-alive for a while, and all of them are
/// let go when the program closes.
/// </summary>
public class DocumentKeepAliveTests
{
    private sealed class Reference : IDocumentReference
    {
        public int Disposals { get; private set; }
        public IDocument Document => null;
        public IFileDocument FileDocument => null;
        public void Dispose() => Disposals++;
    }

    [Fact]
    public async Task AReferenceIsReleasedOnceAfterItsTimeOrWhenTheKeepAliveIsCleared()
    {
        var keepAlive = new DocumentKeepAlive();
        var brief = new Reference();
        var held = new Reference();

        keepAlive.KeepAlive(brief, TimeSpan.FromMilliseconds(20));
        keepAlive.KeepAlive(held, TimeSpan.FromMilliseconds(300));
        await Task.Delay(150);

        Assert.Equal(1, brief.Disposals);
        Assert.Equal(0, held.Disposals);

        keepAlive.Clear();
        Assert.Equal(1, held.Disposals);

        await Task.Delay(300);
        Assert.Equal(1, held.Disposals);
    }
}

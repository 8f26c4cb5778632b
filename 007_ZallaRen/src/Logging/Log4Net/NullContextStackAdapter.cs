/*
 * An IContextStack that does nothing: Push returns one shared no-op disposable, Pop returns an
 * empty string and Count stays zero.
 */
using ZallaRen.Common.Logging;

namespace ZallaRen.Logging.Log4Net;

public sealed class NullContextStackAdapter : IContextStack
{
    private static readonly NullDisposable NullDisposableInstance = new();

    public int    Count => 0;
    public void   Clear() { }
    public string Pop() => string.Empty;

    public IDisposable Push(string message) => NullDisposableInstance;

    private class NullDisposable : IDisposable
    {
        public void Dispose() { }
    }
}

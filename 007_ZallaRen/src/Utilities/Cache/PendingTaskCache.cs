using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Utilities.Cache;

/// <summary>
/// Shares one load per key while it runs: a second request for a key being loaded gets the same
/// task; once the task ends the key is free again, so a failed load is tried anew next time.
/// </summary>
public sealed class PendingTaskCache<T>
{
    private readonly ConcurrentDictionary<string, Lazy<Task<T>>> m_pending = new();

    public Task<T> Load(string key, Func<CancellationToken, Task<T>> load, CancellationToken cancellationToken)
    {
        var pending = m_pending.GetOrAdd(key, _ => new Lazy<Task<T>>(() => Run(key, load, cancellationToken)));
        return pending.Value;
    }

    private async Task<T> Run(string key, Func<CancellationToken, Task<T>> load, CancellationToken cancellationToken)
    {
        try
        {
            return await load(cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            m_pending.TryRemove(key, out _);
        }
    }
}

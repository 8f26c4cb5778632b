/*
 * Runs async work so that each new Run first requests cancellation of the previous run's token.
 * Cancellation exceptions from the work are swallowed.
 */
namespace ZallaRen.Utilities.Async;

public sealed class SingleTaskRunner
{
    private readonly object m_lock = new();
    private CancellationTokenSource? m_cancellationTokenSource;

    public async Task Run(Func<CancellationToken, Task> task)
    {
        CancellationToken cancellationToken;
        CancellationTokenSource cts;
        lock (m_lock)
        {
            // Cancelling the old source and installing the new one happen under the lock, so
            // concurrent Run calls always leave a single current source.
            m_cancellationTokenSource?.Cancel();
            cts = m_cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = m_cancellationTokenSource.Token;
        }
        try
        {
            var runner = task(cancellationToken);
            await runner.ConfigureAwait(false);
        }
        catch (Exception e) when (e is TaskCanceledException || e is OperationCanceledException)
        {
            // we're cool, we know that this happens when we cancel the task
        }
        lock (m_lock)
        {
            // The source is disposed only after its own run ends. The field is cleared only if no
            // later Run has already replaced it.
            using (cts)
            {
                if (m_cancellationTokenSource == cts)
                {
                    m_cancellationTokenSource = null;
                }
            }
        }
    }

    public void Cancel() =>
        m_cancellationTokenSource?.Cancel();
}

/*
 * Runs async work so that starting a new run cancels the token of the run before it, keeping at
 * most one run uncancelled. Cancellation exceptions from the work are swallowed, and any other
 * exception reaches the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Common.Utilities
{
    public sealed class SingleTaskRunner
    {
        public async Task Run(Func<CancellationToken, Task> task)
        {
            CancellationToken token;
            CancellationTokenSource cts;

            // The previous source is cancelled and replaced under the lock, so two concurrent
            // calls cannot both keep live tokens.
            lock (m_lock)
            {
                m_cancellationTokenSource?.Cancel();
                cts = m_cancellationTokenSource = new CancellationTokenSource();
                token = m_cancellationTokenSource.Token;
            }

            try
            {
                await task(token).ConfigureAwait(false);
            }
            catch (Exception e) when (e is TaskCanceledException || e is OperationCanceledException)
            {
            }

            // Each run disposes its own source, but clears the field only if no newer run has
            // replaced it, so a later run's source is left in place.
            lock (m_lock)
            {
                using (cts)
                {
                    if (m_cancellationTokenSource == cts)
                    {
                        m_cancellationTokenSource = null;
                    }
                }
            }
        }

        public void Cancel()
        {
            // Cancels the current run's token without taking the lock; when no run is active the
            // field is null and nothing happens.
            m_cancellationTokenSource?.Cancel();
        }

        private readonly object m_lock = new object();
        private CancellationTokenSource m_cancellationTokenSource;
    }
}

using System;
using System.Threading;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// The reason of the entity downloads that run in the current asynchronous flow, for the
    /// downloads that are not handed a <see cref="CalculationContext"/>.
    /// </summary>
    public static class EntityDownloadContext
    {
        private static readonly AsyncLocal<EntityDownloadReason?> s_reason = new();

        /// <summary>
        /// Sets the reason until the returned object is disposed, which restores the one before.
        /// </summary>
        public static IDisposable SetReason(EntityDownloadReason reason)
        {
            var previous = s_reason.Value;
            s_reason.Value = reason;
            return new Restorer(previous);
        }

        private sealed class Restorer : IDisposable
        {
            private readonly EntityDownloadReason? m_previous;

            public Restorer(EntityDownloadReason? previous) => m_previous = previous;

            public void Dispose() => s_reason.Value = m_previous;
        }
    }
}

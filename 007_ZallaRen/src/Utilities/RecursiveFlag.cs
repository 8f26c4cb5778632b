using System;

namespace ZallaRen.Utilities
{
    /// <summary>
    /// A thread safe way of determining if a code-path is actually running another instance of itself.
    /// </summary>
    /// <remarks>
    /// Forgetting to decrement the count if an exception is thrown could result in exceptions being thrown because of a failed recursion test,
    /// so declare a using to prevent this.
    /// </remarks>
    public sealed class RecursiveFlag
    {
        /// <summary>
        /// Returned by Claim and TryClaimFirst; each Dispose gives back one claim by decrementing
        /// the shared counter.
        /// </summary>
        class InternalReleaser : IDisposable
        {
            public InternalReleaser(RecursiveFlag flag)
            {
                m_flag = flag;
            }

            public void Dispose()
            {
                m_flag.Release();

                GC.SuppressFinalize(this);
            }

            private readonly RecursiveFlag m_flag;
        }

        /// <summary>
        /// Returns an <see cref="IDisposable"/> object after incrementing internal counter.
        /// </summary>
        /// <returns></returns>
        public IDisposable Claim()
        {
            lock (m_lock)
            {
                // Claim always counts, even when already claimed, so nested claims stack and every
                // one needs its own Dispose before IsClaimed turns false.
                m_counter++;
                return new InternalReleaser(this);
            }
        }

        /// <summary>
        /// Returns an IDisposable to release the flag, or null if it is already claimed.
        /// </summary>
        /// <remarks>
        /// No need to check IsClaimed, just test the return value against null.
        /// </remarks>
        /// <returns></returns>
        public IDisposable TryClaimFirst()
        {
            lock (m_lock)
            {
                // The check and the increment share one lock, so two threads can never both see
                // the flag free and both claim it.
                if (IsClaimed)
                    return null;
                m_counter++;
                return new InternalReleaser(this);
            }
        }
        private readonly object m_lock = new object();
        /// <summary>
        /// True while at least one claim is still outstanding.
        /// </summary>
        public bool IsClaimed { get { return m_counter > 0; } }

        private void Release()
        {
            lock (m_lock)
            {
                m_counter--;
            }
        }

        /// <summary>
        /// Keeps track of how many claims have not been released yet.
        /// </summary>
        private int m_counter;
    }
}

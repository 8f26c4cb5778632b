/*
 * Counts claims: Claim always increments and returns a handle whose Dispose decrements, so nested
 * claims keep IsClaimed true until every handle is disposed. TryClaimFirst succeeds only when no
 * claim is held and returns null otherwise.
 */
using System;
namespace ZallaRen.Common {
    public sealed class RecursiveFlag {
        private int m_counter;
        private readonly object m_lock = new object();
        private sealed class InternalReleaser : IDisposable {
            private readonly RecursiveFlag m_flag;
            public InternalReleaser(RecursiveFlag flag) => m_flag = flag;
            public void Dispose() {
                m_flag.Release();
                GC.SuppressFinalize(this);
            }
        }
        public IDisposable Claim() {
            lock(m_lock) {
                ++m_counter;
                return new InternalReleaser(this);
            }
        }
        public IDisposable TryClaimFirst() {
            lock(m_lock) {
                if(IsClaimed) {
                    return null;
                }
                ++m_counter;
                return new InternalReleaser(this);
            }
        }
        /// <summary>
        /// Read without the lock, so the answer can change right after it is returned.
        /// </summary>
        public bool IsClaimed {
            get {
                return m_counter > 0;
            }
        }
        private void Release() {
            lock(m_lock) {
                --m_counter;
            }
        }
    }
}

using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Utilities
{
	/// <summary>
	/// A lock that is awaited: LockAsync completes when the caller holds the lock, which the
	/// returned token gives back when disposed. Callers get it in turn; it is not reentrant.
	/// </summary>
	public sealed class AsyncLock
	{
		private readonly SemaphoreSlim m_semaphore = new SemaphoreSlim(1, 1);

		public async Task<IDisposable> LockAsync(CancellationToken cancellationToken = default)
		{
			await m_semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
			return new Releaser(m_semaphore);
		}

		private sealed class Releaser : IDisposable
		{
			private SemaphoreSlim? m_semaphore;

			public Releaser(SemaphoreSlim semaphore) => m_semaphore = semaphore;

			public void Dispose() => Interlocked.Exchange(ref m_semaphore, null)?.Release();
		}
	}
}

using System;
using System.Threading;

namespace ZallaRen;

/// <summary>
/// Marks that an operation is in progress, so that the changes it makes itself can be told apart:
/// Claim returns a token that gives the claim back when disposed, and claims nest. TryClaim claims
/// only when nothing holds the flag and returns null otherwise.
/// </summary>
public sealed class InProgressFlag
{
	private int m_count;

	public bool IsClaimed => Volatile.Read(ref m_count) > 0;

	public IDisposable Claim()
	{
		Interlocked.Increment(ref m_count);
		return new Token(this);
	}

	public IDisposable? TryClaim()
	{
		return Interlocked.CompareExchange(ref m_count, 1, 0) == 0 ? new Token(this) : null;
	}

	private sealed class Token : IDisposable
	{
		private InProgressFlag? m_flag;

		public Token(InProgressFlag flag) => m_flag = flag;

		public void Dispose()
		{
			var flag = Interlocked.Exchange(ref m_flag, null);
			if (flag != null)
				Interlocked.Decrement(ref flag.m_count);
		}
	}
}

/*
 * Tracks nested claims with a counter under a lock: Claim and a successful TryClaimFirst each add
 * one and return a releaser whose Dispose subtracts one, so IsClaimed is true while claims
 * outnumber releases.
 */
using System;

namespace ZallaRen.Common;

public sealed class RecursiveFlag
{
    private readonly object m_lock = new();
    private int m_counter;

    public IDisposable Claim()
    {
        lock(m_lock)
        {
            m_counter++;
            return new InternalReleaser(this);
        }
    }

    public IDisposable? TryClaimFirst()
    {
        lock(m_lock)
        {
            // The check and the increment run under one lock, so while the flag is free only one
            // concurrent TryClaimFirst caller can get a releaser.
            if(IsClaimed)
                return null;

            m_counter++;
            return new InternalReleaser(this);
        }
    }

    public bool IsClaimed
    {
        get
        {
            return m_counter > 0;
        }
    }

    private void Release()
    {
        lock(m_lock)
        {
            m_counter--;
        }
    }

    private sealed class InternalReleaser : IDisposable
    {
        private readonly RecursiveFlag m_flag;

        public InternalReleaser(RecursiveFlag flag)
        {
            m_flag = flag;
        }

        public void Dispose()
        {
            m_flag.Release();
            GC.SuppressFinalize(this);
        }
    }
}

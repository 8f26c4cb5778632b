/*
 * Holds a Monitor lock on the given object from construction until Dispose, so a using block can
 * guard a section of code.
 */
namespace ZallaRen.Utilities;

public class LockObject<T> : IDisposable where T : class
{
    private readonly T m_handle;

    private bool m_disposed;

    public LockObject(T handle)
    {
        m_handle = handle;
        Monitor.Enter(handle);
    }

    ~LockObject() =>
        Dispose(false);

    #region IDisposable Members

    public void Dispose()
    {
        if (m_disposed)
        {
            return;
        }
        Dispose(true);
        m_disposed = true;
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // A finalizer call returns here, because Monitor.Exit works only on the thread that holds
        // the lock.
        if (m_disposed | !disposing)
        {
            return;
        }
        Monitor.Exit(m_handle);
    }

    #endregion
}

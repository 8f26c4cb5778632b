using System;

namespace Belnetor.EViews
{
    /// <summary>
    /// Gives each database manager a handle on one process-wide add-in. RefCount counts the
    /// managers that currently hold it; the last one to let go shuts the add-in down.
    /// </summary>
    internal sealed class AddInSource
    {
        private static readonly object Lock = new object();
        private static int RefCount;
        private static AddIn? SharedAddIn;

        private AddIn? m_addIn;

        public AddIn AddIn
        {
            get
            {
                lock (Lock)
                {
                    if (m_addIn == null)
                    {
                        SharedAddIn ??= new AddIn();
                        m_addIn = SharedAddIn;
                        RefCount++;
                    }

                    return m_addIn;
                }
            }
        }

        public void Shutdown()
        {
            lock (Lock)
            {
                if (m_addIn == null)
                {
                    return;
                }

                RefCount--;
                m_addIn = null;

                if (RefCount == 0)
                {
                    try
                    {
                        SharedAddIn!.Shutdown();
                    }
                    finally
                    {
                        SharedAddIn = null;
                    }
                }
            }
        }
    }
}

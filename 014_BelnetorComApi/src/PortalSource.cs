using System;
using System.Runtime.Remoting;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Gives each instance a handle on one process-wide portal, created in its own AppDomain (on
    /// .NET 10 the current one).
    /// RefCount counts the instances that currently hold it.
    /// </summary>
    internal sealed class PortalSource
    {
        private static readonly object Lock = new object();
        private static int RefCount;
        private static ConnectionPortal AddIn;

        private ConnectionPortal m_addIn;

        /// <summary>
        /// A finalized instance gives up its reference count, but the finalizer never shuts the
        /// portal down.
        /// </summary>
        ~PortalSource()
        {
            lock (Lock)
            {
                if (m_addIn != null)
                {
                    RefCount--;
                }
            }
        }

        public ConnectionPortal Portal
        {
            get
            {
                lock (Lock)
                {
                    if (m_addIn == null)
                    {
                        if (AddIn == null)
                        {
                            AddIn = ConnectionPortal.CreateInOwnAppDomain();
                        }

                        // Each instance counts once, the first time it takes the portal.
                        m_addIn = AddIn;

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

                // The last holder shuts the portal down. The shared field is cleared even if
                // shutdown fails, so the next request creates a fresh portal.
                if (RefCount == 0)
                {
                    try
                    {
                        AddIn.Shutdown();
                        GC.Collect(GC.MaxGeneration);
                    }
                    catch (RemotingException)
                    {
                        // Ignore. Some times we just don't know that the addin is dead
                    }
                    finally
                    {
                        AddIn = null;
                    }
                }
            }
        }
    }
}

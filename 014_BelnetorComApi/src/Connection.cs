using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ZallaRen.Logging;
using ZallaRen.Logging.Log4Net;
using ZallaRen.UsageStatistics;

namespace Belnetor.ComApi
{
    [Guid("F22A9A5C-E6F2-4FA8-8D1B-E928AB5DDF9B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IConnection))]
    [ProgId("Quanovel.Connection")]
    public sealed class Connection : IConnection
    {
        /// <summary>
        /// The portal is created on first use of Database or Version, not when the COM object is
        /// created.
        /// </summary>
        IDatabase IConnection.Database => EnsurePortal().Database;

        void IConnection.Close()
        {
            // Calls through the portal source without creating a portal first.
            m_portalSource.Shutdown();
        }

        int[] IConnection.Version => EnsurePortal().Version;

        /// <summary>
        /// Converts the local time to a Coordinated Universal Time (UTC) time.
        /// </summary>
        /// <param name="localTime">The date and time, expressed in local time.</param>
        /// <returns>A date and time value that represents the equivalent of the date value's time in Coordinated Universal Time (UTC).</returns>
        public DateTime LocalTimeToUtc(DateTime localTime)
        {
            return localTime.ToUniversalTime();
        }

        /// <summary>
        /// Converts the coordinated universal time (UTC) to local time.
        /// </summary>
        /// <param name="utcTime">A date and time value that represents a universal time.</param>
        /// <returns>A DateTime instance that represents the time in local time zone.</returns>
        public DateTime UtcToLocalTime(DateTime utcTime)
        {
            return utcTime.ToLocalTime();
        }

        private ConnectionPortal EnsurePortal()
        {
            ConnectionPortal portal = m_portal;
            if (portal != null)
                return portal;

            // Double-checked lock: the field is read again inside the lock so two threads never
            // create two portals.
            lock (m_portalSource)
            {
                portal = m_portal;
                if (portal != null)
                    return portal;

                try
                {
                    string appName = Process.GetCurrentProcess().ProcessName;
                    portal = m_portal = m_portalSource.Portal;
                    portal.ReportAppUsage(appName);
                    return portal;
                }
                catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException != null)
                {
                    // Logging may not be configured yet when the bootstrapper failed, so it is set
                    // up here before writing the error.
                    ApplicationLogging.ConfigureClientLogging("Belnetor.ComApi.err.log");
                    log4net.LogManager.GetLogger(typeof(Connection)).Error("Error creating the Connection", ex);
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    // Never reached, since the line above always throws; it satisfies the
                    // compiler.
                    throw;
                }
                catch (Exception ex)
                {
                    ApplicationLogging.ConfigureClientLogging("Belnetor.ComApi.err.log");
                    log4net.LogManager.GetLogger(typeof(Connection)).Error("Error creating the Connection", ex);
                    throw;
                }
            }
        }

        private ConnectionPortal m_portal;

        // DO NOT STORE THIS IN A STATIC FIELD! This could lead to memory leaks in the host application.
        private readonly PortalSource m_portalSource = new PortalSource();
    }
}

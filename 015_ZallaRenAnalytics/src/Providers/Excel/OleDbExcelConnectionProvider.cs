using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;

using ZallaRen.Common.Logging;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Creates and initializes an instance of <see cref="OleDbConnection"/>
    /// </summary>
    public sealed class OleDbExcelConnectionProvider : IConnectionProvider<ExcelSeriesDefinition>
    {
        #region Fields
        private readonly ILogger m_logger;

        /// <summary>
        /// Both fields are filled together by SetProvider. An empty m_provider means the lookup has
        /// not succeeded yet.
        /// </summary>
        private string m_extendedPropertiesVersion;
        private string m_provider;
        #endregion // Fields

        #region Public Constructor
        /// <summary>
        /// Creates a new instanceof <see cref="OleDbExcelConnectionProvider" />
        /// </summary>
        /// <param name="logger">The <see cref="ILogger">logger</see> to use</param>
        public OleDbExcelConnectionProvider(ILogger logger)
        {
            m_logger = logger;
        }
        #endregion // Public Constructor

        #region IConnectionProvider<ExcelSeriesDefinition> Members
        /// <summary>
        /// Only the first definition supplies the path and the header flag. An empty sequence
        /// throws from First(). The connection comes back unopened, and the caller owns and
        /// disposes it.
        /// </summary>
        IDbConnection IConnectionProvider<ExcelSeriesDefinition>.CreateConnection(IEnumerable<ExcelSeriesDefinition> providerParameters)
        {
            // The provider lookup runs lazily on the first connection and is then cached for this
            // instance. If it throws, m_provider stays empty and the next call retries the
            // enumeration.
            if (String.IsNullOrEmpty(m_provider))
            {
                InitializeProvider();
            }

            var parameters = providerParameters.First();
            var connectionStringBuilder = OleDbFactory.Instance.CreateConnectionStringBuilder();
            connectionStringBuilder.Add("Provider", m_provider);
            if (!File.Exists(parameters.Path)) // we check for file existence to allow tests to add a fallback source to the configuration - otherwise we would get an unhandled exception
            {
                throw new FileNotFoundException("Could not find excel file.", parameters.Path);
            }

            connectionStringBuilder.Add("Data source", parameters.Path);
            // The version string must belong to the provider chosen in SetProvider. HDR=YES makes
            // the first row of the range column names and HDR=NO makes it data.
            connectionStringBuilder.Add("Extended Properties", string.Format(CultureInfo.InvariantCulture, "{0};ReadOnly=True;HDR={1};IMEX=1;OLE DB Services=-4;", m_extendedPropertiesVersion, parameters.DataRange.HasHeader ? "YES" : "NO"));
            var connection = OleDbFactory.Instance.CreateConnection();
            connection.ConnectionString = connectionStringBuilder.ToString();
            return connection;
        }
        #endregion // IConnectionProvider<ExcelSeriesDefinition> Members

        private void InitializeProvider()
        {
            var availableProviders = new List<string>();
            // The root enumerator lists the registered OLE DB providers, and column 0 holds each
            // provider's source name.
            using (var enumerator = OleDbEnumerator.GetRootEnumerator())
            {
                while (enumerator.Read())
                {
                    string sourcesName = enumerator.GetString(0);
                    availableProviders.Add(sourcesName);
                }
            }
            SetProvider(availableProviders);
        }

        /// <summary>
        /// ACE is preferred over Jet, and each provider is always paired with its own Extended
        /// Properties version string.
        /// </summary>
        private void SetProvider(ICollection<string> availableProviders)
        {
            // first try the recommended ace provider
            if (availableProviders.Contains("Microsoft.ACE.OLEDB.12.0"))
            {
                m_provider = "Microsoft.ACE.OLEDB.12.0";
                m_extendedPropertiesVersion = "Excel 12.0"; // (Excel 2007 and 2010, *.xlsx, *.xlsb, and *.xlsm)
                m_logger.LogDebug("Found and using 'Microsoft.ACE.OLEDB.12.0' for 'Excel 12.0'");
                return;
            }

            // if there is none, try the standard jet provide that is built into windows - that is usually Excel 97-2003
            if (availableProviders.Contains("Microsoft.Jet.OLEDB.4.0"))
            {
                m_provider = "Microsoft.Jet.OLEDB.4.0";
                m_extendedPropertiesVersion = "Excel 8.0"; // (Excel 97-Excel 2003 and 2000)
                m_logger.LogDebug("Found and using 'Microsoft.Jet.OLEDB.4.0' for 'Excel 8.0'");
                return;
            }

            // this might happen when running in 64bit IIS workers.
            m_logger.LogError("Unable to find any suitable OleDb provider for Microsoft Excel.");
            // Nothing is assigned before this throw, so the provider stays unresolved and every
            // later CreateConnection enumerates again.
            throw new InvalidOperationException("Unable to find any suitable OleDb provider for Microsoft Excel.");
        }
    }
}

using System;
using System.Linq;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.Facades;
using Belnetor.Excel.Core.Modules.OutputSettings;
using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.EmbeddedDataStore;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using log4net;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    /// <summary>Abstract base class for controllers loading calculation data store.</summary>
    public abstract class DataStoreController
    {
        #region Fields

        private readonly ILogger m_logger;
        private readonly IClock m_clock;
        private readonly ICultureChanger m_cultureChanger;

        #endregion

        #region Constructors

        /// <summary>
        /// Protected constructor
        /// </summary>
        /// <param name="cultureChanger">Culture changer scoping calculations in their native culture.</param>
        /// <param name="logger">Service used to log any errors to the log.</param>
        /// <param name="outputSettings">The output settings proxy (settings for the Output node).</param>
        /// <param name="clock">Used to lookup plausibility limits for entities.</param>
        protected DataStoreController(ICultureChanger cultureChanger, ILogger logger, IOutputSettings outputSettings, IClock clock)
        {
            m_cultureChanger = cultureChanger;
            m_logger = logger;
            OutputSettings = outputSettings;
            m_clock = clock;
        }

        #endregion

        #region Properties

        /// <summary>Gets the settings proxy for the Output node</summary>
        protected IOutputSettings OutputSettings { get; }

        #endregion

        #region Methods

        /// <summary>Tries to get the calculation data store from OLE object</summary>
        /// <param name="oleObject">Facade proxy to the OLE object.</param>
        /// <param name="embeddedData">When this method returns, if OLE object could be loaded contains embedded date store.</param>
        /// <typeparam name="T">Type of embedded data store expected to be found in the OLE object.</typeparam>
        /// <returns><code>true</code> if OLE object could be loaded; otherwise, <code>false</code>.</returns>
        protected bool TryGetDataStore<T>(IOleObjectFacade oleObject, out T embeddedData)
            where T : IEmbeddedData
        {
            // The out value stays at its default whenever the method returns false or throws.
            embeddedData = default(T);

            // A null OLE object is the only case that returns false; a missing data store and a
            // load failure both throw instead.
            if (oleObject == null)
            {
                return false;
            }

            // Loading runs inside the changed culture, so stored numbers and dates are parsed in
            // the culture the data was written with; disposing the scope restores the previous
            // culture, also when an exception is thrown.
            using (m_cultureChanger.ChangeCulture())
            {
                if (oleObject.DataStore == null)
                {
                    throw new ArgumentException("The oleObject.DataStore must be of type IEmbeddedDataStore", nameof(oleObject));
                }

                try
                {
                    // The loaded data is cast to T, so a store of a different type throws an
                    // InvalidCastException, which is logged and rethrown like any other load
                    // failure.
                    embeddedData = (T)(object)EntityDataStore.LoadEmbeddedData(oleObject, OutputSettings, m_clock);
                }
                catch (Exception e)
                {
                    if (m_logger.IsDebugEnabled)
                    {
                        m_logger.LogDebug(e, "Failed to deserialize DataStoreDefinition.");
                    }
                    throw;
                }

                // The store is named after the OLE object, and selecting a target is turned off
                // for every store loaded here.
                embeddedData.DataStoreName = oleObject.Name;
                embeddedData.CanSelectTarget = false;
            }

            return true;
        }
        #endregion
    }
}

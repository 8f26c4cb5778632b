/*
 * Serves Excel real-time-data formulas over COM. Each topic that Excel connects becomes a request
 * cached by topic id. A two-second Windows Forms timer batches loads of entity texts and series
 * values for the requests marked dirty. After a load the server calls Excel's UpdateNotify and
 * leaves the timer stopped. Excel then calls RefreshData, which returns only the dirty values and
 * restarts the timer. ServerStart must run before the other calls, because it injects the
 * dependencies and creates the cache and the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Belnetor.Excel.Core;
using ZallaRen;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Utilities;
using Unity;
using Microsoft.Office.Interop.Excel;
using IRtdServer = Microsoft.Office.Interop.Excel.IRtdServer;

namespace Belnetor.Excel.Rtd
{
    [Guid("F5DC7569-7872-4BB8-9CFB-7B394DD240E1")]
    [ComVisible(true)]
    [ProgId(ProgId)]
    public sealed class RtdServer : IRtdServer, IDisposable
    {
        /// <summary>
        /// Excel formulas reach this COM server by this name, so changing it breaks the RTD calls
        /// in existing workbooks.
        /// </summary>
        public const string ProgId = "Garderen.RTD";

        /// <summary>
        /// Excel's callback, set in ServerStart and used only to call UpdateNotify after a load.
        /// </summary>
        private IRtdUpdateEvent m_callback;
        /// <summary>
        /// Set by the add-in's update event and consumed by the timer. When true, the next tick
        /// reloads every cached request, not only the dirty ones.
        /// </summary>
        private bool m_updateAllRequest;
        /// <summary>
        /// Set by ConnectData when Excel asks for new values, so the next tick starts a load even
        /// without a full update request.
        /// </summary>
        private bool m_newRequestAdded;
        /// <summary>
        /// Requests keyed by Excel's topic id. It is created in ServerStart, filled by ConnectData
        /// and emptied by DisconnectData.
        /// </summary>
        private Dictionary<int, RtdRequest> m_rtdRequestCache;

        private IUnityContainer m_container;
        private ILogger m_logger;
        private IEntityLoader m_loader;
        private ISeriesCatalog m_catalog;

        /// <summary>
        /// Ticks on the Windows Forms message loop. It is stopped while a load runs and is started
        /// again by ConnectData, RefreshData, DisconnectData or a tick.
        /// </summary>
        private Timer m_timer;

        /// <summary>
        /// Set by the public Initialize when Unity builds this object up, so ServerStart does not
        /// build it up a second time.
        /// </summary>
        private bool m_initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtdServer"/> class.
        /// </summary>
        public RtdServer()
        {
            // The handler only stores a flag, so a full-update request is recorded even before
            // ServerStart runs.
            AddIn.RtdUpdateRequest += AddInRtdUpdateRequest;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="RtdServer"/> class. 
        /// Allows an <see cref="RtdServer"/> to attempt to free resources and perform other cleanup operations before the
        /// <see cref="RtdServer"/> is reclaimed by garbage collection.
        /// </summary>
        ~RtdServer()
        {
            // Only the disposing path releases the timer, so this call frees nothing.
            Dispose(false);
        }

        #region IRtdServer Members

        int IRtdServer.ServerStart(IRtdUpdateEvent callback)
        {
            try
            {
                // Must come first, because it supplies the logger, the loader, the catalog and the
                // container used by ConnectData and the load methods.
                Initialize();

                m_callback = callback;
                m_rtdRequestCache = new Dictionary<int, RtdRequest>();

                m_timer = new Timer();
                m_timer.Tick += TimerTickHandler;
                // The timer is configured here but not started; ConnectData starts it when the
                // first topic arrives.
                m_timer.Interval = 2000;

                // Returning 1 tells Excel the server started. A failure is logged as fatal and
                // rethrown so that Excel sees it.
                return 1;
            }
            catch(Exception exception)
            {
                var logger = ExcelBootstrapper.DefaultLogger;
                logger?.LogFatal(exception, "RtdServer.ServerStart failed.");
                throw;
            }
        }

        object IRtdServer.ConnectData(int topicId, ref Array strings, ref bool newValues)
        {
            // Starting the timer here keeps it idle until a formula subscribes.
            if (!m_timer.Enabled)
            {
                m_timer.Start();
            }

            try
            {
                var rtdRequest = RtdRequest.Create(strings, topicId, m_container);

                m_logger.LogDebug($"ConnectData, Topic from XL: {topicId}, Request.Expression: {rtdRequest.Expression}, Request.Topic: {rtdRequest.TopicId}");

                // If the topic id is already cached, the first request stays; the request just
                // created is not stored.
                if (!m_rtdRequestCache.ContainsKey(topicId))
                {
                    m_rtdRequestCache.Add(topicId, rtdRequest);
                    m_logger.LogDebug($"ConnectData, Added to cache, Topic from XL: {topicId}, Request.Expression: {rtdRequest.Expression}, Request.Topic: {rtdRequest.TopicId}");
                }

                // When Excel passes newValues as true, the request is marked dirty and a load is
                // flagged for the next tick; otherwise it is marked clean.
                if (!newValues)
                {
                    rtdRequest.IsDirty = false;
                }
                else
                {
                    rtdRequest.IsDirty = true;
                    m_newRequestAdded = true;
                }
            }
            catch (ArgumentNullException exception)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(exception, "Could not parse parameters");
                }

                // This text is shown in the cell, so the formula does not fail. Every other
                // exception propagates to Excel.
                return "#Error reading parameters";
            }
            catch (Exception exception)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(exception, "Unknow error");
                }

                throw;
            }

            // Each accepted topic shows this placeholder until a tick loads its value and
            // RefreshData delivers it.
            return "#Loading";
        }

        Array IRtdServer.RefreshData(ref int topicCount)
        {
            // The column count is the cache size, which is the most dirty topics there can be. Row
            // 0 holds topic ids and row 1 holds values, packed from column 0.
            var values = new object[2, m_rtdRequestCache.Count];

            var topicsIdsAndValues = 0;

            m_logger.LogDebug($"RefreshData, Topic count: {topicCount}, Request cache count: {m_rtdRequestCache.Count}");

            foreach (var request in m_rtdRequestCache.Values)
            {
                m_logger.LogDebug($"RefreshData, looping cached items.  Topic id: {request.TopicId}, Series: {request.Expression}");

                if (request.IsDirty)
                {
                    m_logger.LogDebug($"RefreshData, looping cached items, dirty.  Topic id: {request.TopicId}, Series: {request.Expression}");

                    values[0, topicsIdsAndValues] = request.TopicId;
                    values[1, topicsIdsAndValues] = request.Value;

                    // For example, with three cached topics of which the first and third are
                    // dirty, those two fill columns 0 and 1, column 2 stays null, and topicCount
                    // becomes 2.
                    topicsIdsAndValues++;

                    m_logger.LogDebug($"RefreshData, looping cached items, dirty, values in two dimension array.  Topic id: {values[0, topicsIdsAndValues - 1]}, value: {values[1, topicsIdsAndValues - 1]}");

                    // Clearing the flag means a topic is sent to Excel once per load.
                    request.IsDirty = false;
                }
            }

            //Apparently RTD may not handle it when this count differs from the size of the 
            //'values'-array but setting it indicates 
            //the number of valid items in it allows for fewer copies on the RTD-side
            topicCount = topicsIdsAndValues;

            // Restarts the polling that TimerTickHandler stopped before it called UpdateNotify.
            m_timer.Start();

            return values;
        }

        void IRtdServer.DisconnectData(int topicId)
        {
            // The timer is paused while the cache changes and is restarted in the finally block,
            // even when removal throws.
            m_timer.Stop();

            try
            {
                if (m_rtdRequestCache.ContainsKey(topicId))
                {
                    if (m_logger.IsDebugEnabled)
                    {
                        var request = m_rtdRequestCache[topicId];
                        m_logger.LogDebug($"DisconnectData, topic id found in cache.  Topic id: {topicId}, Request series: {request.Expression}, Request topic id: {request.TopicId}");
                    }

                    // An unknown topic id is ignored.
                    m_rtdRequestCache.Remove(topicId);
                }
            }
            catch (ArgumentNullException exception)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(exception, "Could not remove an RTD function from cache, topic id");
                }
            }
            finally
            {
                m_timer.Start();
            }
        }

        int IRtdServer.Heartbeat()
        {
            // Returning 1 tells Excel the server is still alive.
            return 1;
        }

        void IRtdServer.ServerTerminate()
        {
            // Releases the timer; the cache and the callback are left as they are.
            Dispose();
        }

        #endregion

        /// <summary>
        /// Unity calls this during BuildUp. The container passed in is the one that ConnectData
        /// hands to RtdRequest.Create.
        /// </summary>
        [InjectionMethod]
        public void Initialize(ILogger logger, IEntityLoader loader, ISeriesCatalog catalog, IUnityContainer container)
        {
            m_logger = logger;
            m_loader = loader;
            m_catalog = catalog;
            m_container = container;

            m_initialized = true;
        }

        private void Initialize()
        {
            if (!m_initialized)
            {
                AddIn.Container.BuildUp(this);

                // Downloads are switched on globally only on the first build-up.
                AllowDownloads.IsAllowed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Setting the field to null makes a second Dispose do nothing.
            if (disposing && m_timer != null)
            {
                m_timer.Dispose();
                m_timer = null;
            }
        }

        private void AddInRtdUpdateRequest(object sender, RtdUpdateEventArgs e)
        {
            // The event's value overwrites the flag, so an event that carries false cancels a full
            // update that no tick has picked up yet.
            m_updateAllRequest = e.Update;
        }

        private void TimerTickHandler(object sender, EventArgs e)
        {
            if (m_updateAllRequest || m_newRequestAdded)
            {
                // Stopped so that no further tick starts a load until RefreshData or the else
                // branch below restarts the timer.
                m_timer.Stop();
                var loaded = false;
                // Both flags are reset before each load; a request that arrives during the load
                // sets a flag again and is loaded in the next pass, before Excel is notified.
                while (m_updateAllRequest || m_newRequestAdded)
                {
                    var updateAll = m_updateAllRequest;
                    m_updateAllRequest = false;
                    m_newRequestAdded = false;
                    // OR-ing keeps loaded true once any pass has loaded.
                    loaded |= LoadData(updateAll);
                }

                // LoadData returns true on every path, including after an error, so Excel is
                // notified after each load and receives either values or error text.
                if (loaded)
                {
                    m_logger.LogDebug("TimerTick, request made to update RTD in Excel.");
                    // Excel answers by calling RefreshData, which restarts the timer.
                    m_callback.UpdateNotify();
                }
                else
                {
                    m_timer.Start();
                }
            }
        }

        private bool LoadData(bool forceAllUpdate)
        {
            var entityNames = new List<string>();
            var seriesNames = new List<string>();

            try
            {
                foreach (var request in m_rtdRequestCache.Values)
                {
                    // A full update marks every request dirty, so RefreshData sends all of them
                    // and not only those flagged by ConnectData.
                    if (forceAllUpdate || request.IsDirty)
                    {
                        if (forceAllUpdate)
                        {
                            request.IsDirty = true;
                        }

                        // Expressions are deduplicated per kind. For example, a text request on A
                        // and two series requests on B give the entity list [A] and the series
                        // list [B], and both B requests are filled from one result.
                        if (request.IsText)
                        {
                            if (!entityNames.Contains(request.Expression))
                            {
                                entityNames.Add(request.Expression);
                            }
                        }
                        else if (!seriesNames.Contains(request.Expression))
                        {
                            seriesNames.Add(request.Expression);
                        }
                    }
                }

                // Entities load before series. If either load throws, the rest is skipped and
                // every cached request gets the error text.
                LoadEntityData(entityNames);
                LoadSeriesData(seriesNames);
            }
            catch (WebException exception)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(exception, "Could not load data");
                }

                // The message overwrites the value of every cached request, not only the dirty
                // ones.
                SetErrorMessage("#Loading Error: " + exception.Message);
            }
            catch (Exception exception)
            {
                if (m_logger.IsErrorEnabled)
                {
                    m_logger.LogError(exception, "Could not load data");
                }

                SetErrorMessage("#Loading Error: " + exception.Message);
            }

            return true;
        }

        /// <summary>
        /// Gives each text request whose expression matches its entity, or #REF! when the download
        /// returned no data.
        /// </summary>
        private void LoadEntityData(ICollection<string> names)
        {
            if (names.Count > 0)
            {
                // Null and empty names are dropped, so results pair with this filtered list and
                // not with names.
                var verifiedNames = VerifyNamesList(names);

                // Blocks on Result. A download failure raises an exception there, which reaches
                // the catch blocks in LoadData.
                IEnumerable<ZallaRen.Communication.DownloadResult<EntityData>> data =
                    Task.WhenAll(m_loader.DownloadEntitiesAndDeserializeAsync(verifiedNames, null, false, CachePreference.DownloadIfExpired, System.Threading.CancellationToken.None)).Result;

                //m_rtdRequestCache has higher numbers of values than the names (entities) and data (the actual entities)
                //as we have another array for series.
                //The placement of names and data is the same, the names are only strings while data contains entities/business objects.
                //We can assume that the order of the entities are the same as the names.

                using (var enumerator = verifiedNames.GetEnumerator())
                {
                    foreach (var result in data)
                    {
                        // Advances one name per result, so the pairing relies on results coming
                        // back in the order of the names.
                        enumerator.MoveNext();
                        foreach (var request in m_rtdRequestCache.Values)
                        {
                            // Every request with this expression receives the value, so several
                            // cells that share a name are filled from one download.
                            if (request.Expression.Equals(enumerator.Current))
                            {
                                if (request.IsText)
                                {
                                    if (result.Data != null)
                                    {
                                        m_logger.LogDebug($"LoadEntityData  Request topic id: {request.TopicId}, Request Expression: {request.Expression}, EntityData Primaryname: {result.Data.PrimaryName}");

                                        request.SetValue(result.Data);
                                    }
                                    else
                                    {
                                        request.SetError(CvErrEnum.ErrRef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads series from the catalog in the root calculation context and pairs them with the
        /// non-text requests by position, the same way LoadEntityData does.
        /// </summary>
        private void LoadSeriesData(ICollection<string> names)
        {
            if (names.Count > 0)
            {
                var verifiedNames = VerifyNamesList(names);

                var resultData = Task.WhenAll(m_catalog.LoadSeriesAsync(verifiedNames, CalculationContext.RootInstance));
                // The wait finishes before Result is read below.
                WaitWithDispatcher.Wait(resultData);

                //m_rtdRequestCache has higher numbers of values than the names (entities)
                //as we have another array for texts.
                //The placement of names and data is the same, the names are only strings while data contains entities/business objects.
                //We can assume that the order of the entities are the same as the names.

                using (var enumerator = verifiedNames.GetEnumerator())
                {
                    foreach (var result in resultData.Result)
                    {
                        enumerator.MoveNext();
                        foreach (var request in m_rtdRequestCache.Values)
                        {
                            if (request.Expression.Equals(enumerator.Current))
                            {
                                if (!request.IsText)
                                {
                                    if (result.Data != null)
                                    {
                                        m_logger.LogDebug($"LoadSeriesData  Request topic id: {request.TopicId}, Request Expression: {request.Expression}, EntityData Primaryname: {result.Data.PrimaryName}");

                                        request.SetValue(result.Data);
                                    }
                                    else
                                    {
                                        // A name with no series shows #REF! in each matching cell.
                                        request.SetError(CvErrEnum.ErrRef);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the original order, which the positional pairing depends on; for example, ["A",
        /// "", "B"] becomes ["A", "B"].
        /// </summary>
        private static IReadOnlyCollection<string> VerifyNamesList(IEnumerable<string> names)
        {
            var verifiedNames = new List<string>();

            foreach (var name in names)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    verifiedNames.Add(name);
                }
            }

            return verifiedNames;
        }

        /// <summary>
        /// mimics the rtdRequestcache content to set error message as a value of The Rtd requests
        /// </summary>
        /// <param name="message">The message.</param>
        private void SetErrorMessage(string message)
        {
            // Marking every request dirty makes RefreshData send the message to every cell.
            foreach (var request in m_rtdRequestCache.Values)
            {
                request.IsDirty = true;
                request.Value = message;
            }
        }
    }

    /// <summary>
    /// Carries the add-in's request; Update set to true makes the next tick reload every topic.
    /// </summary>
    internal class RtdUpdateEventArgs : EventArgs
    {
        public RtdUpdateEventArgs(bool update)
        {
            Update = update;
        }

        public bool Update { get; private set; }
    }
}

/*
 * Implements the EViews database interface over COM. Reads go through the series loader. Searching
 * and browsing fill a shared enumerator that SearchNext drains one item per call. Writes go to the
 * series uploader controller. Reads, browse and write check credentials first and then settings,
 * and return early if either check fails. Exceptions are mostly turned into COMException so EViews
 * receives an error code; ordinary failures in the read and browse paths are reported and
 * swallowed instead. Search, browse, next and write run under the injected synchronization
 * context, and the previous context is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.MemorySettings;
using Belnetor.EViews.Modules.SeriesBrowser;
using Belnetor.EViews.Modules.SeriesUploader;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.WpfClient.Utilities;
using EViewsEdx;
using IDatabase = EViewsEdx.IDatabase;

namespace Belnetor.EViews
{
    /// <summary>
    /// Communicates with EViews on the COM-level.
    /// </summary>
    public sealed class QuanovelDatabase : MarshalByRefObject, IDatabase
    {
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IResolver m_resolver;
        private readonly IEViewsSeriesLoader m_seriesLoader;
        private readonly EViewsAttributesBuilder m_attributesBuilder;
        private readonly IUserCredentialsVerifier m_credentialsVerifier;
        private readonly IMemorySettingsController m_settingsController;
        /// <summary>
        /// This context is made current only for the duration of the search, browse, next and write
        /// calls, through SetSynchronizationContext.
        /// </summary>
        private readonly SynchronizationContext m_synchronizationContext;
        /// <summary>
        /// SearchByAttributes and SearchByBrowser fill this enumerator and SearchNext drains it.
        /// Null means there is no result set, so SearchNext returns false.
        /// </summary>
        private IEnumerator<IEViewsObjectData>? m_browserResult;

        public QuanovelDatabase(
            IResolver resolver,
            ILogger logger,
            IErrorSink errorSink,
            IEViewsSeriesLoader seriesLoader,
            EViewsAttributesBuilder attributesBuilder,
            IUserCredentialsVerifier credentialsVerifier,
            IMemorySettingsController settingsController,
            SynchronizationContext synchronizationContext)
        {
            m_resolver = resolver;
            m_logger = logger;
            m_errorSink = errorSink;
            m_seriesLoader = seriesLoader;
            m_synchronizationContext = synchronizationContext;
            m_attributesBuilder = attributesBuilder;
            m_credentialsVerifier = credentialsVerifier;
            m_settingsController = settingsController;
        }

        void IDatabase.Close()
        {
        }

        void IDatabase.CopyObject(string srcObjectId, ref string destObjectId, bool overwrite)
        {
        }

        void IDatabase.DeleteObject(string objectId)
        {
        }

        /// <summary>
        /// Returns the attribute text from the builder's ToString. The log message is only built
        /// when debug logging is enabled.
        /// </summary>
        object? IDatabase.GetAttributes()
        {
            var attributes = m_attributesBuilder.ToString();

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"QuanovelDatabase attributes '{attributes}'");
            }

            return attributes;
        }

        void IDatabase.ListObjectAttributes(ref string attributeList, string delim, ref bool scanForCustom)
        {
        }

        /// <summary>
        /// Loads a single series and returns its ids, attributes and values through the out
        /// parameters. All three stay null when a check fails or when an ordinary exception is
        /// reported and swallowed.
        /// </summary>
        public void ReadObject(string objectId, string destFreqInfo, out object? attr, out object? vals, out object? ids)
        {
            // The out parameters are set before any early return because C# requires them to be
            // assigned on every path.
            attr = null;
            vals = null;
            ids = null;

            if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing())
            {
                return;
            }

            if (!m_settingsController.VerifySettings())
            {
                return;
            }

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"ReadObject of '{objectId}', '{destFreqInfo}'");
            }

            try
            {
                var task = m_seriesLoader.LoadSeries(objectId, destFreqInfo, false, EntityDownloadReason.EViewsObjectRead);
                // Waits on the load task through WaitWithDispatcher, so reading Result afterwards
                // returns the finished value.
                WaitWithDispatcher.Wait(task);

                // A null load result becomes the wrong-record COM error, which the first catch
                // below rethrows unchanged.
                var data = task.Result ?? throw new COMException("Record name is invalid", (int)ErrorCode.EFWRONGRECORD);
                ids = data.Ids;
                attr = data.Attributes;
                vals = data.Values;
            }
            catch (COMException)
            {
                // COM errors, including the wrong-record one above, pass through as they are so
                // EViews receives their code.
                throw;
            }
            catch (TargetInvocationException exc) when (exc.InnerException is COMException com)
            {
                // A COMException that arrives wrapped in TargetInvocationException is unwrapped,
                // so its code reaches EViews instead of the wrapper.
                throw com;
            }
            catch (TargetInvocationException exc)
            {
                m_errorSink.ReportError(exc);
                // Any other wrapped failure is reported and replaced by the cancel code plus the
                // user code, with an empty message.
                throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
            }
            catch (Exception exc)
            {
                // Other exceptions are reported and logged but not rethrown, so EViews sees a
                // normal return with null outputs.
                m_errorSink.ReportError(exc, "There was an error reading data from Quanovel.");
                m_logger.LogError(exc, "There was an error reading data from Quanovel.");
            }
        }

        /// <summary>
        /// Follows the same flow as ReadObject and calls the loader with the same arguments, but
        /// only hands back the attributes.
        /// </summary>
        void IDatabase.ReadObjectAttributes(string objectId, string destFreqInfo, out object? attr)
        {
            attr = null;

            if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing())
            {
                return;
            }

            if (!m_settingsController.VerifySettings())
            {
                return;
            }

            try
            {
                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"ReadObjectAttributes of '{objectId}', '{destFreqInfo}'");
                }

                var task = m_seriesLoader.LoadSeries(objectId, destFreqInfo, false, EntityDownloadReason.EViewsObjectRead);
                WaitWithDispatcher.Wait(task);

                var data = task.Result ?? throw new COMException("Record name is invalid", (int)ErrorCode.EFWRONGRECORD);
                attr = data.Attributes;
            }
            catch (COMException)
            {
                throw;
            }
            catch (TargetInvocationException exc) when (exc.InnerException is COMException com)
            {
                throw com;
            }
            catch (TargetInvocationException exc)
            {
                m_errorSink.ReportError(exc);
                throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
            }
            catch (Exception exc)
            {
                m_errorSink.ReportError(exc, "There was an error reading data from Quanovel.");
                m_logger.LogError(exc, "There was an error reading data from Quanovel.");
            }
        }

        /// <summary>
        /// Batch read that returns three arrays parallel to the requested ids. Slot i holds the
        /// data of the i-th series returned by the loader.
        /// </summary>
        void IDatabase.ReadObjects(object objectIds, object destFreqInfo, out object? attr, out object? vals, out object? ids)
        {
            // The outputs start as empty arrays rather than null, so early returns and swallowed
            // errors give EViews empty arrays.
            attr = Array.Empty<object>();
            ids = Array.Empty<object>();
            vals = Array.Empty<object>();

            if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing())
            {
                return;
            }

            if (!m_settingsController.VerifySettings())
            {
                return;
            }

            try
            {
                // Only a string[] is recognised here. Null, any other array type or an empty array
                // leaves the empty outputs in place.
                var objectIdsArray = objectIds as string[];

                if (objectIdsArray is not { Length: not 0 })
                {
                    return;
                }

                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"Begin ReadObject of '{string.Join(", ", objectIdsArray)}', '{destFreqInfo}'");
                }

                // A frequency argument that is not a string becomes null and is passed to the
                // loader as null.
                var destFreqInfoString = destFreqInfo as string;

                var task = m_seriesLoader.LoadSeries(objectIdsArray, destFreqInfoString, false);
                WaitWithDispatcher.Wait(task);

                var data = task.Result ?? throw new COMException("Record names are invalid", (int)ErrorCode.EFWRONGRECORD);

                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebug($"Recieved {data.Length} series");
                }

                // The arrays are sized from the requested ids, not from the returned data, so if
                // fewer series come back the trailing slots stay null.
                var attrList = new object[objectIdsArray.Length];
                var valsList = new object[objectIdsArray.Length];
                var idsList = new object[objectIdsArray.Length];

                // Example: ids A, B, C returned in that order, with B failing to download. This
                // gives attr [A's attributes, error wrapper, C's attributes] and vals [A's values,
                // null, C's values].
                for (int a = 0; a < data.Length; a++)
                {
                    var seriesData = data[a];

                    // A failed series does not stop the batch. Its error is logged, its attribute
                    // slot gets an ErrorWrapper holding the wrong-record code (COM interop
                    // marshals it as an error value), and its values and ids are null.
                    if (seriesData.Data == null)
                    {
                        m_logger.LogError(seriesData.DownloadError!, seriesData.DownloadError!.Message);
                        attrList[a] = new ErrorWrapper((int)ErrorCode.EFWRONGRECORD);
                        valsList[a] = null!;
                        idsList[a] = null!;
                    }
                    else
                    {
                        var result = seriesData.Data;
                        attrList[a] = result.Attributes;
                        valsList[a] = result.Values;
                        idsList[a] = result.Ids;
                    }
                }

                attr = attrList;
                vals = valsList;
                ids = idsList;
            }
            catch (COMException)
            {
                throw;
            }
            catch (TargetInvocationException exc) when (exc.InnerException is COMException com)
            {
                throw com;
            }
            catch (TargetInvocationException exc)
            {
                m_errorSink.ReportError(exc);
                throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
            }
            catch (Exception exc)
            {
                // Unlike the single reads, this catch only reports the error. Nothing is logged,
                // and the outputs stay as empty arrays.
                m_errorSink.ReportError(exc, "There was an error reading data from Quanovel.");
            }
        }

        void IDatabase.RenameObject(string srcObjectId, string destObjectId)
        {
        }

        void IDatabase.SearchAbort()
        {
        }

        /// <summary>
        /// Treats the whole expression as one exact object id, loads it, and stores the result as a
        /// single-item result set for SearchNext.
        /// </summary>
        void IDatabase.SearchByAttributes(string searchExpression, string attrNames)
        {
            using (SetSynchronizationContext())
            {
                if (string.IsNullOrEmpty(searchExpression))
                {
                    throw new COMException("No expression is specified", (int)ErrorCode.EFARG);
                }

                // Any '*' or '?' is rejected before the loader is called.
                if (searchExpression.IndexOfAny(new[] { '*', '?' }) != -1)
                {
                    throw new COMException("Wildcards not supported", (int)ErrorCode.DISSPECPARM);
                }

                // endOnly is true when attrNames, split on dots and spaces, contains the exact
                // token end. For example, 'name end' and 'freq.end' give true, while 'ending' or
                // 'END' give false.
                var endOnly = attrNames.Split(new[] { '.', ' ' }, StringSplitOptions.RemoveEmptyEntries).Any(x => x == "end");
                // An empty frequency string is passed here, whereas the reads forward the
                // frequency info they receive.
                var task = m_seriesLoader.LoadSeries(searchExpression, string.Empty, endOnly, EntityDownloadReason.EViewsObjectSearch);
                WaitWithDispatcher.Wait(task);

                var result = task.Result;

                // A null result clears any earlier result set, so the next SearchNext returns
                // false.
                if (result == null)
                {
                    m_browserResult = null;
                }
                else
                {
                    IEViewsObjectData seriesObject = new EViewsObjectData(searchExpression, result.Attributes);
                    // The single object is turned into an enumerator through Yield, so SearchNext
                    // reads it the same way as browse results.
                    m_browserResult = seriesObject.Yield().GetEnumerator();
                }
            }
        }

        /// <summary>
        /// Shows the series browser dialog and keeps its selection for SearchNext. Returns null and
        /// sets attrNames to null on every path that does not throw.
        /// </summary>
        object? IDatabase.SearchByBrowser(object? browserArgs, out string attrNames)
        {
            using (SetSynchronizationContext())
            {
                attrNames = null!;

                if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing())
                {
                    return null;
                }

                if (!m_settingsController.VerifySettings())
                {
                    return null;
                }

                // Dispatcher exceptions raised while the dialog is open are logged. The handler is
                // removed in finally, so repeated calls do not stack subscriptions.
                Dispatcher.CurrentDispatcher.UnhandledException += LogUnhandledException;

                try
                {
                    m_logger.LogDebug("SearchByBrowser invoked.");

                    // Cleared before the dialog opens, so a cancelled or failed browse does not
                    // leave the previous results for SearchNext.
                    m_browserResult = null;

                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        m_browserResult = m_resolver.Resolve<ISeriesBrowserController>().ShowDialog();
                    });

                    if (m_browserResult == null)
                    {
                        // A null selection reaches EViews as the cancel COM error, through the
                        // first catch.
                        throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
                    }
                }
                catch (COMException)
                {
                    throw;
                }
                catch (TargetInvocationException exc) when (exc.InnerException is COMException com)
                {
                    throw com;
                }
                catch (TargetInvocationException exc)
                {
                    m_errorSink.ReportError(exc);
                    throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
                }
                catch (Exception exc)
                {
                    // Other failures are reported and swallowed, and the method still returns
                    // null.
                    m_errorSink.ReportError(exc, "There was an error showing the browse dialog.");
                }
                finally
                {
                    Dispatcher.CurrentDispatcher.UnhandledException -= LogUnhandledException;
                }

                return null;
            }
        }

        /// <summary>
        /// Only logs the exception. It does not set Handled, so the dispatcher's own
        /// unhandled-exception handling still applies.
        /// </summary>
        private void LogUnhandledException(object? sender, DispatcherUnhandledExceptionEventArgs e)
        {
            m_logger.LogError(e.Exception, e.Exception.Message);
        }

        /// <summary>
        /// EViews calls this repeatedly. Each call advances m_browserResult once and returns false
        /// when there is no result set, the set is exhausted, or the current item is null.
        /// </summary>
        bool IDatabase.SearchNext(out string objectId, out object? attr)
        {
            using (SetSynchronizationContext())
            {
                attr = null;
                objectId = null!;

                if (m_browserResult == null)
                {
                    return false;
                }

                if (!m_browserResult.MoveNext())
                {
                    return false;
                }

                var current = m_browserResult.Current;

                if (current == null)
                {
                    return false;
                }

                objectId = current.ObjectId;
                attr = current.ObjectAttributes;
                return true;
            }
        }

        void IDatabase.SetAttributes(object? attr)
        {
        }

        /// <summary>
        /// Hands the object to the uploader controller on the current dispatcher and writes the id
        /// it returns back into objectId.
        /// </summary>
        void IDatabase.WriteObject(ref string objectId, object? attr, object? vals, object? ids, WriteType overwriteMode)
        {
            using (SetSynchronizationContext())
            {
                if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing())
                {
                    return;
                }

                if (!m_settingsController.VerifySettings())
                {
                    return;
                }

                Dispatcher.CurrentDispatcher.UnhandledException += LogUnhandledException;

                try
                {
                    if (m_logger.IsDebugEnabled)
                    {
                        m_logger.LogDebug($"Recieved WriteObject for id '{objectId}'");
                    }

                    // The ref parameter is copied to a local because C# lambdas cannot capture ref
                    // parameters.
                    var id = objectId;
                    string? actualId = null;
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        actualId = m_resolver.Resolve<ISeriesUploaderController>().Upload(id, attr, vals, overwriteMode);
                    });

                    // A null id becomes the cancel COM error; otherwise the uploader's id replaces
                    // the one EViews passed in.
                    objectId = actualId ?? throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
                }
                catch (COMException)
                {
                    throw;
                }
                catch (TargetInvocationException exc) when (exc.InnerException is COMException com)
                {
                    throw com;
                }
                catch (TargetInvocationException exc)
                {
                    m_errorSink.ReportError(exc);
                    throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
                }
                catch (Exception exc)
                {
                    // Unlike the reads, ordinary exceptions here also become the cancel code. Once
                    // the checks pass, a write never returns normally without the uploader's id.
                    m_errorSink.ReportError(exc);
                    throw new COMException(string.Empty, (int)ErrorCode.EFCANCEL + (int)ErrorCode.EFUSERCODE);
                }
                finally
                {
                    Dispatcher.CurrentDispatcher.UnhandledException -= LogUnhandledException;
                }
            }
        }

        /// <summary>
        /// Batch writes do nothing and report no errors.
        /// </summary>
        void IDatabase.WriteObjects(out object? errors, ref object? objectIds, object? attr, object? vals, object? ids, WriteType overwriteMode)
        {
            errors = null;
        }

        /// <summary>
        /// The write-batch and command members throw NotSupportedException instead of returning.
        /// </summary>
        void IDatabase.BeginWrite(string label)
        {
            throw new NotSupportedException();
        }

        object? IDatabase.DoCommand(string commandId, object? args)
        {
            throw new NotSupportedException();
        }

        void IDatabase.EndWrite(int reserved)
        {
            throw new NotSupportedException();
        }

        object IDatabase.GetCommandIds()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null lease means .NET Remoting never expires this remoted object.
        /// </summary>
        public override object? InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// The returned holder is meant for a using block, so the previous context is restored even
        /// when the call throws.
        /// </summary>
        private SynchronizationContextHolder SetSynchronizationContext()
        {
            return new SynchronizationContextHolder(m_synchronizationContext);
        }

        /// <summary>
        /// Captures SynchronizationContext.Current on construction and restores it on Dispose.
        /// Nested holders work because each one restores exactly what it replaced.
        /// </summary>
        private class SynchronizationContextHolder : IDisposable
        {
            private readonly SynchronizationContext? m_previousSynchronizationContext;

            public SynchronizationContextHolder(SynchronizationContext synchronizationContext)
            {
                m_previousSynchronizationContext = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(synchronizationContext);
            }

            public void Dispose()
            {
                SynchronizationContext.SetSynchronizationContext(m_previousSynchronizationContext);
            }
        }
    }
}

/*
 * Exposes series data to the host's database interface as a remote object, loading series through
 * the series loader and showing the browse and upload dialogs on the current dispatcher. The read
 * methods, SearchByBrowser and WriteObject first run the credentials check and then the settings
 * check, and return with their default outputs if either fails. The search methods share
 * m_browserResult: SearchByAttributes or SearchByBrowser fills it, and each later SearchNext call
 * takes one item from it. Errors are turned into COM errors: a COMException is rethrown as is, a
 * reflection wrapper around one is unwrapped, other reflection failures become a generic code, and
 * most other exceptions are reported and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Belnetor.EViews.Infrastructure;
using Belnetor.EViews.Modules.MemorySettings;
using Belnetor.EViews.Modules.SeriesBrowser;
using Belnetor.EViews.Modules.SeriesUploader;
using ZallaRen;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.Utilities;
using EViewsEdx;

namespace Belnetor.EViews;
/// <inheritdoc />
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
    /// Cursor shared by the search methods; null means there is nothing to return, so SearchNext
    /// answers false at once.
    /// </summary>
    private IEnumerator<IEViewsObjectData>? m_browserResult;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="resolver"></param>
    /// <param name="logger"></param>
    /// <param name="errorSink"></param>
    /// <param name="seriesLoader"></param>
    /// <param name="attributesBuilder"></param>
    /// <param name="credentialsVerifier"></param>
    /// <param name="settingsController"></param>
    public QuanovelDatabase(
        IResolver resolver, ILogger logger, IErrorSink errorSink,
        IEViewsSeriesLoader seriesLoader, EViewsAttributesBuilder attributesBuilder, IUserCredentialsVerifier credentialsVerifier,
        IMemorySettingsController settingsController)
    {
        m_resolver = resolver;
        m_logger = logger;
        m_errorSink = errorSink;
        m_seriesLoader = seriesLoader;
        m_attributesBuilder = attributesBuilder;
        m_credentialsVerifier = credentialsVerifier;
        m_settingsController = settingsController;
    }

    #region Implementation of IDatabase

    void IDatabase.Close() { }

    void IDatabase.CopyObject(string srcObjectId, ref string destObjectId, bool overwrite) { }

    void IDatabase.DeleteObject(string objectId) { }

    object IDatabase.GetAttributes()
    {
        // The attribute string comes from the builder's ToString; the debug message is only
        // formatted when debug logging is on.
        var attributes = m_attributesBuilder.ToString();

        if (m_logger.IsDebugEnabled)
            m_logger.LogDebug($"{nameof(QuanovelDatabase)} attributes '{attributes}'");

        return attributes;
    }

    void IDatabase.ListObjectAttributes(ref string attributeList, string delim, ref bool scanForCustom) { }

    /// <inheritdoc />
    public void ReadObject(string objectId, string destFreqInfo, out object attr, out object vals, out object ids)
    {
        // Out parameters must be set on every path, so a failed credentials or settings check
        // returns these nulls to the caller.
        attr = null!;
        vals = null!;
        ids = null!;

        // Credentials are checked before settings, and that check may show a login or settings
        // dialog before any data is requested.
        if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing()) return;
        if (!m_settingsController.VerifySettings()) return;

        if (m_logger.IsDebugEnabled)
            m_logger.LogDebug($"{nameof(ReadObject)} of '{objectId}', '{destFreqInfo}'");

        try
        {
            // The final flag is false here; SearchByAttributes is the only caller shown that can
            // pass true.
            var request = m_seriesLoader.LoadSeries(objectId, destFreqInfo, false);
            // The request is waited on before Result is read, so the call blocks until the load
            // finishes.
            WaitWithDispatcher.Wait(request);
            var result = request.Result;

            // A null result is reported as an invalid record, using the same code that ReadObjects
            // puts into a failed item's slot.
            if (result == null) throw new COMException("Record name is invalid", -2147220491);
            ids = result.Ids;
            attr = result.Attributes;
            vals = result.Values;
        }
        catch (COMException) { throw; }
        catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is COMException iex) { throw iex; }
        catch (System.Reflection.TargetInvocationException ex)
        {
            // Reached only when the reflection exception does not wrap a COMException; the filter
            // above rethrows a wrapped one directly so the host sees its original code.
            m_errorSink.ReportError(ex);
            throw new COMException(string.Empty, -2147220090);
        }
        catch (Exception ex)
        {
            // Any other failure is reported and logged but not rethrown, so the host receives the
            // null outputs set at the top.
            m_errorSink.ReportError(ex, "There was an error reading data from Quanovel.");
            m_logger.LogError(ex, "There was an error reading data from Quanovel.");
        }
    }

    /// <summary>
    /// Follows the ReadObject path and still loads the whole series, but hands back only its
    /// attributes.
    /// </summary>
    void IDatabase.ReadObjectAttributes(string objectId, string destFreqInfo, out object attr)
    {
        attr = null!;

        if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing()) return;
        if (!m_settingsController.VerifySettings()) return;

        try
        {
            if (m_logger.IsDebugEnabled)
                m_logger.LogDebug($"{nameof(IDatabase.ReadObjectAttributes)} of '{objectId}', '{destFreqInfo}'");

            var request = m_seriesLoader.LoadSeries(objectId, destFreqInfo, false);
            WaitWithDispatcher.Wait(request);
            var result = request.Result;

            if (result == null) throw new COMException("Record name is invalid", -2147220491);
            attr = result.Attributes;
        }
        catch (COMException) { throw; }
        catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is COMException iex) { throw iex; }
        catch (System.Reflection.TargetInvocationException ex)
        {
            m_errorSink.ReportError(ex);
            throw new COMException(string.Empty, -2147220090);
        }
        catch (Exception ex)
        {
            m_errorSink.ReportError(ex, "There was an error reading data from Quanovel.");
            m_logger.LogError(ex, "There was an error reading data from Quanovel.");
        }
    }

    void IDatabase.ReadObjects(object objectIds, object destFreqInfo, out object attr, out object vals, out object ids)
    {
        // Unlike the single-object reads, the defaults are empty arrays, so a failed check or
        // unusable input yields empty rather than null outputs.
        attr = Array.Empty<object>();
        ids = Array.Empty<object>();
        vals = Array.Empty<object>();

        if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing()) return;
        if (!m_settingsController.VerifySettings()) return;

        try
        {
            // Only a non-empty string array is loaded; any other type or an empty array leaves the
            // empty outputs, and a non-string frequency argument becomes null through the as cast.
            if (objectIds is string[] names && names.Length > 0)
            {
                if (m_logger.IsDebugEnabled)
                    m_logger.LogDebug($"Begin {nameof(ReadObject)} of '{string.Join(", ", names)}', '{destFreqInfo}'");

                var freqInfo = destFreqInfo as string;
                var request = m_seriesLoader.LoadSeries(names, freqInfo, false);

                WaitWithDispatcher.Wait(request);
                var results = request.Result;

                if (results == null) throw new COMException("Record names are invalid", -2147220491);

                if (m_logger.IsDebugEnabled)
                    m_logger.LogDebug($"Recieved {results.Length} series");

                // Output slot i is filled from results[i], so a failure for one name does not fail
                // the batch; for names A and B where only B fails, attr becomes A's attributes and
                // an ErrorWrapper, while vals and ids hold null for B.
                var returnAttributes = new object[names.Length];
                var returnValues = new object[names.Length];
                var returnIds = new object[names.Length];
                for (var i = 0; i < results.Length; i++)
                {
                    var result = results[i];
                    if (result.Data == null)
                    {
                        // The download error is logged and the error code is placed in the
                        // attribute slot, with null values and ids.
                        m_logger.LogError(result.DownloadError);
                        returnAttributes[i] = new ErrorWrapper(-2147220491);
                        returnValues[i] = null!;
                        returnIds[i] = null!;
                    }
                    else
                    {
                        var data = result.Data!;
                        returnAttributes[i] = data.Attributes;
                        returnValues[i] = data.Values;
                        returnIds[i] = data.Ids;
                    }
                }

                // The outputs are only replaced after every slot is filled; an exception earlier
                // leaves the empty arrays.
                attr = returnAttributes;
                vals = returnValues;
                ids = returnIds;
            }            
        }
        catch (COMException) { throw; }
        catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is COMException iex) { throw iex; }
        catch (System.Reflection.TargetInvocationException ex)
        {
            m_errorSink.ReportError(ex);
            throw new COMException(string.Empty, -2147220090);
        }
        catch (Exception ex)
        {
            // Reported without logging or rethrowing, so the host gets whatever outputs were
            // already assigned.
            m_errorSink.ReportError(ex, "There was an error reading data from Quanovel.");
        }
    }

    void IDatabase.RenameObject(string srcObjectId, string destObjectId) { }

    void IDatabase.SearchAbort() { }

    /// <summary>
    /// Takes the whole expression as one series name, loads it, and leaves a cursor with that
    /// single item for SearchNext; unlike the reads it runs no credentials or settings check.
    /// </summary>
    void IDatabase.SearchByAttributes(string searchExpression, string attrNames)
    {
        if (string.IsNullOrEmpty(searchExpression))
            throw new COMException("No expression is specified", -2147220092);
        if (searchExpression.IndexOfAny(new[] { '*', '?' }) != -1)
            throw new COMException("Wildcards not supported", -2147219468);

        // The attribute names are split on dots and spaces, and the flag is set when any token is
        // exactly "end": "name end" gives true, while "name.ending" gives false.
        var removeCnd = attrNames.Split(new[] { '.', ' ' }, StringSplitOptions.RemoveEmptyEntries).Any(x => x == "end");
        var request = m_seriesLoader.LoadSeries(searchExpression, string.Empty, removeCnd);

        WaitWithDispatcher.Wait(request);

        var result = request.Result;

        if (result == null)
        {
            // A null result clears the cursor, so the next SearchNext returns false without
            // reporting an error.
            m_browserResult = null;
            return;
        }

        IEViewsObjectData dataItem = new EViewsObjectData(searchExpression, result.Attributes);

        // The single item is turned into an enumerator for SearchNext to step through.
        m_browserResult = dataItem.Yield().GetEnumerator();
    }


    /// <summary>
    /// Shows the series browser and keeps its result as the search cursor; the method itself
    /// returns null on every path that does not throw, and attrNames is always null, so the host
    /// collects the chosen series through SearchNext.
    /// </summary>
    object IDatabase.SearchByBrowser(object browserArgs, out string attrNames)
    {
        attrNames = null!;

        if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing()) return null!;
        if (!m_settingsController.VerifySettings()) return null!;

        // The logging handler is attached only while the dialog runs, and the finally block
        // detaches it so handlers do not pile up across calls.
        Dispatcher.CurrentDispatcher.UnhandledException += LogUnhandledException;
        try
        {
            m_logger.LogDebug("SearchByBrowser invoked.");
            // Cleared first so that, if the dialog fails, no earlier search stays behind for
            // SearchNext.
            m_browserResult = null;
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                var controller = m_resolver.Resolve<ISeriesBrowserController>();
                m_browserResult = controller.ShowDialog();
            });

            // A null dialog result is turned into the generic COM error code.
            if (m_browserResult == null) throw new COMException(string.Empty, -2147220090);
        }
        catch (COMException) { throw; }
        catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is COMException iex) { throw iex; }
        catch (System.Reflection.TargetInvocationException ex) 
        {
            m_errorSink.ReportError(ex);
            throw new COMException(string.Empty, -2147220090);
        }
        catch (Exception ex)
        {
            // Other failures are reported and swallowed; the host then gets null, and any cursor
            // the dialog already set stays in place.
            m_errorSink.ReportError(ex, "There was an error showing the browse dialog.");
        }
        finally
        {
            Dispatcher.CurrentDispatcher.UnhandledException -= LogUnhandledException;
        }

        return null!;
    }

    private void LogUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Only logs; Handled is left unset, so the dispatcher's normal handling still follows.
        m_logger.LogError(e.Exception);
    }

    bool IDatabase.SearchNext(out string objectId, out object attr)
    {
        attr = null!;
        objectId = null!;

        // Returns false when there is no cursor, when it is exhausted, or when the current item is
        // null; the cursor is not reset, so calls after the end keep returning false.
        if (m_browserResult == null) return false;
        if (!m_browserResult.MoveNext()) return false;

        var current = m_browserResult.Current;

        if (current == null) return false;

        objectId = current.ObjectId;
        attr = current.ObjectAttributes;

        return true;
    }


    void IDatabase.SetAttributes(object attr) { }

    /// <summary>
    /// Uploads one series through the uploader controller on the current dispatcher and writes the
    /// id the controller returns back into objectId.
    /// </summary>
    void IDatabase.WriteObject(ref string objectId, object attr, object vals, object ids, WriteType overwriteMode)
    {
        if (!m_credentialsVerifier.VerifyCredentialsAndPromptIfMissing()) return;
        if (!m_settingsController.VerifySettings()) return;

        Dispatcher.CurrentDispatcher.UnhandledException += LogUnhandledException;

        try
        {
            if (m_logger.IsDebugEnabled)
                m_logger.LogDebug($"Recieved {nameof(IDatabase.WriteObject)} for id '{objectId}'");

            // A lambda cannot capture a ref parameter, so the id is copied into a local that the
            // lambda can capture, and the result comes back through actualId.
            var tempId = objectId;
            string? actualId = null;
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                var controller = m_resolver.Resolve<ISeriesUploaderController>();
                actualId = controller.Upload(tempId, attr, vals, overwriteMode);
            });

            // A null id from the uploader becomes a COMException, which the first catch below
            // rethrows unchanged.
            objectId = actualId ?? throw new COMException(string.Empty, -2147220090);
        }
        catch (COMException) { throw; }
        catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is COMException iex) { throw iex; }
        catch (System.Reflection.TargetInvocationException ex)
        {
            m_errorSink.ReportError(ex);
            throw new COMException(string.Empty, -2147220090);
        }
        catch (Exception ex)
        {
            // Unlike the reads, any other failure is reported and then rethrown as the generic COM
            // error, so the host always learns that the write failed.
            m_errorSink.ReportError(ex);
            throw new COMException(string.Empty, -2147220090);
        }
        finally
        {
            Dispatcher.CurrentDispatcher.UnhandledException -= LogUnhandledException;
        }
    }

    void IDatabase.WriteObjects(out object errors, ref object objectIds, object attr, object vals, object ids, WriteType overwriteMode)
    {
        errors = null!;
    }


    /// <summary>
    /// These members throw NotSupportedException, and the debugger steps over the two marked with
    /// DebuggerStepThrough.
    /// </summary>
    [DebuggerStepThrough]
    void IDatabase.BeginWrite(string label) { throw new NotSupportedException(); }

    object IDatabase.DoCommand(string commandId, object args) { throw new NotSupportedException(); }

    [DebuggerStepThrough]
    void IDatabase.EndWrite(int reserved) { throw new NotSupportedException(); }

    object IDatabase.GetCommandIds() { throw new NotSupportedException(); }
    #endregion Implementation of IDatabase

    #region Overrides of MarshalByRefObject
    /// <inheritdoc />
    public override object? InitializeLifetimeService() { return (null); }
    #endregion
}

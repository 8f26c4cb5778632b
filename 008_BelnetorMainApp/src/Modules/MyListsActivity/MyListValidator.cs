/*
 * Re-validates the edited list whenever its data model reports a change. A properties snapshot
 * becomes list properties, the name comes from the document path, server-side channels are loaded,
 * and each identified channel is resolved and flagged when missing, failed or not a time series.
 * Each run goes through one task runner and is exposed as Current. Results are raised only from
 * the foreground and only if the run was not cancelled.
 */
using ZallaRen;
using ZallaRen.Analytics.Lists;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.Utilities.Async;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.MainApp.Modules.MyListsActivity;

public sealed class MyListValidator
{
    readonly IConverter m_converter;
    readonly IForeground m_foreground;
    readonly MyListDataModel m_dataModel;
    readonly MyListCatalog m_myListCatalog;
    readonly MyListTranslator m_myListTranslator;
    readonly IRelativeReferenceResolver m_relativeReferenceResolver;
    readonly ILogger m_logger;
    /// <summary>
    /// Runs each validation and supplies the token checked before results are applied.
    /// </summary>
    readonly SingleTaskRunner m_runner = new SingleTaskRunner();

    public MyListValidator(
        IConverter converter,
        IForeground foreground,
        MyListDataModel dataModel,
        MyListCatalog myListCatalog,
        MyListTranslator myListTranslator,
        IRelativeReferenceResolver relativeReferenceResolver,
        ILogger logger)
    {
        m_converter = converter;
        m_foreground = foreground;
        m_dataModel = dataModel;
        m_dataModel.DataChanged += DataModelChanged;
        m_myListCatalog = myListCatalog;
        m_myListTranslator = myListTranslator;
        m_relativeReferenceResolver = relativeReferenceResolver;
        m_logger = logger;
    }

    public event EventHandler<ListValidationCompletedEventArgs>? DataValidationCompleted;

    /// <summary>
    /// The latest run, so callers can await the validation the last change started.
    /// </summary>
    public Task? Current { get; private set; }

    /// <summary>
    /// Read on every run and updated through IsLoading, so it must be set before the model first
    /// changes.
    /// </summary>
    public MyListDocument Document { get; set; } = null!;

    private void OnDataValidationCompleted(MyListProperties p)
    {
        DataValidationCompleted?.Invoke(this, new ListValidationCompletedEventArgs { Data = p });
    }

    /// <summary>
    /// Async void as an event handler, so the catch below is the only place a failed run is seen;
    /// it is logged and no event is raised.
    /// </summary>
    async void DataModelChanged(object? sender, EventArgs e)
    {
        var runTask = Current = m_runner.Run(async (token) =>
        {
            Document.IsLoading = true;
            // A document shown in the document list downloads as Opening, any other as Refreshing.
            var reason = Document.ShowInDocumentList ? EntityDownloadReason.Opening : EntityDownloadReason.Refreshing;
            var calculationContext = new CalculationContext(Document.CachePreference, reason);
            var data = await Validate(
                new AnalysisProperties(Guid.Empty, m_dataModel.GetPropertiesSnapshot()),
                Document.Path,
                calculationContext,
                token).ConfigureAwait(false);

            // Validation continued without a captured context, so this resumes on the foreground
            // scheduler before Document is touched.
            await m_foreground.TaskScheduler;
            // A cancelled run discards its result and leaves IsLoading as it is.
            if (!token.IsCancellationRequested)
            {
                Document.IsLoading = false;
                OnDataValidationCompleted(data);
            }
        });

        try
        {
            await runTask.ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            m_logger.LogError(ex, "Error validating list");
        }
    }

    private async Task<MyListProperties> Validate(AnalysisProperties properties, Mri path, CalculationContext calculationContext, CancellationToken cancellationToken)
    {
        var list = properties.LoadRecord<MyListProperties>(m_converter);
        try
        {
            // "Sales.mbsf" gives FullName "Sales"; other paths are mapped to an identifier by the
            // translator.
            if (path.FileExtension == ".mbsf")
            {
                list.FullName = path.FileNameWithoutExtension;
            }
            else
            {
                list.FullName = await m_myListTranslator.GetIdentifierFromPath(path).ConfigureAwait(false);
            }

            // Ensure latest server-side Channels are loaded into the MyList
            await m_myListCatalog.Load(list, calculationContext, cancellationToken).ConfigureAwait(false);

            // Lazy filter, evaluated again by Zip below; channels without an identifier are not
            // checked.
            var matchedChannels = list.Channels.Where(lcp => lcp.ActualIdentifier != null);

            var resultInfos = await m_relativeReferenceResolver.ResolveRelativeReferences(
                matchedChannels.Select(er => (er.ActualIdentifier, (System.Collections.Generic.IDictionary<string, string>?)null))!, calculationContext, cancellationToken).ConfigureAwait(false);
            // Zip pairs channels and results by position, so results must keep request order;
            // surplus channels are left unchecked.
            foreach (var (listChannelProperties, resultInfo) in matchedChannels.Zip(resultInfos, (channel, result) => (channel, result)))
            {
                // Only the first failing condition is recorded; a resolved TimeSeries leaves
                // ExpressionError unchanged.
                if (resultInfo == null)
                {
                    listChannelProperties.ExpressionError = FormattableString.Invariant($"Reference '{ listChannelProperties.ActualIdentifier }' not found.");
                }
                else if (resultInfo.DownloadError is not null)
                {
                    var message = listChannelProperties.ActualIdentifier?.ToString() + " : " + resultInfo.DownloadError.Message;
                    m_logger.LogWarning(resultInfo.DownloadError, message);
                    listChannelProperties.ExpressionError = message;
                }
                else if (resultInfo.Data?.EntityType != "TimeSeries")
                {
                    listChannelProperties.ExpressionError = FormattableString.Invariant($"{listChannelProperties.ActualIdentifier} : The entity is not a 'TimeSeries' but a '{resultInfo.Data?.EntityType}'");
                }
            }
        }
        catch (DownloadException ex)
        {
            // Marks the whole list as failed while keeping channel errors already written; other
            // exceptions reach DataModelChanged.
            list.ParentError = ex.Message;
            list.HasError = true;
        }

        return list;
    }

}

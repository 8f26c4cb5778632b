/*
 * Re-validates the list whenever its data model reports a change. Each run builds list properties
 * from a snapshot of the model, sets the list name and loads the catalog. It then resolves every
 * channel that has an identifier and writes an error onto each channel whose reference is missing,
 * failed to download or is not a time series. The result is raised through DataValidationCompleted
 * on the foreground scheduler unless the run's token was cancelled. Document must be assigned
 * before the first change event, because the handler reads it without a check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;
using ZallaRen.Analytics.Lists;
using ZallaRen.Utilities.Async;

namespace Belnetor.MainApp.Modules.MyListsActivity
{
    public sealed class MyListValidator
    {
        private readonly IConverter m_converter;
        private readonly IForeground m_foreground;
        private readonly MyListDataModel m_dataModel;
        private readonly MyListCatalog m_myListCatalog;
        private readonly MyListTranslator m_myListTranslator;
        private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
        private readonly ILogger m_logger;
        private readonly SingleTaskRunner m_runner = new SingleTaskRunner();

        public MyListValidator(IConverter converter, IForeground foreground, MyListDataModel dataModel, MyListCatalog myListCatalog, MyListTranslator myListTranslator, IRelativeReferenceResolver relativeReferenceResolver, ILogger logger)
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

        public event EventHandler<ListValidationCompletedEventArgs> DataValidationCompleted;
        public Task Current { get; private set; }
        public MyListDocument Document { get; set; }

        private void OnDataValidationCompleted(MyListProperties p)
        {
            DataValidationCompleted?.Invoke(this, new ListValidationCompletedEventArgs { Data = p });
        }

        /// <summary>
        /// Because this handler is async void, any fault in the run is caught and logged here,
        /// since no caller can observe it.
        /// </summary>
        private async void DataModelChanged(object sender, EventArgs e)
        {
            // Current always holds the newest run, so callers can await the validation that is in
            // progress.
            var task = Current = m_runner.Run(async token =>
            {
                Document.IsLoading = true;
                var data = await Validate(new AnalysisProperties(Guid.Empty, m_dataModel.GetPropertiesSnapshot()), Document.Path, Document.CachePreference, token).ConfigureAwait(false);

                // Run on main thread
                await m_foreground.TaskScheduler;
                if (!token.IsCancellationRequested)
                {
                    Document.IsLoading = false;
                    OnDataValidationCompleted(data);
                }
            });
            try
            {
                await task.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, "Error validating list");
            }
        }

        private async Task<MyListProperties> Validate(AnalysisProperties properties, Mri path, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var data = properties.LoadRecord<MyListProperties>(m_converter, null);
            try
            {
                // Files with the .mbsf extension take their name straight from the file name.
                // Other paths ask the translator for the identifier.
                if (path.FileExtension == ".mbsf")
                    data.FullName = path.FileNameWithoutExtension;
                else
                    data.FullName = await m_myListTranslator.GetIdentifierFromPath(path).ConfigureAwait(false);
                await m_myListCatalog.Load(data, cachePreference, cancellationToken).ConfigureAwait(false);
                // This query is lazy. It is enumerated once to build the download request and
                // again in the Zip, so results are paired with channels by position. Zip stops at
                // the shorter sequence.
                var matchedChannels = data.Channels.Where(lcp => lcp.ActualIdentifier != null);
                var downloaded = await m_relativeReferenceResolver.ResolveRelativeReferences(
                    matchedChannels.Select(er => (er.ActualIdentifier, (IDictionary<string, string>)null)),
                    new CalculationContext(cachePreference), cancellationToken)
                    .ConfigureAwait(false);
                foreach (var item in matchedChannels.Zip(downloaded, (channel, er) => (channel, er)))
                {
                    var er = item.channel; var result = item.er;

                    // A channel gets at most one error. The checks run in order: no result, then a
                    // download error, then a wrong entity type.
                    if (result is null)
                    {
                        er.ExpressionError = FormattableString.Invariant($"Reference '{er.ActualIdentifier}' not found.");
                        continue;
                    }
                    if (result.DownloadError != null)
                    {
                        var message = $"{er.ActualIdentifier} : {result.DownloadError.Message}";
                        m_logger.LogWarning(result.DownloadError, message);
                        er.ExpressionError = message;
                        continue;
                    }

                    // A result with null Data also fails this check, and the message then shows an
                    // empty type.
                    if (result.Data?.EntityType != "TimeSeries")
                    {
                        er.ExpressionError = FormattableString.Invariant($"{er.ActualIdentifier} : The entity is not a '{"TimeSeries"}' but a '{result.Data?.EntityType}'");
                        continue;
                    }

                }
            }
            catch (DownloadException ex)
            {
                data.ParentError = ex.Message;
                data.HasError = true;
            }

            return data;
        }
    }

    /// <summary>
    /// Carries the validated list properties to DataValidationCompleted subscribers.
    /// </summary>
    public sealed class ListValidationCompletedEventArgs : EventArgs
    {
        public MyListProperties Data { get; set; }
    }
}

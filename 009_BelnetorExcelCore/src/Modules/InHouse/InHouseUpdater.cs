/*
 * Uploads in-house series from the active Excel workbook, or from a range set beforehand, to the
 * central database as a cancellable job that reports progress. Start parses the sheet on a task,
 * asks the user about region and storage cells whose description and key disagree, and then feeds
 * the parsed collection through a dataflow pipeline that builds series, groups them twenty at a
 * time and sends up to two batches at once. One CancellationTokenSource, replaced on each Start,
 * is shared by the pipeline, the region search and the Cancel choice in both dialogs, so that
 * choice makes Start return before any series is built. Progress goes out through ProgressChanged:
 * 5 to 65 while series are built, then 100 when the run ends, whether it succeeded, failed or was
 * cancelled.
 */
using Belnetor.Excel.Core.Utilities;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Logging;
using ZallaRen.Translations;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Communication;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CentralDatabaseProvider;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;
using System;
using System.Threading.Tasks.Dataflow;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using System.Globalization;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Belnetor.Excel.Core.Modules.InHouse
{
    public sealed class InHouseUpdater : IProgressTrackable
    {
        /// <summary>
        /// Progress value sent when a run ends; progress while building series stays between 5 and
        /// 65.
        /// </summary>
        private const int Maximum = 100;
        private readonly IExcelApplicationSource m_excelApplicationSource;
        private readonly IInHouseTemplate m_inhouseTemplate;
        private readonly IStatusMessageManager m_statusMessageManager;
        private readonly ICentralDatabaseCommunicator m_communicator;
        private readonly IErrorSink m_errorSink;
        private readonly IResolver m_resolver;
        private readonly CuratedRegionsViewModel m_curatedRegionsHelper;
        private readonly ICultureChanger m_cultureChanger;
        private readonly IForeground m_foreground;
        private readonly ICentralDatabaseDefinitionCollectionSource m_centralDatabaseSource;
        /// <summary>
        /// When set, parsing reads only this range instead of the whole active workbook; it stays
        /// in effect for every later Start.
        /// </summary>
        private Range m_selectedRange;
        /// <summary>
        /// Each Start creates a new one; Cancel, the mismatch dialogs and FindRegionFromDesc all
        /// use this field, so those methods expect Start to have set it.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        public InHouseUpdater(IExcelApplicationSource applicationSource, ICultureChanger cultureChanger, IInHouseTemplate inHouseTemplate, IStatusMessageManager statusMessageManager, ICentralDatabaseCommunicator communicator, IForeground foreground, IErrorSink errorSink, IResolver resolver, CuratedRegionsViewModel curatedRegionsHelper, ICentralDatabaseDefinitionCollectionSource centralDatabaseSource)
        {
            m_excelApplicationSource = applicationSource;
            m_inhouseTemplate = inHouseTemplate;
            m_statusMessageManager = statusMessageManager;
            m_communicator = communicator;
            m_errorSink = errorSink;
            m_resolver = resolver;
            m_curatedRegionsHelper = curatedRegionsHelper;
            m_cultureChanger = cultureChanger;
            m_foreground = foreground;
            m_centralDatabaseSource = centralDatabaseSource;
        }

        /// <summary>
        /// Call before Start to limit the upload to a range; without it the whole active workbook
        /// is parsed.
        /// </summary>
        public void InitializeRange(Range selectedRange)
        {
            m_selectedRange = selectedRange;
        }

        /// <summary>
        /// Set only by an explicit Cancel, not by the Cancel choice in the mismatch dialogs, and
        /// Start does not reset it.
        /// </summary>
        public bool WasUpdateCanceled { get; private set; }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>
        /// Before any Start the source is null, so only the flag changes.
        /// </summary>
        void IProgressTrackable.Cancel()
        {
            WasUpdateCanceled = true;
            m_cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Because this is async void, every exception is caught inside the method, and the finally
        /// block always sends the final progress.
        /// </summary>
        async void IProgressTrackable.Start()
        {
            TaskUtilities.VerifyAccess();
            // A run still in flight is cancelled before its source is replaced, so each run has
            // its own token.
            m_cancellationTokenSource?.Cancel();
            m_cancellationTokenSource = new CancellationTokenSource();
            var token = m_cancellationTokenSource.Token;

            try
            {
                // Parsing goes to a separate task; ConfigureAwait(true) brings control back to the
                // captured context so the following dialogs open from it.
                var collect = await Task.Factory.StartNew(() =>
                    {
                        return CollectInHouseSeriesData(token);
                    }, token, TaskCreationOptions.None, TaskScheduler.Current)
                    .ConfigureAwait(true);

                // The region check and the storage check may rewrite cells of the collection, and
                // this must happen before any series is built from it, so an "Update template"
                // choice affects what gets uploaded.
                await FixRegionMismatch(collect).ConfigureAwait(true);

                FixStorageMismatch(collect);

                // The template is initialized before ProduceSeries calls CreateSeriesFromData on
                // it.
                await m_inhouseTemplate.Initialize().ConfigureAwait(true);

                // A Cancel choice in either dialog cancels the token; this returns before the
                // pipeline exists, while finally still reports completion.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                IEnumerable<Series> Produce(InHouseSeriesDataCollection col) => ProduceSeries(col, token);
                // Turns the single parsed collection into a stream of series; only this method
                // posts to it, which is why it is marked single-producer.
                var makeSeries =
                    new TransformManyBlock<InHouseSeriesDataCollection, Series>(
                        Produce,
                        new ExecutionDataflowBlockOptions
                        {
                            CancellationToken = token,
                            SingleProducerConstrained = true
                        });

                // For example, 45 series leave as batches of 20, 20 and 5; the last partial batch
                // is released only when completion reaches this block.
                var batchBlock = new BatchBlock<Series>(20);

                Task Send(Series[] ser) => SendSeriesBatch(ser, token);
                // Up to two batches upload at the same time.
                var sendSeries =
                    new ActionBlock<Series[]>(
                        Send,
                        new ExecutionDataflowBlockOptions
                        {
                            CancellationToken = token,
                            SingleProducerConstrained = true,
                            MaxDegreeOfParallelism = 2
                        });

                // With PropagateCompletion, completion and faults flow downstream, so awaiting
                // sendSeries.Completion waits for every batch and also surfaces errors thrown
                // while building series, such as duplicate names.
                makeSeries.LinkTo(
                    batchBlock,
                    new DataflowLinkOptions { PropagateCompletion = true });
                batchBlock.LinkTo(
                    sendSeries,
                    new DataflowLinkOptions { PropagateCompletion = true });

                // Exactly one collection is posted, and Complete follows at once so the batch
                // block flushes its remainder.
                makeSeries.Post(collect);
                makeSeries.Complete();

                await sendSeries.Completion.ConfigureAwait(true);
            }
            catch (Exception exc)
            {
                // Once the token is cancelled, any exception, including the cancellation
                // exceptions of the blocks, is dropped without a report.
                if (token.IsCancellationRequested)
                {
                    return;
                }
                // Cancelling first stops the other upload batch and any remaining blocks before
                // the error is shown.
                m_cancellationTokenSource.Cancel();
                m_errorSink.ReportUserError(exc.UnwrapIfSingle());
            }
            finally
            {
                HandleCompleted();
            }
        }



        /// <summary>
        /// Go through a series of series and see if the region description exists in our attribute values.
        /// If it does and it's a different description we'll ask the user how we should handle this issue.
        /// </summary>
        public async Task FixRegionMismatch(InHouseSeriesDataCollection seriesList)
        {
            TaskUtilities.VerifyAccess();

            // Curated regions are loaded before any key lookup or search against AllRegions.
            await m_curatedRegionsHelper.Initialize()
                .ConfigureAwait(true);

            // For each series check if the region description exists in our region list
            var mismatchedRegions = new List<(InHouseSeriesData template, string matchedDesc, string description, string key)>();
            // Each entry holds the series, the matched description, the original cell text and the
            // corrected "Description [Key]" text that is written back if the user chooses to
            // update.
            foreach (var series in seriesList)
            {
                // Get the region
                if (!series.TryGetValueFromHeader("Country", out string cellValue))
                {
                    throw new UserErrorException("Could not find a row containing the region.");
                }
                if (string.IsNullOrEmpty(cellValue))
                {
                    throw new UserErrorException("No valid region found. The cell is empty or contains some other data type than text.");
                }

                // Match the region with our list of valid regions
                string[] desc = cellValue.Split('[');
                // Expected cell text is "Description [Key]": "Norway [NO]" splits into "Norway "
                // and "NO]", giving description "Norway" and key "NO". Text with two '[' splits
                // into three parts and is handled as having no key, so the whole text is searched.
                if (desc.Length == 2) // has a key...
                {
                    string regionDescription = desc[0].Trim(' ');
                    string regionKey = desc[1].Trim(']');
                    var regionFromKey = await m_curatedRegionsHelper.AllRegions.GetItemFromKey(regionKey)
                        .ConfigureAwait(true);
                    // A known key is flagged only when its description differs from the cell's
                    // description, ignoring case; matching cells are left alone.
                    if (regionFromKey is object)
                    {
                        // if the description doesn't match
                        if (!string.Equals(regionFromKey.Description, regionDescription, StringComparison.OrdinalIgnoreCase))
                        {
                            mismatchedRegions.Add(new(series, regionFromKey.Description, cellValue, regionFromKey.Description + $" [{regionKey}]"));
                        }
                    }
                    else
                    {
                        // Fall back to only description
                        var match = await FindRegionFromDesc(regionDescription)
                            .ConfigureAwait(true);

                        // With an unknown key, a region whose description matches exactly is
                        // flagged, and its own key replaces the one in the cell.
                        if (match is object)
                        {
                            mismatchedRegions.Add(new(series, match.Description, cellValue, match.Description + $" [{match.Value}]"));
                        }
                    }
                }
                else // no key...
                {
                    // A cell with no key is flagged whenever its description matches a region, so
                    // that choosing "new" appends the key, e.g. "Norway" becomes "Norway [NO]".
                    var match = await FindRegionFromDesc(cellValue)
                        .ConfigureAwait(true);

                    if (match is object)
                    {
                        mismatchedRegions.Add(new(series, match.Description, cellValue, match.Description + $" [{match.Value}]"));
                    }
                }
            }

            // If we didn't find any wrong match return
            if (mismatchedRegions.Any() == false)
            {
                return;
            }

            // The dialog returns "new", "old", or an empty result on Cancel; "old" and any other
            // result leave the cells unchanged and the method simply returns.
            string result = m_resolver.Resolve<IMessageBoxFacade>()
                .ShowTaskDialog(CreateMessageContent(), "Region mismatch",
                    new[]
                    {
                        ("Update template and upload", "Update the template with the matched region and upload.", "new"),
                        ("Upload", "Keep the template as is and upload using the matched region", "old")
                    },
                    TaskDialogButton.Cancel, TaskDialogIcon.Warning);

            if (result == "new")
            {
                // The corrected text is written into the series data, so the series built later
                // carry it.
                foreach (var (template, _, _, matchDescKey) in mismatchedRegions)
                {
                    template.WriteValueForHeader("Country", matchDescKey);
                }
            }
            else if (string.IsNullOrEmpty(result))
            {
                // User wants to cancel the upload...
                m_cancellationTokenSource.Cancel();
                return;
            }

            // Lists at most three mismatches; with five, the message shows three lines followed by
            // "and 2 more...".
            string CreateMessageContent()
            {
                var message = new StringBuilder().AppendLine("Region description and key doesn't match.");
                foreach (var (_, _, description, matchDescKey) in mismatchedRegions.Take(3))
                {
                    message.AppendFormat("'{0}' matched as: {1}\n", description, matchDescKey);
                }

                if (mismatchedRegions.Count > 3)
                {
                    message.AppendLine(FormattableString.Invariant($"and {mismatchedRegions.Count - 3} more..."));
                }

                return message.ToString();
            }
        }
        /// <summary>
        /// Searches with only the text before the first comma, in the default database language,
        /// and returns the first result whose description equals the trimmed text exactly and
        /// case-sensitively, or null. For "Foo, Bar" the search term is "Foo", but only an item
        /// described exactly "Foo, Bar" is returned.
        /// </summary>
        private async Task<AttributeValueViewModel> FindRegionFromDesc(string desc)
        {
            var seachDesc = desc.Trim(' ');
            // ConfigureAwait(false) is acceptable here because the loop that follows touches no
            // UI.
            var res = await m_curatedRegionsHelper.AllRegions.Search(seachDesc.Split(',')[0],
                    DbLanguageAccessor.Default.Language,
                    m_cancellationTokenSource.Token)
                .ConfigureAwait(false);

            foreach (var item in res)
            {
                if (item.Description == seachDesc.Trim(' '))
                {
                    return item;
                }
            }

            return null;
        }

        #region Storage mismatch

        /// <summary>
        /// Uses the same scheme as the region check but runs synchronously against the database
        /// definitions: a key is matched to a definition Name, descriptions are compared invariant
        /// and case-insensitive, and lookups by description need an exact ordinal match.
        /// </summary>
        public void FixStorageMismatch(InHouseSeriesDataCollection seriesList)
        {
            var databaseDefinitions = m_centralDatabaseSource.Collection;
            var mismatchedStorages = new List<(InHouseSeriesData template, string matchedDesc, string description, string key)>();

            foreach (var series in seriesList)
            {
                if (series.TryGetValueFromHeader("Storage", out string cellValue) == false)
                {
                    throw new UserErrorException("Could not find a row containing the storage.");
                }
                if (string.IsNullOrEmpty(cellValue))
                {
                    throw new UserErrorException("No valid storage found. The cell is empty or contains some other data type than text.");
                }

                // Trimming before the split matters: in "Desc [Key] " the trailing space would
                // otherwise stop Trim(']') from removing the bracket.
                cellValue = cellValue.Trim(' ');
                string[] desc = cellValue.Split('[');
                if (desc.Length == 2) // has a key...
                {
                    string storageDescription = desc[0].Trim(' ');
                    string storageKey = desc[1].Trim(']');

                    // try getting from key
                    if (databaseDefinitions.TryGetFromEnumeration(x => x.Name == storageKey, out var storage))
                    {
                        // if the description doesn't match
                        if (string.Compare(storage.Description, storageDescription, ignoreCase: true, CultureInfo.InvariantCulture) != 0)
                        {
                            mismatchedStorages.Add(new(series, storage.Description, cellValue, storage.Description + $" [{storageKey}]"));
                        }
                    }
                    // try getting from description
                    else if (databaseDefinitions.TryGetFromEnumeration(x => x.Description == storageDescription, out storage))
                    {
                        // With an unknown key but a known description, the definition's Name
                        // becomes the key.
                        mismatchedStorages.Add(new(series, storage.Description, cellValue, storage.Description + $" [{storage.Name}]"));
                    }
                }
                else // no key...
                {
                    // With no key, an exact description match is flagged so that choosing "new"
                    // appends the definition's Name.
                    if (databaseDefinitions.TryGetFromEnumeration(x => x.Description == cellValue, out var match))
                    {
                        mismatchedStorages.Add(new(series, match.Description, cellValue, match.Description + $" [{match.Name}]"));
                    }
                }
            }

            // The dialog results are handled as for regions: "new" rewrites cells, an empty result
            // cancels the token, and anything else changes nothing.
            if (mismatchedStorages.Any())
            {
                string result = m_resolver.Resolve<IMessageBoxFacade>()
                    .ShowTaskDialog(ChangeStorageText(), "Storage mismatch",
                        new[]
                        {
                            ("Update template and upload", "Update the template with the matched storage and upload.", "new"),
                            ("Upload", "Keep the template as is and upload using the matched storage", "old")
                        },
                        TaskDialogButton.Cancel, TaskDialogIcon.Warning);

                if (result == "new")
                {
                    foreach (var (template, _, _, matchDescKey) in mismatchedStorages)
                    {
                        template.WriteValueForHeader("Storage", matchDescKey);
                    }
                }
                else if (string.IsNullOrEmpty(result))
                {
                    // User wants to cancel the upload...
                    m_cancellationTokenSource.Cancel();
                    return;
                }
            }

            // The message lists at most three mismatches, followed by a count of the rest.
            string ChangeStorageText()
            {
                var message = new StringBuilder().AppendLine("Storage description and key doesn't match.");
                foreach (var (_, _, description, matchDescKey) in mismatchedStorages.Take(3))
                {
                    message.AppendFormat("'{0}' matched as: {1}\n", description, matchDescKey);
                }

                if (mismatchedStorages.Count > 3)
                {
                    message.AppendLine(FormattableString.Invariant($"and {mismatchedStorages.Count - 3} more..."));
                }

                return message.ToString();
            }
        }

        #endregion

        /// <summary>
        /// Called from pipeline threads, so the event is marshalled through BeginInvoke; with no
        /// subscriber nothing is queued.
        /// </summary>
        private void ReportProgress(int progress)
        {
            var handler = ProgressChanged;
            if (handler != null)
            {
                m_foreground.BeginInvoke(handler, ForegroundPriority.Normal, new object[] { this, new ProgressChangedEventArgs(progress, null) });
            }
        }

        /// <summary>
        /// Raised directly, since it is called only from Start's finally, which resumes on the
        /// captured context.
        /// </summary>
        private void HandleCompleted()
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Maximum, null));
        }

        /// <summary>
        /// A lazy iterator: it runs inside the TransformManyBlock as series are pulled, and the
        /// status message stays pushed until enumeration finishes or throws.
        /// </summary>
        private IEnumerable<Series> ProduceSeries(InHouseSeriesDataCollection inHouseDataCollection, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                yield break;
            }

            using (m_statusMessageManager.PushStatusMessage("Reading data from Excel..."))
            {
                ReportProgress(5);

                var seriesList = m_inhouseTemplate.CreateSeriesFromData(inHouseDataCollection,
                    percent =>
                    {
                        // The template's percent maps onto 0–60, offset by 5: 50 percent gives 30
                        // and reports 35; values above 100 are capped at 60, so the most reported
                        // is 65.
                        int progress = Math.Min(Convert.ToInt32(60d * percent / 100d), 60);
                        ReportProgress(progress + 5);
                    },
                    cancellationToken);

                // verify that no series name is used twice. See ANALYTICS-505
                var seriesNames = new HashSet<string>();
                // Names are compared in upper case, so "Abc" and "ABC" count as duplicates; the
                // throw faults the pipeline, but full batches of 20 yielded before it may already
                // have been sent.
                foreach (var series in seriesList)
                {
                    // The returned result from the backend isn't neseccearily in the same letter case that we put in here
                    // so we need to compare in a case insensitive way to not report false duplicates.
                    string name = series.PrimaryName.ToUpperInvariant();
                    if (!seriesNames.Add(name))
                    {
                        throw new InvalidOperationException("The same series name is used more than once: '" + series.PrimaryName + "'\nYou must use unique series names.");
                    }

                    yield return series;
                }
            }
        }

        /// <summary>
        /// Errors are reported to the error sink rather than thrown, so a batch with failures does
        /// not stop the other batches; response types other than user and server errors pass
        /// silently.
        /// </summary>
        private async Task SendSeriesBatch(IReadOnlyCollection<Series> seriesBatch, CancellationToken cancellationToken)
        {
            // A batch that arrives after cancellation is skipped without calling the communicator.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Every task returned by UpdateEntities is awaited, and each result is checked in
            // turn.
            var results = await Task.WhenAll(m_communicator.UpdateEntities(seriesBatch, cancellationToken)).ConfigureAwait(false);
            foreach (var result in results)
            {
                var response = result.Data;
                if (response is null)
                {
                    // A null Data means no response arrived, so the download error is routed
                    // instead of a server message.
                    CentralDatabaseErrorSinkHelper.SinkErrorAppropriately(m_errorSink, result.DownloadError);
                }
                else
                {
                    if (response.ResponseType == CentralDatabaseResponseType.UserError)
                    {
                        m_errorSink.ReportUserError(response.ServerMessage);
                    }
                    else if (response.ResponseType == CentralDatabaseResponseType.ServerError)
                    {
                        m_errorSink.ReportError(response.ServerMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker task with the culture changed for the whole parse; the culture change
        /// and the status message are both disposed on exit, even when it throws.
        /// </summary>
        private InHouseSeriesDataCollection CollectInHouseSeriesData(CancellationToken cancellationToken)
        {
            using (m_cultureChanger.ChangeCulture())
            {
                using (m_statusMessageManager.PushStatusMessage("Collecting data from Excel..."))
                {
                    var workbook = m_excelApplicationSource.ExcelApplication.ActiveWorkbook;
                    if (workbook is null)
                    {
                        throw new UserErrorException("There is no active workbook");
                    }

                    // After obtaining the workbook, the references might become stale if the workbook gets closed.
                    // So we need to periodically check if we should cancel this activity.
                    cancellationToken.ThrowIfCancellationRequested();

                    InHouseSeriesDataCollection dataCollection;

                    // A range set through InitializeRange takes precedence over the workbook.
                    if (m_selectedRange != null)
                    {
                        dataCollection = m_inhouseTemplate.ParseInHouseData(m_selectedRange, cancellationToken);
                    }
                    else
                    {
                        dataCollection = m_inhouseTemplate.ParseInHouseData(workbook, cancellationToken);
                    }

                    // An empty result is treated as a user error, so the pipeline never runs with
                    // nothing to upload.
                    if (dataCollection.Count == 0)
                    {
                        throw new UserErrorException("No Quanovel in-house series templates found to upload");
                    }

                    return dataCollection;
                }
            }
        }
    }
}

/*
 * Runs a raw series download on a BackgroundWorker and turns the results into Excel output
 * channels. Start launches the worker and returns a task that RunWorkerCompleted settles as
 * success, cancellation or fault. DoWork downloads every non-blank entity and picks the requested
 * release, vintage or head of each. It can then convert currency and add revision-analysis texts
 * before it builds channels and titles. The outcome is kept in a field that CreateOutput hands to
 * the formatter, so CreateOutput depends on an earlier successful run. Cancel is one-way: after
 * it, Start returns a completed task and does no work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.CalendarConversion;
using ZallaRen.DataSeries.CurrencyConversion;
using ZallaRen.DataSeries.RevisionAnalysis;
using ZallaRen.Parsing.Expressions;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    public sealed class RawCalculationTask : CalculationTask
    {
        private readonly IDataStoreDefinition m_definition;
        private readonly IOutputFormatter m_formatter;
        private readonly BackgroundWorker m_worker;
        private readonly IExcelSeriesWithRevisionsCatalog m_seriesWithRevisionsCatalog;
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly IExchangeRateProvider m_exchangeRateProvider;
        private readonly IClock m_clock;
        /// <summary>
        /// Created once in the constructor, so only one run can settle it; the task that Start
        /// returns is this source's task.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_taskCompletionSource;
        /// <summary>
        /// Set only by RunWorkerCompleted on success; it is null after a cancellation, an error or
        /// Dispose.
        /// </summary>
        private RawTaskResult m_taskResult;
        /// <summary>
        /// One-way flag: once it is set, Start returns at once and further Cancel calls do nothing.
        /// </summary>
        private bool m_isCancelled;

        public RawCalculationTask(ILogger logger, IOutputFormatter formatter, IDataStoreDefinition definition,
                                  ISeriesCatalog seriesCatalog, IExcelSeriesWithRevisionsCatalog seriesWithRevisionsCatalog,
                                  ICustomTitleGenerator titleGenerator, IExchangeRateProvider exchangeRateProvider, IClock clock) : base(logger, titleGenerator)
        {
            m_definition = definition;
            m_formatter = formatter;
            m_seriesCatalog = seriesCatalog;
            m_seriesWithRevisionsCatalog = seriesWithRevisionsCatalog;
            m_exchangeRateProvider = exchangeRateProvider;
            m_clock = clock;
            // Progress reporting and cancellation are enabled because DoWork reports 50, 90 and
            // 100 percent and polls CancellationPending.
            m_worker = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
            m_worker.DoWork += DoWork;
            m_worker.ProgressChanged += ProgressChanged;
            m_worker.RunWorkerCompleted += RunWorkerCompleted;
            m_taskCompletionSource = new TaskCompletionSource<bool>();
        }

        public override Task CreateOutput(IExcelWindowFacade window)
        {
            // Reads m_taskResult directly, so this call must follow a Start whose task completed
            // successfully; after a cancellation, an error or Dispose the field is null.
            return m_formatter.Format(m_taskResult.Titles, m_taskResult.Results, m_definition.TitleMode, window);
        }

        public override Task Start()
        {
            if (m_isCancelled)
            {
                return TaskUtilities.CompletedFalse;
            }

            IsCompleted = false;
            // CustomTitle reaches DoWork as args.Argument, where it is used as the custom title
            // generator if it implements that interface.
            m_worker.RunWorkerAsync(CustomTitle);
            return m_taskCompletionSource.Task;
        }

        public override void Cancel()
        {
            if (m_isCancelled)
            {
                return;
            }

            m_isCancelled = true;
            // CancelAsync only requests cancellation; DoWork sees the request through
            // CancellationPending at its checkpoints and marks the run cancelled.
            m_worker.CancelAsync();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            m_worker.ProgressChanged -= ProgressChanged;
            m_worker.RunWorkerCompleted -= RunWorkerCompleted;
            m_worker.Dispose();
            // Releases the result, so CreateOutput cannot be used after disposal.
            m_taskResult = null;
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Result is read only when the run was neither cancelled nor faulted, because
            // RunWorkerCompletedEventArgs.Result throws in those cases.
            m_taskResult = e.Cancelled || e.Error != null ? null : e.Result as RawTaskResult;

            if (e.Cancelled)
            {
                // DoWork's args.Cancel = true arrives here as e.Cancelled, so the awaited task
                // ends cancelled rather than with a result.
                m_taskCompletionSource.SetCanceled();
            }
            else if (e.Error != null)
            {
                // Exceptions rethrown by DoWork arrive as e.Error and fault the returned task.
                m_taskCompletionSource.SetException(e.Error);
            }
            else
            {
                IsCompleted = true;
                m_taskCompletionSource.SetResult(true);
            }

            // Raised for every outcome, after the completion source has been settled.
            OnTaskCompleted();
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the synchronization context captured by
            // RunWorkerAsync, if there is one.
            OnTaskProgressChanged(e.ProgressPercentage, e.UserState);
        }

        private void DoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (Logger.IsDebugEnabled) Logger.LogDebug($"Entered {nameof(RawCalculationTask)}.{nameof(DoWork)}.");

                if (!m_worker.CancellationPending)
                {
                    // Names come from the non-blank entities in their defined order. The channels
                    // below index this array by position, so every later step must keep exactly
                    // one result per entity in the same order.
                    var names = m_definition.Entities.Where(seriesCalculationSetting =>
                                                                !seriesCalculationSetting.IsBlank).Select(seriesCalculationSetting =>
                                                                                                              seriesCalculationSetting.
                                                                                                                  PrimaryName).ToArray();
                    // A document-wide revision built from the vintage feeds the download context;
                    // each entity's own revision is kept in its ItemIdentifier.
                    var revision = ZallaRen.Common.Entities.Revision.FromVintage(m_definition.Vintage);
                    var context = new CalculationContext(null, revision);

                    var itemRequests = new List<ItemRequest>();
                    var itemIdentifiers = new List<ItemIdentifier>();
                    foreach (var seriesCalculationSetting in m_definition.Entities)
                    {
                        if (seriesCalculationSetting.IsBlank)
                        {
                            continue;
                        }
                        var itemIdentifier = new ItemIdentifier(seriesCalculationSetting.PrimaryName, seriesCalculationSetting.Revision);
                        itemIdentifiers.Add(itemIdentifier);
                        itemRequests.Add(new ItemRequest(itemIdentifier, null));
                    }

                    // Blocks the worker thread until all downloads finish. It then pairs each
                    // result with the identifier at the same position and resolves each pair to a
                    // single Series.
                    var results = GetRevisions(Task.WhenAll(m_seriesWithRevisionsCatalog.DownloadSeries(itemRequests, context, CancellationToken.None)).Result.ZipSafe(itemIdentifiers, ValueTuple.Create));

                    // First cancellation checkpoint after the blocking download; returning here
                    // leaves args.Result unset.
                    if (m_worker.CancellationPending)
                    {
                        args.Cancel = true;
                        return;
                    }

                    m_worker.ReportProgress(50);

                    // Conversion is skipped when no currency is set or when it is exactly "None";
                    // the comparison is ordinal and case-sensitive.
                    if (m_definition.Currency != null && !m_definition.Currency.Equals("None", StringComparison.Ordinal))
                    {
                        results = DoCurrencyConversion(results);
                    }

                    // Texts are added when either the definition's vintage or any single entity
                    // asks for a revision; e.g. one entity with a release number triggers the
                    // texts for all results.
                    if (revision != null || itemIdentifiers.Any(a => a.HasRevision))
                    {
                        results = SetupRevisionAnalysisTexts(results, m_clock);
                    }


                    var channels = new List<IExcelOutputChannel>();
                    foreach (var result in results)
                    {
                        // channels.Count equals the current result's index, so result i gets
                        // names[i], the name of the i-th non-blank entity.
                        channels.Add(new RawResultExcelOutputChannel(result, names[channels.Count]));
                    }

                    m_worker.ReportProgress(90);

                    TitleGeneratorResult titles = null;
                    var customTitleGenerator = args.Argument as ICustomTitleGenerator;

                    // UseMetaTitle gets an empty title and an empty list. Otherwise the titles
                    // come from the custom generator if one was passed, or they remain null.
                    if (m_definition.TitleMode == TitleMode.UseMetaTitle)
                    {
                        titles = new TitleGeneratorResult(string.Empty, new List<string>());
                    }
                    else if (customTitleGenerator != null)
                    {
                        // Only series that downloaded contribute metadata, so this sequence can be
                        // shorter than the channel list.
                        var metaAttributeCollections = results.Where(result => result.Data != null).Select(result => result.Data.MetaAttributes);
                        titles = customTitleGenerator.GetTitles(m_definition, metaAttributeCollections);
                    }

                    args.Result = new RawTaskResult
                    {
                        Results = channels,
                        Titles = titles
                    };
                }
                else
                {
                    args.Cancel = true;
                }

                // Final checkpoint: a cancel requested during the later steps discards the built
                // result, because RunWorkerCompleted does not read e.Result when the run was
                // cancelled.
                if (m_worker.CancellationPending)
                {
                    args.Cancel = true;
                }
                else
                {
                    m_worker.ReportProgress(100);
                }
            }
            catch (Exception ex)
            {
                if (Logger.IsDebugEnabled) Logger.LogDebug(ex, $"Exception in {nameof(RawCalculationTask)}.{nameof(DoWork)}. Cancel={args.Cancel}, Result={args.Result}, Argument={args.Argument}, CancellationPending={m_worker.CancellationPending}.");
                // Rethrown so the BackgroundWorker reports it as e.Error and RunWorkerCompleted
                // faults the task.
                throw;
            }

            if (Logger.IsDebugEnabled) Logger.LogDebug(null, $"Completed {nameof(RawCalculationTask)}.{nameof(DoWork)}. Cancel={args.Cancel}, Result={args.Result}, Argument={args.Argument}.");
        }

        /// <summary>
        /// Returns a new list with the same order and length as the input. Entries without data,
        /// without a Currency attribute or without exchange-rate information pass through
        /// unchanged.
        /// </summary>
        private IEnumerable<DownloadResult<Series>> DoCurrencyConversion(IEnumerable<DownloadResult<Series>> results)
        {
            var converted = new List<DownloadResult<Series>>();
            foreach (var downloadResult in results)
            {
                var series = downloadResult.Data;
                if (series == null)
                {
                    converted.Add(downloadResult);
                    continue;
                }

                if (series.MetaAttributes.TryGetFirstValue<string>("Currency", out var sourceCurrency))
                {
                    // The series calendar must be a GenesisCalendar, because its frequency selects
                    // the rates; the cast throws otherwise. The call blocks the worker thread.
                    var information = m_exchangeRateProvider.FindExchangeRateInformation(sourceCurrency, m_definition.Currency, ((GenesisCalendar)series.Calendar).Frequency, CachePreference.DownloadIfExpired, CancellationToken.None).Result;
                    if (information != null)
                    {
                        // Rate information is prepared through the series catalog before the
                        // converter uses it, and the worker blocks until that finishes.
                        information.Prepare(m_seriesCatalog, s => s, CachePreference.DownloadIfExpired, CancellationToken.None).Wait();
                        var converter = CreateCurrencyConverter(information, m_definition.CurrencyConversionMethod);
                        var observations = converter.Convert(series, series.Calendar).Observations;
                        // Metadata is copied so the source series stays untouched; Currency is
                        // replaced with the target code and the copy is made read-only.
                        var metaAttributeCollection = new MetaAttributeCollection(series.MetaAttributes);
                        metaAttributeCollection.Remove("Currency");
                        metaAttributeCollection.Add("Currency", m_definition.Currency);
                        metaAttributeCollection.MakeReadOnly();
                        var output = new Series(series.Name, series.PrimaryName, observations, series.Calendar, metaAttributeCollection, null);
                        // Download error, cache status and last-modified time are carried over to
                        // the converted result.
                        converted.Add(new DownloadResult<Series>(output, downloadResult.DownloadError, downloadResult.CacheStatus, downloadResult.LastModified));
                        continue;
                    }
                }
                converted.Add(downloadResult);
            }
            return converted;
        }

        /// <summary>
        /// Keeps the input order and produces one output per pair, which the name indexing in
        /// DoWork relies on.
        /// </summary>
        private static IEnumerable<DownloadResult<Series>> GetRevisions(IEnumerable<(DownloadResult<ISeriesWithRevisions> downloadResult, ItemIdentifier identifier)> results)
        {
            var revisions = new List<DownloadResult<Series>>();
            foreach (var rs in results)
            {
                revisions.Add(GetRevision(rs));
            }

            return revisions;
        }

        private static DownloadResult<Series> GetRevision((DownloadResult<ISeriesWithRevisions> downloadResult, ItemIdentifier identifier) result)
        {
            var downloadResult = result.downloadResult;
            // A failed download keeps its error and cache details and has no series.
            if (downloadResult.Data == null)
            {
                return new DownloadResult<Series>(null, downloadResult.DownloadError, downloadResult.CacheStatus, downloadResult.LastModified);
            }

            var itemIdentifier = result.identifier;
            var data = downloadResult.Data;

            Series series;
            // A release number takes precedence over a vintage: a release of 2 calls
            // GetNthRelease(2), otherwise the vintage's UTC time selects the series. With no
            // revision, the head series is used.
            if (itemIdentifier.HasRevision)
            {
                var v = itemIdentifier.Revision.Value;
                if (v.Release.HasValue)
                {
                    series = data.GetNthRelease(v.Release.Value).GetAwaiter().GetResult();
                }
                else
                {
                    series = data.GetVintage(v.Vintage.Value.UtcDateTime).GetAwaiter().GetResult();
                }
            }
            else
            {
                series = data.GetHead().GetAwaiter().GetResult();
            }

            // The download error is set to null here because data was present.
            return new DownloadResult<Series>(series, null, downloadResult.CacheStatus, downloadResult.LastModified);
        }

        /// <summary>
        /// Rebuilds each downloaded series with a read-only copy of its metadata that carries
        /// revision-analysis text computed against the clock. Observations, name and calendar are
        /// reused, and entries without data pass through unchanged.
        /// </summary>
        private static IEnumerable<DownloadResult<Series>> SetupRevisionAnalysisTexts(IEnumerable<DownloadResult<Series>> results, IClock clock)
        {
            var revisions = new List<DownloadResult<Series>>();
            foreach (var downloadResult in results)
            {
                var series = downloadResult.Data;
                if (series == null)
                {
                    revisions.Add(downloadResult);
                    continue;
                }

                var metaAttributeCollection = new MetaAttributeCollection(series.MetaAttributes);
                metaAttributeCollection.SetupRevisionAnalysisText(clock);
                metaAttributeCollection.MakeReadOnly();

                var revisionSeries = new Series(series.Name, series.PrimaryName, series.Observations, series.Calendar, metaAttributeCollection, null);
                revisions.Add(new DownloadResult<Series>(revisionSeries, downloadResult.DownloadError, downloadResult.CacheStatus, downloadResult.LastModified));
            }

            return revisions;
        }

        private static ISeriesConverter CreateCurrencyConverter(IExchangeRateInformation info, CurrencyConversionMethod method)
        {
            // Auto and None must be resolved or filtered out by the caller before this point; any
            // value outside the listed cases throws ArgumentOutOfRangeException.
            switch (method)
            {
                case CurrencyConversionMethod.Auto:
                    throw new InvalidOperationException($"{CurrencyConversionMethod.Auto} currency conversion method should have been replaced");
                case CurrencyConversionMethod.None:
                    throw new InvalidOperationException($"{CurrencyConversionMethod.None} currency converter should not even be created.");
                case CurrencyConversionMethod.FirstValue:
                    return new FirstValueCurrencyConverter(info);
                case CurrencyConversionMethod.FirstNonNanValue:
                    return new FirstValueCurrencyConverter(info);
                case CurrencyConversionMethod.First5DayMedianValue:
                    return new First5DayMedianValueCurrencyConverter(info);
                case CurrencyConversionMethod.LastValue:
                    return new LastValueCurrencyConverter(info);
                case CurrencyConversionMethod.Last5DayMedianValue:
                    return new Last5DayMedianValueCurrencyConverter(info);
                case CurrencyConversionMethod.Average:
                    return new AverageValueCurrencyConverter(info);
                default:
                    throw new ArgumentOutOfRangeException(nameof(method), method, null);
            }
        }

        /// <summary>
        /// Carries the channels and titles from the worker thread to CreateOutput through
        /// m_taskResult.
        /// </summary>
        private sealed class RawTaskResult
        {
            public TitleGeneratorResult Titles { get; set; }
            public List<IExcelOutputChannel> Results { get; set; }
        }
    }
}

/*
 * Runs one raw series-data calculation on a BackgroundWorker and exposes its outcome as a Task.
 * Start hands the base class's CustomTitle to the worker. DoWork downloads every non-blank entity
 * with its revisions, picks the requested release, vintage or head, and can convert currency and
 * add revision texts. It then wraps each series in an output channel and builds titles.
 * RunWorkerCompleted settles a TaskCompletionSource and stores the result, which CreateOutput
 * later passes to the formatter. Cancel stops a running worker at its next check and makes any
 * later Start return at once.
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
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.CurrencyConversion;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ILogger = ZallaRen.Common.Logging.ILogger;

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
        /// Settled once by RunWorkerCompleted; Start returns its task, so callers see the worker's
        /// success, cancellation or exception through it.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_taskCompletionSource;
        
        private sealed class RawTaskResult
        {
            public TitleGeneratorResult Titles { get; set; }
            public List<IExcelOutputChannel> Results { get; set; }
        }
        
        /// <summary>
        /// Set only when the worker ends without cancellation or error, and cleared by Dispose;
        /// CreateOutput dereferences it, so it is valid only after a successful run.
        /// </summary>
        private RawTaskResult m_taskResult;
        
        /// <summary>
        /// Never reset once Cancel sets it, so a cancelled task cannot be started again.
        /// </summary>
        private bool m_isCancelled;

        public RawCalculationTask(ILogger logger, IOutputFormatter formatter, IDataStoreDefinition definition,
            ISeriesCatalog seriesCatalog, IExcelSeriesWithRevisionsCatalog seriesWithRevisionsCatalog, ICustomTitleGenerator titleGenerator, IExchangeRateProvider exchangeRateProvider, IClock clock)
            : base(logger, titleGenerator)
        {
            m_definition = definition;
            m_formatter = formatter;
            m_seriesCatalog = seriesCatalog;
            m_seriesWithRevisionsCatalog = seriesWithRevisionsCatalog;
            m_exchangeRateProvider = exchangeRateProvider;
            m_clock = clock;

            // DoWork calls ReportProgress and reads CancellationPending, and Cancel calls
            // CancelAsync; BackgroundWorker throws on ReportProgress or CancelAsync unless these
            // flags are set.
            m_worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            m_worker.DoWork += DoWork;
            m_worker.ProgressChanged += ProgressChanged;
            m_worker.RunWorkerCompleted += RunWorkerCompleted;

            m_taskCompletionSource = new TaskCompletionSource<bool>();
        }

        public override Task CreateOutput(IExcelWindowFacade window)
        {

            // Needs Start's task to have completed successfully; titles may be null when no custom
            // title generator was available and the title mode is not Hidden.
            return m_formatter.Format(m_taskResult.Titles, m_taskResult.Results, m_definition.TitleMode, window);
        }

        public override Task Start()
        {
            if (m_isCancelled)
            {
                // This completed task is not the completion source's task, which stays unsettled
                // because the worker never runs.
                return Task.CompletedTask;
            }

            // Cleared so observers see the task as pending until RunWorkerCompleted takes the
            // success path.
            IsCompleted = false;

            // DoWork uses this argument only when it is an ICustomTitleGenerator; any other value
            // leaves the titles null.
            m_worker.RunWorkerAsync(CustomTitle);

            return m_taskCompletionSource.Task;
        }

        public override void Cancel()
        {
            // Repeated calls are ignored, so CancelAsync is requested at most once.
            if (m_isCancelled)
            {
                return;
            }

            m_isCancelled = true;

            // CancelAsync only raises CancellationPending; DoWork checks it before downloading,
            // after downloading and at the end, so a download already under way runs to
            // completion.
            m_worker.CancelAsync();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Detaching the handlers stops the worker from raising progress or completion events
            // into this disposed task.
            m_worker.ProgressChanged -= ProgressChanged;
            m_worker.RunWorkerCompleted -= RunWorkerCompleted;
            m_worker.Dispose();

            m_taskResult = null;
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled and Error are tested first because RunWorkerCompletedEventArgs.Result
            // throws when either is set.
            if (e.Cancelled)
            {
                m_taskCompletionSource.SetCanceled();
            }
            else if (e.Error != null)
            {
                m_taskCompletionSource.SetException(e.Error);
            }
            else
            {
                // IsCompleted turns true only on this path, after the result is stored.
                m_taskResult = e.Result as RawTaskResult;
                IsCompleted = true;
                m_taskCompletionSource.SetResult(true);
            }

            // Raised for every outcome, after the completion source has been settled.
            OnTaskCompleted();
        }

        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            OnTaskProgressChanged(e.ProgressPercentage, e.UserState);
        }

        private void DoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug("Entered RawCalculationTask.DoWork.");
                }

                if (!m_worker.CancellationPending)
                {
                    // Primary names of the non-blank entities in definition order, the same order
                    // as the requests built below; the loop creating output channels indexes into
                    // this array by position.
                    var primaryNames = m_definition.Entities.Where(seriesCalculationSetting => !seriesCalculationSetting.IsBlank).Select(seriesCalculationSetting => seriesCalculationSetting.PrimaryName).ToArray();

                    // The definition's vintage becomes a revision for the whole calculation
                    // context; it may be null, as the check before adding revision texts allows.
                    var revision = Revision.FromVintage(m_definition.Vintage);
                    var calculationContext = new CalculationContext(new CalculationContext(null, EntityDownloadReason.ExcelEmbeddedDataCalculation), revision);

                    var downloadRequest = new List<ItemRequest>();
                    var itemIdentifiers = new List<ItemIdentifier>();
                    foreach (var seriesCalculationSetting in m_definition.Entities)
                    {
                        // Blank entities get neither a request nor an identifier, keeping both
                        // lists the same length and order so each result can be zipped with the
                        // identifier it asked for.
                        if (seriesCalculationSetting.IsBlank) continue;

                        var itemIdentifier = new ItemIdentifier(seriesCalculationSetting.PrimaryName, seriesCalculationSetting.Revision);

                        itemIdentifiers.Add(itemIdentifier);
                        downloadRequest.Add(new ItemRequest(itemIdentifier, null));
                    }

                    // Download 
                    var downloadResults = GetRevisions(Task.WhenAll(m_seriesWithRevisionsCatalog.DownloadSeries(downloadRequest, calculationContext, CancellationToken.None)).Result
                        .ZipSafe(itemIdentifiers, (result, identifier) => (Result: result, Identifier: identifier)));

                    // The download blocks this worker thread on Result and is given
                    // CancellationToken.None, so cancellation is only noticed here, after it
                    // returns.
                    if (m_worker.CancellationPending)
                    {
                        args.Cancel = true;
                        return;
                    }
                    // Progress goes 50 after the download, 90 once channels are built, and 100 at
                    // the end if not cancelled.
                    m_worker.ReportProgress(50);

                    // Convert currency

                    if (m_definition.Currency != null && !m_definition.Currency.Equals("None", StringComparison.Ordinal))
                    {
                        // Runs only when a target currency is set and is not the literal,
                        // case-sensitive "None".
                        downloadResults = DoCurrencyConversion(downloadResults, calculationContext);
                    }

                    // Add revision information 

                    if (revision != null || itemIdentifiers.Any(a => a.HasRevision))
                    {
                        // Added when the whole definition has a vintage or any single entity names
                        // its own revision; otherwise metadata stays as downloaded.
                        downloadResults = SetupRevisionAnalysisTexts(downloadResults, m_clock);
                    }

                    var outputChannels = new List<IExcelOutputChannel>();
                    foreach (var result in downloadResults)
                    {
                        // The running count is the index, so the nth result gets the nth non-blank
                        // primary name; every step above builds one output per input in order,
                        // which keeps this pairing intact.
                        outputChannels.Add(new RawResultExcelOutputChannel(result, primaryNames[outputChannels.Count]));
                    }
                    
                    m_worker.ReportProgress(90);

                    TitleGeneratorResult titleGeneratorResult = null;
                    var customTitleGenerator = args.Argument as ICustomTitleGenerator;
                    // Hidden mode gets an empty title and an empty list; without a Hidden mode or
                    // a generator the titles stay null.
                    if (m_definition.TitleMode == TitleMode.Hidden)
                    {
                        titleGeneratorResult = new TitleGeneratorResult(string.Empty, new List<string>());
                    }
                    else if (customTitleGenerator != null)
                    {
                        // Failed downloads have no series, so titles are built only from the
                        // metadata of series that arrived.
                        var metaAttributeCollection = downloadResults.Where(result => result.Data != null).Select(result => result.Data.MetaAttributes);
                        titleGeneratorResult = customTitleGenerator.GetTitles(m_definition, metaAttributeCollection);
                    }

                    args.Result = new RawTaskResult()
                    {
                        Results = outputChannels,
                        Titles = titleGeneratorResult
                    };
                }
                else
                {
                    // Cancelled before any work started.
                    args.Cancel = true;
                }

                // Checked again so a cancel arriving during post-processing still ends as
                // cancelled; RunWorkerCompleted then sets the task cancelled and the computed
                // Result is not stored.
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
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug(ex, $"Exception in RawCalculationTask.DoWork. Cancel={args.Cancel}, Result={args.Result}, Argument={args.Argument}, CancellationPending={m_worker.CancellationPending}.");
                }
                // Rethrown so BackgroundWorker reports it as the completion Error, which faults
                // the returned task.
                throw;
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.LogDebug($"Completed RawCalculationTask.DoWork. Cancel={args.Cancel}, Result={args.Result}, Argument={args.Argument}.");
            }
        }

        /// <summary>
        /// Returns a new list with one entry per input, in input order; results without a series,
        /// without a Currency attribute or without an exchange rate pass through unchanged.
        /// </summary>
        private IEnumerable<DownloadResult<Series>> DoCurrencyConversion(IEnumerable<DownloadResult<Series>> results, CalculationContext calculationContext)
        {
            var convertedResults = new List<DownloadResult<Series>>();

            foreach (var result in results)
            {
                var series = result.Data;

                if (series == null)
                {
                    convertedResults.Add(result);
                    continue;
                }

                if (series.MetaAttributes.TryGetFirstValue<string>("Currency", out var currency))
                {
                    // The series calendar is cast to GenesisCalendar for its frequency, and the
                    // lookup blocks on Result on the worker thread.
                    var exchangeRateInformation = m_exchangeRateProvider.FindExchangeRateInformation(currency,
                        m_definition.Currency, ((GenesisCalendar)series.Calendar).Frequency, CachePreference.DownloadIfExpired, CancellationToken.None).Result;

                    if (exchangeRateInformation != null)
                    {
                        // The exchange-rate information is prepared before any converter uses it,
                        // again blocking until done.
                        exchangeRateInformation.Prepare(m_seriesCatalog, s => s, CachePreference.DownloadIfExpired, CancellationToken.None).Wait();

                        // CreateCurrencyConverter throws for Auto and None, so the definition must
                        // hold one of the concrete methods here.
                        var observations = CreateCurrencyConverter(exchangeRateInformation, m_definition.CurrencyConversionMethod)
                            .Convert(series, series.Calendar)
                            .Observations;

                        // A new collection built from the series' metadata gets the target
                        // currency in place of the source and is made read-only before joining the
                        // new series.
                        var metaAttributes = new MetaAttributeCollection(series.MetaAttributes, false);
                        metaAttributes.Remove("Currency");
                        metaAttributes.Add("Currency", m_definition.Currency);
                        metaAttributes.MakeReadOnly();
                        var convertedSeries = new Series(series.Name, series.PrimaryName, observations, series.Calendar, metaAttributes);

                        // Download error, cache status and last-modified are carried over from the
                        // original result.
                        convertedResults.Add(new DownloadResult<Series>(convertedSeries, result.DownloadError, result.CacheStatus, result.LastModified));
                    }
                    else
                    {
                        convertedResults.Add(result);
                    }
                }
                else
                {
                    convertedResults.Add(result);
                }
            }
            
            return convertedResults;
        }

        /// <summary>
        /// Maps each download with revisions to one plain series result, keeping order and count.
        /// </summary>
        private static IEnumerable<DownloadResult<Series>> GetRevisions(IEnumerable<(DownloadResult<ISeriesWithRevisions> Result, ItemIdentifier Identifier)> results)
        {
            var convertedResults = new List<DownloadResult<Series>>();
            foreach (var result in results)
            {
                convertedResults.Add(GetRevision(result));
            }
            return convertedResults;
        }
        private static DownloadResult<Series> GetRevision((DownloadResult<ISeriesWithRevisions> Result, ItemIdentifier Item2) result)
        {
            var versions = result.Result;
            // A failed download keeps its error, cache status and last-modified, with no series.
            if (result.Result.Data == null)
            {
                return new DownloadResult<Series>(null, versions.DownloadError, versions.CacheStatus,
                    versions.LastModified);
            }

            var itemIdentifier = result.Item2;

            var seriesWithRevisions = versions.Data;

            Series latest;
            // An entity with a release number gets that nth release, otherwise the series at its
            // vintage time in UTC; entities without a revision get the head. Each call blocks
            // until its series is loaded.
            if (itemIdentifier.HasRevision)
            {
                var revision = itemIdentifier.Revision.Value;
                if (revision.Release.HasValue)
                {
                    latest = seriesWithRevisions.GetNthRelease(revision.Release.Value).GetAwaiter().GetResult();
                }
                else
                {
                    latest = seriesWithRevisions.GetVintage(revision.Vintage.Value.UtcDateTime).GetAwaiter().GetResult();
                }
            }
            else
            {
                latest = seriesWithRevisions.GetHead().GetAwaiter().GetResult();
            }

            // The download error is dropped here since a series was found.
            return new DownloadResult<Series>(latest, null, versions.CacheStatus,
                versions.LastModified);
        }

        /// <summary>
        /// Returns one entry per input in the same order, giving each series a read-only copy of
        /// its metadata with revision analysis text set from the clock; missing series pass
        /// through.
        /// </summary>
        private static IEnumerable<DownloadResult<Series>> SetupRevisionAnalysisTexts(IEnumerable<DownloadResult<Series>> results, IClock clock)
        {
            var convertedResults = new List<DownloadResult<Series>>();

            foreach (var result in results)
            {
                var series = result.Data;

                if (series == null)
                {
                    convertedResults.Add(result);
                    continue;
                }

                var metaAttributes = new MetaAttributeCollection(series.MetaAttributes, false);
                metaAttributes.SetupRevisionAnalysisText(clock);
                metaAttributes.MakeReadOnly();

                var convertedSeries = new Series(series.Name, series.PrimaryName, series.Observations, series.Calendar, metaAttributes);

                convertedResults.Add(new DownloadResult<Series>(convertedSeries, result.DownloadError, result.CacheStatus, result.LastModified));
            }

            return convertedResults;
        }

        private static ISeriesConverter CreateCurrencyConverter(IExchangeRateInformation info, CurrencyConversionMethod method)
        {
            // Auto and None must be resolved or filtered out before this point; only the five
            // concrete methods map to converters, and any other value throws
            // ArgumentOutOfRangeException.
            switch (method)
            {
                case CurrencyConversionMethod.Auto:
                    throw new InvalidOperationException("Auto currency conversion method should have been replaced");
                case CurrencyConversionMethod.None:
                    throw new InvalidOperationException("None currency converter should not even be created.");
                case CurrencyConversionMethod.First:
                    return new FirstValueCurrencyConverter(info);
                case CurrencyConversionMethod.First5DayMedian:
                    return new First5DayMedianValueCurrencyConverter(info);
                case CurrencyConversionMethod.Last:
                    return new LastValueCurrencyConverter(info);
                case CurrencyConversionMethod.Last5DayMedian:
                    return new Last5DayMedianValueCurrencyConverter(info);
                case CurrencyConversionMethod.Average:
                    return new AverageValueCurrencyConverter(info);
                default:
                    throw new ArgumentOutOfRangeException(nameof(method), method, null);
            }
        }
    }
}

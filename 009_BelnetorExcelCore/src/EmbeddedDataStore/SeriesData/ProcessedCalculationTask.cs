/*
 * Runs one calculation for a data store definition and turns the results into Excel output. Start
 * first has the calculation manager build the data model on a thread-pool task, then calculates
 * the model while forwarding its progress events. A task starts only once. CreateOutput is meant
 * to run after Start: it reads the primary analysis result and matches each entity to its channel
 * by AnalysisChannelId. It rescales by powers of ten where asked, initializes each entity's
 * attributes and hands titles and channels to the formatter. Cancel sets a flag that both methods
 * check and cancels the model's calculation, and Dispose drops the calculation manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using System.Globalization;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{

    public sealed class ProcessedCalculationTask : CalculationTask
    {
        private readonly IDataStoreDefinition m_definition;
        private readonly IOutputFormatter m_formatter;
        private readonly IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;
        private readonly IResetManager m_resetManager;
        /// <summary>
        /// Not readonly because Dispose sets it to null; Start treats null as disposed.
        /// </summary>
        private ICalculationManager m_calculationManager;
        /// <summary>
        /// Set only by Cancel; Start checks it before and after model setup, and CreateOutput at
        /// its start.
        /// </summary>
        private bool m_isCancelled;
        /// <summary>
        /// Set once Start is past the cancellation check, so a second call throws even when the
        /// first one failed.
        /// </summary>
        private bool m_hasBeenStarted;

        public ProcessedCalculationTask(ILogger logger, IOutputFormatter formatter, IDataStoreDefinition definition, ICustomTitleGenerator titleGenerator, ICalculationManager calculationManager, IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource, IResetManager resetManager)
            : base(logger, titleGenerator)
        {
            this.m_definition = definition;
            this.m_formatter = formatter;
            // A null manager is rejected here, so a null later can only come from Dispose.
            this.m_calculationManager = calculationManager ?? throw new ArgumentNullException(nameof(calculationManager));
            this.m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
            this.m_resetManager = resetManager;
        }

        public override async Task Start()
        {
            TaskUtilities.VerifyAccess();

            ManuscriptDataModel dataModel = null;

            try
            {
                // A task cancelled before it starts returns without being marked started, but the
                // finally block still raises OnTaskCompleted.
                if (m_isCancelled)
                {
                    return;
                }

                if (m_hasBeenStarted)
                {
                    throw new InvalidOperationException("Calculation task cannot be reused");
                }
                m_hasBeenStarted = true;
                if (this.m_calculationManager == null)
                {
                    throw new ObjectDisposedException(nameof(ProcessedCalculationTask), "The object has disposed");
                }

                // Model setup runs on the default scheduler with no token, and
                // ConfigureAwait(true) resumes on the captured context, so the event subscription
                // and the code after it run there.
                await Task.Factory.StartNew(() => m_calculationManager.InitializeManuscriptDataModel(m_definition), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default).ConfigureAwait(true);

                // A Cancel that arrives during model setup ends the task here, before any
                // calculation starts.
                if (m_isCancelled)
                {
                    return;
                }

                dataModel = this.m_calculationManager.ManuscriptDataModel;
                dataModel.CalculationsProgressChanged += CalculationsProgressChanged;

                // No token is passed, so cancellation goes only through Cancel calling
                // CancelCalculation; IsCompleted is set only when CalculateAsync returns without
                // throwing.
                await dataModel.CalculateAsync(new CalculationContext(CachePreference.DownloadIfOlder, null), CancellationToken.None).ConfigureAwait(true);
                IsCompleted = true;

            }
            finally
            {
                if (dataModel != null)
                {
                    dataModel.CalculationsProgressChanged -= CalculationsProgressChanged;
                }

                // Runs on every exit path, including early returns and exceptions.
                this.OnTaskCompleted();
            }
        }

        public override Task CreateOutput(IExcelWindowFacade window)
        {
            if (m_isCancelled)
            {
                return TaskUtilities.CompletedTrue;
            }

            // This is the rate-of-change analysis when any entity uses one, otherwise the series
            // list, as chosen by CalculationManager.
            var primaryAnalysisId = m_calculationManager.ManuscriptDataModel.PrimaryAnalysisId;
            var primaryAnalysis = m_calculationManager.ManuscriptDataModel.GetCalculationResult(primaryAnalysisId);
            if (primaryAnalysis == null)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.LogDebug($"No calculationResult for {nameof(m_calculationManager.ManuscriptDataModel.PrimaryAnalysisId)}={m_calculationManager.ManuscriptDataModel.PrimaryAnalysisId}.");
                }
                throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "Primary analysis Id '{0}' missing from ManuscriptDataModel", primaryAnalysisId));
            }

            // The channel results are wrapped once so matching can search them by Id and replace a
            // channel's Series.
            var reducedCalculationResults = primaryAnalysis.TimeSeries.ChannelCalculationResults.Select(c => new ChannelCalculationResultWrapper(c, null)).ToList();

            IEnumerable<IExcelOutputChannel> outputChannels = this.MatchDataStoreDefinitionWithChannelResult(this.m_definition, reducedCalculationResults);

            // With TitleMode.Hidden an empty title result is passed, so the formatter still receives
            // a non-null value.
            var titles = m_definition.TitleMode == TitleMode.Hidden 
                ? new TitleGeneratorResult(string.Empty, new List<string>()) 
                : CustomTitle.GetTitles(this.m_definition);
            return this.m_formatter.Format(titles, outputChannels, this.m_definition.TitleMode, window);
        }

        /// <summary>
        /// The result holds one entry per entity in definition order: a blank channel for a blank
        /// entity, otherwise the first result whose Id equals the entity's AnalysisChannelId, or
        /// null when none does. Each entity is initialized with attributes as a side effect.
        /// </summary>
        private IEnumerable<IExcelOutputChannel> MatchDataStoreDefinitionWithChannelResult(IDataStoreDefinition dataStoreDefinition, IReadOnlyCollection<IExcelOutputChannel> channelCalculationResults)
        {
            var processedChannels = new List<IExcelOutputChannel>();

            foreach (var entity in dataStoreDefinition.Entities)
            {
                if (entity.IsBlank)
                {
                    processedChannels.Add(new BlankExcelOutputChannel());
                    continue;
                }

                var channelId = entity.AnalysisChannelId;
                var matchingChannel = channelCalculationResults.FirstOrDefault(x => x.Id == channelId);
                processedChannels.Add(matchingChannel);
                // Only a channel that was found and has no error message gets scaling and its
                // series attributes; otherwise the entity is initialized with an empty attribute
                // collection.
                if (matchingChannel != null && matchingChannel.ErrorMessage == null)
                {
                    // Scale
                    var series = matchingChannel.Series;
                    var scaleFactor = entity.ScaleSetting.ScaleFactor;
                    if (scaleFactor != 0)
                    {
                        // The rescaled series replaces the channel's own, so the formatter and the
                        // entity both see scaled values and the extended description.
                        matchingChannel.Series = series = Rescale(series, scaleFactor);
                    }

                    entity.Initialize(series.MetaAttributes, this.m_dictionaryAttributeCollectionSource, null);
                }
                else
                {
                    entity.Initialize(new MetaAttributeCollection(), this.m_dictionaryAttributeCollectionSource, null);
                }
            }

            return processedChannels;
        }

        /// <summary>
        /// Multiplies every observation by 10 to the power scaleFactor; for example -3 multiplies
        /// by 0.001. A factor of 0 returns the same series.
        /// </summary>
        public static Series Rescale(Series series, int scaleFactor)
        {
            if (scaleFactor != 0)
            {
                var observations = VectorCalculations.Multiply(series.Observations, new ObservationValue(Math.Pow(10, scaleFactor)));
                // Changes go to a new collection built from the series' attributes, which then
                // gets the extended description and is made read-only.
                var scaledMetaAttributes = new MetaAttributeCollection(series.MetaAttributes, false);

                var scaleName = GetScaleName(scaleFactor);
                // The scale name is appended to an existing description with ", " and used alone
                // when there is none.
                var analysesDescription = series.MetaAttributes.TryGetFirstValue<string>("AnalysesDescription", out var existingAnalysesDescription)
                    ? existingAnalysesDescription + ", " + scaleName
                    : scaleName;

                scaledMetaAttributes.Add("AnalysesDescription", analysesDescription);
                scaledMetaAttributes.MakeReadOnly();

                return new Series(name: series.Name, primaryName: series.PrimaryName, observations: observations, calendar: series.Calendar, attributes: scaledMetaAttributes, labels: series.Labels);
            }

            return series;
        }

        private static string GetScaleName(int factor)
        {
            // Looks up the mapping entry whose Value equals the negated factor and lowercases its
            // description; with no match, a factor of 3 gives "scale 1e3". More than one match
            // makes SingleOrDefault throw.
            return ZallaRen.WpfClient.Utilities.ScaleMapping.AvailableScales.Where(x => x.Value == -factor).Select(x => x.Description).SingleOrDefault()?.ToLowerInvariant()
                   ?? $"scale 1e{factor}";
        }

        public override void Cancel()
        {
            // When a WPF application exists, Cancel must be called on its thread; with no
            // application the check is skipped.
            Application.Current?.VerifyAccess();

            // Repeated calls do nothing more, and the null-conditionals cover a disposed manager.
            if (!this.m_isCancelled)
            {
                this.m_isCancelled = true;
                this.m_calculationManager?.ManuscriptDataModel?.CancelCalculation();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // After disposal with disposing true, a Start that is not cancelled throws
            // ObjectDisposedException.
            base.Dispose(disposing);
            if (disposing)
            {
                this.m_calculationManager = null;
            }
        }

        /// <summary>
        /// The percentage is stored on the task before it and the user state are forwarded to
        /// listeners.
        /// </summary>
        private void CalculationsProgressChanged(object sender, CalculateProgressChangedEventArgs e)
        {
            this.ProgressPercentage = e.ProgressPercentage;
            this.OnTaskProgressChanged(e.ProgressPercentage, e.UserState);
        }
    }
}

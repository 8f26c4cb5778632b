/*
 * Runs an overview calculation for one or more entities and writes the resulting series channels
 * to an Excel window. Start downloads a manuscript template, loads it into one or more
 * ManuscriptDataModel instances and runs their calculations. With the multiple-entity option there
 * is one instance holding every entity; otherwise there is one instance per entity, run
 * concurrently. CreateOutput then collects the channels from each instance's series analysis,
 * titles them and passes them to the formatter. The manuscript list and the cancellation flag are
 * shared by Start, CreateOutput, Cancel and the progress handler. Initialize must be called before
 * Start or CreateOutput, since both read the definition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using Belnetor.Excel.Core.EmbeddedDataStore;
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using Belnetor.Excel.Core.Facades;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.OLE;
using ExcelEmbeddedDataStore = ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;

namespace Belnetor.Excel.EmbeddedDataStore.Overview
{
    public sealed class OverviewCalculationTask : CalculationTask
    {
        private readonly IResolver m_resolver;
        private readonly IFileLoader m_fileLoader;
        private readonly IRelativeReferenceResolver m_relativeReferenceResolver;
        private readonly ITitleGenerator m_titleGenerator;

        private IOverviewDataStoreDefinition m_definition;
        private ExcelOutputFormatter m_formatter;
        private bool m_isCancelled;
        /// <summary>
        /// Filled by LoadAndStartCalculation in the order the calculations are started, read by
        /// CreateOutput, and emptied by Cancel. Its count also scales progress reports.
        /// </summary>
        private List<ManuscriptDataModel> m_manuscripts = new List<ManuscriptDataModel>();

        public OverviewCalculationTask(ILogger logger, ICustomTitleGenerator customTitle, ITitleGenerator titleGenerator, IResolver resolver, IFileLoader fileLoader, IRelativeReferenceResolver relativeReferenceResolver)
            : base(logger, customTitle)
        {
            m_resolver = resolver;
            m_fileLoader = fileLoader;
            m_relativeReferenceResolver = relativeReferenceResolver;
            m_titleGenerator = titleGenerator;
        }

        public void Initialize(IOverviewDataStoreDefinition definition, ExcelOutputFormatter formatter)
        {
            // Only the definition is null-checked; the formatter is stored as given.
            m_definition = definition ?? throw new ArgumentNullException(nameof(definition));
            m_formatter = formatter;
        }

        public override Task CreateOutput(IExcelWindowFacade window)
        {
            List<IExcelOutputChannel> channels = new List<IExcelOutputChannel>();

            // Manuscripts are visited in the order they were added, so output follows the order of
            // the definition's entities.
            foreach (ManuscriptDataModel model in m_manuscripts)
            {
                Guid targetAnalysis = FindTargetAnalysisId(model);
                // A single manuscript with no series analysis or no result ends the whole method,
                // so nothing is formatted for the other manuscripts either.
                if (targetAnalysis == Guid.Empty)
                {
                    Logger.LogError("Could not find any analysis of type = Series. Only documents with series information can be validated.");

                    return TaskUtilities.CompletedTrue;
                }

                var result = model.GetCalculationResult(targetAnalysis);
                if (result == null)
                {
                    Logger.LogError($"No calculation result for id '{targetAnalysis}'");
                    return TaskUtilities.CompletedTrue;
                }

                // Within one manuscript, channels are ordered by Id.
                foreach (var channel in result.TimeSeries.ChannelCalculationResults.OrderBy(c => c.Id))
                {
                    channels.Add(new OverviewChannelCalculationResultWrapper(channel, null, m_relativeReferenceResolver));
                }
            }

            // Custom titles are rejected only after all channels have been gathered.
            if (m_definition.TitleMode == ExcelEmbeddedDataStore.TitleMode.Custom)
            {
                throw new ArgumentException("TitleMode.Custom not supported by Overview.");
            }

            var titleResult = ChannelTitleHelper.GenerateTitlesForChannels(m_titleGenerator, channels, m_definition.TitleMode);

            return m_formatter.Format(titleResult, channels, m_definition.TitleMode, window);
        }

        /// <summary>
        /// Walks upward from the primary analysis through its parents until it reaches one whose
        /// outputs include time series or ordinal series. For example, if primary A has no series
        /// capability but its parent B has TimeSeries, it returns B. If it runs out of parents, it
        /// returns Guid.Empty. It throws if the information for a visited id is missing.
        /// </summary>
        private static Guid FindTargetAnalysisId(ManuscriptDataModel model)
        {
            Guid firstAnalysisId = model.PrimaryAnalysisId;
            bool isTargetAnalysis;
            do
            {
                var info = model.GetAnalysisInformation(firstAnalysisId);
                if (info == null)
                {
                    throw new InvalidOperationException("Could not find information about the primary analysis");
                }

                // A non-zero bitwise AND means at least one of the two series flags is set.
                isTargetAnalysis = (info.OutputCapabilities & (AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries)) > 0;
                if (!isTargetAnalysis)
                {
                    firstAnalysisId = model.FindParentAnalysisId(firstAnalysisId);
                }
            }
            while (!isTargetAnalysis && firstAnalysisId != Guid.Empty);
            return firstAnalysisId;
        }

        public override async Task Start()
        {
            // Continuations below use ConfigureAwait(true), so they resume on the captured context
            // and keep field updates on the same context that this check verified.
            TaskUtilities.VerifyAccess();

            // A task cancelled before starting stays cancelled, so Start does nothing. Because the
            // return is outside the try block, OnTaskCompleted is not raised in this case.
            if (m_isCancelled)
            {
                return;
            }

            // Calling Cancel here stops and clears any manuscripts left from an earlier run. The
            // flag is then reset so that this run can proceed.
            Cancel();
            m_isCancelled = false;

            try
            {
                // The download itself cannot be interrupted because it receives
                // CancellationToken.None. Cancellation is only observed through the flag check
                // that follows.
                DownloadResult<ManuscriptDataModel.ManuscriptLoadData> loadResult = await m_fileLoader.DownloadXmlFileAndDeserializeAsync<ManuscriptDataModel.ManuscriptLoadData>(m_definition.TemplateSource, CachePreference.DownloadIfExpired, null, "config.general", CancellationToken.None).ConfigureAwait(true);
                if (m_isCancelled)
                {
                    return;
                }

                var data = loadResult.Result();

                // The multiple-entity option puts every entity into one manuscript. Otherwise each
                // entity gets its own manuscript, and all the calculations run at once.
                if (m_definition.MultipleEntityParameter)
                {
                    await LoadAndStartCalculation(data, m_definition.Entities).ConfigureAwait(true);
                }
                else
                {
                    var tasks = new List<Task>(m_manuscripts.Count);
                    foreach (string entity in m_definition.Entities)
                    {
                        // Returning from inside the try still runs the finally block, so
                        // OnTaskCompleted fires even though IsCompleted stays false.
                        if (m_isCancelled)
                        {
                            return;
                        }
                        var wait = LoadAndStartCalculation(data, entity.Yield());
                        tasks.Add(wait);
                    }

                    await Task.WhenAll(tasks).ConfigureAwait(true);
                }

                // IsCompleted is set only when every calculation has finished without an exception
                // being thrown.
                IsCompleted = true;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error performing Overview calculations.");
                throw;
            }
            finally
            {
                OnTaskCompleted();
            }
        }

        /// <summary>
        /// Replaces a channel's raw reference error with a short text naming the missing variable
        /// and region, when the reference can be parsed.
        /// </summary>
        private class OverviewChannelCalculationResultWrapper : ChannelCalculationResultWrapper
        {
            private IRelativeReferenceResolver m_relativeReferenceResolver;
            private LazyTask<string> m_lazyError;

            public OverviewChannelCalculationResultWrapper(ReadOnlyChannelCalculationResult channel, ReadOnlyListChannelCalculationResult list, IRelativeReferenceResolver relativeReferenceResolver)
                : base(channel, list)
            {
                m_relativeReferenceResolver = relativeReferenceResolver;

                // The lazy task resolves the message at most once per wrapper, however often
                // ErrorMessage is read.
                m_lazyError = new LazyTask<string>(TryResolveErrorMessage);
            }

            public override string ErrorMessage
            {
                get
                {
                    if (!string.IsNullOrEmpty(base.ErrorMessage))
                    {
                        // The getter blocks on the lazy task's result; the resolution itself
                        // awaits with ConfigureAwait(false).
                        return m_lazyError.Value.Result;
                    }

                    return base.ErrorMessage;
                }
            }

            private async Task<string> TryResolveErrorMessage()
            {
                try
                {
                    string message = base.ErrorMessage;
                    // The first pattern handles a reference wrapped in double quotes inside the
                    // single quotes. For example, Reference '"X"' not found. captures X. The
                    // second pattern handles a reference without the inner quotes.
                    Match match = Regex.Match(message, @"^Reference '""(.*)""' not found.", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (!match.Success)
                    {
                        match = Regex.Match(message, @"^Reference '(.*)' not found.", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    }
                    if (!match.Success || match.Groups.Count < 2)
                    {
                        return base.ErrorMessage;
                    }

                    // Only the first query set of the parsed path is used.
                    SearchQuery query = (await m_relativeReferenceResolver.ParseSearchPath(match.Groups[1].Value, false, null, CancellationToken.None).ConfigureAwait(false)).Item1;
                    QuerySet searchQuery = query?.Sets?.FirstOrDefault();
                    if (searchQuery == null)
                    {
                        return base.ErrorMessage;
                    }

                    (string missingVariable, string region) = GetVariableAndRegion(searchQuery);

                    // If the variable or the region was not found, string.Format renders the null
                    // as empty text.
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Not found: {0} for {1}", missingVariable, region);
                }
                catch (Exception)
                {
                    // Any failure during parsing or resolution falls back to the original message.
                    return base.ErrorMessage;
                }
            }

            /// <summary>
            /// A value group containing a "Region" attribute supplies the region description. Any
            /// other group supplies its first value's description as the variable. When several
            /// groups match, the last one wins, and either part can stay null.
            /// </summary>
            private static (string Variable, string Region) GetVariableAndRegion(QuerySet set)
            {
                string region = null;
                string variable = null;
                foreach (var includedAttributeValue in set.IncludedAttributeValues)
                {
                    var regionAttributeValue = includedAttributeValue?.FirstOrDefault(a => a.AttributeDefinitionId == "Region");
                    if (regionAttributeValue != null)
                    {
                        region = regionAttributeValue.Description;
                    }
                    else
                    {
                        variable = includedAttributeValue?.FirstOrDefault()?.Description;
                    }
                }

                return (variable, region);
            }
        }

        /// <summary>
        /// The manuscript is added to the list synchronously, before its calculation is awaited, so
        /// the list order matches the call order.
        /// </summary>
        private Task LoadAndStartCalculation(ManuscriptDataModel.ManuscriptLoadData data, IEnumerable<string> entity)
        {
            var dataModel = m_resolver.Resolve<ManuscriptDataModel>();
            dataModel.LoadFromData(data);
            foreach (var line in entity)
            {
                dataModel.AddTemplateEntity(line);
            }

            m_manuscripts.Add(dataModel);

            // Progress and completion handlers are attached before the calculation starts, so no
            // early events are missed.
            return StartCalculation(dataModel);
        }

        private Task StartCalculation(ManuscriptDataModel manuscript)
        {
            manuscript.CalculationsCompleted += CalculationsCompleted;
            manuscript.CalculationsProgressChanged += CalculationsProgressChanged;

            return manuscript.CalculateAsync(new CalculationContext(CachePreference.DownloadIfOlder), CancellationToken.None);
        }

        private void CalculationsProgressChanged(object sender, CalculateProgressChangedEventArgs e)
        {
            // Each event sets the overall value to the reporting manuscript's share. For example,
            // 60 percent from one of three manuscripts gives 20.
            ProgressPercentage = (double)e.ProgressPercentage / m_manuscripts.Count;
            OnTaskProgressChanged(e.ProgressPercentage, e.UserState);
        }

        private void CalculationsCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (sender is ManuscriptDataModel model)
            {
                // Handlers are detached once the manuscript finishes, so a finished manuscript no
                // longer holds a reference to this task.
                model.CalculationsCompleted -= CalculationsCompleted;
                model.CalculationsProgressChanged -= CalculationsProgressChanged;
            }
        }

        public override void Cancel()
        {
            // The flag makes repeated calls no-ops until Start resets it.
            if (m_isCancelled)
            {
                return;
            }

            m_isCancelled = true;

            if (m_manuscripts.Count > 0)
            {
                foreach (var manuscript in m_manuscripts)
                {
                    if (manuscript.IsCalculating)
                    {
                        manuscript.CancelCalculation();
                    }
                }
                // Clearing the list leaves CreateOutput with nothing to format after a
                // cancellation.
                m_manuscripts.Clear();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // References are dropped only when disposing explicitly; the task should not be
                // used afterwards.
                m_manuscripts = null;
                m_definition = null;
                m_formatter = null;
            }
        }
    }
}

/*
 * Opens one or more time series from an Mri link. The first unescaped segment holds
 * space-separated series names, and an optional second segment names a presentation template. Open
 * resolves the template and counts the usage. It then builds a browse document through
 * LoadDocument and Create, makes that document active and activates the activity. Last, it
 * publishes an EntitySelectedEvent for the names. Create loads validated manuscript data from
 * GetData, adds each name as a template entity, initializes the presentation and applies the
 * default style sheet, and it disposes the document if any step throws. Open, LoadDocument and
 * Create check thread access and resume with ConfigureAwait(true).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using static ZallaRen.Analytics.Document.ManuscriptDataModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Templates;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using Belnetor.MainApp.Activities;
using Prism.Events;

namespace Belnetor.MainApp.Modules.BrowseActivity.Actions
{
    public sealed class OpenSeriesMriAction : IMriAction
    {
        private readonly ITemplateReferenceCollectionSource m_templateReferenceCollectionSource;
        private readonly IUsageCounter m_usageCounter;
        private readonly ILogger m_logger;
        private readonly IActivityManager m_activityManager;
        private readonly IFileLoader m_fileLoader;
        private readonly IDocumentFactory m_documentFactory;
        private readonly IDocumentCollection m_documentCollection;
        private readonly IActivity m_activity;
        private readonly IEntityDefinitionCollectionSource m_entityDefinitionCollectionSource;
        private readonly IEventAggregator m_eventAggregator;

        public OpenSeriesMriAction(IFileLoader fileLoader, ILogger logger, IUsageCounter usageCounter,
            IActivityManager activityManager,
            ITemplateReferenceCollectionSource templateReferenceCollectionSource, IDocumentFactory documentFactory,
            IDocumentCollection documentCollection, IActivity activity,
            IEntityDefinitionCollectionSource entityDefinitionCollectionSource, IEventAggregator eventAggregator)
        {
            m_eventAggregator = eventAggregator;
            m_entityDefinitionCollectionSource = entityDefinitionCollectionSource;
            m_documentFactory = documentFactory;
            m_fileLoader = fileLoader;
            m_activityManager = activityManager;
            m_usageCounter = usageCounter;
            m_logger = logger;
            m_documentCollection = documentCollection;
            m_templateReferenceCollectionSource = templateReferenceCollectionSource;
            m_activity = activity;
        }

        /// <summary>
        /// Returns without effect if the link has no segments or if the template name resolves to
        /// no reference.
        /// </summary>
        async Task IMriAction.Open(Mri link)
        {
            TaskUtilities.VerifyAccess();

            string? series = null;
            string? template = null;
            // Segment counter: index 0 is the series, index 1 is the template, and the loop breaks
            // at index 2. For example, the segments "A B", "T" and "X" give series "A B" and
            // template "T", and "X" is never read.
            int i = 0;
            foreach (string element in link.UnescapeSegmentNames())
            {
                if (i == 0)
                    series = element;
                else if (i == 1)
                    template = element;
                else
                    break;
                ++i;
            }

            if (series == null)
                return;

            m_logger.LogDebug($"Executing browse to location for {nameof(Mri)}={link}");

            // Empty entries are dropped, so "A  B" gives the two names A and B. A series made only
            // of separators gives an empty array, which still goes on to the template lookup.
            string[] primaryNames = series.Split(StringConstants.SpaceSeparator, StringSplitOptions.RemoveEmptyEntries);

            // With no template segment, the default presentation template of the "TimeSeries"
            // entity definition is used.
            if (template == null)
            {
                EntityDefinitionCollection definitions = await m_entityDefinitionCollectionSource.EntityDefinitionCollectionAsync.ConfigureAwait(true);
                template = definitions["TimeSeries"].DefaultPresentationTemplate;
            }

            // The second tuple value is discarded. A null reference ends the action before the
            // usage counter or any document is touched.
            var (reference, _) = await m_templateReferenceCollectionSource.GetTemplateByName(template, primaryNames).ConfigureAwait(true);
            if (reference is null)
                return;

            // Increment usage counter.
            m_usageCounter.Increment("MainApp.ActionLink.OpenSeries");

            await LoadDocument(primaryNames, reference).ConfigureAwait(true);

            // Each name becomes a time-series identifier, and the event is published only after
            // the document has been loaded and activated.
            var entityIdentifiers = primaryNames.Select(p => EntityIdentifier.TimeSeries(p)).ToList<IEntityIdentifier>();

            m_eventAggregator.GetEvent<EntitySelectedEvent>().Publish(new EntitySelectedPayload(entityIdentifiers));
        }

        private async Task LoadDocument(IEnumerable<string> primaryNames, TemplateReference reference)
        {
            TaskUtilities.VerifyAccess();

            IDocument document = await Create(reference, primaryNames).ConfigureAwait(true);
            document.Name = reference.Definition.Name;

            // Inserting at Count appends the new document last before it becomes active. The
            // activity is activated only after that.
            m_documentCollection.Insert(m_documentCollection.Count, document);
            m_documentCollection.ActiveDocument = document;

            m_activityManager.Activate(m_activity);
        }

        private async Task<IDocument> Create(TemplateReference template, IEnumerable<string> primaryNames)
        {
            TaskUtilities.VerifyAccess();

            // The document is created before the try so the catch can dispose it and rethrow. On
            // success, ownership passes to the caller.
            var document = m_documentFactory.Create<BrowseDocument>();
            try
            {
                document.TemplateReference = template;

                ManuscriptLoadData data = await GetData(template, CancellationToken.None).ConfigureAwait(true);

                document.ManuscriptData.LoadFromData(data);

                // Entities are added after the manuscript data is loaded, and the presentation is
                // initialized only after all names are in.
                foreach (string name in primaryNames)
                    document.ManuscriptData.AddTemplateEntity(name);

                document.ManuscriptView.InitializePresentation(true);

                await ApplyDefaultStyleSheet(document).ConfigureAwait(true);

                return document;
            }
            catch (Exception)
            {
                document.Dispose();
                throw;
            }
        }

        private static Task ApplyDefaultStyleSheet(DataDocumentBase document)
        {
            // Uses whatever analysis id the view has selected once the presentation is
            // initialized.
            return document.ManuscriptView.ApplyDefaultStyleSheet(document.ManuscriptView.SelectedAnalysisId, CancellationToken.None);
        }

        private async Task<ManuscriptLoadData> GetData(TemplateReference template, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) is used here because GetData works only on the downloaded
            // data. The template source is fetched as XML under CachePreference.DownloadIfExpired.
            var downloadResult = await m_fileLoader.DownloadXmlFileAndDeserializeAsync<ManuscriptLoadData>(template.Source, CachePreference.DownloadIfExpired, null, "config.general", cancellationToken).ConfigureAwait(false);
            var data = downloadResult.Result("Failed to download document template. ");

            // Validation is awaited before the data is handed back to Create for loading.
            await data.Validate().ConfigureAwait(false);

            return data;
        }
    }
}

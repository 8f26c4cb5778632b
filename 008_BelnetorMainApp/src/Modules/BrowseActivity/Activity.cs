/*
 * Runs the "Browse" document activity, whose handlers all act on the shared Documents collection
 * and mostly on its active document. The constructor stores the injected services and registers
 * command handlers for new, save-as, close, close-all, help and send-as-email. It also hooks
 * configuration reloads and the time-series information event. That event builds a BrowseDocument
 * from a downloaded template, adds it to the collection, makes it active and activates this
 * activity. Save-as and email start cancellable tasks and hand them, with their token sources, to
 * the progress tracker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.ActionBrowser;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.BrowseActivity.ViewModels;
using static ZallaRen.Analytics.Document.ManuscriptDataModel;
using ZallaRen.Templates;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;
using Prism.Events;

namespace Belnetor.MainApp.Modules.BrowseActivity
{
    public sealed class Activity : DocumentActivityBase
    {
        private readonly ILogger m_logger;
        private readonly IDocumentFactory m_documentFactory;
        private readonly IFileStoreController m_fileStoreController;
        private readonly IUsageCounter m_usageCounter;
        private readonly ISendDocumentAsEmailController m_emailController;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IFileLoader m_fileLoader;
        private readonly ITemplateReferenceCollectionSource m_templateReferenceCollectionSource;
        private readonly IErrorSink m_errorSink;
        private readonly IActivityManager m_activityManager;

        public Activity(
            IResolver resolver,
            ILogger logger,
            IActionSource actionSource,
            IDocumentCollection documentCollection,
            IDocumentFactory documentFactory,
            IFileStoreController fileStoreController,
            IResetManager resetManager,
            IShowHelpTopic showHelpTopic,
            IUsageCounter usageCounter,
            ISendDocumentAsEmailController emailController,
            ICommandBarService commandBarService,
            IProgressTrackerController progressTracker,
            IEventAggregator eventAggregator,
            IFileLoader fileLoader,
            ITemplateReferenceCollectionSource templateReferenceCollectionSource,
            IErrorSink errorSink,
            IActivityManager activityManager)
            : base(resolver, "Browse", actionSource, documentCollection, commandBarService)
        {
            m_logger = logger;
            m_documentFactory = documentFactory;
            m_fileStoreController = fileStoreController;
            m_usageCounter = usageCounter;
            m_emailController = emailController;
            m_progressTracker = progressTracker;
            m_eventAggregator = eventAggregator;
            m_fileLoader = fileLoader;
            m_templateReferenceCollectionSource = templateReferenceCollectionSource;
            m_errorSink = errorSink;
            m_activityManager = activityManager;

            // On a configuration reload, every data document recalculates its manuscript data.
            resetManager.ReloadConfiguration += ReloadConfiguration;

            IsPrimary = false;

            // New is always enabled because CanExecuteNew returns true unconditionally.
            AddHandler(
                ApplicationCommands.New,
                ExecuteNew,
                CanExecuteNew);

            AddHandler(
                ApplicationCommands.SaveAs,
                ExecuteSaveAsAnalytics,
                CanExecuteSaveAsAnalytics);

            AddHandler(
                CommonCommands.CloseDocument,
                ExecuteClose,
                CanExecuteClose);

            AddHandler(
                CommonCommands.CloseAllDocuments,
                ExecuteCloseAllDocuments,
                CanExecuteCloseAllDocuments);

            // Help has no can-execute delegate and opens the "browseactivity" topic.
            AddHandler(
                ApplicationCommands.Help,
                x => showHelpTopic.Show("browseactivity"));

            AddHandler(
                CommonCommands.SendAsEmail,
                ExecuteSendAsEmail,
                CanExecuteSendAsEmail);

            eventAggregator.GetEvent<ShowSeriesInformationEvent>().Subscribe(HandleShowSeriesInformation);
        }

        /// <summary>
        /// The body is wrapped in try/catch because this is async void. An exception escaping it
        /// would not reach any caller; here it goes to the error sink with the entity names.
        /// </summary>
        public async void HandleShowSeriesInformation(ShowSeriesInformationEventPayload payload)
        {
            // The awaits below use ConfigureAwait(true), so document and collection updates resume
            // on the captured context.
            TaskUtilities.VerifyAccess();

            try
            {
                // Only the current activity handles the event, and any other activity returns
                // without doing anything.
                if (this != m_activityManager.Current)
                {
                    return;
                }

                // The document is created before the template lookup, so on any failure below it
                // is never added to Documents.
                var document = m_documentFactory.Create<BrowseDocument>();

                // The primary names of the payload entities go to the lookup, which returns the
                // template reference and the entities to add.
                var (templateReference, entities) = await m_templateReferenceCollectionSource.GetTemplateByName("Time series information", payload.Entities.Select(e => e.PrimaryName)).ConfigureAwait(true);

                // A missing template throws here, and the catch block turns it into a user error.
                if (templateReference == null)
                {
                    throw new InvalidOperationException("'Time series information' template not found");
                }

                document.TemplateReference = templateReference;

                // The template's load data is downloaded and validated, then loaded into the
                // manuscript before the entities are added.
                var data = await CreateManuscriptLoadDataFromTemplate(templateReference, CancellationToken.None).ConfigureAwait(true);
                document.ManuscriptData.LoadFromData(data);

                foreach (var entity in entities)
                {
                    document.ManuscriptData.AddTemplateEntity(entity.PrimaryName);
                }

                document.ManuscriptView.InitializePresentation(true);
                // The document takes the template definition's name, which later becomes the
                // suggested Save As filename.
                document.Name = templateReference.Definition.Name;


                // The document is added and made active before the activity is activated, so it is
                // already selected when the activity comes forward.
                Documents.Add(document);
                Documents.ActiveDocument = document;

                m_activityManager.Activate(this);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportUserError(ex, "Failed to show time series information for: {0}", payload.Entities.JoinStrings(", "));
            }
        }

        protected override void OnIsInForegroundChanged()
        {
            base.OnIsInForegroundChanged();
        }

        public override object CreateMenu()
        {
            return Resolver.Resolve<MainMenuViewModel>().View;
        }

        public override object CreateToolBar()
        {
            return Resolver.Resolve<ToolBarViewModel>().View;
        }

        /// <summary>
        /// Closing disposes every document, empties the collection and never cancels the close.
        /// </summary>
        public override CancelResult Closing(CloseMode mode)
        {
            foreach (var document in Documents)
            {
                document.Dispose();
            }

            Documents.Clear();

            return CancelResult.DoNotCancel;
        }

        private static bool CanExecuteNew(object ignored)
        {
            return true;
        }

        /// <summary>
        /// Creates an EmptyDocument, makes it active and counts the action.
        /// </summary>
        private void ExecuteNew(object ignored)
        {
            var newDocument = m_documentFactory.Create<EmptyDocument>();
            Documents.Add(newDocument);
            Documents.ActiveDocument = newDocument;

            m_usageCounter.Increment("MainApp.Browse.CreateEmptyDocument");
        }

        /// <summary>
        /// Save As is enabled only for a BrowseDocument. An EmptyDocument or no active document
        /// disables it.
        /// </summary>
        private bool CanExecuteSaveAsAnalytics(object arg)
        {
            return Documents.ActiveDocument is BrowseDocument;
        }

        private void ExecuteSaveAsAnalytics(object obj)
        {
            if (Documents.ActiveDocument is BrowseDocument document)
            {
                // The suggested name is the document name plus the extension, e.g. "Sales" becomes
                // "Sales.mbnd".
                string filename = document.Name + ".mbnd";

                // If the dialog returns null, the null-conditional yields a null path and nothing
                // is saved.
                var pathToSaveTo = m_fileStoreController.ShowSaveDialog(".mbnd", new[] {
                        new DialogFilter("Quanovel documents", ".mbnd")
                    }, null, new DocumentSaveData(filename, null))?.Path;

                if (pathToSaveTo != null)
                {
                    var documentManager = Resolver.Resolve<IDocumentManager>();

                    // A path that belongs to an already open document is refused with a message
                    // box, and no save starts.
                    if (documentManager.IsDocumentOpened(pathToSaveTo))
                    {
                        Resolver
                            .Resolve<IMessageBoxFacade>()
                            .ShowDialog(
                                "Cannot save using the same name as an open document.",
                                "Quanovel",
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);

                        return;
                    }

                    var cts = new CancellationTokenSource();

                    // The save runs as a task under a fresh token source that the progress tracker
                    // can cancel.
                    var saveTask = document.SaveWithoutTemplate(pathToSaveTo, cts.Token);

                    m_progressTracker.ShowProgressTracker(saveTask, cts, "Saving document");

                    // NotifySaveAs and the usage counters run only if the save task is neither
                    // canceled nor faulted.
                    if (!saveTask.IsCanceled && !saveTask.IsFaulted)
                    {
                        documentManager.NotifySaveAs(pathToSaveTo);

                        // The usage key is "MainApp.Browse.SaveAs." plus the formatted scheme. It
                        // gets "." plus the formatted host only for non-file schemes whose host,
                        // trimmed at '_', is not blank.
                        var host = pathToSaveTo.Host.TrimFromDelimiter('_');
                        m_usageCounter.Increment("MainApp.Browse.SaveAs." + pathToSaveTo.Scheme.CapitalizeAndRemoveWhiteSpace() + (!pathToSaveTo.IsFileScheme && !string.IsNullOrWhiteSpace(host) ? "." + host.CapitalizeAndRemoveWhiteSpace() : string.Empty));

                        m_usageCounter.Increment("MainApp.Browse.SaveAsAnalyticsDocument");
                    }
                }
            }
        }

        /// <summary>
        /// With a parameter, closing is allowed only if it is an IDocument in this collection, so
        /// any other parameter disables it. Without one, an active document is required.
        /// </summary>
        private bool CanExecuteClose(object parameter)
        {
            if (parameter != null)
            {
                var document = parameter as IDocument;
                return document != null && Documents.Contains(document);
            }

            return Documents.ActiveDocument != null;
        }

        /// <summary>
        /// A parameter that is not an IDocument leaves documentToClose null, and nothing is closed.
        /// </summary>
        private void ExecuteClose(object parameter)
        {
            IDocument documentToClose = null;
            if (parameter != null)
            {
                documentToClose = parameter as IDocument;
            }
            else if (Documents.ActiveDocument != null)
            {
                documentToClose = Documents.ActiveDocument;
            }

            if (documentToClose != null)
            {
                // The document is removed first and disposed when the using block ends.
                using (documentToClose)
                {
                    Documents.Remove(documentToClose);
                }
            }
        }

        private bool CanExecuteCloseAllDocuments(object arg)
        {
            // When a document is passed, it is kept open, so at least two documents are needed.
            // With one document that is also the argument, the command is disabled.
            return arg is IDocument ? Documents.Count > 1 : Documents.Count > 0;
        }

        private void ExecuteCloseAllDocuments(object parameter)
        {
            // A null or non-document parameter leaves nothing excluded, so every document is
            // closed.
            var documentNotToClose = parameter as IDocument;

            // A copy is enumerated, because the documents are removed from the collection.
            foreach (var document in Documents.ToArray())
            {
                if (document != documentNotToClose)
                {
                    using (document)
                    {
                        Documents.Remove(document);
                    }
                }
            }
        }

        /// <summary>
        /// Documents that are not DataDocumentBase are skipped through the null-conditional.
        /// </summary>
        private void ReloadConfiguration(object sender, EventArgs e)
        {
            foreach (var document in Documents)
            {
                (document as DataDocumentBase)?.ManuscriptData.RefreshAll(null);
            }
        }

        /// <summary>
        /// Email needs both a controller able to send and an active BrowseDocument.
        /// </summary>
        private bool CanExecuteSendAsEmail(object ignored)
        {
            return m_emailController.CanSend && (Documents.ActiveDocument is BrowseDocument);
        }

        private void ExecuteSendAsEmail(object ignored)
        {
            var cts = new CancellationTokenSource();
            // Exceptions from the send are logged and ignored, and the tracker can cancel it
            // through the same token source.
            m_progressTracker.ShowProgressTracker(SendAsEmail(cts.Token).IgnoreExceptions(m_logger), cts, "Preparing document");
        }

        /// <summary>
        /// Sending first recalculates the document, then copies it into a transient model resolved
        /// from the document's own resolver, then sends that model. The cancellation checks between
        /// the steps stop the work before anything is sent.
        /// </summary>
        private async Task SendAsEmail(CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();

            var activeDocument = Documents.ActiveDocument;

            if (activeDocument is BrowseDocument document)
            {
                await document.ManuscriptData.CalculateAsync(null, cancellationToken).ConfigureAwait(true);
                cancellationToken.ThrowIfCancellationRequested();

                // The named registration gives a separate model, so the document being viewed is
                // not the one passed to the email controller.
                var model = document.Resolver.Resolve<ManuscriptDataModel>("TransientManuscriptDataModelName");

                // The copy leaves out the template and carries the calculation results, so the
                // sent document holds all calculated points.
                await document.ManuscriptData.CopyToWithoutTemplate(
                    model,
                    copyCalculationResult: true,
                    clearDocumentName: false,
                    newDocumentName: null,
                    calculationContext: null,
                    cancellationToken: cancellationToken)
                    .ConfigureAwait(true);

                cancellationToken.ThrowIfCancellationRequested();

                await m_emailController.SendDocument(model, document.Name, ".mbnd", cancellationToken).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Downloads the template source as XML, refreshing it only when the cache has expired, and
        /// deserializes it into load data. It validates that data before returning it.
        /// </summary>
        private async Task<ManuscriptDataModel.ManuscriptLoadData> CreateManuscriptLoadDataFromTemplate(TemplateReference template, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets these continuations run off the captured context.
            // HandleShowSeriesInformation awaits this method with ConfigureAwait(true), so it
            // still resumes on its own context.
            var templateDownloadResponse = await m_fileLoader.DownloadXmlFileAndDeserializeAsync<ManuscriptDataModel.ManuscriptLoadData>(template.Source, CachePreference.DownloadIfExpired, null, "config.general", cancellationToken).ConfigureAwait(false);
            // Result is passed a message prefix for a failed download and otherwise yields the
            // deserialized data.
            var data = templateDownloadResponse.Result("Failed to download document template. ");

            // Validation is awaited here, so the data is validated before the caller loads it.
            await data.Validate().ConfigureAwait(false);

            return data;
        }
    }
}

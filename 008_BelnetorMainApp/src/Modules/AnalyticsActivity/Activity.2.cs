/*
 * Hosts the analytics activity. It routes application commands, event-aggregator events and
 * messenger requests to the analytics, template-binder and preview documents held in the base
 * class's Documents collection. It also creates, opens, closes and saves those documents. Opening
 * flows through OpenFileLinks or the preview and template handlers into the private Open,
 * OpenTemplate, CreateNew and chart-resource helpers, each of which builds a document from
 * m_documentFactory and loads it before adding it to Documents. The close paths share one rule: a
 * document whose ReferenceCount is above zero is hidden instead of being removed and disposed.
 * Auto-recovery works both ways: Generate writes the active document id, and the nested loader
 * reads it back along with the saved documents.
 */
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Document.ManuscriptDataModel;
using ZallaRen.Analytics.PublishedAssetDtoService;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Services.ChartResourceFactory;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.AnalyticsProperties.TimeSeriesModel;
using ZallaRen.Analytics.Modules;
using ZallaRen.Analytics.Modules.Analytics.ChartRefresh;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.ClosingDocumentsDialog;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.DocumentTemplates;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels;
using ZallaRen.WpfClient.Modules.ActionBrowser;
using ZallaRen.WpfClient.PublishedAssets;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.ViewModels.Modules.Paging;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity.IIS.Annotations;
using Belnetor.MainApp.Modules.AnalyticsActivity.Menus;
using Belnetor.MainApp.Modules.AnalyticsActivity.ToolBar;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels.ClosingNotifications;
using Belnetor.MainApp.Modules.AutoRecovery;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Prism.Events;
using Telerik.Windows;
using Telerik.Windows.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
using DocumentIdentifier = Belnetor.MainApp.Modules.AutoRecovery.DocumentIdentifier;

namespace Belnetor.MainApp.Modules.AnalyticsActivity {
    public sealed class Activity : DocumentActivityBase, IAnalyticsActivity, IDocumentActivity, IActivity, ILinkTarget, IAutoSaveUser, IAutoSaver {
        /// <summary>
        /// Matched against the lower-cased extension in OpenFileLinks, and appended to the document
        /// name when ExecuteSendAsEmail mails a stored file.
        /// </summary>
        public const string DocumentExtension = ".mbnd";
        private readonly ILogger m_logger;
        private readonly IDocumentFactory m_documentFactory;
        private readonly IActivityManager m_activityManager;
        private readonly IUsageCounter m_usageCounter;
        private readonly IErrorSink m_errorSink;
        private readonly ISendDocumentAsEmailController m_emailController;
        private readonly IRecentFilesService m_recentFilesService;
        private readonly IProgressTrackerController m_progressTracker;
        /// <summary>
        /// Persisted view state: IsMaximized is kept as the inverse of its IsBrowseTreePinned, and
        /// IsAnalysisTreeCollapsed reads and writes it directly.
        /// </summary>
        private readonly IAnalyticsViewState m_state;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IClipboardAccessor m_clipboard;
        private readonly IStorageRepository m_storage;
        /// <summary>
        /// Built in the constructor over this activity's own Documents, so restored documents land
        /// in this list; OpenAutoSave reads its ActiveDocumentId once loading has been started.
        /// </summary>
        private readonly AnalyticsDocumentAutoSaveLoader m_autoSaveLoader;
        private readonly IAutoRecovery m_autoRecovery;
        private readonly ZallaRen.Common.IConverter           m_converter;
        private readonly ZallaRen.Analytics.Document.IDocumentUpgrade               m_documentUpgrade;
        private readonly IApplicationInformation                     m_applicationInformation;
        private readonly IAccountRoleSource                          m_accountRoleSource;
        /// <summary>
        /// Invoked on every filter-set and code-sample command rather than stored; the returned
        /// view model receives the command before the activation message is sent.
        /// </summary>
        private readonly Func<GenericSearchActivityViewModel>        m_search;
        private readonly Func<IDocumentStringStore>                  m_stringStoreFactory;
        private readonly ICalculatedSeriesLoader m_calculatedSeriesLoader;
        private readonly Func<ReplaceSeriesController> m_replaceSeriesController;
        private readonly ModalDialogHost m_modalDialogHost;
        private readonly ChartResourceFactory m_chartResourceFactory;
        private readonly IDefaultBrowser  m_browser;
        private readonly PublishedAssetDtoService m_publishedAssetService;
        private readonly IAmplifyConfiguration m_amplifyConfig;
        private readonly AssetRefreshController m_assetRefreshController;
        /// <summary>
        /// Last payload from EntitySelectedEvent, null until the first selection; OpenTemplate
        /// falls back to its TimeSeries entities when it ends up with no names to insert.
        /// </summary>
        private EntitySelectedPayload m_lastEntitiesSelectedPayload;

        /// <summary>
        /// Stores the services, seeds IsMaximized from the pinned state, hooks configuration
        /// reloads, builds the auto-save loader, then registers command handlers and subscriptions.
        /// The loader is created after the base constructor has run because it takes Resolver and
        /// Documents from the base.
        /// </summary>
        public Activity(
            IResolver resolver,
            ILogger logger,
            IActionSource actionSource,
            IDocumentCollection documentCollection,
            IDocumentFactory documentFactory,
            IResetManager resetManager,
            IShowHelpTopic showHelpTopic,
            IErrorSink errorSink,
            IActivityManager activityManager,
            IUsageCounter usageCounter,
            ISendDocumentAsEmailController emailController,
            IRecentFilesService recentFilesService,
            ICommandBarService commandBarService,
            IProgressTrackerController progressTracker,
            IAnalyticsViewState state,
            IEventAggregator eventAggregator,
            IClipboardAccessor clipboard,
            IStorageRepository storage,
            IAutoRecovery autoRecovery,
            ZallaRen.Common.IConverter converter,
            ZallaRen.Analytics.Document.IDocumentUpgrade documentUpgrade,
            IApplicationInformation applicationInformation,
            IAccountRoleSource accountRoleSource,
            Func<GenericSearchActivityViewModel> search,
            Func<IDocumentStringStore> stringStoreFactory,
            ICalculatedSeriesLoader calculatedSeriesLoader,
            Func<ReplaceSeriesController> replaceSeriesController,
            ModalDialogHost modalDialogHost,
            ChartResourceFactory chartResourceFactory,
            IDefaultBrowser browser,
            PublishedAssetDtoService publishedAssetService,
            IAmplifyConfiguration amplifyConfig,
            AssetRefreshController assetRefreshController) : base(
                resolver,
                "Analytics",
                actionSource,
                documentCollection,
                commandBarService) {
            ItemDescription = "analytics";
            m_logger = logger;
            m_documentFactory = documentFactory;
            m_usageCounter = usageCounter;
            m_errorSink = errorSink;
            m_activityManager = activityManager;
            m_emailController = emailController;
            m_recentFilesService = recentFilesService;
            m_progressTracker = progressTracker;
            m_state = state;
            m_eventAggregator = eventAggregator;
            m_clipboard = clipboard;
            m_storage = storage;
            m_autoRecovery = autoRecovery;
            m_converter = converter;
            m_documentUpgrade = documentUpgrade;
            m_applicationInformation = applicationInformation;
            m_accountRoleSource = accountRoleSource;
            m_search = search;
            m_stringStoreFactory = stringStoreFactory;
            m_calculatedSeriesLoader = calculatedSeriesLoader;
            m_replaceSeriesController = replaceSeriesController;
            m_modalDialogHost = modalDialogHost;
            m_chartResourceFactory = chartResourceFactory;
            m_browser = browser;
            m_publishedAssetService = publishedAssetService;
            m_amplifyConfig = amplifyConfig;
            m_assetRefreshController = assetRefreshController;
            // A pinned browse tree means the activity is not maximized; OnPropertyChanged writes
            // the inverse back, so the two values stay opposite.
            IsMaximized = !state.IsBrowseTreePinned;
            // Each configuration reload refreshes the manuscript of every data document through
            // ReloadConfiguration.
            resetManager.ReloadConfiguration += this.ReloadConfiguration;
            IsPrimary = true;
            m_autoSaveLoader = new AnalyticsDocumentAutoSaveLoader(m_documentFactory, Resolver, m_errorSink, Documents);

            // Save, Save As, close and duplicate each pair an execute handler with a can-execute
            // check defined below; most checks read Documents.ActiveDocument, so command
            // availability follows the active document.
            AddHandler(ApplicationCommands.New, this.ExecuteNew, this.CanExecuteNew);
            AddHandler(ApplicationCommands.Save, this.ExecuteSave, this.CanExecuteSave);
            AddHandler(ApplicationCommands.SaveAs, this.ExecuteSaveAs, this.CanExecuteSaveAs);
            AddHandler(CommonCommands.CloseDocument, ExecuteClose, CanExecuteClose);
            AddHandler(CommonCommands.CloseAllDocuments, ExecuteCloseAllDocuments, CanExecuteCloseAllDocuments);
            AddHandler(BelnetorCommands.DuplicateDocument, ExecuteDuplicate, CanExecuteDuplicate);
            AddHandler(ApplicationCommands.Help, x => showHelpTopic.Show("analyticsactivity"));
            AddHandler(CommonCommands.OpenAsStyleSheet, this.ExecuteOpenAsStyleSheet, this.CanExecuteOpenAsStyleSheet);
            AddHandler(CommonCommands.SendAsEmail, this.ExecuteSendAsEmail, this.CanExecuteSendAsEmail);
            AddHandler(CommonCommands.CopyDocumentPath, this.ExecuteCopyPath, this.CanExecuteCopyPath);

            // OpenPreview, DismissDocumentChangeNotification, OpenTemplate, ReplaceLast and the
            // search filter commands are registered without a can-execute delegate.
            AddHandler(CommonCommands.OpenPreview, this.ExecuteOpenPreview);
            AddHandler(CommonCommands.ReloadDocument, this.ExecuteReloadDocument, this.CanExecuteReloadDocument);
            AddHandler(CommonCommands.DoDocumentChangeNotification,
                this.ExecuteDoDocumentChangeNotification,
                this.CanExecuteDoDocumentChangeNotification);
            AddHandler(CommonCommands.DismissDocumentChangeNotification, this.ExecuteDismiss);
            AddHandler(CommonCommands.LocateDocumentInTree, this.ExecuteLocateDocumentInTree, this.CanExecuteLocateDocumentInTree);
            AddHandler(CommonCommands.OpenTemplate, this.OpenTemplate);
            AddHandler(EntityCommands.ReplaceLast, this.ExecuteReplaceLast);
            AddHandler(BelnetorCommands.ClearSearchFilterSet, ExecuteClear);
            AddHandler(BelnetorCommands.LoadSearchFilterSet, ExecuteLoadFilterSet);
            AddHandler(BelnetorCommands.SaveSearchFilterSetAs, ExecuteSaveFilterSet);
            AddHandler(CommonCommands.GenerateSearchCodeSample, HandleGenerateCodeSample);


            // Navigating the document browser to a directory sets IsMaximized to false, which
            // OnPropertyChanged turns into a pinned browse tree.
            eventAggregator.GetEvent<DocumentBrowserNavigateToDirectoryEvent>().Subscribe(
                _ => IsMaximized = false, ThreadOption.UIThread);

            // Prism's third argument, keepSubscriberReferenceAlive, is false here. Subscriptions
            // without ThreadOption.UIThread use Prism's default publisher-thread delivery.
            eventAggregator.GetEvent<ShowReplaceSeriesEvent>().Subscribe(this.HandleReplaceSeries,
                ThreadOption.UIThread, false);
            eventAggregator.GetEvent<ShowSeriesInformationEvent>().Subscribe(HandleShowSeriesInformation);

            eventAggregator.GetEvent<OpenDocumentAsPreviewEvent>().Subscribe(
                this.ExecuteOpenPreviewEvent, ThreadOption.UIThread);

            eventAggregator.GetEvent<OpenTemplateEvent>().Subscribe(this.OpenTemplate, ThreadOption.UIThread);
            eventAggregator.GetEvent<EntitySelectedEvent>().Subscribe(this.EntitySelected);
            eventAggregator.GetEvent<ExecuteDefaultActionEvent>().Subscribe(this.ExecuteDefaultAction);
            // WeakReferenceMessenger holds this activity weakly; HandleCanReplaceSeries answers
            // each request synchronously through payload.Reply.
            WeakReferenceMessenger.Default.Register<Activity, CanShowReplaceSeriesEvent>(this, HandleCanReplaceSeries);
        }

        /// <summary>
        /// The three filter-set handlers and HandleGenerateCodeSample share one shape: run the
        /// action on the search view model from m_search, then broadcast
        /// ActivateAnalyticsSearchEvent through the default messenger.
        /// </summary>
        private void ExecuteSaveFilterSet(object obj) {
            this.m_search.Invoke().Filtering.SaveCommand.Execute(null);
            WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
        }

        private void ExecuteLoadFilterSet(object obj) {
            // An Mri parameter loads that filter set directly, and IgnoreExceptions discards
            // failures of the returned task; any other value, null included, runs the interactive
            // LoadCommand.
            if (obj is Mri filter) {
                this.m_search.Invoke().Filtering.LoadExplicitFilterSet(filter).IgnoreExceptions();
            } else {
                this.m_search.Invoke().Filtering.LoadCommand.Execute(null);
            }
            WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
        }

        private void ExecuteClear(object obj) {
            this.m_search.Invoke().Filtering.ClearCommand.Execute(null);
            WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
        }
        private void HandleGenerateCodeSample(object arg) {
            this.m_search.Invoke().HandleGenerateCodeSample(arg);
            WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
        }

        /// <summary>
        /// Replaces template expressions in the active template binder using the same-expression
        /// replacement mode. Non-enumerable arguments are ignored, as are elements that are not
        /// IEntityIdentifier, and nothing happens when the active document is not a
        /// TemplateBinderDocument.
        /// </summary>
        private void ExecuteReplaceLast(object arg) {
            
            if (!(arg is IEnumerable<object> ids)) {
                return;
            }

            var documentView = Documents.ActiveDocument as TemplateBinderDocument;
            documentView?.ManuscriptView.AddTemplateExpressions(ids.OfType<IEntityIdentifier>(), AddOption.ReplaceTemplateExpressionsBySameExpressions);
        }

        /// <summary>
        /// Inserts a default-action payload's entities into a document, and acts only while this
        /// activity is current. Screener rows go into the active document or into a new one; other
        /// payload types go into the first template binder, or into the default template when none
        /// is open. Failures are reported through m_errorSink instead of propagating.
        /// </summary>
        private void ExecuteDefaultAction(ExecuteDefaultPayload payload) {
            // Maps held modifier keys to an add mode, checking Ctrl before Alt, so Ctrl+Alt gives
            // AddToUnderlyingList. A screener row with Alt held gives
            // ReplaceTemplateExpressionsBySameExpressions, one with no modifier falls through to
            // ReplaceTemplateExpressions, and any other payload type always gets
            // ReplaceTemplateExpressions.
            AddOption GetOption() {
                if (payload.DefaultType == DefaultType.SeriesUpdate) {
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                        return AddOption.AddToUnderlyingList;
                    }

                    if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) {
                        return AddOption.ReplaceTemplateExpressionsBySameExpressions;
                    }

                    return AddOption.ReplaceTemplateExpressions;
                }

                if (payload.DefaultType == DefaultType.ScreenerRow) {
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                        return AddOption.AddToUnderlyingList;
                    }

                    if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) {
                        return AddOption.ReplaceTemplateExpressionsBySameExpressions;
                    }
                }

                return AddOption.ReplaceTemplateExpressions;
            }

            try {
                if (this.m_activityManager.Current != this) {
                    return;
                }

                if (payload.DefaultType == DefaultType.ScreenerRow) {
                    // A screener row without primary names is ignored even when Entities is not
                    // empty.
                    if (payload.PrimaryNames == null || payload.PrimaryNames.Count == 0) {
                        return;
                    }

                    // With no active document, a new analytics document is created with the
                    // entities and marked clean. An active analytics document takes them as plain
                    // expressions, and a template binder uses the modifier-derived option. Other
                    // active document types are left untouched.
                    if (Documents.ActiveDocument == null) {
                        m_progressTracker.Await(
                            CreateNew(payload.Entities, false, CancellationToken.None),
                            null,
                            "Creating document");
                    } else if (Documents.ActiveDocument is AnalyticsDocument ad) {
                        ad.AddExpressions(payload.Entities);
                    } else if (Documents.ActiveDocument is TemplateBinderDocument tbd) {
                        tbd.ManuscriptView.AddTemplateExpressions(payload.Entities, GetOption());
                    }
                } else {
                    // The first template binder in the collection is used even when it is not the
                    // active document, and it is made active afterwards.
                    var activeDocument = Documents.OfType<TemplateBinderDocument>().FirstOrDefault();

                    if (activeDocument != null) {
                        activeDocument.ManuscriptView.AddTemplateExpressions(payload.Entities,
                            GetOption());
                        Documents.ActiveDocument = activeDocument;
                    } else {
                        // With no template binder open, OpenTemplate has no old identifiers to
                        // keep and so inserts the payload entities into the default template.
                        var settings = Resolver.Resolve<DocumentTemplateSettings>();

                        // ReSharper disable once PossiblyMistakenUseOfParamsMethod
                        m_progressTracker.Await(
                            OpenTemplate(settings.DefaultTemplate, payload.Entities, false),
                            null,
                            "Opening template");
                    }
                }
            } catch (Exception e) {
                this.m_errorSink.ReportError(e, "Failed to add expressions to document.");
            }
        }

        /// <summary>
        /// Only remembers the payload; OpenTemplate reads it later as a fallback.
        /// </summary>
        private void EntitySelected(EntitySelectedPayload payload) {
            m_lastEntitiesSelectedPayload = payload;
        }




        /// <summary>
        /// Publishes the path for the document browser to locate. A non-empty list of open-document
        /// items supplies its first item's path; otherwise the parameter, or the active document
        /// when the parameter is null, supplies its path, and null is published when that is not an
        /// IFileDocument.
        /// </summary>
        private void ExecuteLocateDocumentInTree(object param) {
            if (param is IList<OpenDocumentItemViewModel> openDocs && openDocs.Count > 0) {
                this.m_eventAggregator.GetEvent<DocumentBrowserLocateInTreeEvent>().Publish(openDocs[0].Path);
            } else {
                this.m_eventAggregator.GetEvent<DocumentBrowserLocateInTreeEvent>().Publish((param ?? ActiveDocument) is IFileDocument fileDocument ? fileDocument.Path : null);
            }
        }

        /// <summary>
        /// Enabled when the parameter or active document is a file document with a path, or when
        /// the parameter is a collection holding exactly one open-document item that has a path.
        /// </summary>
        private bool CanExecuteLocateDocumentInTree(object param) {
            if ((param ?? ActiveDocument) is IFileDocument document && document.Path != null) {
                return true;
            }

            if (param is Collection<OpenDocumentItemViewModel> {Count: 1} openDocs) {
                if (openDocs[0].Path == null) {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the fixed time-series information template with the payload's entities, replacing
        /// any template already open. The activity is activated first, and useNewEntities is true,
        /// so the payload entities win over those of an existing template binder.
        /// </summary>
        public void HandleShowSeriesInformation(ShowSeriesInformationEventPayload payload) {
            TaskUtilities.VerifyAccess();

            // Don't show if current activity is Browse activity
            if (this.m_activityManager.Current?.Name == "Browse") {
                return;
            }

            this.m_activityManager.Activate(this);

            Mri path = new Mri("quanovel://quanoveltemplatestore/quanovel/templatestore/Time series information.mbndp");
            // ReSharper disable once PossiblyMistakenUseOfParamsMethod
            m_progressTracker.Await(OpenTemplate(path, payload.Entities, true), null, "Opening template");
        }

        /// <summary>
        /// Command entry for OpenTemplate. An Mri opens that template with no entities. A numeric
        /// string picks a shortcut template from settings and is counted under its raw text: "3"
        /// opens ShortCut3, while "0" or "10" opens DefaultTemplate. Non-numeric strings and other
        /// types do nothing.
        /// </summary>
        private void OpenTemplate(object arg) {
            if (arg is Mri path) {
                // ReSharper disable once PossiblyMistakenUseOfParamsMethod
                m_progressTracker.Await(
                    OpenTemplate(path, Array.Empty<IEntityIdentifier>(), false),
                    null,
                    "Opening template");
            } else if (arg is string shortcut && int.TryParse(shortcut, out int number)) {
                var settings = Resolver.Resolve<DocumentTemplateSettings>();
                path = number switch {
                    1 => settings.ShortCut1,
                    2 => settings.ShortCut2,
                    3 => settings.ShortCut3,
                    4 => settings.ShortCut4,
                    5 => settings.ShortCut5,
                    6 => settings.ShortCut6,
                    7 => settings.ShortCut7,
                    8 => settings.ShortCut8,
                    9 => settings.ShortCut9,
                    _ => settings.DefaultTemplate
                };
                m_usageCounter.Increment("OpenQuickView.KeyboardShortcut." + shortcut);

                m_progressTracker.Await(
                    OpenTemplate(path, Array.Empty<IEntityIdentifier>(), false),
                    null,
                    "Opening template");
            }
        }

        /// <summary>
        /// Event entry for OpenTemplate: passes the event's template, entities and UseNewEntities
        /// flag, then activates this activity.
        /// </summary>
        private void OpenTemplate(OpenTemplateData data) {
            // ReSharper disable once PossiblyMistakenUseOfParamsMethod
            m_progressTracker.Await(
                OpenTemplate(data.Template, data.Entities, data.UseNewEntities),
                null,
                "Opening template");
            this.m_activityManager.Activate(this);
        }

        /// <summary>
        /// Replaces the template binder with a new one built from the template at path. When
        /// useNewEntities is false, the identifiers of the existing binder carry over as TimeSeries
        /// entities and names is used only when no binder exists. The old binder is closed only
        /// after the new one has loaded, and any failure is reported as a user error naming the
        /// path.
        /// </summary>
        public async Task OpenTemplate(Mri path, IEnumerable<IEntityIdentifier> names, bool useNewEntities = false) {
            TaskUtilities.VerifyAccess();

            var oldDocument = Documents.OfType<TemplateBinderDocument>().FirstOrDefault();
            try {
             
                // AddRange evaluates the lazy Select over the old binder's identifiers now, before
                // that binder is closed further down.
                var expressions = new List<IEntityIdentifier>();
                IEnumerable<IEntityIdentifier> expressionList;
                if (!useNewEntities) {
                    expressionList = oldDocument?.ManuscriptData.GetTemplateIdentifiers().Select((p) =>
                        EntityIdentifier.TimeSeries(p))
                        ?? names;
                } else {
                    expressionList = names;
                }
                expressions.AddRange(expressionList);
                names = expressions.AsCollection();

                var document = m_documentFactory.Create<TemplateBinderDocument>();
                // The template is read from storage and parsed before the old document is touched;
                // ConfigureAwait(true) resumes on the captured context, where Documents is then
                // changed.
                var documentContent = XDocument.Load((await m_storage.ReadTemplate(path).ConfigureAwait(true)).Data);
                document.Name = path.FileNameWithoutExtension;
               await document.Open(documentContent).ConfigureAwait(true);
                // For example, with no existing binder, empty names and a last selection holding
                // two TimeSeries and one other entity, the two TimeSeries entities are used; with
                // no selection yet, an empty array is used.
                if (!names.Any()) {
                    names = m_lastEntitiesSelectedPayload?.Entities?.Where((e) => e.EntityType == "TimeSeries") ?? Array.Empty<IEntityIdentifier>();
                }

                document.ManuscriptView.AddTemplateExpressions(names, AddOption.ReplaceTemplateExpressions);


                // ForceCloseDocument hides the old binder while it is still referenced and
                // disposes it otherwise.
                if (oldDocument != null) {
                    ForceCloseDocument(oldDocument);
                }

                this.Documents.Add(document);



                Documents.ActiveDocument = document;
            } catch (Exception e) {
                m_errorSink.ReportUserError(e, "Failed to open template: {0}", path);
            }
        }

        /// <summary>
        /// Builds an analytics document from presentation XML, going through ManuscriptLoadData
        /// into a ManuscriptDataModel and then copying it with macros pruned. The document is kept
        /// out of the document list, given the caller's id and returned as a shared reference. Null
        /// comes back when the copy failed, which CreateNewInternal has already reported.
        /// </summary>
        public IDocumentReference OpenEmbeddedPresentationDocument(XElement xml, string id) {
            var loadData = Resolver.Resolve<ManuscriptLoadData>();
            loadData.LoadFromXml(xml);
            var data = Resolver.Resolve<ManuscriptDataModel>();
            data.LoadFromData(loadData);
            var document = CreateNewInternal(data, "Embedded", pruneMacro: true, null);
            if (document == null) {
                return null;
            }
            document.ShowInDocumentList = false;
            document.SetId(id);
            return document.Share();
        }

        private void ExecuteOpenPreviewEvent(object parameter) {
            ExecuteOpenPreview(parameter);
            this.m_activityManager.Activate(this);
        }

        /// <summary>
        /// Shows a file as the single preview. Existing previews are force-closed first. A document
        /// already loaded from the file is reused: one that was hidden becomes a preview, while a
        /// visible one keeps its preview state. Otherwise Open loads the file as a preview without
        /// reloading.
        /// </summary>
        private void ExecuteOpenPreview(object parameter) {
            if (!(parameter is Mri filename)) {
                return;
            }

            // ToList takes a snapshot because ForceCloseDocument may remove previews from
            // Documents during the loop.
            foreach (var document in Documents.Where((d) => d.IsPreview).ToList()) {
                ForceCloseDocument(document);
            }

            var fileDocument = Documents.OfType<IFileDocument>().FirstOrDefault((doc) =>
                doc.IsLoadedFromPath(filename));

            if (fileDocument != null) {
                if (!fileDocument.ShowInDocumentList) {
                    fileDocument.IsPreview = true;
                }

                fileDocument.ShowInDocumentList = true;
                this.Documents.ActiveDocument = fileDocument;
            } else {
                this.Documents.ActiveDocument = Open(filename, CancellationToken.None, true, false);
            }
        }

        /// <summary>
        /// Reloads the parameter or, when it is null, the active document; only analytics and
        /// preview binder documents are handled, and CanExecuteReloadDocument also requires
        /// HasSource.
        /// </summary>
        private void ExecuteReloadDocument(object o) {
            if (o == null) {
                o = this.ActiveDocument;
            }
            if (o is AnalyticsDocument analyticsDocument) {
                analyticsDocument.Reload();
            } else if (o is PreviewBinderDocument previewBinderDocument) {
                previewBinderDocument.Reload();
            }
        }

        private bool CanExecuteReloadDocument(object o) {
            if (o == null) {
                o = this.ActiveDocument;
            }
            if (o is AnalyticsDocument analyticsDocument) {
                return analyticsDocument.HasSource;
            }
            if (o is PreviewBinderDocument previewBinderDocument) {
                return previewBinderDocument.HasSource;
            }
            return false;
        }

        protected override void OnIsInForegroundChanged() {
            base.OnIsInForegroundChanged();
        }

        /// <summary>
        /// Runs the pending change action of the given or active updatable document; ExecuteDismiss
        /// uses only the parameter, with no fallback to the active document.
        /// </summary>
        private void ExecuteDoDocumentChangeNotification(object o) {
            ((o ?? this.ActiveDocument) as IUpdatableFileDocument)?.DocumentChangeState.Execute();
        }

        private bool CanExecuteDoDocumentChangeNotification(object o) {
            return (o ?? this.ActiveDocument) is IUpdatableFileDocument;
        }

        private void ExecuteDismiss(object o) {
            (o as IUpdatableFileDocument)?.DocumentChangeState.DismissByUser();
        }

        /// <summary>
        /// Restores auto-saved documents through the loader and counts an auto-open when any
        /// document is visible. The saved active document is made active only if nothing is active
        /// yet and it is visible. The loader does not wait for its load tasks, so documents may
        /// still be loading when this returns.
        /// </summary>
        public void OpenAutoSave(XDocument[] documents) {
            TaskUtilities.VerifyAccess();
            m_autoSaveLoader.LoadAutoSaveDocuments(documents);
            if (Documents.Any(d => d.ShowInDocumentList)) {
                m_usageCounter.Increment("MainApp.AnalyticsActivity.AutoOpen");
            }

            if (Documents.ActiveDocument == null) {
                Documents.ActiveDocument =
                    Documents.FirstOrDefault(d => d.Id == m_autoSaveLoader.ActiveDocumentId && d.ShowInDocumentList);
            }
        }

        /// <summary>
        /// Lists the documents that would lose changes: dirty, visible file documents that are not
        /// embedded, not previews and not macro documents, each wrapped in an UnsavedFileDocument
        /// with storage and the error sink.
        /// </summary>
        public IEnumerable<IDirtyItem> GetUnsavedItems() {
            return Documents.Where(d => d is IFileDocument document && d.IsDocumentDirty && d.ShowInDocumentList && !document.IsEmbedded && !d.IsPreview && !IsMacroDocument(document))
                .Select(d => new UnsavedFileDocument((IFileDocument)d, m_storage, m_errorSink));
        }

        /// <summary>
        /// True when at least one visible analytics document is neither embedded nor a preview;
        /// template and preview binder documents do not count.
        /// </summary>
        public bool HasOpenItems => Documents.Any(
            d =>
                d is AnalyticsDocument { ShowInDocumentList: true, IsEmbedded: false, IsPreview: false });

        public IAutoRecovery GetAutoRecovery() {
            return m_autoRecovery;
        }

        public string ItemDescription { get; }

        /// <summary>
        /// Writes IsMaximized into the persisted state as the opposite of IsBrowseTreePinned before
        /// the base raises the change.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case nameof(IsMaximized):
                    // No need to sync IsAnalysisTreeCollapsed to state, it is automatically kept in sync via View.
                    m_state.IsBrowseTreePinned = !IsMaximized;
                    break;
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Backed by m_state rather than a field; a real change also raises IsMainViewMaximized
        /// because that getter depends on this value.
        /// </summary>
        public bool IsAnalysisTreeCollapsed {
            get => m_state.IsAnalysisTreeCollapsed;
            set {
                if (IsAnalysisTreeCollapsed == value) {
                    return;
                }

                m_state.IsAnalysisTreeCollapsed = value;
                OnPropertyChanged(nameof(IsAnalysisTreeCollapsed));
                OnPropertyChanged(nameof(IsMainViewMaximized));
            }
        }

        /// <summary>
        /// Maximized only when the base flag is set and the analysis tree is collapsed; the setter
        /// writes both, so setting false also expands the analysis tree.
        /// </summary>
        public override bool IsMainViewMaximized {
            get => base.IsMainViewMaximized && IsAnalysisTreeCollapsed;
            set {
                base.IsMainViewMaximized = value;
                IsAnalysisTreeCollapsed = value;

            }
        }

        /// <summary>
        /// The main menu view model receives the MRU manager registered under the filtergroupmru
        /// key.
        /// </summary>
        public override object CreateMenu() {
            return Resolver.Resolve<MainMenuViewModel>(Resolver.Resolve<IPinnableMruDocumentManager>("filtergroupmru")).View;
        }

        public override object CreateToolBar() {
            return Resolver.Resolve<ToolBarViewModel>().View;
        }

        public override IEnumerable<string> CommandBarPriority {
            get {
                return new[] {
                        "PresentationBar",
                        "ChartBar",
                        "ChartAnnotationBar",
                        "ChartSizeBar"
                };
            }
        }

        private static bool CanExecuteNew(object ignored) {
            return true;
        }

        /// <summary>
        /// Creates an empty analytics document under a cancellable progress operation. A failure is
        /// reported only if cancellation was not requested, so a user cancel stays silent.
        /// </summary>
        private void ExecuteNew(object ignored) {
            var tokenSource = new CancellationTokenSource();
            try {
                var createDocumentTask = CreateNew(Array.Empty<IEntityIdentifier>(), false, tokenSource.Token);
                m_progressTracker.Await(createDocumentTask, tokenSource, "Creating new document");
            } catch (Exception e) {
                if (tokenSource.IsCancellationRequested)
                    return; // User cancelled, no need to spam error log
                m_errorSink.ReportError(e, "Failed to create new document");
            }
        }

        /// <summary>
        /// Opens the default template with the given names; because useNewEntities is false, the
        /// identifiers of an open template binder take precedence over primNames.
        /// </summary>
        public async Task CreateTemplate(IEnumerable<IEntityIdentifier> primNames) {
            TaskUtilities.VerifyAccess();
            var settings = Resolver.Resolve<DocumentTemplateSettings>();
            await OpenTemplate(settings.DefaultTemplate, primNames, false).ConfigureAwait(true);
        }

        /// <summary>
        /// Builds a new analytics document: a SeriesList root analysis, a TimeChart added after the
        /// tree root and made primary, the default style sheet applied to it, then the expressions.
        /// The document joins Documents only after every step has succeeded; on any exception it is
        /// disposed and the exception rethrown.
        /// </summary>
        public async Task CreateNew(IEnumerable<IEntityIdentifier>
            primNames,
            bool isDirty,
            CancellationToken cancellationToken) {
            TaskUtilities.VerifyAccess();

            var document = m_documentFactory.Create<AnalyticsDocument>();
            try {
                var analysisProperties = DataModel.CreateNewAnalysis("SeriesList");
                document.ManuscriptData.AddRootAnalysis(analysisProperties);
                await document.ManuscriptView.AddAnalysisAfter(document.ManuscriptView.AnalysisTreeRoot,
                        Resolver.Resolve<IAnalysisInformation>("TimeChart"))
                    .ConfigureAwait(true);
                // The TimeChart just added is read back as the first child of the root and becomes
                // the primary analysis that the style sheet is applied to.
                var analysisId = document.ManuscriptData.AnalysisTreeRoot.Children.First().AnalysisId;
                document.ManuscriptData.PrimaryAnalysisId = analysisId;

                await document.ManuscriptView.ApplyDefaultStyleSheet(analysisId, cancellationToken).ConfigureAwait(true);
                if (primNames != null) {
                    document.ManuscriptView.AddExpressions(primNames, true);
                }

                // The dirty flag comes from the caller (ExecuteDefaultAction passes false) and is
                // set after the expressions are added, so adding them does not decide it.
                document.ManuscriptData.IsManuscriptDirty = isDirty;
                document.ManuscriptView.InitializePresentation(true);
            } catch (Exception) {
                document.Dispose();
                throw;
            }

            this.Documents.Add(document);
            this.Documents.ActiveDocument = document;
            // Auto-saving is enabled only once the document is in the collection and active.
            document.CanStartAutoSaving();
            m_usageCounter.Increment("MainApp.AnalyticsActivity.New");
        }

        /// <summary>
        /// Creates an embedded analytics document for a macro calculation of source, keeping macros
        /// (pruneMacro false) and applying the vintage. A name "X" on source "Doc" gives
        /// "Calculation: X in document Doc". Being embedded keeps it out of GetUnsavedItems and
        /// HasOpenItems.
        /// </summary>
        public void CreateNewFromMacro(ManuscriptDataModel model, string name, string originalName, AnalyticsDocument source, DateTimeOffset? vintage) {
            var doc = CreateNewInternal(model, "Calculation: " + name + " in document " + source.Name, false, vintage);
            if (doc == null) {
                return;
            }

            doc.ReferencedDocument = source.Share();
            doc.MacroName = name;
            doc.OriginalName = originalName;
            doc.ManuscriptData.IsManuscriptDirty = false;
            doc.IsEmbedded = true;
        }
        public void CreateNew(ManuscriptDataModel model, string name) {
            CreateNewInternal(model, name, true, null);
        }
        /// <summary>
        /// Shared by the embedded, macro and model-copy creators. The model is copied without its
        /// template and with hot links suppressed. A copy failure is reported and yields null after
        /// the document is disposed, while any later failure disposes and rethrows. The result
        /// starts clean, is added to Documents and becomes active.
        /// </summary>
        private AnalyticsDocument CreateNewInternal(ManuscriptDataModel model, string name, bool pruneMacro, DateTimeOffset? vintage) {
            var document = m_documentFactory.Create<AnalyticsDocument>();
            try {
                if (name != null) {
                    document.Name = name;
                }
                try {
                    m_progressTracker.Await(
                        model.CopyToWithoutTemplate(document.ManuscriptData, copyPositions: false,
                            suppressHotlinks: true, null, removeMacro: pruneMacro, vintage, null, CancellationToken.None),
                        null,
                        "Creating document...");
                } catch (Exception e) {
                    m_errorSink.ReportError(e);
                    document.Dispose();
                    return null;
                }

                document.ManuscriptData.IsManuscriptDirty = false;
                document.ManuscriptView.InitializePresentation(true);
            } catch (Exception) {
                document.Dispose();
                throw;
            }
            document.CanStartAutoSaving();
            this.Documents.Add(document);
            this.Documents.ActiveDocument = document;
            return document;
        }

        /// <summary>
        /// Opens each link according to its kind and returns the links it dealt with. Directories
        /// navigate the document browser and .mbnd files open as analytics documents. .mbndcalc
        /// files reuse an open calculation document or load a new one. .mbnda and .mbndc links
        /// refresh published content with the Refresh action and open a chart snapshot without it.
        /// Links with other extensions are left out of the result.
        /// </summary>
        public override async Task<IReadOnlyCollection<Mri>> OpenFileLinks(
            IReadOnlyCollection<Mri> links,
            CancellationToken cancellationToken) {
            TaskUtilities.VerifyAccess();

            var handled = new List<Mri>();
            var openedFiles = new List<Mri>();
            IDocument lastOpenedDocument = null;
            foreach (var fileOrDirectory in links) {
                // The comparison ignores case through invariant lower-casing, so Report.MBND gives
                // .mbnd and matches DocumentExtension.
                var extension = fileOrDirectory.FileExtension.ToLower(CultureInfo.InvariantCulture);
                try {
                    // The directory check comes first, so a directory is never dispatched by its
                    // extension.
                    if (fileOrDirectory is { IsDirectory: true } directory) {
                        m_eventAggregator.GetEvent<DocumentBrowserNavigateToDirectoryEvent>().Publish(directory);
                        handled.Add(directory);
                    } else if (fileOrDirectory is var file && extension == DocumentExtension) {
                        // reloadIfOpen is true, so an already-open clean document that changed on
                        // storage is reloaded.
                        lastOpenedDocument = Open(file, cancellationToken, false, true);
                        openedFiles.Add(file);
                        handled.Add(file);
                    } else if (extension == ".mbndcalc" &&
                        Documents.OfType<AnalyticsDocument>().FirstOrDefault(x => x.IsLoadedFromPath(fileOrDirectory)) is var openMacroDoc &&
                        openMacroDoc != null) {
                        // A calculation document that is already loaded is made visible again
                        // instead of being loaded twice.
                        lastOpenedDocument = openMacroDoc;
                        lastOpenedDocument.ShowInDocumentList = true;
                        handled.Add(fileOrDirectory);
                    } else if (extension == ".mbndcalc" && fileOrDirectory is var calcFile) {
                        // The loader returns the document at once together with its loading task.
                        // The document is added to Documents only after the task completes, and it
                        // is disposed if the task fails, before the outer catch reports the error.
                        var (document, task) = m_calculatedSeriesLoader.Open(calcFile, cancellationToken);
                        try {
                            await task.ConfigureAwait(true);
                            lastOpenedDocument = document;
                            this.Documents.Add(document);
                            openedFiles.Add(calcFile);
                            handled.Add(calcFile);
                        } catch (Exception) {
                            document?.Dispose();
                            throw;
                        }
                    } else if (extension == ".mbndc" && fileOrDirectory is var refreshChartResourceFile && refreshChartResourceFile.Action == Mri.ActionEnum.Refresh) {
                        try {
                            await m_assetRefreshController.ShowRefreshChartResourceDialog(refreshChartResourceFile).ConfigureAwait(true);
                        } catch (Exception ex) {
                            m_logger.LogError(ex, $"Failed to refresh chart resource {refreshChartResourceFile}");
                            m_errorSink.ReportUserError("Failed to refresh the requested resource, maybe it no longer exists.");
                        }
                        handled.Add(refreshChartResourceFile);
                    } else if (extension == ".mbnda" && fileOrDirectory is {ChartId: {} chartId } refreshAssetChartFile && refreshAssetChartFile.Action == Mri.ActionEnum.Refresh) {
                        try {
                            await m_assetRefreshController.RefreshChartInPublishedAsset(refreshAssetChartFile).ConfigureAwait(true);
                        } catch (Exception ex) {
                            m_logger.LogError(ex, $"Failed to refresh chart in asset {refreshAssetChartFile}");
                            m_errorSink.ReportUserError("Failed to refresh the chart in asset, maybe it no longer exists.");
                        }
                        handled.Add(refreshAssetChartFile);
                    } else if (extension == ".mbnda" && fileOrDirectory is var refreshAssetFile && refreshAssetFile.Action == Mri.ActionEnum.Refresh) {
                        try {
                            await m_assetRefreshController.RefreshPublishedAsset(refreshAssetFile).ConfigureAwait(true);
                        } catch (Exception ex) {
                            m_logger.LogError(ex, $"Failed to refresh asset {refreshAssetFile}");
                            m_errorSink.ReportUserError("Failed to refresh the asset, maybe it no longer exists.");
                        }
                        handled.Add(refreshAssetFile);
                    } else if (extension is ".mbnda" or ".mbndc" && fileOrDirectory is var chartResourceFile) {
                        try {
                            var doc = await CreateDocumentFromChartResource(chartResourceFile).ConfigureAwait(true);
                            this.Documents.Add(doc);
                            this.Documents.ActiveDocument = doc;
                        } catch (Exception ex) {
                            m_logger.LogError(ex, $"Failed to open asset chart resource snapshot {chartResourceFile}");
                            m_errorSink.ReportUserError("Failed to open the requested resource, maybe it no longer exists.");
                        }
                       handled.Add(chartResourceFile);
                    }
                } catch (Exception e) {
                    // A cancellation requested by the caller ends the loop and returns every link
                    // as handled, unprocessed ones included; any other error marks the link
                    // handled and is reported.
                    if (e.IsOperationCanceled() && cancellationToken.IsCancellationRequested)
                        return links;
                    handled.Add(fileOrDirectory);
                    m_errorSink.ReportError(e, "Failed to open '{0}'.", fileOrDirectory);
                }
            }

            // Only when a document was opened does the activity count the open, make the last
            // document active, activate itself and add the opened .mbnd and .mbndcalc files to the
            // recent list.
            if (lastOpenedDocument != null) {
                m_usageCounter.Increment("MainApp.AnalyticsActivity.Open");
                this.Documents.ActiveDocument = lastOpenedDocument;
                this.m_activityManager.Activate(this);
                m_recentFilesService.Add(openedFiles);
            }

            return handled;
        }

        /// <summary>
        /// Returns the document for file, loading it when needed. Loading is started but not
        /// awaited: ReportErrors observes the task, so the returned document may still be loading.
        /// A document already loaded from the path is reused; .mbndp paths get a
        /// PreviewBinderDocument and all other paths an AnalyticsDocument.
        /// </summary>
        private IDocument Open(Mri file, CancellationToken cancellationToken, bool asPreview, bool reloadIfOpen) {
            TaskUtilities.VerifyAccess();

            var fileDocument = this.Documents.OfType<IFileDocument>().FirstOrDefault((doc) => doc.IsLoadedFromPath(file));
            
            if (fileDocument != null) {
                // if user opens document directly, it is no longer preview
                fileDocument.IsPreview = false;

                // A hidden document, for example one that ForceCloseDocument kept because it was
                // still referenced, is reopened from the file before being shown again, and then
                // takes the requested preview state.
                if (!fileDocument.ShowInDocumentList) {
                    ReportErrors(fileDocument, fileDocument.Open(file, cancellationToken), m_errorSink,
                        () => string.Format(CultureInfo.InvariantCulture, "Failed to open {0}.", file));
                    fileDocument.ShowInDocumentList = true;
                    fileDocument.IsPreview = asPreview;
                } else if (fileDocument is AnalyticsDocument analyticsDocument) {
                    try {
                        // Reloads only when asked to, when the document has no unsaved changes and
                        // when storage reports a change, so local edits are not discarded here;
                        // reload failures are only warnings.
                        if (reloadIfOpen && !fileDocument.IsDocumentDirty) {
                            if (fileDocument is IDocumentWithUpdateCheck documentWithUpdateCheck &&
                                documentWithUpdateCheck.IsDocumentChangedOnStorage()) {
                                analyticsDocument.Reload(false);
                            }
                        }
                    } catch (Exception e) {
                        this.m_errorSink.ReportWarning(e, "Failed to reload document '{0}'.", fileDocument.Name);
                    }
                    // A link that names a presentation selects it, or reports it as missing when
                    // the manuscript has no such id.
                    if (file.PresentationId is { } id) {
                        if (analyticsDocument.ManuscriptData.Exists(id)) {
                            analyticsDocument.ManuscriptView.SelectedAnalysisId = id;
                        } else {
                            analyticsDocument.ReportMissingPresentation();
                        }
                    }
                }

                return fileDocument;
            }

            if (file.FileExtension == ".mbndp") {
                var previewBinderDocument = m_documentFactory.Create<PreviewBinderDocument>();
                previewBinderDocument.IsPreview = asPreview;
                ReportErrors(previewBinderDocument, previewBinderDocument.Open(file, cancellationToken), m_errorSink, () =>
                    string.Format(CultureInfo.InvariantCulture, "Failed to open {0}.", file));
                this.Documents.Add(previewBinderDocument);
                return previewBinderDocument;
            }

            // If Open throws synchronously, the new document is disposed and never reaches
            // Documents.
            var document = m_documentFactory.Create<AnalyticsDocument>();
            document.IsPreview = asPreview;
            try {
                ReportErrors(document, document.Open(file, cancellationToken), m_errorSink, () =>
                    string.Format(CultureInfo.InvariantCulture, "Failed to open {0}.", file));
            } catch (Exception) {
                document.Dispose();
                throw;
            }

            this.Documents.Add(document);
            return document;
        }

        /// <summary>
        /// Observes a loading task without the caller waiting on it. Errors that arrive after the
        /// document was disposed are dropped. A single-inner AggregateException is unwrapped, then
        /// user-type errors go to ReportUserError and all others to ReportError; the message
        /// factory runs only when an error is reported.
        /// </summary>
        private static async void ReportErrors(
            IFileDocument document, Task task, IErrorSink errorSink, Func<string> errorMessage) {
            try {
                // ConfigureAwait(false) lets the error handling run without returning to the
                // caller's context.
                await task.ConfigureAwait(false);
            } catch (Exception e) {
                if (document.Disposed)
                    return;

                if (e is AggregateException aggregateException) {
                    e = aggregateException.UnwrapIfSingle();
                }

                if (IsUserError(e)) {
                    errorSink.ReportUserError(e, errorMessage.Invoke());
                } else {
                    errorSink.ReportError(e, errorMessage.Invoke());
                }
            }
        }
        /// <summary>
        /// Errors treated as user-facing: user errors, access denial, invalid data and I/O
        /// failures, including IOException subclasses such as FileNotFoundException.
        /// </summary>
        private static bool IsUserError(Exception e) {
            return e is UserErrorException || e is UnauthorizedAccessException || e is InvalidDataException || e is IOException;
        }

        /// <summary>
        /// Closes every document when the activity closes. Each file document first gets
        /// BeforeSave. A document with a CloseRequestAction decides for itself, and any answer
        /// other than ContinueClosing stops the whole close; otherwise a dirty document in Normal
        /// mode is asked through Closing. Documents closed before a cancellation stay closed.
        /// </summary>
        public override CancelResult Closing(CloseMode mode) {
            // ToArray takes a snapshot because ForceCloseDocument removes items from Documents
            // during the loop.
            foreach (var document in Documents.ToArray()) {
                if (document is IFileDocument fileDocument) {
                    FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
                    fileDocument.BeforeSave();
                    // When the CloseRequestAction lets closing continue, continue skips
                    // ForceCloseDocument and ClosedRequestAction for this document.
                    if (fileDocument.CloseRequestAction != null) {
                        var result = fileDocument.CloseRequestAction(fileDocument, mode);
                        if (result == CancelResult.ContinueClosing)
                            continue;
                        return result;
                    }

                    // In modes other than Normal, dirty documents close without a prompt.
                    if (mode == CloseMode.Normal && fileDocument.IsDocumentDirty) {
                        var result = Closing(fileDocument);
                        if (result != CancelResult.ContinueClosing)
                            return result;
                    }
                }

                ForceCloseDocument(document);
                if (document is IFileDocument) {
                    ((IFileDocument)document).ClosedRequestAction?.Invoke(document);
                }
            }

            return CancelResult.ContinueClosing;
        }

        /// <summary>
        /// A document still referenced elsewhere is only hidden and taken out of preview; one with
        /// no references is removed and disposed.
        /// </summary>
        public void ForceCloseDocument(IDocument document) {
            if (document.ReferenceCount > 0) {
                document.ShowInDocumentList = false;
                document.IsPreview = false;
            } else {
                this.Documents.Remove(document);
                document.Dispose();
            }
        }

        /// <summary>
        /// Downloads the published asset's resource for one chart and builds an unsaved analytics
        /// document from its embedded XML. The JSON reply maps resource ids to encoded content,
        /// which ReadResource turns into an AssetDocument. The caller adds the returned document to
        /// Documents.
        /// </summary>
        private async Task<AnalyticsDocument> CreateDocumentFromChartResource(Mri path) {
            TaskUtilities.VerifyAccess();

            var id = path.ChartId.ToString();
            var command =
                $"ClientsFile?a=get_asset_resources&id={path.Id}&resource_ids={id.DocumentResource()}";

            // ConfigureAwait(false) lets the download, deserialisation and validation continue off
            // the caller's context.
            var resourceData = await Resolver.Resolve<IWebConnector>()
                .DownloadJsonAsync<JsonDocument[]>(command)
                .ConfigureAwait(false);
            // Only the first element of the reply is read; an empty reply throws here, and
            // OpenFileLinks catches and reports that.
            var json = resourceData[0];
            var dictionary = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
            var documentResource = PublishedAssetDtoService.ReadResource<AssetDocument>(dictionary[id.DocumentResource()]);

            var xDoc = XDocument.Load(new StringReader(documentResource.EmbeddedDataXml));

            var loadData = Resolver.Resolve<ManuscriptLoadData>();
            // The manuscript sits in a Document element, in the published-asset namespace, under
            // the root of the embedded XML.
            loadData.LoadFromXml(xDoc.Root.Element(ChartResourceFactoryBase.PublishedAssetXmlNamespace + "Document"));
            await loadData.Validate().ConfigureAwait(false);

            // Document creation and presentation set-up follow an await on the TaskScheduler
            // obtained from IForeground, rather than continuing from the earlier context-free
            // awaits.
            await Resolver.Resolve<IForeground>().TaskScheduler;

            var document = m_documentFactory.Create<AnalyticsDocument>();
            document.ManuscriptData.LoadFromData(loadData);
            document.ManuscriptView.InitializePresentation(true);
            document.Name = "Chart snapshot: " + path.ChartTitle;

            return document;
        }

        /// <summary>
        /// Writes the auto-save metadata read back by AnalyticsDocumentAutoSaveLoader: a document
        /// element wrapping metadata with ActiveDocumentId, the same path ReadMetaData follows.
        /// </summary>
        public XDocument Generate() {
            var root = new XElement(AutoSaveXmlInfo.XmlNamespace + "metadata");
            root.Add(new XElement(AutoSaveXmlInfo.XmlNamespace + "ActiveDocumentId", Documents.ActiveDocument?.Id));

            var topLevel = new XElement(AutoSaveXmlInfo.XmlNamespace + "document");
            topLevel.Add(root);

            return new XDocument(topLevel);
        }

        /// <summary>
        /// Save needs an active, loaded file document that is neither a macro document nor a
        /// preview binder.
        /// </summary>
        private bool CanExecuteSave(object ignored) {
            return CanExecuteSaveCore(Documents.ActiveDocument as IFileDocument);
        }

        /// <summary>
        /// Runs the focus change, BeforeSave and Save, then tells auto-recovery about the save; the
        /// same focus-then-BeforeSave order precedes Save As, Closing(CloseMode) and ExecuteClose.
        /// </summary>
        private void ExecuteSave(object ignored) {
            if (this.Documents.ActiveDocument is IFileDocument document) {
                FocusHelper.TriggerFocusChange(Application.Current.MainWindow);

                document.BeforeSave();
                document.Save();
                m_autoRecovery.DocumentSaved();
            }
        }

        /// <summary>
        /// Save As is also disabled when the document supplies its own SaveRequestAction, and
        /// ExecuteSaveAs checks that again.
        /// </summary>
        private bool CanExecuteSaveAs(object ignored) {
            var document = Documents.ActiveDocument as IFileDocument;
            return document != null && CanExecuteSaveCore(document) && document.SaveRequestAction == null;
        }

        private static bool CanExecuteSaveCore(IFileDocument document) {
            return document != null && document.State == DocumentState.Loaded && !IsMacroDocument(document) && !(document is PreviewBinderDocument);
        }

        private void ExecuteSaveAs(object ignored) {
            if (!(this.Documents.ActiveDocument is IFileDocument document) || document.SaveRequestAction != null) {
                return;
            }

            FocusHelper.TriggerFocusChange(Application.Current.MainWindow);

            document.BeforeSave();
            document.SaveAs();
        }

        private static bool IsMacroDocument(IFileDocument d) {
            return d is AnalyticsDocument doc && doc.IsMacroDocument;
        }

        /// <summary>
        /// With a parameter, the command is enabled for a document in this collection or for any
        /// document sequence, which ExecuteClose can route to close-all. Without one, it is enabled
        /// when a document is active.
        /// </summary>
        private bool CanExecuteClose(object parameter) {
            return parameter != null
                ? parameter is IDocument doc && Documents.Contains(doc) || parameter is IEnumerable<IDocument>
                : Documents.ActiveDocument != null;
        }

        /// <summary>
        /// Closes one document, or hands a sequence to ExecuteCloseAllDocuments when that command
        /// is enabled for it. A file document's CloseRequestAction, if set, takes over completely.
        /// Otherwise clean documents close at once and dirty ones only if Closing agrees. Errors
        /// are reported rather than thrown, since callers of this async void method have nothing to
        /// await.
        /// </summary>
        private async void ExecuteClose(object parameter) {
            TaskUtilities.VerifyAccess();

            if (parameter is IEnumerable<IDocument> list && this.CanExecuteCloseAllDocuments(list)) {
                this.ExecuteCloseAllDocuments(list);
                return;
            }

            try {
                var document = parameter as IDocument ?? Documents.ActiveDocument;
                if (document != null) {
                    var fileDocument = document as IFileDocument;

                    if (fileDocument != null) {
                        FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
                        fileDocument.BeforeSave();
                        if (fileDocument.CloseRequestAction != null) {
                            fileDocument.CloseRequestAction(fileDocument, CloseMode.Normal);
                            return;
                        }
                    }

                    if (fileDocument == null || !fileDocument.IsDocumentDirty || Closing(fileDocument) == CancelResult.ContinueClosing) {
                        if (document.ReferenceCount > 0) {
                            document.ShowInDocumentList = false;
                            
                            // A referenced document with a source is reopened from storage, which
                            // replaces its in-memory content for the remaining holders. A failed
                            // reopen is counted and logged without a user message.
                            if (fileDocument is { HasSource: true } && fileDocument.ReferenceCount > 0) {
                                try {
                                    await fileDocument.Open(fileDocument.Path, CancellationToken.None)
                                        .ConfigureAwait(true);
                                } catch (Exception e) {
                                    m_usageCounter.IncrementError("AnalyticsActivity.Close.ReloadDocument");
                                    m_logger.LogError(e, "Failed to reload document.");
                                }
                            }
                        } else {
                            // The using block disposes the document after it has been removed from
                            // the collection.
                            using (document) {
                                this.Documents.Remove(document);
                            }
                        }
                        fileDocument?.ClosedRequestAction?.Invoke(document);
                    }
                }
            } catch (Exception e) {
                m_errorSink.ReportError(e, "Failed to close document.");
            }
        }

        /// <summary>
        /// When the parameter is a single document to keep, at least two visible documents are
        /// needed for something to be closed; otherwise any visible document enables the command.
        /// </summary>
        private bool CanExecuteCloseAllDocuments(object arg) {
            return arg is IDocument ? VisibleDocuments.Count() > 1 : VisibleDocuments.Any();
        }

        private IEnumerable<IDocument> VisibleDocuments => Documents.Where((d) => d.ShowInDocumentList);

        /// <summary>
        /// Closes every document except those named by the parameter, which may be one document, a
        /// document sequence or a collection of open-document items. Unsaved changes are confirmed
        /// once, up front: a false dialog result or a single cancelled entry aborts before anything
        /// closes.
        /// </summary>
        private void ExecuteCloseAllDocuments(object excludeParameter) {
            TaskUtilities.VerifyAccess();

            FocusHelper.TriggerFocusChange(Application.Current.MainWindow);

            var exclude = new List<IDocument>();

            if (excludeParameter is IDocument exDoc) {
                exclude.Add(exDoc);
            }
            if (excludeParameter is IEnumerable<IDocument> exIEDoc) {
                exclude.AddRange(exIEDoc);
            }
            if (excludeParameter is Collection<OpenDocumentItemViewModel> exCollDoc) {
                exclude.AddRange(exCollDoc.Select((doc) => doc.Document));
            }

            // Only file documents are closed here, so other document types stay open; hidden dirty
            // documents are closed without being offered for saving.
            var originalDocuments = this.Documents.Where((d) => !exclude.Contains(d)).OfType<IFileDocument>().ToList();
            var docsWithChanges = originalDocuments.Where((d) => d.IsDocumentDirty && d.ShowInDocumentList).ToList();

            // With one dirty document that has no CloseRequestAction, Closing prompts for it. With
            // two dirty documents, the dialog lists both, and each document's CloseRequestAction
            // later receives AllQuiet instead of Normal.
            if (docsWithChanges.Count == 1 && docsWithChanges.First().CloseRequestAction == null) {
                if (Closing(docsWithChanges.First()) == CancelResult.AbortClosing) {
                    return;
                }
            } else if (docsWithChanges.Count > 1) {
                var dialog = Resolver.Resolve<IClosingDocumentsDialogController>();
                bool? koll = dialog.ShowDialog(docsWithChanges.Select((d) => new UnsavedFileDocument(d, m_storage, m_errorSink)));

                if (koll == false || dialog.OneDocumentCancelled) {
                    return;
                }
            }

            foreach (var document in originalDocuments) {
                // A CloseRequestAction that returns anything but ContinueClosing stops the loop
                // and leaves the remaining documents open.
                if (document.CloseRequestAction != null) {
                    if (document.CloseRequestAction(document, docsWithChanges.Count > 1 ? CloseMode.AllQuiet : CloseMode.Normal) !=
                        CancelResult.ContinueClosing) {
                        return;
                    }
                }
                if (document.ReferenceCount > 0) {
                    
                    ForceCloseDocumentLocal(document);
                } else {
                    using (document) {
                        this.Documents.Remove(document);
                    }
                }

                document.ClosedRequestAction?.Invoke(document);

                // Hides a referenced document and reopens it from its path when it has a source. A
                // missing file is only logged, while other reload errors are reported to the user.
                async void ForceCloseDocumentLocal(IFileDocument document) {
                    TaskUtilities.VerifyAccess();

                    document.ShowInDocumentList = false;

                    if (!document.HasSource) {
                        return;
                    }

                    try {
                        await document.Open(document.Path, CancellationToken.None)
                            .ConfigureAwait(true);
                    } catch (FileNotFoundException e) {
                        m_logger.LogError(e, "Failed to reload document.");
                    } catch (Exception e) {
                        m_errorSink.ReportError(e, "Failed to reload document.");
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate needs a loaded analytics document that belongs to this collection.
        /// </summary>
        private bool CanExecuteDuplicate(object parameter) {
            return (parameter ?? Documents.ActiveDocument) is AnalyticsDocument document && document.State == DocumentState.Loaded &&
                Documents.Contains(document);
        }

        /// <summary>
        /// Hands the manuscript data to the activity manager to create the copy; the usage count
        /// goes up whether or not that call threw.
        /// </summary>
        private void ExecuteDuplicate(object parameter) {
            if ((parameter ?? Documents.ActiveDocument) is AnalyticsDocument document) {
                try {
                    m_activityManager.CreateAnalyticsDocument(document.ManuscriptData);
                } catch (Exception e) {
                    m_errorSink.ReportError(e, "Duplicate document failed.");
                }
                m_usageCounter.Increment("MainApp.AnalyticsActivity.DuplicateDocument");
            }
        }


        /// <summary>
        /// Asks whether a dirty document may close. Deleted documents close without a prompt.
        /// Ordinary documents go through the base TryCloseDocument, while macro documents, which
        /// the save checks exclude, get an OK/Cancel box in which only OK lets closing continue.
        /// </summary>
        public CancelResult Closing(IFileDocument document) {
            if (document.State == DocumentState.Deleted) {
                return CancelResult.ContinueClosing;
            }

            if (!IsMacroDocument(document)) {
                return TryCloseDocument(document);
            }

            return MessageBoxFacade.ShowDialog(
                "Close document " + document.Name + "? Any modifications will be discarded.", "Quanovel",
                new (string, string)[] {
                    ("_OK", "ok"),
                    ("Cancel", null),
                },
                defaultResult: "ok") == "ok"
                ? CancelResult.ContinueClosing
                : CancelResult.AbortClosing;
        }

        /// <summary>
        /// Refreshes the manuscript of every data document after a configuration reload; other
        /// document types are skipped.
        /// </summary>
        private void ReloadConfiguration(object sender, EventArgs e) {
            foreach (var document in this.Documents) {
                (document as DataDocumentBase)?.ManuscriptData.RefreshAll();
            }
        }

        /// <summary>
        /// Style sheet export is offered only for a loaded analytics document whose primary
        /// analysis is set, exists and is one of the six chart kinds listed; Guid.Empty means no
        /// primary analysis has been set.
        /// </summary>
        private bool CanExecuteOpenAsStyleSheet(object ignored) {
            if (!(this.Documents.ActiveDocument is AnalyticsDocument document))
                return false;
            if (document.State != DocumentState.Loaded)
                return false;

            var id = document.ManuscriptData.PrimaryAnalysisId;
            if (id == Guid.Empty)
                return false;

            var analysis = document.ManuscriptData.GetAnalysisInformation(id);
            if (analysis == null)
                return false;

            switch (analysis.AnalysisName) {
                case "CategoryChart":
                case "OrdinalScatterChart":
                case "TimeChart":
                case "ScatterChart":
                case "OrdinalBarChart":
                case "OrdinalPieChart":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prefers a style sheet built by the active presentation, named after the selected
        /// analysis; otherwise one is built from the primary analysis properties. The sheet opens
        /// through the activity manager, and the usage key carries the analysis name, for example
        /// MainApp.AnalyticsActivity.OpenAsStyleSheet.TimeChart.
        /// </summary>
        private void ExecuteOpenAsStyleSheet(object ignored) {
            if (this.Documents.ActiveDocument is AnalyticsDocument document) {
                try {
                    AnalysisStyleSheet sheet;
                    string analysisName;

                    if (document.ManuscriptView.ActivePresentationViewModel is IStyleSheetFactory factory) {
                        sheet = factory.CreateStyleSheet();
                        analysisName = document.ManuscriptView.GetAnalysisInformation(document.ManuscriptView.SelectedAnalysisId)?.AnalysisName;
                    }
                    else {
                        sheet = new AnalysisStyleSheet(new[] { document.ManuscriptData.PrimaryAnalysisId }.Select(document.ManuscriptData.GetAnalysisProperties), m_converter, m_documentUpgrade, m_applicationInformation, m_stringStoreFactory);
                        analysisName = document.ManuscriptView.GetAnalysisInformation(document.ManuscriptData.PrimaryAnalysisId)?.AnalysisName;
                    }
                    m_usageCounter.Increment("MainApp.AnalyticsActivity.OpenAsStyleSheet." + analysisName);
                    this.m_activityManager.CreateNew(new AnalysisStyleSheetSource(sheet, analysisName));
                } catch (Exception e) {
                    m_errorSink.ReportError(e, "Open in style sheet editor failed.");
                }
            }
        }

        /// <summary>
        /// Sending needs the email controller to allow it, an active document that can save a copy,
        /// and a loaded state.
        /// </summary>
        private bool CanExecuteSendAsEmail(object ignored) {
            return m_emailController.CanSend && ActiveDocument is ISaveDocumentCopy &&
                ActiveDocument.State == DocumentState.Loaded;
        }

        /// <summary>
        /// A clean document with a source whose path resolves to a local file is sent as that file,
        /// with the extension appended to its name; any other document is passed as an
        /// ISaveDocumentCopy.
        /// </summary>
        private void ExecuteSendAsEmail(object ignored) {
            var storage = Resolver.Resolve<IStorageRepository>();
            if (ActiveDocument is IFileDocument fileDocument && !fileDocument.IsDocumentDirty && fileDocument.HasSource && storage.TryResolveLocalPath(fileDocument.Path, out var path)) {
                m_emailController.SendDocument(path, fileDocument.Name + Activity.DocumentExtension);
                return;
            }

            m_emailController.SendDocument((ISaveDocumentCopy)ActiveDocument, Activity.DocumentExtension);
        }

        /// <summary>
        /// The path comes from a file document or from the parameter itself as an Mri. The object
        /// cast compares with null without using any == overload on Mri. Paths in the premium store
        /// need the premium feature role.
        /// </summary>
        private bool CanExecuteCopyPath(object parameter) {
            var target = parameter ?? Documents.ActiveDocument;
            var path = target is IFileDocument fileDocument ? fileDocument.Path : target as Mri;
            if ((object)path == null) {
                return false;
            }

            if (!m_accountRoleSource.HasAccess("FeatureQuanovelPremium") && path.IsQuanovelPremiumStore()) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Puts the path on the file-store clipboard as a move operation whose source list holds
        /// only this path.
        /// </summary>
        private void ExecuteCopyPath(object parameter) {
            var path = ((parameter ?? Documents.ActiveDocument) as IFileDocument)?.Path ?? (parameter ?? Documents.ActiveDocument) as Mri;
            if (path == null) {
                return;
            }

            MoveOperation operation = new MoveOperation { SourceUriList = { path } };
            FileStoreClipboardManager.SetOperation(m_clipboard, m_storage, operation);
        }

        public void HandleReplaceSeries(ShowReplaceSeriesEventPayload payload) {
            m_replaceSeriesController.Invoke().HandleReplaceSeries(payload, this.Documents);
        }

        /// <summary>
        /// Replies true only for a loaded active analytics document whose model uses neither
        /// embedded series nor embedded lists.
        /// </summary>
        public void HandleCanReplaceSeries(Activity activity, CanShowReplaceSeriesEvent payload) {
            payload.Reply(this.Documents.ActiveDocument is AnalyticsDocument {State: DocumentState.Loaded, ManuscriptData: {} model} && !model.UsesEmbeddedSeries && !model.UsesEmbeddedLists);
        }

        /// <summary>
        /// Every change of active document is reported to auto-recovery, with this activity passed
        /// as both arguments.
        /// </summary>
        protected override void OnActiveDocumentChanged() {
            base.OnActiveDocumentChanged();
            m_autoRecovery.DocumentChanged(this, this);
        }

        IDocument IDocumentActivity.ActiveDocument => ActiveDocument;

        /// <summary>
        /// Restores documents from auto-save XML into the activity's collection. Each XML holds a
        /// document element with an analytics, series or metadata child. Documents are added at
        /// once, their loading runs as tasks, and any failures are reported together afterwards.
        /// </summary>
        private sealed class AnalyticsDocumentAutoSaveLoader {
            private readonly IDocumentFactory m_documentFactory;
            // Resolver needed to access IOC container e.g. for DocumentView construction in resolver.
            private readonly IResolver m_resolver;
            private readonly IErrorSink m_errorSink;
            private readonly IDocumentCollection m_documents;

            public AnalyticsDocumentAutoSaveLoader(
                IDocumentFactory documentFactory,
                IResolver resolver,
                IErrorSink errorSink,
                IDocumentCollection documents) {
                m_documentFactory = documentFactory;
                m_resolver = resolver;
                m_errorSink = errorSink;
                m_documents = documents;
            }

            public void LoadAutoSaveDocuments(IEnumerable<XDocument> documents) {
                TaskUtilities.VerifyAccess();

                // These tasks are for awaiting for xml loading to complete before giving the tasks to
                // ActivityManager and rethrowing errors to user.
                List<Task> tasks = new List<Task>();

                // Entries load in ascending order of their Index attribute, with a missing Index
                // treated as 0; OrderBy is stable, so ties keep their input order. A bad entry is
                // reported and the rest still load.
                foreach (var document in documents.OrderBy(doc => doc.Root?.Attribute(AutoSaveXmlInfo.XmlNamespace + "Index") is { } attribute ? (int)attribute : 0)) {
                    try {
                        var root = document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "document");
                        var analytics = root.Element(AutoSaveXmlInfo.XmlNamespace + "analytics");
                        if (analytics != null) {
                            m_documents.Add(OpenNormal(tasks, analytics));
                        } else {
                            var series = root.Element(AutoSaveXmlInfo.XmlNamespace + "series");
                            if (series != null) {
                                m_documents.Add(OpenSeries(tasks, series));
                            } else {
                                var metaData = root.Element(AutoSaveXmlInfo.XmlNamespace + "metadata");
                                if (metaData != null) {
                                    ReadMetaData(metaData);
                                } else {
                                    throw new InvalidOperationException("Invalid Xml tag when loading auto save document.");
                                }
                            }
                        }
                    } catch (Exception e) {
                        m_errorSink.ReportError(e);
                    }
                }

                // The continuation runs on the default scheduler once every task has finished, and
                // t.Exception is null when none faulted.
                if (tasks.Count > 0) {
                    Task.WhenAll(tasks).ContinueWith(t => {
                        if (t.Exception == null) return;
                        List<Exception> exceptions = new List<Exception>(); // To create a user facing error for user errors
                        foreach (var task in tasks) {
                            if (task.IsFaulted) {
                                var exception = task.Exception;
                                if (exception is AggregateException aggregateException) {
                                    exception = aggregateException.UnwrapIfSingle();
                                }
                                // User-type errors are gathered into one combined message, while
                                // all others are reported one by one; two missing files, for
                                // example, give one user error listing both messages, one per
                                // line.
                                if (Activity.IsUserError(exception)) {
                                    //not spam with log entries that are caused by user
                                    exceptions.Add(exception);
                                } else {
                                    m_errorSink.ReportError(exception, "An auto saved document could not be opened.");
                                }
                            }
                        }

                        if (exceptions.Count > 0) {
                            if (exceptions.Count == 1) {
                                m_errorSink.ReportUserError(exceptions[0],
                                    "An auto saved document could not be opened.");
                            } else {
                                m_errorSink.ReportUserError(new AggregateException(exceptions),
                                    "Some auto saved documents could not be opened.\n" +
                                    string.Join(Environment.NewLine,
                                        exceptions.Select((ex) => ex.Message)));
                            }
                        }
                    }, TaskScheduler.Default);
                }
            }

            public string ActiveDocumentId { get; private set; }

            /// <summary>
            /// A clean series document is reopened from its stored path; a dirty one is loaded from
            /// the saved XML, which keeps its unsaved changes.
            /// </summary>
            private IFileDocument OpenSeries(List<Task> tasks, XElement document) {
                var path = (string)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Path");
                var isDocumentDirty = (bool)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "IsDocumentDirty");
                ICalculatedSeriesLoader loader = m_resolver.Resolve<ICalculatedSeriesLoader>();

                var file = new Mri(path);
                IFileDocument doc;
                Task task;
                if (!isDocumentDirty) {
                    (doc, task) = loader.Open(file, CancellationToken.None);
                } else {
                    (doc, task) = loader.LoadAutoSave(document, file);
                }
                tasks.Add(task);
                return doc;

            }

            /// <summary>
            /// The analytics document is returned before its auto-save XML has finished loading,
            /// and its task joins the shared list.
            /// </summary>
            private AnalyticsDocument OpenNormal(List<Task> tasks, XElement document) {
                var doc = m_documentFactory.Create<AnalyticsDocument>();
                var task = doc.LoadAutoSaveXml(document);
                tasks.Add(task);
                return doc;
            }

            /// <summary>
            /// Stores the saved active document id, which OpenAutoSave matches against the restored
            /// documents.
            /// </summary>
            private void ReadMetaData(XElement data) {
                ActiveDocumentId = (string)data.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "ActiveDocumentId");
            }
        }
    }
}

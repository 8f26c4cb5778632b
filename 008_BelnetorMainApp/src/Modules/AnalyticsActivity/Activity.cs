/*
 * Runs the analytics document activity. It keeps one collection of open documents: analytics
 * documents, template binder documents, preview binder documents and calculated-series documents.
 * Routed commands, event-aggregator subscriptions and messenger messages are wired to handlers
 * that create, open, preview, save, close, duplicate and export those documents. Incoming links go
 * through OpenFileLinks, which dispatches by file extension and link action to Open, the
 * calculated-series loader, the asset refresh controller or CreateDocumentFromChartResource, and
 * then activates the last document it opened. Every close path shares one rule: a document whose
 * ReferenceCount is above zero is only hidden from the document list, and any other document is
 * removed and disposed. Auto-save state goes out through Generate and comes back through
 * OpenAutoSave and the nested AnalyticsDocumentAutoSaveLoader, and most entry points call
 * TaskUtilities.VerifyAccess, so they expect the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using static ZallaRen.Analytics.Document.ManuscriptDataModel;
using ZallaRen.Analytics.PublishedAssetDtoService;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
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
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.ClosingDocumentsDialog;
using ZallaRen.WpfClient.Modules.DocumentTemplates;
using ZallaRen.WpfClient.Modules.EntityBrowser;
using ZallaRen.WpfClient.Modules.ActionBrowser;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Modules.OpenDocuments.ViewModels;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.PublishedAssets;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using CommunityToolkit.Mvvm.Messaging;
using JetBrains.Annotations;
using Prism.Events;
using Prism.Regions;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
  /// <summary>
  /// Besides its routed command handlers, the class receives
  /// DocumentBrowserNavigateToDirectoryEvent from the weak-reference messenger, through its
  /// IRecipient implementation and the RegisterAll call in the constructor.
  /// </summary>
  [UsedImplicitly]
  public sealed class Activity : DocumentActivityBase, IAnalyticsActivity, IDocumentActivity, IActivity, ILinkTarget,
    IAutoSaveUser, IAutoSaver, IRecipient<DocumentBrowserNavigateToDirectoryEvent>
  {
    /// <summary>
    /// OpenFileLinks compares this against the lower-cased link extension, so matching links open
    /// as analytics documents. It is also the attachment suffix in ExecuteSendAsEmail and the file
    /// filter for the chart upload dialog.
    /// </summary>
    public const string DocumentExtension = ".mbnd";
    private readonly ILogger m_logger;
    private readonly IDocumentFactory m_documentFactory;
    private readonly IDocumentManager m_documentManager;
    private readonly IActivityManager m_activityManager;
    private readonly IUsageCounter m_usageCounter;
    private readonly IErrorSink m_errorSink;
    private readonly ISendDocumentAsEmailController m_emailController;
    private readonly IRecentFilesService m_recentFilesService;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IAnalyticsViewState m_state;
    private readonly IClipboardAccessor m_clipboard;
    private readonly IStorageRepository m_storage;
    /// <summary>
    /// Built in the constructor rather than injected, because it needs the base class's Resolver
    /// and Documents. It keeps the active document id read from auto-save metadata until
    /// OpenAutoSave uses it.
    /// </summary>
    private readonly AnalyticsDocumentAutoSaveLoader m_autoSaveLoader;
    private readonly IAutoRecovery m_autoRecovery;
    private readonly IConverter m_converter;
    private readonly IDocumentUpgrade m_documentUpgrade;
    private readonly IFileStoreController m_fileStoreController;
    private readonly IApplicationInformation m_applicationInformation;
    private readonly IAccountRoleSource m_accountRoleSource;
    private readonly IAmplifyConfiguration m_amplifyConfiguration;
    private readonly AmplifyAccess m_amplifyAccess;
    /// <summary>
    /// Each call to this delegate resolves the search view model that the filter-set and
    /// code-sample handlers drive.
    /// </summary>
    private readonly Func<GenericSearchActivityViewModel> m_search;
    private readonly Func<ZallaRen.Analytics.Document.IDocumentStringStore> m_stringStoreFactory;
    private readonly ICalculatedSeriesLoader m_calculatedSeriesLoader;
    /// <summary>
    /// Invoked once for each ShowReplaceSeriesEvent, and the current document collection is passed
    /// to the controller it returns.
    /// </summary>
    private readonly Func<ReplaceSeriesController> m_replaceSeriesController;
    private readonly ModalDialogHost m_modalDialogHost;
    private readonly ChartResourceFactory m_chartResourceFactory;
    private readonly IDefaultBrowser m_browser;
    private readonly PublishedAssetDtoService m_publishedAssetService;
    private readonly IAmplifyConfiguration m_amplifyConfig;
    private readonly AssetRefreshController m_assetRefreshController;
    /// <summary>
    /// Last payload received from EntitySelectedEvent, and null until the first selection.
    /// OpenTemplate falls back to its time-series entities when no names were given and no open
    /// template binder document supplies any.
    /// </summary>
    private EntitySelectedPayload m_lastEntitiesSelectedPayload;

    public Activity(
      IResolver resolver,
      ILogger logger,
      IActionSource actionSource,
      IDocumentCollection documentCollection,
      IDocumentFactory documentFactory,
      IDocumentManager documentManager,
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
      IConverter converter,
      IDocumentUpgrade documentUpgrade,
      IFileStoreController fileStoreController,
      IApplicationInformation applicationInformation,
      IAccountRoleSource accountRoleSource,
      IAmplifyConfiguration amplifyConfiguration,
      AmplifyAccess amplifyAccess,
      Func<GenericSearchActivityViewModel> search,
      Func<ZallaRen.Analytics.Document.IDocumentStringStore> stringStoreFactory,
      ICalculatedSeriesLoader calculatedSeriesLoader,
      Func<ReplaceSeriesController> replaceSeriesController,
      ModalDialogHost modalDialogHost,
      ChartResourceFactory chartResourceFactory,
      IDefaultBrowser browser,
      PublishedAssetDtoService publishedAssetService,
      IAmplifyConfiguration amplifyConfig,
      AssetRefreshController assetRefreshController)
      : base(resolver, "Analytics", actionSource, documentCollection, commandBarService)
    {
      ItemDescription = "analytics";
      m_logger = logger;
      m_documentFactory = documentFactory;
      m_documentManager = documentManager;
      m_usageCounter = usageCounter;
      m_errorSink = errorSink;
      m_activityManager = activityManager;
      m_emailController = emailController;
      m_recentFilesService = recentFilesService;
      m_progressTracker = progressTracker;
      m_state = state;
      m_clipboard = clipboard;
      m_storage = storage;
      m_autoRecovery = autoRecovery;
      m_converter = converter;
      m_documentUpgrade = documentUpgrade;
      m_fileStoreController = fileStoreController;
      m_applicationInformation = applicationInformation;
      m_accountRoleSource = accountRoleSource;
      m_amplifyConfiguration = amplifyConfiguration;
      m_amplifyAccess = amplifyAccess;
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
      // IsMaximized starts as the inverse of the stored pinned state. OnPropertyChanged writes
      // later changes back, so the two stay in step in both directions.
      IsMaximized = !state.IsBrowseTreePinned;
      // On a configuration reload, every data document refreshes its manuscript data; see
      // ReloadConfiguration.
      resetManager.ReloadConfiguration += ReloadConfiguration;
      IsPrimary = true;
      // Has to come after the base constructor has run, because it captures the base class's
      // Resolver and Documents.
      m_autoSaveLoader = new AnalyticsDocumentAutoSaveLoader(m_documentFactory, Resolver, m_errorSink, Documents);

      // Routed command bindings. Each binding pairs an execute handler with an optional
      // can-execute predicate; the Help topic key is passed straight to showHelpTopic.
      AddHandler(ApplicationCommands.New, ExecuteNew, CanExecuteNew);
      AddHandler(ApplicationCommands.Save, ExecuteSave, CanExecuteSave);
      AddHandler(ApplicationCommands.SaveAs, ExecuteSaveAs, CanExecuteSaveAs);
      AddHandler(ApplicationCommands.Help, _ => showHelpTopic.Show("analyticsactivity"));
      AddHandler(CommonCommands.CloseDocument, ExecuteClose, CanExecuteClose);
      AddHandler(CommonCommands.CloseAllDocuments, ExecuteCloseAllDocuments, CanExecuteCloseAllDocuments);
      AddHandler(BelnetorCommands.DuplicateDocument, ExecuteDuplicate, CanExecuteDuplicate);
      AddHandler(CommonCommands.OpenAsStyleSheet, ExecuteOpenAsStyleSheet, CanExecuteOpenAsStyleSheet);
      AddHandler(CommonCommands.SendAsEmail, ExecuteSendAsEmail, CanExecuteSendAsEmail);
      AddHandler(CommonCommands.CopyDocumentPath, ExecuteCopyPath, CanExecuteCopyPath);
      AddHandler(CommonCommands.OpenPreview, ExecuteOpenPreview);
      AddHandler(CommonCommands.ReloadDocument, ExecuteReloadDocument, CanExecuteReloadDocument);
      AddHandler(CommonCommands.DoDocumentChangeNotification, ExecuteDoDocumentChangeNotification,
        CanExecuteDoDocumentChangeNotification);
      AddHandler(CommonCommands.DismissDocumentChangeNotification, ExecuteDismiss);
      AddHandler(CommonCommands.LocateDocumentInTree, ExecuteLocateDocumentInTree, CanExecuteLocateDocumentInTree);
      AddHandler(BelnetorCommands.OpenAsAnalytics, ExecuteOpenAsAnalytics, CanExecuteOpenAsAnalytics);
      AddHandler(CommonCommands.OpenTemplate, OpenTemplate);
      AddHandler(EntityCommands.ReplaceLast, ExecuteReplaceLast);
      AddHandler(BelnetorCommands.ClearSearchFilterSet, ExecuteClear);
      AddHandler(BelnetorCommands.LoadSearchFilterSet, ExecuteLoadFilterSet);
      AddHandler(BelnetorCommands.SaveSearchFilterSetAs, ExecuteSaveFilterSet);
      AddHandler(CommonCommands.GenerateSearchCodeSample, HandleGenerateCodeSample);
      AddHandler(CommonCommands.UploadChartsToAmplify, ExecuteUploadChartsToAmplify, CanExecuteUploadChartsToAmplify);
      // Marshalled to the UI thread. The false argument means Prism holds the subscriber weakly,
      // so the subscription does not by itself keep the activity alive.
      eventAggregator.GetEvent<ShowReplaceSeriesEvent>().Subscribe(HandleReplaceSeries, ThreadOption.UIThread, false);
      // Uses Prism's default publisher-thread delivery. HandleShowSeriesInformation calls
      // VerifyAccess, so this event has to be published from the UI thread.
      eventAggregator.GetEvent<ShowSeriesInformationEvent>().Subscribe(HandleShowSeriesInformation);
      eventAggregator.GetEvent<OpenDocumentAsPreviewEvent>().Subscribe(ExecuteOpenPreviewEvent, ThreadOption.UIThread);
      eventAggregator.GetEvent<OpenTemplateEvent>().Subscribe(OpenTemplate, ThreadOption.UIThread);
      // EntitySelected only stores the payload, so it runs on whichever thread publishes the
      // event.
      eventAggregator.GetEvent<EntitySelectedEvent>().Subscribe(EntitySelected);
      eventAggregator.GetEvent<ExecuteDefaultActionEvent>().Subscribe(ExecuteDefaultAction);
      // Registers the CanShowReplaceSeriesEvent handler so that requests get a reply from this
      // activity. RegisterAll then subscribes each IRecipient interface the class implements, here
      // DocumentBrowserNavigateToDirectoryEvent.
      WeakReferenceMessenger.Default.Register<Activity, CanShowReplaceSeriesEvent>(this, HandleCanReplaceSeries);
      WeakReferenceMessenger.Default.RegisterAll(this);
    }

    /// <summary>
    /// Enabled in two cases: the active document is a template binder document, or the preview view
    /// active in the document region has a selected presentation whose ActualDocumentPath is set.
    /// </summary>
    private bool CanExecuteOpenAsAnalytics(object arg)
    {
      if (Documents.ActiveDocument is TemplateBinderDocument)
      {
        return true;
      }

      var previewDocument = GetPreviewDocument();
      if (previewDocument?.Selection.SelectedItem is PresentationViewProperties item
        && item.ActualDocumentPath != null)
      {
        return true;
      }

      return false;
    }

    private void ExecuteOpenAsAnalytics(object arg)
    {
      // A template binder document is reopened as a regular document through the OpenDocument
      // command, and the preview branch below is skipped.
      if (Documents.ActiveDocument is TemplateBinderDocument doc)
      {
        m_usageCounter.Increment("MainApp.AnalyticsActivity.OpenAsAnalytics");
        CommonCommands.OpenDocument.Execute(doc, null);
        return;
      }

      var previewDocument = GetPreviewDocument();
      // The selected presentation's path has to be an Mri. Otherwise the method returns without
      // opening anything or counting usage.
      if (previewDocument?.Selection.SelectedItem is not PresentationViewProperties item
        || item.ActualDocumentPath is not Mri mri)
      {
        return;
      }

      var presentationId = item.PresentationId;
      try
      {
        // Passes the presentation id along with the path so that presentation can be selected
        // after opening. A failure is reported, but the usage counter below still increments.
        Resolver.Resolve<IDocumentManager>().OpenDocument(mri, presentationId);
      }
      catch (Exception e)
      {
        m_errorSink.ReportError(e, "Open as analytics failed.");
      }

      m_usageCounter.Increment("MainApp.AnalyticsActivity.OpenAsAnalytics");
    }

    /// <summary>
    /// Looks only at the first active view of the region named DocumentRegion. It returns that
    /// view's view model when the view is a PreviewBinderDocumentView whose DataContext is a
    /// PreviewBinderDocumentViewModel, and null otherwise.
    /// </summary>
    private PreviewBinderDocumentViewModel GetPreviewDocument()
    {
      {
        var view = Resolver.Resolve<IRegionManager>().Regions["DocumentRegion"].ActiveViews.FirstOrDefault();
        if (view is PreviewBinderDocumentView { DataContext: PreviewBinderDocumentViewModel vm })
        {
          return vm;
        }

        return null;
      }
    }

    /// <summary>
    /// Each filter-set handler delegates to the search view model's Filtering object and then sends
    /// ActivateAnalyticsSearchEvent, which brings the search UI forward.
    /// </summary>
    private void ExecuteSaveFilterSet(object obj)
    {
      m_search().Filtering.SaveCommand.Execute(null);
      WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
    }

    private void ExecuteLoadFilterSet(object obj)
    {
      if (obj is Mri mri)
      {
        // The returned task is discarded after IgnoreExceptions and not awaited, so the activation
        // message below is sent before the explicit filter set has finished loading.
        _ = m_search().Filtering.LoadExplicitFilterSet(mri).IgnoreExceptions();
      }
      else
      {
        // Without an Mri argument, LoadCommand runs with no parameter.
        m_search().Filtering.LoadCommand.Execute(null);
      }

      WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
    }

    private void ExecuteClear(object obj)
    {
      m_search().Filtering.ClearCommand.Execute(null);
      WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
    }

    private void HandleGenerateCodeSample(object arg)
    {
      m_search().HandleGenerateCodeSample(arg);
      WeakReferenceMessenger.Default.Send(new ActivateAnalyticsSearchEvent());
    }

    /// <summary>
    /// Takes any enumerable of objects, passes on only its IEntityIdentifier items, and acts only
    /// when the active document is a template binder document; there the items replace the last
    /// template expression.
    /// </summary>
    private void ExecuteReplaceLast(object arg)
    {
      if (arg is not IEnumerable<object> names)
      {
        return;
      }

      if (Documents.ActiveDocument is TemplateBinderDocument doc)
      {
        doc.ManuscriptView.AddTemplateExpressions(names.OfType<IEntityIdentifier>(), AddOption.ReplaceLast);
      }
    }

    /// <summary>
    /// Ignores the event unless this activity is the current one. Binder defaults need at least one
    /// primary name: with no active document a new analytics document is created from the entities,
    /// an active analytics document gets them as expressions, and a template binder document gets
    /// them as template expressions. Every other default type goes to the first template binder
    /// document, or opens the default template when none is open.
    /// </summary>
    private void ExecuteDefaultAction(ExecuteDefaultPayload payload)
    {
      try
      {
        if (((IActivityRegister)m_activityManager).Current != this)
        {
          return;
        }

        if (payload.DefaultType == DefaultType.Binder)
        {
          if ((payload.PrimaryNames == null) || (payload.PrimaryNames.Count == 0))
          {
            return;
          }

          if (Documents.ActiveDocument == null)
          {
            // isDirty false makes the new document start clean, so it is not counted as unsaved
            // until the user edits it.
            m_progressTracker.Await(CreateNew(payload.Entities, false, CancellationToken.None),
              message: "Creating document");
          }
          else if (Documents.ActiveDocument is AnalyticsDocument doc)
          {
            doc.AddExpressions(payload.Entities);
          }
          else if (Documents.ActiveDocument is TemplateBinderDocument document)
          {
            document.ManuscriptView.AddTemplateExpressions(payload.Entities, GetOption());
          }
        }
        else
        {
          // Takes the first template binder document in the collection, which need not be the
          // active one, and then makes it active.
          var activeDoc = Documents.OfType<TemplateBinderDocument>().FirstOrDefault();
          if (activeDoc != null)
          {
            activeDoc.ManuscriptView.AddTemplateExpressions(payload.Entities, GetOption());
            Documents.ActiveDocument = activeDoc;
          }
          else
          {
            var settings = Resolver.Resolve<DocumentTemplateSettings>();
            m_progressTracker.Await(OpenTemplate(settings.DefaultTemplate, payload.Entities, false),
              message: "Opening template");
          }
        }
      }
      catch (Exception e)
      {
        // Errors raised while dispatching are reported here instead of being propagated to the
        // event aggregator.
        m_errorSink.ReportError(e, "Failed to add expressions to document.");
      }

      // Reads the modifier keys at the moment the event is handled. Ctrl inserts after the current
      // selection, Alt replaces the last expression, and otherwise the entities are appended. Ctrl
      // is checked first, so Ctrl+Alt gives AddAfterCurrentSelection. TemplateExpression and
      // Binder use the same mapping, and any other type always appends.
      AddOption GetOption()
      {
        if (payload.DefaultType == DefaultType.TemplateExpression)
        {
          if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
          {
            return AddOption.AddAfterCurrentSelection;
          }

          if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
          {
            return AddOption.ReplaceLast;
          }

          return AddOption.Append;
        }

        if (payload.DefaultType == DefaultType.Binder)
        {
          if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
          {
            return AddOption.AddAfterCurrentSelection;
          }

          if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
          {
            return AddOption.ReplaceLast;
          }
        }

        return AddOption.Append;
      }
    }

    private void EntitySelected(EntitySelectedPayload payload)
    {
      m_lastEntitiesSelectedPayload = payload;
    }

    /// <summary>
    /// A non-empty list of open-document items locates the first item's path. Otherwise the
    /// parameter, or the active document when the parameter is null, is cast to IFileDocument, and
    /// its path, which may be null, is sent.
    /// </summary>
    private void ExecuteLocateDocumentInTree(object param)
    {
      if (param is IList<OpenDocumentItemViewModel> { Count: > 0 } documents)
      {
        WeakReferenceMessenger.Default.Send(new DocumentBrowserLocateInTreeEvent(documents[0].Path));
      }
      else
      {
        WeakReferenceMessenger.Default.Send(
          new DocumentBrowserLocateInTreeEvent(((param ?? ActiveDocument) as IFileDocument)?.Path));
      }
    }

    /// <summary>
    /// Enabled when the parameter or the active document is a file document with a path, or when
    /// the parameter is a Collection holding exactly one open-document item that has a path.
    /// </summary>
    private bool CanExecuteLocateDocumentInTree(object param)
    {
      if (((param ?? ActiveDocument) is IFileDocument d) && (d.Path != null))
      {
        return true;
      }

      if (param is Collection<OpenDocumentItemViewModel> { Count: 1 } collection)
      {
        return collection[0].Path != null;
      }

      return false;
    }

    /// <summary>
    /// Does nothing while the Browse activity is current. Otherwise it activates this activity and
    /// opens the time-series information template at a fixed template-store path. useNewEntities is
    /// true, so the payload's entities replace those of any open template binder document.
    /// </summary>
    public void HandleShowSeriesInformation(ShowSeriesInformationEventPayload payload)
    {
      TaskUtilities.VerifyAccess();
      var current = ((IActivityRegister)m_activityManager).Current;
      if (current?.Name == "Browse")
      {
        return;
      }

      m_activityManager.Activate(this);

      var path = new Mri("quanovel://quanoveltemplatestore/quanovel/templatestore/Time series information.mbndp");
      m_progressTracker.Await(OpenTemplate(path, payload.Entities, true), message: "Opening template");
    }

    /// <summary>
    /// Takes either an Mri, which is opened directly, or a digit string from a keyboard shortcut.
    /// The digits 1 to 9 pick the matching shortcut template, and any other integer, such as 0 or
    /// 12, falls back to DefaultTemplate. Other strings and other types do nothing. Both branches
    /// pass no entities, so OpenTemplate reuses the names of an open template binder document or of
    /// the last selection.
    /// </summary>
    private void OpenTemplate(object arg)
    {
      if (arg is Mri path)
      {
        m_progressTracker.Await(OpenTemplate(path, Array.Empty<IEntityIdentifier>()),
          message: "Opening template");
      }
      else if (arg is string text && int.TryParse(text, out var index))
      {
        var settings = Resolver.Resolve<DocumentTemplateSettings>();
        path = index switch
        {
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
        // The usage key includes the raw text, so "3" gives OpenQuickView.KeyboardShortcut.3.
        m_usageCounter.Increment($"OpenQuickView.KeyboardShortcut.{text}");
        m_progressTracker.Await(OpenTemplate(path, Array.Empty<IEntityIdentifier>()),
          message: "Opening template");
      }
    }

    /// <summary>
    /// Starts the template load through the progress tracker and then activates this activity.
    /// </summary>
    private void OpenTemplate(OpenTemplateData data)
    {
      m_progressTracker.Await(OpenTemplate(data.Template, data.Entities, data.UseNewEntities),
        message: "Opening template");

      m_activityManager.Activate(this);
    }

    /// <summary>
    /// Replaces any open template binder document with a new one loaded from the template at path.
    /// Entities are picked in this order: the given names when useNewEntities is true; otherwise
    /// the template identifiers of the open template binder document as time-series identifiers;
    /// otherwise the given names. If that set is empty, the time-series entities of the last
    /// selection are used. Failures are reported as user errors together with the path.
    /// </summary>
    public async Task OpenTemplate(Mri path, IEnumerable<IEntityIdentifier> names, bool useNewEntities = false)
    {
      TaskUtilities.VerifyAccess();
      try
      {
        var templateBinderDocument = Documents.OfType<TemplateBinderDocument>().FirstOrDefault();

        var newNames = new List<IEntityIdentifier>();
        // Example: with useNewEntities false and an open template binder document whose template
        // identifiers are A and B, keep is the time-series identifiers for A and B, whatever names
        // holds. With no such document, keep is names.
        IEnumerable<IEntityIdentifier> keep = useNewEntities
          ? names
          : templateBinderDocument?.ManuscriptData.GetTemplateIdentifiers()
            .Select(p => EntityIdentifier.TimeSeries(p)) ??
                                              names;
        // AddRange evaluates the sequence now, while the existing template binder document is
        // still open. Otherwise the lazy Select over its data would run after that document is
        // force-closed below.
        newNames.AddRange(keep);
        IEnumerable<IEntityIdentifier> namesToFind = new ReadOnlyCollection<IEntityIdentifier>(newNames);

        var doc = m_documentFactory.Create<TemplateBinderDocument>();

        // ConfigureAwait(true) keeps the continuation on the UI thread, where VerifyAccess placed
        // this method and where the document and collection updates below run.
        XDocument document = XDocument.Load((await m_storage.ReadTemplate(path).ConfigureAwait(true)).Data);

        doc.Name = path.FileNameWithoutExtension;
        await doc.Open(document).ConfigureAwait(true);

        // Reached only when no names were given and no existing template supplied any.
        if (!namesToFind.Any())
        {
          var timeSeriesNames = m_lastEntitiesSelectedPayload?.Entities?.Where(e => e.EntityType == "TimeSeries");

          // With no earlier selection, an empty array is used and the template opens without
          // expressions.
          namesToFind = timeSeriesNames ?? Array.Empty<IEntityIdentifier>();
        }

        doc.ManuscriptView.AddTemplateExpressions(namesToFind, AddOption.Append);

        // The old document is closed only after the new one has loaded. An exception before this
        // point leaves the existing template binder document open.
        if (templateBinderDocument != null)
        {
          ForceCloseDocument(templateBinderDocument);
        }

        Documents.Add(doc);
        Documents.ActiveDocument = doc;
      }
      catch (Exception e)
      {
        m_errorSink.ReportUserError(e, "Failed to open template: {0}", path);
      }
    }

    /// <summary>
    /// Builds an analytics document from embedded XML. The XML is loaded into ManuscriptLoadData,
    /// then into a ManuscriptDataModel, and then copied into a new document named Embedded with
    /// macros pruned. The document is hidden from the document list and given the caller's id, and
    /// the result of Share is returned. Returns null when the copy fails; CreateNewInternal has
    /// already reported that failure.
    /// </summary>
    public IDocumentReference OpenEmbeddedPresentationDocument(XElement xml, string id)
    {
      ManuscriptLoadData manuscriptLoadData = Resolver.Resolve<ManuscriptLoadData>();
      manuscriptLoadData.LoadFromXml(xml);
      ManuscriptDataModel manuscriptDataModel = Resolver.Resolve<ManuscriptDataModel>();
      manuscriptDataModel.LoadFromData(manuscriptLoadData);
      AnalyticsDocument newDocument = CreateNewInternal(manuscriptDataModel, "Embedded", pruneMacro: true,
        null);
      if (newDocument == null)
      {
        return null;
      }
      newDocument.ShowInDocumentList = false;
      newDocument.SetId(id);
      return newDocument.Share();
    }

    /// <summary>
    /// Preview requests that arrive through the event aggregator also bring this activity to the
    /// front; the routed-command path does not.
    /// </summary>
    private void ExecuteOpenPreviewEvent(object parameter)
    {
      ExecuteOpenPreview(parameter);
      m_activityManager.Activate(this);
    }

    /// <summary>
    /// Only one preview exists at a time, so every document flagged IsPreview is force-closed
    /// first. A document already loaded from the same path is reused: a hidden one becomes the
    /// preview, and a listed one keeps its current preview flag. Otherwise the file opens fresh as
    /// a preview, without a reload check.
    /// </summary>
    private void ExecuteOpenPreview(object parameter)
    {
      if (parameter is not Mri file)
      {
        return;
      }

      // ToArray takes a snapshot because ForceCloseDocument can remove items from Documents during
      // the loop.
      var toRemove = Documents.Where(d => d.IsPreview).ToArray();
      foreach (var doc in toRemove)
      {
        ForceCloseDocument(doc);
      }

      if ((Documents.OfType<IFileDocument>().FirstOrDefault(doc => doc.IsLoadedFromPath(file)) is { } existing))
      {
        if (!existing.ShowInDocumentList)
        {
          existing.IsPreview = true;
        }

        existing.ShowInDocumentList = true;
        Documents.ActiveDocument = existing;
      }
      else
      {
        Documents.ActiveDocument = Open(file, CancellationToken.None, true, reloadIfOpen: false);
      }
    }

    /// <summary>
    /// A null argument means the active document. Analytics documents reload with the argument
    /// false, preview binder documents reload without arguments, and any other document is ignored.
    /// </summary>
    private void ExecuteReloadDocument(object o)
    {
      o ??= ActiveDocument;

      if (o is AnalyticsDocument analyticDocument)
      {
        analyticDocument.Reload(false);
      }
      else if (o is PreviewBinderDocument previewDocument)
      {
        previewDocument.Reload();
      }
    }

    /// <summary>
    /// Enabled only for analytics or preview binder documents that have a source to reload from.
    /// </summary>
    private bool CanExecuteReloadDocument(object o)
    {
      o ??= ActiveDocument;

      if (o is AnalyticsDocument analyticDocument)
      {
        return analyticDocument.HasSource;
      }

      return o is PreviewBinderDocument { HasSource: true };
    }

    protected override void OnIsInForegroundChanged()
    {
      base.OnIsInForegroundChanged();
    }

    /// <summary>
    /// Runs the pending change action on the DocumentChangeState of the argument or the active
    /// document. Dismissing, below, acts only on an explicit argument.
    /// </summary>
    private void ExecuteDoDocumentChangeNotification(object o)
    {
      if ((o ?? ActiveDocument) is IUpdatableFileDocument document)
      {
        document.DocumentChangeState.Execute();
      }
    }

    private bool CanExecuteDoDocumentChangeNotification(object o)
    {
      return (o ?? ActiveDocument) is IUpdatableFileDocument;
    }

    private void ExecuteDismiss(object o)
    {
      if (o is IUpdatableFileDocument document)
      {
        document.DocumentChangeState.DismissByUser();
      }
    }

    /// <summary>
    /// Restores auto-saved documents and counts one usage if any restored document is listed. Only
    /// when nothing is active yet does it activate the listed document whose id matches the id read
    /// from the auto-save metadata.
    /// </summary>
    public void OpenAutoSave(XDocument[] documents)
    {
      TaskUtilities.VerifyAccess();
      m_autoSaveLoader.LoadAutoSaveDocuments(documents);
      if (Documents.Any(d => d.ShowInDocumentList))
      {
        m_usageCounter.Increment("MainApp.AnalyticsActivity.AutoOpen");
      }

      if (Documents.ActiveDocument == null)
      {
        Documents.ActiveDocument =
          Documents.FirstOrDefault(d => d.Id == m_autoSaveLoader.ActiveDocumentId && d.ShowInDocumentList);
      }
    }

    /// <summary>
    /// Returns listed, non-embedded, non-preview, non-macro file documents that have unsaved
    /// changes, each wrapped as UnsavedFileDocument. The query is lazy, so it reflects the
    /// collection at the time it is enumerated.
    /// </summary>
    public IEnumerable<IDirtyItem> GetUnsavedItems()
    {
      return Documents.Where(d =>
        d is IFileDocument { IsEmbedded: false } fd && d.IsDocumentDirty && d.ShowInDocumentList && !d.IsPreview &&
        !IsMacroDocument(fd)).Select(d => new UnsavedFileDocument((IFileDocument)d, m_storage, m_errorSink));
    }

    /// <summary>
    /// Counts only visible analytics documents that are neither embedded nor previews; template and
    /// preview binder documents do not count.
    /// </summary>
    public bool HasOpenItems
    {
      get { return Documents.Any(d => d is AnalyticsDocument { ShowInDocumentList: true, IsEmbedded: false, IsPreview: false }); }
    }

    public IAutoRecovery GetAutoRecovery()
    {
      return m_autoRecovery;
    }

    public string ItemDescription { get; }

    /// <summary>
    /// Keeps the stored browse-tree pin in step with IsMaximized: maximized means unpinned.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsMaximized))
      {
        m_state.IsBrowseTreePinned = !IsMaximized;
      }

      base.OnPropertyChanged(e);
    }

    /// <summary>
    /// Stored in the shared view state rather than a field. A change also raises
    /// IsMainViewMaximized, because that property's value depends on this one.
    /// </summary>
    public bool IsAnalysisTreeCollapsed
    {
      get { return m_state.IsAnalysisTreeCollapsed; }
      set
      {
        if (IsAnalysisTreeCollapsed != value)
        {
          m_state.IsAnalysisTreeCollapsed = value;
          OnPropertyChanged(nameof(IsAnalysisTreeCollapsed));
          OnPropertyChanged(nameof(IsMainViewMaximized));
        }
      }
    }

    /// <summary>
    /// Reports maximized only when the base flag is set and the analysis tree is collapsed. Setting
    /// it drives both values together.
    /// </summary>
    public override bool IsMainViewMaximized
    {
      get { return base.IsMainViewMaximized && IsAnalysisTreeCollapsed; }
      set
      {
        base.IsMainViewMaximized = value;
        IsAnalysisTreeCollapsed = value;
      }
    }

    /// <summary>
    /// The main menu view model is resolved with the MRU manager registered under the key
    /// filtergroupmru.
    /// </summary>
    public override object CreateMenu()
    {
      var filterGroupMru = Resolver.Resolve<IPinnableMruDocumentManager>("filtergroupmru");
      var viewModel = Resolver.Resolve<MainMenuViewModel>(filterGroupMru);
      return viewModel.View;
    }

    public override object CreateToolBar()
    {
      var viewModel = Resolver.Resolve<ToolBarViewModel>();
      return viewModel.View;
    }

    /// <summary>
    /// Returns a new array on each get, listing command bar names in the order given.
    /// </summary>
    public override IEnumerable<string> CommandBarPriority
    {
      get
      {
        return new[] { "PresentationBar", "ChartBar", "ChartAnnotationBar", "ChartSizeBar" };
      }
    }

    private static bool CanExecuteNew(object ignored)
    {
      return true;
    }

    /// <summary>
    /// Creates an empty, clean analytics document behind a cancellable progress tracker. If Await
    /// throws after the user cancelled, the exception is dropped; any other exception is reported.
    /// </summary>
    private void ExecuteNew(object ignored)
    {
      var cts = new CancellationTokenSource();
      try
      {
        var task = CreateNew(Array.Empty<IEntityIdentifier>(), false, cts.Token);
        m_progressTracker.Await(task, cts, "Creating new document");
      }
      catch (Exception e)
      {
        if (cts.IsCancellationRequested)
        {
          return;
        }

        m_errorSink.ReportError(e, "Failed to create new document");
      }
    }

    /// <summary>
    /// Opens the default template with primNames. Because useNewEntities is false, the identifiers
    /// of an open template binder document take precedence over primNames.
    /// </summary>
    public async Task CreateTemplate(IEnumerable<IEntityIdentifier> primNames)
    {
      TaskUtilities.VerifyAccess();
      await OpenTemplate(Resolver.Resolve<DocumentTemplateSettings>().DefaultTemplate, primNames, false)
        .ConfigureAwait(true);
    }

    /// <summary>
    /// Builds a new analytics document with a SeriesList root analysis and a TimeChart analysis
    /// added after the tree root, makes that analysis primary, and applies the default style sheet
    /// to it. Names are added as expressions when not null. The document joins the collection only
    /// after setup succeeds; on failure it is disposed and the exception rethrown.
    /// </summary>
    public async Task CreateNew(IEnumerable<IEntityIdentifier> primNames, bool isDirty, CancellationToken cancellationToken)
    {
      TaskUtilities.VerifyAccess();
      AnalyticsDocument document = m_documentFactory.Create<AnalyticsDocument>();
      try
      {
        AnalysisProperties analysisProperties = DataModel.CreateNewAnalysis(WellKnownAnalysisNames.SeriesList);
        document.ManuscriptData.AddRootAnalysis(analysisProperties);

        await document.ManuscriptView.AddAnalysisAfter(document.ManuscriptView.AnalysisTreeRoot,
          Resolver.Resolve<IAnalysisInformation>(WellKnownAnalysisNames.TimeChart)).ConfigureAwait(true);

        // Takes the first child of the analysis tree root as the primary analysis. First throws if
        // the tree has no children, and the catch then disposes the document.
        Guid analysisId = document.ManuscriptData.AnalysisTreeRoot.Children.First().AnalysisId;

        document.ManuscriptData.PrimaryAnalysisId = analysisId;
        await document.ManuscriptView.ApplyDefaultStyleSheet(analysisId, cancellationToken).ConfigureAwait(true);
        if (primNames != null)
        {
          document.ManuscriptView.AddExpressions(primNames, true);
        }

        // Set after the expressions are added, so adding them does not leave the document dirty
        // unless the caller asks for that.
        document.ManuscriptData.IsManuscriptDirty = isDirty;
        document.ManuscriptView.InitializePresentation(true);
      }
      catch (Exception)
      {
        document.Dispose();
        throw;
      }

      Documents.Add(document);
      Documents.ActiveDocument = document;
      // Auto-saving is enabled only after the document is in the collection and active.
      document.CanStartAutoSaving();
      m_usageCounter.Increment("MainApp.AnalyticsActivity.New");
    }

    /// <summary>
    /// Creates a calculation document from a macro model, named after the macro and the source
    /// document: name X with source Y gives "Calculation: X in document Y". Macros are not pruned
    /// here. The result holds a shared reference to the source and is marked clean and embedded,
    /// which keeps it out of GetUnsavedItems and HasOpenItems.
    /// </summary>
    public void CreateNewFromMacro(ManuscriptDataModel model, string name, string originalName,
      AnalyticsDocument source, DateTimeOffset? vintage)
    {
      AnalyticsDocument newDocument = CreateNewInternal(model, "Calculation: " + name + " in document " + source.Name,
        false, vintage);

      if (newDocument == null)
      {
        return;
      }

      newDocument.ReferencedDocument = source.Share();
      newDocument.MacroName = name;
      newDocument.OriginalName = originalName;
      newDocument.ManuscriptData.IsManuscriptDirty = false;
      newDocument.IsEmbedded = true;
    }

    /// <summary>
    /// Copies an existing model into a new visible document with macros pruned; the document
    /// returned by CreateNewInternal is dropped.
    /// </summary>
    public void CreateNew(ManuscriptDataModel model, string name)
    {
      CreateNewInternal(model, name, true, null);
    }

    /// <summary>
    /// Copies the model into a fresh document through the progress tracker, without the template,
    /// clearing the document name and passing the vintage on. A copy failure is reported, the
    /// document is disposed and null is returned. Any later failure disposes the document and
    /// rethrows. On success the document is marked clean, its presentation is initialised,
    /// auto-save is enabled, and it is added and made active.
    /// </summary>
    private AnalyticsDocument CreateNewInternal(ManuscriptDataModel model, string name, bool pruneMacro, DateTimeOffset? vintage)
    {
      AnalyticsDocument newDocument = m_documentFactory.Create<AnalyticsDocument>();
      try
      {
        // A null name leaves whatever name the factory assigned.
        if (name != null)
        {
          newDocument.Name = name;
        }

        try
        {
          m_progressTracker.Await(model.CopyToWithoutTemplate(newDocument.ManuscriptData, false, clearDocumentName: true,
            newDocumentName: null, pruneMacro, vintage: vintage, calculationContext: null,
            cancellationToken: CancellationToken.None), message: "Creating document...");
        }
        catch (Exception e)
        {
          m_errorSink.ReportError(e);
          newDocument.Dispose();
          return null;
        }

        newDocument.ManuscriptData.IsManuscriptDirty = false;
        newDocument.ManuscriptView.InitializePresentation(true);
      }
      catch (Exception)
      {
        newDocument.Dispose();
        throw;
      }

      newDocument.CanStartAutoSaving();

      Documents.Add(newDocument);
      Documents.ActiveDocument = newDocument;
      return newDocument;
    }

    /// <summary>
    /// Processes each link in order and returns those it handled; links it did not recognise, such
    /// as an unknown extension, are left out. Checks run in this order: minimum version, directory,
    /// analytics document, already-open calculated series, calculated series, chart refresh,
    /// chart-in-asset refresh, asset refresh, and finally an asset or chart snapshot. Cancellation
    /// by the caller's token returns every link. The last document opened becomes active, which
    /// also activates this activity and records recent files.
    /// </summary>
    public override async Task<IReadOnlyCollection<Mri>> OpenFileLinks(IReadOnlyCollection<Mri> links, CancellationToken cancellationToken)
    {
      TaskUtilities.VerifyAccess();

      var handledLinks = new List<Mri>();
      var referencedDocuments = new List<Mri>();
      IDocument activeDocument = null;

      foreach (var link in links)
      {
        // Lower-cased with the invariant culture, so an upper-case .MBND link still matches
        // DocumentExtension.
        var linkExtension = link.FileExtension.ToLower(CultureInfo.InvariantCulture);
        try
        {
          // A link can demand a minimum application version. Development builds check that the
          // required version exists as a development version; other builds compare
          // ClientApplicationVersion, so a link whose minimum is above the running version is
          // refused. Refused links are reported and still counted as handled.
          if (link.MinimumVersion != null)
          {
            string versionError = null;
            if (m_applicationInformation.IsDevelopmentBuild)
            {
              if (!ZallaRen.Common.Utilities.AnalysisVersion.DevelopmentVersionExists(link.MinimumVersion))
              {
                versionError =
                  $"The link requires version {link.MinimumVersion} or higher of this application, but this is a development build, which seems to be too old.";
              }
            }
            else if (m_applicationInformation.ClientApplicationVersion < link.MinimumVersion)
            {
              versionError =
                $"The link requires version {link.MinimumVersion} or higher of this application, but the current version is {m_applicationInformation.ClientApplicationVersion}.";
            }

            if (versionError != null)
            {
              m_errorSink.ReportUserError(versionError);
              handledLinks.Add(link);
              continue;
            }
          }

          var mri = link;
          // Directory links only navigate the document browser; the Receive handler then takes
          // this activity out of maximized mode.
          if (mri.IsDirectory)
          {
            WeakReferenceMessenger.Default.Send(new DocumentBrowserNavigateToDirectoryEvent(mri));
            handledLinks.Add(mri);
            continue;
          }

          var analyticsMri = mri;
          if (linkExtension == DocumentExtension)
          {
            // Opened with reloadIfOpen true, so an already-open clean document is reloaded if its
            // file changed on storage.
            activeDocument = Open(analyticsMri, cancellationToken, false, true);
            handledLinks.Add(analyticsMri);
            referencedDocuments.Add(analyticsMri);
            continue;
          }

          var localMri = mri;
          // A calculated-series document already loaded from this path is reused and made visible
          // instead of loading a second copy. It is not added to recent files.
          if (linkExtension == ".mbndcalc"
            && Documents.OfType<AnalyticsDocument>().FirstOrDefault(x => x.IsLoadedFromPath(localMri))
            is { } existingAnalyticsDocument)
          {
            activeDocument = existingAnalyticsDocument;
            activeDocument.ShowInDocumentList = true;
            handledLinks.Add(localMri);
            continue;
          }

          var mriCalculatedMri = mri;

          if (linkExtension == ".mbndcalc")
          {
            // The loader returns the document together with a task. The document joins the
            // collection only after the task completes, and it is disposed if the task fails.
            var (document, loader) = m_calculatedSeriesLoader.Open(mriCalculatedMri, cancellationToken);
            try
            {
              await loader.ConfigureAwait(true);
              activeDocument = document;
              Documents.Add(document);
              referencedDocuments.Add(mriCalculatedMri);
              handledLinks.Add(mriCalculatedMri);
            }
            catch (Exception)
            {
              document?.Dispose();
              throw;
            }

            continue;
          }

          var chartMri = mri;
          // Refresh actions on chart resources and assets are handed to AssetRefreshController.
          // Their errors are logged and shown as user errors and never reach the outer catch, so
          // these links always count as handled. They do not change activeDocument.
          if (linkExtension == ".mbndc" && chartMri.Action == Mri.ActionEnum.Refresh)
          {
            try
            {
              await m_assetRefreshController.ShowRefreshChartResourceDialog(chartMri).ConfigureAwait(true);
            }
            catch (Exception e)
            {
              m_logger.LogError(e, $"Failed to refresh chart resource {chartMri}");
              m_errorSink.ReportUserError("Failed to refresh the requested resource, maybe it no longer exists.");
            }

            handledLinks.Add(chartMri);
            continue;
          }

          var chartInAssetMri = mri;
          // Checked before the plain asset refresh, so an asset link that names a chart refreshes
          // only that chart.
          if (linkExtension == ".mbnda" && chartInAssetMri.ChartId is not null
              && chartInAssetMri.Action == Mri.ActionEnum.Refresh)
          {
            try
            {
              await m_assetRefreshController.RefreshChartInPublishedAsset(chartInAssetMri).ConfigureAwait(true);
            }
            catch (Exception e)
            {
              m_logger.LogError(e, $"Failed to refresh chart in asset {chartInAssetMri}");
              m_errorSink.ReportUserError("Failed to refresh the chart in asset, maybe it no longer exists.");
            }

            handledLinks.Add(chartInAssetMri);
            continue;
          }

          var assetMri = mri;
          if (linkExtension == ".mbnda" && assetMri.Action == Mri.ActionEnum.Refresh)
          {
            try
            {
              await m_assetRefreshController.RefreshPublishedAsset(assetMri).ConfigureAwait(true);
            }
            catch (Exception e)
            {
              m_logger.LogError(e, $"Failed to refresh asset {assetMri}");
              m_errorSink.ReportUserError("Failed to refresh the asset, maybe it no longer exists.");
            }

            handledLinks.Add(assetMri);
            continue;
          }

          var assetDocMri = mri;
          // Without a refresh action, asset and chart links open a snapshot document built from
          // the downloaded chart resource. It becomes active at once but does not set
          // activeDocument, so it does not by itself trigger activation or recent-file tracking.
          if (linkExtension is ".mbnda" or ".mbndc")
          {
            try
            {
              var d = await CreateDocumentFromChartResource(assetDocMri).ConfigureAwait(true);
              Documents.Add(d);
              Documents.ActiveDocument = d;
            }
            catch (Exception e)
            {
              m_logger.LogError(e, $"Failed to open asset chart resource snapshot {assetDocMri}");
              m_errorSink.ReportUserError("Failed to open the requested resource, maybe it no longer exists.");
            }

            handledLinks.Add(assetDocMri);
          }
        }
        catch (Exception x)
        {
          // A cancellation caused by the caller's token ends the loop and returns every link as
          // handled. A cancellation from another source is reported like any other error.
          if (x.IsOperationCanceled() && cancellationToken.IsCancellationRequested)
          {
            return links;
          }

          handledLinks.Add(link);
          m_errorSink.ReportError(x, "Failed to open '{0}'.", link);
        }
      }

      // Only the last successfully opened document is activated. referencedDocuments holds the
      // analytics and calculated-series links for the recent-files list.
      if (activeDocument != null)
      {
        m_usageCounter.Increment("MainApp.AnalyticsActivity.Open");
        Documents.ActiveDocument = activeDocument;
        m_activityManager.Activate(this);
        m_recentFilesService.Add(referencedDocuments);
      }

      return handledLinks;
    }

    /// <summary>
    /// Returns an existing document loaded from file if there is one. Otherwise it creates a
    /// PreviewBinderDocument for .mbndp files or an AnalyticsDocument for anything else. Loading is
    /// not awaited: the Open task goes to ReportErrors, so the document is added and returned while
    /// it is still loading, and later load errors are reported from there.
    /// </summary>
    private IDocument Open(Mri file, CancellationToken cancellationToken, bool asPreview, bool reloadIfOpen)
    {
      TaskUtilities.VerifyAccess();

      if ((Documents.OfType<IFileDocument>().FirstOrDefault(doc => doc.IsLoadedFromPath(file)) is { } existing))
      {
        // An explicit open clears the preview flag. A hidden document, kept alive by references,
        // is reloaded from file and shown again, and is then flagged as preview again if asPreview
        // is set.
        existing.IsPreview = false;
        if (!existing.ShowInDocumentList)
        {
          ReportErrors(existing, existing.Open(file, cancellationToken),
            m_errorSink, () => $"Failed to open {file}.");
          existing.ShowInDocumentList = true;
          existing.IsPreview = asPreview;
        }
        else if (existing is AnalyticsDocument doc)
        {
          try
          {
            // Reloads only when asked to, when there are no unsaved changes, and when storage
            // reports a change. Reload failures are warnings, so the existing document is still
            // returned.
            if (reloadIfOpen && !existing.IsDocumentDirty)
            {
              if (existing is IDocumentWithUpdateCheck updateCheck && updateCheck.IsDocumentChangedOnStorage())
              {
                doc.Reload(false);
              }
            }
          }
          catch (Exception e)
          {
            m_errorSink.ReportWarning(e, "Failed to reload document '{0}'.", existing.Name);
          }

          // A link that carries a presentation id selects that analysis if it exists; otherwise
          // the document reports the missing presentation.
          if (file.PresentationId is { } presentationId)
          {
            if (doc.ManuscriptData.Exists(presentationId))
            {
              doc.ManuscriptView.SelectedAnalysisId = presentationId;
            }
            else
            {
              doc.ReportMissingPresentation();
            }
          }
        }

        return existing;
      }
      else if (file.FileExtension == ".mbndp")
      {
        var doc = m_documentFactory.Create<PreviewBinderDocument>();
        doc.IsPreview = asPreview;
        ReportErrors(doc, doc.Open(file, cancellationToken),
          m_errorSink,
          () => $"Failed to open {file}.");

        Documents.Add(doc);
        return doc;
      }
      else
      {
        var doc = m_documentFactory.Create<AnalyticsDocument>();
        doc.IsPreview = asPreview;
        // The try covers only exceptions thrown while Open is starting; asynchronous failures are
        // handled by ReportErrors.
        try
        {
          ReportErrors(doc, doc.Open(file, cancellationToken),
            m_errorSink,
            () => $"Failed to open {file}.");
        }
        catch (Exception)
        {
          doc.Dispose();
          throw;
        }

        Documents.Add(doc);
        return doc;
      }
    }

    /// <summary>
    /// Awaits a load task and reports its failure. Errors are ignored if the document has been
    /// disposed in the meantime, for example a preview that was replaced. A single inner exception
    /// is unwrapped from AggregateException, and IsUserError decides between a user error and a
    /// general error. The message is built lazily, only on failure.
    /// </summary>
    private static async void ReportErrors(
      IFileDocument document,
      Task task,
      IErrorSink errorSink,
      Func<string> errorMessage)
    {
      try
      {
        await task.ConfigureAwait(false);
      }
      catch (Exception e)
      {
        if (document.Disposed)
        {
          return;
        }

        if (e is AggregateException aggregateException)
        {
          e = aggregateException.UnwrapIfSingle();
        }

        if (IsUserError(e))
        {
          errorSink.ReportUserError(e, errorMessage());
        }
        else
        {
          errorSink.ReportError(e, errorMessage());
        }
      }
    }

    /// <summary>
    /// User errors are UserErrorException, UnauthorizedAccessException, InvalidDataException and
    /// IOException, which includes derived types such as FileNotFoundException.
    /// </summary>
    private static bool IsUserError(Exception e)
    {
      return e is UserErrorException || e is UnauthorizedAccessException || e is InvalidDataException || e is IOException;
    }

    /// <summary>
    /// Closes the documents one at a time. For each file document, focus is moved and BeforeSave is
    /// called. If the document has a CloseRequestAction, that action decides: None moves on without
    /// closing the document here, and any other result stops the loop. In CloseDocument mode, dirty
    /// documents go through Closing(IFileDocument), and a cancel stops the whole close while
    /// documents already closed stay closed.
    /// </summary>
    public override CancelResult Closing(CloseMode mode)
    {
      foreach (var document in Documents.ToArray())
      {
        if (document is IFileDocument fileDocument)
        {
          FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
          fileDocument.BeforeSave();
          if (fileDocument.CloseRequestAction != null)
          {
            var cancel = fileDocument.CloseRequestAction(fileDocument, mode);
            if (cancel == CancelResult.None)
            {
              continue;
            }

            return cancel;
          }

          if (mode == CloseMode.CloseDocument && fileDocument.IsDocumentDirty)
          {
            var cancel = Closing(fileDocument);
            if (cancel != CancelResult.None)
            {
              return cancel;
            }
          }
        }

        // Still-referenced documents are only hidden by ForceCloseDocument, but
        // ClosedRequestAction below runs in either case.
        ForceCloseDocument(document);

        if (document is IFileDocument fd)
        {
          fd.ClosedRequestAction?.Invoke(fd);
        }
      }

      return CancelResult.None;
    }

    /// <summary>
    /// Documents with ReferenceCount above zero are only hidden and lose their preview flag, so
    /// holders of a reference keep a live object. Unreferenced ones are removed and disposed, with
    /// no save prompt.
    /// </summary>
    public void ForceCloseDocument(IDocument document)
    {
      if (document.ReferenceCount > 0)
      {
        document.ShowInDocumentList = false;
        document.IsPreview = false;
      }
      else
      {
        Documents.Remove(document);
        document.Dispose();
      }
    }

    /// <summary>
    /// Downloads the asset's resource JSON for the link's asset id and chart id and reads the
    /// chart's entry as an AssetDocument. The Document element of its embedded XML, in the
    /// published-asset namespace, is loaded and validated, and the method returns to the foreground
    /// scheduler before creating the document. The new document is titled with the chart title from
    /// the link.
    /// </summary>
    private async Task<AnalyticsDocument> CreateDocumentFromChartResource(Mri path)
    {
      TaskUtilities.VerifyAccess();

      var jsonDocuments = await Resolver.Resolve<IWebConnector>().DownloadJsonAsync<JsonDocument[]>($"ClientsFile?a=get_asset_resources&id={path.Id}&resource_ids={path.ChartId.ToString().DocumentResource()}").ConfigureAwait(false);
      // Uses the first returned JSON object, deserialises it to a string dictionary and reads the
      // entry keyed by the chart's resource name; the dictionary indexer throws
      // KeyNotFoundException when that key is missing.
      var assetDocument = PublishedAssetDtoService.ReadResource<ZallaRen.Analytics.PublishedAssetDtoService.AssetDocument>(JsonSerializer.Deserialize<Dictionary<string, string>>(jsonDocuments[0])[path.ChartId.ToString().DocumentResource()]);
      var xml = XDocument.Load(new StringReader(assetDocument.EmbeddedDataXml));

      var model = Resolver.Resolve<ManuscriptLoadData>();
      model.LoadFromXml(xml.Root.Element(ZallaRen.AnalyticsProperties.Services.ChartResourceFactory.ChartResourceFactoryBase.PublishedAssetXmlNamespace + "Document"));
      await model.Validate().ConfigureAwait(false);
      // Switches back to the foreground scheduler before any document is created, because the
      // awaits above used ConfigureAwait(false) and may have left the UI thread.
      await Resolver.Resolve<IForeground>().TaskScheduler;

      var doc = m_documentFactory.Create<AnalyticsDocument>();
      doc.ManuscriptData.LoadFromData(model);
      doc.ManuscriptView.InitializePresentation(true);

      doc.Name = $"Chart snapshot: {path.ChartTitle}";
      return doc;
    }

    /// <summary>
    /// Produces the activity's auto-save metadata: a document element holding a metadata element
    /// with the active document id, which is empty when no document is active. The loader's
    /// ReadMetaData reads this element back.
    /// </summary>
    public XDocument Generate()
    {
      var meta = new XElement(AutoSaveXmlInfo.XmlNamespace + "metadata");
      meta.Add(new XElement(AutoSaveXmlInfo.XmlNamespace + "ActiveDocumentId", Documents.ActiveDocument?.Id));

      var root = new XElement(AutoSaveXmlInfo.XmlNamespace + "document");
      root.Add(meta);
      return new XDocument(root);
    }

    private bool CanExecuteSave(object ignored)
    {
      return CanExecuteSaveCore(Documents.ActiveDocument as IFileDocument);
    }

    /// <summary>
    /// After saving, auto-recovery is told the document was saved.
    /// </summary>
    private void ExecuteSave(object ignored)
    {
      if (Documents.ActiveDocument is IFileDocument document)
      {
        FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
        document.BeforeSave();
        document.Save();
        m_autoRecovery.DocumentSaved();
      }
    }

    /// <summary>
    /// Adds one rule to the common save checks: a document with a SaveRequestAction cannot use Save
    /// As.
    /// </summary>
    private bool CanExecuteSaveAs(object ignored)
    {
      if (Documents.ActiveDocument is IFileDocument document)
      {
        return CanExecuteSaveCore(document) && document.SaveRequestAction == null;
      }

      return false;
    }

    /// <summary>
    /// Saving needs a non-null file document in the Ready state that is neither a macro document
    /// nor a preview binder document.
    /// </summary>
    private static bool CanExecuteSaveCore(IFileDocument document)
    {
      return ((document != null) && (document.State == DocumentState.Ready)
        && !IsMacroDocument(document)
        && document is not PreviewBinderDocument);
    }

    private void ExecuteSaveAs(object ignored)
    {
      if (Documents.ActiveDocument is IFileDocument document)
      {
        if (document.SaveRequestAction != null)
        {
          return;
        }

        FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
        document.BeforeSave();
        document.SaveAs();
      }
    }

    private static bool IsMacroDocument(IFileDocument d)
    {
      return d is AnalyticsDocument { IsMacroDocument: true };
    }

    /// <summary>
    /// With a parameter, the command accepts a document in this collection or any enumerable of
    /// documents; without one, it needs an active document.
    /// </summary>
    private bool CanExecuteClose(object parameter)
    {
      if (parameter != null)
      {
        return (parameter is IDocument document && Documents.Contains(document)) ||
               parameter is IEnumerable<IDocument>;
      }

      return Documents.ActiveDocument != null;
    }

    /// <summary>
    /// Enumerable arguments go to close-all when that command allows it. A single document, the
    /// argument or else the active one, closes as follows. A file document has focus moved and
    /// BeforeSave called, and its CloseRequestAction takes over entirely if present. A clean
    /// document, or a dirty one the user agrees to close, is hidden and reloaded from its path if
    /// still referenced, and otherwise removed and disposed.
    /// </summary>
    private async void ExecuteClose(object parameter)
    {
      TaskUtilities.VerifyAccess();

      if (parameter is IEnumerable<IDocument> enumerableParam && CanExecuteCloseAllDocuments(enumerableParam))
      {
        ExecuteCloseAllDocuments(enumerableParam);
        return;
      }

      try
      {
        var document = parameter as IDocument ?? Documents.ActiveDocument;
        if (document != null)
        {
          var fileDocument = document as IFileDocument;
          if (fileDocument != null)
          {
            FocusHelper.TriggerFocusChange(Application.Current.MainWindow);
            fileDocument.BeforeSave();
            if (fileDocument.CloseRequestAction != null)
            {
              fileDocument.CloseRequestAction(fileDocument, CloseMode.CloseDocument);
              return;
            }
          }

          if (fileDocument is not { IsDocumentDirty: true } || Closing(fileDocument) == CancelResult.None)
          {
            if (document.ReferenceCount > 0)
            {
              document.ShowInDocumentList = false;

              if (fileDocument is { HasSource: true } && fileDocument.ReferenceCount > 0)
              {
                try
                {
                  await fileDocument.Open(fileDocument.Path, CancellationToken.None).ConfigureAwait(true);
                }
                catch (Exception e)
                {
                  m_usageCounter.IncrementError("AnalyticsActivity.Close.ReloadDocument");
                  m_logger.LogError(e, "Failed to reload document.");
                }
              }
            }
            else
            {
              // The using block disposes the document after it leaves the collection.
              using (document)
              {
                Documents.Remove(document);
              }
            }

            // Runs after the document is hidden or disposed, and receives that same document.
            fileDocument?.ClosedRequestAction?.Invoke(document);
          }
        }
      }
      catch (Exception e)
      {
        m_errorSink.ReportError(e, "Failed to close document.");
      }
    }

    /// <summary>
    /// When a single document is passed, the command closes all the others and needs at least two
    /// visible documents; otherwise at least one visible document is enough.
    /// </summary>
    private bool CanExecuteCloseAllDocuments(object arg)
    {
      if (arg is IDocument)
      {
        return VisibleDocuments.Count() > 1;
      }

      return VisibleDocuments.Any();
    }

    private IEnumerable<IDocument> VisibleDocuments =>
      Documents.Where(d => d.ShowInDocumentList);

    /// <summary>
    /// Closes every file document except the excluded ones; the exclusion can be a single document,
    /// an enumerable of documents or a Collection of open-document items. Documents that are not
    /// file documents are left alone.
    /// </summary>
    private void ExecuteCloseAllDocuments(object excludeParameter)
    {
      TaskUtilities.VerifyAccess();
      FocusHelper.TriggerFocusChange(Application.Current.MainWindow);

      var exclude = new List<IDocument>();
      if (excludeParameter is IDocument excludeDocument)
      {
        exclude.Add(excludeDocument);
      }

      if (excludeParameter is IEnumerable<IDocument> excludeList)
      {
        exclude.AddRange(excludeList);
      }

      if (excludeParameter is Collection<OpenDocumentItemViewModel> excludeOpenDocuments)
      {
        exclude.AddRange(excludeOpenDocuments.Select(doc => doc.Document));
      }

      // ToList fixes the set before the loop below removes documents from the collection.
      var fileDocuments =
        Documents.Where(d => !exclude.Contains(d)).OfType<IFileDocument>().ToList();

      var dirtyFiles = fileDocuments.Where(d => (d.IsDocumentDirty) && (d.ShowInDocumentList)).ToList();
      // One dirty visible document without its own close action gets the normal save prompt.
      // Several dirty documents go through the closing-documents dialog, and a false result or any
      // single document cancelled there aborts before anything is closed.
      if (dirtyFiles.Count == 1)
      {
        if (dirtyFiles.First().CloseRequestAction == null)
        {
          if (Closing(dirtyFiles.First()) == CancelResult.Cancel)
          {
            return;
          }
        }
      }
      else if (dirtyFiles.Count > 1)
      {
        var dialogController = Resolver.Resolve<IClosingDocumentsDialogController>();
        if ((dialogController.ShowDialog(dirtyFiles.Select(d => new UnsavedFileDocument(d, m_storage, m_errorSink))) == false) || dialogController.OneDocumentCancelled)
        {
          return;
        }
      }

      foreach (var d in fileDocuments)
      {
        if (d.CloseRequestAction != null)
        {
          // A close action receives CloseAllDocuments mode only when more than one document was
          // dirty. Any result other than None stops the loop, and documents closed before it stay
          // closed.
          if (d.CloseRequestAction(d, dirtyFiles.Count > 1 ? CloseMode.CloseAllDocuments : CloseMode.CloseDocument) != CancelResult.None)
          {
            return;
          }
        }

        if (d.ReferenceCount > 0)
        {
          ExecuteCloseAllForDocument(d);
        }
        else
        {
          using (d)
          {
            Documents.Remove(d);
          }
        }

        d.ClosedRequestAction?.Invoke(d);
      }
    }

    /// <summary>
    /// Hides a still-referenced document and, if it has a source, reloads it from its path. A
    /// missing file is only logged; other reload errors are reported.
    /// </summary>
    async void ExecuteCloseAllForDocument(IFileDocument document)
    {
      TaskUtilities.VerifyAccess();

      document.ShowInDocumentList = false;

      if (!document.HasSource)
      {
        return;
      }

      // We need to reload the file document
      try
      {
        await document.Open(document.Path, CancellationToken.None).ConfigureAwait(true);
      }
      catch (FileNotFoundException e)
      {
        m_logger.LogError(e, "Failed to reload document.");
      }
      catch (Exception e)
      {
        m_errorSink.ReportError(e, "Failed to reload document.");
      }
    }

    private bool CanExecuteDuplicate(object parameter)
    {
      // A null parameter means the active document. The document has to be an analytics document
      // in the Ready state that belongs to this collection.
      var document = (parameter ?? Documents.ActiveDocument) as AnalyticsDocument;
      bool canExecuteDuplicate = (document != null) && (document.State == DocumentState.Ready) &&
                                 Documents.Contains(document);
      return canExecuteDuplicate;
    }

    /// <summary>
    /// Duplication goes through the activity manager, using the source's manuscript data. Usage is
    /// counted even when the duplicate fails.
    /// </summary>
    private void ExecuteDuplicate(object parameter)
    {
      if ((parameter ?? Documents.ActiveDocument) is AnalyticsDocument source)
      {
        try
        {
          m_activityManager.CreateAnalyticsDocument(source.ManuscriptData);
        }
        catch (Exception e)
        {
          m_errorSink.ReportError(e, "Duplicate document failed.");
        }

        m_usageCounter.Increment("MainApp.AnalyticsActivity.DuplicateDocument");
      }
    }

    /// <summary>
    /// Decides whether a document may be closed. Documents in the Error state close without asking,
    /// and ordinary documents use the base TryCloseDocument prompt. Macro documents cannot be saved
    /// (see CanExecuteSaveCore), so the user only confirms discarding them: OK is the default, and
    /// anything else, including dismissing the dialog, cancels.
    /// </summary>
    public CancelResult Closing(IFileDocument document)
    {
      if (document.State == DocumentState.Error)
      {
        return CancelResult.None;
      }

      if (!IsMacroDocument(document))
      {
        return base.TryCloseDocument(document);
      }

      var result = MessageBoxFacade.ShowDialog(
        $"Close document {document.Name}? Any modifications will be discarded.",
        "Quanovel",
        new[]
        {
          ("_OK", "ok"),
          ("Cancel", null)
        }, "ok", null, TaskDialogIcon.Question);

      if (result != "ok")
      {
        return CancelResult.Cancel;
      }

      return CancelResult.None;
    }

    /// <summary>
    /// Runs on configuration reload. Every data document refreshes all its manuscript data, with
    /// null as the argument.
    /// </summary>
    private void ReloadConfiguration(object sender, EventArgs e)
    {
      foreach (var document in Documents)
      {
        if (document is DataDocumentBase dataDocument)
        {
          dataDocument.ManuscriptData.RefreshAll(null);
        }
      }
    }

    /// <summary>
    /// Enabled only for a Ready analytics document whose primary analysis is set and is one of the
    /// listed chart kinds. A document whose primary analysis is a SeriesList, for example, falls
    /// through to false.
    /// </summary>
    private bool CanExecuteOpenAsStyleSheet(object ignored)
    {
      if (Documents.ActiveDocument is not AnalyticsDocument document)
      {
        return false;
      }

      if (document.State != DocumentState.Ready)
      {
        return false;
      }

      var primaryAnalysisId = document.ManuscriptData.PrimaryAnalysisId;
      if (primaryAnalysisId == Guid.Empty)
      {
        return false;
      }

      var analysisInformation = document.ManuscriptData.GetAnalysisInformation(primaryAnalysisId);
      if (!(analysisInformation is not null))
      {
        return false;
      }

      return analysisInformation.AnalysisName switch
      {
        WellKnownAnalysisNames.OrdinalChart or WellKnownAnalysisNames.OrdinalScatterChart or
        WellKnownAnalysisNames.TimeChart or
        WellKnownAnalysisNames.ScatterChart or
        WellKnownAnalysisNames.OrdinalBarChart or WellKnownAnalysisNames.OrdinalPieChart => true,
        _ => false
      };
    }

    /// <summary>
    /// Builds a style sheet from the active presentation view model when it can create one, naming
    /// it after the selected analysis. Otherwise the style sheet is built from the primary
    /// analysis's properties and named after that analysis. The sheet is normalised, counted under
    /// a key that includes the analysis name, and opened as a new style sheet source through the
    /// activity manager.
    /// </summary>
    private async void ExecuteOpenAsStyleSheet(object ignored)
    {
      TaskUtilities.VerifyAccess();

      if (Documents.ActiveDocument is AnalyticsDocument analyticsDocument)
      {
        try
        {
          AnalysisStyleSheet stylesheet;
          string stylesheetText;
          if (analyticsDocument.ManuscriptView.ActivePresentationViewModel is IStyleSheetFactory factory)
          {
            stylesheet = factory.CreateStyleSheet();
            stylesheetText = analyticsDocument.ManuscriptView.GetAnalysisInformation(analyticsDocument.ManuscriptView.SelectedAnalysisId)?.AnalysisName;
          }
          else
          {
            stylesheet = new AnalysisStyleSheet(new[] { analyticsDocument.ManuscriptData.PrimaryAnalysisId }.Select(analyticsDocument.ManuscriptData.GetAnalysisProperties), m_converter, m_documentUpgrade, m_applicationInformation, m_stringStoreFactory);
            stylesheetText = analyticsDocument.ManuscriptView.GetAnalysisInformation(analyticsDocument.ManuscriptData.PrimaryAnalysisId)?.AnalysisName;
          }

          stylesheet.NormalizeProperties();

          m_usageCounter.Increment($"MainApp.AnalyticsActivity.OpenAsStyleSheet.{stylesheetText}");
          await m_activityManager.CreateNew(new AnalysisStyleSheetSource(stylesheet, stylesheetText))
            .ConfigureAwait(true);
        }
        catch (Exception e)
        {
          m_errorSink.ReportError(e, "Open in style sheet editor failed.");
        }
      }
    }

    private bool CanExecuteSendAsEmail(object ignored)
    {
      // The active document has to support ISaveDocumentCopy and be Ready, and the email
      // controller has to be able to send.
      return m_emailController.CanSend && ActiveDocument is ISaveDocumentCopy && ActiveDocument.State == DocumentState.Ready;
    }

    /// <summary>
    /// A clean, stored document whose path resolves to a local file is attached directly, named
    /// after the document plus the analytics extension. Otherwise a copy is produced through
    /// ISaveDocumentCopy, and the cast relies on CanExecuteSendAsEmail having passed.
    /// </summary>
    private void ExecuteSendAsEmail(object ignored)
    {
      var s = Resolver.Resolve<IStorageRepository>();
      if (ActiveDocument is IFileDocument file && (!file.IsDocumentDirty) && file.HasSource && s.TryResolveLocalPath(file.Path, out var localPath))
      {
        m_emailController.SendDocument(localPath, file.Name + DocumentExtension);
      }
      else
      {
        m_emailController.SendDocument((ISaveDocumentCopy)ActiveDocument, DocumentExtension);
      }
    }

    public bool CanExecuteUploadChartsToAmplify(object obj)
    {
      return m_accountRoleSource.HasAccess("FeaturePublishAsset");
    }

    /// <summary>
    /// The licence agreement is checked first, and the configured site is offered when it has not
    /// been accepted. The user then picks chart documents and confirms publish settings in a modal
    /// dialog; cancelling either step ends the method quietly. All uploads start together under a
    /// progress popup with a cancellation source. On cancellation, the uploads that completed are
    /// deleted.
    /// </summary>
    public async void ExecuteUploadChartsToAmplify(object obj)
    {
      TaskUtilities.VerifyAccess();

      var cts = new CancellationTokenSource();
      if (!(await m_amplifyAccess.CheckEula().ConfigureAwait(true)))
      {
        if (MessageBoxFacade.ShowDialog("You must accept the End User License Agreement before saving charts to Amplify.\nDo you want to visit the Amplify website to read and accept the EULA now?", "Quanovel",
              new List<(string, string)> { ("OK", "ok"), ("Cancel", "cancel") }, "ok", "cancel", TaskDialogIcon.Exclamation) == "ok")
        {
          m_browser.BrowseTo(new Uri(m_amplifyConfiguration.AmplifyUrl));
        }

        return;
      }

      try
      {
        var documentPaths =
          m_fileStoreController.ShowUploadChartDialog(DocumentExtension,
            new[] { new DialogFilter("Quanovel documents", DocumentExtension) });
        if (documentPaths is null or { Count: 0 })
        {
          return;
        }

        var vm = Resolver.Resolve<DocumentsToChartResourceViewModel>(documentPaths);
        var result = Resolver.Resolve<IModalDialogHost>().ShowDialog(vm);
        if (result is not true)
        {
          return;
        }

        var progressBar = new ProgressBar();
        // Each finished upload adds 1/count to the bar, so four documents advance it by 0.25 each
        // and it reaches 1 when all have finished.
        var p = 1 / (double)documentPaths.Count;
        var tasks = new Task<CreateChartResourceResult>[documentPaths.Count];
        var mris = new Mri[documentPaths.Count];

        async Task UploadInternal(Action onProgress, CancellationToken cancellationToken)
        {
          TaskUtilities.VerifyAccess();

          // Pairs each selected path with its publish information by position, and Zip stops at
          // the shorter list. mris[i] records the target path of task i so DeleteUploaded can
          // remove it later.
          foreach (var ((documentPath, publishInformation), i) in documentPaths.Zip(vm.PublishInformations, ValueTuple.Create).WithIndex())
          {
            mris[i] = vm.ChartResourcePath;
            // ExportAsImage chooses between an image resource of the given size and a regular
            // resource with the publish profile. ImageSize and ChartId are read with .Value, so
            // each has to be set wherever its branch uses it.
            if (publishInformation.Restrictions.ExportAsImage)
            {
              tasks[i] = m_chartResourceFactory.CreateImage(mris[i],
                publishInformation.Title,
                publishInformation.ImageSize.Value,
                documentPath,
                publishInformation.Document,
                documentPath.ChartId.Value,
                publishInformation.Restrictions.AllSourcesAvailableToQuanovel,
                ZallaRen.Communication.Entity.EntityDownloadReason.UserAction, cancellationToken);
            }
            else
            {
              tasks[i] = m_chartResourceFactory.Create(mris[i],
                publishInformation.Title,
                publishInformation.PublishProfile,
                documentPath,
                publishInformation.Document,
                documentPath.ChartId.Value,
                publishInformation.Restrictions.AllSourcesAvailableToQuanovel,
                ZallaRen.Communication.Entity.EntityDownloadReason.UserAction, cancellationToken);
            }

            // The continuation reports progress as each upload finishes, in completion order.
            tasks[i] = tasks[i].Then(t =>
            {
              onProgress();
              return t;
            });
          }

          // The success message counts the publish informations and appears only after every task
          // has completed; a failure in any task skips it.
          await Task.WhenAll(tasks).ConfigureAwait(true);
          MessageBoxFacade.ShowDialog($"{vm.PublishInformations.Count} chart(s) were successfully uploaded to Amplify",
            "Quanovel", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        // After cancellation, awaits each upload and deletes its resource only if the upload
        // completed. Failed or cancelled uploads and delete errors are ignored.
        async Task DeleteUploaded()
        {
          foreach (var (mri, task) in mris.Zip(tasks, ValueTuple.Create))
          {
            try
            {
              await task.ConfigureAwait(false);
              await task.ThenTask(() => m_storage.Delete(mri, CancellationToken.None)).ConfigureAwait(false);
            }
            catch
            {
              // ignored
            }
          }
        }

        try
        {
          // The catch below only sees an OperationCanceledException that escapes AwaitWithPopup
          // while cts is cancelled; other exceptions reach the outer handler.
          m_progressTracker.AwaitWithPopup(
            UploadInternal(() =>
            {
              progressBar.Progress += p;
            }, cts.Token), cts, "Uploading charts", progressBar);
        }
        catch (OperationCanceledException) when (cts.IsCancellationRequested)
        {
          await DeleteUploaded().ConfigureAwait(true);
          return;
        }
      }
      catch (Exception x)
      {
        m_errorSink.ReportError(x, "Failed to create published asset.");
      }
    }

    /// <summary>
    /// Takes a file document or an Mri, and a null parameter means the active document. Paths in
    /// the premium store are disabled unless the account has the premium feature.
    /// </summary>
    private bool CanExecuteCopyPath(object parameter)
    {
      var path = (parameter ?? Documents.ActiveDocument) switch
      {
        IFileDocument doc => doc.Path,
        Mri mri => mri,
        _ => null
      };

      if (path is null)
      {
        return false;
      }

      if (!m_accountRoleSource.HasAccess("FeatureQuanovelPremium") && path.IsQuanovelPremiumStore())
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Puts the path on the clipboard as a file-store move operation with one source.
    /// </summary>
    private void ExecuteCopyPath(object parameter)
    {
      var mri = (parameter ?? Documents.ActiveDocument) switch
      {
        IFileDocument doc => doc.Path,
        Mri path => path,
        _ => null
      };

      if (mri is null)
      {
        return;
      }

      MoveOperation op = new();
      op.SourceUriList.Add(mri);
      FileStoreClipboardManager.SetOperation(m_clipboard, m_storage, op);
    }

    public void HandleReplaceSeries(ShowReplaceSeriesEventPayload payload)
    {
      m_replaceSeriesController().HandleReplaceSeries(payload, Documents);
    }

    /// <summary>
    /// Replies true only for a Ready analytics document that uses neither embedded series nor
    /// embedded lists, and false in every other case, so each request gets exactly one reply.
    /// </summary>
    public void HandleCanReplaceSeries(Activity activity, CanShowReplaceSeriesEvent payload)
    {
      if (Documents?.ActiveDocument is AnalyticsDocument
        {
          State: DocumentState.Ready,
          ManuscriptData:
          {
            UsesEmbeddedSeries: false, UsesEmbeddedLists: false
          }
        })
      {
        payload.Reply(true);
        return;
      }

      payload.Reply(false);
    }

    protected override void OnActiveDocumentChanged()
    {
      base.OnActiveDocumentChanged();

      // Every change of active document goes to auto-recovery, with this activity passed as both
      // arguments.
      m_autoRecovery.DocumentChanged(this, this);
    }

    /// <summary>
    /// When the document browser navigates to a directory, the activity leaves maximized mode,
    /// which through OnPropertyChanged pins the browse tree.
    /// </summary>
    public void Receive(DocumentBrowserNavigateToDirectoryEvent message)
    {
      IsMaximized = false;
    }

    IDocument IDocumentActivity.ActiveDocument => ActiveDocument;

    /// <summary>
    /// Restores documents from auto-save XML. Each XDocument holds one document element with an
    /// analytics, series or metadata child, checked in that order. Load tasks run in the
    /// background, and their failures are gathered and reported once all of them finish.
    /// </summary>
    private sealed class AnalyticsDocumentAutoSaveLoader
    {
      private readonly IDocumentFactory m_documentFactory;
      private readonly IResolver m_resolver;
      private readonly IErrorSink m_errorSink;
      private readonly IDocumentCollection m_documents;

      public AnalyticsDocumentAutoSaveLoader(IDocumentFactory documentFactory, IResolver resolver, IErrorSink errorSink,
        IDocumentCollection documents)
      {
        m_documentFactory = documentFactory;
        m_resolver = resolver;
        m_errorSink = errorSink;
        m_documents = documents;
      }

      public string ActiveDocumentId { get; private set; }

      public void LoadAutoSaveDocuments(IEnumerable<XDocument> documents)
      {
        TaskUtilities.VerifyAccess();
        var tasks = new List<Task>();
        // Ordering by the Index attribute restores documents in their saved order, and a missing
        // attribute sorts as 0.
        foreach (var autoSaveDocument in documents.OrderBy(doc =>
                   ((int?)doc.Root?.Attribute(AutoSaveXmlInfo.XmlNamespace + "Index")).GetValueOrDefault()))
        {
          try
          {
            var root = autoSaveDocument.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "document");
            var analytics = root.Element(AutoSaveXmlInfo.XmlNamespace + "analytics");
            if (analytics != null)
            {
              m_documents.Add(OpenNormal(tasks, analytics));
            }
            else
            {
              var series = root.Element(AutoSaveXmlInfo.XmlNamespace + "series");
              if (series != null)
              {
                m_documents.Add(OpenSeries(tasks, series));
              }
              else
              {
                var metadata = root.Element(AutoSaveXmlInfo.XmlNamespace + "metadata");
                if (metadata != null)
                {
                  ReadMetaData(metadata);
                }
                else
                {
                  // A document element with none of the known children is reported like any other
                  // per-document error, and the loop goes on to the next one.
                  throw new InvalidOperationException("Invalid Xml tag when loading auto save document.");
                }
              }
            }
          }
          catch (Exception e)
          {
            m_errorSink.ReportError(e);
          }
        }

        if (tasks.Count > 0)
        {
          // The continuation runs on the default scheduler, not the UI thread, once every load
          // task has finished, and it only reports errors.
          Task.WhenAll(tasks).ContinueWith(t =>
          {
            if (t.Exception == null)
            {
              return;
            }

            // Errors that are not user errors are reported one by one. User errors are collected
            // so that one message lists them all: two missing files give one report with both
            // messages on separate lines.
            var userErrors = new List<Exception>();
            foreach (var task in tasks)
            {
              if (task.IsFaulted)
              {
                Exception error = task.Exception;
                if (error is AggregateException aggregateException)
                {
                  error = aggregateException.UnwrapIfSingle();
                }

                if (IsUserError(error))
                {
                  userErrors.Add(error);
                }
                else
                {
                  m_errorSink.ReportError(error, "An auto saved document could not be opened.");
                }
              }
            }

            if (userErrors.Count > 0)
            {
              if (userErrors.Count == 1)
              {
                m_errorSink.ReportUserError(userErrors[0], "An auto saved document could not be opened.");
                return;
              }

              m_errorSink.ReportUserError(new AggregateException(userErrors),
                "Some auto saved documents could not be opened.\n" +
                string.Join(Environment.NewLine, userErrors.Select(ex => ex.Message)));
            }
          }, TaskScheduler.Default);
        }
      }

      /// <summary>
      /// A dirty calculated-series document restores its unsaved content from the auto-save XML,
      /// and a clean one reopens from its path. The (bool) cast needs boolean element text such as
      /// true or false.
      /// </summary>
      private IFileDocument OpenSeries(List<Task> tasks, XElement document)
      {
        var path = (string)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Path");
        var isDocumentDirty = (bool)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "IsDocumentDirty");
        var loader = m_resolver.Resolve<ICalculatedSeriesLoader>();
        var mri = new Mri(path);
        var (fileDocument, task) = isDocumentDirty
          ? loader.LoadAutoSave(document, mri)
          : loader.Open(mri, CancellationToken.None);
        tasks.Add(task);
        return fileDocument;
      }

      /// <summary>
      /// Creates the analytics document now and returns it at once; its content loads through the
      /// task added to the list.
      /// </summary>
      private AnalyticsDocument OpenNormal(List<Task> tasks, XElement document)
      {
        var analyticsDocument = m_documentFactory.Create<AnalyticsDocument>();
        var task = analyticsDocument.LoadAutoSaveXml(document);
        tasks.Add(task);
        return analyticsDocument;
      }

      /// <summary>
      /// Stores the active document id written by Generate; OpenAutoSave uses it to choose the
      /// active document.
      /// </summary>
      private void ReadMetaData(XElement data)
      {
        ActiveDocumentId = (string)data.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "ActiveDocumentId");
      }
    }
  }
}

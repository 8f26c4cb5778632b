/*
 * Coordinates the main window's activities: it registers them, switches the visible one through
 * the Prism "ActivityRegion", and routes application commands to its own handlers or to the
 * current activity. Opening links is offered to every registered link target in two rounds, action
 * links and then file links, and whatever no target claims is reported as not recognized. It also
 * keeps the recent-files list, loads or reuses analytics documents for other callers, and runs
 * shutdown, which persists auto-recovery data and then asks link targets and activities to close.
 * State, ProgressTrackerController and MruDocumentProvider throw until EndInitialize has resolved
 * them, so initialization has to finish before most commands and opens work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Stylesheet;
using ZallaRen.Browse.Actions;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Modules.EventSubscriptions;
using ZallaRen.Utilities;
using ZallaRen.Utilities.ValueDescription;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Interop;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.ClosingDialog;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.MruBrowser;
using ZallaRen.WpfClient.Modules.Watchlist;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using ZallaRen.WpfClient.Utilities;
using Microsoft.Win32;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries.FormulaLanguage;
using Belnetor.MainApp.Modules.AnalyticsActivity;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient;
using Prism.Events;
using Prism.Regions;
using System.ComponentModel.Design;
using Unity;
using System.Xml.Linq;
using System.Collections.Specialized;
using ZallaRen.Communication.Entity;
using ZallaRen.FileStorage;

namespace Belnetor.MainApp.Activities
{
    /// <summary>
    /// Implements many service interfaces on one instance, so callers of the activity register, the
    /// document manager, the recent-files service and the action source all share the same activity
    /// list, link targets and document keep-alive.
    /// </summary>
    public sealed class ActivityManager : IActivityManager, ICommandTarget, IActivityRegister, IActionSource, IRecentFilesService, IApplicationService, IDocumentManager
    {
        private readonly ILogger m_logger;

        private readonly IUnityContainer m_container;
        private readonly IRegionManager m_regionManager;
        private readonly IResetManager m_resetManager;
        private readonly IEventAggregator m_eventAggregator;
        private readonly IForeground m_foreground;
        private readonly ISettingsRepository m_settingsRepository;
        private readonly RoutedCommandHelper m_commandHelper;
        /// <summary>
        /// Registration order matters here: Activate(int) indexes into this list, and
        /// InternalClosing asks activities to close in this order.
        /// </summary>
        private readonly List<IActivity> m_activities = new List<IActivity>();
        /// <summary>
        /// Maps each region view object back to its activity so a change of active view can be
        /// turned into a Current activity. It is rebuilt from scratch whenever the region's views
        /// change.
        /// </summary>
        private readonly Dictionary<object, IActivity> m_viewActivityMap = new Dictionary<object, IActivity>();
        /// <summary>
        /// Holds every registered activity plus any extra targets. Every opened link is offered to
        /// each entry, and the entries that implement IAutoSaveUser are the ones whose recovery
        /// data is persisted or cleared at shutdown.
        /// </summary>
        private readonly List<ILinkTarget> m_linkTargets = new List<ILinkTarget>();
        /// <summary>
        /// Each PinnableMri is shown by its file name without extension until DownloadTooltips adds
        /// a help text. The list only has content after EndInitialize wraps the MRU manager's
        /// RecentFiles.
        /// </summary>
        private readonly WrappingObservableCollection<PinnableMri, ValueDescription<PinnableMri>> m_recentFilesList;
        private readonly DocumentKeepAlive m_documentKeepAlive;
        private readonly IErrorSink m_errorSink;
        private readonly IUsageCounter m_usageCounter;
        private IProgressTrackerController? m_progressTrackerController;
        private IActivityManagerState? m_state;
        /// <summary>
        /// Becomes true once any registered activity is a document activity and is never reset. It
        /// alone decides whether the Open command is enabled.
        /// </summary>
        private bool m_hasDocumentActivities;
        /// <summary>
        /// True between BeginInitialize and EndInitialize. While set, OpenShell drops incoming
        /// links and ActiveViewChanged stops right after updating Current.
        /// </summary>
        private bool m_initializing;
        /// <summary>
        /// Set as the last step of EndInitialize; until then Closing reports DoNothing without
        /// touching any target.
        /// </summary>
        private bool m_isInitialized;
        private IMruDocumentManager? m_mruDocumentProvider;
        /// <summary>
        /// Set only after auto-recovery data has been persisted, at session end or in Shutdown. It
        /// makes Closing skip all prompts and close every target in Force mode.
        /// </summary>
        private bool m_forceClose;


        public ActivityManager(
            ILogger logger,
            IUnityContainer container,
            IRegionManager regionManager,
            IResetManager resetManager,
            IEventAggregator eventAggregator,
            IForeground foreground,
            ISettingsRepository settingsRepository,
            IErrorSink errorSink,
            IUsageCounter usageCounter,
            DocumentKeepAlive documentKeepAlive)
        {

            m_logger = logger;
            m_container = container;
            m_regionManager = regionManager;
            m_resetManager = resetManager;
            m_eventAggregator = eventAggregator;
            m_foreground = foreground;
            m_settingsRepository = settingsRepository;
            m_errorSink = errorSink;
            m_usageCounter = usageCounter;
            m_documentKeepAlive = documentKeepAlive;

            // The helper receives a lambda rather than the current value, so each routed command
            // sees whichever activity is current at the moment it is raised.
            m_commandHelper = new RoutedCommandHelper(() => Current as ICommandTarget);

            m_commandHelper.AddHandler(ApplicationCommands.New, ExecuteNew);

            m_commandHelper.AddHandler(ApplicationCommands.Open, ExecuteOpen, CanExecuteOpen);

            m_commandHelper.AddHandler(CommonCommands.Subscription, ExecuteSubscription);

            m_commandHelper.AddHandler(CommonCommands.OpenDocument, ExecuteOpenRecent, CanExecuteOpenRecent);

            m_commandHelper.AddHandler(BelnetorCommands.Reset, ExecuteReset);

            m_commandHelper.AddHandler(
                ApplicationCommands.Help,
                x => container.Resolve<IShowHelpTopic>().Show("content"));

            m_commandHelper.AddHandler(BelnetorCommands.EditUserDefinedFunctions, ExecuteEditUserDefinedFunctions);

            // Deleting and pinning recent entries are always enabled. ExecuteDeleteDocumentMru can
            // still do nothing when the parameter is not recognized or the user declines.
            m_commandHelper.AddHandler(CommonCommands.DeleteDocumentMru, ExecuteDeleteDocumentMru, _ => true);
            m_commandHelper.AddHandler(BelnetorCommands.PinDocumentMru, ExecutePinDocumentMru, _ => true);

            m_commandHelper.AddHandler(BelnetorCommands.NewPresentation, ExecuteNewPresentation);

            m_commandHelper.AddHandler(BelnetorCommands.Search, ExecuteSearch);

            // The command parameter is cast straight to Mri, so any other parameter type throws an
            // invalid cast.
            m_commandHelper.AddHandler(CommonCommands.OpenWatchlist, link => Open(new[] { (Mri)link }, "Watchlist"));

            //Recent files
            m_recentFilesList = new WrappingObservableCollection<PinnableMri, ValueDescription<PinnableMri>>(
                v => new ValueDescription<PinnableMri>(v, v.Mri.FileNameWithoutExtension));

            ((App)Application.Current).QueryEndSession += (o, e) =>
            {
                try
                {
                    // Runs when the operating session asks to end, giving every auto-save user a
                    // chance to flush its recovery data first.
                    PersistAutoRecovery();
                }
                catch (Exception exception)
                {
                    // A failure to persist sets Cancel, which asks for the session end to be
                    // refused rather than losing the recovery data, and the error is reported.
                    e.Cancel = true;
                    m_errorSink.ReportError(exception);
                }
            };
            ((App)Application.Current).EndSession += (o, e) =>
            {
                // At this point the session is ending anyway, so recovery is persisted again
                // without a catch. m_forceClose then makes the following Closing call close
                // everything without dialogs.
                PersistAutoRecovery();
                m_forceClose = true;
            };
        }

        private void ExecuteSearch(object obj)
        {
            Activate("Search");
        }

        public event EventHandler<VisibleNonPrimaryActivityEventArgs>? VisibleNonPrimaryActivityChanged;

        private void PersistAutoRecovery()
        {
            // Starts PersistAndFlush on each auto-save link target at once and blocks through
            // WaitWithDispatcher until all finish. With no such targets, WhenAll of an empty array
            // completes immediately.
            WaitWithDispatcher.Wait(Task.WhenAll(
                m_linkTargets
                    .OfType<IAutoSaveUser>()
                    .Select(a => a.GetAutoRecovery().PersistAndFlush())
                    .ToArray()));
        }

        private async void ExecuteNewPresentation(object obj)
        {
            // Checks that the caller is on the UI thread, then asks the binder window controller
            // for a new presentation with no source and an empty Guid.
            TaskUtilities.VerifyAccess();

            await m_container.Resolve<IBinderWindowController>()
                .CreateNew(null, Guid.Empty)
                .ConfigureAwait(true);
        }

        private static void ExecutePinDocumentMru(object obj)
        {
            if (obj is PinnableMri v)
            {
                // Toggles the pinned flag on the entry itself. Parameters of any other type are
                // ignored.
                v.IsPinned = !v.IsPinned;
            }
        }

        private void ExecuteDeleteDocumentMru(object parameter)
        {
            // May show a confirmation dialog. A null result means the parameter was not recognized
            // or the user answered No, and nothing is removed.
            var pathToRemove = GetPathToRemove(parameter);
            if (pathToRemove == null)
            {
                return;
            }
            MruDocumentProvider.RemoveFromRecentlyUsedFiles(new[] { pathToRemove });
        }

        /// <summary>
        /// A bare Mri or PinnableMri is removed without asking. A two-element array resolves its
        /// second element the same way and then asks for confirmation. For example, [x, pinnable]
        /// gives pinnable.Mri, and only a Yes answer returns it. Arrays of any other length give
        /// null.
        /// </summary>
        private Mri? GetPathToRemove(object parameter)
        {
            if (parameter is Mri)
            {
                return (Mri)parameter;
            }

            if (parameter is PinnableMri pinnableMri)
            {
                return pinnableMri.Mri;
            }

            if (parameter is object[] param && param.Length == 2)
            {
                var mri = GetPathToRemove(param[1]);
                if (mri != null)
                {
                    var result = m_container.Resolve<IMessageBoxFacade>().ShowDialog($"Do you want remove '{mri.FileNameWithoutExtension}' from the list of most recently used files?", "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        return mri;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }

        public void RegisterActivity(IActivityViewModel? activityViewModel)
        {
            // Both a null view model and a view model with a null Activity throw
            // ArgumentNullException.
            var activity = activityViewModel?.Activity ?? throw new ArgumentNullException(nameof(activityViewModel));
            // Registering the same activity twice throws; activities with equal names but
            // different instances are not detected here.
            if (m_activities.Contains(activity))
            {
                throw new InvalidOperationException("Activity " + activity.Name + " already registered.");
            }

            m_activities.Add(activity);
            // Registering by name is what lets Resolve<IActivity>("Analytics") and
            // Resolve<IActivity>("Style sheet") find these instances later.
            m_container.RegisterInstance(activity.Name, activity);
            m_hasDocumentActivities |= activity is IDocumentActivity;
            // Every activity is also a link target, so it is offered links and takes part in
            // closing and auto-recovery.
            RegisterLinkTarget(activity);
        }

        /// <summary>
        /// Register an object which wants the opportunity to handle links.
        /// </summary>
        public void RegisterLinkTarget(ILinkTarget linkTarget)
        {
            m_linkTargets.Add(linkTarget);
        }

        public void Activate(IActivity activity)
        {
            ArgumentNullExceptionEx.ThrowIfNull(activity);

            m_logger.LogDebug($"Activate activity '{activity.Name}'.");

            // The region view is looked up by the activity's name, so an activity whose view was
            // added under another name cannot be activated this way.
            ActivityRegion.Activate(ActivityRegion.GetView(activity.Name));
        }

        public void Activate(string activity)
        {
            // Needs an exact, case-sensitive name match; an unknown name throws
            // ArgumentOutOfRangeException.
            Activate(m_activities.Find(a => a.Name == activity) ?? throw new ArgumentOutOfRangeException(nameof(activity)));
        }

        /// <summary>
        /// Tab index 4 does not mean m_activities[4]. It stands for whichever non-primary activity
        /// was last shown.
        /// </summary>
        private const int NonPrimaryTabIndex = 4;

        public void Activate(int index)
        {
            // For example, Activate(4) activates the activity named by
            // State.VisibleNonPrimaryActivity, or does nothing if that name is empty, while
            // Activate(2) activates m_activities[2]. Out-of-range indexes throw from the list
            // indexer.
            if (index == NonPrimaryTabIndex)
            {
                var visibleNonPrimaryActivity = State.VisibleNonPrimaryActivity;
                if (!string.IsNullOrEmpty(visibleNonPrimaryActivity))
                {
                    Activate(visibleNonPrimaryActivity);
                }
            }
            else
            {
                Activate(m_activities[index]);
            }
        }

        public IActivity? Current
        {
            get => m_current;
            private set
            {
                if (value != null)
                {
                    // Each assignment of a non-null activity is counted, including one that sets
                    // the same activity again, because ActiveViewChanged assigns on every
                    // active-view change.
                    m_usageCounter.Increment("MainApp.Activate.Activity." + value.Name);
                }
                m_current = value;
            }
        }
        private IActivity? m_current;

        public IEnumerable<IActivity> Activities => m_activities;

        /// <summary>
        /// Throws when nothing has been stored yet (null) and returns an empty string unchanged.
        /// State itself also throws before EndInitialize.
        /// </summary>
        public string VisibleNonPrimaryActivity => State!.VisibleNonPrimaryActivity ?? throw new InvalidOperationException("Not initialized");

        #region Analytics Activity

        /// <summary>
        /// Finds the activity by the name "Analytics". A missing one throws
        /// InvalidOperationException, and an activity of another type under that name makes the
        /// cast throw.
        /// </summary>
        public MainApp.Modules.AnalyticsActivity.Activity AnalyticsActivity => (MainApp.Modules.AnalyticsActivity.Activity?)m_activities.Find(a => a.Name == "Analytics") ?? throw new InvalidOperationException("Analytics activity not registered");
        #endregion

        #region Highlighting

        public void BeginHighlight(IActivity activity) => activity.IsHighlighted = true;

        public void EndHighlight(IActivity activity) => activity.IsHighlighted = false;
        #endregion


        #region Analytics
        public void CreateAnalyticsDocument(ManuscriptDataModel manuscriptDataModel)
        {
            var activity = (MainApp.Modules.AnalyticsActivity.Activity)m_container.Resolve<IActivity>("Analytics");

            // The document name is passed only when the data model has a template; otherwise the
            // activity receives null for it.
            activity.CreateNew(manuscriptDataModel, manuscriptDataModel.HasTemplate ? manuscriptDataModel.DocumentName : null);

            Activate(activity);
        }

        public async Task CreateNew(AnalysisStyleSheetSource source)
        {
            TaskUtilities.VerifyAccess();

            // The activity registered as "Style sheet" must also implement IStyleSheetActivity, or
            // the cast throws.
            var activity = (IStyleSheetActivity)m_container.Resolve<IActivity>("Style sheet");

            // ConfigureAwait(true) resumes on the UI thread so the Activate call that follows runs
            // where region changes are allowed.
            await activity.CreateNew(source).ConfigureAwait(true);

            Activate((IActivity)activity);
        }
        #endregion


        #region Open Document

        private bool CanExecuteOpenRecent(object parameter)
        {
            // Must accept the same parameter types that ExecuteOpenRecent handles; a type added to
            // only one of them is either disabled or silently ignored.
            return parameter is TemplateBinderDocument or IFileDocument or Mri or PinnableMri;
        }

        private void ExecuteOpenRecent(object parameter)
        {
            if (parameter is TemplateBinderDocument templateBinderDocument)
            {
                // A template entry creates a new analytics document from the template's data
                // instead of opening a file.
                AnalyticsActivity.CreateNew(templateBinderDocument.ManuscriptData, templateBinderDocument.Name);
                return;
            }

            var path = parameter switch
            {
                Mri mri => mri,
                PinnableMri pinnableMri => pinnableMri.Mri,
                IFileDocument fileDocument => fileDocument.Path,
                _ => null
            };

            // Any parameter that maps to no path is ignored.
            if (path != null)
            {
                Open(new[] { path }, "document");
            }
        }

        #endregion Open Document


        #region Toolbar (new, open, save)

        private void ExecuteNew(object? ignored)
        {
            // The token source lets the progress tracker cancel creation of the new empty
            // document, which starts with no entities.
            var cts = new CancellationTokenSource();
            try
            {
                var task = AnalyticsActivity.CreateNew(Array.Empty<IEntityIdentifier>(), false, cts.Token);
                ProgressTrackerController.Await(task, cts, "Creating new document");
            }
            catch (Exception ex)
            {
                // A cancelled creation surfaces as an exception. It is treated as the user's
                // choice, so nothing is reported and the activity does not change.
                if (cts.IsCancellationRequested)
                {
                    return;
                }

                m_errorSink.ReportError(ex, "Failed to create new document");
                return;
            }

            // Reached only when creation completed, so the Analytics tab is shown with the new
            // document.
            Activate(AnalyticsActivity);
        }

        private bool CanExecuteOpen(object? ignored)
        {
            return m_hasDocumentActivities;
        }

        private void ExecuteSubscription(object? ignored)
        {
            try
            {
                m_container.Resolve<ISubscriptionController>().ShowDialog();
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "ExecuteSubscription failed");
            }
        }


        private void ExecuteOpen(object? ignored)
        {
            try
            {
                // Shows the file store's open dialog with ".mbnd" as the default extension and a
                // filter covering both document extensions. A null result means the dialog was
                // dismissed.
                var links = m_container.Resolve<IFileStoreController>().ShowOpenDialog(
                    ".mbnd",
                    new DialogFilter(
                        "Quanovel documents",
                        ".mbnd;.mbndp"));
                if (links != null)
                {
                    Open(links, "document(s)");
                }
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex, "ExecuteOpen failed");
            }
        }

        private void ExecuteReset(object? ignored)
        {
            var messageBoxFacade = m_container.Resolve<IMessageBoxFacade>();
            // The dialog returns the tag of the chosen button. Cancel or dismissing the dialog
            // matches neither branch below and changes nothing.
            var result = messageBoxFacade.ShowDialog(
                "Do you really want to clear all caches and download all data? This will take a while.\nYou should typically do this only when asked to by the Quanovel support team.\nIn most cases you can use just the F5 command to refresh.",
                caption: "Clear caches",
                new[]
                {
                    ("Clear all", "ClearAll"),
                    ("Clear caches", "ClearCaches"),
                    ("Cancel", "Cancel"),
                },
                "Clear all",
                "Cancel",
                TaskDialogIcon.Shield);

            if (result == "ClearAll")
            {
                // The two reset choices differ only in the third argument passed to the reset
                // manager and in the usage name counted.
                m_resetManager.Reset(true, true, null);
                m_container.Resolve<IUsageCounter>().Increment("MainApp.Application.Reset");
            }
            else if (result == "ClearCaches")
            {
                m_resetManager.Reset(true, true, typeof(DictionaryAttributeDatabaseManager));
                m_container.Resolve<IUsageCounter>().Increment("MainApp.Application.OnlyClearCache");
            }
        }

        private void ExecuteEditUserDefinedFunctions(object obj)
        {
            m_container.Resolve<IFunctionEditorController>().ShowEditor(m_container.Resolve<IFunctionProviderSource>());
        }

        #endregion


        /// <summary>
        /// Handles links passed in from the operating shell. They are dropped during
        /// initialization, no progress tracker is shown and the call cannot be cancelled.
        /// </summary>
        public void OpenShell(IReadOnlyCollection<Mri> links)
        {
            TaskUtilities.VerifyAccess();

            if (m_initializing)
            {
                return;
            }

            OpenCore(links, "link(s)", CancellationToken.None).IgnoreExceptions();
        }

        /// <summary>
        /// Unlike OpenShell, this shows a progress tracker whose cancel button signals the token
        /// passed to OpenCore.
        /// </summary>
        public void Open(IReadOnlyCollection<Mri> links, string linkType)
        {
            var cts = new CancellationTokenSource();
            var task = OpenCore(links, linkType, cts.Token).IgnoreExceptions();
            ProgressTrackerController.ShowProgressTracker(task, cts, $"Opening {linkType}...");
        }

        /// <summary>
        /// Each link target is offered the whole list in a first round and may claim links as
        /// action links. Whatever is left goes to each target again as file links. For example,
        /// with links {A, B, C}: a target claims A in round one, another claims B in round two, and
        /// C is reported as "Document not recognized: C" when linkType is "document".
        /// </summary>
        private async Task OpenCore(IReadOnlyCollection<Mri> links, string linkType, CancellationToken cancellationToken)
        {
            TaskUtilities.VerifyAccess();

            try
            {
                var tasks = new List<Task<IReadOnlyCollection<Mri>>>(m_linkTargets.Count);
                foreach (var target in m_linkTargets)
                {
                    tasks.Add(target.OpenActionLinks(links));
                }

                // The targets run concurrently. ConfigureAwait(true) brings the second round and
                // the error report back to the UI thread that VerifyAccess checked.
                var result = await Task.WhenAll(tasks).ConfigureAwait(true);

                // A hash set removes duplicates when several targets claim the same link.
                var handledLinks = result.SelectMany(x => x).ToHashSet();
                var unhandledLinks = links.Except(handledLinks).ToList();

                tasks.Clear();
                foreach (var target in m_linkTargets)
                {
                    // The cancellation token only reaches this second round; action-link handling
                    // cannot be cancelled.
                    tasks.Add(target.OpenFileLinks(unhandledLinks, cancellationToken));
                }

                result = await Task.WhenAll(tasks).ConfigureAwait(true);

                // Every target sees the same unhandled list, so two targets may both claim a link;
                // the set keeps it once.
                result.SelectMany(res => res).ForEach(link => handledLinks.Add(link));

                var unknownLinks = links.Except(handledLinks).ToList();
                if (unknownLinks.Count > 0)
                {
                    m_errorSink.ReportUserError(
                        "{0} not recognized: {1}",
                        linkType.CapitalizeFirstLetter(),
                        string.Join("\n", unknownLinks));
                }

                return;
            }
            catch (Exception ex)
            {
                // A failure in either round is reported once with the link type, and the remaining
                // links are not retried.
                m_errorSink.ReportError(ex, "Failed to process {0}.", linkType);
            }
        }

        //--------------Shut down------------------

        private bool IsAutoRecoveryEnabled => m_settingsRepository.Load<IAutoRecoveryGlobalSettings>().Result.Enabled;

        /// <summary>
        /// Each read blocks on the settings load task, so both properties are read synchronously on
        /// the calling thread.
        /// </summary>
        private bool IsCloseAndRememberEnabled => m_settingsRepository.Load<IAutoRecoveryGlobalSettings>().Result.AlwaysCloseAndRemember;

        /// <summary>
        /// The restart manager is tied to the auto-recovery setting; there is no separate switch.
        /// </summary>
        public bool IsRestartManagerEnabled => IsAutoRecoveryEnabled;

        public void Shutdown()
        {
            // With auto-recovery on, data is persisted before the application shuts down, and the
            // force flag makes the following Closing call skip every prompt. Without it, Closing
            // runs its normal, cancellable path.
            if (IsAutoRecoveryEnabled)
            {
                PersistAutoRecovery();
                m_forceClose = true;
            }

            Application.Current.Shutdown();
        }

        /// <summary>
        /// Returns Cancel when the user stops shutdown. Otherwise the return value comes from
        /// InternalClosing, which in the cancellable path can also report a link target's or
        /// activity's own refusal.
        /// </summary>
        public CancelResult Closing()
        {
            m_logger.LogDebug("Closing");

            // Before EndInitialize there is nothing to close.
            if (!m_isInitialized)
            {
                return CancelResult.DoNothing;
            }

            TaskUtilities.VerifyAccess();

            // Clears the document keep-alive first, so documents held only for other callers are
            // released before closing starts.
            m_documentKeepAlive.Clear();

            if (m_forceClose)
            {
                return InternalClosing(CloseMode.Force);
            }

            var autoRecoveryUsers = m_linkTargets.OfType<IAutoSaveUser>().ToArray();

            // With auto-recovery off, stored recovery data is discarded and each target may still
            // cancel the close.
            if (!IsAutoRecoveryEnabled)
            {
                autoRecoveryUsers.ForEach(a => a.GetAutoRecovery().Clear());

                return InternalClosing(CloseMode.CanCancel);
            }

            if (!IsCloseAndRememberEnabled)
            {
                // When the user is not always closing and remembering, the closing dialog is shown
                // only if some auto-save user still has open items. With exactly one such user its
                // description is passed; otherwise null. The dialog receives all auto-save users,
                // not just those with open items.
                var autoSaveUsers = autoRecoveryUsers
                    .Where(autoSaveUser => autoSaveUser.HasOpenItems)
                    .ToList();

                if (autoSaveUsers.Count != 0)
                {
                    var item = autoSaveUsers.Count == 1 ? autoSaveUsers.First().ItemDescription : null;
                    var autoRecoverResult = m_container.Resolve<IClosingDialogController>().ShowDialog(
                        autoRecoveryUsers, item);

                    // Only an explicit false cancels. A true or null result continues to
                    // persisting and force-closing.
                    if (autoRecoverResult == false)
                    {
                        return CancelResult.Cancel;
                    }
                }
                else
                {
                    // With nothing open there is nothing to recover, so old recovery data is
                    // cleared.
                    autoRecoveryUsers.Select(a => a.GetAutoRecovery()).ForEach(a => a.Clear());
                }
            }

            // The watchlist activity gets a cancellable closing call first, but its result is
            // ignored.
            m_linkTargets.OfType<ZallaRen.WpfClient.Modules.WatchlistActivity.Activity>().FirstOrDefault()?.Closing(CloseMode.CanCancel);

            // Each recovery is persisted and then terminated while a progress tracker blocks with
            // the caption "Autosaving...". No token source is passed, so this step cannot be
            // cancelled.
            ProgressTrackerController.Await(
                Task.WhenAll(
                    autoRecoveryUsers
                        .Select(a => a.GetAutoRecovery())
                        .Select(
                            async a =>
                            {
                                await a.PersistAndFlush().ConfigureAwait(false);
                                a.Terminate();
                            })),
                null, "Autosaving...");

            return InternalClosing(CloseMode.Force);
        }

        /// <summary>
        /// Asks non-activity link targets first, then activities in registration order. In
        /// CanCancel mode the first result other than DoNothing is returned at once and the
        /// remaining targets are not asked. In Force mode every target is asked and DoNothing is
        /// returned.
        /// </summary>
        private CancelResult InternalClosing(CloseMode mode)
        {
            // First the link targets
            foreach (var linkTarget in m_linkTargets.Except(m_activities))
            {
                var result = linkTarget.Closing(mode);
                if (mode == CloseMode.CanCancel && result != CancelResult.DoNothing)
                {
                    return result;
                }
            }

            // Then the activities
            foreach (var linkTarget in m_activities)
            {
                var result = linkTarget.Closing(mode);
                if (mode == CloseMode.CanCancel && result != CancelResult.DoNothing)
                {
                    return result;
                }
            }

            return CancelResult.DoNothing;
        }

        #region Actions
        /// <summary>
        /// The activities' own action sources: the start page and Publish web have none, and the
        /// watchlist's container gives it this manager, which adds nothing of its own.
        /// </summary>
        private IEnumerable<IActionSource> ActionSources => m_activities.Select(a => a.ActionSource).Where(s => s != null && !ReferenceEquals(s, this));

        async Task<IEnumerable<IActionCommand>> IActionSource.FindActions(IReadOnlyCollection<MetaAttributeCollection> metaCollections, ISelectionContext? context, CancellationToken cancellationToken)
        {
            // The leading pair comes from the first source that offers both a use-in-all and an
            // add-to-active command. For example, if source S1 offers only use-in-all and S2
            // offers both, the result starts with S2's two commands, followed by every source's
            // own actions.
            IEnumerable<IActionCommand> actions = Array.Empty<IActionCommand>();

            foreach (var source in ActionSources)
            {
                IActionCommand? useInAll = source.GetUseInAll(metaCollections);
                IActionCommand? addToActive = source.GetAddToActive(metaCollections);

                if (useInAll != null && addToActive != null)
                {
                    actions = new[] { useInAll, addToActive };
                    break;
                }
            }

            // ActionSources is evaluated again here, and all sources are queried concurrently;
            // their lists are concatenated in source order.
            var actionTasks = ActionSources.Select(source => source.FindActions(metaCollections, context, cancellationToken)).ToArray();

            var actionsLists = await Task.WhenAll(actionTasks).ConfigureAwait(false);
            return actions.Concat(actionsLists.SelectMany(request => request));
        }

        IActionCommand? IActionSource.GetAddToActive(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            // Returns the first non-null command in activity registration order, or null when no
            // source offers one.
            foreach (var source in ActionSources)
            {
                var command = source.GetAddToActive(metaCollections);
                if (command != null)
                {
                    return command;
                }
            }

            return null;
        }

        IActionCommand? IActionSource.GetUseInAll(IReadOnlyCollection<MetaAttributeCollection> metaCollections)
        {
            // Same first-match rule as GetAddToActive, applied to use-in-all commands.
            foreach (var source in ActionSources)
            {
                var command = source.GetUseInAll(metaCollections);
                if (command != null)
                {
                    return command;
                }
            }

            return null;
        }
        #endregion

        #region IRecentFilesService

        void IRecentFilesService.Add(IReadOnlyCollection<Mri> files)
        {
            // Additions made before EndInitialize resolves the MRU manager are silently dropped.
            if (m_mruDocumentProvider == null)
            {
                return;
            }

            MruDocumentProvider.AddToRecentlyUsedFiles(files);

            // Only local file links are also passed to the operating shell's recent-documents
            // list.
            foreach (var file in files.Where(x => x.IsFileScheme))
            {
                OperatingSystemShell.AddToRecentDocs(file.LocalPath);
            }
        }

        #endregion IRecentFiles


        public IEnumerable<ValueDescription<PinnableMri>> RecentFiles => m_recentFilesList;

        private void HandleRecentChanged(
            object? sender,
            NotifyCollectionChangedEventArgs e)
        {
            // A Reset reloads tooltips for the whole list, while Add and Replace load them only
            // for the new items. Removals and moves need no tooltip.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    DownloadTooltips(m_recentFilesList);
                    break;

                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    DownloadTooltips(e.NewItemsOrEmpty<ValueDescription<PinnableMri>>());
                    break;
            }
        }

        private void DownloadTooltips(IEnumerable<ValueDescription<PinnableMri>> items)
        {
            // The snapshot fixes the order, so the Nth path formatted matches itemsList[N] when
            // the results come back.
            var itemsList = items.ToList();
            var storageRepository = m_container.Resolve<IStorageRepository>();

            // Tooltips are assigned by position, so FormatPaths is expected to return one result
            // per path in the same order. For example, items [a, b] and results [t0, t1] give a
            // the help text t0 and b the help text t1.
            storageRepository.FormatPaths(itemsList.Select(v => v.Value.Mri))
                .ContinueWith(
                    t =>
                    {
                        // On failure the error is reported and no item's description is changed.
                        var ex = t.Exception;
                        if (ex != null)
                        {
                            m_errorSink.ReportError(ex, "Failed to load tool tips for recently used documents.");
                            return;
                        }

                        var nr = 0;
                        foreach (var toolTip in t.Result)
                        {
                            var item = itemsList[nr];
                            item.DescriptionWithHelpText = new DescriptionWithHelpText(item.Value.Mri.FileNameWithoutExtension, toolTip);
                            ++nr;
                        }
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.None,
                    m_foreground.TaskScheduler);
        }

        #region Initialize

        public void BeginInitialize()
        {
            // Until EndInitialize, shell links are ignored and active-view changes only update
            // Current.
            m_initializing = true;
        }

        public void EndInitialize()
        {
            // Cleared first, so the activation below runs the full ActiveViewChanged and any shell
            // links arriving from here on are opened.
            m_initializing = false;

            m_progressTrackerController = m_container.Resolve<IProgressTrackerController>();

            m_state = m_container.Resolve<IActivityManagerState>();

            var actionRepo = m_container.Resolve<IAlertActionsRepository>();
            // Blocks on the repository. The watchlist service is switched on only when at least
            // one alert action exists.
            if (actionRepo.AnyActions().Result)
            {
                var watchlist = m_container.Resolve<IWatchlistRepositoryService>();

                watchlist.SetActive(true);
            }

            m_mruDocumentProvider = m_container.Resolve<IMruDocumentManager>();
            // From here the recent-files list mirrors the MRU manager's RecentFiles collection.
            m_recentFilesList.Wrap(MruDocumentProvider.RecentFiles);

            RefreshActivityViewMap();
            ActivityRegion.Views.CollectionChanged += HandleActivityViewsChanged;
            // The handlers are attached before the stored activity is restored, so its activation
            // already goes through ActiveViewChanged.
            ActivityRegion.ActiveViews.CollectionChanged += HandleActiveActivityChanged;
            // The last activity is restored only when the start activity is not preferred and an
            // activity with the stored name is still registered.
            if (!State.PreferStartActivity)
            {
                var activity = m_activities.Find(a => a.Name == State.CurrentActivity);
                if (activity != null)
                {
                    Activate(activity);
                }
            }

            // Also called directly, so Current, menus and toolbars are set up even when nothing
            // was restored or the region raised no change.
            ActiveViewChanged();

            // The true argument asks Prism to keep a strong reference to the handler, so the
            // subscription lives as long as the aggregator.
            m_eventAggregator.GetEvent<NonPrimaryActivitySelectedEvent>()?.Subscribe(
                StoreVisibleNonPrimaryActivity,
                true);

            if (!string.IsNullOrEmpty(State.VisibleNonPrimaryActivity))
            {
                var activityView = ActivityRegion.GetView(State.VisibleNonPrimaryActivity);
                if (activityView != null)
                {
                    // Tells listeners which view was the visible non-primary activity last time,
                    // so it can be shown again. It is published only when that view exists.
                    m_eventAggregator.GetEvent<VisibleNonPrimaryActivityInitializedEvent>()?.Publish(activityView);
                }
            }

            m_recentFilesList.CollectionChanged += HandleRecentChanged;

            // Loads tooltips for the entries already present; later changes go through
            // HandleRecentChanged.
            DownloadTooltips(m_recentFilesList);

            // Set last, so Closing does nothing if anything above throws.
            m_isInitialized = true;
        }
        #endregion

        #region Command management

        public void PreviewExecute(ExecutedRoutedEventArgs e)
        {
            try
            {
                // Exceptions from command handling are reported to the error sink instead of
                // escaping into WPF command routing; the same applies to Execute and CanExecute.
                m_commandHelper.PreviewExecute(e);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex);
            }
        }

        public void Execute(ExecutedRoutedEventArgs e)
        {
            try
            {
                m_commandHelper.Execute(e);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex);
            }
        }

        public void CanExecute(CanExecuteRoutedEventArgs e)
        {
            try
            {
                m_commandHelper.CanExecute(e);
            }
            catch (Exception ex)
            {
                m_errorSink.ReportError(ex);
            }
        }
        #endregion Command management

        private void RefreshActivityViewMap()
        {
            // Activities whose view has not yet been added to the region are left out. A view
            // object shared by two activities would make Add throw.
            m_viewActivityMap.Clear();
            foreach (var activity in m_activities)
            {
                var view = ActivityRegion.GetView(activity.Name);
                if (view != null)
                {
                    m_viewActivityMap.Add(view, activity);
                }
            }
        }

        /// <summary>
        /// View of current activity changes.
        /// </summary>
        private void ActiveViewChanged()
        {
            // The previous activity is told it left the foreground before the new one is worked
            // out, even if the same activity turns out to be active again.
            if (Current is IForegroundAware foregroundAwareActivity)
            {
                foregroundAwareActivity.IsInForeground = false;
            }

            IActivity? foregroundActivity = null;
            // Only the first active view counts. A view that is not in the map leaves Current
            // null, and the method returns without touching menus.
            var activeView = ActivityRegion.ActiveViews.FirstOrDefault();
            if (activeView != null)
            {
                m_viewActivityMap.TryGetValue(activeView, out foregroundActivity);
            }

            Current = foregroundActivity;
            // During initialization Current is kept up to date, but menus, toolbars, state and
            // events are left for EndInitialize.
            if (Current == null || m_initializing)
            {
                return;
            }

            m_logger.LogDebug($"Activate activity changed '{Current.Name}'.");

            if (Current is IForegroundAware newForegroundAware)
            {
                newForegroundAware.IsInForeground = true;
            }

            //Menu and toolbar
            ActivateAssociatedView(
                m_regionManager.Regions["MainMenuRegion"],
                Current.Name,
                Current.CreateMenu);
            // When the toolbar region does not exist yet, Prism is given a factory for it, and the
            // view is created when a region with that name appears.
            if (m_regionManager.Regions.ContainsRegionWithName("ToolBarRegion"))
            {
                ActivateAssociatedView(
                    m_regionManager.Regions["ToolBarRegion"],
                    Current.Name,
                    Current.CreateToolBar);
            }
            else
            {
                m_regionManager.RegisterViewWithRegion("ToolBarRegion", Current.CreateToolBar);
            }

            if (!m_initializing)
            {
                // The name stored here is what EndInitialize reads back from State.CurrentActivity
                // to restore the activity.
                State!.CurrentActivity = Current.Name;
            }
            // Listeners learn about the new activity only after its menu and toolbar views are
            // active.
            m_eventAggregator.GetEvent<ActivityChangedEvent>().Publish(new ActivityChangedEventPayload(Current));
            m_eventAggregator.GetEvent<ActionGroupContextChangedEvent>().Publish(new ActionGroupContextChangedPayload(Current.Name));

            m_logger.LogDebug($"Activity associated views activated '{Current.Name}'.");

        }

        private void HandleActivityViewsChanged(
            object? sender,
            NotifyCollectionChangedEventArgs e)
        {
            RefreshActivityViewMap();
        }

        private void HandleActiveActivityChanged(
            object? sender,
            NotifyCollectionChangedEventArgs e)
        {
            ActiveViewChanged();
        }

        /// <summary>
        /// Views are kept in the region under the activity's name, so each activity's menu or
        /// toolbar is created once and reused on later switches.
        /// </summary>
        private static void ActivateAssociatedView(IRegion region, string name, Func<object> create)
        {
            var view = region.GetView(name);
            if (view == null)
            {
                view = create();
                region.Add(view, name);
            }

            region.Activate(view);
        }

        /// <summary>
        /// The region is looked up on every access rather than cached.
        /// </summary>
        private IRegion ActivityRegion => m_regionManager.Regions["ActivityRegion"];

        private IProgressTrackerController ProgressTrackerController => m_progressTrackerController ?? throw new InvalidOperationException("Not initialized");

        public IMruDocumentManager MruDocumentProvider => m_mruDocumentProvider ?? throw new InvalidOperationException("Not initialized");

        public IActivityManagerState State => m_state ?? throw new InvalidOperationException("Not initialized");

        #region Stay in closed tab

        /// <summary>
        /// The payload is a region view object. Views that belong to no registered activity are
        /// ignored, and only known ones update State and raise VisibleNonPrimaryActivityChanged.
        /// </summary>
        private void StoreVisibleNonPrimaryActivity(object? activityView)
        {
            if (activityView != null && m_viewActivityMap.TryGetValue(activityView, out var activity))
            {
                State.VisibleNonPrimaryActivity = activity.Name;
                VisibleNonPrimaryActivityChanged?.Invoke(this, new VisibleNonPrimaryActivityEventArgs(activity.Name));
            }
        }

        #endregion

        #region IDocumentManager
        public Task<IDocumentReference?> LoadDocument(
            Mri path,
            string? instanceId,
            CancellationToken cancellationToken)
        {
            // Convenience overload with no embedded document.
            return LoadDocument(path, instanceId, null, cancellationToken);
        }

        public async Task<IDocumentReference?> LoadDocument(
            Mri path,
            string? instanceId,
            XElement? embeddedDocument,
            CancellationToken cancellationToken)
        {
            // Lookup order: an already loaded document with a matching instance id or path is
            // shared, then an embedded XML document is opened, then the path is loaded. One share
            // goes to the keep-alive and another to the caller.
            TaskUtilities.VerifyAccess();

            var documents = AnalyticsActivity.Documents;

            var document = DocumentInstance.FindDocument(
                documents.OfType<IFileDocument>(),
                instanceId,
                path);

            if (document != null)
            {
                m_documentKeepAlive.KeepAlive(document.Share());
                return document.Share();
            }

            if (embeddedDocument != null)
            {
                // Embedded presentations bypass the path and the duplicate check, and are neither
                // added to the document collection here nor kept alive.
                return AnalyticsActivity.OpenEmbeddedPresentationDocument(embeddedDocument, instanceId);
            }

            if (path == null)
            {
                return null;
            }

            try
            {
                // Calculated-series files are loaded through their own loader. Any other path is
                // opened as an analytics document. Both are hidden from the document list until
                // OpenDocument shows them.
                if (path.FileExtension == ".mbndcalc")
                {
                    var (openedDocument, loadTask) = m_container.Resolve<ICalculatedSeriesLoader>().Open(path, cancellationToken);
                    document = openedDocument;
                    await loadTask.ConfigureAwait(true);
                    document.ShowInDocumentList = false;
                }
                else
                {
                    document = AnalyticsActivity.Resolver.Resolve<IDocumentFactoryContainer>().Create<AnalyticsDocument>();

                    document.ShowInDocumentList = false;
                    await document.Open(path, cancellationToken).ConfigureAwait(true);
                }
            }
            catch
            {
                // The document may still be null if the loader throws before returning one. A
                // partly opened document is disposed before the exception is rethrown.
                document?.Dispose();
                throw;
            }

            // The awaits above give the UI thread to other work, so another load of the same path
            // may have finished meanwhile. In that case the new copy is disposed and the existing
            // one is shared instead.
            try
            {
                // Check if another document with the same reference was opened
                // while this document was loading.
                var alreadyOpenedDocument =
                    DocumentInstance.FindDocument(documents.OfType<IFileDocument>(), instanceId, path);
                if (alreadyOpenedDocument != null)
                {
                    document.Dispose();
                    return alreadyOpenedDocument.Share();
                }
            }
            catch
            {
                document.Dispose();
                throw;
            }

            // The new document joins the Analytics activity's collection, hidden, and is kept
            // alive until Closing clears the keep-alive.
            documents.Add(document);
            m_documentKeepAlive.KeepAlive(document.Share());
            return document.Share();
        }

        public (Guid CurrentPresentationAnalysisId, List<(Guid PresentationAnalysisId, string Description)> PresentationTemplates) GetPresentationInformation(IFileDocument fileDocument)
        {
            // Only analytics documents carry an analysis tree; any other file document throws.
            if (fileDocument is not AnalyticsDocument analyticsDocument)
            {
                throw new InvalidOperationException();
            }

            // Walks the whole analysis tree and keeps nodes that can produce a presentation and
            // have an id. A node without a description falls back to the document's file name.
            var presentationTemplates = analyticsDocument.ManuscriptView.AnalysisTree.SelectRecursive(n => n.Children)
                .Where(n => n.AnalysisInformation.OutputCapabilities.HasFlag(AnalysisDataCapabilities.Presentation) && n.AnalysisId != null)
                .Select(v => (v.AnalysisId!.Value, v.AnalysisDescription ?? fileDocument.Path.FileNameWithoutExtension))
                .ToList();
            // The success flag is discarded, so the first value returned is whatever the lookup
            // writes to its out parameter.
            analyticsDocument.ManuscriptData.TryFindBestPresentationAnalysisId(AnalysisDataCapabilities.Presentation, out var currentPresentationAnalysisId, out _);
            return (currentPresentationAnalysisId, presentationTemplates);
        }

        public void OpenDocument(IFileDocument document, Guid analysisId)
        {
            // Brings the main window forward, makes a possibly hidden document visible and active,
            // and selects the requested analysis unless the Guid is empty.
            Application.Current.MainWindow?.Activate();

            document.ShowInDocumentList = true;
            AnalyticsActivity.Documents.ActiveDocument = document;
            if (analysisId != Guid.Empty)
            {
                var viewModel = document.Resolver.Resolve<IManuscriptViewModel>();
                viewModel.SelectedAnalysisId = analysisId;
            }
            Activate(AnalyticsActivity);
        }

        public void OpenDocument(Mri path, Guid analysisId)
        {
            // Only documents that are already loaded can be shown; an unknown path does nothing.
            var document = DocumentInstance.FindDocument(AnalyticsActivity.Documents.OfType<IFileDocument>(), null, path);
            if (document == null)
            {
                return;
            }

            OpenDocument(document, analysisId);
        }

        public bool IsDocumentOpened(Mri path)
        {
            return GetOpenDocument(path) != null;
        }

        public IFileDocument? GetOpenDocument(Mri path)
        {
            var document = DocumentInstance.FindDocument(AnalyticsActivity.Documents.OfType<IFileDocument>(), null, path);
            // Documents loaded only for other callers stay hidden from the list, so they count as
            // not open.
            if (document == null || !document.ShowInDocumentList)
            {
                return null;
            }

            return document;
        }

        /// <summary>
        /// Hidden copies of the saved path are disposed and removed. Each matching document, hidden
        /// or visible, is then published for detaching and reloading. Matches are copied to a list
        /// first, so removing from the collection does not disturb the iteration.
        /// </summary>
        public void NotifySaveAs(Mri path)
        {
            var fileDocuments = AnalyticsActivity.Documents;
            foreach (var fileDocument in fileDocuments.OfType<IFileDocument>().Where(d => d.Path == path).ToList())
            {
                // Documents with ShowInDocumentList false are the hidden copies loaded by
                // LoadDocument.
                if (!fileDocument.ShowInDocumentList)
                {
                    fileDocument.Dispose();
                    fileDocuments.Remove(fileDocument);
                }

                m_eventAggregator.GetEvent<DetachAndReloadDocumentEvent>().Publish(fileDocument);
            }
        }
        #endregion
    }
}

/*
 * The main window's view model. It builds the menu and toolbar commands, and each command resolves
 * its service through Resolver at the moment it runs. Entity selections travel as
 * EntitySelectedEvent through the event aggregator and come back to HandleEntitiesSelectedChanged,
 * which loads the SelectionAction list for the Actions bar. It keeps the last payload so that
 * repeated selections and out-of-date lookups are dropped. The non-primary visible activity is
 * passed on to the rest of the app as an event. Window closing, routed commands and file opening
 * are all handed to the activity manager, which is resolved lazily.
 */
using ZallaRen;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Account;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.ClientCommon;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Activities;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

namespace Belnetor.MainApp
{
    public sealed partial class ShellViewModel : ClientShellViewModel<IShellView>
    {
        private readonly ILogger m_logger;
        private IActivityManager m_activityManager;
        /// <summary>
        /// Holds the value set by VisibleNonPrimaryActivityInitializedEvent or by a view binding.
        /// Compared by reference in the property setter.
        /// </summary>
        private object m_nonPrimaryVisibleActivity;
        /// <summary>
        /// The last payload accepted by HandleEntitiesSelectedChanged. It is used both to skip
        /// repeated selections and to decide whether a finished lookup is still current.
        /// </summary>
        private EntitySelectedPayload m_lastEntityPayload;
        private bool m_highlight;
        /// <summary>
        /// Starts as an empty array, so the Actions binding never sees null before the first
        /// selection.
        /// </summary>
        private IReadOnlyList<SelectionAction> m_actions = Array.Empty<SelectionAction>();

        public ShellViewModel(IShellView view,
                              IResolver resolver,
                              IEventAggregator eventAggregator,
                              IResetManager resetManager,
                              ILogger logger,
                              IMainViewProperties viewProperties,
                              IAccountTypeInformation accountTypeInformation) : base(view, resolver, resetManager)
        {
            EventAggregator = eventAggregator;
            m_logger = logger;

            MainViewProperties = viewProperties;
            AccountTypeInformation = accountTypeInformation;

            BrowseToHelpTopicCommand = new DelegateCommand<string>(ExecuteBrowseToHelpTopic);
            BrowseToUriCommand = new DelegateCommand<Uri>(ExecuteBrowseToUri);
            BrowseToSupportCommand = new DelegateCommand<object>(ExecuteBrowseToSupport);
            BrowseToPolicyPageCommand = new DelegateCommand<object>(ExecuteBrowseToPolicyPage);
            ShowSettingsCommand = new DelegateCommand<object>(ExecuteShowSettings);
            SelectAccountProfileCommand = new DelegateCommand<object>(ExecuteSelectAccountProfile,
                                                                      CanExecuteSelectAccountProfile);
            CheckUpdateCommand = new DelegateCommand<object>(ExecuteCheckUpdate);
            AboutCommand = new DelegateCommand<object>(ExecuteAbout);
            FeedbackCommand = new DelegateCommand<object>(ExecuteFeedback);
            OpenActivityCommand = new DelegateCommand<string>(ExecuteOpenActivity);
            SwitchToOpenDocumentsCommand = new DelegateCommand(ExecuteSwitchToOpenDocuments);
            DefaultActionCommand = new DelegateCommand<object>(ExecuteDefaultAction);
            AddActionCommand = new DelegateCommand<object>(ExecuteAddAction);
            EntitiesSelectedCommand = new DelegateCommand<object>(ExecuteEntitiesSelected);

            // The second argument is Prism's keepSubscriberReferenceAlive, which keeps this
            // handler alive. Setting the value through the property means every initialized
            // activity is also republished as NonPrimaryActivitySelectedEvent.
            EventAggregator.GetEvent<VisibleNonPrimaryActivityInitializedEvent>()?.Subscribe(x => { NonPrimaryVisibleActivity = x; }, true);
            // ExecuteEntitiesSelected publishes this same event, so selections made in this
            // shell's view come back here through the aggregator, just like selections published
            // elsewhere.
            EventAggregator.GetEvent<EntitySelectedEvent>().Subscribe(HandleEntitiesSelectedChanged);

            // The view reads MainViewProperties and the commands when it gets its model, so it gets it last.
            view.Model = this;
        }

        /// <summary>
        /// Switches by name to the "Analytics" activity first, then asks for the document browser's
        /// open-documents list to be expanded through the toolkit messenger.
        /// </summary>
        private void ExecuteSwitchToOpenDocuments()
        {
            ActivityManager.Activate("Analytics");
            WeakReferenceMessenger.Default.Send(new DocumentBrowserExpandOpenDocumentEvent());
        }


        /// <summary>
        /// This is async void, so every failure must be caught inside. Null, empty and repeated
        /// payloads end the method before any state changes. Setting Highlight to true and then
        /// false raises two change notifications in a row and leaves it false, like a pulse.
        /// </summary>
        private async void HandleEntitiesSelectedChanged(EntitySelectedPayload obj)
        {
            if (obj == null || obj.IsEmpty || obj.Equals(m_lastEntityPayload)) return;
            Highlight = true;
            Highlight = false;
            m_lastEntityPayload = obj;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so Actions is assigned
                // there. For example, if selection A is still searching when B arrives,
                // m_lastEntityPayload becomes B. When A finishes, the reference check fails and
                // A's actions are thrown away.
                var actions = await SelectionAction.FindAsync(Resolver, obj, CancellationToken.None).ConfigureAwait(true);
                // A newer selection made while these were found keeps its own.
                if (ReferenceEquals(m_lastEntityPayload, obj))
                {
                    Actions = actions;
                }
            }
            catch (Exception e)
            {
                // On failure Actions keeps its previous list; only the error is reported.
                Resolver.Resolve<IErrorSink>().ReportError(e, "Unable to find the actions for the selection");
            }
        }

        /// <summary>
        /// The toolkit's source generator creates a ContactForUpgradeCommand property from this
        /// method in the partial class.
        /// </summary>
        [RelayCommand]
        private void ContactForUpgrade()
        {
            Resolver.Resolve<IFeedbackController>().ShowDialogForPremiumAccess();
        }

        public ICommand BrowseToSupportCommand { get; }

        public ICommand ShowSettingsCommand { get; }

        public ICommand SelectAccountProfileCommand { get; }

        public ICommand CheckUpdateCommand { get; }

        public ICommand BrowseToPolicyPageCommand { get; }

        public ICommand BrowseToHelpTopicCommand { get; }

        public ICommand BrowseToUriCommand { get; }

        public ICommand AboutCommand { get; }

        public ICommand FeedbackCommand { get; }

        public ICommand SearchCommand { get; }

        public ICommand OpenActivityCommand { get; }

        public DelegateCommand SwitchToOpenDocumentsCommand { get; }

        public ICommand DefaultActionCommand { get; }

        public ICommand AddActionCommand { get; }

        public ICommand EntitiesSelectedCommand { get; }

        public bool Highlight
        {
            get { return m_highlight; }
            set { UpdateProperty(ref m_highlight, value); }
        }

        /// <summary>
        /// The actions that the activities offer for the current selection (the Actions bar).
        /// </summary>
        public IReadOnlyList<SelectionAction> Actions
        {
            get { return m_actions; }
            // Assigned only by HandleEntitiesSelectedChanged, after its stale-result check.
            private set { UpdateProperty(ref m_actions, value); }
        }

        public object NonPrimaryVisibleActivity
        {
            get { return m_nonPrimaryVisibleActivity; }
            // The setter is public so a view binding can set it. It notifies and republishes only
            // when the reference changes, so setting the same object again sends nothing.
            set
            {
                if (value != m_nonPrimaryVisibleActivity)
                {
                    m_nonPrimaryVisibleActivity = value;
                    OnPropertyChanged(nameof(NonPrimaryVisibleActivity));
                    EventAggregator.GetEvent<NonPrimaryActivitySelectedEvent>()?.Publish(m_nonPrimaryVisibleActivity);
                }
            }
        }

        public IMainViewProperties MainViewProperties { get; }

        public IAccountTypeInformation AccountTypeInformation { get; }

        /// <summary>
        /// The single-entity test comes before the sequence test, so one entity becomes a
        /// one-element payload. A sequence keeps only its IEntityIdentifier items: three items with
        /// two identifiers publish two. Any other parameter, including null, still publishes an
        /// empty Default payload.
        /// </summary>
        private void ExecuteDefaultAction(object parameter)
        {
            if (parameter is IEntityIdentifier entity)
            {
                EventAggregator.GetEvent<ExecuteDefaultActionEvent>().Publish(new ExecuteDefaultPayload(new[] {entity}, DefaultType.Default));
            }
            else if (parameter is IEnumerable<object> items)
            {
                var codeItems = items.OfType<IEntityIdentifier>();
                EventAggregator.GetEvent<ExecuteDefaultActionEvent>()
                    .Publish(new ExecuteDefaultPayload(codeItems.AsReadOnlyCollection(), DefaultType.Default));
            }
            else if (parameter is MultipleMacroDefinitionViewModel mdvm)
            {
                EventAggregator.GetEvent<ExecuteDefaultActionEvent>()
                    .Publish(new ExecuteDefaultPayload(mdvm.EntityIdentifiers.AsReadOnlyCollection(), DefaultType.Default));
            }
            else EventAggregator.GetEvent<ExecuteDefaultActionEvent>().Publish(new ExecuteDefaultPayload(Array.Empty<IEntityIdentifier>(), DefaultType.Default));
        }


        /// <summary>
        /// Same dispatch as ExecuteDefaultAction but with DefaultType.AddAction. A parameter that
        /// is neither an identifier nor a sequence publishes nothing at all.
        /// </summary>
        private void ExecuteAddAction(object parameter)
        {
            if (parameter is IEntityIdentifier entity)
            {
                EventAggregator.GetEvent<ExecuteDefaultActionEvent>().Publish(new ExecuteDefaultPayload(new[] {entity}, DefaultType.AddAction));
            }
            else if (parameter is IEnumerable<object> items)
            {
                var codeItems = items.OfType<IEntityIdentifier>();
                EventAggregator.GetEvent<ExecuteDefaultActionEvent>()
                    .Publish(new ExecuteDefaultPayload(codeItems.AsReadOnlyCollection(), DefaultType.AddAction));
            }
        }


        private void ExecuteShowSettings(object obj)
        {
            Resolver.Resolve<ISettingsController>().ShowSettings();
        }

        /// <summary>
        /// Nothing happens unless a ProfileId that differs from the stored profile number is given.
        /// Each .Result blocks the UI thread until the settings task finishes. The profile number
        /// is saved without waiting and its errors are ignored. A connector configuration built for
        /// the new id is then registered and loaded.
        /// </summary>
        private void ExecuteSelectAccountProfile(object arg)
        {
            if (arg is ProfileId)
            {
                var id = ((ProfileId)arg).Id;
                var settingsRepository = Resolver.Resolve<ISettingsRepository>();
                var editableAccountProfileConfiguration = settingsRepository.Load<IEditableAccountProfileConfiguration>().Result;

                if (id != editableAccountProfileConfiguration.ProfileNumber)
                {
                    editableAccountProfileConfiguration.ProfileNumber = id;
                    settingsRepository.Save(editableAccountProfileConfiguration).IgnoreExceptions();

                    var clientConfigurator = Resolver.Resolve<ClientConfigurator>();
                    settingsRepository.RegisterSetting<IConnectorConfiguration, ConnectorConfiguration>(null, clientConfigurator.ConfigureConnectorConfiguration(id), null);

                    var connectorConfiguration = settingsRepository.Load<IConnectorConfiguration>().Result;

                    //User not registered
                    if (string.IsNullOrEmpty(connectorConfiguration.UserName))
                    {
                        Resolver.Resolve<IMessageBoxFacade>().ShowDialog(
                            "You need to restart the application to specify a user name", "No user registered", MessageBoxButton.OK,
                            MessageBoxImage.Exclamation);
                        Application.Current.Shutdown();
                        return;
                    }

                    // The server session is flagged for reset before the new connector
                    // configuration is saved, and the saved result replaces the loaded copy.
                    ResetManager.NotifyResetServerSession();
                    connectorConfiguration = settingsRepository.Save(connectorConfiguration).Result;

                    var accountVerifier = Resolver.Resolve<AccountVerifier>();
                    var verifyAccountTask = accountVerifier.VerifyAsync();
                    // The fault check below reads the verification task's state after
                    // ShowProgressTracker returns. If it failed, the app asks for a restart and
                    // shuts down.
                    Resolver.Resolve<IProgressTrackerController>().ShowProgressTracker(verifyAccountTask, message: "Obtaining account status...");

                    if (verifyAccountTask.IsFaulted)
                    {
                        Resolver.Resolve<IMessageBoxFacade>().ShowDialog("You need to restart the application", "Communication error", MessageBoxButton.OK,
                                                                         MessageBoxImage.Exclamation);
                        Application.Current.Shutdown();
                        return;
                    }

                    //Note: Must reset after the settings repository is changed bureau information
                    try
                    {
                        //reset only if full initialization was completed
                        //otherwise the main components are not yet initialized, and we call reset, it will throw an exception
                        if (ResetManager.IsInitializationCompleted)
                        {
                            ResetManager.Reset(true, true);
                        }
                        else
                        {
                            ResetManager.Clear(ClearCacheReason.Full);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Loads the non-editable profile configuration each time it is evaluated, blocking on
        /// .Result. It is true only for a ProfileId whose Id differs from the current
        /// ProfileNumber; any other argument gives false.
        /// </summary>
        private bool CanExecuteSelectAccountProfile(object arg)
        {
            if (arg is ProfileId id)
            {
                var connectorConfiguration = Resolver.Resolve<ISettingsRepository>().Load<IAccountProfileConfiguration>().Result;
                return id.Id != connectorConfiguration.ProfileNumber;
            }

            return false;
        }

        private void ExecuteCheckUpdate(object obj)
        {
            Resolver.Resolve<IAutomaticUpdateController>().ForceUpdateCheck();
        }

        private void ExecuteAbout(object obj)
        {
            Resolver.Resolve<IAboutBoxController>().ShowDialog();
        }

        private void ExecuteFeedback(object obj)
        {
            Resolver.Resolve<IFeedbackController>().ShowDialog();
        }

        /// <summary>
        /// The topic string is turned into a full help address by the provider before the default
        /// browser opens it.
        /// </summary>
        private void ExecuteBrowseToHelpTopic(string topic)
        {
            var defaultBrowser = Resolver.Resolve<IDefaultBrowser>();
            var helpUriProvider = Resolver.Resolve<IHelpUriProvider>();

            defaultBrowser.BrowseTo(helpUriProvider.ConstructUri(topic));
        }

        private void ExecuteBrowseToUri(Uri uri)
        {
            Resolver.Resolve<IOpenLinkInBrowser>().BrowseTo(uri, true);
        }

        private void ExecuteBrowseToSupport(object commandParameter)
        {
            var defaultBrowser = Resolver.Resolve<IDefaultBrowser>();
            var serverUrlConfiguration = Resolver.Resolve<IServerUrlConfiguration>();

            // new Uri throws if SupportUrl is null or not a valid absolute URI.
            defaultBrowser.BrowseTo(new Uri(serverUrlConfiguration.SupportUrl));
        }

        private void ExecuteBrowseToPolicyPage(object commandParameter)
        {
            var defaultBrowser = Resolver.Resolve<IDefaultBrowser>();
            var serverUrlConfiguration = Resolver.Resolve<IServerUrlConfiguration>();

            // As with the support link, the configured PolicyUrl must form a valid Uri or this
            // throws.
            defaultBrowser.BrowseTo(new Uri(serverUrlConfiguration.PolicyUrl));
        }

        /// <summary>
        /// Activates by position, unlike the name-based call in ExecuteSwitchToOpenDocuments.
        /// Int32.Parse throws on null or non-numeric text, for example "2a".
        /// </summary>
        private void ExecuteOpenActivity(string pos)
        {
            ActivityManager.Activate(Int32.Parse(pos));
        }

        private IEventAggregator EventAggregator { get; }

        private IActivityManager ActivityManager
        {
            // Resolved on first use and then cached, so the constructor never needs the activity
            // manager.
            get { return m_activityManager ?? (m_activityManager = Resolver.Resolve<IActivityManager>()); }
        }


        private void ExecuteEntitiesSelected(object obj)
        {
            // EntityHelper splits the command parameter into the selected entities and the raw
            // items, and both travel in the payload.
            var (selectedEntities, items) = EntityHelper.GetEntitiesAndItems(obj);
            var entitySelectedPayload = new EntitySelectedPayload(selectedEntities) {Items = items};

            EventAggregator.GetEvent<EntitySelectedEvent>().Publish(entitySelectedPayload);
        }

        public override void OnClosing(CancelEventArgs e)
        {
            m_logger.LogDebug("Closing");
            base.OnClosing(e);
            // The base handler runs first, but its Cancel value is overwritten. Closing is
            // cancelled only when ActivityManager.Closing returns something other than
            // CancelResult.None.
            e.Cancel = ActivityManager.Closing() != CancelResult.None;
        }

        public override void Execute(ExecutedRoutedEventArgs e)
        {
            ActivityManager.Execute(e);
        }

        public override void CanExecute(CanExecuteRoutedEventArgs e)
        {
            // Routed command handling is left entirely to the activity manager, which sets the
            // outcome on the event args.
            ActivityManager.CanExecute(e);
        }

        public override void PreviewExecute(ExecutedRoutedEventArgs e)
        {
            ActivityManager.PreviewExecute(e);
        }

        public override void Open(string[] files)
        {
            // Each path is wrapped in an Mri and the list is handed over with the label
            // "document(s)". An empty array passes an empty list.
            ActivityManager.Open(files.Select(file => new Mri(file)).ToList(), "document(s)");
        }
    }
}

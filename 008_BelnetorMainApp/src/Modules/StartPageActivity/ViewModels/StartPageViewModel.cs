/*
 * View model for the start page activity. It exposes recent files, notifications, add-on
 * databases, help items, the newsfeed and the application version, and it counts user interactions
 * through the usage counter. The lists that depend on startup work are built only once the reset
 * manager reports that important initialization is complete. That happens either straight away in
 * the constructor or later from the manager's event. Recent files wrap the recent-files service's
 * collection. Each added, replaced or reset entry has its storage metadata loaded, and the result
 * is assigned on the foreground scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.AccountInformation;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Account;
using ZallaRen.WpfClient.Activities;
using static ZallaRen.WpfClient.CommonCommands;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.EventSubscriptions.ViewModels;
using ZallaRen.WpfClient.Modules.FileStore;
using ZallaRen.WpfClient.Modules.Newsfeed;
using ZallaRen.WpfClient.Modules.Notifications;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Prism.Commands;
using Prism.Events;
using Telerik.Windows.Controls;
using DelegateCommand = Prism.Commands.DelegateCommand;

namespace Belnetor.MainApp.Modules.StartPageActivity.ViewModels
{
	public sealed class StartPageViewModel
		: ViewModel<IView<StartPageViewModel>>
			, IActivityViewModel
			, IHeaderInfoProvider<ExtendedHeader>
	{
		private readonly IDefaultBrowser m_defaultBrowser;
		private readonly IUsageCounter m_usageCounter;
		private readonly WrappingObservableCollection<ValueDescription<PinnableMri>, RecentFileViewModel>
			m_recentFiles;
		private readonly IClipboardAccessor m_clipboardAccessor;
		private readonly IResolver m_resolver;
		private readonly IEventAggregator m_eventAggregator;
		private readonly IStartPageHelpItems m_helpItems;
		private readonly IStorageRepository m_storageRepository;
		private readonly IForeground m_foreground;
		private readonly IActivityManagerState m_activityManagerState;
		private readonly IServerUrlConfiguration m_serverUrlConfiguration;

        public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader
        {
			IconicBrushId = "StartIconicBrush",
			Title = "Start",
            ToolTip = "News, frequently used files and more."
		};

		public StartPageViewModel(IView<StartPageViewModel> view,
			IRecentFilesService recentFiles,
			NewsfeedViewModel newsfeedViewModel,
			IApplicationInformation applicationInformation,
			IDefaultBrowser defaultBrowser,
			IUsageCounter usageCounter,
			IAccountTypeInformation accountTypeInformation,
			IActivity activity,
            IStorageRepository storageRepository,
            IForeground foreground,
            IResetManager resetManager,
            IActivityManagerState activityManagerState,
            IServerUrlConfiguration serverUrlConfiguration,
			IClipboardAccessor clipboardAccessor,
			IResolver resolver,
			IEventAggregator eventAggregator,
			IStartPageHelpItems helpItems,
			StartPageState state)
			: base(view)
		{
			m_clipboardAccessor = clipboardAccessor;
			m_resolver = resolver;
			m_eventAggregator = eventAggregator;
			m_helpItems = helpItems;
			State = state;

			ApplicationVersion = applicationInformation.ClientApplicationVersion.ToString();
			m_defaultBrowser = defaultBrowser;
			m_usageCounter = usageCounter;
			this.Activity = activity;
			m_storageRepository = storageRepository;
			m_foreground = foreground;
			m_activityManagerState = activityManagerState;
			m_serverUrlConfiguration = serverUrlConfiguration;

			BrowseToWebpageCommand = new DelegateCommand<object>(BrowseToWebpageExecute);

			Newsfeed = newsfeedViewModel;
			AccountTypeInformation = accountTypeInformation;

			// Each ValueDescription from the service is wrapped in a RecentFileViewModel, and the
			// view reads these wrappers through RecentFiles.
			m_recentFiles = new WrappingObservableCollection<ValueDescription<PinnableMri>, RecentFileViewModel>
			(
				recentFiles.RecentFiles,
				vd => new RecentFileViewModel(vd));

			// If initialization has already finished, the handler runs now. Otherwise it waits for
			// the event, so recent-file metadata, notifications, help items and add-on databases
			// are never loaded before that point.
			if (resetManager.IsImportantInitializationCompleted)
			{
				HandleInitializationCompleted(resetManager, EventArgs.Empty);
			}
			else
			{
				resetManager.ImportantInitializationCompleted
					+= HandleInitializationCompleted;
			}
			
			CopyMruDocumentCommand = new DelegateCommand<object>(HandleCopyMruDocument);

			NotificationDocumentOpenedCommand = new DelegateCommand<Mri>
			(
				ExecuteNotificationDocumentOpened
			);

			ToggleViewStateCommand = new DelegateCommand(() =>
			{
				ShowAddonDatabaseInfo = !ShowAddonDatabaseInfo;
			});

			BrowseToUriCommand = new DelegateCommand<Uri>(uri =>
			{
				// The counter key ends with the full text of the URI.
				m_usageCounter.Increment("StartPage.AdditionalDataSets.BrowseTo." + uri.ToString());
			});

			// The view reads the state, the lists and the commands when it gets its model, so it gets it last.
			view.Model = this;
		}

		/// <summary>
		/// Only Classification and PackageClassification rows are counted, keyed by their Name; any
		/// other item is ignored. For example, a Classification named Alpha increments
		/// StartPage.Classification.Interact.Alpha.
		/// </summary>
		public void RowExpandedChanged(object item)
		{
			if (item is Classification classification)
			{
				m_usageCounter.Increment("StartPage.Classification.Interact." + classification.Name);
			}

			if (item is PackageClassification packageClassification)
			{
				m_usageCounter.Increment("StartPage.PackageClassification.Interact." + packageClassification.Name);
			}
		}

		private void ExecuteNotificationDocumentOpened(Mri path)
		{
			// OpenDocument comes from CommonCommands. It is executed with the MRI as its parameter
			// and null as its second argument.
			OpenDocument.Execute(path, null);
			m_usageCounter.Increment("EventSubscriptions.OpenFromStartPage");
		}

		public IEnumerable<HelpMenuItemViewModel> HelpItems { get; private set; }

		/// <summary>
		/// Replaces the whole help list and raises PropertyChanged so bindings read it again. It
		/// runs at initialization and again whenever StartPageItems changes.
		/// </summary>
		private void LoadHelpItems(IStartPageHelpItems items)
		{
			HelpItems = items.StartPageItems.ToViewModels();
			OnPropertyChanged(nameof(HelpItems));
		}

		protected override void OnIsActiveChanged(bool newValue)
		{
			base.OnIsActiveChanged(newValue);

			// Every time the page becomes active, false is published on both the new-news and the
			// new-notifications events.
			if (newValue)
			{
				m_eventAggregator.GetEvent<NewNewsItemEvent>().Publish(false);
				m_eventAggregator.GetEvent<NewNotificationsEvent>().Publish(false);
			}
		}

		private void HandleCopyMruDocument(object commandParameter)
		{
			// Only a RecentFileViewModel that carries a value produces a clipboard entry. Any
			// other parameter returns without touching the clipboard.
			PinnableMri uri = (commandParameter as RecentFileViewModel)?.ValueDescription.Value;
			if (uri is null)
			{
				return;
			}

			// build MRI set, create operation list
			var op = new MoveOperation();
			op.SourceUriList.Add(uri.Mri);

			// store list in clipboard
			FileStoreClipboardManager.SetOperation(m_clipboardAccessor, m_storageRepository, op);
		}

		public ICommand CopyMruDocumentCommand { get; }

		public ICommand NotificationDocumentOpenedCommand { get; }

		public ICommand ToggleViewStateCommand { get; }

		public ICommand BrowseToUriCommand { get; }

		private void HandleInitializationCompleted(object sender, EventArgs e)
		{
			// The change handler is hooked before the first full refresh. Files already present
			// are refreshed here, and files arriving later are refreshed by RecentFilesChanged.
			m_recentFiles.CollectionChanged += RecentFilesChanged;
			RefreshRecentFilesMetadata(m_recentFiles);

			// Both lists are resolved with the shared State. Their setters are private and they
			// are set after construction, so each is announced by name.
			Notifications = m_resolver.Resolve<NotificationList>(State);
			OnPropertyChanged(nameof(Notifications));

			LoadHelpItems(m_helpItems);
			m_helpItems.PropertyChanged += HelpItemsChanged;

			AddonDatabases = m_resolver.Resolve<AddonDatabaseList>(State);
			OnPropertyChanged(nameof(AddonDatabases));
		}

		private void HelpItemsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IStartPageHelpItems.StartPageItems))
			{
				LoadHelpItems(m_helpItems);
			}
		}

		private void RecentFilesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Only Add, Replace and Reset load metadata, and other actions are ignored. Reset
			// carries no new items, so it reloads the whole list.
			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					RefreshRecentFilesMetadata(e.NewItemsOrEmpty<RecentFileViewModel>());
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					RefreshRecentFilesMetadata(m_recentFiles);
					break;
			}
		}

		private void RefreshRecentFilesMetadata(IEnumerable<RecentFileViewModel> files)
		{
			// The list is materialized once so that the MRI sequence and the Zip walk the same
			// files in the same order. Each task returned by LoadMetadata is matched to a file by
			// position.
			var fileList = files.ToList();

			foreach (var (loadMetadataTask, file) in m_storageRepository.LoadMetadata
			(
				fileList.Select(f => f.ValueDescription.Value.Mri),
				CachePreference.DownloadIfExpired).Zip(fileList, (task, recentFile) => (task, recentFile))
			)
			{
				// A faulted load sets Metadata to null instead of using the result. The assignment
				// runs on the foreground scheduler.
				loadMetadataTask.IgnoreExceptions().ContinueWith
				(
					t => file.Metadata = t.IsFaulted ? null : t.Result,
					m_foreground.TaskScheduler
				);
			}
		}

		public ICommand BrowseToWebpageCommand { get; }

		public bool ShowAddonDatabaseInfo
		{
			get { return State.ShowAddonDatabaseInfo; }
			set
			{
				// The setter writes to State without comparing against the old value. Setting the
				// same value again still counts a Show or Hide and raises PropertyChanged.
				State.ShowAddonDatabaseInfo = value;

				// Interaction logging
				if (value)
					m_usageCounter.Increment("MainApp.StartPageActivity.AddonDatabaseInfo.Show");
				else
					m_usageCounter.Increment("MainApp.StartPageActivity.AddonDatabaseInfo.Hide");

				OnPropertyChanged(nameof(ShowAddonDatabaseInfo));
			}
		}

		public NewsfeedViewModel Newsfeed { get; }

		public IAccountTypeInformation AccountTypeInformation { get; }

		public IList<RecentFileViewModel> RecentFiles => m_recentFiles;

		public NotificationList Notifications { get; private set; }

		public AddonDatabaseList AddonDatabases { get; private set; }

		public string ApplicationVersion { get; }

		private void BrowseToWebpageExecute(object address)
		{
			// Navigate
			var uri = address as Uri ?? new Uri(address as string ?? m_serverUrlConfiguration.HomepageUrl);
			m_defaultBrowser.BrowseTo(uri);

			// Interaction logging
			m_usageCounter.Increment("MainApp.StartPageActivity.BrowseToWebpage");
		}

		public bool AlwaysShowStartOnLoad
		{
			get { return m_activityManagerState.PreferStartActivity; }
			set
			{
				// The equality check skips both the write and the notification when the value is
				// unchanged.
				if (value != AlwaysShowStartOnLoad)
				{
					m_activityManagerState.PreferStartActivity = value;
					OnPropertyChanged(nameof(AlwaysShowStartOnLoad));
				}
			}
		}

        public IActivity Activity { get; }

        public StartPageState State { get; }

        /// <summary>
        /// The start page supplies no menu or toolbar of its own.
        /// </summary>
        public object MainMenu => null;

        public object ToolBar => null;
    }
}

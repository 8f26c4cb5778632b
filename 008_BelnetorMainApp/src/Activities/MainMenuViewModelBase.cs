/*
 * Base main-menu view model that exposes recent files, the help menu, the activity menu and the
 * account-profiles switch. Activity entries come from a list of names built at construction:
 * primary activities first, then the visible non-primary activity in the last slot, which is
 * overwritten whenever that activity changes. Names become titled menu items on each read. Help
 * items are rebuilt whenever the help-menu source reports a new HelpMenuItems value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;


namespace Belnetor.MainApp.Activities;

public abstract class MainMenuViewModelBase<TView> : ViewModel<TView>
{
	protected MainMenuViewModelBase(TView view,
		IRecentFilesService recentFiles,
		IMainViewProperties mainViewProperties,
		IActivityManager activityManager,
		ISettingsRepository settingsRepository,
		IAccountRoleSource accountRoleSource,
		ProfileProvider profileProvider,
		IHelpMenus helpMenus)
		: base(view)
	{
		m_recentFiles = recentFiles;
		MainViewProperties = mainViewProperties;
		ProfileProvider = profileProvider;
		m_settingsRepository = settingsRepository;
		m_accountRoleSource = accountRoleSource;
		m_helpMenus = helpMenus;

		var activityTabs = new List<string>();
		activityTabs.AddRange(activityManager.Activities.Where(a => a.IsPrimary).Select(a => a.Name));
		// The last slot belongs to the visible non-primary activity; the change handler below
		// overwrites it by position.
		activityTabs.AddRange(activityManager.VisibleNonPrimaryActivity.Yield());
		m_activityTabs = activityTabs;
		activityManager.VisibleNonPrimaryActivityChanged += (o, e) =>
		{
			m_activityTabs[m_activityTabs.Count - 1] = e.Activity;
			OnPropertyChanged(nameof(Activities));
		};

		LoadHelpMenuItems(helpMenus);
		((System.ComponentModel.INotifyPropertyChanged)helpMenus).PropertyChanged += HelpItemsChanged;
	}

	public bool IsAccountProfilesEnabled
	{
		get
		{
			// Loads the settings synchronously on every read, blocking until the repository
			// returns them.
			var profileConfig = m_settingsRepository.Load<IEditableAccountProfileConfiguration>().Result;
			if (profileConfig.IsProfilesEnabled)
			{
				return true;
			}
			else if (m_accountRoleSource.HasAccess("FeatureInternalTools"))
			{
				profileConfig.IsProfilesEnabled = true;
				m_settingsRepository.Save(profileConfig).IgnoreExceptions();
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	public ProfileProvider ProfileProvider { get; }

	private void HelpItemsChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(IHelpMenus.HelpMenuItems))
		{
			LoadHelpMenuItems(m_helpMenus);
		}
	}

	private void LoadHelpMenuItems(IHelpMenus helpMenus)
	{
		// The icon takes its style and image from resources by key, so both follow later resource
		// changes.
		var image = new Image();
		image.SetResourceReference(FrameworkElement.StyleProperty, "MenuIconStyle");
		image.SetResourceReference(Image.SourceProperty, "HelpIcon");
 
		var items = new List<MenuItem>();
		// note it is racy to set anything dynamic\internal on the ViewItem itself as it would be
		// re-used without any guarantee that the pointed to objects haven't changed.
		items.AddRange(helpMenus.HelpMenuItems.ToViewModels()
				.Select(v => new MenuItem
				{
					Header = v.Title,
					Command = v.Command,
					CommandParameter = v.CommandParameter
				})
				.Prepend(new MenuItem
				{
					Header = "_Online help",
					InputGestureText = "F1",
					Command = ApplicationCommands.Help,
					CommandParameter = "content",
					Icon = image
				}));

		// Assigning through the property raises change notification, so bound menus pick up the
		// rebuilt list.
		HelpMenuItems = items.AsReadOnly();
	}

	public IEnumerable<ValueDescription<PinnableMri>> RecentFiles { get { return m_recentFiles.RecentFiles; } }

	// Used for registering additional contributing ribbons, e.g. when creating a binder
	public IMainViewProperties MainViewProperties { get; }

	public IEnumerable<MenuItem> HelpMenuItems
	{
		get => m_helpMenuItems;
		private set => UpdateProperty(ref m_helpMenuItems, value);
	}

	/// <summary>
	/// Names without a title in m_activityToTitle are dropped before numbering, so indexes count
	/// only visible entries. For StartPage, an unmapped name, then Search: Start gets parameter 0
	/// and Alt+1, and Search gets 1 and Alt+2.
	/// </summary>
	public IEnumerable<MenuItem> Activities =>
		m_activityTabs
			.Select(name => name is not null && m_activityToTitle.TryGetValue(name, out var t) ? t : string.Empty)
			.Where(title => !string.IsNullOrEmpty(title))
			.Select((title, idx) => new MenuItem
			{
				Header = title,
				CommandParameter = idx.ToString(),
				Command = CommonCommands.OpenActivity,
				InputGestureText = FormattableString.Invariant($"Alt+{idx + 1}"),
			});

	private IEnumerable<MenuItem> m_helpMenuItems = Array.Empty<MenuItem>();
	private readonly IRecentFilesService m_recentFiles;
	private readonly IHelpMenus m_helpMenus;
	private readonly List<string> m_activityTabs;
	/// <summary>
	/// Maps activity names to menu titles; an activity missing from this map gets no menu entry.
	/// </summary>
	private readonly Dictionary<string, string> m_activityToTitle = new()
	{
		["StartPage"] = "Start",
		["Browse"] = "Browse",
		["Analytics"] = "Analytics",
		["Search"] = "Search",
		["Releases"] = "Releases",
		["WatchlistActivity"] = "Watchlist",
		["MySeries"] = "My series",
		["Style sheet"] = "Style sheets",
		["Publish web"] = "Web publish",
		["MyTemplates"] = "My templates",
	};

	private readonly ISettingsRepository m_settingsRepository;
	private readonly IAccountRoleSource m_accountRoleSource;
}

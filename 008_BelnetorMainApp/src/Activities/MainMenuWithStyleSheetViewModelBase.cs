/*
 * Adds a lazily built style-sheet menu to the main menu view model. The menu items are created on
 * first read from the style sheet service's list, extended by the derived class, and cached. A
 * collection change on that list drops the cache and raises PropertyChanged, so the next read
 * rebuilds the items.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using ZallaRen.Settings2;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.Modules.TimeChartCopySpecial;
using ZallaRen.WpfClient.Settings;
using ZallaRen.AccountSettings;

namespace Belnetor.MainApp.Activities;

public abstract class MainMenuWithStyleSheetViewModelBase<TView> : MainMenuViewModelBase<TView>
{
	protected MainMenuWithStyleSheetViewModelBase(
		TView view,
		IRecentFilesService recentFiles,
		IMostRecentlyUsedStyleSheetService styleSheetService,
		IMainViewProperties mainViewProperties,
		IDocumentCollection documents,
		IActivityManager activityManager,
		ISettingsRepository settingsRepository,
		IAccountRoleSource accountRoleSource,
		ProfileProvider profileProvider,
		IHelpMenus helpMenus,
		TimeChartCopySpecialTemplateProvider copySpecialTemplateProvider) :
		base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
	{
		Documents = documents;
		m_styleSheetService = styleSheetService;
		CopySpecialTemplateProvider = copySpecialTemplateProvider;

		// When the list does not report changes, the first menu built is kept for the life of the
		// view model.
		if (styleSheetService.StyleSheets is INotifyCollectionChanged notifier)
		{
			notifier.CollectionChanged += HandleStyleSheetsChanged;
		}
	}

	public TimeChartCopySpecialTemplateProvider CopySpecialTemplateProvider { get; }

	public IDocumentCollection Documents { get; }

	private void HandleStyleSheetsChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		m_styleSheetMenuItems = null;
		OnPropertyChanged(nameof(StyleSheetMenuItems));
	}

	public IEnumerable<UIElement> StyleSheetMenuItems
	{
		get
		{
			if (m_styleSheetMenuItems is null)
			{
				var sheets = m_styleSheetService.StyleSheets.Select(item =>
				{
					var menuItem = new MenuItem()
					{
						DataContext = item,
						Header = item.Description,
						CommandParameter = item.Value,
						Command = RecentStyleSheetMenuItemCommand
					};
					// The tooltip binds to Data on the style sheet item that is set as
					// DataContext.
					menuItem.SetBinding(FrameworkElement.ToolTipProperty, new Binding("Data"));
					return menuItem;
				}).Cast<UIElement>().ToList();
				// Derived classes append their entries before caching, so those entries are part
				// of every later read until the cache is dropped.
				AddAdditionalStyleSheetMenuItems(sheets);
				m_styleSheetMenuItems = sheets;
			}
			return m_styleSheetMenuItems;
		}
	}


	protected abstract ICommand RecentStyleSheetMenuItemCommand { get; }

	protected abstract void AddAdditionalStyleSheetMenuItems(ICollection<UIElement> menuItems);

	private readonly IMostRecentlyUsedStyleSheetService m_styleSheetService;
	private List<UIElement>? m_styleSheetMenuItems;
}

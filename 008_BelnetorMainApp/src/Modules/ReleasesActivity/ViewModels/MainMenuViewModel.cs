/*
 * Builds the releases main menu, turning the pinnable filter-set MRU list into menu entries. Each
 * recent file becomes an item that sends its Mri to LoadSearchFilterSet, and a separator and
 * Clear, Load and Save items follow. The list is built lazily and cached. A change to the MRU
 * collection drops the cache and raises a property change so the view reads it again. Initialize
 * must run before SearchMenuItems is read.
 */
using System.Linq;
using System.Windows.Controls;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Settings;
using ZallaRen.AccountSettings;
using System.Collections.Generic;
using Belnetor.MainApp.Activities;

namespace Belnetor.MainApp.Modules.ReleasesActivity.ViewModels;

public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>
{
    private IPinnableMruDocumentManager m_mruDocumentManager;
    private System.Collections.Generic.List<System.Windows.UIElement> m_searchMenuItems;

    public MainMenuViewModel(IView<MainMenuViewModel> view, IRecentFilesService recentFiles, IMainViewProperties mainViewProperties, IActivityManager activityManager, ISettingsRepository settingsRepository, IAccountRoleSource accountRoleSource, ProfileProvider profileProvider, IHelpMenus helpMenus)
        : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
    {
        view.Model = this;
    }

    public MainMenuViewModel Initialize(IPinnableMruDocumentManager mruDocumentManager)
    {
        m_mruDocumentManager = mruDocumentManager;
        // The change handler is attached only when RecentFiles exists at this moment; otherwise
        // the cached menu never refreshes.
        if (m_mruDocumentManager.RecentFiles is { } rf)
        {
            rf.CollectionChanged += HandleRecentFilesChanged;
        }
        return this;
    }
    private void HandleRecentFilesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Clearing the cache makes the next read rebuild the list from the current MRU contents.
        m_searchMenuItems = null;
        OnPropertyChanged(nameof(SearchMenuItems));
    }
    public IEnumerable<System.Windows.UIElement> SearchMenuItems
    {
        get
        {
            // convert MRU file sets into a list of menu items
            if (m_searchMenuItems == null)
            {
                // With two recent files "a.mbrfg" and "b.mbrfg", the result has six entries: "a",
                // "b", a separator, Clear, Load and Save. A null RecentFiles gives only the last
                // four.
                var list = m_mruDocumentManager.RecentFiles?
                    .Select(mru => { var file = mru.Mri; return new MenuItem {DataContext = mru, Header = file.FileNameWithoutExtension, CommandParameter = file, Command = BelnetorCommands.LoadSearchFilterSet}; })
                    .Cast<System.Windows.UIElement>()
                    .ToList() ?? new List<System.Windows.UIElement>();
                list.Add(new Separator());
                list.Add(new MenuItem {Header = "_Clear", Command = BelnetorCommands.ClearSearchFilterSet});
                // This item has no CommandParameter, so the releases view model runs the plain
                // load command; file items instead pass an Mri, which loads that file directly.
                list.Add(new MenuItem {Header = "_Load...", Command = BelnetorCommands.LoadSearchFilterSet});
                list.Add(new MenuItem {Header = "_Save...", Command = BelnetorCommands.SaveSearchFilterSetAs});
                m_searchMenuItems = list;
            }
            return m_searchMenuItems;
        }
    }
    /// <summary>
    /// Falls back to an empty sequence when Initialize has not run or the manager has no recent
    /// files.
    /// </summary>
    public IEnumerable<PinnableMri> RecentFilterSets => m_mruDocumentManager?.RecentFiles ?? Enumerable.Empty<PinnableMri>();
}

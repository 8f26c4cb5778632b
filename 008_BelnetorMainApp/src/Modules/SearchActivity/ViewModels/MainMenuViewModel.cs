/*
 * Builds the search menu from the recent filter sets kept by the pinnable MRU manager and caches
 * the result until that list changes. Recent entries come first, followed by four fixed commands
 * to clear, load, save and generate search code samples. A change to the recent list drops the
 * cache and raises a change notification for SearchMenuItems, so the next read rebuilds it. The
 * same recent list is also exposed as RecentFilterSets.
 */
using System.Linq;
using System.Windows;
using Belnetor.MainApp.Activities;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Settings2;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Activities;
using System.Collections.Specialized;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.AccountSettings;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels;

public sealed class MainMenuViewModel : MainMenuViewModelBase<IView<MainMenuViewModel>>
{
    private readonly IPinnableMruDocumentManager m_mruDocumentManager;
    private List<UIElement> m_searchMenuItems;

    public MainMenuViewModel(IView<MainMenuViewModel> view,
        IRecentFilesService recentFiles,
        IPinnableMruDocumentManager mruDocumentManager,
        IMainViewProperties mainViewProperties,
        MultipleSearchActivityViewModel searches,
        IActivityManager activityManager,
        ISettingsRepository settingsRepository,
        IAccountRoleSource accountRoleSource,
        ProfileProvider profileProvider,
        IHelpMenus helpMenus)
        : base(view, recentFiles, mainViewProperties, activityManager, settingsRepository, accountRoleSource, profileProvider, helpMenus)
    {
        view.Model = this;
        Searches = searches;
        m_mruDocumentManager = mruDocumentManager;

        // Only a recent list that reports its own changes is watched; if it is null or not
        // observable here, the menu built on the first read is never rebuilt.
        if (m_mruDocumentManager.RecentFiles is INotifyCollectionChanged recentFilterSets)
            recentFilterSets.CollectionChanged += HandleRecentFilesChanged;
    }

    public MultipleSearchActivityViewModel Searches { get; }

    private void HandleRecentFilesChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The cache is cleared before notifying, so the next SearchMenuItems read rebuilds it from
        // the current list.
        m_searchMenuItems = null;
        OnPropertyChanged(nameof(SearchMenuItems));
    }

    public IEnumerable<UIElement> SearchMenuItems
    {
        get
        {
            if (m_searchMenuItems is null)
            {
                // With no recent list, the menu holds only the four fixed entries.
                var items = m_mruDocumentManager
                    .RecentFiles?
                    .Select(mru =>
                    {
                        var mri = mru.Mri;

                        return new MenuItem
                                {
                                    DataContext = mru,
                                    Header = mri.FileNameWithoutExtension,
                                    CommandParameter = mri,
                                    Command = BelnetorCommands.LoadSearchFilterSet
                                };
                    })
                    .Cast<UIElement>()
                    .ToList() ?? new List<UIElement>();

                // The underscore in each header marks the WPF access key.
                items.Add(new MenuItem { Header = "_Clear", Command = BelnetorCommands.ClearSearchFilterSet });
                items.Add(new MenuItem { Header = "_Load...", Command = BelnetorCommands.LoadSearchFilterSet });
                items.Add(new MenuItem { Header = "_Save...", Command = BelnetorCommands.SaveSearchFilterSetAs });
                items.Add(new MenuItem { Header = "_Generate search code samples...", Command = CommonCommands.GenerateSearchCodeSample });

                m_searchMenuItems = items;
            }

            return m_searchMenuItems;
        }
    }

    public IEnumerable<PinnableMri> RecentFilterSets => m_mruDocumentManager?.RecentFiles ?? Enumerable.Empty<PinnableMri>();
}

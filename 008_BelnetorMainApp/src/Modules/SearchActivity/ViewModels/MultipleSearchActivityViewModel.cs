/*
 * Manages a set of search tabs, each a GenericSearchActivityViewModel, and tracks which one is
 * current. Routed commands reach it through PreviewExecute, Execute and CanExecute, which forward
 * to a RoutedCommandHelper that maps each registered command to a handler here. The filter-set
 * handlers act on whichever search is current when they run. Text searches published through the
 * event aggregator either reuse the current tab after clearing its filters or open a new one, and
 * closing is allowed only while more than one search is open.
 */
using System.Linq;
using System.Windows;
using Belnetor.MainApp.Activities;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.WpfClient;
using ZallaRen.Browse.Actions;
using ZallaRen.Analytics;
using Prism.Commands;
using System.Collections.ObjectModel;
using ZallaRen.UsageStatistics;
using ZallaRen.Common.Extensions;
using Prism.Events;
using ZallaRen.WpfClient.Activities;
using System.Collections.Generic;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Modules.SearchFiltering;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.Utilities.Async;
using ZallaRen.Communication.EntityLocations;

namespace Belnetor.MainApp.Modules.SearchActivity.ViewModels;

public sealed class MultipleSearchActivityViewModel : ViewModel<IMultipleSearchActivityView>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>, ICommandTarget
{
    /// <summary>
    /// Holds the open searches in tab order; new searches are appended, and the constructor seeds
    /// it with the default search.
    /// </summary>
    private readonly ObservableCollection<GenericSearchActivityViewModel> m_searches = new();
    private readonly IResolver m_resolver;
    private readonly IUsageCounter m_usageCounter;
    private readonly RoutedCommandHelper m_commandHelper;
    private readonly IEventAggregator m_eventAggregator;

    public MultipleSearchActivityViewModel(IMultipleSearchActivityView view,
                                           IResolver resolver,
                                           IActivity activity,
                                           GenericSearchActivityViewModel defaultSearch,
                                           IEventAggregator eventAggregator,
                                           IUsageCounter usageCounter)
        : base(view)
    {
        m_usageCounter = usageCounter;
        Activity = activity;
        m_resolver = resolver;
        view.Model = this;

        // This is set on the field rather than the property, so UpdateProperty is not called
        // during construction.
        m_currentSearch = defaultSearch;
        m_searches.Add(defaultSearch);

        LocateSeriesInTreeCommand = new DelegateCommand<object>(HandleLocateSeriesInTree);

        m_eventAggregator = eventAggregator;
        m_eventAggregator.GetEvent<PerformTextSearchEvent>().Subscribe(HandleSearchForEntitySeries);

        // A delegate is passed rather than a value, so whatever reads it gets the search that is
        // current at that moment, not the one from construction.
        m_commandHelper = new RoutedCommandHelper(() => CurrentSearch);
        m_commandHelper.AddHandler(BelnetorCommands.ClearSearchFilterSet,   ExecuteClear);
        m_commandHelper.AddHandler(BelnetorCommands.LoadSearchFilterSet,    ExecuteLoadFilterSet);
        m_commandHelper.AddHandler(BelnetorCommands.SaveSearchFilterSetAs,  ExecuteSave);

        m_commandHelper.AddHandler(CommonCommands.CloseDocument,    ExecuteClose,    CanExecuteClose);
        m_commandHelper.AddHandler(CommonCommands.CloseAllDocuments, ExecuteCloseAll, CanExecuteCloseAll);
        m_commandHelper.AddHandler(BelnetorCommands.Search, ExecuteSearch);
        m_commandHelper.AddHandler(ApplicationCommands.New,        CreateNewSearchItem);
    }

    private void HandleLocateSeriesInTree(object commandParameter)
    {
        if (commandParameter is TreePathDefinitionViewModel path)
        {
            // The tree expansion is published with the path's definition and primary name before
            // the Browse activity is activated; any other parameter type is ignored.
            m_eventAggregator.GetEvent<ExpandTreeEvent>().Publish(new ExpandTreePayload(path.Definition, path.PrimaryName));
            m_resolver.Resolve<IActivityManager>().Activate("Browse");
        }
    }

    public ICommand LocateSeriesInTreeCommand { get; }

    /// <summary>
    /// Where the selected series stand in the browse tree, for the results' Locate in browse tree.
    /// </summary>
    public IEntityLocationDownloader LocationDownloader => m_resolver.Resolve<IEntityLocationDownloader>();

    public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader()
    {
        Title = "Search", 
        ToolTip = "Freetext search",
        IconicBrushId = "SearchIconicBrush"
    };

    protected override void OnIsActiveChanged(bool newValue)
    {
        base.OnIsActiveChanged(newValue);

        if (newValue)
            View.FocusSearch();
    }

    private void ExecuteSearch(object obj)
    {
        View.FocusSearch();
    }

    /// <summary>
    /// Both Close commands are disabled while only one search is open, so the last tab cannot be
    /// closed through them.
    /// </summary>
    private bool CanExecuteCloseAll(object arg) => m_searches.Count > 1;

    private void ExecuteCloseAll(object obj)
    {
        // The command parameter names the tab to keep; without one, the current search is kept.
        var current = obj as GenericSearchActivityViewModel ?? CurrentSearch;

        // Walking backwards stops RemoveAt from shifting entries that have not been visited yet:
        // with tabs A, B and C and B kept, C is removed at index 2, then A at index 0.
        for (var i = m_searches.Count - 1; i >= 0; i--)
        {
            if (m_searches[i] != current)
                m_searches.RemoveAt(i);
        }

        CurrentSearch = current;
    }

    private bool CanExecuteClose(object arg) => m_searches.Count > 1;

    private void ExecuteClose(object obj)
    {
        var current = obj as GenericSearchActivityViewModel ?? CurrentSearch;

        if (current is null)
            return;

        m_searches.Remove(current);
        // The last remaining tab becomes current even when the closed tab was not current: with
        // tabs 1, 2 and 3 and tab 1 current, closing 2 makes 3 current.
        CurrentSearch = m_searches.LastOrDefault();
    }

    private void ExecuteSave(object obj)
    {
        CurrentSearch?.Filtering.SaveCommand.Execute(null);
    }

    private void ExecuteLoadFilterSet(object obj)
    {
        if (obj is Mri mri)
        {
            // An entry from the recent menu supplies an Mri, which is loaded directly; the
            // returned task is passed to IgnoreExceptions and not awaited.
            CurrentSearch?.Filtering.LoadExplicitFilterSet(mri).IgnoreExceptions();
        }
        else
        {
            CurrentSearch?.Filtering.LoadCommand.Execute(null);
        }
    }

    private void ExecuteClear(object obj)
    {
        CurrentSearch?.Filtering.ClearCommand.Execute(null);
    }

    private void HandleSearchForEntitySeries(PerformTextSearchPayload payload)
    {
        TaskUtilities.VerifyAccess();
        // A payload without an activity is handled by any instance, while one that names another
        // activity is ignored.
        if (payload.Activity is not null && payload.Activity != Activity)
            return;

        // A new tab skips the default filters, so only the payload's search applies; otherwise the
        // current tab's filters are cleared first. In both cases CurrentSearch then refers to the
        // tab that runs the search.
        if (payload.ActionTarget == ActionTarget.NewTab)
            CreateNewSearchItem(applyDefaultFilters: false);
        else
            CurrentSearch?.Filtering.ClearCommand.Execute(null);
        CurrentSearch?.HandleSearchForEntitySeries(payload);
    }

    private GenericSearchActivityViewModel m_currentSearch;

    private void CreateNewSearchItem(object obj)
    {
        CreateNewSearchItem(true);
    }

    private void CreateNewSearchItem(bool applyDefaultFilters)
    {
        m_usageCounter.Increment("MainApp.SearchActivity.NewSearchActivity");
        var search = m_resolver.Resolve<GenericSearchActivityViewModel>(applyDefaultFilters ? DefaultFilterOption.ApplyDefaults
                                                                                            : DefaultFilterOption.DoNotApplyDefaults);
        // Numbering continues from the highest open number: with tabs 1 and 3 open, the new tab
        // gets 4, not 2. Max needs at least one open search.
        search.SearchItemNumber = m_searches.Max(a => a.SearchItemNumber) + 1;
        m_searches.Add(search);
        CurrentSearch = search;
        View.FocusSearch();
    }

    public IActivity Activity { get; }
    /// <summary>
    /// This activity supplies no main menu or toolbar through these members.
    /// </summary>
    public object MainMenu { get { return null; } }
    public object ToolBar { get { return null; } }
    public static bool IsNewHighlighted { get { return false; } }
    /// <summary>
    /// Callers get a read-only view of the same observable collection, so they still see tabs being
    /// added and removed.
    /// </summary>
    public IReadOnlyCollection<GenericSearchActivityViewModel> Searches { get { return m_searches; } }

    public GenericSearchActivityViewModel CurrentSearch
    {
        get { return m_currentSearch; }
        set { UpdateProperty(ref m_currentSearch, value); }
    }

    public void PreviewExecute(ExecutedRoutedEventArgs e)
    {
        m_commandHelper.PreviewExecute(e);
    }

    public void Execute(ExecutedRoutedEventArgs e)
    {
        m_commandHelper.Execute(e);
    }

    public void CanExecute(CanExecuteRoutedEventArgs e)
    {
        m_commandHelper.CanExecute(e);
    }
}

/*
 * Hosts the release calendar for the releases activity and handles the clear, load and save
 * filter-set commands by forwarding them to the calendar's Filtering object. Routed commands
 * arrive through the ICommandTarget methods, which delegate to a RoutedCommandHelper holding the
 * three handlers. The Activity reaches this class as its ChildCommandTarget. Each handler does
 * nothing when Filtering is null.
 */
using System.Windows;
using System.Windows.Input;
using ZallaRen.Browse.Actions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CalendarRelease;
using ZallaRen.WpfClient.Modules.SearchFiltering.ViewModel;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;


namespace Belnetor.MainApp.Modules.ReleasesActivity.ViewModels;

public class ReleasesActivityViewModel : ViewModel<IView<ReleasesActivityViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>, ICommandTarget
{
    public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader { IconicBrushId = "ReleasesIconicBrush", Title = "Releases", ToolTip = "Calendar for economic releases." };
    private readonly RoutedCommandHelper m_commandHelper;

    public ReleasesActivityViewModel(IView<ReleasesActivityViewModel> view, IActivity activity, CalendarReleaseViewModel
        calendarReleaseViewModel)
        : base(view)
    {
        Activity = activity;
        ReleaseCalendar = calendarReleaseViewModel;
        

        // The helper maps each command to its handler and answers the PreviewExecute, Execute and
        // CanExecute calls below.
        m_commandHelper = new RoutedCommandHelper();
        m_commandHelper.AddHandler(BelnetorCommands.ClearSearchFilterSet, ExecuteClear);
        m_commandHelper.AddHandler(BelnetorCommands.LoadSearchFilterSet, ExecuteLoad);
        m_commandHelper.AddHandler(BelnetorCommands.SaveSearchFilterSetAs, ExecuteSaveAs);
        View.Model = this;
    }
    private void ExecuteSaveAs(object obj)
    {
            ReleaseCalendar.Filtering?.SaveCommand.Execute(null);
    }
    private void ExecuteLoad(object obj)
    {
        var filters = ReleaseCalendar.Filtering;
        if (filters == null)
        {
            return;
        }
        // An Mri parameter comes from a recent-file menu item and loads that file; any other
        // parameter, including null from the plain Load item, runs the load command.
        if (obj is Mri mri)
        {
            filters.LoadExplicitFilterSet(mri).IgnoreExceptions();
        }
        else
        {
            // Like save and clear, nothing runs when Filtering is null.
            filters.LoadCommand.Execute(null);
        }
    }
    private void ExecuteClear(object obj)
    {
            ReleaseCalendar.Filtering?.ClearCommand.Execute(null);
    }
    public IActivity Activity { get; }
    public object MainMenu { get { return null; } }
    public object ToolBar { get { return null; } }
    public CalendarReleaseViewModel ReleaseCalendar { get; }

    /// <summary>
    /// These three methods are the only way routed commands reach the handlers registered in the
    /// constructor.
    /// </summary>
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

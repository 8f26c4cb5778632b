/*
 * Hosts the macro activity. It builds fixed header info from an icon brush id, a title and a
 * tooltip, and binds itself as its view's model. It passes preview-execute, execute and
 * can-execute routed command callbacks unchanged to a RoutedCommandHelper it creates and owns.
 */
using System.Windows.Input;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MacroActivity.ViewModels;

public sealed class MacroActivityViewModel : ViewModel<IView<MacroActivityViewModel>>,
    IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>, ICommandTarget
{
    public IActivity Activity { get; }

    public object MainMenu { get; }

    public object ToolBar { get; }

    /// <summary>
    /// A new header object is built on every read, so no two callers share one instance.
    /// </summary>
    public ExtendedHeader HeaderInfo => new()
    {
        IconicBrushId = "MacroIconicBrush",
        Title = "Macros",
        ToolTip = "Manage macro documents."
    };

    public MacroActivityViewModel(IView<MacroActivityViewModel> view, IActivity activity)
        : base(view)
    {
        Activity = activity;

        // Assigning itself here makes the view's bindings resolve against this instance from
        // construction onward.
        View.Model = this;

        m_routedCommandHelper = new RoutedCommandHelper();
    }

    public void PreviewExecute(ExecutedRoutedEventArgs e)
    {
        m_routedCommandHelper.PreviewExecute(e);
    }

    public void Execute(ExecutedRoutedEventArgs e)
    {
        m_routedCommandHelper.Execute(e);
    }

    public void CanExecute(CanExecuteRoutedEventArgs e)
    {
        m_routedCommandHelper.CanExecute(e);
    }

    private readonly RoutedCommandHelper m_routedCommandHelper;
}

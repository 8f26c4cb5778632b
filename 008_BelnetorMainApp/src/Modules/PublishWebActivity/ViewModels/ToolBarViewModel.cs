namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;

using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;

/// <summary>
/// The tool bar view model.
/// </summary>
/// <seealso cref="ViewModel{TView}"/>
public sealed class ToolBarViewModel : ViewModel<IView<ToolBarViewModel>>
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="ToolBarViewModel"/> class.
    /// </summary>
    public ToolBarViewModel(IView<ToolBarViewModel> view) : base(view)
    {
        // Assigns itself as the view's model so bindings work once the container resolves the
        // toolbar.
        view.Model = this;
    }
}

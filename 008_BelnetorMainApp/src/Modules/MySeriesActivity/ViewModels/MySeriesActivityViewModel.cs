/*
 * Supplies the "My series" activity: the header title, tooltip and icon brush id for its tab, and
 * the series provider view model its view binds to. It returns null for both main menu and
 * toolbar, and attaches itself as the view's model when constructed.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.MySeriesActivity.ViewModels
{
    public sealed class MySeriesActivityViewModel : ViewModel<IView<MySeriesActivityViewModel>>, IActivityViewModel, IHeaderInfoProvider<ExtendedHeader>
    {
        public ExtendedHeader HeaderInfo { get; } = new ExtendedHeader { Title = "My series", ToolTip = "Add or remove inhouse series", IconicBrushId = "MySeriesIconicBrush"};

        public MySeriesActivityViewModel(IView<MySeriesActivityViewModel> view, SeriesProviderViewModel providerViewModel, IActivity activity)
            : base(view)
        {
            Activity = activity;
            Provider = providerViewModel;
            view.Model = this;
        }

        public SeriesProviderViewModel Provider { get; }

        public IActivity Activity { get; }

        public object MainMenu => null;

        public object ToolBar => null;
    }
}

/*
 * Code-behind for the series browser dialog, which keeps its view model in the data context.
 */
using ZallaRen.WpfClient.Controls;

namespace Belnetor.EViews.Modules.SeriesBrowser.View
{
    public partial class SeriesBrowserView : Dialog, ISeriesBrowserView
    {
        public SeriesBrowserView()
        {
            InitializeComponent();
        }

        public SeriesBrowserViewModel Model
        {
            // Returns null when the data context holds anything other than a
            // SeriesBrowserViewModel.
            get => DataContext as SeriesBrowserViewModel;
            set => DataContext = value;
        }
    }
}

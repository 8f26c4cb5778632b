/*
 * Shows the watchlist activity view, whose bindings run against the view model that its Model
 * property stores in DataContext.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity.Views
{
    /// <summary>
    /// The watchlists with their folders and items.
    /// </summary>
    public sealed partial class WatchlistActivityView : UserControl, IView<WatchlistActivityViewModel>
    {
        public WatchlistActivityView()
        {
            InitializeComponent();
        }

        public WatchlistActivityViewModel Model
        {
            // Reads back whatever DataContext holds, so it returns null when DataContext is
            // anything other than a WatchlistActivityViewModel.
            get => DataContext as WatchlistActivityViewModel;
            set => DataContext = value;
        }
    }
}

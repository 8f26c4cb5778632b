using Belnetor.Excel.Core;
using ZallaRen;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;

namespace Belnetor.Excel.Modules.SelectSeriesBrowser
{
    // ReSharper disable once RedundantExtendsListEntry
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public sealed partial class SelectSeriesDialog : Dialog, IWindowView
    {
        public SelectSeriesDialog()
        {
            // Must run first so the named grid and combo box exist before any code touches them.
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes DataContext, so XAML bindings see the same view model; returns null
        /// when no view model is attached or the DataContext holds another type.
        /// </summary>
        public SelectSeriesViewModel Model
        {
            get { return DataContext as SelectSeriesViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The Add button adds the search result chosen in the search pane to the data set.
        /// </summary>
        private void AddSelectedSeries(object sender, RoutedEventArgs e)
        {
            Model?.AddSeries(SearchResults.SelectedItem);
        }

        /// <summary>
        /// A double-click adds the search result under the mouse to the data set.
        /// </summary>
        private void AddClickedSeries(object sender, MouseButtonEventArgs e)
        {
            Model?.AddSeries((e.OriginalSource as FrameworkElement)?.DataContext);
        }
    }
}

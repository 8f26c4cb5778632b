using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views {
	/// <summary>
	/// The Analytics activity: the browse and search panels (regions the module fills) beside the
	/// document region.
	/// </summary>
	public sealed partial class AnalyticsActivityView : UserControl, IView<AnalyticsActivityViewModel> {
		public AnalyticsActivityView() {
			InitializeComponent();
		}

		public AnalyticsActivityViewModel Model {
			get => DataContext as AnalyticsActivityViewModel;
			set => DataContext = value;
		}

		/// <summary>
		/// Hands the rows selected in a browser list or grid of the current tab to the add buttons;
		/// the tab control's own change of tab and the panels' combo boxes are not a selection of series.
		/// </summary>
		private void BrowserSelectionChanged(object sender, SelectionChangedEventArgs e) {
			var selection = e.OriginalSource switch {
				ListBox list => list.SelectedItems,
				MultiSelector grid => grid.SelectedItems,
				_ => null
			};
			if (selection != null)
				Model?.AddHelper.SelectEntitiesCommand.Execute(selection);
		}

		/// <summary>
		/// Hands the node selected in a browser tree of the current tab to the add buttons.
		/// </summary>
		private void BrowserTreeSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
			Model?.AddHelper.SelectEntitiesCommand.Execute(e.NewValue);
		}
	}
}

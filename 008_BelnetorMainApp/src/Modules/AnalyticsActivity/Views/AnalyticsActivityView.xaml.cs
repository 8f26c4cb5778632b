using System.Windows.Controls;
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
	}
}

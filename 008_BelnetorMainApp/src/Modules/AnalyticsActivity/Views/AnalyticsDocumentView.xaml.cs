using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views {
	/// <summary>
	/// The analytics document: its active presentation, and its comment below it when shown.
	/// </summary>
	public sealed partial class AnalyticsDocumentView : UserControl, IView<AnalyticsDocumentViewModel> {
		public AnalyticsDocumentView() {
			InitializeComponent();
		}

		public AnalyticsDocumentViewModel Model {
			get => DataContext as AnalyticsDocumentViewModel;
			set => DataContext = value;
		}
	}
}

using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views {
	/// <summary>
	/// The analytics document: its labels, its analysis tree with the tree's commands, the active
	/// presentation of the selected analysis, and its comment below them when shown.
	/// </summary>
	public sealed partial class AnalyticsDocumentView : UserControl, IView<AnalyticsDocumentViewModel> {
		public AnalyticsDocumentView() {
			InitializeComponent();

			// The analysis picked in the tree becomes the output's selected analysis, whose
			// presentation the view shows.
			AnalysisTree.SelectedItemChanged += (sender, e) => {
				if (Model != null && e.NewValue is AnalysisViewModel { AnalysisId: { } id }) {
					Model.Output.SelectedAnalysisId = id;
				}
			};
		}

		public AnalyticsDocumentViewModel Model {
			get => DataContext as AnalyticsDocumentViewModel;
			set => DataContext = value;
		}

		/// <summary>
		/// Adds the text of the label box to the document's labels, once.
		/// </summary>
		private void AddLabel(object sender, RoutedEventArgs e) {
			var label = LabelBox.Text?.Trim();
			if (Model == null || string.IsNullOrEmpty(label) || Model.DocumentLabels.Contains(label))
				return;

			Model.DocumentLabels.Add(label);
			LabelBox.Text = string.Empty;
		}

		private void RemoveLabel(object sender, RoutedEventArgs e) {
			if (Model != null && sender is FrameworkElement { DataContext: string label })
				Model.DocumentLabels.Remove(label);
		}
	}
}

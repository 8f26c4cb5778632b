using System.Windows.Controls;
using System.Windows.Input;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.Views {
	/// <summary>
	/// The Analytics activity's document browser: a default folder, its folders and documents; a
	/// double click opens one.
	/// </summary>
	public sealed partial class DocumentBrowserView : UserControl, IView<DocumentBrowserViewModel> {
		public DocumentBrowserView() {
			InitializeComponent();
		}

		public DocumentBrowserViewModel Model {
			get => DataContext as DocumentBrowserViewModel;
			set => DataContext = value;
		}

		private void OnItemDoubleClick(object sender, MouseButtonEventArgs e) {
			if (ItemList.SelectedItem is { } item && Model?.OpenCommand.CanExecute(item) == true)
				Model.OpenCommand.Execute(item);
		}
	}
}

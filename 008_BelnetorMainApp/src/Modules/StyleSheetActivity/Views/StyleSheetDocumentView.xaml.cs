/*
 * WPF view of a style sheet document whose model is kept in the DataContext.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.Views {
	/// <summary>
	///     Interaction logic for StyleSheetDocumentView.xaml
	/// </summary>
	public sealed partial class StyleSheetDocumentView : UserControl, IView<StyleSheetDocumentViewModel> {
		public StyleSheetDocumentView() {
			InitializeComponent();
		}

		/// <summary>
		/// Setting the model replaces the DataContext; reading gives null while the DataContext
		/// holds anything else.
		/// </summary>
		public StyleSheetDocumentViewModel Model {
			get => DataContext as StyleSheetDocumentViewModel;
			set => DataContext = value;
		}
	}
}

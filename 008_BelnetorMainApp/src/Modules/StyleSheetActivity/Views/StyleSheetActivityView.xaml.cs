/*
 * Code-behind for the activity control: it loads its XAML markup and exposes the DataContext as a
 * typed view model.
 */
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using Belnetor.MainApp.Modules.StyleSheetActivity.ViewModels;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.Views {
	/// <summary>
	///     Interaction logic for StyleSheetActivityView.xaml
	/// </summary>
	public sealed partial class StyleSheetActivityView : UserControl, IView<StyleSheetActivityViewModel> {
		public StyleSheetActivityView() {
			InitializeComponent();
		}


		public StyleSheetActivityViewModel Model {
			// Yields null if DataContext is unset or is not this view model type.
			get => DataContext as StyleSheetActivityViewModel;
			set => DataContext = value;
		}
	}
}

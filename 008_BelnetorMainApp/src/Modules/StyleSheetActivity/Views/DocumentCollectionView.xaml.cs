/*
 * Code-behind that builds the control from its XAML and ties the control's data context to a typed
 * view model.
 */
using System.Windows;
using System.Windows.Controls;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Documents;

namespace Belnetor.MainApp.Modules.StyleSheetActivity.Views {
	/// <summary>
	///     Interaction logic for DocumentCollectionView.xaml
	/// </summary>
	public sealed partial class DocumentCollectionView : UserControl, IView<DocumentCollectionViewModel> {
		public DocumentCollectionView() {
			InitializeComponent();
		}


		public DocumentCollectionViewModel Model {
			// The as cast yields null, not an exception, when DataContext is unset or holds
			// another type.
			get => DataContext as DocumentCollectionViewModel;
			set => DataContext = value;
		}
	}
}

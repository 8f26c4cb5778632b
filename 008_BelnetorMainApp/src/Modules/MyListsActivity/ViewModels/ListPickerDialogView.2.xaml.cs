/*
 * Dialog code-behind that exposes its DataContext as a typed view model through the Model
 * property.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

using System.Windows;
using System.Windows.Controls;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels {
  /// <summary>
  /// Interaction logic for ListPickerDialogView.xaml
  /// </summary>
  public partial class ListPickerDialogView : Dialog, IDialogView<ListPickerDialogViewModel> {
    public ListPickerDialogView() {
      InitializeComponent();
    }

    public ListPickerDialogViewModel Model {
      // The as cast yields null when DataContext is unset or of another type.
      get => DataContext as ListPickerDialogViewModel;
      set => DataContext = value;
    }
  }
}

/*
 * Dialog view for the list picker, and its Model is simply the DataContext.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
   public partial class ListPickerDialogView : Dialog, IDialogView<ListPickerDialogViewModel>
   {
      public ListPickerDialogView()
      {
         InitializeComponent();
      }

      public new ListPickerDialogViewModel? Model
      {
         // Returns null when the DataContext holds anything other than a
         // ListPickerDialogViewModel.
         get => DataContext as ListPickerDialogViewModel;
         set => DataContext = value;
      }
   }
}

/*
 * Dialog window that takes the refresh-documents view model as its DataContext and closes with an
 * optional result.
 */
using ZallaRen.WpfClient;
using Belnetor.MainApp.Modules.DocumentRefresher.ViewModel;

using System.Windows;


namespace Belnetor.MainApp.Modules.DocumentRefresher.View
{
   /// <summary>
   /// Interaction logic for RefreshDocumentsView.xaml
   /// </summary>
   public sealed partial class RefreshDocumentsView : ZallaRen.WpfClient.Controls.TaskDialog, IDialogView<RefreshDocumentsViewModel>
   {
      public RefreshDocumentsView()
      {
         InitializeComponent();
      }

      #region IDialogView<RefreshDocumentsViewModel> implementation

      public RefreshDocumentsViewModel Model
      {
         get
         {
            // Returns null when the DataContext holds anything other than this view model.
            return DataContext as RefreshDocumentsViewModel;
         }
         set
         {
            DataContext = value;
         }
      }

      /// <summary>
      /// DialogResult is set only while the window is loaded and visible; in every case the window
      /// then closes.
      /// </summary>
      public override void Close(bool result)
      {
         if (IsLoaded && IsVisible)
         {
            DialogResult = result;
         }

         Close();
      }


      #endregion
   }
}

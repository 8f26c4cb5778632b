/*
 * Code-behind for the editing dialog. Its model is the DataContext, which reads back as null when
 * the DataContext holds anything else. Error notifications are turned off for this view.
 */
using Belnetor.Excel.Modules.Document.ViewModel;
using Belnetor.Excel.Core.Utilities;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using System.Windows;

namespace Belnetor.Excel.Modules.Document.View
{
    public partial class EditingEmbeddedDialogView : IDialogView<EditingEmbeddedDialogViewModel>
    {
        public EditingEmbeddedDialogView()
        {
            InitializeComponent();
        }

        public EditingEmbeddedDialogViewModel? Model
        {
            get { return DataContext as EditingEmbeddedDialogViewModel; }
            set { DataContext = value; }
        }

        public override bool AllowErrorNotification => false;
    }
}

/*
 * Dialog code-behind that stores its view model as the WPF DataContext, so its markup bindings
 * read that object.
 */
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;

namespace Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage
{
    public partial class MacroOpenView : Dialog, IDialogView<MacroOpenViewModel>
    {
        public MacroOpenView()
        {
            InitializeComponent();
        }

        public MacroOpenViewModel Model
        {
            // Yields null if DataContext holds another type.
            get => DataContext as MacroOpenViewModel;

            set => DataContext = value;
        }
    }
}
